using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page of a graphics layer.
  /// </summary>
  internal class GraphicsLayerSymbolizerViewModel : SymbolizerViewModelBase
  {
    public GraphicsLayerSymbolizerViewModel(GraphicsLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
