using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's display filters page of a layer's renderer: which features draw at which
  /// scales or by which filter.
  /// </summary>
  internal class SymbolizerDisplayFilterViewModel : SymbolizerViewModelBase
  {
    public SymbolizerDisplayFilterViewModel(Layer layer, RendererTarget rendererTarget)
      : base(layer, rendererTarget)
    {
    }
  }
}
