/*
 * Draws tick marks and text labels along a range, limited to a viewport window between
 * ViewportMinimum and ViewportMaximum inside Minimum..Maximum. The viewport properties reuse
 * ScalableSlider's inheritable attached properties, so a tick bar under a ScalableSlider picks up
 * its window. Height is computed by UpdateHeight from IsLabelVisible, LabelHeight and TickHeight,
 * on initialization and whenever one of them changes. OnRender builds the tick values, thins them,
 * then draws labels along the top and ticks upward from the bottom edge with a pen rebuilt
 * whenever Fill changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
  public class LabeledTickBar : TickBar
  {
    /// <summary>
    /// Taken once from the current culture at construction and used as the text direction of every
    /// label.
    /// </summary>
    private readonly FlowDirection _direction;

    public static readonly DependencyProperty ViewportMinimumProperty;

    public static readonly DependencyProperty ViewportMaximumProperty;

    public static readonly DependencyProperty TickCountProperty;

    public static readonly DependencyProperty TickHeightProperty;

    public static readonly DependencyProperty LabelHeightProperty;

    public static readonly DependencyProperty LabelTypefaceProperty;

    public static readonly DependencyProperty LabelFrequencyProperty;
    public static readonly DependencyProperty LabelConverterProperty;

    public static readonly DependencyProperty IsLabelVisibleProperty;

    private Pen _pen;

    public LabeledTickBar()
    {
      _direction = CultureInfo.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
    }

    static LabeledTickBar()
    {
      // -1 marks the count as unset; OnRender then derives the count from range / TickFrequency.
      TickCountProperty = DependencyProperty.Register(
       "TickCount", typeof(long), typeof(LabeledTickBar), new FrameworkPropertyMetadata(-1L, FrameworkPropertyMetadataOptions.AffectsRender));

      // NaN adds nothing to Height, and because NaN > 0 is false, no tick lines are drawn until it
      // is set.
      TickHeightProperty = DependencyProperty.Register(
        "TickHeight", typeof(double), typeof(LabeledTickBar), new FrameworkPropertyMetadata(Double.NaN, FrameworkPropertyMetadataOptions.AffectsRender, OnTickSizeChanged));

      // Used both as the label font size and as the height of the label band.
      LabelHeightProperty = DependencyProperty.Register(
       "LabelHeight", typeof(double), typeof(LabeledTickBar), new FrameworkPropertyMetadata(11d, FrameworkPropertyMetadataOptions.AffectsRender, OnLabelHeightChanged));

      LabelTypefaceProperty = DependencyProperty.Register(
       "LabelTypeface", typeof(Typeface), typeof(LabeledTickBar), new FrameworkPropertyMetadata(new Typeface("SegoeUI"), FrameworkPropertyMetadataOptions.AffectsRender));

      LabelFrequencyProperty = DependencyProperty.Register(
       "LabelFrequency", typeof(double), typeof(LabeledTickBar), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

      LabelConverterProperty = DependencyProperty.Register(
       "LabelConverter", typeof(IValueConverter), typeof(LabeledTickBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

      IsLabelVisibleProperty = DependencyProperty.Register(
       "IsLabelVisible", typeof(bool), typeof(LabeledTickBar), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, OnIsLabelVisibleChanged));

      // Inherits lets an ancestor such as a ScalableSlider supply the viewport without a binding.
      const FrameworkPropertyMetadataOptions metaOptions = FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits;

      // NaN here means no viewport: OnRender then treats the whole range as visible.
      ViewportMinimumProperty = ScalableSlider.ViewportMinimumProperty.AddOwner(typeof(LabeledTickBar),
        new FrameworkPropertyMetadata(double.NaN, metaOptions));

      ViewportMaximumProperty = ScalableSlider.ViewportMaximumProperty.AddOwner(typeof(LabeledTickBar), 
        new FrameworkPropertyMetadata(double.NaN, metaOptions));
    }

    public double ViewportMinimum
    {
      get { return (double)GetValue(ViewportMinimumProperty); }
      set { SetValue(ViewportMinimumProperty, value); }
    }

    public double ViewportMaximum
    {
      get { return (double)GetValue(ViewportMaximumProperty); }
      set { SetValue(ViewportMaximumProperty, value); }
    }

    public long TickCount
    {
      get { return (long)GetValue(TickCountProperty); }
      set { SetValue(TickCountProperty, value); }
    }

    public double TickHeight
    {
      get { return (double)GetValue(TickHeightProperty); }
      set { SetValue(TickHeightProperty, value); }
    }

    private static void OnTickSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if ((d is LabeledTickBar target) && e.NewValue is double height)
        target.UpdateHeight(target.IsLabelVisible, height);
    }

    public double LabelHeight
    {
      get { return (double)GetValue(LabelHeightProperty); }
      set { SetValue(LabelHeightProperty, value); }
    }

    /// <summary>
    /// Registered as the LabelHeight change callback, so a LabelHeight change updates Height
    /// straight away.
    /// </summary>
    private static void OnLabelHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is LabeledTickBar target && e.NewValue is double labelHeight)
      {
        // Negative heights throw; zero passes and leaves only the 1-unit gap in Height.
        if (labelHeight < 0)
          throw new ArgumentOutOfRangeException("LabelHeight", "LabelHeight must be greater than 0");
        target.UpdateHeight(target.IsLabelVisible, target.TickHeight);
      }
    }

    public Typeface LabelTypeface
    {
      get { return (Typeface)GetValue(LabelTypefaceProperty); }
      set { SetValue(LabelTypefaceProperty, value); }
    }

    public double LabelFrequency
    {
      get { return (double)GetValue(LabelFrequencyProperty); }
      set { SetValue(LabelFrequencyProperty, value); }
    }

    public IValueConverter LabelConverter
    {
      get { return (IValueConverter)GetValue(LabelConverterProperty); }
      set { SetValue(LabelConverterProperty, value); }
    }

    public bool IsLabelVisible
    {
      get { return (bool)GetValue(IsLabelVisibleProperty); }
      set { SetValue(IsLabelVisibleProperty, value); }
    }

    private static void OnIsLabelVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is LabeledTickBar target && e.NewValue is bool isLabelVisible)
        target.UpdateHeight(isLabelVisible, target.TickHeight);
    }

    /// <summary>
    /// Change callbacks do not run for default values, so Height is computed here once; with
    /// defaults (labels visible, LabelHeight 11, TickHeight NaN) it is 12.
    /// </summary>
    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);
      UpdateHeight(IsLabelVisible, TickHeight);
    }

    protected override void OnRender(DrawingContext dc)
    {
      // Explicit Ticks win; otherwise ticks step from Minimum rounded down to 0.001, e.g.
      // increment 0.33339 steps by 0.333; an increment that rounds to zero is used unrounded.
      List<double> GetTicks(double increment)
      {
        // Explicit Ticks are used unchanged and are only limited by the viewport checks below.
        if (Ticks?.Count() > 0) return Ticks.ToList();
        var ticks = new List<double>();
        var step = Math.Floor(increment * 1000) / 1000;
        if (step == 0) step = increment;
        for (var tick = Minimum; tick <= Maximum; tick += step)
          ticks.Add(tick);
        return ticks;
      }

      // Nothing is drawn unless the viewport is positive and no wider than the range; for Minimum
      // 0, Maximum 100 and viewport 20..40, viewportRange is 20 and rendering proceeds.
      var range = Maximum - Minimum;
      var viewportRange = ViewportMaximum - ViewportMinimum;
      if (double.IsNaN(viewportRange))
        viewportRange = range;
      if (!(0 < viewportRange && viewportRange <= range))
        return;
      // Half the reserved space is left on each side, and positions are spread over the remaining
      // width.
      var start = ReservedSpace / 2;
      var length = ActualWidth - ReservedSpace;
      // Number of intervals wanted across the viewport; with TickCount unset, range 100 and
      // TickFrequency 10 this is 10.
      var nTicks = TickCount > 0 ? TickCount : Math.Round(range / TickFrequency);
      // The step comes from the viewport but values span the whole range; viewport 20 and 10
      // intervals give step 2, about 51 values from 0 to 100.
      var ticks = GetTicks(viewportRange / nTicks);
      // Keeps roughly nTicks + 1 ticks per viewport width: 51 / (11 * 5) rounds to 1, so every
      // value is drawn; a denser list of explicit Ticks gives a larger stride.
      var tCount = Math.Max(1, (int)Math.Round(ticks.Count() / ((nTicks + 1) * (range / viewportRange))));
      var labelTick = tCount * LabelFrequency;
      for (var i = 0; i < ticks.Count(); i += tCount)
      {
        double tick = ticks.ElementAt(i);
        if (tick < ViewportMinimum) continue;
        // Generated ticks ascend, so the first value past ViewportMaximum ends the loop.
        if (tick > ViewportMaximum) break;
        // Labels every LabelFrequency-th drawn tick by index; with stride 1 and LabelFrequency 5,
        // indices 0, 5, 10 get labels.
        bool isLabeled = (i % labelTick) == 0;
        // Maps against the full range, not the viewport; with Minimum 0, Maximum 100, start 5 and
        // length 200, tick 30 lands at 65.
        double pixel = start + ((tick - Minimum) / (range)) * length;
        if (TickHeight > 0)
        {
          // Unlabeled ticks are three quarters as tall, drawn up from the bottom edge.
          var height = TickHeight * (isLabeled ? 1 : 0.75);
          dc.DrawLine(_pen, new Point(pixel, Height), new Point(pixel, Height - height));
        }
        if (isLabeled)
        {
          var label = tick.ToString();
          // The converter's result is used only when it is a string; otherwise the plain ToString
          // text stays.
          var converted = LabelConverter?.Convert(tick, typeof(string), null, CultureInfo.CurrentCulture) as string;
          if (converted != null)
            label = converted;
          var text = new FormattedText(label, CultureInfo.CurrentCulture, _direction,
            LabelTypeface, LabelHeight, Fill, 1);
          // Centers the label horizontally on the tick, at the top of the control.
          dc.DrawText(text, new Point(pixel - text.Width / 2, 0));
        }
      }
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      // Ticks are drawn with this 1-wide pen, rebuilt only when Fill changes.
      if (e.Property == FillProperty)
        _pen = new Pen(Fill, 1);
    }

    private void UpdateHeight(bool isLabeled, double tHeight)
    {
      // Label band (LabelHeight + 1) when labels show, plus TickHeight unless NaN; LabelHeight 11
      // and TickHeight 6 give 18, or 6 with labels hidden.
      Height = (isLabeled ? LabelHeight + 1 : 0) + (double.IsNaN(tHeight) ? 0 : tHeight);
    }
  }
}
