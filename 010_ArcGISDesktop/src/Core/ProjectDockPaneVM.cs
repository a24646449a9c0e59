/*
 * Keeps the catalog dock pane's own state: which place is shown, the tree's selection and the
 * favorites flags. Navigation, search, sorting, renaming and the clipboard are all passed to one
 * CatalogViewModel, built over the pane's content root. Each change to the tree selection runs
 * Notify, which hands the selected graph items and a paste target to the catalog's copy-paste
 * helper. The clipboard commands therefore follow the tree without being called directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using IProjectWindowInternal = ArcGIS.Desktop.Internal.Core.IProjectWindowInternal;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The catalog dock pane ("esri_core_projectDockPane"): the project, portal, computer and
  /// favorites places as trees, one shown at a time (<see cref="DockPaneViewContent"/>), with the
  /// nodes selected in the tree. Navigation, search and the clipboard helper are those of a
  /// <see cref="CatalogViewModel"/>.
  /// </summary>
  internal class ProjectDockPaneVM : DockPane, IProjectVM, IProjectWindow, IProjectWindowInternal, IProjectWindowCopyPaste, ITreeViewRootNode
  {
    /// <summary>
    /// Created once in the constructor; most members below only forward to it, so the pane keeps no
    /// copy of the root, helpers or commands.
    /// </summary>
    private readonly CatalogViewModel _catalog;
    /// <summary>
    /// Stays null until RegisterView is called; SelectItemAsync then selects without scrolling.
    /// </summary>
    private ICatalogPane _view;
    private DockPaneViewContentType _dockPaneViewContent = DockPaneViewContentType.ProjectTreeView;
    private bool _favoritesHasItems;
    private bool _systemFavoritesHasItems;

    public ProjectDockPaneVM()
    {
      // The static points at the most recently constructed pane; a second instance replaces the
      // first.
      Current = this;
      ContentVM = new ContentRootVM(this);
      // ContentVM must exist before the catalog is built over it; the cast holds because ContentVM
      // was just set to a ContentRootVM.
      _catalog = new CatalogViewModel(this, this, (ContentRootVM)ContentVM);
      ProjectPaneDropHandler = new ProjectPaneDropHandler(this);
      // Every add, remove or clear in the selection recomputes the copy and paste state; the
      // handler is never detached, so it lives as long as the selection object.
      ItemSelection.SelectedItems.CollectionChanged += (s, e) => Notify();
    }

    /// <summary>The catalog dock pane; set when the framework creates it.</summary>
    internal static ProjectDockPaneVM Current { get; private set; }

    public ItemBaseVM ContentVM { get; }
    public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();
    public ProjectPaneDropHandler ProjectPaneDropHandler { get; }
    public OnlineSearchHelper OnlineSearchHelper => _catalog.OnlineSearchHelper;
    public SearchHelperLocal SearchHelperLocal => _catalog.SearchHelperLocal;
    public ICommand MoveBackCmd => _catalog.MoveBackCmd;
    public ICommand RefreshCmd => _catalog.RefreshCmd;
    public ICommand DoubleClickCmd => _catalog.DoubleClickCmd;
    public bool IsOnlineItem => _catalog.IsOnlineItem;
    public bool IsDateFilterCompatible => _catalog.IsDateFilterCompatible;
    public bool IsLivingAtlasInitialized { get; set; }

    /// <summary>Set by the view while it changes the selection itself, so that it does not take it back.</summary>
    public bool SelectionModifiedFromWithin { get; set; }

    public ItemBaseVM CurrentRoot
    {
      get => _catalog.CurrentRoot;
      set => _catalog.CurrentRoot = value;
    }

    /// <summary>Which of the places the pane shows.</summary>
    public DockPaneViewContentType DockPaneViewContent
    {
      get => _dockPaneViewContent;
      set => SetProperty(ref _dockPaneViewContent, value, () => DockPaneViewContent);
    }

    /// <summary>Portal content listed by groups rather than by folders.</summary>
    public bool UseGroups
    {
      get => _catalog.PortalHelperVM.UseGroups;
      set => _catalog.PortalHelperVM.UseGroups = value;
    }

    /// <summary>False while the favorites list is empty (the pane then says how to add one).</summary>
    public bool FavoritesHasItems
    {
      get => _favoritesHasItems;
      private set => SetProperty(ref _favoritesHasItems, value, () => FavoritesHasItems);
    }

    public bool SystemFavoritesHasItems
    {
      get => _systemFavoritesHasItems;
      private set => SetProperty(ref _systemFavoritesHasItems, value, () => SystemFavoritesHasItems);
    }

    public void UpdateFavoritesHasItemStatus(bool hasItem) => FavoritesHasItems = hasItem;
    public void UpdateSystemFavoritesHasItemStatus(bool hasItem) => SystemFavoritesHasItems = hasItem;

    public void RegisterView(ICatalogPane view) => _view = view;

    void IProjectVM.Activate() => Activate(true);

    /// <summary>The portal places list the new portal's content.</summary>
    public void OnActivePortalChanged()
    {
      // Only portal content is reloaded; while a local place is shown, the change has no effect
      // here.
      if (ArcGIS.Desktop.Internal.Models.Utilities.Util.IsOnlineItem(CurrentRoot))
        _catalog.InvokeRefreshCmd();
    }

    #region Selection

    /// <summary>
    /// The first view model in selection order; null when nothing, or nothing of type ItemBaseVM,
    /// is selected.
    /// </summary>
    public ItemBaseVM SelectedItem => ItemSelection.SelectedItems.OfType<ItemBaseVM>().FirstOrDefault();
    public bool AreMultipleItemsSelected => ItemSelection.SelectedItems.Count > 1;
    public ContextMenu DefaultMenu => CurrentRoot?.GetMenu();
    public ContextMenu CreateMultiSelectContextMenu() => SelectedItem?.GetMenu();

    /// <summary>Items selected together inside the favorites use the favorites container's menu.</summary>
    public ContextMenu CreateMultiSelectContextMenuInFavorites() => (SelectedItem?.Parent as ItemBaseVM)?.GetMenu() ?? CreateMultiSelectContextMenu();

    /// <summary>Takes the items the tree view has selected (shift or control click).</summary>
    public void AddMultiSelectItems(IList<ItemBaseVM> items)
    {
      // The items join the existing selection rather than replacing it, but the catalog is told
      // only of this batch.
      foreach (var item in items)
        ItemSelection.SelectItem(item, true);
      _catalog.UpdateSelection(items.ToList());
    }

    public void ClearSelection()
    {
      ItemSelection.ClearSelection();
      _catalog.UpdateSelection(null);
    }

    /// <summary>The selected nodes are selected again so that the commands see their current state.</summary>
    public void RefreshSelection()
    {
      // Copied first because clearing empties the collection being walked; each reselection fires
      // CollectionChanged and so runs Notify again.
      var selected = ItemSelection.SelectedItems.ToList();
      ItemSelection.ClearSelection();
      foreach (var item in selected)
        ItemSelection.SelectItem(item, true);
    }

    /// <summary>The clipboard commands follow the nodes selected now.</summary>
    public void Notify()
    {
      _catalog.CopyPasteHelper.UpdateCopyStatus(GetSelectedGraphItems());
      // With nothing selected, pasting goes into the shown root; both null leave the helper
      // without a target.
      _catalog.CopyPasteHelper.UpdatePasteTarget(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem);
    }

    /// <summary>
    /// Graph items with no cache item are dropped, so the count can be lower than SelectionCount.
    /// </summary>
    public IEnumerable<Item> GetMultiSelectItems() => GetSelectedGraphItems().Select(g => g.CacheItem).Where(i => i != null).ToList();

    public List<GraphItem> GetSelectedGraphItems() =>
      ItemSelection.SelectedItems.OfType<ItemBaseVM>().Select(vm => vm.GraphItem).Where(g => g != null).ToList();

    public Task SelectItemAsync(Item item, bool select) => SelectItemAsync(item, select, true, null);

    public async Task SelectItemAsync(Item item, bool select, bool expand, Item container)
    {
      // The item is looked up by path under the content root; an item not in the tree is ignored
      // without error.
      if (item == null || !((ContentVM as ContentRootVM)?.FindItem(item.Path) is ItemBaseVM itemVM))
        return;
      // Walks from the nearest parent up to the root, expanding each, so the node is visible
      // before it is scrolled to.
      for (var parent = itemVM.Parent as ItemBaseVM; expand && parent != null; parent = parent.Parent as ItemBaseVM)
        parent.IsExpanded = true;
      // Selecting replaces the whole selection; deselecting (select false) removes only this node
      // and keeps the others.
      if (select)
        ClearSelection();
      ItemSelection.SelectItem(itemVM, select);
      // Scrolls even when deselecting; the node's contents are loaded only after it is in view.
      _view?.ScrollIntoView(itemVM);
      await itemVM.EnsureLoaded();
    }

    #endregion

    #region IProjectVM

    public Task SetCurrentRootAsync(ItemBaseVM root, bool skipReset = false) => _catalog.SetCurrentRootAsync(root, skipReset);

    public void OnItemsRemoved(GraphItem[] children)
    {
      // Listed first because deselecting changes SelectedItems while it is being walked; removed
      // nodes leave the selection so the clipboard state drops them.
      foreach (var vm in ItemSelection.SelectedItems.OfType<ItemBaseVM>().Where(vm => children.Contains(vm.GraphItem)).ToList())
        ItemSelection.SelectItem(vm, false);
    }

    public bool IsBlacklisted(GraphItem graphItem) => _catalog.IsBlacklisted(graphItem);
    /// <summary>
    /// Only the shown root's graph item has its tasks cancelled.
    /// </summary>
    public void CancelTasks(bool force = false) => CurrentRoot?.GraphItem?.CancelTasks();
    /// <summary>
    /// Adding, loading and partial loading all just recount the root's items through the catalog.
    /// </summary>
    public void OnItemsAdded() => _catalog.UpdateNumItems();
    public void OnItemsLoaded() => _catalog.UpdateNumItems();
    public void OnItemsPartiallyLoaded() => _catalog.UpdateNumItems();
    /// <summary>
    /// After a refresh, the selected nodes are selected again so the commands see their refreshed
    /// state.
    /// </summary>
    public void OnItemsRefreshed() => RefreshSelection();
    public void RegisterCatalogView(ICatalogView view) => _catalog.RegisterView(view);
    public void UpdatePasteStatusFromMenu(bool isOpening) => Notify();
    /// <summary>
    /// Uses the same target rule as Notify: the selected node, else the shown root.
    /// </summary>
    public bool CanPasteFromDrag(List<ClipboardItem> clipboardItems, DragDropTooltip dragTooltip = null) =>
      _catalog.CopyPasteHelper.IsItemPasteable(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem, clipboardItems, dragTooltip);
    public Task PasteAsync(List<ClipboardItem> clipboardItems) => _catalog.CopyPasteHelper.PasteAsync(clipboardItems);

    #endregion

    #region IProjectWindow, tree

    public IEnumerable<Item> SelectedItems => GetMultiSelectItems();
    public int SelectionCount => ItemSelection.SelectedItems.Count;
    public void RenameSelectedItem() => _catalog.RenameItem(SelectedItem?.GraphItem?.CacheItem);
    public void RenameAliasSelectedItem()
    {
      // The catalog's own selection is set from the tree first, since the alias rename acts on the
      // catalog's selected item.
      _catalog.SelectedItem = SelectedItem;
      _catalog.RenameAliasSelectedItem();
    }
    public Task<bool> RemoveAliasSelectedItem()
    {
      // Same hand-over as for renaming, so the alias removed is that of the tree's first selected
      // node.
      _catalog.SelectedItem = SelectedItem;
      return _catalog.RemoveAliasSelectedItem();
    }
    public void RenameItem(Item item) => _catalog.RenameItem(item);
    public void Search() => _catalog.Search(_catalog.SearchText);
    public void UpdateSortDirection(string headerName, bool isAscending) => _catalog.UpdateSortDirection(headerName, isAscending);
    public CopyPasteHelper CopyPasterHelper => _catalog.CopyPasteHelper;
    /// <summary>
    /// The pane reports no separate focus and asks for ancestors to be expanded, matching
    /// SelectItemAsync's default.
    /// </summary>
    public bool HasSeperateFocus => false;
    public bool ExpandAncestors => true;
    public void ActivateState(string state) => FrameworkApplication.State.Activate(state);
    public void DeactivateState(string state) => FrameworkApplication.State.Deactivate(state);

    #endregion
  }
}
