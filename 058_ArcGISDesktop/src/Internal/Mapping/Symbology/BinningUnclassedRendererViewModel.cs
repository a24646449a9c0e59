using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's unclassed colors page of a binning layer's bins.
  /// </summary>
  internal class BinningUnclassedRendererViewModel : SymbolizerViewModelBase
  {
    public BinningUnclassedRendererViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget)
      : base(layer as Layer, rendererTarget)
    {
    }
  }
}
