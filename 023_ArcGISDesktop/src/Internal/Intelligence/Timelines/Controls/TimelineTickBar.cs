using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Intelligence.Helpers;
using Typeface = System.Windows.Media.Typeface;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  internal class TimelineTickBar : TimelineTickBarBase
  {

    public TimelineTickBar() : base()
    {
    }

    # region Dependency Properties
    private static FrameworkPropertyMetadata startDateTimeMetadata = new(DateTime.MinValue, FrameworkPropertyMetadataOptions.AffectsRender);
    public static readonly DependencyProperty StartDateTimeProperty = DependencyProperty.Register(
      "StartDateTime",
      typeof(DateTime),
      typeof(TimelineTickBar),
      startDateTimeMetadata);
    public DateTime StartDateTime
    {
      get { return (DateTime)GetValue(StartDateTimeProperty); }
      set
      {
        SetValue(StartDateTimeProperty, value);
      }
    }

    private static FrameworkPropertyMetadata endDateTimeMetadata = new(DateTime.MaxValue, FrameworkPropertyMetadataOptions.AffectsRender);
    public static readonly DependencyProperty EndDateTimeProperty = DependencyProperty.Register(
      "EndDateTime",
      typeof(DateTime),
      typeof(TimelineTickBar),
      endDateTimeMetadata);

    public DateTime EndDateTime
    {
      get { return (DateTime)GetValue(EndDateTimeProperty); }
      set
      {
        SetValue(EndDateTimeProperty, value);
      }
    }

    private static FrameworkPropertyMetadata startDayOfWeekMetadata = new(DayOfWeek.Sunday, FrameworkPropertyMetadataOptions.AffectsRender);
    public static readonly DependencyProperty StartDayOfWeekProperty = DependencyProperty.Register(
      "StartOfWeek",
      typeof(DayOfWeek),
      typeof(TimelineTickBar),
      startDayOfWeekMetadata);

    public DayOfWeek StartDayOfWeek
    {
      get { return (DayOfWeek)GetValue(StartDayOfWeekProperty); }
      set
      {
        SetValue(StartDayOfWeekProperty, value);
      }
    }

    private Pen PenMajorTick
    {
      get;
      set;
    }
    private Typeface BlankFormattedTextTypeface { get; } = new(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

    private string _formatDateCustomPattern = string.Empty;

    private FormattedText _templateFormattedText;

    private FormattedText _blankFormattedText;

    private int outOfRangeCount;

    private DpiScale PreviousDpi { get; set; }

    #endregion

    #region Render Methods
    protected override void OnRender(DrawingContext drawingContext)
    {
      base.OnRender(drawingContext);

      // MinValue and MaxValue are the property defaults, so nothing is drawn until both ends of
      // the range have been set.
      if (StartDateTime == DateTime.MinValue ||
        EndDateTime == DateTime.MaxValue)
        return;

      // The pen is built on the first render that gets past the range check and is reused after
      // that. Later changes to TickBrushColor or TickBrushThickness do not reach it.
      PenMajorTick ??= new Pen(TickBrushColor, TickBrushThickness);

      var dpi = VisualTreeHelper.GetDpi(this);
      // The cached label text depends on PixelsPerDip. It is rebuilt on the first render and
      // whenever the control moves to a screen with a different DPI. Both the stored DPI and the
      // blank text are checked, so a missing cache also forces a rebuild.
      if (!Equals(PreviousDpi.PixelsPerDip, dpi.PixelsPerDip) || _blankFormattedText is null || !Equals(_blankFormattedText.PixelsPerDip, dpi.PixelsPerDip))
      {
        // GetFormattedText reads PreviousDpi, so this must be set before the template text below
        // is built.
        PreviousDpi = dpi;

        _blankFormattedText = new FormattedText(
          string.Empty,
          CultureInfo.InvariantCulture,
          FlowDirection.LeftToRight,
          BlankFormattedTextTypeface,
          TickLabelFontSize,
          TickBrushColor,
          dpi.PixelsPerDip);

        // The template formats the current time with the full date-time pattern. Its height is
        // used as the label band height for separators and tick offsets, so the band follows the
        // culture's font metrics rather than any single label.
        _templateFormattedText = GetFormattedText(DateTime.Now, CultureInfo.CurrentUICulture.DateTimeFormat.FullDateTimePattern);

        // This must run after the template is built, because it reads the template's height.
        UpdateTickLengthWithYOffset();
      }

      // Each scale draws its own set of separator, label, major and minor ticks. The range decides
      // which scale is used.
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
        // Any scale not listed, including FullExtent, falls back to the year layout.
        default:
        case TimelineScaleType.FullExtent:
        case TimelineScaleType.Year:
          RenderTimelineTickBarForYear(drawingContext);
          break;
        case TimelineScaleType.Decade:
          RenderTimelineTickBarForDecade(drawingContext);
          break;
      }

      // The horizontal separator under the label band is drawn last, so it sits on top of the tick
      // lines.
      RenderTimelineTickBarLabelSeparator(drawingContext);
    }

    /// <summary>
    /// This reads the template text, so it is only valid after a render has passed the range check.
    /// </summary>
    public double LabelSeparatorYOffset => _templateFormattedText.Height;

    /// <summary>
    /// These cached lengths go stale if TickMajorLength or TickMinorLength change without a DPI
    /// change, since this only runs inside the DPI branch.
    /// </summary>
    private void UpdateTickLengthWithYOffset()
    {
      _tickMajorLengthWithYOffset = TickMajorLength + _templateFormattedText.Height;
      _tickMinorLengthWithYOffset = TickMinorLength + _templateFormattedText.Height;
    }

    private double _tickMajorLengthWithYOffset = default;

    private double _tickMinorLengthWithYOffset = default;

    private void DrawSeparatorTick(DrawingContext drawingContext, double xPos, double top)
    {
      // A separator tick runs from the top of the control down to the label band line, so it
      // crosses the band.
      drawingContext.DrawLine(this.PenMajorTick, 
        new Point(xPos, top), new Point(xPos, LabelSeparatorYOffset));
    }

    private void DrawMajorTick(DrawingContext drawingContext, double xPos, double top)
    {
      // Major and minor ticks start below the label band, and their lengths are measured from that
      // band. Example: with a band height of 16 and a TickMajorLength of 8, the tick ends at y =
      // 24.
      drawingContext.DrawLine(this.PenMajorTick,
        new Point(xPos, top + LabelSeparatorYOffset), new Point(xPos, _tickMajorLengthWithYOffset));
    }

    private void DrawMinorTick(DrawingContext drawingContext, double xPos, double top)
    {
      drawingContext.DrawLine(this.PenMajorTick,
        new Point(xPos, top + LabelSeparatorYOffset), new Point(xPos, _tickMinorLengthWithYOffset));
    }

    private const double _labelXOffset = 3;
    private const double _labelYOffset = 3;

    private void DrawLabels(DrawingContext drawingContext, double xPos, double top, FormattedText line1, FormattedText line2 = null)
    {
      // Labels sit 3 units right of their tick so the text does not overlap the tick line.
      Point pt1 = new Point(xPos + _labelXOffset, top);
      DrawLabelWithFlowDirection(drawingContext, line1, pt1);

      if (line2 != null)
      {
        // The second line goes below the first by the second line's own height plus 3. The callers
        // pass a blank first line, so this pushes the value below the label band.
        Point pt2 = new Point(xPos + _labelXOffset, top + line2.Height + _labelYOffset);
        DrawLabelWithFlowDirection(drawingContext, line2, pt2);
      }
    }

    private void DrawLabelWithFlowDirection(DrawingContext drawingContext,
      FormattedText ft, Point origin)
    {
      // Under RightToLeft, WPF mirrors the whole control, which would flip the glyphs. The text is
      // flipped back around its origin and then shifted left by its width, so it reads normally
      // and covers the same span the mirrored layout expects.
      var isRTL = FlowDirection is FlowDirection.RightToLeft;

      if (isRTL)
      {
        drawingContext.PushTransform(new ScaleTransform(-1, 1, origin.X, origin.Y));
        drawingContext.PushTransform(new TranslateTransform(ft.Width * -1, 0));
      }

      drawingContext.DrawText(ft, origin);

      if (isRTL)
      {
        // The two pops match the two pushes above. They must stay paired, or later drawing
        // inherits the mirror transform.
        drawingContext.Pop();
        drawingContext.Pop();
      }
    }

    private void DrawLabelsWithoutXOffset(DrawingContext drawingContext, double xPos, double top, FormattedText line1, FormattedText line2 = null)
    {
      // This subtracts the 3 that DrawLabels adds, so a label that was already centred on a tick
      // stays exactly centred.
      DrawLabels(drawingContext, xPos - _labelXOffset, top, line1, line2);
    }

    private FormattedText GetFormattedText(DateTime dt, string format)
    {
      //In .Net Framework 'Arabic (Libya)' and 'Arabic (Spain)' cultures will throw an ArgumentOutOfRangeException for
      //dates in the year 1601. This was an known issue that only effected .Net Framework.
      //If we use an invariant culture for the current year lookups at app load it will change the dates in the
      //timeline nav panel to be English, which would be unsettling for users. Our workaround for this
      //is to only change it for the current session if there is an exception here. This does mean the
      //first date that causes an exception will display in English, but on future renders the culture is
      //automatically switched to Invariant so that it will not error on subsequent dates. The next
      //manual zoom in/out (or nav panel date change) resets the culture back to current. This is not an
      //issue with .Net Framework and can be further enhanced if we move to .Net
      var currentCulture = CultureInfo.CurrentCulture;
      // After any formatting failure, every later label from this control uses the invariant
      // culture. The counter is only incremented in the code shown here.
      if (this.outOfRangeCount > 0)
      {
        currentCulture = CultureInfo.InvariantCulture;
      }

      string formattedDateTimeString;
      try
      {
        // This uses CurrentCulture, while the template uses CurrentUICulture's full pattern. The
        // two can differ.
        formattedDateTimeString = dt.ToString(format, currentCulture);
      }
      catch (ArgumentOutOfRangeException)
      {
        this.outOfRangeCount++;
        // The date that failed is still shown, formatted with the invariant culture, so no label
        // is lost.
        formattedDateTimeString = dt.ToString(format, CultureInfo.InvariantCulture);
      }

      // The string is already formatted, so the culture and flow direction passed here only affect
      // shaping. Right-to-left handling is done by DrawLabelWithFlowDirection instead.
      return new FormattedText(formattedDateTimeString,
          CultureInfo.InvariantCulture,
          FlowDirection.LeftToRight,
          BlankFormattedTextTypeface,
          TickLabelFontSize,
          TickBrushColor,
          PreviousDpi.PixelsPerDip);
    }

    private void RenderTimelineTickBarLabelSeparator(DrawingContext drawingContext)
    {
      drawingContext.DrawLine(this.PenMajorTick,
          new Point(0, LabelSeparatorYOffset), new Point(ActualWidth, LabelSeparatorYOffset));
    }

    private void RenderTimelineTickBarForMinute(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The start is moved back by one minor step so ticks just left of the visible edge are still
      // produced. They are positioned against the unbuffered StartDateTime, which gives them a
      // negative x.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromSeconds(15));
      var dtList = GetMajorTicksMinute(adjustedStartTime, this.EndDateTime);
      var dtListMinor = GetMinorTicksMinute(adjustedStartTime, this.EndDateTime);
      var dtListSep = GetSeparatorTicksMinute(adjustedStartTime, this.EndDateTime);
      var dtListSepLabel = GetSeparatorLabelPositionTicksMinute(adjustedStartTime, this.EndDateTime);

      for (int i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        // Positions always use the unbuffered StartDateTime and EndDateTime, so the buffer only
        // adds ticks and never shifts them.
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      // Separator labels are centred on their tick by taking half the text width off the x
      // position.
      for (int i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];
        var dateText = GetFormattedText(
          tickInfo.TickDateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern + " on " + this.FormatDateCustomPattern);
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime) - dateText.Width / 2;
        DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, dateText, null);
      }

      // Major ticks are drawn after separators and labels, so the tick lines paint over any label
      // that overlaps them.
      for (int i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMajorTick(drawingContext, xPos, bounds.Top);

        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
        // The blank first line puts the time in the second row, below the band that holds the date
        // labels.
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }

      for (int i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);
      }
    }

    /// <summary>
    /// This looks only at the first character of MonthDayPattern. Example: "d MMMM" counts as day
    /// first, and "MMMM d" does not.
    /// </summary>
    internal static bool IsDayFirstPattern
    {
      get
      {
        var monthDayPattern = CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
        return monthDayPattern.StartsWith('d');
      }
    }

    /// <summary>
    /// The pattern is worked out once and cached, so a culture change after the first use is not
    /// picked up.
    /// </summary>
    private string FormatDateCustomPattern
    {
      get
      {
        if (string.IsNullOrWhiteSpace(_formatDateCustomPattern))
        {
          var patternFromSystem = CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
          // Example: "MMMM d" becomes "MMM d, yyyy" and "d MMMM" becomes "d MMM yyyy". The comma
          // is only added when the month comes first.
          var ptn = patternFromSystem.Replace("MMMM", "MMM") + (IsDayFirstPattern ? "" : ",") + " yyyy";
          // When the month-day pattern has no full month name, the culture's long date pattern is
          // used instead.
          _formatDateCustomPattern = (patternFromSystem.Contains("MMMM")) ? ptn : CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
        }

        return _formatDateCustomPattern;
      }
    }

    private void RenderTimelineTickBarForQuarterHour(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The buffer is one minute, which is the minor step at this scale.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromMinutes(1));
      var dtList = GetMajorTicksQuarterHour(adjustedStartTime, this.EndDateTime);
      var dtListMinor = GetMinorTicksQuarterHour(adjustedStartTime, this.EndDateTime);
      var dtListSep = GetSeparatorTicksQuarterHour(adjustedStartTime, this.EndDateTime);
      var dtListSepLabel = GetSeparatorLabelPositionTicksQuarterHour(adjustedStartTime, this.EndDateTime);

      for (var i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      for (var i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];
        var dateText = GetFormattedText(
          tickInfo.TickDateTime, this.FormatDateCustomPattern);
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime) - dateText.Width / 2;
        DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, dateText, null);
      }

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMajorTick(drawingContext, xPos, bounds.Top);

        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }

      for (var i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);
      }
    }

    private void RenderTimelineTickBarForHour(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The buffer is fifteen minutes, which is the minor step at this scale.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromMinutes(15));
      var dtList = GetMajorTicksHour(adjustedStartTime, this.EndDateTime);
      var dtListMinor = GetMinorTicksHour(adjustedStartTime, this.EndDateTime);
      var dtListSep = GetSeparatorTicksHour(adjustedStartTime, this.EndDateTime);
      var dtListSepLabel = GetSeparatorLabelPositionTicksHour(adjustedStartTime, this.EndDateTime);

      for (var i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      for (var i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];
        var dateText = GetFormattedText(
          tickInfo.TickDateTime, this.FormatDateCustomPattern);
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime) - dateText.Width / 2;
        DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, dateText, null);
      }

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMajorTick(drawingContext, xPos, bounds.Top);

        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }

      for (var i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);
      }
    }

    private void RenderTimelineTickBarForDay(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The buffer is three hours, which is the minor step at this scale.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromHours(3));
      var dtList = GetMajorTicksDay(adjustedStartTime, this.EndDateTime);
      var dtListMinor = GetMinorTicksDay(adjustedStartTime, this.EndDateTime);
      var dtListSep = GetSeparatorTicksDay(adjustedStartTime, this.EndDateTime);
      var dtListSepLabel = GetSeparatorLabelPositionTicksDay(adjustedStartTime, this.EndDateTime);

      for (var i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      for (var i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];
        var dateText = GetFormattedText(
          tickInfo.TickDateTime, this.FormatDateCustomPattern);
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime) - dateText.Width / 2;
        DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, dateText, null);
      }

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

        DrawMajorTick(drawingContext, xPos, bounds.Top);
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }

      for (var i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);
      }
    }

    private void RenderTimelineTickBarForWeek(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The buffer is one day, which is the minor step at this scale.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromDays(1));
      var dtList = GetMajorTicksWeek(adjustedStartTime, this.EndDateTime, this.StartDayOfWeek);
      var dtListMinor = GetMinorTicksWeek(adjustedStartTime, this.EndDateTime, this.StartDayOfWeek);
      var dtListSep = GetSeparatorTicksWeek(adjustedStartTime, this.EndDateTime, this.StartDayOfWeek);
      var dtListSepLabel = GetSeparatorLabelPositionTicksWeek(adjustedStartTime, this.EndDateTime, this.StartDayOfWeek);

      for (var i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      // Weekday names are drawn at the tick with the usual 3-unit offset. Unlike the other scales,
      // they are not centred.
      for (var i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];

        var dateText = GetFormattedText(
          tickInfo.TickDateTime, "ddd");
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawLabels(drawingContext, xPos, bounds.Top, dateText, null);
      }

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMajorTick(drawingContext, xPos, bounds.Top);

        // At week scale the major ticks carry the full date, and the minor ticks carry the day
        // number.
        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, this.FormatDateCustomPattern);
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }

      for (var i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);

        var elementText0 = GetFormattedText(
          tickInfo.TickDateTime, "ddd");
        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, "dd");
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }
    }

    private void RenderTimelineTickBarForMonth(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The buffer is seven days, which is the minor step at this scale.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromDays(7)); // Buffer by days in week
      var dtList = GetMajorTicksMonth(adjustedStartTime, this.EndDateTime);
      var dtListMinor = GetMinorTicksMonth(adjustedStartTime, this.EndDateTime);
      var dtListSep = GetSeparatorTicksMonth(adjustedStartTime, this.EndDateTime);
      var dtListSepLabel = GetSeparatorLabelPositionTicksMonth(adjustedStartTime, this.EndDateTime);

      for (var i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      for (var i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];
        var dateText = GetFormattedText(
          tickInfo.TickDateTime, "MMM yyyy");
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime) - dateText.Width / 2;
        DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, dateText, null);
      }

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMajorTick(drawingContext, xPos, bounds.Top);

        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, "dd");
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }

      for (var i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);
      }
    }

    private void RenderTimelineTickBarForYear(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // The buffer is thirty days, roughly one month, which is the minor step at this scale.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromDays(30)); // Buffer by days in month
      var dtList = GetMajorTicksYear(adjustedStartTime, this.EndDateTime);
      var dtListMinor = GetMinorTicksYear(adjustedStartTime, this.EndDateTime);
      var dtListSep = GetSeparatorTicksYear(adjustedStartTime, this.EndDateTime);
      var dtListSepLabel = GetSeparatorLabelPositionTicksYear(adjustedStartTime, this.EndDateTime);

      for (var i = 0; i < dtListSep.Count; i++)
      {
        var tickInfo = dtListSep[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);
        DrawSeparatorTick(drawingContext, xPos, bounds.Top);
      }

      for (var i = 0; i < dtListSepLabel.Count; i++)
      {
        var tickInfo = dtListSepLabel[i];

        var dateText = GetFormattedText(
          tickInfo.TickDateTime, "yyyy");
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime) - dateText.Width / 2;
        DrawLabelsWithoutXOffset(drawingContext, xPos, bounds.Top, dateText, null);
      }

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMajorTick(drawingContext, xPos, bounds.Top);

        var elementText = GetFormattedText(
          tickInfo.TickDateTime, "MMM");
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText);
      }

      for (var i = 0; i < dtListMinor.Count; i++)
      {
        var tickInfo = dtListMinor[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        DrawMinorTick(drawingContext, xPos, bounds.Top);
      }
    }

    private void RenderTimelineTickBarForDecade(DrawingContext drawingContext)
    {
      var bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
      // There are two buffers because the tick step depends on the range: one year or five years.
      var adjustedStartTime = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromDays(365)); // Buffer by days in year
      var adjustedStartTime5yr = this.BufferStartDateTime(this.StartDateTime, TimeSpan.FromDays(5 * 365)); // Buffer by days in years
      var tsTotal = new TimeSpan(this.EndDateTime.Ticks - this.StartDateTime.Ticks);
      // 9125 days is 25 × 365. A range of about 25 years or more switches to five-year ticks.
      var dtList = (tsTotal.TotalDays >= 9125)
        ? GetMajorTicksDecadeByFiveYears(adjustedStartTime5yr, this.EndDateTime)
        : GetMajorTicksDecadeByYears(adjustedStartTime, this.EndDateTime);

      for (var i = 0; i < dtList.Count; i++)
      {
        var tickInfo = dtList[i];
        var xPos = CalculateTimelineTickXPosition(
          this.ActualWidth, this.StartDateTime, this.EndDateTime, tickInfo.TickDateTime);

        // Decade scale draws only short ticks with year labels. It has no separators and no minor
        // ticks.
        DrawMinorTick(drawingContext, xPos, bounds.Top);

        var elementText1 = GetFormattedText(
          tickInfo.TickDateTime, "yyyy");
        DrawLabels(drawingContext, xPos, bounds.Top, _blankFormattedText, elementText1);
      }
    }

    /// <summary>
    /// This maps a time linearly onto the width. Example: with start 0, end 100 ticks, the value 25
    /// and a width of 400, the result is x = 100. Times before the start give a negative x, and
    /// times after the end give more than the width. If start equals end, the division is by zero.
    /// </summary>
    private static double CalculateTimelineTickXPosition(
      double currentViewWidth, DateTime startDate, DateTime endDate, DateTime dateTimeToPosition)
    {
      return ((double)(dateTimeToPosition.Ticks - startDate.Ticks) / (double)(endDate.Ticks - startDate.Ticks)) * currentViewWidth;
    }

    /// <summary>
    /// Subtract an amount off of a start date time to get a value that is outside the 
    /// visible range for Timelines
    /// </summary>
    private DateTime BufferStartDateTime(DateTime startDateTime, TimeSpan timeSpanToBufferBy)
    {
      // A buffer that would reach tick zero or below clamps the result to MinValue instead of
      // letting the subtraction throw.
      var ticksToSubtract = startDateTime.Ticks - timeSpanToBufferBy.Ticks;

      if (ticksToSubtract <= 0) return DateTime.MinValue;

      var startDayBuffered = startDateTime - timeSpanToBufferBy;
      return startDayBuffered;
    }

    #endregion

    #region Top Level Helpers - Solely used by Tick Bar

    /// <summary>
    /// Returns list of TimelineTickInfo for decade scale 
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksDecadeByYears(DateTime startDate, DateTime endDate)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();
      DateTime major;
      major = new DateTime(startDate.Year, 1, 1);

      // Each Get method first walks forward to the first step inside the range, then collects
      // steps until one falls past the end. Any step at or after the start also ends the walk,
      // even if it is outside the range.
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
        major = major.AddMonths(12);

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingMajorTicks.Add(new TimelineTickInfo(major, true));
        try
        {
          // AddMonths throws past MaxValue. The catch ends the list at the last year that could be
          // represented.
          major = major.AddMonths(12);
        }
        catch { break; }
      }
      return existingMajorTicks;
    }

    /// <summary>
    /// Returns list of TimelineTickInfo for decade scale 
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksDecadeByFiveYears(DateTime startDate, DateTime endDate)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();
      DateTime major;

      // The start year is rounded down to a multiple of five, so labels fall on years such as 2020
      // and 2025. Example: 2023 becomes 2020. Years 1 to 4 round to 0, which is not a valid
      // DateTime year, so they are raised to 1.
      int startYear = (int)(Math.Floor(startDate.Year / 5.0) * 5.0);
      if (startYear <= 0)
      {
        startYear = 1;
      }

      major = new DateTime(Math.Max(startYear, 1), 1, 1);

      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
        major = major.AddMonths(12 * 5);

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingMajorTicks.Add(new TimelineTickInfo(major, true));
        try
        {
          major = major.AddMonths(12 * 5);
        }
        catch { break; }
      }
      return existingMajorTicks;
    }

    internal static List<TimelineTickInfo> GetMajorTicksYear(DateTime startDate, DateTime endDate)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();
      DateTime major;
      major = new DateTime(startDate.Year, 1, 1);

      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
        major = major.AddMonths(3);

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // The walk steps in three-month increments from January, so every value is a quarter
        // month. The check keeps the list limited to January, April, July and October.
        if (major.Month == 1 || major.Month == 4 || major.Month == 7 || major.Month == 10)
          existingMajorTicks.Add(new TimelineTickInfo(major, true));
        try
        {
          major = major.AddMonths(3);
        }
        catch { break; }
      }
      return existingMajorTicks;
    }

    /// <summary>
    /// Returns list of TimelineTickInfo for the first day of each month and the 15th to label the end
    /// of the month
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksMonth(DateTime startDate, DateTime endDate)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();

      // First and 15th of each month
      int monthsInRange = ExtensionsForDateTime.MonthDifference(startDate, endDate);

      // The loop is inclusive, so the month holding endDate is covered. Both the 1st and the 15th
      // are filtered against the range separately.
      for (int i = 0; i <= monthsInRange; i++)
      {
        DateTime firstOfMonth = ExtensionsForDateTime.FirstDayOfMonth(startDate).AddMonths(i);
        DateTime fifteenthOfMonth = ExtensionsForDateTime.FifteenthOfMonth(startDate).AddMonths(i);

        if (firstOfMonth.IsWithinDateTimeRange(startDate, endDate))
          existingMajorTicks.Add(new TimelineTickInfo(firstOfMonth, true));

        if (fifteenthOfMonth.IsWithinDateTimeRange(startDate, endDate))
          existingMajorTicks.Add(new TimelineTickInfo(fifteenthOfMonth, true));
      }

      return existingMajorTicks;
    }

    /// <summary>
    /// Returns list of day ticks TimelineTickInfo starting on the start day of the week and progressing by 7 days between
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();

      DateTime major;
      // Week ticks are aligned from the first of the start month, so the ticks stay on the same
      // weekday however far the view scrolls within that month.
      major = ExtensionsForDateTime.FirstDayOfWeek(ExtensionsForDateTime.FirstDayOfMonth(startDate), startDayOfWeek);

      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(7).Ticks)
        {
          break;
        }

        major = major.AddDays(7);
      }

      // This loop also keeps going while the tick is at or before the start. Ticks that fall
      // before the start are therefore added and drawn at a negative x.
      while (major.IsWithinDateTimeRange(startDate, endDate) || major <= startDate)
      {
        existingMajorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(7).Ticks)
        {
          break;
        }

        // Each step snaps back to the week start day after adding seven days, so the ticks stay
        // aligned even if the start tick was not on that day.
        major = ExtensionsForDateTime.FirstDayOfWeek(major.AddDays(7), startDayOfWeek);
      }

      return existingMajorTicks;
    }

    internal static List<TimelineTickInfo> GetMajorTicksDay(DateTime startDate, DateTime endDate)
    {
      var existingMajorTicks = new List<TimelineTickInfo>();

      var major = startDate.Date;

      //Move forward to next Major that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(6).Ticks)
        {
          break;
        }

        major = major.AddHours(6);
      }

      // The walk starts at midnight and steps six hours, so the hour check keeps 0, 6, 12 and 18.
      // These are the majors that the minor list leaves out.
      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Generate ticks every six hours between start and end
        if (major.Hour == 0 || major.Hour == 6 || major.Hour == 12 || major.Hour == 18)
          existingMajorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(6).Ticks)
        {
          break;
        }

        major = major.AddHours(6);
      }

      return existingMajorTicks;
    }

    /// <summary>
    /// Returns list of Hour ticks between startdate/enddates 
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksHour(DateTime startDate, DateTime endDate)
    {
      var existingMajorTicks = new List<TimelineTickInfo>();

      var major = (startDate).SubtractHourWithErrorHandling();
     
      //Move forward to next Major that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(1).Ticks)
        {
          break;
        }

        major = major.AddHours(1);
      }

      // One major tick is added per hour from the first in-range value. The minute offset comes
      // from the start value, not from the top of the hour.
      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingMajorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(1).Ticks)
        {
          break;
        }

        major = major.AddHours(1);
      }

      return existingMajorTicks;
    }

    /// <summary>
    /// Create a list of TimelineTickInfo for Quarter-Hour increments
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksQuarterHour(DateTime startDate, DateTime endDate)
    {
      var existingMajorTicks = new List<TimelineTickInfo>();

      var major = (startDate).SubtractHourWithErrorHandling();
      
      //Move forward to next Major that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(5).Ticks)
        {
          break;
        }

        major = major.AddMinutes(5);
      }

      // The majors are five minutes apart, which matches the `% 5` filter the minor list uses to
      // avoid overlap.
      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingMajorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(5).Ticks)
        {
          break;
        }

        major = major.AddMinutes(5);
      }

      return existingMajorTicks;
    }

    /// <summary>
    /// Returns a list of TimelineTickInfos in a majorkind of way for minutes
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMajorTicksMinute(DateTime startDate, DateTime endDate)
    {
      var existingMajorTicks = new List<TimelineTickInfo>();

      var major = (startDate)
        .SubtractHourWithErrorHandling()
        .SubtractMinuteWithErrorHandling();

      //Move forward to next Major that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(1).Ticks)
        {
          break;
        }

        major = major.AddMinutes(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingMajorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(1).Ticks)
        {
          break;
        }

        major = major.AddMinutes(1);
      }

      return existingMajorTicks;
    }

    internal static List<TimelineTickInfo> GetMinorTicksYear(DateTime startDate, DateTime endDate)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();
      var major = new DateTime(startDate.Year, 1, 1);

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        try
        {
          // AddMonths throws past MaxValue. The catch ends the walk instead of failing the render.
          major = major.AddMonths(1);
        }
        catch
        {
          break;
        }
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Quarter months are left out here because GetMajorTicksYear already draws them.
        if (major.Month != 1 && major.Month != 4 && major.Month != 7 && major.Month != 10)
          existingMinorTicks.Add(new TimelineTickInfo(major, false));
        try
        {
          major = major.AddMonths(1);
        }
        catch
        {
          break;
        }
      }

      return existingMinorTicks;
    }

    /// <summary>
    /// Returns list of daticks TimelineTickInfo using first day of month beginning and incrementing by 7 days
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMinorTicksMonth(DateTime startDate, DateTime endDate)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();
      var major = ExtensionsForDateTime.FirstDayOfMonth(startDate);

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(7).Ticks)
        {
          break;
        }

        // The walk steps seven days from the first of the start month without resetting each
        // month. Only in that first month do the values land exactly on the 1st or the 15th.
        major = major.AddDays(7);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // This leaves out the days the major list already covers.
        if (major.Day != 1 && major.Day != 15)
          existingMinorTicks.Add(new TimelineTickInfo(major, false));
        
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(7).Ticks)
        {
          break;
        }

        major = major.AddDays(7);
      }

      return existingMinorTicks;
    }

    /// <summary>
    /// Returns daticks TimelineTickInfo based off of day not a week
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMinorTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();

      var major = startDate.Date;

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // The week start day is left out because the major list draws it.
        if (major.DayOfWeek != startDayOfWeek)
          existingMinorTicks.Add(new TimelineTickInfo(major, false));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      return existingMinorTicks;
    }

    internal static List<TimelineTickInfo> GetMinorTicksDay(DateTime startDate, DateTime endDate)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();

      var major = startDate.Date;

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(3).Ticks)
        {
          break;
        }

        major = major.AddHours(3);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Generate ticks every three hours between start and end, skip the six-hour ticks
        if (major.Hour != 0 && major.Hour != 6 && major.Hour != 12 && major.Hour != 18)
          existingMinorTicks.Add(new TimelineTickInfo(major, false));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(3).Ticks)
        {
          break;
        }

        major = major.AddHours(3);
      }

      return existingMinorTicks;
    }
    

    /// <summary>
    /// Returns list of hour ticks TimelineTickInfo using minute to get a more minor tick
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMinorTicksHour(DateTime startDate, DateTime endDate)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();

      var major = (startDate).SubtractHourWithErrorHandling();
      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(15).Ticks)
        {
          break;
        }

        major = major.AddMinutes(15);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        //We want minor ticks to be when Major ones are not hit
        if (major.Minute != 0)
          existingMinorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(15).Ticks)
        {
          break;
        }

        major = major.AddMinutes(15);
      }

      return existingMinorTicks;
    }

    /// <summary>
    /// Return a list of TimelineTickInfos in a quarterhour kind of way
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMinorTicksQuarterHour(DateTime startDate, DateTime endDate)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();

      var major = (startDate)
        .SubtractHourWithErrorHandling()
        .SubtractMinuteWithErrorHandling();

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(1).Ticks)
        {
          break;
        }

        major = major.AddMinutes(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        //We want minor ticks to be when Major ones are not hit
        if (major.Minute % 5 != 0)
          existingMinorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(1).Ticks)
        {
          break;
        }

        major = major.AddMinutes(1);
      }

      return existingMinorTicks;
    }

    /// <summary>
    /// Return a list of TimelineTickInfos for the minute in a 'minorlike' fashion
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetMinorTicksMinute(DateTime startDate, DateTime endDate)
    {
      var existingMinorTicks = new List<TimelineTickInfo>();
      var major = (startDate)
        .SubtractHourWithErrorHandling()
        .SubtractMinuteWithErrorHandling();
      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromSeconds(15).Ticks)
        {
          break;
        }

        major = major.AddSeconds(15);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        //We want minor ticks to be when Major ones are not hit
        if (major.Second != 0) 
          existingMinorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromSeconds(15).Ticks)
        {
          break;
        }

        major = major.AddSeconds(15);
      }

      return existingMinorTicks;
    }

    // Separator is for bordering the months/days/ etc of lower bound ticks
    internal static List<TimelineTickInfo> GetSeparatorTicksYear(DateTime startDate, DateTime endDate)
    {
      var existingSeparators = new List<TimelineTickInfo>();
      var major = new DateTime(startDate.Year, 1, 1);

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        try
        {
          major = major.AddMonths(1);
        }
        catch
        {
          break;
        }
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // January is the only separator kept, so the year boundaries get the long tick.
        if (major.Month == 1)
          existingSeparators.Add(new TimelineTickInfo(major, true));
        try
        {
          major = major.AddMonths(1);
        }
        catch
        {
          break;
        }
      }

      return existingSeparators;
    }

    // Separator is for bordering the months/days/ etc of lower bound ticks
    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksYear(DateTime startDate, DateTime endDate)
    {
      var existingSeparators = new List<TimelineTickInfo>();
      var major = new DateTime(startDate.Year, 1, 1);

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        try
        {
          major = major.AddMonths(1);
        }
        catch
        {
          break;
        }
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // July places the year label near the middle of its year, between the January separators.
        if (major.Month == 7)
          existingSeparators.Add(new TimelineTickInfo(major, true));
        try
        {
          major = major.AddMonths(1);
        }
        catch
        {
          break;
        }
      }

      return existingSeparators;
    }

    /// <summary>
    /// Returns list of day ticks TimelineTickInfo of start of each month 
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorTicksMonth(DateTime startDate, DateTime endDate)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();

      int monthsInRange = ExtensionsForDateTime.MonthDifference(startDate, endDate);

      for (int i = 0; i <= monthsInRange; i++)
      {
        DateTime firstOfMonth = ExtensionsForDateTime.FirstDayOfMonth(startDate).AddMonths(i);

        if (firstOfMonth.IsWithinDateTimeRange(startDate, endDate))
          existingMajorTicks.Add(new TimelineTickInfo(firstOfMonth, true));
      }

      return existingMajorTicks;
    }

    /// <summary>
    ///  Returns list of day ticks TimelineTickInfo for the 15th of each month 
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksMonth(DateTime startDate, DateTime endDate)
    {
      List<TimelineTickInfo> existingMajorTicks = new List<TimelineTickInfo>();

      int monthsInRange = ExtensionsForDateTime.MonthDifference(startDate, endDate);

      for (int i = 0; i <= monthsInRange; i++)
      {
        // The 15th is used so the month label lands near the middle of its month, between the
        // separators on the 1st.
        DateTime fifteenthOfMonth = ExtensionsForDateTime.FifteenthOfMonth(startDate).AddMonths(i);

        if (fifteenthOfMonth.IsWithinDateTimeRange(startDate, endDate))
          existingMajorTicks.Add(new TimelineTickInfo(fifteenthOfMonth, true));
      }

      return existingMajorTicks;
    }

    /// <summary>
    /// Return list of weekly TimelineTickInfo starting on the start day of the week
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorTicksWeek(DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      DateTime major = ExtensionsForDateTime.FirstDayOfWeek(ExtensionsForDateTime.FirstDayOfMonth(startDate), startDayOfWeek);

      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(7).Ticks)
        {
          break;
        }

        major = major.AddDays(7);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate) || major <= startDate)
      {
        existingSeparatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(7).Ticks)
        {
          break;
        }

        major = ExtensionsForDateTime.FirstDayOfWeek(major.AddDays(7), startDayOfWeek);
      }

      return existingSeparatorTicks;
    }

    /// <summary>
    /// Return list of daily TimelineTickInfo used as the position of the day labels
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksWeek(
      DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      // Label positions step one day at a time, so every day gets a weekday name.
      var major = ExtensionsForDateTime.FirstDayOfWeek(startDate, startDayOfWeek);

      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate) || major <= startDate)
      {
        existingSeparatorTicks.Add(new TimelineTickInfo(major, true));
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }
      return existingSeparatorTicks;
    }

    /// <summary>
    /// Return a list of day ticks at midnight, where one day changes to the next
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorTicksDay(DateTime startDate, DateTime endDate)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      var major = startDate.Date;

      //Move forward to next separator that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(12).Ticks)
        {
          break;
        }

        major = major.AddHours(12);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // The walk steps twelve hours from midnight. Only the midnight values become day
        // separators.
        if (major.Hour == 0)
          existingSeparatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(12).Ticks)
        {
          break;
        }

        major = major.AddHours(12);
      }

      return existingSeparatorTicks;
    }

    /// <summary>
    /// Return a list of day ticks using noon (12:00:00.000) instead of midnight
    /// Use this method to calculate where to the day label should be drawn
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksDay(DateTime startDate, DateTime endDate)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      var major = startDate.Date;

      //Move forward to next separator that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(12).Ticks)
        {
          break;
        }

        major = major.AddHours(12);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Noon is kept so the date label is centred between two midnight separators.
        if (major.Hour == 12)
          existingSeparatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromHours(12).Ticks)
        {
          break;
        }

        major = major.AddHours(12);
      }

      return existingSeparatorTicks;
    }

    /// <summary>
    /// Create a list of hour ticks per day
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorTicksHour(DateTime startDate, DateTime endDate)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      // At hour scale, separators fall only at midnight. One separator is added per day.
      DateTime major = startDate.Date;

      //Move forward to next Separator that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingSeparatorTicks.Add(new TimelineTickInfo(major, true));
        
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      return existingSeparatorTicks;
    }

    /// <summary>
    /// Return a list of hour ticks per day but use half hour as the date you care about
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksHour(DateTime startDate, DateTime endDate)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      var major = (startDate).SubtractHourWithErrorHandling();
      //Move forward to next Separator that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(30).Ticks)
        {
          break;
        }

        major = major.AddMinutes(30);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // The half-hour position centres each hour's label between whole-hour ticks, provided the
        // walk lands on whole and half hours.
        if (major.Minute == 30)
          existingSeparatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(30).Ticks)
        {
          break;
        }

        major = major.AddMinutes(30);
      }

      return existingSeparatorTicks;
    }

    /// <summary>
    /// Return a list of TimelineTickInfo for a quarter-hour scale
    /// NOTE: This uses days not hours as a separation because of its relative 'frequency'
    /// </summary>
    /// <param name="startDate">StartDate-Inclusive</param>
    /// <param name="endDate">EndDate-Inclusive</param>
    internal static List<TimelineTickInfo> GetSeparatorTicksQuarterHour(DateTime startDate, DateTime endDate)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      // At quarter-hour scale, separators mark day boundaries, so the date label changes at
      // midnight.
      DateTime major = startDate.Date;

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        existingSeparatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromDays(1).Ticks)
        {
          break;
        }

        major = major.AddDays(1);
      }

      return existingSeparatorTicks;
    }
    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksQuarterHour(DateTime startDate, DateTime endDate)
    {
      var existingSeparatorTicks = new List<TimelineTickInfo>();

      DateTime major = (startDate).SubtractHourWithErrorHandling();

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(7.5).Ticks)
        {
          break;
        }

        // The step is 7.5 minutes, which is half a quarter hour. The kept values at 7:30, 22:30,
        // 37:30 and 52:30 past the hour sit between quarter-hour marks.
        major = major.AddMinutes(7.5);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Both the minute and the second must match, because the walk also passes whole-minute
        // values such as 15:00.
        if ((major.Minute == 7 || major.Minute == 22 || major.Minute == 37 || major.Minute == 52) && major.Second == 30)
          existingSeparatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(7.5).Ticks)
        {
          break;
        }

        major = major.AddMinutes(7.5);
      }

      return existingSeparatorTicks;
    }

    internal static List<TimelineTickInfo> GetSeparatorTicksMinute(DateTime startDate, DateTime endDate)
    {
      var separatorTicks = new List<TimelineTickInfo>();

      DateTime
        major = (startDate)
          .SubtractHourWithErrorHandling()
          .SubtractMinuteWithErrorHandling();

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(1).Ticks)
        {
          break;
        }

        major = major.AddMinutes(1);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Every minute gets a separator at minute scale.
        separatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromMinutes(1).Ticks)
        {
          break;
        }

        major = major.AddMinutes(1);
      }

      return separatorTicks;
    }

    internal static List<TimelineTickInfo> GetSeparatorLabelPositionTicksMinute(DateTime startDate, DateTime endDate)
    {
      var separatorTicks = new List<TimelineTickInfo>();

      var major = (startDate)
        .SubtractHourWithErrorHandling()
        .SubtractMinuteWithErrorHandling();

      //Move forward to next Minor that is valid
      while (!major.IsWithinDateTimeRange(startDate, endDate) && major <= startDate)
      {
        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromSeconds(30).Ticks)
        {
          break;
        }

        major = major.AddSeconds(30);
      }

      while (major.IsWithinDateTimeRange(startDate, endDate))
      {
        // Second 30 places the label halfway between the one-minute separators.
        if (major.Second == 30)
          separatorTicks.Add(new TimelineTickInfo(major, true));

        //HACK - Stop it from overflowing and crashing app
        if (DateTime.MaxValue.Ticks < major.Ticks + TimeSpan.FromSeconds(30).Ticks)
        {
          break;
        }

        major = major.AddSeconds(30);
      }

      return separatorTicks;
    }

    #endregion
  }
}
