namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider
  {
    /// <summary>The page shown before the pane's active page (the renderer page a settings page was opened from), null when none.</summary>
    internal SymbolizerViewModelBase GetPreviousPageViewModel() =>
      _pageNavigator.GetParentPage(SelectedRendererTarget, _pageNavigator.GetActivePage(SelectedRendererTarget));
  }
}
