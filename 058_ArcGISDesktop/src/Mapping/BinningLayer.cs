using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A feature layer that draws the features of its source aggregated into bins.</summary>
  public sealed class BinningLayer : FeatureLayer
  {
    internal BinningLayer() { }

    /// <summary>Whether the engine reads the layer's fields from its bins (else from its features), as last set.</summary>
    internal bool UseBinsContext { get; private set; }

    /// <summary>The context of a renderer target: the bins' renderer reads the bins, every other one the features.</summary>
    internal static bool RendererTargetToContext(RendererTarget rendererTarget) => rendererTarget == RendererTarget.Bins;

    /// <summary>Switches the layer to the context of the renderer target.</summary>
    internal Task SetContextAsync(RendererTarget rendererTarget) => SetContextAsync(RendererTargetToContext(rendererTarget));

    /// <summary>Switches the layer to the bins' or the features' context (on the worker thread).</summary>
    internal Task SetContextAsync(bool useBins) => QueuedTask.Run(() => SetContext(useBins));

    /// <summary>Switches the layer to the bins' or the features' context (called on the worker thread).</summary>
    internal void SetContext(bool useBins)
    {
      MappingModule.Current.MapAuthoringService.SetBinningLayerContext(ProjectID, URI, useBins);
      UseBinsContext = useBins;
    }
  }
}
