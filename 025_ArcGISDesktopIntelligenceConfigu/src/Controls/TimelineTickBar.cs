/*
 * Draws a horizontal time ruler for the span from StartDateTime to EndDateTime. Each time OnRender
 * runs, it builds a pen and two reference texts from the current property values, asks
 * TimelineService for a scale type, and calls one per-scale render method. Most render methods
 * take four lists of tick times from the static generators (separators, separator label positions,
 * majors, minors). They map each time to an x coordinate by linear interpolation across
 * ActualWidth and then draw lines and text. The render methods read PenMajorTick,
 * _blankFormattedText and _templateFormattedText, which OnRender sets before it dispatches, and
 * the horizontal separator line is drawn last.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    /// <summary>
    /// Every dependency property below is registered with
    /// FrameworkPropertyMetadataOptions.AffectsRender, so setting any of them invalidates the
    /// visual and makes WPF run OnRender again with the new values.
    /// </summary>
    internal class TimelineTickBar : Control
    {
        /// <summary>
        /// Left edge of the ruler. Its default of DateTime.MinValue works as a "not set yet"
        /// marker, and OnRender draws nothing while the property still holds it.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return (DateTime)GetValue(StartDateTimeProperty); }
            set { SetValue(StartDateTimeProperty, value); }
        }
        /// <summary>
        /// Shared static metadata whose default value is the MinValue sentinel that OnRender tests
        /// before drawing.
        /// </summary>
        private static FrameworkPropertyMetadata startDateTimeMetadata = new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty StartDateTimeProperty = DependencyProperty.Register("StartDateTime", typeof(DateTime), typeof(TimelineTickBar), startDateTimeMetadata);

        /// <summary>
        /// Right edge of the ruler. Its default of DateTime.MaxValue is the second sentinel, and
        /// OnRender also returns early while it is unchanged.
        /// </summary>
        public DateTime EndDateTime
        {
            get { return (DateTime)GetValue(EndDateTimeProperty); }
            set { SetValue(EndDateTimeProperty, value); }
        }
        /// <summary>
        /// Shared static metadata whose default value is the MaxValue sentinel that OnRender tests
        /// before drawing.
        /// </summary>
        private static FrameworkPropertyMetadata endDateTimeMetadata = new FrameworkPropertyMetadata(DateTime.MaxValue, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty EndDateTimeProperty = DependencyProperty.Register("EndDateTime", typeof(DateTime), typeof(TimelineTickBar), endDateTimeMetadata);

        /// <summary>
        /// Only the week scale reads this. It aligns the week major and separator ticks through the
        /// FirstDayOfWeek helper, and the week minor generator skips days that fall on it.
        /// </summary>
        public DayOfWeek StartDayOfWeek
        {
            get { return (DayOfWeek)GetValue(StartDayOfWeekProperty); }
            set { SetValue(StartDayOfWeekProperty, value); }
        }
        /// <summary>
        /// Defaults to Sunday, so week alignment starts on Sunday until another value is set.
        /// </summary>
        private static FrameworkPropertyMetadata startDayOfWeekMetadata = new FrameworkPropertyMetadata(DayOfWeek.Sunday, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty StartDayOfWeekProperty = DependencyProperty.Register("StartOfWeek", typeof(DayOfWeek), typeof(TimelineTickBar), startDayOfWeekMetadata);

        /// <summary>
        /// Rebuilt on every render from a long sample label. Only its Height is read, by
        /// LabelSeparatorYOffset and the two base tick lengths, so the label row is as tall as one
        /// line of text at the current font size and DPI.
        /// </summary>
        private FormattedText _templateFormattedText;
        /// <summary>
        /// Empty text passed as the first label line under major ticks. DrawLabels places the
        /// second line from that line's own height, so this empty first line draws nothing and the
        /// real text lands below the separator.
        /// </summary>
        private FormattedText _blankFormattedText;
        /// <summary>
        /// One brush serves both the tick pen and every piece of label text. The default,
        /// Brushes.Gray, is a shared system brush.
        /// </summary>
        public SolidColorBrush TickBrushColor
        {
            get { return (SolidColorBrush)GetValue(TickBrushColorProperty); }
            set { SetValue(TickBrushColorProperty, value); }
        }
        /// <summary>
        /// Because the property is typed as SolidColorBrush, a gradient or other brush type cannot
        /// be assigned to it.
        /// </summary>
        private static FrameworkPropertyMetadata tickBrushColorMetadata = new FrameworkPropertyMetadata(Brushes.Gray, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty TickBrushColorProperty = DependencyProperty.Register("TickBrushColor", typeof(SolidColorBrush), typeof(TimelineTickBar), tickBrushColorMetadata);

        /// <summary>
        /// Stroke width in device-independent units for every line the control draws, including
        /// separator, major and minor ticks and the horizontal separator.
        /// </summary>
        public double TickBrushThickness
        {
            get { return (double)GetValue(TickBrushThicknessProperty); }
            set { SetValue(TickBrushThicknessProperty, value); }
        }
        private static FrameworkPropertyMetadata tickBrushThicknessMetadata = new FrameworkPropertyMetadata(0.5d, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty TickBrushThicknessProperty = DependencyProperty.Register("TickBrushThickness", typeof(double), typeof(TimelineTickBar), tickBrushThicknessMetadata);

        /// <summary>
        /// Lower end of a major tick, measured from the separator line rather than from the top of
        /// the control: DrawMajorTick ends the line at y = TickMajorLength + LabelSeparatorYOffset.
        /// </summary>
        public double TickMajorLength
        {
            get { return (double)GetValue(TickMajorLengthProperty); }
            set { SetValue(TickMajorLengthProperty, value); }
        }
        private static FrameworkPropertyMetadata tickMajorLengthMetadata = new FrameworkPropertyMetadata(45d, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty TickMajorLengthProperty = DependencyProperty.Register("TickMajorLength", typeof(double), typeof(TimelineTickBar), tickMajorLengthMetadata);

        /// <summary>
        /// Recreated at the start of every OnRender from TickBrushColor and TickBrushThickness.
        /// Despite the name, every line drawn here uses this pen, minor and separator ticks
        /// included.
        /// </summary>
        private Pen PenMajorTick { get; set; }

        /// <summary>
        /// Lower end of a minor tick, also measured from the separator line. The decade scale uses
        /// this length for its main ticks because it calls DrawMinorTick.
        /// </summary>
        public double TickMinorLength
        {
            get { return (double)GetValue(TickMinorLengthProperty); }
            set { SetValue(TickMinorLengthProperty, value); }
        }
        private static FrameworkPropertyMetadata tickMinorLengthMetadata = new FrameworkPropertyMetadata(22.5d, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty TickMinorLengthProperty = DependencyProperty.Register("TickMinorLength", typeof(double), typeof(TimelineTickBar), tickMinorLengthMetadata);

        /// <summary>
        /// Em size for every FormattedText the control builds, so it drives label size and, through
        /// _templateFormattedText, the height of the label row.
        /// </summary>
        public double TickLabelFontSize
        {
            get { return (double)GetValue(TickLabelFontSizeProperty); }
            set { SetValue(TickLabelFontSizeProperty, value); }
        }
        private static FrameworkPropertyMetadata tickLabelFontSizeMetadata = new FrameworkPropertyMetadata(12d, FrameworkPropertyMetadataOptions.AffectsRender);
        public static readonly DependencyProperty TickLabelFontSizeProperty = DependencyProperty.Register("TickLabelFontSize", typeof(double), typeof(TimelineTickBar), tickLabelFontSizeMetadata);

        /// <summary>
        /// Horizontal gap between a tick line and the start of its label. It is also added to the
        /// text height in BaseMajorTickLength and BaseMinorTickLength.
        /// </summary>
        private const double _labelXOffset = 3d;
        /// <summary>
        /// Vertical gap between the first and second label lines in DrawLabels.
        /// </summary>
        private const double _labelYOffset = 3d;

        /// <summary>
        /// Draws the whole ruler in one pass. It guards against unset dates, refreshes the shared
        /// drawing resources, chooses a layout from the date span, and then adds the separator
        /// line.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // If the start/end DateTimes are invalid then don't try to render YET!
            if (StartDateTime == DateTime.MinValue || EndDateTime == DateTime.MaxValue)
                return;

            // Built before any render method runs, because every draw helper reads PenMajorTick
            // and it must reflect the current brush and thickness.
            PenMajorTick = new Pen(TickBrushColor, TickBrushThickness);
            // Uses the same typeface, size, brush and per-monitor DPI as GetFormattedText, so the
            // empty line measures consistently with the real labels.
            _blankFormattedText = new FormattedText(string.Empty, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), TickLabelFontSize, TickBrushColor, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            // Only the height of this text is used, so the current time merely fills the sample.
            // The format string gives a typical long label with digits, AM/PM and a month name.
            _templateFormattedText = GetFormattedText(DateTime.Now, "hh:mm:ss tt MMM d yyyy");

            // TimelineService maps the date span to a scale type. Each case renders its own mix of
            // tick spacing and label formats.
            switch (TimelineService.GetTimelineScaleTypeForDateRange(StartDateTime, EndDateTime))
            {
                case TimelineScaleType.Minute:
                    RenderTimelineTickBarForMinute(drawingContext);
                    break;
                case TimelineScaleType.QuarterHour:
                    RenderTimelineTickBarForQuarterHour(drawingContext);
                    break;
                case TimelineScaleType.Hour:
                    RenderTimelineTickBarForHour(drawingContext);
                    break;
                case TimelineScaleType.Day:
                    RenderTimelineTickBarForDay(drawingContext);
                    break;
                case TimelineScaleType.Week:
                    RenderTimelineTickBarForWeek(drawingContext);
                    break;
                case TimelineScaleType.Month:
                    RenderTimelineTickBarForMonth(drawingContext);
                    break;
                case TimelineScaleType.Year:
                    RenderTimelineTickBarForYear(drawingContext);
                    break;
                case TimelineScaleType.Decade:
                    RenderTimelineTickBarForDecade(drawingContext);
                    break;
                // FullExtent and any value without a case fall back to the year layout.
                case TimelineScaleType.FullExtent:
                default:
                    RenderTimelineTickBarForYear(drawingContext);
                    break;
            }

            // Runs after the per-scale drawing, so the horizontal line at the bottom of the label
            // row is painted over any ticks that cross it.
            RenderTimelineTickBarLabelSeparator(drawingContext);

        }

        /// <summary>
        /// Twice the text height plus the label gap. For example, with a template height of 16 this
        /// gives (16 + 3) * 2 = 38. It must be read only after OnRender has built
        /// _templateFormattedText.
        /// </summary>
        public double BaseMajorTickLength
        {
            get { return (_templateFormattedText.Height + _labelXOffset) * 2; }
        }
        /// <summary>
        /// One text height plus the label gap. For example, with a template height of 16 this gives
        /// 19.
        /// </summary>
        public double BaseMinorTickLength
        {
            get { return _templateFormattedText.Height + _labelXOffset; }
        }
        /// <summary>
        /// Y coordinate of the horizontal separator. Everything above it is the label row, and
        /// major and minor ticks start at or below it. With a template height of 16 the separator
        /// sits at y = 16.
        /// </summary>
        public double LabelSeparatorYOffset
        {
            get { return _templateFormattedText.Height; }
        }

        /// <summary>
        /// Figure out the xValue for where the DateTime dt should be drawn horizontally at along the control
        /// </summary>
        /// <param name="currentViewWidth">Current width of the control</param>
        /// <param name="startDate">DateTime representation of the start of the timeline</param>
        /// <param name="endDate">DateTime representation of the end of the timeline</param>
        /// <param name="dateTimeToPosition">DateTime representation of the date we want to draw</param>
        /// <returns>xValue for where we want to draw horizontal linez</returns>
        private static double CalculateTimelineTickXPosition(double currentViewWidth, DateTime startDate, DateTime endDate, DateTime dateTimeToPosition)
        {
            // Example
            // We have a startTime of 01/01/2000 and an endTime of 01/01/2010 at a width of 1000
            // First we get the total ticks of the two dates.  This gives us the timespan between the two.
            // Since there are more ticks in the end time then the start we get a positive number
            // Then we get the total ticks of the two dates as a double
            // Since the ticks of the end date are godie bigger then the ticks of the start we get a positive number
            // Dividing these two by each other we get the percentage of the

            // x = amount of x we want to move
            // t = width in ticks that the timeline represents
            // xt = width in ticks from the start time to when we want to set the item
            //
            // xt       x
            // -- =  -----
            // t     width
            //
            // Then we cross-multiply xt by the width and multiply x by t
            // xt(width)   = x(t)
            // we then divide both sides by t
            //     t
            // xt(width)   = x
            // ---------
            //      t

            return (double)(dateTimeToPosition.Ticks - startDate.Ticks) / (double)(endDate.Ticks - startDate.Ticks) * currentViewWidth;
        }

        #region Get Tick Items For A Specific Timeline Type

        /// <summary>
        /// Yields January 1 of every year inside the span. It starts at January 1 of the start year
        /// and steps 12 months, so every candidate stays on a year boundary.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksDecadeByYears(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime tickTime = new DateTime(startDate.Year, 1, 1);
            // Skips candidates that the range helper reports as outside the span, but only while
            // they are not after startDate. A candidate that is past startDate yet still outside
            // the span stops this loop, and the collecting loop then adds nothing.
            while (!tickTime.IsWithinDateTimeRange(startDate, endDate) && tickTime <= startDate)
                tickTime = tickTime.AddMonths(12);
            // Collects until the first candidate the range helper rejects. The list is therefore
            // contiguous and in ascending order.
            while (tickTime.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(tickTime));
                tickTime = tickTime.AddMonths(12);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields January 1 of years that are multiples of five. For startDate in June 2013, 2013 /
        /// 5 = 402.6, which floors to 402 and gives 402 * 5 = 2010; steps of 60 months then try
        /// 2010, 2015, 2020 and so on.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksDecadeByFiveYears(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            // Math.Floor on a double rounds the start year down to the nearest multiple of five,
            // so the first candidate is never later than the start year.
            int timeLine = (int)Math.Floor(startDate.Year / 5d) * 5;
            DateTime tickTime = new DateTime(timeLine, 1, 1);
            while (!tickTime.IsWithinDateTimeRange(startDate, endDate) && tickTime <= startDate)
                tickTime = tickTime.AddMonths(60);
            while (tickTime.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(tickTime));
                tickTime = tickTime.AddMonths(60);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields the first day of each calendar quarter inside the span. It starts at January 1
        /// and steps three months, which keeps every candidate on day 1 of January, April, July or
        /// October.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksYear(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime tickTime = new DateTime(startDate.Year, 1, 1);
            while (!tickTime.IsWithinDateTimeRange(startDate, endDate) && tickTime <= startDate)
                tickTime = tickTime.AddMonths(3);
            while (tickTime.IsWithinDateTimeRange(startDate, endDate))
            {
                // With three-month steps from January every candidate already passes this month
                // test. The test matters only if the step or starting month changes.
                if (tickTime.Month == 1 || tickTime.Month == 4 || tickTime.Month == 7 || tickTime.Month == 10)
                    returnTicks.Add(new TimelineTickInfo(tickTime));
                tickTime = tickTime.AddMonths(3);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields the 1st and the 15th of every month from the start month through the month that
        /// MonthDifference counts up to, keeping only those the range helper accepts.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksMonth(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();

            int monthDiff = startDate.MonthDifference(endDate);
            // The bound is inclusive, so a span inside a single month still produces one iteration
            // when MonthDifference returns 0.
            for (int i = 0; i <= monthDiff; i++)
            {
                // Each month is derived from the start month plus i rather than by chaining from
                // the previous result, so an offset cannot build up over the iterations.
                DateTime firstDayOfMonth = startDate.FirstDayOfMonth().AddMonths(i);
                DateTime fifteenthDayOfMonth = startDate.FifteenthOfMonth().AddMonths(i);

                // The two candidates are tested separately, which lets a span that begins on the
                // 10th keep the 15th and drop the 1st. Within each month the 1st is added before
                // the 15th, so the list stays ascending.
                if (firstDayOfMonth.IsWithinDateTimeRange(startDate, endDate)) returnTicks.Add(new TimelineTickInfo(firstDayOfMonth));
                if (fifteenthDayOfMonth.IsWithinDateTimeRange(startDate, endDate)) returnTicks.Add(new TimelineTickInfo(fifteenthDayOfMonth));
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields week-start days, as defined by startDayOfWeek, from the first week-start the
        /// FirstDayOfWeek helper gives for the first day of the start month.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.FirstDayOfMonth().FirstDayOfWeek(startDayOfWeek);

            // Skips whole weeks until a candidate is accepted by the range helper or passes
            // startDate.
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(7);

            // Unlike most generators, this loop also continues while the candidate is at or before
            // startDate, so such candidates are added even when the range helper rejects them.
            while (xTick.IsWithinDateTimeRange(startDate, endDate) || xTick <= startDate)
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                // After each seven-day step the candidate is passed through FirstDayOfWeek again
                // to realign it with the chosen start day.
                xTick = xTick.AddDays(7).FirstDayOfWeek(startDayOfWeek);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields midnight, 06:00, 12:00 and 18:00 inside the span. It starts at midnight of the
        /// start day and steps six hours.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksDay(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddHours(6);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                // DateTime.AddHours is plain tick arithmetic, so six-hour steps from midnight
                // always land on one of these four hours and this filter passes every candidate.
                if (xTick.Hour == 0 || xTick.Hour == 6 || xTick.Hour == 12 || xTick.Hour == 18)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddHours(6);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields every whole hour inside the span. It begins one hour before the start hour, so
        /// for a start of 14:20 the first candidate is 13:00, followed by 14:00 and 15:00.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            // When the start hour is 0, Hour - 1 is -1 and AddHours(-1) moves the candidate to
            // 23:00 of the previous day. That is still before startDate and gets skipped.
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddHours(1);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddHours(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields five-minute marks inside the span despite the quarter-hour name. It starts one
        /// hour before the start hour, so for a start of 09:12 the candidates go 08:00, 08:05 and
        /// so on, and 09:15 is the first one after the start.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksQuarterHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(5);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddMinutes(5);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields every whole minute inside the span. It starts one hour and one minute before the
        /// start's hour and minute, so a start of 10:30:20 begins at 09:29:00, and 10:31:00 is the
        /// first candidate after the start.
        /// </summary>
        internal static List<TimelineTickInfo> GetMajorTicksMinute(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            // Adding Minute - 1 drops the start's seconds and milliseconds, because the
            // calculation rebuilds the time from Date. Every candidate is therefore a whole
            // minute.
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1).AddMinutes(startDate.Minute - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(1);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddMinutes(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields the first day of each month that does not begin a quarter. These fill the gaps
        /// between the quarter ticks from GetMajorTicksYear.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksYear(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime tickTime = new DateTime(startDate.Year, 1, 1);
            while (!tickTime.IsWithinDateTimeRange(startDate, endDate) && tickTime <= startDate)
                tickTime = tickTime.AddMonths(1);
            while (tickTime.IsWithinDateTimeRange(startDate, endDate))
            {
                // Months 1, 4, 7 and 10 are skipped because the major generator already places
                // ticks there. For a start of 2021-02-15 the list is March 1, May 1, June 1, and
                // so on.
                if (tickTime.Month != 1 && tickTime.Month != 4 && tickTime.Month != 7 && tickTime.Month != 10)
                    returnTicks.Add(new TimelineTickInfo(tickTime, false));
                tickTime = tickTime.AddMonths(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps seven days from the first of the start month. In the first month the candidates
        /// are days 1, 8, 15, 22 and 29, and the filter removes 1 and 15 because the month major
        /// ticks sit there.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksMonth(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.FirstDayOfMonth();

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(7);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Day != 1 && xTick.Day != 15)
                    returnTicks.Add(new TimelineTickInfo(xTick, false));
                // Steps carry across month ends rather than resetting. After January 29, for
                // example, the next candidate is February 5, so later months get days that need
                // not line up with the 1st and the 15th.
                xTick = xTick.AddDays(7);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields every midnight inside the span except days that fall on startDayOfWeek, since the
        /// week major ticks occupy those days.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(1);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.DayOfWeek != startDayOfWeek)
                    returnTicks.Add(new TimelineTickInfo(xTick, false));
                xTick = xTick.AddDays(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps three hours from midnight. The filter removes the hours the day major ticks use,
        /// so only 03:00, 09:00, 15:00 and 21:00 remain.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksDay(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddHours(3);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Hour != 0 && xTick.Hour != 6 && xTick.Hour != 12 && xTick.Hour != 18)
                    returnTicks.Add(new TimelineTickInfo(xTick, false));
                xTick = xTick.AddHours(3);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 15 minutes from the whole hour one hour before the start hour. It keeps :15, :30
        /// and :45 and drops :00, which the hour major ticks cover.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1);

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(15);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Minute != 0)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddMinutes(15);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps one minute from the same whole-minute anchor as the minute generators and keeps
        /// minutes that are not multiples of five. The five-minute marks belong to
        /// GetMajorTicksQuarterHour.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksQuarterHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1).AddMinutes(startDate.Minute - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(1);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Minute % 5 != 0)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddMinutes(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 15 seconds from the whole minute one hour and one minute before the start. It
        /// keeps :15, :30 and :45 seconds, since second :00 is where the minute major ticks sit.
        /// </summary>
        internal static List<TimelineTickInfo> GetMinorTicksMinute(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1).AddMinutes(startDate.Minute - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddSeconds(15);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Second != 0)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddSeconds(15);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields January 1 of each year inside the span. It walks month by month and keeps only
        /// January, and these are the year boundaries drawn as separator ticks through the label
        /// row.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksYear(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime tickTime = new DateTime(startDate.Year, 1, 1);
            while (!tickTime.IsWithinDateTimeRange(startDate, endDate) && tickTime <= startDate)
                tickTime = tickTime.AddMonths(1);
            while (tickTime.IsWithinDateTimeRange(startDate, endDate))
            {
                if (tickTime.Month == 1)
                    returnTicks.Add(new TimelineTickInfo(tickTime));
                tickTime = tickTime.AddMonths(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields July 1 of each year inside the span. The year render centres each "yyyy" label on
        /// this mid-year point, so the label appears midway between two separators.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksYear(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime tickTime = new DateTime(startDate.Year, 1, 1);
            while (!tickTime.IsWithinDateTimeRange(startDate, endDate) && tickTime <= startDate)
                tickTime = tickTime.AddMonths(1);
            while (tickTime.IsWithinDateTimeRange(startDate, endDate))
            {
                if (tickTime.Month == 7)
                    returnTicks.Add(new TimelineTickInfo(tickTime));
                tickTime = tickTime.AddMonths(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields the 1st of each month inside the span. These are the month boundaries drawn as
        /// separators on the month scale.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksMonth(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();

            var monthDiff = startDate.MonthDifference(endDate);
            for (int i = 0; i <= monthDiff; i++)
            {
                DateTime firstDayOfMonth = startDate.FirstDayOfMonth().AddMonths(i);

                if (firstDayOfMonth.IsWithinDateTimeRange(startDate, endDate)) returnTicks.Add(new TimelineTickInfo(firstDayOfMonth));
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields the 15th of each month inside the span. The month render centres its "MMM yyyy"
        /// label on each of these dates.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksMonth(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();

            var monthDiff = startDate.MonthDifference(endDate);
            for (int i = 0; i <= monthDiff; i++)
            {
                DateTime fifteenthDayOfMonth = startDate.FifteenthOfMonth().AddMonths(i);

                if (fifteenthDayOfMonth.IsWithinDateTimeRange(startDate, endDate)) returnTicks.Add(new TimelineTickInfo(fifteenthDayOfMonth));
            }

            return returnTicks;
        }

        /// <summary>
        /// Produces the same sequence as GetMajorTicksWeek, so on the week scale each separator
        /// line lines up with a major tick.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.FirstDayOfMonth().FirstDayOfWeek(startDayOfWeek);

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(7);

            while (xTick.IsWithinDateTimeRange(startDate, endDate) || xTick <= startDate)
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddDays(7).FirstDayOfWeek(startDayOfWeek);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields every day from the week start that contains startDate. Like the week separator
        /// loop, it also admits candidates at or before startDate, and each day becomes the anchor
        /// for a "ddd" weekday label.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.FirstDayOfWeek(startDayOfWeek);

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(1);

            while (xTick.IsWithinDateTimeRange(startDate, endDate) || xTick <= startDate)
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddDays(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 12 hours from midnight and keeps only midnight, giving one separator per calendar
        /// day.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksDay(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddHours(12);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Hour == 0)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddHours(12);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 12 hours from midnight and keeps only noon. The day render centres each date label
        /// there, midway between that day's separators.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksDay(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddHours(12);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Hour == 12)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddHours(12);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields each midnight inside the span, so the hour scale draws a separator only where the
        /// date changes.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(1);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddDays(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 30 minutes from the whole hour before the start hour and keeps the :30 marks. The
        /// hour render therefore centres a date label at the half-hour point of every hour.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1);

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(30);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Minute == 30)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddMinutes(30);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields each midnight inside the span, matching the day boundaries used by the hour
        /// scale.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksQuarterHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date;

            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddDays(1);

            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddDays(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 7.5 minutes from the whole hour, so candidates fall at :00:00, :07:30, :15:00,
        /// :22:30 and so on. The filter keeps the four :MM:30 points, which are the midpoints of
        /// each quarter hour.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksQuarterHour(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(7.5);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Minute == 7 || xTick.Minute == 22 || xTick.Minute == 37 || xTick.Minute == 52)
                {
                    if (xTick.Second == 30)
                        returnTicks.Add(new TimelineTickInfo(xTick));
                }

                xTick = xTick.AddMinutes(7.5);
            }

            return returnTicks;
        }

        /// <summary>
        /// Yields every whole minute inside the span, so on the minute scale each separator line
        /// matches a major tick.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorTicksMinute(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1).AddMinutes(startDate.Minute - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddMinutes(1);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddMinutes(1);
            }

            return returnTicks;
        }

        /// <summary>
        /// Steps 30 seconds from the whole-minute anchor and keeps second :30. The minute render
        /// centres its "hh:mm on MMM d, yyyy" label in the middle of each minute.
        /// </summary>
        internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksMinute(DateTime startDate, DateTime endDate)
        {
            List<TimelineTickInfo> returnTicks = new List<TimelineTickInfo>();
            DateTime xTick = startDate.Date.AddHours(startDate.Hour - 1).AddMinutes(startDate.Minute - 1);
            while (!xTick.IsWithinDateTimeRange(startDate, endDate) && xTick <= startDate)
                xTick = xTick.AddSeconds(30);
            while (xTick.IsWithinDateTimeRange(startDate, endDate))
            {
                if (xTick.Second == 30)
                    returnTicks.Add(new TimelineTickInfo(xTick));
                xTick = xTick.AddSeconds(30);
            }

            return returnTicks;
        }

        #endregion Get Tick Items For A Specific Timeline Type

        /// <summary>
        /// The line runs from top down to the separator line, crossing only the label row, which
        /// splits the row into sections.
        /// </summary>
        private void DrawSeparatorTick(DrawingContext drawingContext, double xPos, double top)
        {
            //draw the line
            drawingContext.DrawLine(PenMajorTick, new Point(xPos, top), new Point(xPos, LabelSeparatorYOffset));
        }

        /// <summary>
        /// The line starts at the separator line, offset by top, and ends TickMajorLength below it.
        /// With top 0, a text height of 16 and the default 45, it runs from y 16 to y 61.
        /// </summary>
        private void DrawMajorTick(DrawingContext drawingContext, double xPos, double top, double bottom)
        {
            //draw the line
            drawingContext.DrawLine(PenMajorTick,
                       new Point(xPos, top + LabelSeparatorYOffset),
                       new Point(xPos, TickMajorLength + LabelSeparatorYOffset));
        }

        /// <summary>
        /// Same geometry as DrawMajorTick but ends at TickMinorLength. With the defaults, a text
        /// height of 16 gives a line from y 16 to y 38.5.
        /// </summary>
        private void DrawMinorTick(DrawingContext drawingContext, double xPos, double top, double bottom)
        {
            //draw the line
            drawingContext.DrawLine(PenMajorTick,
                        new Point(xPos, top + LabelSeparatorYOffset),
                        new Point(xPos, TickMinorLength + LabelSeparatorYOffset));
        }

        /// <summary>
        /// Places line1 at the top of the row and line2 one line2 height plus _labelYOffset lower,
        /// both starting _labelXOffset to the right of xPos. With a text height of 16 and top 0,
        /// line2 starts at y 19, just below a separator at y 16.
        /// </summary>
        private void DrawLabels(DrawingContext drawingContext, double xPos, double top, double bottom, FormattedText line1, FormattedText line2 = null)
        {
            //draw the 1st line
            drawingContext.DrawText(line1, new Point(xPos + _labelXOffset, top));

            if (line2 != null)
            {
                //draw the 2nd line
                drawingContext.DrawText(line2, new Point(xPos + _labelXOffset, top + line2.Height + _labelYOffset));
            }
        }

        /// <summary>
        /// Subtracts _labelXOffset so that the offset DrawLabels adds cancels out and the text
        /// starts exactly at xPos. Callers that centre labels rely on this after they subtract half
        /// the label width.
        /// </summary>
        private void DrawLabelsWithoutXOffset(DrawingContext drawingContext, double xPos, double top, double bottom, FormattedText line1, FormattedText line2 = null)
        {
            DrawLabels(drawingContext, xPos - _labelXOffset, top, bottom, line1, line2);
        }

        /// <summary>
        /// Formats with the invariant culture, so month and day names and the "tt" designator do
        /// not change with the user's locale. The text also takes the current font size, brush and
        /// this visual's DPI scale.
        /// </summary>
        private FormattedText GetFormattedText(DateTime dt, string format)
        {
            return new FormattedText(dt.ToString(format), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), TickLabelFontSize, TickBrushColor, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        #region Render Timeline ItemsControl Items

        /// <summary>
        /// Spans the full ActualWidth at LabelSeparatorYOffset, the boundary between the label row
        /// and the tick area.
        /// </summary>
        private void RenderTimelineTickBarLabelSeparator(DrawingContext drawingContext)
        {
            //Draw the separator line
            drawingContext.DrawLine(PenMajorTick, new Point(0d, LabelSeparatorYOffset), new Point(ActualWidth, LabelSeparatorYOffset));
        }

        /// <summary>
        /// Minute scale: separators at each minute, a centred date-and-time label at each half
        /// minute, major ticks with "hh:mm:ss tt" below the separator, and 15-second minor ticks.
        /// </summary>
        private void RenderTimelineTickBarForMinute(DrawingContext drawingContext)
        {
            // Only Top and Bottom of this rectangle are read, and Top is always 0, so every draw
            // call measures from the top edge of the control.
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksMinute(StartDateTime, EndDateTime);
            var minorTicks = GetMinorTicksMinute(StartDateTime, EndDateTime);
            var separatorTicks = GetSeparatorTicksMinute(StartDateTime, EndDateTime);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksMinute(StartDateTime, EndDateTime);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "hh:mm on MMM d, yyyy");
                // Subtracting half the label width centres the text on the tick. For a tick at x
                // 300 and a label 80 wide, xPos becomes 260 and the text spans 260 to 340.
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime) - line1.Width / 2d;

                DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "hh:mm:ss tt");
                // Passing the blank first line puts the time text in the second slot, below the
                // separator line rather than inside the label row.
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);
            }
        }

        /// <summary>
        /// Quarter-hour scale: day separators, a centred date at the middle of each quarter hour,
        /// five-minute major ticks labelled "hh:mm tt", and one-minute minor ticks.
        /// </summary>
        private void RenderTimelineTickBarForQuarterHour(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksQuarterHour(StartDateTime, EndDateTime);
            var minorTicks = GetMinorTicksQuarterHour(StartDateTime, EndDateTime);
            var separatorTicks = GetSeparatorTicksQuarterHour(StartDateTime, EndDateTime);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksQuarterHour(StartDateTime, EndDateTime);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "MMM d, yyyy");
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime) - line1.Width / 2d;

                DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "hh:mm tt");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);
            }
        }

        /// <summary>
        /// Hour scale: day separators, a centred date at each half hour, hourly major ticks
        /// labelled "hh:mm tt", and 15-minute minor ticks.
        /// </summary>
        private void RenderTimelineTickBarForHour(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksHour(StartDateTime, EndDateTime);
            var minorTicks = GetMinorTicksHour(StartDateTime, EndDateTime);
            var separatorTicks = GetSeparatorTicksHour(StartDateTime, EndDateTime);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksHour(StartDateTime, EndDateTime);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "MMM d, yyyy");
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime) - line1.Width / 2d;

                DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "hh:mm tt");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);
            }
        }

        /// <summary>
        /// Day scale: midnight separators, a centred date at each noon, six-hourly major ticks
        /// labelled "hh:mm tt", and three-hourly minor ticks.
        /// </summary>
        private void RenderTimelineTickBarForDay(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksDay(StartDateTime, EndDateTime);
            var minorTicks = GetMinorTicksDay(StartDateTime, EndDateTime);
            var separatorTicks = GetSeparatorTicksDay(StartDateTime, EndDateTime);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksDay(StartDateTime, EndDateTime);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "MMM d, yyyy");
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime) - line1.Width / 2d;

                DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "hh:mm tt");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);
            }
        }

        /// <summary>
        /// Week scale: week-start separators, weekday names on every day, week-start major ticks
        /// with the full date, and a day-of-month label under every other day's minor tick.
        /// </summary>
        private void RenderTimelineTickBarForWeek(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksWeek(StartDateTime, EndDateTime, StartDayOfWeek);
            var minorTicks = GetMinorTicksWeek(StartDateTime, EndDateTime, StartDayOfWeek);
            var separatorTicks = GetSeparatorTicksWeek(StartDateTime, EndDateTime, StartDayOfWeek);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksWeek(StartDateTime, EndDateTime, StartDayOfWeek);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "ddd");
                // This label is not centred. It starts _labelXOffset to the right of the day tick
                // and uses DrawLabels rather than DrawLabelsWithoutXOffset.
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime);

                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "MMM d, yyyy");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                // The week scale is the only one that labels minor ticks, using a two-digit day
                // number under each minor tick.
                FormattedText line2 = GetFormattedText(minorTick.TickDateTime, "dd");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
        }

        /// <summary>
        /// Month scale: month-start separators, a centred "MMM yyyy" at each 15th, major ticks on
        /// the 1st and 15th labelled with the day number, and weekly minor ticks.
        /// </summary>
        private void RenderTimelineTickBarForMonth(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksMonth(StartDateTime, EndDateTime);
            var minorTicks = GetMinorTicksMonth(StartDateTime, EndDateTime);
            var separatorTicks = GetSeparatorTicksMonth(StartDateTime, EndDateTime);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksMonth(StartDateTime, EndDateTime);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "MMM yyyy");
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime) - line1.Width / 2d;

                DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "dd");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);
            }
        }

        /// <summary>
        /// Year scale, which also serves FullExtent and unknown types: year separators, a centred
        /// year at each July 1, quarterly major ticks labelled with the month abbreviation, and
        /// monthly minor ticks.
        /// </summary>
        private void RenderTimelineTickBarForYear(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            var majorTicks = GetMajorTicksYear(StartDateTime, EndDateTime);
            var minorTicks = GetMinorTicksYear(StartDateTime, EndDateTime);
            var separatorTicks = GetSeparatorTicksYear(StartDateTime, EndDateTime);
            var separatorLabelPositionTicks = GetSeparatorLabelPositionTicksYear(StartDateTime, EndDateTime);

            foreach (var separatorTick in separatorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorTick.TickDateTime);

                DrawSeparatorTick(drawingContext, xPos, bounds.Top);
            }
            foreach (var separatorLabelPositionTick in separatorLabelPositionTicks)
            {
                FormattedText line1 = GetFormattedText(separatorLabelPositionTick.TickDateTime, "yyyy");
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, separatorLabelPositionTick.TickDateTime) - line1.Width / 2d;

                DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, bounds.Bottom, line1);
            }
            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                DrawMajorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                FormattedText line2 = GetFormattedText(majorTick.TickDateTime, "MMM");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
            foreach (var minorTick in minorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, minorTick.TickDateTime);

                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);
            }
        }

        /// <summary>
        /// Decade scale draws one list of ticks, each labelled with its year below the separator.
        /// It draws no separator ticks and no centred labels.
        /// </summary>
        private void RenderTimelineTickBarForDecade(DrawingContext drawingContext)
        {
            var bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            // A span of at least 365 * 25 = 9,125 days switches to five-year ticks. For example,
            // 2000 to 2030 is about 10,958 days and gets ticks every five years, while 2000 to
            // 2020 gets one per year.
            var majorTicks = ((EndDateTime - StartDateTime).TotalDays >= 365 * 25)
                                 ? GetMajorTicksDecadeByFiveYears(StartDateTime, EndDateTime)
                                 : GetMajorTicksDecadeByYears(StartDateTime, EndDateTime);

            foreach (var majorTick in majorTicks)
            {
                var xPos = CalculateTimelineTickXPosition(ActualWidth, StartDateTime, EndDateTime, majorTick.TickDateTime);

                // These ticks are drawn with the minor length, so on this scale TickMinorLength
                // controls their size.
                DrawMinorTick(drawingContext, xPos, bounds.Top, bounds.Bottom);

                var line2 = GetFormattedText(majorTick.TickDateTime, "yyyy");
                DrawLabels(drawingContext, xPos, bounds.Top, bounds.Bottom, _blankFormattedText, line2);
            }
        }

        #endregion Render Timeline ItemsControl Items
    }
}
