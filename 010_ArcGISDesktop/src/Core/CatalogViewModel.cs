using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The content side of a catalog window (the catalog view and the browse dialog): the item
  /// shown as the current root, the items selected in its list, navigation back through the
  /// roots shown before, local and portal search, sorting and the clipboard helper.
  /// The window that owns it hands in its content root and itself.
  /// </summary>
  internal class CatalogViewModel : PropertyChangedBase
  {
    private readonly IProjectVM _owner;
    private readonly IProjectWindowInternal _window;
    private readonly List<ICatalogView> _views = new List<ICatalogView>();
    private readonly List<ItemBaseVM> _selectedItems = new List<ItemBaseVM>();
    private readonly SearchVM _searchVM = new SearchVM();
    private readonly string _callerID = Guid.NewGuid().ToString();
    private ItemBaseVM _currentRoot;
    private string _searchText = string.Empty;
    private string _searchHint = string.Empty;
    private bool _isDetailsOpen;
    private bool _areFiltersVisible = true;
    private int _numItems;

    /// <summary>The roots shown in the last browse, kept for the next one to go back through.</summary>
    private static object[] _breadcrumbHistory = Array.Empty<object>();

    public CatalogViewModel(IProjectVM owner, IProjectWindowInternal window, ContentRootVM contentVM)
    {
      _owner = owner;
      _window = window;
      ContentVM = contentVM;
      CopyPasteHelper = new CopyPasteHelper();
      OnlineSearchHelper = new OnlineSearchHelper(window);
      SearchHelperLocal = new SearchHelperLocal(window, this);
      PortalHelperVM = new PortalHelperVM(window, this, OnlineSearchHelper);
      MoveBackCmd = new RelayCommand(() => MoveBack(), () => CanMoveBack);
      RefreshCmd = new RelayCommand(() => Util.NonAwaitCall(() => CurrentRoot?.RefreshAsync()), () => CurrentRoot != null);
      ClearSortCmd = new RelayCommand(() => PortalHelperVM.ClearSorting(), () => CurrentRoot != null);
      DoubleClickCmd = new RelayCommand(item => Open(item as ItemBaseVM), item => item is ItemBaseVM);
      RenameCmd = new RelayCommand(item => Rename(item as ItemBaseVM), item => CoreModule.Current.CanRenameItem((item as ItemBaseVM) ?? SelectedItem));
      TOCSelectedItemChangedCmd = new RelayCommand(item => Navigate(item as ItemBaseVM), item => item is ItemBaseVM);
      foreach (var item in _breadcrumbHistory.Reverse())
        ContentVM.BackStack.Push(item);
    }

    #region Properties

    public ContentRootVM ContentVM { get; }
    public CopyPasteHelper CopyPasteHelper { get; }
    public PortalHelperVM PortalHelperVM { get; }
    public OnlineSearchHelper OnlineSearchHelper { get; }
    public SearchHelperLocal SearchHelperLocal { get; }

    public ICommand MoveBackCmd { get; }
    public ICommand RefreshCmd { get; }
    public ICommand ClearSortCmd { get; }
    public ICommand DoubleClickCmd { get; }
    public ICommand RenameCmd { get; }
    public ICommand TOCSelectedItemChangedCmd { get; }

    /// <summary>Raised when a root has been shown.</summary>
    public event EventHandler NavigateCompletedEvent;

    /// <summary>Raised with a text for the screen reader.</summary>
    public event EventHandler<string> InvokeNarratorEvent;

    /// <summary>The item whose children the list shows. Setting it keeps the one shown before for going back.</summary>
    public ItemBaseVM CurrentRoot
    {
      get => _currentRoot;
      set
      {
        if (_currentRoot == value)
          return;
        if (_currentRoot != null && !(_currentRoot is SearchResultItemVM))
          ContentVM?.BackStack.Push(_currentRoot);
        SetCurrentRoot(value);
      }
    }

    public bool CanMoveBack => ContentVM?.BackStack.Count > 0;

    /// <summary>The first of the selected items.</summary>
    public ItemBaseVM SelectedItem
    {
      get => _selectedItems.FirstOrDefault();
      set
      {
        _selectedItems.Clear();
        if (value != null)
          _selectedItems.Add(value);
        NotifySelection();
      }
    }

    public bool AreMultipleItemsSelected => _selectedItems.Count > 1;

    public string SearchText
    {
      get => _searchText;
      set => SetProperty(ref _searchText, value ?? string.Empty, () => SearchText);
    }

    /// <summary>The hint the search box shows: the name of the place it searches.</summary>
    public string SearchHint
    {
      get => _searchHint;
      set => SetProperty(ref _searchHint, value, () => SearchHint);
    }

    public bool IsDetailsOpen
    {
      get => _isDetailsOpen;
      set => SetProperty(ref _isDetailsOpen, value, () => IsDetailsOpen);
    }

    public bool AreFiltersVisible
    {
      get => _areFiltersVisible;
      set => SetProperty(ref _areFiltersVisible, value, () => AreFiltersVisible);
    }

    /// <summary>The number of items the current root holds.</summary>
    public int NumItems
    {
      get => _numItems;
      private set => SetProperty(ref _numItems, value, () => NumItems);
    }

    public bool IsLoaded { get; set; }

    /// <summary>Set while the tree's selection follows the list, so that the change is not sent back.</summary>
    public bool SkipTOCUpdate { get; set; }

    /// <summary>True while the current root is a portal place or portal item.</summary>
    public bool IsOnlineItem => Util.IsOnlineItem(CurrentRoot is SearchResultItemVM ? CurrentRoot.Parent as ItemBaseVM : CurrentRoot);

    /// <summary>Date filters apply to folders and databases, not to the project or portal.</summary>
    public bool IsDateFilterCompatible => CurrentRoot != null && !IsOnlineItem && !(CurrentRoot is ProjectVM);

    /// <summary>Type filters apply to every place but the portal.</summary>
    public bool IsTypeFilterCompatible => CurrentRoot != null && !IsOnlineItem;

    public ContextMenu DefaultMenu => CurrentRoot?.GetMenu();

    #endregion

    #region Selection

    /// <summary>Takes the selection of the view's list.</summary>
    public void UpdateSelection(IList selectedItems)
    {
      _selectedItems.Clear();
      if (selectedItems != null)
        _selectedItems.AddRange(selectedItems.OfType<ItemBaseVM>());
      NotifySelection();
    }

    public void ClearSelection()
    {
      _selectedItems.Clear();
      foreach (var view in _views)
        view.ClearSelection();
      NotifySelection();
    }

    public IEnumerable<ItemBaseVM> GetSelectVMs() => _selectedItems.ToList();

    public IEnumerable<Item> GetMultiSelectItems() =>
      _selectedItems.Select(vm => vm.GraphItem?.CacheItem).Where(item => item != null).ToList();

    public List<GraphItem> GetSelectedGraphItems() =>
      _selectedItems.Select(vm => vm.GraphItem).Where(graphItem => graphItem != null).ToList();

    /// <summary>The menu of the items selected together: the first item's menu, which its commands run on every selected item.</summary>
    public ContextMenu CreateMultiSelectContextMenu() => _selectedItems.FirstOrDefault()?.GetMenu();

    /// <summary>Shows the container (when one is given) and selects the item in it, or takes it out of the selection.</summary>
    public async Task SelectItemAsync(Item item, bool select, bool expand, Item container)
    {
      if (container != null && ContentVM?.FindItem(container.Path) is ItemBaseVM containerVM && containerVM != _currentRoot)
        await SetCurrentRootAsync(containerVM);
      if (item == null || !(ContentVM?.FindItem(item.Path) is ItemBaseVM itemVM))
        return;
      if (expand)
        itemVM.IsExpanded = true;
      if (select && !_selectedItems.Contains(itemVM))
        _selectedItems.Add(itemVM);
      else if (!select)
        _selectedItems.Remove(itemVM);
      foreach (var view in _views)
        view.ScrollToItem(itemVM);
      NotifySelection();
    }

    public void RenameSelectedItem() => Rename(SelectedItem);

    public void RenameItem(Item item) => Rename(item == null ? null : ContentVM?.FindItem(item.Path));

    public void RenameAliasSelectedItem()
    {
      var item = SelectedItem;
      if (item == null)
        return;
      item.IsEditingAlias = true;
      Rename(item);
    }

    public async Task<bool> RemoveAliasSelectedItem()
    {
      var item = SelectedItem?.GraphItem?.CacheItem;
      if (item == null || string.IsNullOrEmpty(item.Alias))
        return false;
      await ItemCacheFactory.Current.RenameAliasItemAsync(item, string.Empty);
      return true;
    }

    /// <summary>An item with no cache item behind it is not shown.</summary>
    public bool IsBlacklisted(GraphItem graphItem) => graphItem?.CacheItem == null;

    private void NotifySelection()
    {
      CopyPasteHelper.UpdateCopyStatus(GetSelectedGraphItems());
      CopyPasteHelper.UpdatePasteTarget(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem);
      NotifyPropertyChanged(() => SelectedItem);
      NotifyPropertyChanged(() => AreMultipleItemsSelected);
    }

    #endregion

    #region Navigation

    public Task SetCurrentRootAsync(ItemBaseVM root, bool skipReset = false)
    {
      if (!skipReset && _currentRoot != null && _currentRoot != root && !(_currentRoot is SearchResultItemVM))
        ContentVM?.BackStack.Push(_currentRoot);
      SetCurrentRoot(root);
      return root?.EnsureLoaded() ?? Task.CompletedTask;
    }

    private void SetCurrentRoot(ItemBaseVM root)
    {
      _currentRoot = root;
      _selectedItems.Clear();
      SearchHint = root?.DisplayName ?? string.Empty;
      root?.UpdateBreadCrumbItems();
      UpdateNumItems();
      NotifyPropertyChanged(() => CurrentRoot);
      NotifyPropertyChanged(() => CanMoveBack);
      NotifySelection();
      NavigateCompletedEvent?.Invoke(this, EventArgs.Empty);
    }

    private void MoveBack()
    {
      if (!CanMoveBack)
        return;
      var previous = ContentVM.BackStack.Pop() as ItemBaseVM;
      ContentVM.ForwardStack.Push(_currentRoot);
      SetCurrentRoot(previous);
    }

    /// <summary>Shows the item chosen in the tree as the current root.</summary>
    private void Navigate(ItemBaseVM item)
    {
      if (item == null || item == _currentRoot)
        return;
      CurrentRoot = item;
      Util.NonAwaitCall(() => item.EnsureLoaded());
    }

    /// <summary>Keeps the roots gone through for the next browse.</summary>
    public void SaveBreadcrumbHistory()
    {
      _breadcrumbHistory = ContentVM?.BackStack.ToArray() ?? Array.Empty<object>();
    }

    /// <summary>
    /// Answers the breadcrumb: the path of an item, or the trail of items from the top place down
    /// to the item at a typed path, which then becomes the current root.
    /// </summary>
    public async Task HandleConvertItem(object sender, QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemEventArgs e)
    {
      if (e.TargetType == QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemTargetType.Path)
      {
        var vm = e.Item as ItemBaseVM;
        e.Path = string.IsNullOrEmpty(vm?.Path) ? vm?.DisplayName : vm.Path;
        return;
      }
      var target = e.Item as ItemBaseVM ?? (string.IsNullOrEmpty(e.Path) ? null : ContentVM?.FindItem(e.Path));
      if (target == null)
        return;
      e.Item = target;
      e.Trail = ConvertItemHelper.GetTrail(target);
      await SetCurrentRootAsync(target);
    }

    public void UpdateNumItems() => NumItems = CurrentRoot?.Children?.Count(c => c is ItemBaseVM) ?? 0;

    public void UpdateShowFindMore(ItemBaseVM item, int nextStart) => item?.UpdateShowFindMore(nextStart);

    #endregion

    #region Commands

    /// <summary>A container opens as the new root; another item opens its view.</summary>
    private void Open(ItemBaseVM item)
    {
      var cacheItem = item?.GraphItem?.CacheItem;
      if (cacheItem == null)
        return;
      if (cacheItem.IsContainer)
        Navigate(item);
      else
        cacheItem.OnOpenView();
    }

    private void Rename(ItemBaseVM item)
    {
      item ??= SelectedItem;
      if (item == null)
        return;
      item.InEditMode = true;
      foreach (var view in _views)
        view.MakeEditable();
    }

    public void InvokeDoubleClickCmd(ItemBaseVM item)
    {
      if (DoubleClickCmd.CanExecute(item))
        DoubleClickCmd.Execute(item);
    }

    public void InvokeRefreshCmd()
    {
      if (RefreshCmd.CanExecute(null))
        RefreshCmd.Execute(null);
    }

    public void InvokeClearSortCmd()
    {
      if (ClearSortCmd.CanExecute(null))
        ClearSortCmd.Execute(null);
      foreach (var view in _views)
        view.Clear();
    }

    #endregion

    #region Search and sort

    /// <summary>Searches the current root (or the place a search result came from) and shows the result.</summary>
    public void Search(string searchText)
    {
      SearchText = searchText;
      Util.NonAwaitCall(async () =>
      {
        var result = await _searchVM.SearchAsync(ContentVM, SearchText, _callerID, SearchHelperLocal.HasFilters);
        if (result != null)
          SetCurrentRoot(result);
        else if (CurrentRoot is SearchResultItemVM)
          SetCurrentRoot(CurrentRoot.Parent as ItemBaseVM);
      });
    }

    /// <summary>Sorts the list by the column named.</summary>
    public void Sort(string headerName)
    {
      foreach (var view in _views)
        view.Sort(headerName);
      CurrentRoot?.SortChildren(CurrentRoot.Children);
    }

    public void UpdateSortDirection(string headerName, bool isAscending)
    {
      foreach (var view in _views)
        view.UpdateSortDirection(headerName, isAscending);
    }

    public void UpdateSortMenu() => PortalHelperVM.NotifyChecks();

    /// <summary>The columns follow the current root (portal items show other columns than files).</summary>
    public void UpdateColumns()
    {
      foreach (var view in _views)
        view.UpdateColumns(CurrentRoot);
    }

    public void UpdateMapExtents()
    {
      if (IsOnlineItem)
        OnlineSearchHelper.FillMapExtents();
      else
        SearchHelperLocal.FillMapExtents();
    }

    #endregion

    #region Views

    public void RegisterView(object view)
    {
      if (view is ICatalogView catalogView && !_views.Contains(catalogView))
        _views.Add(catalogView);
    }

    /// <summary>On activation the paste target and the selection follow this catalog view.</summary>
    public void OnActivate(bool isActive = true)
    {
      if (!isActive)
        return;
      CopyPasteHelper.UpdatePasteTarget(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem);
      NotifySelection();
    }

    public void NarratorInvoke(string message) => InvokeNarratorEvent?.Invoke(this, message);

    #endregion
  }
}
