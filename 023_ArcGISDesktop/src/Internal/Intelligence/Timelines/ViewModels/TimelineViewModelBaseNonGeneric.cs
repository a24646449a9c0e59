using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels {
  /// <summary>
  /// Shared state for timeline panes: items, selection, filter count, row heights and
  /// project-closing state.
  /// </summary>
  internal abstract class TimelineViewModelBaseNonGeneric : ArcGIS.Desktop.Framework.Contracts.ViewModelBase, IDisposable {
    #region methods

    /// <summary>
    /// Dispose(false) releases nothing, so project events are unhooked and items dropped only
    /// through Dispose().
    /// </summary>
    ~TimelineViewModelBaseNonGeneric() {
      // This is a manual finalizer in case the consumers of this class forget to call Dispose.
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// After disposal, reading TemporalItems creates a new empty collection.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        HookEvents(false);
        _temporalItems = null;
      }
    }

    #endregion properties

    private CascadeRowSetting _cascadeRowSettings;

    public CascadeRowSetting CascadeRowSettings {
      get => _cascadeRowSettings;
      set {
        // HeightOfRow depends on this setting, so its change is raised as well, even when the
        // value is unchanged.
        SetProperty(ref _cascadeRowSettings, value);
        NotifyPropertyChanged(nameof(HeightOfRow));
      }
    }

    /// <summary>
    /// Expanded and collapsed cascade use their own maximums. Any other setting uses
    /// MaxTemporalItemHeight.
    /// </summary>
    public long HeightOfRow {
      get {
        return CascadeRowSettings switch {
          CascadeRowSetting.Expanded => MaxTemporalItemHeightCascadeExpanded,
          CascadeRowSetting.Collapsed => MaxTemporalItemHeightCascadeCollapsed,
          _ => MaxTemporalItemHeight
        };
      }
    }

    private string _id;

    public string Id {
      get => _id;
      set => SetProperty(ref _id, value);
    }

    private string _name;

    public string Name {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    private bool _isInitialized;

    public bool IsInitialized {
      get => _isInitialized;
      set => SetProperty(ref _isInitialized, value);
    }

    private bool _isLoading;

    public bool IsLoading {
      get => _isLoading;
      set => SetProperty(ref _isLoading, value);
    }

    private bool _isLoaded;

    public bool IsLoaded {
      get => _isLoaded;
      set => SetProperty(ref _isLoaded, value);
    }

    private bool _isProjectClosing;
    internal bool IsProjectClosing {
      get => _isProjectClosing;
      set => SetProperty(ref _isProjectClosing, value);
    }
    /// <summary>
    /// Enumerates the items on every read, and SelectionItemCount enumerates them again.
    /// </summary>
    internal virtual bool TimelineHasSelection =>
      TemporalItems?.AnyEx(x => x.IsSelected) ?? false;

    public virtual int SelectionItemCount =>
      TimelineHasSelection
        ? TemporalItems?.WhereEx(x => x.IsSelected).Count ?? 0
        : 0;

    SubscriptionToken _projectClosingEventToken;
    SubscriptionToken _projectCloseCanceledEventToken;

    /// <summary>
    /// Releases the current tokens before subscribing, so a second call with true replaces the old
    /// subscriptions, and false only releases them.
    /// </summary>
    internal virtual void HookEvents(bool hook = true) {
      _projectClosingEventToken = WPFHelper.UnsubscribeToken(_projectClosingEventToken, ProjectClosingEvent.Unsubscribe);
      _projectCloseCanceledEventToken = WPFHelper.UnsubscribeToken(_projectCloseCanceledEventToken, ProjectCloseCanceledEvent.Unsubscribe);
      if (!hook) { return; }

      // The false argument does not keep this view model alive through the subscription.
      _projectClosingEventToken = ProjectClosingEvent.Subscribe(OnProjectClosingEventAsync, false);
      _projectCloseCanceledEventToken = ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceledEvent, false);
    }

    private void OnProjectCloseCanceledEvent(ProjectEventArgs obj) {
      // Writes the field directly, so no change notification is raised for IsProjectClosing.
      _isProjectClosing = false;
    }

    private Task OnProjectClosingEventAsync(ProjectClosingEventArgs arg) {
      // Sets the field directly, without notification. Nothing is awaited, so a completed task is
      // returned.
      _isProjectClosing = true;
      return Task.CompletedTask;
    }

    #region Temporal Items Collection

    /// <summary>
    /// Created lazily with no source collections.
    /// </summary>
    private CombinedThreadSafeObservableCollection<TemporalItem> _temporalItems;

    /// <summary>
    /// Enables the cross-thread modification of temporal items.
    /// </summary>
    public CombinedThreadSafeObservableCollection<TemporalItem> TemporalItems =>
      _temporalItems ??= new CombinedThreadSafeObservableCollection<TemporalItem>(
        Array.Empty<ThreadSafeObservableCollection<TemporalItem>>());

    /// <summary>
    /// Surfaces the CollectionViewSource in the TemporalItem collection.
    /// </summary>
    public ICollectionView TemporalItemsView
      => TemporalItems.ListCollectionView;

    /// <summary>
    /// A snapshot of the temporal items.
    /// </summary>
    public List<TemporalItem> TemporalItemsSnapshot => TemporalItems?.ToListEx() ?? [];

    /// <summary>
    /// A list of the temporal items of the specified type.
    /// </summary>
    /// <typeparam name="TTemporalItemType"></typeparam>
    /// <returns></returns>
    public List<TTemporalItemType> TemporalItemsSnapshotOfType<TTemporalItemType>()
      where TTemporalItemType : TemporalItem =>
      TemporalItemsSnapshot.OfType<TTemporalItemType>().ToList();

    private int _filteredTemporalItemsCount;
    public int FilteredTemporalItemsCount {
      get => _filteredTemporalItemsCount;
      set => SetProperty(ref _filteredTemporalItemsCount, value);
    }

    public void UpdateFilteredTemporalItemsCount() {
      // Not recomputed on its own; call this after filters change. Counts items whose IsFilteredBy
      // is not None.
      FilteredTemporalItemsCount = TemporalItems.WhereEx(f => f.IsFilteredBy != TimelineFilteredByEnum.None).Count;
    }

    /// <summary>
    /// Keeping a hard record of the max count here so that can be changed (temporarily) elsewhere without losing the orginal value.
    /// The changed value can then be reset by assigning this knowen orignal value value.
    /// </summary>
    private int _maxTemporalItemCount;

    public int MaxTemporalItemCount {
      get => _maxTemporalItemCount;
      set => SetProperty(ref _maxTemporalItemCount, value);
    }

    /// <summary>
    /// Subclasses supply and cache the items' earliest and latest times. rebuildChildren asks them
    /// to rebuild the cache from the children.
    /// </summary>
    protected internal abstract TimeRangeNullable CachedMinMaxDateTime(bool rebuildChildren = false);

    #endregion Temporal Items Collection

    #region maximums

    /// <summary>
    /// The maximum height found across all <see cref="TemporalItem"/> of this collection.
    /// </summary>
    private int _maxTemporalItemHeight = 72;

    /// <summary>
    /// Note: this is to expose the most recent max height. To request a recalculation and get back the new maximum height rather than
    /// this property be sure to call the <see cref="BuildMaxTemporalItemHeight"/> method.
    /// </summary>
    public int MaxTemporalItemHeight {
      // Stays 72 until a setter or BuildMaxTemporalItemHeight changes it.
      get => _maxTemporalItemHeight;
      set => SetProperty(ref _maxTemporalItemHeight, value);
    }

    private long _maxTemporalItemHeightCascadeExpanded;

    public long MaxTemporalItemHeightCascadeExpanded {
      get => _maxTemporalItemHeightCascadeExpanded;
      set {
        // HeightOfRow reads this value when cascade is expanded.
        SetProperty(ref _maxTemporalItemHeightCascadeExpanded, value);
        NotifyPropertyChanged(nameof(HeightOfRow));
      }
    }

    private long _maxTemporalItemHeightCascadeCollapsed;

    public long MaxTemporalItemHeightCascadeCollapsed {
      get => _maxTemporalItemHeightCascadeCollapsed;
      set {
        // HeightOfRow reads this value when cascade is collapsed.
        SetProperty(ref _maxTemporalItemHeightCascadeCollapsed, value);
        NotifyPropertyChanged(nameof(HeightOfRow));
      }
    }

    private long _maxCascadeRowPositionExpanded;

    public long MaxCascadeRowPositionExpanded {
      get => _maxCascadeRowPositionExpanded;
      set => SetProperty(ref _maxCascadeRowPositionExpanded, value);
    }

    private long _maxCascadeRowPositionCollapsed;

    public long MaxCascadeRowPositionCollapsed {
      get => _maxCascadeRowPositionCollapsed;
      set => SetProperty(ref _maxCascadeRowPositionCollapsed, value);
    }

    /// <summary>
    /// Recomputes the maximum heights; the properties only expose the last results.
    /// </summary>
    protected internal abstract void BuildMaxTemporalItemHeight(bool rebuildChildren = false);

    #endregion maximums

    /// <summary>
    /// A new Guid per instance, independent of Id and Name.
    /// </summary>
    protected internal Guid UniqueObjectId = Guid.NewGuid();
  }
}
