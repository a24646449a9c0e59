using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>
  /// The symbology pane's page for a renderer target of a network dataset layer that has no renderer type
  /// (NetworkDatasetLayerUtils.CreateSymbolizerViewModel gives it for an empty type): it edits nothing and is
  /// initialized as it is made.
  /// </summary>
  internal sealed class NetworkDatasetLayerNoActiveSymbolizerViewModel : SymbolizerViewModelBase
  {
    public NetworkDatasetLayerNoActiveSymbolizerViewModel(NDSRendererTarget rendererTarget, NetworkDatasetLayer selectedLayer)
      : base(selectedLayer, RendererTarget.Default)
    {
      NDSRendererTarget = rendererTarget;
      ViewModelInitialized = true;
    }

    /// <summary>The renderer target that has no renderer.</summary>
    public NDSRendererTarget NDSRendererTarget { get; }
  }
}
