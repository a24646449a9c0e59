/*
 * Base for timeline property managers: it holds the edited CIM objects, their baseline clones and
 * an ID lookup, fills them once on a background task, and writes differences back when changes are
 * flagged. After an apply it clears and rebuilds these collections so the next comparison starts
 * from the saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  public abstract class TimelinePropertyManagerBase<TTimelineItem, TCimObject> : PropertyChangedBase
  {
    /// <summary>
    /// Static in a generic class, so one lock is shared by all managers of the same item and CIM
    /// types.
    /// </summary>
    private static object _managerLock = new object();

    protected List<TCimObject> _cimItemsToModify = new List<TCimObject>();
    protected Dictionary<string, TCimObject> _originalItems = new Dictionary<string, TCimObject>();
    protected Dictionary<string, TTimelineItem> _idToTimelineItem = new Dictionary<string, TTimelineItem>();
    private bool _initialized;
    private bool _itemsModified;
    private string _lastSelectedPageId = string.Empty;
    private Task _initializeTask;

    protected abstract void DoInitialization();
    protected abstract Task CompareAndUpdateAsync();

    protected TimelinePropertyManagerBase(List<Internal.Mapping.Timeline> timelines)
    {
    }

    public List<Internal.Mapping.Timeline> Timelines { get; private set; }
    public List<TTimelineItem> TimelineItems { get; private set; }

    protected TimelinePropertyManagerBase(List<Internal.Mapping.Timeline> timelines, List<TTimelineItem> items) : this(timelines)
    {
      // Timelines repeated by URI are kept once, so each timeline is queried and updated once.
      Timelines = timelines.DistinctBy(
        t => { return t.URI; })
        .ToList();
      TimelineItems = items;
    }

    public bool ItemsModified
    {
      get => _itemsModified;
      set => _itemsModified = value;
    }

    public string LastSelectedPageId
    {
      get => _lastSelectedPageId;
      set => SetProperty(ref _lastSelectedPageId, value, nameof(LastSelectedPageId));
    }

    public Action GetApplyAction()
    {
      // The async lambda becomes an async void action, so the caller returns at the first await
      // and does not wait for apply and reinitialization.
      return new Action(async () => {
        if (_itemsModified)
        {
          await ApplyAsync();
          await InitializeAsync(true);
        }
      });
    }

    public async Task CommitAsync()
    {
      if (!_itemsModified)
        return;
      await CompareAndUpdateAsync();

      // The flag is cleared only after the update finishes, so an update that throws leaves it
      // set.
      _itemsModified = false;
    }

    public async Task ApplyAsync()
    {
      if (!_itemsModified)
        return;

      await CompareAndUpdateAsync();
      _itemsModified = false;
    }

    public TCimObject[] GetItemsToModify()
    {
      lock (_managerLock)
      {
        return _cimItemsToModify.ToArray();
      }
    }

    public async Task InitializeAsync(bool onApply = false)
    {
      // Reinitialization after an apply discards the cached state and any stored task so the
      // snapshots are rebuilt.
      if (onApply)
      {
        _initialized = false;
        _itemsModified = false;
        _initializeTask = null;
      }

      if (_initialized)
      {
        await Task.CompletedTask;
        return;
      }

      // Callers arriving while a task is stored await that same task instead of starting another.
      if (_initializeTask == null)
      {
        // Initialize the manager on a background thread
        _initializeTask = QueuedTask.Run(() => {
          lock (_managerLock)
          {
            // Clearing first keeps rebuilt snapshots from being appended to the old ones.
            if (onApply)
            {
              _idToTimelineItem.Clear();
              _cimItemsToModify.Clear();
              _originalItems.Clear();
            }
            DoInitialization();
            _initialized = true;
          }
        });
      }
      await _initializeTask;
      _initializeTask = null;
      _initialized = true;
    }
  }
}
