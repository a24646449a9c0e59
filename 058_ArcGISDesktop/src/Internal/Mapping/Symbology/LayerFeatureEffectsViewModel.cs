using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's layer effects page: the display effects the layer draws with.
  /// </summary>
  public class LayerFeatureEffectsViewModel : SymbolizerViewModelBase
  {
    public LayerFeatureEffectsViewModel(Layer layer, RendererTarget rendererTarget)
      : base(layer, rendererTarget)
    {
    }
  }
}
