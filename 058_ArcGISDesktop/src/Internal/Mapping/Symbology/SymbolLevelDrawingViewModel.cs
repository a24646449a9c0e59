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

    /// <summary>The view the page shows the drawing order in.</summary>
    public SldViewType SelectedSldViewType { get; set; } = SldViewType.Basic;
  }
}
