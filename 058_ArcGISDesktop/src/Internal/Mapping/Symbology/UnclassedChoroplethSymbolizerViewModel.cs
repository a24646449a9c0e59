using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's unclassed colors page: features colored along a color ramp by a numeric field, without classes.
  /// </summary>
  internal class UnclassedChoroplethSymbolizerViewModel : SymbolizerViewModelBase
  {
    public UnclassedChoroplethSymbolizerViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget)
      : base(layer as Layer, rendererTarget)
    {
    }
  }
}
