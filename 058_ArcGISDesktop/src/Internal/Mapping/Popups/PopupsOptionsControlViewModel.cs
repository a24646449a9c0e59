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
    private readonly PopupPageStack _pages = new PopupPageStack();
    private PopupOptionsPropertiesSource _propertiesSource;
    private string _caption = string.Empty;
    private ICommand _navigateBackCmd;

    public string Caption
    {
      get => _caption;
      set => SetProperty(ref _caption, value, () => Caption);
    }

    public PageViewModel ActivePage => _pages.ActivePage;

    /// <summary>Opens the source's popup on its home page; the pages of an earlier source are let go.</summary>
    public Task Initialize(PopupOptionsPropertiesSource propertiesSource)
    {
      _propertiesSource = propertiesSource;
      SetActivePage(null);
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
      if (_pages.NavigateForward(popupPage, allowSelf))
        NotifyPropertyChanged(nameof(ActivePage));
    }

    /// <summary>Commits the page left and goes back to the one below it; the home page stays.</summary>
    public async Task NavigateBackward()
    {
      if (await _pages.NavigateBackward())
        NotifyPropertyChanged(nameof(ActivePage));
    }

    public Task Reload() => _propertiesSource == null ? Task.CompletedTask : Initialize(_propertiesSource);

    /// <summary>The pages keep no operations of their own here: a properties source's edits are committed to the source.</summary>
    public void ClearLocalOperations()
    {
    }

    public void SetActivePage(PageViewModel popupPage)
    {
      _pages.SetActivePage(popupPage);
      NotifyPropertyChanged(nameof(ActivePage));
    }
  }
}
