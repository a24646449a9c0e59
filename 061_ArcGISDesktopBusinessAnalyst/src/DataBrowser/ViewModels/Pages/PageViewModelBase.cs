using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages.Navigation;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages
{
  /// <summary>
  /// A page of the data browser's navigation tree. Opening a page makes it the root view model's
  /// current page and loads it (its child pages, each of them loaded in turn so that they can show
  /// their counts) once; ResetChildren drops what was loaded. A search runs on the page with a token
  /// that the next search or StopSearch cancels.
  /// </summary>
  internal abstract class PageViewModelBase : PropertyChangedBase, INavigationPageViewModel, ISearchSettingsViewModel
  {
    private readonly DataBrowserViewModel _rootViewModel;
    private List<PageViewModelBase> _children = new List<PageViewModelBase>();
    private bool _isInitialized;
    private bool _isItemSelected;
    private bool _useSemanticSearch;
    private CancellationTokenSource _searchSource;

    /// <summary>A root page of the data browser.</summary>
    protected PageViewModelBase(DataBrowserViewModel rootViewModel, string name)
    {
      _rootViewModel = rootViewModel;
      DisplayName = name;
      OpenCommand = new RelayCommand(() => Open());
      SearchCommand = new RelayCommand(text => Search(text as string));
    }

    protected PageViewModelBase(PageViewModelBase parent, string name)
      : this(parent.RootViewModel, name)
    {
      ParentPage = parent;
    }

    public DataBrowserViewModel RootViewModel => _rootViewModel;

    public PageViewModelBase ParentPage { get; }

    public INavigationPageViewModel Parent => ParentPage;

    public string DisplayName { get; }

    public FlowDirection? DisplayFlowDirection => null;

    public virtual ImageSource ItemImageSource => null;

    public bool IsItemSelected
    {
      get => _isItemSelected;
      set => SetProperty(ref _isItemSelected, value, nameof(IsItemSelected));
    }

    public IEnumerable<INavigationPageViewModel> ChildPages => _children;

    public ICommand OpenCommand { get; }

    public ICommand SearchCommand { get; }

    public INavigationPageViewModel Options => null;

    public bool IsEnabled => true;

    public virtual bool CanRefresh => this is IRefreshablePage;

    public bool IsSemanticSearchSupported => RootViewModel.RootModel.Value?.DataProvider.IsSemanticSearchSupported() ?? false;

    public bool UseSemanticSearch
    {
      get => _useSemanticSearch && IsSemanticSearchSupported;
      set => SetProperty(ref _useSemanticSearch, value, nameof(UseSemanticSearch));
    }

    /// <summary>Whether the page's use may be logged in detail (for usage statistics).</summary>
    protected abstract bool CanWriteDetailedEUEILog { get; }

    /// <summary>The page's name in usage statistics.</summary>
    protected abstract string PageName { get; }

    public List<INavigationPageViewModel> GetTrail()
    {
      var trail = new List<INavigationPageViewModel>();
      for (INavigationPageViewModel page = this; page != null; page = page.Parent)
        trail.Insert(0, page);
      return trail;
    }

    public void Open()
    {
      RootViewModel.CurrentPage = this;
      Util.NonAwaitCall(LoadAsync);
    }

    private async Task LoadAsync()
    {
      await EnsureInitializedAsync();
      foreach (var child in _children.ToArray())
        await child.EnsureInitializedAsync();
    }

    private Task EnsureInitializedAsync()
    {
      if (_isInitialized)
        return Task.CompletedTask;
      _isInitialized = true;
      return InitializeAsync();
    }

    /// <summary>Loads the child pages.</summary>
    internal virtual async Task InitializeAsync()
    {
      _children = (await GetChildrenAsync()).ToList();
      NotifyPropertyChanged(nameof(ChildPages));
    }

    protected virtual Task<IEnumerable<PageViewModelBase>> GetChildrenAsync()
    {
      return Task.FromResult(Enumerable.Empty<PageViewModelBase>());
    }

    /// <summary>Drops the child pages; the page loads again, at once when it is the open page.</summary>
    internal virtual void ResetChildren()
    {
      _children = new List<PageViewModelBase>();
      _isInitialized = false;
      NotifyPropertyChanged(nameof(ChildPages));
      if (RootViewModel.CurrentPage == this)
        Open();
    }

    public virtual void KeyDown(KeyEventArgs args)
    {
    }

    public virtual Task SearchAsync(string searchText, CancellationToken token)
    {
      return Task.CompletedTask;
    }

    public void StopSearch()
    {
      _searchSource?.Cancel();
    }

    private void Search(string text)
    {
      StopSearch();
      if (string.IsNullOrWhiteSpace(text))
        return;
      _searchSource = new CancellationTokenSource();
      var token = _searchSource.Token;
      Util.NonAwaitCall(() => SearchAsync(text, token));
    }

    protected Task RunInUiThreadAsync(Action action)
    {
      ThreadTools.RunInUIThread(action);
      return Task.CompletedTask;
    }
  }
}
