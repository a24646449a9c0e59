/*
 * A catalog pane's view model that hands almost all of its list, selection, search and clipboard
 * work to one CatalogViewModel built around the same content root. The constructor builds the
 * content root first, then the catalog model that wraps it, the tree model shown in the contents
 * pane and a drop handler, and records the pane in the static Current. The nested tree model turns
 * tree selection into a new current root through the catalog model's command. The pane and the
 * tree share the catalog model's CopyPasteHelper for clipboard actions, but each chooses its own
 * paste target.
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
  /// The catalog view: a pane that lists the children of one place or item at a time (the
  /// current root), with the places as a tree (<see cref="ProjectTOCVM"/>) shown in the contents
  /// pane. Its list, search, sort and clipboard state are held by <see cref="CatalogVM"/>.
  /// </summary>
  internal partial class ProjectPaneVM : Pane, IProjectVM, IProjectWindow, IProjectWindowInternal, IProjectWindowCopyPaste, IContentsProvider
  {
    /// <summary>
    /// Set only by RegisterView, so it is null until a view registers; the view methods below check
    /// it before calling.
    /// </summary>
    private IProjectViewDetails _view;
    /// <summary>
    /// Starts in details view; IsTilesMode falls back to the negation of this while no view is
    /// registered.
    /// </summary>
    private bool _isDetailsView = true;

    public ProjectPaneVM()
    {
      // ContentVM must exist first: the catalog model's constructor receives it cast to
      // ContentRootVM, and the tree model reads it back through the pane.
      ContentVM = new ContentRootVM(this);
      CatalogVM = new CatalogViewModel(this, this, (ContentRootVM)ContentVM);
      TOC = new ProjectTOCVM(this);
      ProjectPaneDropHandler = new ProjectPaneDropHandler(this);
      Current = this;
    }

    /// <summary>The catalog view created or activated last.</summary>
    internal static ProjectPaneVM Current { get; private set; }

    public CatalogViewModel CatalogVM { get; }
    public ItemBaseVM ContentVM { get; }
    public ProjectTOCVM TOC { get; }

    private Contents _contents;
    /// <summary>The contents pane shows the project's tree while this pane is active.</summary>
    public bool ContentsReady => true;
    /// <summary>
    /// Built on first read and reused after that; its view's data context is the tree model, and
    /// this pane is its view model.
    /// </summary>
    public Contents Contents => _contents ??= new Contents { ContentsView = new ProjectTOC { DataContext = TOC }, ContentsViewModel = this };
    public ProjectPaneDropHandler ProjectPaneDropHandler { get; }
    public OnlineSearchHelper OnlineSearchHelper => CatalogVM.OnlineSearchHelper;
    public SearchHelperLocal SearchHelperLocal => CatalogVM.SearchHelperLocal;
    public ICommand DoubleClickCmd => CatalogVM.DoubleClickCmd;
    public bool IsLivingAtlasInitialized { get; set; }

    /// <summary>
    /// The current root and the selection live in the catalog model; setting them here has whatever
    /// effects the catalog model's setters have.
    /// </summary>
    public ItemBaseVM CurrentRoot
    {
      get => CatalogVM.CurrentRoot;
      set => CatalogVM.CurrentRoot = value;
    }

    public ItemBaseVM SelectedItem
    {
      get => CatalogVM.SelectedItem;
      set => CatalogVM.SelectedItem = value;
    }

    public bool AreMultipleItemsSelected => CatalogVM.AreMultipleItemsSelected;
    public ContextMenu DefaultMenu => CatalogVM.DefaultMenu;
    public ContextMenu CreateMultiSelectContextMenu() => CatalogVM.CreateMultiSelectContextMenu();

    /// <summary>True while the list shows the details columns, false while it shows tiles.</summary>
    public bool IsDetailsView
    {
      get => _isDetailsView;
      // Setting this alone only notifies bindings and does not switch the registered view;
      // ShowColumns and ShowTiles do both.
      set => SetProperty(ref _isDetailsView, value, () => IsDetailsView);
    }

    #region View

    public void RegisterView(IProjectViewDetails view)
    {
      // The pane and the catalog model both keep the view; registering again replaces the earlier
      // one.
      _view = view;
      CatalogVM.RegisterView(view);
    }

    /// <summary>
    /// A registered view's own mode wins; without one the answer follows IsDetailsView, so a new
    /// pane reports false (details).
    /// </summary>
    public bool IsTilesMode() => _view?.IsTilesMode() ?? !IsDetailsView;

    public void ShowColumns()
    {
      IsDetailsView = true;
      _view?.ShowColumns();
    }

    public void ShowTiles()
    {
      IsDetailsView = false;
      _view?.ShowTiles();
    }

    /// <summary>Shows the project place the first time the view opens.</summary>
    public Task InitializeNavigationAsync()
    {
      // Returns at once when a root is already shown, so opening the view again keeps the root it
      // shows.
      if (CurrentRoot != null)
        return Task.CompletedTask;
      // The project node under the content root is preferred; when ContentVM is not a
      // ContentRootVM or has no project node, the content root itself becomes the root. The true
      // is skipReset.
      var root = (ContentVM as ContentRootVM)?.RootProjectVM ?? ContentVM;
      return CatalogVM.SetCurrentRootAsync(root, true);
    }

    public Task HandleConvertItem(object sender, QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemEventArgs e) => CatalogVM.HandleConvertItem(sender, e);

    public void ClearCatalogViewSort() => CatalogVM.InvokeClearSortCmd();

    /// <summary>The portal places list the new portal's content.</summary>
    public Task OnActivePortalChanged()
    {
      // Only a root that is an online item is refreshed; a local root is left as it is.
      if (ArcGIS.Desktop.Internal.Models.Utilities.Util.IsOnlineItem(CurrentRoot))
        CatalogVM.InvokeRefreshCmd();
      return Task.CompletedTask;
    }

    protected internal override void OnActivate(bool isActive)
    {
      // Deactivation does nothing; only activation updates Current and lets the catalog model
      // react.
      if (!isActive)
        return;
      Current = this;
      CatalogVM.OnActivate();
    }

    #endregion

    #region IProjectVM

    public Task SetCurrentRootAsync(ItemBaseVM root, bool skipReset = false) => CatalogVM.SetCurrentRootAsync(root, skipReset);
    /// <summary>
    /// Keeps each selected view model whose graph item is not among the removed children and
    /// applies that as the new selection; when none of them were removed, the same selection is
    /// applied again.
    /// </summary>
    public void OnItemsRemoved(GraphItem[] children) => CatalogVM.UpdateSelection(CatalogVM.GetSelectVMs().Where(vm => !children.Contains(vm.GraphItem)).ToList());
    public bool IsBlacklisted(GraphItem graphItem) => CatalogVM.IsBlacklisted(graphItem);
    /// <summary>
    /// Only the current root's graph item has its tasks cancelled; with no root or no graph item
    /// nothing happens.
    /// </summary>
    public void CancelTasks(bool force = false) => CurrentRoot?.GraphItem?.CancelTasks();
    /// <summary>
    /// Adding, loading, partial loading and refreshing all just recount the items shown.
    /// </summary>
    public void OnItemsAdded() => CatalogVM.UpdateNumItems();
    public void OnItemsLoaded() => CatalogVM.UpdateNumItems();
    public void OnItemsPartiallyLoaded() => CatalogVM.UpdateNumItems();
    public void OnItemsRefreshed() => CatalogVM.UpdateNumItems();
    public void RegisterCatalogView(ICatalogView view) => CatalogVM.RegisterView(view);
    /// <summary>
    /// The paste target is the selected item, or the current root when nothing is selected.
    /// </summary>
    public void UpdatePasteStatusFromMenu(bool isOpening) => CatalogVM.CopyPasteHelper.UpdatePasteTarget(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem);
    public void ClearSelection() => CatalogVM.ClearSelection();
    public bool CanPasteFromDrag(List<ClipboardItem> clipboardItems, DragDropTooltip dragTooltip = null) =>
      CatalogVM.CopyPasteHelper.IsItemPasteable(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem, clipboardItems, dragTooltip);
    public Task PasteAsync(List<ClipboardItem> clipboardItems) => CatalogVM.CopyPasteHelper.PasteAsync(clipboardItems);

    #endregion

    #region IProjectWindow

    public IEnumerable<Item> SelectedItems => CatalogVM.GetMultiSelectItems();
    public int SelectionCount => CatalogVM.GetSelectVMs().Count();
    public Task SelectItemAsync(Item item, bool select, bool expand, Item container) => CatalogVM.SelectItemAsync(item, select, expand, container);
    public void RenameSelectedItem() => CatalogVM.RenameSelectedItem();
    public void RenameAliasSelectedItem() => CatalogVM.RenameAliasSelectedItem();
    public Task<bool> RemoveAliasSelectedItem() => CatalogVM.RemoveAliasSelectedItem();
    public void RenameItem(Item item) => CatalogVM.RenameItem(item);
    /// <summary>
    /// Runs the search again with the catalog model's current text, which is how the search filters
    /// refresh results without changing that text.
    /// </summary>
    public void Search() => CatalogVM.Search(CatalogVM.SearchText);
    public void UpdateSortDirection(string headerName, bool isAscending) => CatalogVM.UpdateSortDirection(headerName, isAscending);
    public List<GraphItem> GetSelectedGraphItems() => CatalogVM.GetSelectedGraphItems();
    public CopyPasteHelper CopyPasterHelper => CatalogVM.CopyPasteHelper;

    #endregion

    #region Clipboard

    /// <summary>
    /// The copy, copy-path, duplicate and paste checks are synchronous in the helper and are
    /// wrapped in completed tasks; the cut and delete checks return tasks and are passed through.
    /// </summary>
    protected internal override Task<bool> CanCopyAsync() => Task.FromResult(CatalogVM.CopyPasteHelper.CanCopyItems(GetSelectedGraphItems()));
    protected internal override Task<bool> CanCopyPathAsync() => Task.FromResult(CatalogVM.CopyPasteHelper.CanCopyPathItems(GetSelectedGraphItems()));
    protected internal override Task<bool> CanCutAsync() => CatalogVM.CopyPasteHelper.CanCutItems(GetSelectedGraphItems());
    protected internal override Task<bool> CanDeleteAsync() => CatalogVM.CopyPasteHelper.CanDeleteItemsAsync(GetSelectedGraphItems());
    protected internal override Task<bool> CanDuplicateAsync() => Task.FromResult(CatalogVM.CopyPasteHelper.CanDuplicateItems(GetSelectedGraphItems()));
    protected internal override Task<bool> CanPasteAsync() => Task.FromResult(CatalogVM.CopyPasteHelper.IsItemPasteable(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem));
    /// <summary>
    /// Each action works on the graph items of the selection as it is at the time of the call.
    /// </summary>
    protected internal override Task CopyAsync() => CatalogVM.CopyPasteHelper.CopyAsync(GetSelectedGraphItems(), true);
    protected internal override Task<string> CopyPathAsync() => CatalogVM.CopyPasteHelper.CopyPathAsync(GetSelectedGraphItems());
    protected internal override Task CutAsync() => CatalogVM.CopyPasteHelper.CutAsync(GetSelectedGraphItems(), true);
    protected internal override Task DeleteAsync() => CatalogVM.CopyPasteHelper.DeleteAsync(GetSelectedGraphItems());
    protected internal override Task DuplicateAsync() => CatalogVM.CopyPasteHelper.DuplicateAsync(GetSelectedGraphItems());

    protected internal override Task PasteAsync()
    {
      // The target is set just before pasting, from the selected item or else the current root;
      // ProxyClipboard.Get gives an empty list when the clipboard holds no catalog items.
      CatalogVM.CopyPasteHelper.UpdatePasteTarget(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem);
      return CatalogVM.CopyPasteHelper.PasteAsync(ProxyClipboard.Get());
    }

    #endregion

    /// <summary>
    /// The catalog view's places as a tree in the contents pane. Choosing a node shows it as the
    /// view's current root; the clipboard commands act on the nodes selected in the tree.
    /// </summary>
    internal class ProjectTOCVM : PropertyChangedBase, ITreeViewRootNode, IProjectWindow
    {
      /// <summary>
      /// The pane that owns the tree; every action here goes through its catalog model.
      /// </summary>
      internal readonly ProjectPaneVM projectPaneVM;

      public ProjectTOCVM(ProjectPaneVM paneVM)
      {
        projectPaneVM = paneVM;
        // Each change to the tree selection that leaves an item selected shows that item through
        // the catalog model's command, unless SkipTOCUpdate is set; a change that leaves nothing
        // selected does nothing.
        ItemSelection.SelectedItems.CollectionChanged += (s, e) =>
        {
          if (SelectedItem != null && !projectPaneVM.CatalogVM.SkipTOCUpdate)
            projectPaneVM.CatalogVM.TOCSelectedItemChangedCmd.Execute(SelectedItem);
        };
      }

      public ItemBaseVM ContentVM => projectPaneVM.ContentVM;
      public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();
      public bool HasSeperateFocus => false;
      public bool ExpandAncestors => true;
      public void ActivateState(string state) => FrameworkApplication.State.Activate(state);
      public void DeactivateState(string state) => FrameworkApplication.State.Deactivate(state);

      /// <summary>
      /// The first selected view model stands for the whole selection in single-item actions such
      /// as rename and paste.
      /// </summary>
      public ItemBaseVM SelectedItem => ItemSelection.SelectedItems.OfType<ItemBaseVM>().FirstOrDefault();
      /// <summary>
      /// Graph items without a cached item are dropped, so this can hold fewer entries than
      /// SelectionCount counts.
      /// </summary>
      public IEnumerable<Item> SelectedItems => GetSelectedGraphItems().Select(g => g.CacheItem).Where(i => i != null).ToList();
      public int SelectionCount => ItemSelection.SelectedItems.Count;

      public List<GraphItem> GetSelectedGraphItems() =>
        ItemSelection.SelectedItems.OfType<ItemBaseVM>().Select(vm => vm.GraphItem).Where(g => g != null).ToList();

      private CopyPasteHelper Helper => projectPaneVM.CatalogVM.CopyPasteHelper;

      public bool CanCopy() => Helper.CanCopyItems(GetSelectedGraphItems());
      public bool CanCopyPath() => Helper.CanCopyPathItems(GetSelectedGraphItems());
      /// <summary>
      /// Cut, delete and paste special read the helper's stored flags instead of checking the
      /// tree's current selection.
      /// </summary>
      public bool CanCut() => Helper.CanCutItem;
      public bool CanDelete() => Helper.CanDeleteItem;
      public bool CanDuplicate() => Helper.CanDuplicateItems(GetSelectedGraphItems());
      /// <summary>
      /// Unlike the pane, the tree has no fallback target: with nothing selected, null is passed as
      /// the paste target.
      /// </summary>
      public bool CanPaste() => Helper.IsItemPasteable(SelectedItem?.GraphItem);
      public bool CanPasteSpecial() => Helper.CanPasteSpecialItem;

      public Task CopyAsync() => Helper.CopyAsync(GetSelectedGraphItems(), true);
      public Task<string> CopyPathAsync() => Helper.CopyPathAsync(GetSelectedGraphItems());
      public Task CutAsync() => Helper.CutAsync(GetSelectedGraphItems(), true);
      public Task DeleteAsync() => Helper.DeleteAsync(GetSelectedGraphItems());
      public Task DuplicateAsync() => Helper.DuplicateAsync(GetSelectedGraphItems());

      public Task PasteAsync()
      {
        Helper.UpdatePasteTarget(SelectedItem?.GraphItem);
        return Helper.PasteAsync(ProxyClipboard.Get());
      }

      public async Task SelectItemAsync(Item item, bool select, bool expand, Item container)
      {
        // Finds the item's view model by path in the content root; a null item, content that is
        // not a ContentRootVM, or a path with no view model ends the call with nothing selected.
        if (item == null || !((projectPaneVM.ContentVM as ContentRootVM)?.FindItem(item.Path) is ItemBaseVM itemVM))
          return;
        // Children are loaded before the node opens; because of the |=, this call can open a node
        // but never closes one.
        if (expand)
          await itemVM.EnsureLoaded();
        itemVM.IsExpanded |= expand;
        ItemSelection.SelectItem(itemVM, select);
      }

      public void ClearSelection() => ItemSelection.ClearSelection();
      public void RenameSelectedItem() => projectPaneVM.CatalogVM.RenameItem(SelectedItem?.GraphItem?.CacheItem);
      public void RenameAliasSelectedItem() => projectPaneVM.CatalogVM.RenameAliasSelectedItem();
      public Task<bool> RemoveAliasSelectedItem() => projectPaneVM.CatalogVM.RemoveAliasSelectedItem();
      public void RenameItem(Item item) => projectPaneVM.CatalogVM.RenameItem(item);
    }
  }
}
