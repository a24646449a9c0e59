/*
 * Contract for the view model behind the timeline control. It covers the visible start and end
 * dates, the temporal items and swimlanes, the filtered item count, the mouse mode and cursor, and
 * the border's measured size. It also holds the stroke thickness and brushes for drawing items in
 * the default or selected state. The navigation methods take a TimelineScaleType to reset the
 * range, step to the next or previous feature, or zoom around a point, while ZoomToSelection takes
 * no arguments.
 */
using ArcGIS.Desktop.Intelligence.Attributes;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using System;
using System.Collections.ObjectModel;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline
{
    internal interface ITimelineControlViewModel
    {
        DateTime TimelineStartDateTime { get; set; }
        DateTime TimelineEndDateTime { get; set; }
        bool RenderSwimlanes { get; set; }
        bool RenderSwimlaneLabels { get; set; }
        string MapURI { get; set; }
        TimelineMouseMode MouseMode { get; set; }
        Cursor CurrentCursor { get; set; }
        bool HasTimelineCanvasChanged { get; }
        ObservableCollection<ITemporalItem> TemporalItems { get; set; }
        ObservableCollection<ITimelineSwimlane> Swimlanes { get; set; }
        int FilteredTemporalItemsCount { get; set; }
        int MaxTemporalItemHeight { get; set; }
        void ResetRangeInfo(TimelineScaleType scaleType);
        void MoveToNextFeature(TimelineScaleType scaleType);
        void MoveToPreviousFeature(TimelineScaleType scaleType);
        void ZoomToSelection();
        double TimelineBorderActualHeight { get; set; }
        double TimelineBorderActualWidth { get; set; }
        /// <summary>
        /// Unlike the other navigation methods, this one also takes a position and an integer delta
        /// along with the scale type.
        /// </summary>
        void ZoomRangeInfoToPointForSpecifiedTimelineScale(Point position, TimelineScaleType scaleType, int delta);
        double TemporalItemStrokeThickness { get; }
        Brush TemporalItemBorderBrushSelected { get; }
        Brush TemporalItemBorderBrushDefault { get; }
        Brush TemporalItemBackgroundBrushDefault { get; }
        Brush TemporalItemBackgroundBrushSelected { get; }
        int DefaultMaxTemporalItemHeight { get; }
    }
}
