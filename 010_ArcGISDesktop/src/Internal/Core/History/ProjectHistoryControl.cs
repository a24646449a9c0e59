using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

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

    public bool IsInitialized { get; private set; }

    /// <summary>Whether the pane shows this control now.</summary>
    public bool IsActive
    {
      get => _isActive;
      private set => SetProperty(ref _isActive, value, () => IsActive);
    }

    public ObservableCollection<IHistoryItem> Items { get; } = new ObservableCollection<IHistoryItem>();

    public ObservableCollection<IHistoryItem> SelectedItems { get; } = new ObservableCollection<IHistoryItem>();

    public IEnumerable<IHistoryItem> GetSelectedItems() => SelectedItems.ToList();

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
        Items.Remove(item);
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
      Items.Clear();
      return Task.CompletedTask;
    }

    internal void SetActive(bool isActive) => IsActive = isActive;
  }
}
