using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using PresentationTransitionType = ArcGIS.Core.Internal.CIM.PresentationTransitionType;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The contents of a presentation view: the root of the tree of its pages (in element view each page with its
  /// elements and the active map page with its map), its selection handed to the view's pages and elements, and the
  /// page commands (delete, cut, copy, paste, duplicate, hide, transitions, open map, properties) of the contents'
  /// menus and the ribbon.
  /// </summary>
  internal class PresentationTOCViewModel : PresentationTOCItemViewModel, ITreeViewRootNode
  {
    private readonly PresentationTreeViewSelection _itemSelection;
    private TOCViewType _tocViewType = TOCViewType.PageView;
    private TreeViewItemViewModel _contextualItem;
    private PresentationTOCDragDropHandler _dropHandler;
    private readonly List<(Map map, Action action)> _futureActions = new List<(Map map, Action action)>();

    /// <summary>The pages that the last copy or cut took, pasted by <see cref="PasteItemsAsync"/>.</summary>
    private static List<PresentationPage> _copiedPages = new List<PresentationPage>();

    public PresentationTOCViewModel(PresentationViewModel viewModel)
      : base(null, null)
    {
      Root = this;
      ViewModel = viewModel;
      _itemSelection = new PresentationTreeViewSelection(this);
      IsExpanded = true;
    }

    public override PresentationViewModel ViewModel { get; protected set; }

    public override PresentationTOCViewModel TOCViewModel => this;

    public override bool IsRootNode => true;

    #region ITreeViewRootNode

    public TreeViewSelection ItemSelection => _itemSelection;

    public void ActivateState(string state) => ViewModel?.State?.Activate(state);

    public void DeactivateState(string state) => ViewModel?.State?.Deactivate(state);

    public bool HasSeperateFocus => false;

    public bool ExpandAncestors => true;

    #endregion

    /// <summary>Whether the contents only show the presentation (no editing through them).</summary>
    public bool ReadOnly
    {
      get => _itemSelection.ReadOnly;
      set => _itemSelection.ReadOnly = value;
    }

    /// <summary>The item that the context menu and the properties command act on.</summary>
    public TreeViewItemViewModel ContextualItem
    {
      get => _contextualItem;
      set => SetProperty(ref _contextualItem, value);
    }

    /// <summary>What the contents do with what is dragged in them.</summary>
    public PresentationTOCDragDropHandler TOCDropHandler => _dropHandler ??= new PresentationTOCDragDropHandler(this);

    /// <summary>The contents show the pages alone or the pages with their elements; a new view type shows the pages' children anew.</summary>
    public TOCViewType TOCViewType
    {
      get => _tocViewType;
      set
      {
        if (!SetProperty(ref _tocViewType, value))
          return;
        NotifyPropertyChanged(nameof(IsPageOrderView));
        NotifyPropertyChanged(nameof(IsElementOrderView));
        foreach (var page in PageViewModels)
        {
          page.LoadChildren();
          page.OnTocViewTypeChanged();
        }
      }
    }

    public bool IsPageOrderView => TOCViewType == TOCViewType.PageView;

    public bool IsElementOrderView => TOCViewType == TOCViewType.ElementView;

    /// <summary>The pages of the presentation view, in their order.</summary>
    public IEnumerable<PresentationPageViewModel> PageItems => ViewModel?.PageItems ?? Enumerable.Empty<PresentationPageViewModel>();

    /// <summary>The page items of the tree.</summary>
    internal IEnumerable<PresentationTOCPageViewModel> PageViewModels => (_children ?? Enumerable.Empty<TreeViewItemViewModel>()).OfType<PresentationTOCPageViewModel>();

    /// <summary>The pages of the selected page items.</summary>
    public IEnumerable<PresentationPageViewModel> SelectedPageViewModels =>
      ItemSelection.SelectedItems.OfType<PresentationTOCPageViewModel>().Select(item => item.PageVM).Where(pageVM => pageVM?.Page != null);

    private IEnumerable<PresentationTOCElementViewModel> SelectedElementViewModels =>
      ItemSelection.SelectedItems.OfType<PresentationTOCElementViewModel>();

    /// <summary>Makes a page item for each page of the view, the pages' own children loaded.</summary>
    public override void LoadChildren()
    {
      var children = GetChildren();
      foreach (var child in children.ToList())
        child.Dispose();
      children.Clear();
      foreach (var pageVM in PageItems.ToList())
      {
        var pageItem = new PresentationTOCPageViewModel(this, this, pageVM);
        pageItem.LoadChildren();
        children.Add(pageItem);
      }
      SelectPageByURIs(PageItems.Where(pageVM => pageVM.IsSelected).Select(pageVM => pageVM.Page?.URI).ToArray());
    }

    #region Selection

    /// <summary>Selects the items of the pages of these URIs (and only them), without handing the selection back to the view.</summary>
    public void SelectPageByURIs(string[] pageURIs)
    {
      var uris = new HashSet<string>(pageURIs?.Where(uri => uri != null) ?? Enumerable.Empty<string>());
      if (uris.Count == 0)
        return;
      // No suspension: its end would hand the selection back to the view, where it came from.
      foreach (var item in ItemSelection.SelectedItems.ToList())
        ItemSelection.SelectItem(item, false);
      foreach (var page in PageViewModels.Where(page => uris.Contains(page.PageVM?.Page?.URI)))
        ItemSelection.SelectItem(page, true);
    }

    /// <summary>Selects the element items of the active page's selected elements, without handing the selection back to the page.</summary>
    public void SyncElementSelection()
    {
      var pageItem = PageViewModels.FirstOrDefault(page => page.PageVM == ViewModel?.ActivePageItem);
      var layer = pageItem?.GraphicsLayer;
      if (layer == null)
        return;
      var selected = layer.GetSelectedElements().OfType<Element>().ToList();
      foreach (var item in ItemSelection.SelectedItems.OfType<PresentationTOCElementViewModel>().ToList())
        ItemSelection.SelectItem(item, false);
      foreach (var item in FindElementItems(pageItem).Where(item => selected.Contains(item.Element)))
        ItemSelection.SelectItem(item, true);
    }

    private static IEnumerable<PresentationTOCElementViewModel> FindElementItems(TreeViewItemViewModel item)
    {
      foreach (var child in (item as PresentationTOCItemViewModel)?.GetChildren() ?? Enumerable.Empty<TreeViewItemViewModel>())
      {
        if (child is PresentationTOCElementViewModel element)
        {
          yield return element;
          foreach (var inner in FindElementItems(element))
            yield return inner;
        }
      }
    }

    /// <summary>Selects the elements of the items on their page (the tree's selection handed to the view).</summary>
    public void SelectElements(List<PresentationTOCElementViewModel> elementItems)
    {
      var byLayer = elementItems.Where(item => item.GraphicsLayer != null && item.Element != null).GroupBy(item => item.GraphicsLayer).ToList();
      if (!byLayer.Any())
        return;
      QueuedTask.Run(() =>
      {
        foreach (var group in byLayer)
        {
          group.Key.ClearElementSelection();
          group.Key.SelectElements(group.Select(item => item.Element));
        }
      });
    }

    #endregion

    #region Map items

    /// <summary>Keeps an action to run when the item of the map is loaded in the tree (the element view that the action needs is being made).</summary>
    public void AddFutureAction(Map map, Action action)
    {
      if (map == null || action == null)
        return;
      _futureActions.Add((map, action));
    }

    /// <summary>An item's container is loaded: the actions kept for its map run.</summary>
    public void OnTreeNodeLoaded(TreeViewItemViewModel item)
    {
      var map = (item as TOCMapViewModel)?.Map;
      if (map == null)
        return;
      var actions = _futureActions.Where(entry => entry.map == map).ToList();
      foreach (var entry in actions)
      {
        _futureActions.Remove(entry);
        entry.action();
      }
    }

    #endregion

    #region Delete, cut, copy, paste, duplicate

    private bool CanEdit => !ReadOnly && ViewModel?.Presentation != null && !(ViewModel.ViewController?.IsPresenting ?? false);

    public bool CanDeleteItems => CanEdit && (SelectedPageViewModels.Any() || SelectedElementViewModels.Any());

    /// <summary>Deletes the selected pages, or the selected elements from their pages.</summary>
    public void DeleteItems() => _ = DeleteItemsAync();

    public Task DeleteItemsAync()
    {
      if (!CanDeleteItems)
        return Task.CompletedTask;
      var presentation = ViewModel.Presentation;
      var pages = SelectedPageViewModels.Select(pageVM => pageVM.Page).ToList();
      var elements = SelectedElementViewModels.Where(item => item.PageVM?.Page != null && item.Element != null)
        .GroupBy(item => item.PageVM.Page).ToList();
      return QueuedTask.Run(() =>
      {
        if (pages.Any())
          presentation.DeletePages(pages);
        else
          foreach (var group in elements)
            group.Key.DeleteElements(group.Select(item => item.Element));
      });
    }

    public bool CanCopyItems => CanEdit && SelectedPageViewModels.Any();

    public Task CopyItemsAsync()
    {
      if (CanCopyItems)
        _copiedPages = SelectedPageViewModels.Select(pageVM => pageVM.Page).ToList();
      return Task.CompletedTask;
    }

    public bool CanPasteItems => CanEdit && _copiedPages.Any();

    /// <summary>Pastes the copied pages after the last selected page (at the end without one).</summary>
    public Task PasteItemsAsync()
    {
      if (!CanPasteItems)
        return Task.CompletedTask;
      var presentation = ViewModel.Presentation;
      var pages = _copiedPages.ToList();
      int insertIndex = InsertIndexAfterSelection();
      return QueuedTask.Run(() => presentation.CopyPages(pages, insertIndex));
    }

    public bool CanDuplicateItems => CanCopyItems;

    /// <summary>Copies the selected pages after the last of them.</summary>
    public Task DuplicateItemsAsync()
    {
      if (!CanDuplicateItems)
        return Task.CompletedTask;
      var presentation = ViewModel.Presentation;
      var pages = SelectedPageViewModels.Select(pageVM => pageVM.Page).ToList();
      int insertIndex = InsertIndexAfterSelection();
      return QueuedTask.Run(() => presentation.CopyPages(pages, insertIndex));
    }

    private int InsertIndexAfterSelection()
    {
      var pageItems = PageItems.ToList();
      var selected = SelectedPageViewModels.ToList();
      return selected.Any() ? selected.Max(pageVM => pageItems.IndexOf(pageVM)) + 1 : pageItems.Count;
    }

    private ICommand _deleteItemsCommand, _copyItemsCmd, _pasteItemsCmd, _cutItemsCmd, _duplicateItemsCmd;
    private ICommand _hideUnhidePageItemsCmd, _openMapCmd, _openMapForPageCmd, _openPropertiesDialogCmd;

    public ICommand DeleteItemsCommand => _deleteItemsCommand ??= new RelayCommand(() => DeleteItemsAync(), () => CanDeleteItems);

    public ICommand CopyItemsCmd => _copyItemsCmd ??= new RelayCommand(() => CopyItemsAsync(), () => CanCopyItems);

    public ICommand PasteItemsCmd => _pasteItemsCmd ??= new RelayCommand(() => PasteItemsAsync(), () => CanPasteItems);

    public ICommand CutItemsCmd => _cutItemsCmd ??= new RelayCommand(async () =>
    {
      await CopyItemsAsync();
      await DeleteItemsAync();
    }, () => CanCopyItems && CanDeleteItems);

    public ICommand DuplicateItemsCmd => _duplicateItemsCmd ??= new RelayCommand(() => DuplicateItemsAsync(), () => CanDuplicateItems);

    #endregion

    #region Hide, transitions

    /// <summary>Hides the selected pages where one of them shows, else shows them all.</summary>
    public ICommand HideUnhidePageItemsCmd => _hideUnhidePageItemsCmd ??= new RelayCommand(async () =>
    {
      var pageItems = ItemSelection.SelectedItems.OfType<PresentationTOCPageViewModel>().Where(item => item.PageVM?.Page != null).ToList();
      bool visible = !pageItems.Any(item => item.PageVM.Page.IsVisible);
      foreach (var item in pageItems)
        await item.SetSiblingsFlagAsync(ServiceContracts.ElementFlagTypes.VisibilityFlag, visible, visible, false, false);
    }, () => CanEdit && SelectedPageViewModels.Any());

    /// <summary>
    /// Gives the selected pages the transition; it cannot run where every selected page has it already (the
    /// transition buttons show it checked so).
    /// </summary>
    public ICommand GetTransitionCommand(TransitionParams transitionParams) => new RelayCommand(() =>
    {
      foreach (var item in ItemSelection.SelectedItems.OfType<PresentationTOCPageViewModel>().ToList())
        item.SetTransition(transitionParams);
    }, () => CanEdit && ItemSelection.SelectedItems.OfType<PresentationTOCPageViewModel>().Any(item => CurrentTransition(item) != transitionParams));

    private static TransitionParams CurrentTransition(PresentationTOCPageViewModel item)
    {
      var transition = item.PageVM?.Page?.Definition?.Transition;
      var type = transition?.TransitionType ?? PresentationTransitionType.None;
      if (type == PresentationTransitionType.Swipe)
        return new TransitionParams(type, transition.SwipeDirection);
      if (type == PresentationTransitionType.Fly)
        return new TransitionParams(type, transition.FlyTransitionMode);
      return new TransitionParams(type);
    }

    #endregion

    #region Open map, properties

    /// <summary>Opens the maps of the selected map pages in map views.</summary>
    public ICommand OpenMapCmd => _openMapCmd ??= new RelayCommand(() =>
    {
      foreach (var page in SelectedPageViewModels.Select(pageVM => pageVM.Page).OfType<MapPresentationPage>())
        OpenMap(page);
    }, () => SelectedPageViewModels.Any(pageVM => pageVM.Page is MapPresentationPage));

    /// <summary>Opens the map of the view's active page in a map view.</summary>
    public ICommand OpenMapForPageCmd => _openMapForPageCmd ??= new RelayCommand(() => OpenMap(ViewModel?.ActivePage as MapPresentationPage),
      () => ViewModel?.ActivePage is MapPresentationPage);

    private static void OpenMap(MapPresentationPage page)
    {
      if (!string.IsNullOrEmpty(page?.MapURI))
        PresentationsModule.Mapping?.OpenMapView(page.MapURI);
    }

    public ICommand OpenPropertiesDialogCmd => _openPropertiesDialogCmd ??= new RelayCommand(OpenPropertiesDialog, () => ContextualItem != null || SelectedPageViewModels.Any());

    /// <summary>Shows the properties of the item the menu is on: a page's in the page properties pane, an element's as the element item shows them.</summary>
    public void OpenPropertiesDialog()
    {
      var item = ContextualItem ?? ItemSelection.SelectedItems.FirstOrDefault();
      if (item is PresentationTOCPageViewModel || item == null)
        FrameworkApplication.DockPaneManager.Find(PresentationsModule.Constants.PagePropertyPaneID)?.Activate();
      else
        item.ItemProperties();
    }

    #endregion
  }
}
