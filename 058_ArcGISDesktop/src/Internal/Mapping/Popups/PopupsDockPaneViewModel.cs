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
    private readonly PopupPageStack _pages = new PopupPageStack();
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
    public PageViewModel ActivePage => _pages.ActivePage;

    public MapMember ActiveMapMember => _activeMapMember;

    /// <summary>The pane configures map members' pop-ups; it has no properties source.</summary>
    public PopupOptionsPropertiesSource ActivePropertiesSource => null;

    public string ActiveSourceName => _activeMapMember?.Name ?? string.Empty;

    public ICommand NavigateBackCmd => _navigateBackCmd;

    /// <summary>The pane edits the member's own pop-up; nothing opens it on a feature reduction's pop-up.</summary>
    public bool IsFeatureReductionPopup => false;

    public void NavigateForward(PageViewModel popupPage, bool allowSelf = false)
    {
      if (_pages.NavigateForward(popupPage, allowSelf))
        NotifyPropertyChanged(nameof(ActivePage));
    }

    public async Task NavigateBackward()
    {
      if (await _pages.NavigateBackward())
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

    public void SetActivePage(PageViewModel popupPage)
    {
      _pages.SetActivePage(popupPage);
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
