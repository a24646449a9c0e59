using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's advanced page (the renderer's settings beyond its classes); the renderer operations note
  /// whether a change was made on it ("Advanced") or on the basic page ("Basic"), so undo reopens that page.
  /// </summary>
  public class SymbolizerAdvancedViewModel : SymbolizerViewModelBase
  {
    public SymbolizerAdvancedViewModel(Layer selectedLayer, RendererTarget rendererTarget)
      : base(selectedLayer, rendererTarget)
    {
    }
  }
}
