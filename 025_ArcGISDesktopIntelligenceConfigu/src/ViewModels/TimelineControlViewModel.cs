/*
 * Holds the state a timeline canvas binds to: the visible start and end, drawing options, the
 * temporal items and swimlanes, and fixed brushes and sizes for items. Navigation methods compute
 * a new range and write it back through TimelineStartDateTime and TimelineEndDateTime, whose
 * setters set HasTimelineCanvasChanged whenever either value really changes. ResetRangeInfo and
 * ZoomToSelection pass TimelineService a seed and take the final range from it. Next and previous
 * feature recentre on an item and keep the span. Wheel zoom takes TimelineService's pair directly.
 * The view must keep TimelineBorderActualWidth current, because range and zoom computations take
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    /// <summary>
    /// The timeline canvas of a timeline map pane: the visible time range, the items and lanes drawn
    /// in it, and the navigation over them (scales, next and previous feature, zoom to selection,
    /// wheel zoom), whose date arithmetic is TimelineService's.
    /// </summary>
    internal class TimelineControlViewModel : PropertyChangedBase, ITimelineControlViewModel
    {
        private DateTime _timelineStartDateTime;
        private DateTime _timelineEndDateTime;
        private bool _renderSwimlanes;
        private bool _renderSwimlaneLabels;
        private string _mapURI;
        private TimelineMouseMode _mouseMode = TimelineMouseMode.Pan;
        private Cursor _currentCursor;
        private bool _hasTimelineCanvasChanged;
        private ObservableCollection<ITemporalItem> _temporalItems = new ObservableCollection<ITemporalItem>();
        private ObservableCollection<ITimelineSwimlane> _swimlanes = new ObservableCollection<ITimelineSwimlane>();
        private int _filteredTemporalItemsCount;
        private int _maxTemporalItemHeight;

        public TimelineControlViewModel()
        {
            // The range starts at TimelineService's default start and end, so the canvas has a
            // range before any items arrive. The fields are set directly, so the changed flag
            // stays false.
            var defaults = TimelineService.GetDefaultTimelineDateTimes();
            _timelineStartDateTime = defaults.StartDateTime;
            _timelineEndDateTime = defaults.EndDateTime;
            _maxTemporalItemHeight = DefaultMaxTemporalItemHeight;
        }

        public DateTime TimelineStartDateTime
        {
            get => _timelineStartDateTime;
            set
            {
                // SetProperty answers true only when the value differs, so assigning the same date
                // raises no notice and leaves the flag as it is.
                if (SetProperty(ref _timelineStartDateTime, value))
                    HasTimelineCanvasChanged = true;
            }
        }

        public DateTime TimelineEndDateTime
        {
            get => _timelineEndDateTime;
            set
            {
                if (SetProperty(ref _timelineEndDateTime, value))
                    HasTimelineCanvasChanged = true;
            }
        }

        public bool RenderSwimlanes
        {
            get => _renderSwimlanes;
            set => SetProperty(ref _renderSwimlanes, value);
        }

        public bool RenderSwimlaneLabels
        {
            get => _renderSwimlaneLabels;
            set => SetProperty(ref _renderSwimlaneLabels, value);
        }

        public string MapURI
        {
            get => _mapURI;
            set => SetProperty(ref _mapURI, value);
        }

        public TimelineMouseMode MouseMode
        {
            get => _mouseMode;
            set => SetProperty(ref _mouseMode, value);
        }

        public Cursor CurrentCursor
        {
            get => _currentCursor;
            set => SetProperty(ref _currentCursor, value);
        }

        /// <summary>
        /// Set when the visible range moves, so that the canvas knows to lay its items out again.
        /// </summary>
        public bool HasTimelineCanvasChanged
        {
            get => _hasTimelineCanvasChanged;
            private set => SetProperty(ref _hasTimelineCanvasChanged, value);
        }

        public ObservableCollection<ITemporalItem> TemporalItems
        {
            get => _temporalItems;
            set => SetProperty(ref _temporalItems, value);
        }

        public ObservableCollection<ITimelineSwimlane> Swimlanes
        {
            get => _swimlanes;
            set => SetProperty(ref _swimlanes, value);
        }

        public int FilteredTemporalItemsCount
        {
            get => _filteredTemporalItemsCount;
            set => SetProperty(ref _filteredTemporalItemsCount, value);
        }

        public int MaxTemporalItemHeight
        {
            get => _maxTemporalItemHeight;
            set => SetProperty(ref _maxTemporalItemHeight, value);
        }

        /// <summary>
        /// Plain properties with no change notice. The view writes the border's measured size here,
        /// and SetRange and wheel zoom pass the width on to TimelineService.
        /// </summary>
        public double TimelineBorderActualHeight { get; set; }

        public double TimelineBorderActualWidth { get; set; }

        public double TemporalItemStrokeThickness => 2D;

        public Brush TemporalItemBorderBrushSelected => Brushes.Cyan;

        public Brush TemporalItemBorderBrushDefault => Brushes.Transparent;

        public Brush TemporalItemBackgroundBrushDefault => Brushes.Transparent;

        public Brush TemporalItemBackgroundBrushSelected => Brushes.Transparent;

        /// <summary>
        /// The starting value of MaxTemporalItemHeight, copied in by the constructor.
        /// </summary>
        public int DefaultMaxTemporalItemHeight => 32;

        /// <summary>
        /// Lays the range over the items that no filter hides (today when there are none) at the
        /// given scale, anchored at the current start.
        /// </summary>
        public void ResetRangeInfo(TimelineScaleType scaleType)
        {
            // Only items with no filter on them count. A null TemporalItems and a list whose items
            // are all filtered both fall back to the default range.
            var shown = TemporalItems?.Where(p => p.IsFilteredBy == TimelineFilteredByEnum.None).ToList();
            if (shown == null || !shown.Any())
            {
                SetRange(TimelineService.GetDefaultTimelineDateTimes(), scaleType);
                return;
            }

            // The seed runs from the earliest start to the latest end of the shown items; for
            // example, items of 1–3 May and 2–9 May give 1 May to 9 May. The current start goes
            // along as PreviousStartDateTime.
            SetRange(new TimelineDateTimes
            {
                MinimumDateTime = shown.Min(p => p.ItemStartDateTime),
                MaximumDateTime = shown.Max(p => p.ItemEndDateTime),
                PreviousStartDateTime = TimelineStartDateTime
            }, scaleType);
        }

        /// <summary>
        /// Moves the range, keeping its length, to centre the first shown item that starts after it.
        /// </summary>
        public void MoveToNextFeature(TimelineScaleType scaleType)
        {
            // TimelineService decides from the items, the current end and the filtered count
            // whether a move is possible; when it says no, the range stays.
            if (!TimelineService.CanMoveToNextFeature(TemporalItems, TimelineEndDateTime, FilteredTemporalItemsCount))
                return;

            // This takes the earliest start strictly after the current end among unfiltered items,
            // so an item starting exactly at the end is not picked.
            var next = TemporalItems.Where(x => x.ItemStartDateTime > TimelineEndDateTime && x.IsFilteredBy == TimelineFilteredByEnum.None)
                                    .Min(x => x.ItemStartDateTime);
            CenterOn(next);
        }

        /// <summary>
        /// Moves the range, keeping its length, to centre the last shown item that starts before it.
        /// </summary>
        public void MoveToPreviousFeature(TimelineScaleType scaleType)
        {
            if (!TimelineService.CanMoveToPreviousFeature(TemporalItems, TimelineStartDateTime, FilteredTemporalItemsCount))
                return;

            // This takes the latest start strictly before the current start among unfiltered
            // items, the mirror of the next-feature search.
            var previous = TemporalItems.Where(x => x.ItemStartDateTime < TimelineStartDateTime && x.IsFilteredBy == TimelineFilteredByEnum.None)
                                        .Max(x => x.ItemStartDateTime);
            CenterOn(previous);
        }

        /// <summary>
        /// Lays the range over the selected items; with none selected the range stays.
        /// </summary>
        public void ZoomToSelection()
        {
            // Selection ignores filtering, so a selected item that a filter hides still widens the
            // range.
            var selected = TemporalItems?.Where(p => p.IsSelected).ToList();
            if (selected == null || !selected.Any())
                return;

            // Zooming to the selection always uses the full extent scale, whatever scale is
            // current.
            SetRange(new TimelineDateTimes
            {
                MinimumDateTime = selected.Min(p => p.ItemStartDateTime),
                MaximumDateTime = selected.Max(p => p.ItemEndDateTime),
                PreviousStartDateTime = TimelineStartDateTime
            }, TimelineScaleType.FullExtent);
        }

        public void ZoomRangeInfoToPointForSpecifiedTimelineScale(Point position, TimelineScaleType scaleType, int delta)
        {
            // TimelineService returns the new pair from the pointer position, wheel delta, current
            // range and border width. Start is written before end, so each raises its own notice.
            var (newStartDateTime, newEndDateTime) = TimelineService.ZoomRangeInfoToPointForSpecifiedTimelineScale(
                position, scaleType, delta, TimelineStartDateTime, TimelineEndDateTime, TimelineBorderActualWidth);
            TimelineStartDateTime = newStartDateTime;
            TimelineEndDateTime = newEndDateTime;
        }

        private void SetRange(TimelineDateTimes seed, TimelineScaleType scaleType)
        {
            // TimelineService turns the seed into the final start and end for the border width and
            // scale; both go through the setters, so the changed flag is set.
            var timelineDateTimes = TimelineService.GetNewDateTimesForRange(seed, TimelineBorderActualWidth, scaleType);
            TimelineStartDateTime = timelineDateTimes.StartDateTime;
            TimelineEndDateTime = timelineDateTimes.EndDateTime;
        }

        private void CenterOn(DateTime dateTime)
        {
            // Integer division of the span's ticks. For example, a range of 10:00–12:00 gives a
            // one-hour half span, and an item at 15:00 gives 14:00–16:00; an odd tick count loses
            // one tick.
            var halfSpan = (TimelineEndDateTime - TimelineStartDateTime).Ticks / 2;
            TimelineStartDateTime = dateTime.AddTicks(-halfSpan);
            TimelineEndDateTime = dateTime.AddTicks(halfSpan);
        }
    }
}
