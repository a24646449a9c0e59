using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's heat map page: the density of the layer's points drawn along a color ramp.
  /// </summary>
  internal class HeatMapSymbolizerViewModel : SymbolizerViewModelBase
  {
    public HeatMapSymbolizerViewModel(FeatureLayer layer, RendererTarget rendererTarget, bool removeClustering = false)
      : base(layer, rendererTarget)
    {
      RemoveClustering = removeClustering;
    }

    /// <summary>The renderer the page makes for the layer replaces the layer's clustering.</summary>
    public bool RemoveClustering { get; }
  }
}
