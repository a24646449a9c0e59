using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's single symbol page: one symbol draws all features of the layer.
  /// </summary>
  internal class SimpleSymbolizerViewModel : SymbolizerViewModelBase
  {
    public SimpleSymbolizerViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget)
      : base(layer as Layer, rendererTarget)
    {
    }
  }
}
