using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  internal sealed partial class TimelineMapPaneViewModel
  {
    private TimelineViewModel _timelineViewModel;
    private TimelineSummaryViewModel _timelineSummaryViewModel;
    private TimelineSelectionManager _timelineSelectionManager;
    private Dictionary<string, HashSet<TimeRange>> _timeRangeDictionary = new();
    private RelayCommand _clearSelectionCommand;
    private RelayCommand _exportCommand;
    private RelayCommand _moveToNextFeatureCommand;
    private RelayCommand _moveToPreviousFeatureCommand;
    private double _timelineControlWidth;

    /// <summary>The view model of the timeline's lanes and temporal items (null until the pane has found its timeline).</summary>
    public TimelineViewModel TimelineViewModel
    {
      get => _timelineViewModel;
      private set => SetProperty(ref _timelineViewModel, value);
    }

    /// <summary>The view model of the timeline's summary chart (null until the pane has found its timeline).</summary>
    public TimelineSummaryViewModel TimelineSummaryViewModel
    {
      get => _timelineSummaryViewModel;
      private set => SetProperty(ref _timelineSummaryViewModel, value);
    }

    /// <summary>Whether the timeline hides the items the map's selection leaves out (the timeline's honor selection setting).</summary>
    internal bool SelectionFilterEnabled => TimelineMapping?.HonorSelection ?? false;

    /// <summary>The time ranges of the timeline's selection, by map member URI.</summary>
    internal IReadOnlyDictionary<string, HashSet<TimeRange>> TimeRangeDictionary => _timeRangeDictionary;

    /// <summary>The width of the timeline's view (the pane's view sets it as it is laid out), handed on to the timeline's view model.</summary>
    internal double TimelineControlWidth
    {
      get => _timelineControlWidth;
      set
      {
        _timelineControlWidth = value;
        if (TimelineViewModel != null)
          TimelineViewModel.ControlWidth = value;
      }
    }

    /// <summary>The number of selected temporal items the status bar reads out.</summary>
    public int SelectionItemCount => TimelineViewModel?.SelectionItemCount ?? 0;

    public RelayCommand ClearSelectionCommand => _clearSelectionCommand ??= new RelayCommand(OnClearSelectionCommand, CanClearSelection);

    public RelayCommand ExportCommand => _exportCommand ??= new RelayCommand(OnExportCommand, () => TimelineMapping != null);

    public RelayCommand MoveToNextFeatureCommand => _moveToNextFeatureCommand ??= new RelayCommand(() => TimelineViewModel?.MoveToNextFeature(TimelineBinningTimespan), () => CanMoveToNextFeature);

    public RelayCommand MoveToPreviousFeatureCommand => _moveToPreviousFeatureCommand ??= new RelayCommand(() => TimelineViewModel?.MoveToPreviousFeature(TimelineBinningTimespan), () => CanMoveToPreviousFeature);

    internal bool CanMoveToNextFeature => TimelineMapping != null && (TimelineViewModel?.CanMoveToNextFeature ?? false);

    internal bool CanMoveToPreviousFeature => TimelineMapping != null && (TimelineViewModel?.CanMoveToPreviousFeature ?? false);

    internal bool CanClearSelection() => TimelineMapping != null && (TimelineViewModel?.TimelineHasSelection ?? false);

    /// <summary>
    /// Finds the pane's map and timeline, makes the view models of the timeline and its summary and
    /// loads their items, then follows the map's and the timelines' selections.
    /// </summary>
    private async Task LoadTimelineAsync()
    {
      if (_cimView is CIMGenericView view && view.ViewProperties is not null && view.ViewProperties.TryGetValue(MapUriKey, out var mapUri))
        await SetMapURI(mapUri as string);
      var timeline = TimelineMapping;
      if (timeline != null)
      {
        TimelineViewModel = new TimelineViewModel(timeline) { ControlWidth = TimelineControlWidth };
        TimelineSummaryViewModel = new TimelineSummaryViewModel(timeline);
        await TimelineViewModel.RefreshTemporalItemsAsync();
        await TimelineSummaryViewModel.RefreshTemporalItemsAsync();
      }
      _timelineSelectionManager = TimelineSelectionManager.Create(this);
    }

    private void UnloadTimeline()
    {
      _timelineSelectionManager?.Dispose();
      _timelineSelectionManager = null;
      TimelineViewModel?.Dispose();
      TimelineViewModel = null;
      TimelineSummaryViewModel?.Dispose();
      TimelineSummaryViewModel = null;
    }

    /// <summary>
    /// Keeps the time ranges of the timeline's selection: with clearAndResetOriginalTimeRangeCache
    /// they replace the kept ones, else they are added to them. The ranges are DateTimes, which
    /// hold the Gregorian calendar whatever calendar the culture shows, so none needs converting.
    /// </summary>
    internal void UpdateTimeRangeDictionary(Dictionary<string, HashSet<TimeRange>> timeRanges, bool convert2GregCalAsNecessary, bool clearAndResetOriginalTimeRangeCache)
    {
      if (clearAndResetOriginalTimeRangeCache)
        _timeRangeDictionary = new Dictionary<string, HashSet<TimeRange>>();
      foreach (var (mapMemberUri, ranges) in timeRanges ?? new Dictionary<string, HashSet<TimeRange>>())
      {
        if (!_timeRangeDictionary.TryGetValue(mapMemberUri, out var kept))
          _timeRangeDictionary[mapMemberUri] = kept = new HashSet<TimeRange>();
        kept.UnionWith(ranges);
      }
      NotifyPropertyChanged(nameof(TimeRangeDictionary));
    }

    /// <summary>Tells the status bar that the selection count changed.</summary>
    internal void TriggerNotifyPropertyChangedForSelectionReadout() => NotifyPropertyChanged(nameof(SelectionItemCount));

    /// <summary>Brings the timeline's filtered count and its next and previous feature states up to date after its filters changed.</summary>
    internal Task TriggerTimelineControlRefreshAsync()
    {
      TimelineViewModel?.UpdateFilteredTemporalItemsCount();
      TimelineViewModel?.UpdateCanMoveToFeature();
      TimelineSummaryViewModel?.UpdateFilteredTemporalItemsCount();
      return Task.CompletedTask;
    }

    /// <summary>Clears the selection of the pane's map; the selection manager then clears the timeline's.</summary>
    private void OnClearSelectionCommand()
    {
      var map = MapView?.Map;
      if (map != null)
        QueuedTask.Run(() => map.ClearSelection());
    }

    /// <summary>Saves the timeline view of the pane as a PNG file the user names.</summary>
    private void OnExportCommand()
    {
      var uiElement = Content?.FindVisualChildren<ContentControl>()?.FirstOrDefault(x => string.Equals(x.Name, "timelineview"));
      if (uiElement == null)
        return;
      ExportFrameworkElement.ExportElement(uiElement, uiElement, new SaveFileDialogProxy(new Microsoft.Win32.SaveFileDialog
      {
        DefaultExt = "png",
        Filter = "PNG files|*.png"
      }));
    }
  }
}
