using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// The pop-ups pane: the pop-up of the layer or table selected in the active view's contents on its home page, and
  /// the element pages opened from it, kept as a stack (the home page first, the page shown last). Going back commits
  /// the page shown.
  /// </summary>
  internal class PopupsDockPaneViewModel : DockPane, IPopupPageController
  {
    private readonly List<PageViewModel> _pages = new List<PageViewModel>();
    private readonly ICommand _navigateBackCmd;
    private MapMember _activeMapMember;

    public PopupsDockPaneViewModel()
    {
      _navigateBackCmd = new RelayCommand(NavigateBackward, () => _pages.Count > 1);
    }

    protected override Task InitializeAsync()
    {
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged);
      return ShowMapMember(SelectedMapMember);
    }

    /// <summary>The page shown; null when no layer or table is selected.</summary>
    public PageViewModel ActivePage => _pages.LastOrDefault();

    public MapMember ActiveMapMember => _activeMapMember;

    /// <summary>The pane configures map members' pop-ups; it has no properties source.</summary>
    public PopupOptionsPropertiesSource ActivePropertiesSource => null;

    public string ActiveSourceName => _activeMapMember?.Name ?? string.Empty;

    public ICommand NavigateBackCmd => _navigateBackCmd;

    /// <summary>The pane edits the member's own pop-up; nothing opens it on a feature reduction's pop-up.</summary>
    public bool IsFeatureReductionPopup => false;

    public void NavigateForward(PageViewModel popupPage, bool allowSelf = false)
    {
      var previous = ActivePage;
      if (popupPage == null || (!allowSelf && popupPage == previous))
        return;

      _pages.Add(popupPage);
      popupPage.InitializeForEditing();
      previous?.OnNavigate(previous, popupPage, true);
      popupPage.OnNavigate(previous, popupPage, true);
      NotifyPropertyChanged(nameof(ActivePage));
    }

    public async Task NavigateBackward()
    {
      if (_pages.Count < 2)
        return;

      var page = _pages[_pages.Count - 1];
      await page.Commit();
      page.UnInitializeFromEditing();
      _pages.Remove(page);
      var next = ActivePage;
      page.OnNavigate(page, next, false);
      next.OnNavigate(page, next, false);
      NotifyPropertyChanged(nameof(ActivePage));
    }

    /// <summary>Reads the active member's pop-up again onto a new home page.</summary>
    public async Task Reload()
    {
      var mapMember = _activeMapMember;
      var popupData = mapMember == null ? null : await QueuedTask.Run(() => new PopupData(mapMember, IsFeatureReductionPopup));
      SetActivePage(popupData == null ? null : new HomePageViewModel(this, popupData));
    }

    /// <summary>The pane's edits are written to the map member at once; it keeps no operations of its own.</summary>
    public void ClearLocalOperations()
    {
    }

    /// <summary>Shows a page of the stack again (the pages above it leave), or a new first page.</summary>
    public void SetActivePage(PageViewModel popupPage)
    {
      int index = popupPage == null ? -1 : _pages.IndexOf(popupPage);
      if (index >= 0)
        _pages.RemoveRange(index + 1, _pages.Count - index - 1);
      else
      {
        _pages.Clear();
        if (popupPage != null)
          _pages.Add(popupPage);
      }
      NotifyPropertyChanged(nameof(ActivePage));
    }

    private static MapMember SelectedMapMember =>
      (MapMember)MappingModule.ActiveTOC?.MostRecentlySelectedLayer ?? MappingModule.ActiveTOC?.MostRecentlySelectedStandaloneTable;

    private void OnTOCSelectionChanged(MapViewEventArgs args) => Util.NonAwaitCall(() => ShowMapMember(SelectedMapMember), "OnTOCSelectionChanged");

    /// <summary>Commits the page shown when it holds edits, then shows the member's pop-up.</summary>
    private async Task ShowMapMember(MapMember mapMember)
    {
      if (mapMember == _activeMapMember && ActivePage != null)
        return;

      var page = ActivePage;
      if (page != null && page.IsDirty && page.CanCommit)
        await page.Commit();
      _activeMapMember = mapMember;
      await Reload();
    }
  }
}
