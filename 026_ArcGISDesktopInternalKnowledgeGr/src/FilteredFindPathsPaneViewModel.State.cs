using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The filtered find paths pane's settings as the configuration sets them and the user changes them: the
  /// path length, cost, event duration and overlap/gap choices (their lists, with a configuration's own value
  /// added to them), the time window, the time filter, closed path policy, path mode and cost property, the
  /// pane's blocked state and the sections' statistics.
  /// </summary>
  internal partial class FilteredFindPathsPaneViewModel
  {
    private enum PathLengthType { Minimum, Maximum }

    private enum PathCostType { Minimum, Maximum }

    #region Value lists

    private static NumericItemInfoModel NumericItem(double value, double infiniteValue) =>
      new NumericItemInfoModel { Value = value, DisplayText = value == infiniteValue ? InfiniteSymbolCode : value.ToString() };

    private static void Fill(ObservableCollection<NumericItemInfoModel> items, object itemsLock, double infiniteValue, params double[] values)
    {
      lock (itemsLock)
      {
        items.Clear();
        foreach (var value in values)
          items.Add(NumericItem(value, infiniteValue));
      }
    }

    /// <summary>The item of that value in the list; a value the list lacks (a configuration's own) is added as a new item.</summary>
    private static NumericItemInfoModel FindOrAdd(ObservableCollection<NumericItemInfoModel> items, object itemsLock, double value, double infiniteValue)
    {
      lock (itemsLock)
      {
        var item = items.FirstOrDefault(i => i.Value == value);
        if (item == null)
        {
          item = NumericItem(value, infiniteValue);
          item.IsNew = true;
          items.Add(item);
        }
        return item;
      }
    }

    /// <summary>Path lengths from one to the default maximum; the maximum may also be unlimited.</summary>
    private void PopulateMinMaxPathLengths()
    {
      var lengths = Enumerable.Range((int)c_defaultMinPathLength, (int)(c_defaultMaxPathLength - c_defaultMinPathLength + 1)).Select(l => (double)l).ToArray();
      Fill(_minPathLengthItems, _minPathLengthItemsLock, InfinitePathLength, lengths);
      Fill(_maxPathLengthItems, _maxPathLengthItemsLock, InfinitePathLength, lengths.Append(InfinitePathLength).ToArray());
    }

    private void PopulateMinMaxPathCosts()
    {
      Fill(_minPathCostItems, _minPathCostItemsLock, InfinitePathCost, c_defaultMinPathCost);
      Fill(_maxPathCostItems, _maxPathCostItemsLock, InfinitePathCost, c_defaultMaxPathCost);
    }

    private void PopulateMinMaxEventDurations()
    {
      Fill(_minEventDurationItems, _minEventDurationItemsLock, InfiniteEventDuration, c_defaultMinEventDuration);
      Fill(_maxEventDurationItems, _maxEventDurationItemsLock, InfiniteEventDuration, c_defaultMaxEventDuration);
    }

    private void PopulateOverlapGapDurations()
    {
      Fill(_maxOverlapItems, _maxOverlapItemsLock, InfiniteEventDuration, c_defaultMaxOverlapDuration);
      Fill(_maxGapItems, _maxGapItemsLock, InfiniteEventDuration, c_defaultMaxGapDuration);
    }

    private void SetCurrentPathLength(PathLengthType type, uint length)
    {
      if (type == PathLengthType.Minimum)
        CurrentMinPathLengthItem = FindOrAdd(_minPathLengthItems, _minPathLengthItemsLock, length, InfinitePathLength);
      else
        CurrentMaxPathLengthItem = FindOrAdd(_maxPathLengthItems, _maxPathLengthItemsLock, length, InfinitePathLength);
    }

    private void SetCurrentPathCost(PathCostType type, double cost)
    {
      if (type == PathCostType.Minimum)
        CurrentMinPathCostItem = FindOrAdd(_minPathCostItems, _minPathCostItemsLock, cost, InfinitePathCost);
      else
        CurrentMaxPathCostItem = FindOrAdd(_maxPathCostItems, _maxPathCostItemsLock, cost, InfinitePathCost);
    }

    private void SetCurrentEventDuration(EventDurationParameterType type, double duration)
    {
      if (type == EventDurationParameterType.Minimum)
        CurrentMinEventDurationItem = FindOrAdd(_minEventDurationItems, _minEventDurationItemsLock, duration, InfiniteEventDuration);
      else
        CurrentMaxEventDurationItem = FindOrAdd(_maxEventDurationItems, _maxEventDurationItemsLock, duration, InfiniteEventDuration);
    }

    private void SetCurrentOverlapGapDuration(EventSequencingParameterType type, double duration)
    {
      if (type == EventSequencingParameterType.MaxOverlap)
        CurrentMaxOverlapItem = FindOrAdd(_maxOverlapItems, _maxOverlapItemsLock, duration, InfiniteEventDuration);
      else
        CurrentMaxGapItem = FindOrAdd(_maxGapItems, _maxGapItemsLock, duration, InfiniteEventDuration);
    }

    #endregion

    #region Time window and settings

    /// <summary>The time window's start as the picker shows it (clock time); with its offset it is the configuration's instant.</summary>
    public DateTime? TimeWindowMinDate
    {
      get => _timeWindowMinDate;
      set
      {
        _timeWindowMinDate = value;
        NotifyPropertyChanged(nameof(TimeWindowMinDate));
        StoreTimeWindow();
      }
    }

    public TimeSpan? TimeWindowMinDateOffset
    {
      get => _timeWindowMinDateOffset;
      set
      {
        _timeWindowMinDateOffset = value;
        NotifyPropertyChanged(nameof(TimeWindowMinDateOffset));
        StoreTimeWindow();
      }
    }

    public DateTime? TimeWindowMaxDate
    {
      get => _timeWindowMaxDate;
      set
      {
        _timeWindowMaxDate = value;
        NotifyPropertyChanged(nameof(TimeWindowMaxDate));
        StoreTimeWindow();
      }
    }

    public TimeSpan? TimeWindowMaxDateOffset
    {
      get => _timeWindowMaxDateOffset;
      set
      {
        _timeWindowMaxDateOffset = value;
        NotifyPropertyChanged(nameof(TimeWindowMaxDateOffset));
        StoreTimeWindow();
      }
    }

    private static DateTimeOffset? ToInstant(DateTime? date, TimeSpan? offset) =>
      date is DateTime d ? new DateTimeOffset(DateTime.SpecifyKind(d, DateTimeKind.Unspecified), offset ?? TimeZoneInfo.Local.GetUtcOffset(d)) : null;

    private void StoreTimeWindow()
    {
      if (_currentConfiguration == null)
        return;
      _currentConfiguration.TimeWindowMinDate = ToInstant(_timeWindowMinDate, _timeWindowMinDateOffset);
      _currentConfiguration.TimeWindowMaxDate = ToInstant(_timeWindowMaxDate, _timeWindowMaxDateOffset);
      _ = CheckCanExecuteFilteredFindPathCommand();
    }

    public bool IsTimeFilterEnabled
    {
      get => _isTimeFilterEnabled;
      set
      {
        _isTimeFilterEnabled = value;
        NotifyPropertyChanged(nameof(IsTimeFilterEnabled));
        if (_currentConfiguration != null)
        {
          _currentConfiguration.IsTimeFilterEnabled = value;
          _ = CheckCanExecuteFilteredFindPathCommand();
        }
      }
    }

    public ClosedPathPolicy CurrentClosedPathPolicy
    {
      get => _currentClosedPathPolicy;
      set
      {
        _currentClosedPathPolicy = value;
        NotifyPropertyChanged(nameof(CurrentClosedPathPolicy));
        if (_currentConfiguration != null)
          _currentConfiguration.ClosedPathPolicy = value;
      }
    }

    public PathMode CurrentPathMode
    {
      get => _currentPathMode;
      set
      {
        _currentPathMode = value;
        NotifyPropertyChanged(nameof(CurrentPathMode));
        if (_currentConfiguration != null)
          _currentConfiguration.PathMode = value;
      }
    }

    /// <summary>The relationships' cost property; the "no property" entry leaves the configuration without one.</summary>
    public CentralityPropertyInfo CurrentRelationshipCostProperty
    {
      get => _currentRelationshipCostProperty;
      set
      {
        _currentRelationshipCostProperty = value;
        NotifyPropertyChanged(nameof(CurrentRelationshipCostProperty));
        if (_currentConfiguration != null && value != null)
        {
          _currentConfiguration.RelationshipCostProperty = value.Name == Resources.Ffp_NoPropertySelectionCaption ? string.Empty : value.Name;
          _ = CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    #endregion

    #region State


    /// <summary>A time event's types are being edited (its type list open).</summary>
    public bool IsTimeEventEditing
    {
      get => _isTimeEventEditing;
      set
      {
        _isTimeEventEditing = value;
        NotifyPropertyChanged(nameof(IsTimeEventEditing));
      }
    }

    /// <summary>The entity just added to the origins or destinations, for the view to bring into sight.</summary>
    public object AddedItem
    {
      get => _addedItem;
      set
      {
        _addedItem = value;
        NotifyPropertyChanged(nameof(AddedItem));
      }
    }

    /// <summary>Offline (no investigation or link chart to work on) the pane is blocked.</summary>
    public bool IsPaneBlocked => _isOffline;

    public string PaneBlockedMessage => _isOffline ? _commandExecutionWarningMessage : string.Empty;

    /// <summary>The sections' counts as their headers show them.</summary>
    private void UpdateStatistics()
    {
      if (_currentConfiguration == null)
        return;
      SourceEntitiesStatisticsText = string.Format(Resources.Ffp_SourceEntitiesStatisticsText, _currentConfiguration.GetSourceEntities().Count);
      TargetEntitiesStatisticsText = string.Format(Resources.Ffp_TargetEntitiesStatisticsText, _currentConfiguration.GetTargetEntities().Count);
      PathFiltersStatisticsText = string.Format(Resources.Ffp_PathFiltersStatisticsText, _currentConfiguration.GetPathFilters().Count);
    }

    /// <summary>A failure the pane goes on after, written to the event log with where it happened.</summary>
    private static void LogError(string message, string context) =>
      EventLog.Write(EventLog.EventType.Error, $"{context}: {message}", nameof(FilteredFindPathsPaneViewModel), context);

    private static void LogError(Exception exception, string context, string function = null) =>
      EventLog.Write(EventLog.EventType.Error, $"{context}: {exception.Message}", function ?? nameof(FilteredFindPathsPaneViewModel), context);

    #endregion
  }
}
