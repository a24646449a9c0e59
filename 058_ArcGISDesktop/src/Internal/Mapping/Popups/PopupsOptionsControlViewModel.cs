using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// The popup pages over a properties source (a popup configured with no map member): the home page of the
  /// source's popup first, then the pages navigated to from it; the active page is the one on top.
  /// </summary>
  public class PopupsOptionsControlViewModel : ViewModelBase, IPopupPageController
  {
    private readonly Stack<PageViewModel> _pages = new Stack<PageViewModel>();
    private PopupOptionsPropertiesSource _propertiesSource;
    private PageViewModel _activePage;
    private string _caption = string.Empty;
    private ICommand _navigateBackCmd;

    public string Caption
    {
      get => _caption;
      set => SetProperty(ref _caption, value, () => Caption);
    }

    public PageViewModel ActivePage
    {
      get => _activePage;
      private set => SetProperty(ref _activePage, value, () => ActivePage);
    }

    /// <summary>Opens the source's popup on its home page; the pages of an earlier source are let go.</summary>
    public Task Initialize(PopupOptionsPropertiesSource propertiesSource)
    {
      _propertiesSource = propertiesSource;
      ClearPages();
      NavigateForward(new HomePageViewModel(this, new PopupData(propertiesSource)));
      return Task.CompletedTask;
    }

    public MapMember ActiveMapMember => null;

    public PopupOptionsPropertiesSource ActivePropertiesSource => _propertiesSource;

    public string ActiveSourceName => (_propertiesSource as PopupOptionsSource)?.Name;

    public ICommand NavigateBackCmd => _navigateBackCmd ??= new RelayCommand(() => NavigateBackward(), () => _pages.Count > 1);

    public bool IsFeatureReductionPopup => false;

    public void NavigateForward(PageViewModel popupPage, bool allowSelf = false)
    {
      if (popupPage == null || (!allowSelf && popupPage == ActivePage))
        return;
      _pages.Push(popupPage);
      SetActivePage(popupPage);
    }

    /// <summary>Commits the page left and goes back to the one below it; the home page stays.</summary>
    public async Task NavigateBackward()
    {
      if (_pages.Count <= 1)
        return;
      var page = _pages.Pop();
      await page.Commit("");
      page.Uninitialize();
      SetActivePage(_pages.Peek());
    }

    public Task Reload() => _propertiesSource == null ? Task.CompletedTask : Initialize(_propertiesSource);

    /// <summary>The pages keep no operations of their own here: a properties source's edits are committed to the source.</summary>
    public void ClearLocalOperations()
    {
    }

    public void SetActivePage(PageViewModel popupPage)
    {
      ActivePage = popupPage;
    }

    private void ClearPages()
    {
      while (_pages.Count > 0)
        _pages.Pop().Uninitialize();
      ActivePage = null;
    }
  }
}
