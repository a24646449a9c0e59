using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.History
{
  /// <summary>
  /// One history shown in the project's history pane (a component of the history controls
  /// category): its items and their selection, initialized when the pane first shows it,
  /// emptied when the project closes. A history (such as the geoprocessing history) derives
  /// from it and fills the items.
  /// </summary>
  public abstract class ProjectHistoryControl : PropertyChangedBase, IProjectHistoryControl
  {
    private bool _isActive;

    /// <summary>A tab of the control's own (its icon, tooltip and content).</summary>
    public class SubTabItem
    {
      public string _icon;

      public string ToolTip { get; set; }

      public DataTemplate ContentTemplate { get; set; }
    }

    /// <summary>The control's tabs, when it has several.</summary>
    protected List<SubTabItem> _sub_tabs_controls;

    /// <summary>The id of the component that the control was made from.</summary>
    internal string _id;

    public string ID => _id;

    /// <summary>The group of the filters by item status.</summary>
    public const string StatusFilterGroup = "status";

    /// <param name="itemContextMenuID">The context menu of the history's items.</param>
    protected ProjectHistoryControl(string itemContextMenuID)
    {
      ItemContextMenuId = itemContextMenuID;
      AddStatusFilter("status-succeeded", "Succeeded", esriHistoryItemStatus.Succeeded);
      AddStatusFilter("status-warning", "Succeeded with warnings", esriHistoryItemStatus.SucceededWithWarnings);
      AddStatusFilter("status-failed", "Failed", esriHistoryItemStatus.Failed);
      AddStatusFilter("status-canceled", "Canceled", esriHistoryItemStatus.Canceled);
      AddStatusFilter("status-timedout", "Timed out", esriHistoryItemStatus.TimedOut);
      DoubleClickCmd = new RelayCommand(item => DoubleClickAsync(item as IHistoryItem), item => item is IHistoryItem);
    }

    private void AddStatusFilter(string id, string name, esriHistoryItemStatus status) =>
      ItemFilters.Add(new HistoryItemFilter(id, name, StatusFilterGroup, item => (item as IHistoryItem)?.Status == status, false));

    /// <summary>The context menu of the items, and of the items pinned as favorites.</summary>
    public string ItemContextMenuId { get; set; }

    public string ItemContextMenuUnpinId { get; set; }

    /// <summary>Opens the item it is given (the items' double click).</summary>
    public ICommand DoubleClickCmd { get; }

    /// <summary>The filters the user can turn on; an item shows when, in every group with a filter on, one of them takes it.</summary>
    public ObservableCollection<HistoryItemFilter> ItemFilters { get; } = new ObservableCollection<HistoryItemFilter>();

    /// <summary>Some filter is on.</summary>
    public bool IsFilterApplied => ItemFilters.Any(f => f.Enabled);

    /// <summary>Shows only the items that the filters on take.</summary>
    protected virtual void OnApplyItemFilters()
    {
      var on = ItemFilters.Where(f => f.Enabled).GroupBy(f => f.GroupName).ToList();
      var view = CollectionViewSource.GetDefaultView(HistoryItems);
      view.Filter = on.Count == 0 ? null : item => on.All(g => g.Any(f => f.Accepts(item)));
      NotifyPropertyChanged(nameof(IsFilterApplied));
    }

    public bool IsInitialized { get; private set; }

    /// <summary>Whether the pane shows this control now.</summary>
    public bool IsActive
    {
      get => _isActive;
      private set => SetProperty(ref _isActive, value, () => IsActive);
    }

    public ObservableCollection<IHistoryItem> HistoryItems { get; } = new ObservableCollection<IHistoryItem>();

    /// <summary>The items pinned as favorites.</summary>
    public ObservableCollection<IHistoryItem> HistoryFavoriteItems { get; } = new ObservableCollection<IHistoryItem>();

    public ObservableCollection<IHistoryItem> SelectedItems { get; } = new ObservableCollection<IHistoryItem>();

    public IEnumerable<IHistoryItem> GetSelectedItems() => SelectedItems.ToList();

    private int _selectedIndexSub;

    /// <summary>The sub-tab the history shows (a history with several lists, such as run and scheduled items).</summary>
    public int SelectedIndexSub
    {
      get => _selectedIndexSub;
      set => SetProperty(ref _selectedIndexSub, value, () => SelectedIndexSub);
    }

    /// <summary>Whether its items can be dragged (for example onto a view).</summary>
    public virtual bool IsDragSupported => false;

    /// <summary>The selected items can be removed.</summary>
    public virtual bool CanRemove() => SelectedItems.Count > 0;

    /// <summary>Opens the item; the history decides what that means.</summary>
    public abstract Task DoubleClickAsync(IHistoryItem item);

    /// <summary>Takes the items out of the history.</summary>
    public virtual Task RemoveItemsAsync(params IHistoryItem[] items)
    {
      foreach (var item in items ?? new IHistoryItem[0])
      {
        SelectedItems.Remove(item);
        HistoryFavoriteItems.Remove(item);
        HistoryItems.Remove(item);
      }
      return Task.CompletedTask;
    }

    /// <summary>Reads the history's items (when the pane first shows it).</summary>
    protected abstract Task InitializeAsync();

    /// <summary>Lets go of what the history holds (when the pane closes).</summary>
    protected virtual Task UninitializeAsync() => Task.CompletedTask;

    /// <summary>The history's filters were opened or closed.</summary>
    protected virtual void OnFiltersOpen(bool open_close) { }

    /// <summary>Keeps the description the user gave the item of the id.</summary>
    protected abstract Task SaveHistoryDescription(string id, string desc);

    /// <summary>A project opened: the history reads its items again.</summary>
    protected internal virtual Task OnProjectOpenedAsync() => InitializeAsync();

    internal async Task InternalInitAsync()
    {
      await InitializeAsync();
      IsInitialized = true;
    }

    internal async Task InternalUninitAsync()
    {
      if (!IsInitialized)
        return;
      await UninitializeAsync();
      IsInitialized = false;
    }

    /// <summary>Empties the history (the project closed).</summary>
    internal Task CleanItemsAsync()
    {
      SelectedItems.Clear();
      HistoryFavoriteItems.Clear();
      HistoryItems.Clear();
      return Task.CompletedTask;
    }

    internal void SetActive(bool isActive) => IsActive = isActive;
  }
}
