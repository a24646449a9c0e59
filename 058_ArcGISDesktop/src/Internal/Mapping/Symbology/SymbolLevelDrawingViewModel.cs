using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's symbol level drawing page: the order in which the symbols of a layer, or of
  /// the layers of a group layer, draw.
  /// </summary>
  internal class SymbolLevelDrawingViewModel : SymbolizerViewModelBase
  {
    public SymbolLevelDrawingViewModel(Layer layer, RendererTarget rendererTarget)
      : base(layer, rendererTarget)
    {
    }
  }
}
