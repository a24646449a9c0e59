using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.DragDrop;
using ArcGIS.Desktop.Internal.Core.Properties;
using IProjectWindowInternal = ArcGIS.Desktop.Internal.Core.IProjectWindowInternal;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The catalog browse dialog: the places its environment's filter allows, the item chosen and
  /// the action button. OK writes the choice into the environment that <see cref="BrowseDialog"/> shows it on.
  /// </summary>
  internal class BrowseDialogVM : ViewModelBase, IProjectVM, IProjectWindow, IProjectWindowInternal, IProjectWindowCopyPaste
  {
    private readonly BrowseEnvironment _environment;
    private readonly IProjectViewDetails _view;
    private string _actionButtonText;
    private string _actionButtonAltText;
    private string _selectedText;
    private bool _isSelectable;

    /// <summary>The location each filter's browse ended in, for the next browse with that filter.</summary>
    private static readonly Dictionary<string, string> _savedLocations = new Dictionary<string, string>();

    public BrowseDialogVM(BrowseEnvironment environment, IProjectViewDetails view)
    {
      _environment = environment;
      _view = view;
      ActiveFilter = environment.Filter;
      _actionButtonAltText = environment.ActionButtonAltText;
      _selectedText = environment.SelectedText;
      var contentVM = new ContentRootVM(environment.Filter, true, environment.FileExtension ?? string.Empty, this);
      contentVM.ActiveFilter = environment.Filter;
      ContentVM = contentVM;
      CatalogVM = new CatalogViewModel(this, this, contentVM);
      ProjectPaneDropHandler = new ProjectPaneDropHandler(this);
      CatalogVM.RegisterView(view);
      Current = this;
      UpdateActionButtonText();
    }

    /// <summary>The browse dialog that is open; null while none is.</summary>
    internal static BrowseDialogVM Current { get; private set; }

    public CatalogViewModel CatalogVM { get; }
    public ItemBaseVM ContentVM { get; }
    public ProjectPaneDropHandler ProjectPaneDropHandler { get; }
    public BrowseProjectFilter ActiveFilter { get; set; }
    public OnlineSearchHelper OnlineSearchHelper => CatalogVM.OnlineSearchHelper;
    public SearchHelperLocal SearchHelperLocal => CatalogVM.SearchHelperLocal;
    public ICommand DoubleClickCmd => CatalogVM.DoubleClickCmd;
    public bool IsLivingAtlasInitialized { get; set; }

    /// <summary>True when OK closed the dialog with a choice.</summary>
    public bool? VMDialogResult { get; private set; }

    /// <summary>The details of the chosen item are shown beside the list.</summary>
    public bool ShowMetadata { get; set; } = true;

    /// <summary>The item whose children the dialog lists.</summary>
    public Item CurrentItem => CatalogVM.CurrentRoot?.GraphItem?.CacheItem;

    public ItemBaseVM CurrentRoot
    {
      get => CatalogVM.CurrentRoot;
      set => CatalogVM.CurrentRoot = value;
    }

    public ItemBaseVM SelectedItem => CatalogVM.SelectedItem;
    public bool AreMultipleItemsSelected => CatalogVM.AreMultipleItemsSelected;
    public ContextMenu DefaultMenu => CatalogVM.DefaultMenu;
    public ContextMenu CreateMultiSelectContextMenu() => CatalogVM.CreateMultiSelectContextMenu();

    /// <summary>The name typed in the name box (the file name in save mode).</summary>
    public string SelectedText
    {
      get => _selectedText;
      set => SetProperty(ref _selectedText, value, () => SelectedText);
    }

    public string ActionButtonText
    {
      get => _actionButtonText;
      private set => SetProperty(ref _actionButtonText, value, () => ActionButtonText);
    }

    /// <summary>A text that replaces the action button's own (the new project dialog's "Next").</summary>
    public string ActionButtonAltText
    {
      get => _actionButtonAltText;
      set
      {
        SetProperty(ref _actionButtonAltText, value, () => ActionButtonAltText);
        UpdateActionButtonText();
      }
    }

    /// <summary>True when the items chosen can be taken: the action button is enabled.</summary>
    public bool IsSelectable
    {
      get => _isSelectable;
      private set => SetProperty(ref _isSelectable, value, () => IsSelectable);
    }

    #region Life cycle

    /// <summary>Starts in the environment's location, else where this filter's last browse ended, else at the top.</summary>
    public async Task InitializeAsync()
    {
      string location = _environment.InitialLocation;
      if (string.IsNullOrEmpty(location) && Settings.Default.RestoreBrowseDialogLocation)
        _savedLocations.TryGetValue(FilterKey, out location);
      if (string.IsNullOrEmpty(location))
        location = ActiveFilter?.InitialPath;
      var root = string.IsNullOrEmpty(location) ? null : (ContentVM as ContentRootVM).FindItem(location);
      await CatalogVM.SetCurrentRootAsync(root ?? ContentVM, true);
      UpdateIsSelectable();
    }

    public Task Uninitialize()
    {
      if (Current == this)
        Current = null;
      CancelTasks(true);
      (ContentVM as ContentRootVM)?.UnRegister();
      return Task.CompletedTask;
    }

    public void SaveLocation()
    {
      var path = CurrentItem?.Path;
      if (!string.IsNullOrEmpty(path))
        _savedLocations[FilterKey] = path;
    }

    private string FilterKey => ActiveFilter?.Name ?? string.Empty;

    #endregion

    #region Choice

    public void UpdateActionButtonText() =>
      ActionButtonText = string.IsNullOrEmpty(ActionButtonAltText) ? Resources.BrowseDialog_ActionText_Select : ActionButtonAltText;

    /// <summary>
    /// The chosen items must be ones the filter lets the user select; a browse for a location may
    /// also take the container it is in, and a save takes a typed name.
    /// </summary>
    public void UpdateIsSelectable()
    {
      var chosen = CatalogVM.GetSelectVMs().ToList();
      bool selectable;
      if (chosen.Count > 0)
        selectable = chosen.All(vm => ActiveFilter == null || (ActiveFilter.Filter(vm) && (vm.GraphItem?.CacheItem?.IsContainer != true || ActiveFilter.CanSelect(vm.ItemTypeID))));
      else if (_environment.IsSaveMode)
        selectable = !string.IsNullOrWhiteSpace(SelectedText) && CurrentItem != null;
      else
        selectable = _environment.SaveLocation && CurrentItem?.IsContainer == true;
      IsSelectable = selectable;
    }

    /// <summary>Writes the choice into the environment; the dialog closes when <see cref="VMDialogResult"/> is true.</summary>
    public Task OnOK()
    {
      UpdateIsSelectable();
      if (!IsSelectable)
      {
        VMDialogResult = false;
        return Task.CompletedTask;
      }
      var chosen = CatalogVM.GetSelectVMs().ToList();
      var items = chosen.Select(vm => vm.GraphItem?.CacheItem).Where(i => i != null).ToList();
      if (items.Count == 0 && !_environment.IsSaveMode && CurrentItem != null)
        items.Add(CurrentItem);
      _environment.SelectedViewModels = chosen;
      _environment.SelectedItems = items;
      _environment.SelectedParent = CurrentItem;
      _environment.CurrentItem = CurrentItem;
      _environment.CurrentRootPath = CurrentItem?.Path;
      _environment.SelectedText = _environment.IsSaveMode && !string.IsNullOrEmpty(SelectedText)
        ? Path.Combine(CurrentItem?.Path ?? string.Empty, SelectedText)
        : items.FirstOrDefault()?.Path ?? SelectedText;
      VMDialogResult = true;
      return Task.CompletedTask;
    }

    /// <summary>A renamed current root keeps its name in the search hint.</summary>
    public void OnItemRenamed(ItemBaseVM item, string oldDisplayName)
    {
      if (item == CurrentRoot)
        CatalogVM.SearchHint = item.DisplayName;
      if (SelectedText == oldDisplayName)
        SelectedText = item.DisplayName;
    }

    /// <summary>The names the name box suggests: those of the items in the current location.</summary>
    public IList<string> SuggestionSource { get; private set; } = new List<string>();

    public void UpdateSuggestionSource()
    {
      SuggestionSource = CurrentRoot?.Children?.OfType<ItemBaseVM>().Select(vm => vm.DisplayName).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList() ?? new List<string>();
      NotifyPropertyChanged(() => SuggestionSource);
    }

    public Task HandleConvertItem(object sender, QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemEventArgs e) => CatalogVM.HandleConvertItem(sender, e);

    #endregion

    #region IProjectVM

    public Task SetCurrentRootAsync(ItemBaseVM root, bool skipReset = false) => CatalogVM.SetCurrentRootAsync(root, skipReset);
    public void OnItemsRemoved(GraphItem[] children) => CatalogVM.UpdateSelection(CatalogVM.GetSelectVMs().Where(vm => !children.Contains(vm.GraphItem)).ToList());
    public bool IsBlacklisted(GraphItem graphItem) => CatalogVM.IsBlacklisted(graphItem);
    public void CancelTasks(bool force = false) => CurrentRoot?.GraphItem?.CancelTasks();
    public void OnItemsAdded() => CatalogVM.UpdateNumItems();
    public void OnItemsLoaded() => CatalogVM.UpdateNumItems();
    public void OnItemsPartiallyLoaded() => CatalogVM.UpdateNumItems();
    public void OnItemsRefreshed() => UpdateIsSelectable();
    public void RegisterCatalogView(ICatalogView view) => CatalogVM.RegisterView(view);
    public void UpdatePasteStatusFromMenu(bool isOpening) => CatalogVM.CopyPasteHelper.UpdatePasteTarget(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem);
    public bool CanPasteFromDrag(List<ClipboardItem> clipboardItems, DragDropTooltip dragTooltip = null) =>
      CatalogVM.CopyPasteHelper.IsItemPasteable(SelectedItem?.GraphItem ?? CurrentRoot?.GraphItem, clipboardItems, dragTooltip);
    public Task PasteAsync(List<ClipboardItem> clipboardItems) => CatalogVM.CopyPasteHelper.PasteAsync(clipboardItems);
    public void Activate() => _view?.FocusContent();

    public void ClearSelection()
    {
      CatalogVM.ClearSelection();
      UpdateIsSelectable();
    }

    #endregion

    #region IProjectWindow

    public IEnumerable<Item> SelectedItems => CatalogVM.GetMultiSelectItems();
    public int SelectionCount => CatalogVM.GetSelectVMs().Count();
    public Task SelectItemAsync(Item item, bool select, bool expand, Item container) => CatalogVM.SelectItemAsync(item, select, expand, container);
    public void RenameSelectedItem() => CatalogVM.RenameSelectedItem();
    public void RenameAliasSelectedItem() => CatalogVM.RenameAliasSelectedItem();
    public Task<bool> RemoveAliasSelectedItem() => CatalogVM.RemoveAliasSelectedItem();
    public void RenameItem(Item item) => CatalogVM.RenameItem(item);
    public void Search() => CatalogVM.Search(CatalogVM.SearchText);
    public void UpdateSortDirection(string headerName, bool isAscending) => CatalogVM.UpdateSortDirection(headerName, isAscending);
    public List<GraphItem> GetSelectedGraphItems() => CatalogVM.GetSelectedGraphItems();
    public CopyPasteHelper CopyPasterHelper => CatalogVM.CopyPasteHelper;

    #endregion
  }
}
