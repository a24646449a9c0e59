/*
 * Lets the user pick a sub-range from RangeMinimum to RangeMaximum inside the slider's Minimum to
 * Maximum. The sub-range is drawn as a decrease repeat button, a range thumb and an increase
 * repeat button, whose widths (or heights when vertical) add up to the movable length.
 * CalculateSizes turns the values into those pixel sizes. Drags, Left/Right keys and repeat-button
 * clicks resize two neighbouring parts through MoveThumb, and CalculateRangeSelected then turns
 * the new sizes back into values. IsInternalUpdate is raised during that reverse step so the
 * property callbacks do not lay the parts out again in the middle of a gesture.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions
{
  [TemplatePart(Name = "PART_MinThumb", Type = typeof(Thumb))]
  [TemplatePart(Name = "PART_MaxThumb", Type = typeof(Thumb))]
  [TemplatePart(Name = "PART_RangeThumb", Type = typeof(Thumb))]
  [TemplatePart(Name = "PART_DecreaseRepeatButton", Type = typeof(RepeatButton))]
  [TemplatePart(Name = "PART_IncreaseRepeatButton", Type = typeof(RepeatButton))]
  public class ScalableRangeSlider : ScalableSlider
  {
    private Thumb _minThumb;
    private Thumb _maxThumb;
    private Thumb _rangeThumb;
    private RepeatButton _decreaseRepeatButton;
    private RepeatButton _increaseRepeatButton;
    /// <summary>
    /// Pixels per TickFrequency step; Left/Right keys move a boundary by this amount.
    /// </summary>
    private double _moveDelta;
    /// <summary>
    /// Pixels moved per repeat-button click: one value unit, or TickFrequency units when snapping
    /// is on.
    /// </summary>
    private double _repeatDelta;
    /// <summary>
    /// Control length along the orientation minus 14, never below 1, so the divisions in the layout
    /// math never divide by zero.
    /// </summary>
    private double _movableSize;
    /// <summary>
    /// Value span Maximum - Minimum, stored by CalculateRanges and read by CalculateSizes and
    /// CalculateRangeSelected.
    /// </summary>
    private double _movableRange;
    private double _mouseStartPos;
    private Thumb _draggingThumb;

    static ScalableRangeSlider()
    {
      // Makes the control look up a default style keyed to this type instead of inheriting the
      // plain Slider look.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ScalableRangeSlider), new FrameworkPropertyMetadata(typeof(ScalableRangeSlider)));
    }

    public static readonly DependencyProperty IsRangeEnabledProperty = DependencyProperty.Register("IsRangeEnabled", typeof(bool), typeof(ScalableRangeSlider), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsRangeEnabledChanged)));

    public bool IsRangeEnabled
    {
      get { return (bool)GetValue(IsRangeEnabledProperty); }
      set { SetValue(IsRangeEnabledProperty, value); }
    }

    private static void OnIsRangeEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is ScalableRangeSlider slider)
      {
        if (e.NewValue is bool value)
        {
          if (value)
          {
            // The assignment stores the current IsMoveToPointEnabled in IsMoveToValueEnabled and
            // tests it, so click-to-move is turned off while the range is enabled only if it had
            // been on.
            if (slider.IsMoveToValueEnabled = slider.IsMoveToPointEnabled)
            {
              slider.IsMoveToPointEnabled = false;
            }
          }
          else if (slider.IsMoveToValueEnabled)
          {
            slider.IsMoveToPointEnabled = true;
          }
        }
      }
    }

    public static readonly DependencyProperty RangeMinimumProperty = DependencyProperty.Register("RangeMinimum", typeof(double), typeof(ScalableRangeSlider), new UIPropertyMetadata(0.0, new PropertyChangedCallback(OnRangeMinimumChanged)));

    public double RangeMinimum
    {
      get { return (double)GetValue(RangeMinimumProperty); }
      set { SetValue(RangeMinimumProperty, value); }
    }

    private static void OnRangeMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is ScalableRangeSlider slider)
      {
        // During CalculateRangeSelected the sizes already match the new value, so laying out again
        // here is skipped.
        if (!slider.IsInternalUpdate)
        {
          slider.CalculateSizes();
        }
      }
    }

    public static readonly DependencyProperty RangeMaximumProperty = DependencyProperty.Register("RangeMaximum", typeof(double), typeof(ScalableRangeSlider), new UIPropertyMetadata(1.0, new PropertyChangedCallback(OnRangeMaximumChanged)));

    public double RangeMaximum
    {
      get { return (double)GetValue(RangeMaximumProperty); }
      set { SetValue(RangeMaximumProperty, value); }
    }

    private static void OnRangeMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is ScalableRangeSlider slider)
      {
        if (!slider.IsInternalUpdate)
        {
          slider.CalculateSizes();
        }
      }
    }

    public static readonly DependencyProperty RangeIntervalProperty = DependencyProperty.Register("RangeInterval", typeof(double), typeof(ScalableRangeSlider), new UIPropertyMetadata(0.0, new PropertyChangedCallback(OnRangeIntervalChanged)));

    public double RangeInterval
    {
      get { return (double)GetValue(RangeIntervalProperty); }
      set { SetValue(RangeIntervalProperty, value); }
    }

    private static void OnRangeIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is ScalableRangeSlider slider)
      {
        if (!slider.IsInternalUpdate && e.NewValue is double value)
        {
          // The check runs only for outside changes; changes made while IsInternalUpdate is set
          // are not validated.
          if (value < 0.0)
          {
            throw new ArgumentOutOfRangeException("value:", "RangeInterval cannot be less than 0");
          }

          // The value is non-negative here, so RangeMaximum is kept at least RangeMinimum plus the
          // interval and Maximum widens to keep it inside. IsInternalUpdate stops the RangeMaximum callback from laying
          // out early, so layout runs once after both are updated.
          slider.IsInternalUpdate = true;
          slider.RangeMaximum = Math.Max(slider.RangeMaximum, slider.RangeMinimum + value);
          slider.Maximum = Math.Max(slider.Maximum, slider.RangeMaximum);
          slider.IsInternalUpdate = false;
          slider.CalculateRanges();
          slider.CalculateSizes();
        }
      }
    }

    /// <summary>
    /// Set while the control itself writes range values, so the RangeMinimum, RangeMaximum and
    /// RangeInterval callbacks skip their work.
    /// </summary>
    private bool IsInternalUpdate { get; set; }

    /// <summary>
    /// Holds the IsMoveToPointEnabled setting from before IsRangeEnabled was turned on, so it can
    /// be restored later.
    /// </summary>
    private bool IsMoveToValueEnabled { get; set; }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Missing template parts are replaced by new, detached instances, so the event wiring and
      // MoveThumb below never meet null after the template is applied.
      _minThumb = this.EnforceInstance<Thumb>("PART_MinThumb");
      _maxThumb = this.EnforceInstance<Thumb>("PART_MaxThumb");
      _rangeThumb = this.EnforceInstance<Thumb>("PART_RangeThumb");
      _decreaseRepeatButton = this.EnforceInstance<RepeatButton>("PART_DecreaseRepeatButton");
      _increaseRepeatButton = this.EnforceInstance<RepeatButton>("PART_IncreaseRepeatButton");
      InitializeEvents();
      // CalculateRanges must run first, because CalculateSizes reads the _movableRange it sets.
      CalculateRanges();
      CalculateSizes();
    }

    protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
    {
      base.OnMinimumChanged(oldMinimum, newMinimum);
      // A new bound changes both the value span and the pixels per unit, so both are recomputed.
      CalculateRanges();
      CalculateSizes();
    }

    protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
    {
      base.OnMaximumChanged(oldMaximum, newMaximum);
      CalculateRanges();
      CalculateSizes();
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      // The pixel layout depends on the rendered size, so every resize lays the parts out again.
      if (e.Property == ActualWidthProperty || e.Property == ActualHeightProperty)
      {
        CalculateSizes();
      }
    }

    private static void ChangeVisualState(Thumb thumb, bool toNormal = false)
    {
      if (thumb != null)
      {
        VisualStateManager.GoToState(thumb, toNormal ? "Normal" : "Pressed", true);
      }
    }

    private T EnforceInstance<T>(string partName) where T : FrameworkElement, new()
    {
      // Falls back to a new T when the part is missing or has another type.
      return GetTemplateChild(partName) is T sizeSource ? sizeSource : new T();
    }

    private double GetOrientedValue(double horizontal, double vertical)
    {
      return Orientation == Orientation.Horizontal
        ? horizontal
        : vertical;
    }

    private void CalculateRanges()
    {
      _movableRange = Maximum - Minimum;
      // Uses the _movableSize from the last layout, which is 0 before the first CalculateSizes, so
      // the value is provisional until CalculateSizes sets it again.
      _moveDelta = TickFrequency * _movableSize / _movableRange;
    }

    private void CalculateSizes()
    {
      if (Orientation == Orientation.Horizontal)
      {
        _movableSize = Math.Max(ActualWidth - 14.0, 1.0);

        // An empty value span (Maximum == Minimum) collapses both repeat buttons and lets the
        // range thumb fill the whole length.
        if (_movableRange == 0.0)
        {
          _repeatDelta = 0.0;
          if (_decreaseRepeatButton != null)
          {
            _decreaseRepeatButton.Width = 0.0;
          }
          if (_increaseRepeatButton != null)
          {
            _increaseRepeatButton.Width = 0.0;
          }
          if (_rangeThumb != null)
          {
            _rangeThumb.MinWidth = 0.0;
            _rangeThumb.Width = Math.Max(_movableSize, 0.0);
          }
        }
        else if (_decreaseRepeatButton != null && _increaseRepeatButton != null && _rangeThumb != null)
        {
          // Example: ActualWidth 214 gives _movableSize 200; with Minimum 0 and Maximum 100 this
          // is 2 pixels per unit, and TickFrequency 1 gives _moveDelta 2.
          _repeatDelta = _movableSize / _movableRange; ;
          _moveDelta = TickFrequency * _movableSize / _movableRange;
          // Continuing the example: RangeMinimum 20 and RangeMaximum 70 give a decrease width of
          // 40 and an increase width of 60, and the range thumb gets the remaining 100.
          // RangeInterval 10 gives MinWidth 20.
          _decreaseRepeatButton.Width = Math.Max(_movableSize * (RangeMinimum - Minimum) / _movableRange, 0.0);
          _increaseRepeatButton.Width = Math.Max(_movableSize * (Maximum - RangeMaximum) / _movableRange, 0.0);
          _rangeThumb.MinWidth = Math.Max(_movableSize * RangeInterval / (Maximum - Minimum), 0.0);
          _rangeThumb.Width = Math.Max(_movableSize - _decreaseRepeatButton.Width - _increaseRepeatButton.Width, 0.0);
        }
      }
      else if (Orientation == Orientation.Vertical)
      {
        _movableSize = Math.Max(ActualHeight - 14.0, 1.0);

        if (_movableRange == 0.0)
        {
          _repeatDelta = 0.0;
          if (_decreaseRepeatButton != null)
          {
            _decreaseRepeatButton.Height = 0.0;
          }
          if (_increaseRepeatButton != null)
          {
            _increaseRepeatButton.Height = 0.0;
          }
          if (_rangeThumb != null)
          {
            _rangeThumb.MinHeight = 0.0;
            _rangeThumb.Height = Math.Max(_movableSize, 0.0);
          }
        }
        else if (_decreaseRepeatButton != null && _increaseRepeatButton != null && _rangeThumb != null)
        {
          // Same layout as the horizontal branch, using heights.
          _repeatDelta = _movableSize / _movableRange; ;
          _moveDelta = TickFrequency * _movableSize / _movableRange;
          _decreaseRepeatButton.Height = Math.Max(_movableSize * (RangeMinimum - Minimum) / _movableRange, 0.0);
          _increaseRepeatButton.Height = Math.Max(_movableSize * (Maximum - RangeMaximum) / _movableRange, 0.0);
          _rangeThumb.MinHeight = Math.Max(_movableSize * RangeInterval / (Maximum - Minimum), 0.0);
          _rangeThumb.Height = Math.Max(_movableSize - _decreaseRepeatButton.Height - _increaseRepeatButton.Height, 0.0);
        }
      }

      if (IsSnapToTickEnabled)
      {
        // With snapping, each repeat click moves a whole tick instead of one value unit.
        _repeatDelta *= TickFrequency;
      }
    }

    private void CalculateRangeSelected(bool minimum, bool maximum)
    {
      // Keeps the RangeMinimum and RangeMaximum callbacks from recomputing sizes that are already
      // correct.
      IsInternalUpdate = true;

      if (minimum)
      {
        double size = GetOrientedValue(_decreaseRepeatButton.Width, _decreaseRepeatButton.Height);
        // Inverts the layout: a decrease width of 40 gives 0 + 100 * 40 / 200 = 20. A zero width
        // maps exactly to Minimum, and the result is never below Minimum.
        RangeMinimum = size == 0.0 ? Minimum : Math.Max(Minimum, Minimum + _movableRange * size / _movableSize);
      }

      if (maximum)
      {
        double size = GetOrientedValue(_increaseRepeatButton.Width, _increaseRepeatButton.Height);
        // Measured from the top end: an increase width of 60 gives 100 - 30 = 70, never above
        // Maximum.
        RangeMaximum = size == 0.0 ? Maximum : Math.Min(Maximum, Maximum - _movableRange * size / _movableSize);
      }

      IsInternalUpdate = false;
    }

    /// <summary>
    /// Moves the boundary between two neighbouring parts by delta pixels: one part grows by as much
    /// as the other shrinks, so their total stays the same.
    /// </summary>
    private void MoveThumb(FrameworkElement left, FrameworkElement right, double delta)
    {
      double GetPositiveChange(double size, double increment)
      {
        // The change is limited so the size cannot go below zero. For example, size 5 with
        // increment -8 gives 0 - 5 = -5, not -8.
        return Math.Max(size + increment, 0.0) - size;
      }

      double adjustment = 0.0;

      if (Orientation == Orientation.Horizontal)
      {
        // A negative delta shrinks the left part and a positive delta shrinks the right part. A
        // zero delta leaves both parts as they are.
        if (delta < 0.0)
        {
          adjustment = GetPositiveChange(left.Width, delta);
        }
        else if (delta > 0.0)
        {
          adjustment = -GetPositiveChange(right.Width, -delta);
        }

        // If the range thumb would fall below its minimum size, the whole move is dropped rather
        // than partly applied, which keeps the range at least RangeInterval wide.
        if ((left == _rangeThumb && left.Width + adjustment < left.MinWidth) || (right == _rangeThumb && right.Width - adjustment < right.MinWidth))
        {
          return;
        }

        left.Width += adjustment;
        right.Width -= adjustment;
      }
      else if (Orientation == Orientation.Vertical)
      {
        if (delta < 0.0)
        {
          adjustment = GetPositiveChange(left.Height, delta);
        }
        else if (delta > 0.0)
        {
          adjustment = -GetPositiveChange(right.Height, -delta);
        }

        if ((left == _rangeThumb && left.Height + adjustment < left.MinHeight) || (right == _rangeThumb && right.Height - adjustment < right.MinHeight))
        {
          return;
        }

        left.Height += adjustment;
        right.Height -= adjustment;
      }
    }

    private void InitializeEvents()
    {
      // These subscriptions need non-null parts, which EnforceInstance guarantees.
      _decreaseRepeatButton.Click += new RoutedEventHandler(DecreaseRepeatButton_Click);
      _decreaseRepeatButton.SizeChanged += new SizeChangedEventHandler(RepeatButton_SizeChanged);
      _increaseRepeatButton.Click += new RoutedEventHandler(IncreaseRepeatButton_Click);
      _increaseRepeatButton.SizeChanged += new SizeChangedEventHandler(RepeatButton_SizeChanged);
      _minThumb.DragStarted += new DragStartedEventHandler(Thumb_DragStarted);
      _minThumb.DragCompleted += new DragCompletedEventHandler(Thumb_DragCompleted);
      _minThumb.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonDown);
      _minThumb.PreviewKeyUp += new KeyEventHandler(MinThumb_PreviewKeyUp);
      _minThumb.PreviewKeyDown += new KeyEventHandler(MinThumb_PreviewKeyDown);
      _maxThumb.DragStarted += new DragStartedEventHandler(Thumb_DragStarted);
      _maxThumb.DragCompleted += new DragCompletedEventHandler(Thumb_DragCompleted);
      _maxThumb.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonDown);
      _maxThumb.PreviewKeyUp += new KeyEventHandler(MaxThumb_PreviewKeyUp);
      _maxThumb.PreviewKeyDown += new KeyEventHandler(MaxThumb_PreviewKeyDown);
      _rangeThumb.PreviewKeyUp += new KeyEventHandler(RangeThumb_PreviewKeyUp);
      _rangeThumb.PreviewKeyDown += new KeyEventHandler(RangeThumb_PreviewKeyDown);
      // ActualWidth can be stale or zero while the control is hidden, so the layout is computed
      // again when it is shown.
      IsVisibleChanged += (s, e) => { CalculateSizes(); };

      _maxThumb.DragDelta += MaxThumb_DragDelta;
      _minThumb.DragDelta += MinThumb_DragDelta;
      _rangeThumb.DragDelta += RangeThumb_DragDelta;
    }

    private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
    {
      _draggingThumb = sender as Thumb;
    }

    private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
    {
      if (sender is Thumb && AutoToolTipPlacement != AutoToolTipPlacement.None)
      {
        _draggingThumb = null;
      }
    }

    private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      _draggingThumb = sender as Thumb;
    }

    private void MinThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
      // The vertical change is negated, so an upward drag gives a positive delta, just as a
      // rightward drag does.
      MoveThumb(_decreaseRepeatButton, _rangeThumb, GetOrientedValue(e.HorizontalChange, -e.VerticalChange));
      CalculateRangeSelected(true, false);
    }

    private void MinThumb_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      // Parts are looked up again rather than read from the fields; if one is missing,
      // ChangeVisualState does nothing.
      ChangeVisualState(GetTemplateChild("PART_MinThumb") as Thumb, true);
    }

    private void MinThumb_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Only Left and Right are handled; Handled stops the base slider from also acting on these
      // keys. The thumb shows Pressed until the key is released.
      if (e.Key == Key.Left || e.Key == Key.Right)
      {
        var delta = _moveDelta * (e.Key == Key.Left ? -1 : 1);
        MoveThumb(_decreaseRepeatButton, _rangeThumb, delta);
        CalculateRangeSelected(true, false);
        ChangeVisualState(GetTemplateChild("PART_MinThumb") as Thumb);
        e.Handled = true;
      }
    }

    private void MaxThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
      MoveThumb(_rangeThumb, _increaseRepeatButton, GetOrientedValue(e.HorizontalChange, -e.VerticalChange));
      CalculateRangeSelected(false, true);
    }

    private void MaxThumb_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      ChangeVisualState(GetTemplateChild("PART_MaxThumb") as Thumb, true);
    }

    private void MaxThumb_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Left || e.Key == Key.Right)
      {
        var delta = _moveDelta * (e.Key == Key.Left ? -1 : 1);
        MoveThumb(_rangeThumb, _increaseRepeatButton, delta);
        CalculateRangeSelected(false, true);
        ChangeVisualState(GetTemplateChild("PART_MaxThumb") as Thumb);
        e.Handled = true;
      }
    }

    private void RangeThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
      // Moving the boundary between the two repeat buttons shifts the whole range while its width
      // stays the same, so both ends are read back.
      MoveThumb(_decreaseRepeatButton, _increaseRepeatButton, GetOrientedValue(e.HorizontalChange, -e.VerticalChange));
      CalculateRangeSelected(true, true);
    }

    private void RangeThumb_DragStarted(object sender, DragStartedEventArgs e)
    {
      var pos = Mouse.GetPosition(sender as Thumb);
      _mouseStartPos = GetOrientedValue(pos.X, pos.Y);
    }

    private void RangeThumb_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      ChangeVisualState(GetTemplateChild("PART_RangeThumb") as Thumb, true);
    }

    private void RangeThumb_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Left || e.Key == Key.Right)
      {
        var delta = _moveDelta * (e.Key == Key.Left ? -1 : 1);
        MoveThumb(_decreaseRepeatButton, _increaseRepeatButton, delta);
        CalculateRangeSelected(true, true);
        ChangeVisualState(GetTemplateChild("PART_RangeThumb") as Thumb);
        e.Handled = true;
      }
    }

    private void RepeatButton_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // A repeat button changing size outside MoveThumb triggers a full layout again, based on the
      // current values.
      CalculateSizes();
    }

    private void DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
    {
      // Shrinks the decrease button and widens the range thumb, so RangeMinimum moves down by one
      // click step.
      MoveThumb(_decreaseRepeatButton, _rangeThumb, -_repeatDelta);
      CalculateRangeSelected(true, true);
    }

    private void IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
    {
      // Widens the range thumb and shrinks the increase button, so RangeMaximum moves up by one
      // click step.
      MoveThumb(_rangeThumb, _increaseRepeatButton, _repeatDelta);
      CalculateRangeSelected(true, true);
    }

    private void RangeSlider_MouseMove(object sender, MouseEventArgs e)
    {
      if (_minThumb.IsDragging)
      {
        double GetDragOffset(Thumb dragging, double adjustment = 0.0)
        {
          var position = e.GetPosition(dragging);
          return GetOrientedValue(position.X, position.Y) - adjustment;
        }

        var value = GetDragOffset(_minThumb);
        if (Math.Abs(value) >= _moveDelta / 2.0)
        {
          var delta = _moveDelta * (value < 0.0 ? -1 : 1);
          MoveThumb(_decreaseRepeatButton, _rangeThumb, delta);
          CalculateRangeSelected(true, true);
        }
      }
      else if (_maxThumb.IsDragging)
      {
        double GetDragOffset(Thumb dragging, double adjustment = 0.0)
        {
          var position = e.GetPosition(dragging);
          return GetOrientedValue(position.X, position.Y) - adjustment;
        }

        var value = GetDragOffset(_maxThumb);
        if (Math.Abs(value) >= _moveDelta / 2.0)
        {
          var delta = _moveDelta * (value < 0.0 ? -1 : 1);
          MoveThumb(_rangeThumb, _increaseRepeatButton, delta);
          CalculateRangeSelected(true, true);
        }
      }
      else if (_rangeThumb.IsDragging)
      {
        double GetDragOffset(Thumb dragging, double adjustment = 0.0)
        {
          var position = e.GetPosition(dragging);
          return GetOrientedValue(position.X, position.Y) - adjustment;
        }

        var value = GetDragOffset(_rangeThumb, _mouseStartPos);

        if (Math.Abs(value) >= _moveDelta / 2.0)
        {
          var delta = _moveDelta * (value < 0.0 ? -1 : 1);
          MoveThumb(_decreaseRepeatButton, _increaseRepeatButton, delta);
          CalculateRangeSelected(true, true);
        }
      }
    }
  }
}
