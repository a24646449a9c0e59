using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider
  {
    /// <summary>The page shown before the pane's active page (the renderer page a settings page was opened from), null when none.</summary>
    internal SymbolizerViewModelBase GetPreviousPageViewModel() =>
      _pageNavigator.GetParentPage(SelectedRendererTarget, _pageNavigator.GetActivePage(SelectedRendererTarget));

    /// <summary>
    /// Goes back to the page shown before the active one (the pages shown after it leave the history); a page that
    /// is not initialized is initialized as it is shown. Nothing happens when the active page is the first.
    /// </summary>
    internal async Task ShowPreviousPage()
    {
      var previous = GetPreviousPageViewModel();
      if (previous == null)
        return;
      _pageNavigator.SetActivePage(SelectedRendererTarget, previous, false);
      SymbolizerBase = previous;
      if (!previous.ViewModelInitialized)
        await previous.InitializeAsync();
    }
  }
}
