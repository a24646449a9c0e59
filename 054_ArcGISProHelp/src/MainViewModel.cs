/*
 * Drives the help window's outer shell: the selected tab, the view model shown in it, the
 * quick-search box, and the back, forward and home commands. The navigation commands forward to
 * CurrentViewModel when it implements INavigate and stay disabled otherwise. Changing
 * SelectedIndex shows and clears the quick-search box on tabs 0 to 2 and hides it on tab 3, the
 * tab QuickSearch selects after running a search. ShowHelpTopic switches to tab 0 before handing
 * the context id to a CurrentViewModel that implements IHelp. Closing saves through HelpModel, and
 * the static Current returns the most recently constructed instance.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Pro.Help.Properties;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  class MainViewModel : PropertyChangedBase
  {
    private int _selectedIndex;
    private static MainViewModel _this;
    private ObservableCollection<string> _historySource = new ObservableCollection<string>();

    public MainViewModel(HelpModel helpModel, SearchViewModel searchVM)
    {
      _this = this;

      _helpModel = helpModel;
      _searchVM = searchVM;
    }
    public static MainViewModel Current
    {
      get { return _this; }
    }

    #region Properties
    public object CurrentViewModel
    {
      get
      {
        return _currentViewModel;
      }
      set
      {
        SetProperty(ref _currentViewModel, value, () => this.CurrentViewModel);
      }
    }

    public int SelectedIndex
    {
      get
      {
        return _selectedIndex;
      }
      set
      {
        // The switch runs even when SetProperty found no change, so re-selecting a tab still
        // clears the search text; values other than 0 to 3 only update the index.
        SetProperty(ref _selectedIndex, value, () => this.SelectedIndex);

        switch (value)
        {
          case 0:
            UpdateQuickSearch();
            break;
          case 1:
            UpdateQuickSearch();
            break;
          case 2:
            UpdateQuickSearch();
            break;
          case 3:
            QuickSearchVisibility = Visibility.Collapsed;
            break;
        }
      }
    }
    public ObservableCollection<string> HistorySource
    {
      get { return _historySource; }
    }
    void UpdateQuickSearch()
    {
      QuickSearchVisibility = Visibility.Visible;
      SearchText = string.Empty;
    }
    /// <summary>
    /// The tab is switched before CurrentViewModel is read, and a CurrentViewModel that does not
    /// implement IHelp ignores the request.
    /// </summary>
    internal void ShowHelpTopic(string helpContextID)
    {
      if (SelectedIndex != 0)
        SelectedIndex = 0; // show the help tab

      var helpVM = CurrentViewModel as IHelp;
      if (helpVM != null)
        helpVM.ShowHelpTopic(helpContextID);
    }

    string _searchString;
    public string SearchText
    {
      get
      {
        return _searchString;
      }
      set
      {
        // Unlike SetProperty, this raises the change event even when the value is unchanged.
        _searchString = value;
        NotifyPropertyChanged(() => this.SearchText);
      }
    }

    Visibility _quickSeachVisibilty;
    public Visibility QuickSearchVisibility
    {
      get
      {
        return _quickSeachVisibilty;
      }
      set
      {
        _quickSeachVisibilty = value;
        NotifyPropertyChanged(() => this.QuickSearchVisibility);
      }
    }
    #endregion Properties

    #region Quick Search
    /// <summary>
    /// A null or empty query does nothing and leaves the current tab selected; otherwise the search
    /// runs first and the results tab is selected afterwards.
    /// </summary>
    public void QuickSearch(string searchString = "")
    {
      if (string.IsNullOrEmpty(searchString))
        return;

      _searchVM.Search(searchString);
      SelectedIndex = 3;
    }
    #endregion Quick Search

    #region Go Back
    RelayCommand _goBackCommand;
    public ICommand GoBackCommand
    {
      get
      {
        // Created once and cached, so bindings keep seeing the same command instance; its enabled
        // state is re-evaluated through CanGoBack.
        if (_goBackCommand == null)
          _goBackCommand = new RelayCommand(param => GoBack(), param => CanGoBack);

        return _goBackCommand;
      }
    }
    void GoBack()
    {
      var navVM = CurrentViewModel as INavigate;
      if (navVM == null)
        return;

      navVM.GoBack();
    }
    /// <summary>
    /// False when nothing is shown or the shown view model cannot navigate; otherwise it defers to
    /// that view model's own history state.
    /// </summary>
    bool CanGoBack
    {
      get
      {
        if (CurrentViewModel == null)
          return false;

        var navVM = CurrentViewModel as INavigate;
        if (navVM == null)
          return false;

        return navVM.CanGoBack;
      }
    }
    #endregion Go Back

    #region Go Forward
    RelayCommand _goForwardCommand;
    public ICommand GoForwardCommand
    {
      get
      {
        if (_goForwardCommand == null)
          _goForwardCommand = new RelayCommand(param => GoForward(), param => CanGoForward);

        return _goForwardCommand;
      }
    }
    void GoForward()
    {
      var navVM = CurrentViewModel as INavigate;
      if (navVM == null)
        return;

      navVM.GoForward();
    }
    bool CanGoForward
    {
      get
      {
        if (CurrentViewModel == null)
          return false;

        var navVM = CurrentViewModel as INavigate;
        if (navVM == null)
          return false;

        return navVM.CanGoForward;
      }
    }
    #endregion Go Forward

    #region Go Home
    RelayCommand _goHomeCommand;
    public ICommand GoHomeCommand
    {
      get
      {
        if (_goHomeCommand == null)
          _goHomeCommand = new RelayCommand(param => GoHome(), param => CanGoHome);

        return _goHomeCommand;
      }
    }
    void GoHome()
    {
      var navVM = CurrentViewModel as INavigate;
      if (navVM == null)
        return;

      navVM.GoHome();
    }
    /// <summary>
    /// Unlike back and forward, home is enabled whenever the current view model implements
    /// INavigate, regardless of any history.
    /// </summary>
    bool CanGoHome
    {
      get
      {
        if (CurrentViewModel == null)
          return false;

        var navVM = CurrentViewModel as INavigate;
        if (navVM == null)
          return false;

        return true;
      }
    }
    #endregion Go Home

    private object _currentViewModel;

    ViewType _viewType;
    public ViewType ViewType
    {
      get
      {
        return _viewType;
      }
      set
      {
        SetProperty(ref _viewType, value, () => this.ViewType);
      }
    }
    /// <summary>
    /// Persists through HelpModel.Save when the window is closing.
    /// </summary>
    internal void Closing()
    {
      HelpModel.Save();
    }

    HelpModel _helpModel;
    /// <summary>
    /// Receives the queries that QuickSearch forwards.
    /// </summary>
    SearchViewModel _searchVM;
  }
}
