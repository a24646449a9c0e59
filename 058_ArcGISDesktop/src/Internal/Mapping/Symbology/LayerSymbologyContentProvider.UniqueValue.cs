using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider
  {
    /// <summary>Shows or hides the pane's loading message (a page hides it while its own progress shows).</summary>
    internal void DisplayLoadingMessage(bool display) => Loading = display;

    /// <summary>The symbol level drawing page of the layer, null when it was not opened.</summary>
    internal SymbolizerViewModelBase GetSymbolLevelDrawingPageViewModel() =>
      _pageNavigator.GetPageOfType<SymbolLevelDrawingViewModel>(SelectedRendererTarget, SelectedLayer);

    /// <summary>The page of the renderer of the target shown (not one of the layer's pages beside it).</summary>
    internal SymbolizerViewModelBase GetFeatureRendererViewModel() =>
      _pageNavigator.GetPages(SelectedRendererTarget).FirstOrDefault(page =>
        !(page is SymbolizerDisplayFilterViewModel || page is LayerFeatureEffectsViewModel || page is SymbolLevelDrawingViewModel));
  }
}
