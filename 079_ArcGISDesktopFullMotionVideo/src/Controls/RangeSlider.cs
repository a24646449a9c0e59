/*
 * A slider that selects a sub-range, RangeMinimum to RangeMaximum, inside Minimum to Maximum. The
 * track is split between three template parts laid end to end: a decrease repeat button, the range
 * thumb and an increase repeat button. CalculateSizes turns the values into pixel sizes for those
 * parts. Drags, arrow keys and button clicks resize neighbouring parts through MoveThumb, and
 * CalculateRangeSelected then turns the sizes back into values. IsInternalUpdate stops those
 * writes from re-running CalculateSizes. Missing template parts are replaced by detached
 * instances, so the part fields are not null after OnApplyTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
    [TemplatePart(Name = "PART_MinThumb", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_MaxThumb", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_RangeThumb", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_DecreaseRB", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "PART_IncreaseRB", Type = typeof(RepeatButton))]
    public class RangeSlider : ScalableSlider
    {
        #region Fields

        private Thumb _minThumb;
        private Thumb _maxThumb;
        private Thumb _rangeThumb;
        private RepeatButton _decreaseRB;
        private RepeatButton _increaseRB;
        /// <summary>
        /// Pixels per tick step, TickFrequency * _movableSize / _movableRange. Used by arrow keys
        /// and mouse move.
        /// </summary>
        private double _moveDelta;
        /// <summary>
        /// Pixels per unit of value, _movableSize / _movableRange. It is multiplied by
        /// TickFrequency when snapping is on. Used by repeat button clicks.
        /// </summary>
        private double _repeatDelta;
        /// <summary>
        /// Track length in pixels. It is the actual width or height minus 14, and never below 1.
        /// </summary>
        private double _movableSize;
        /// <summary>
        /// Maximum - Minimum. It is zero when they are equal, which collapses the repeat buttons in
        /// CalculateSizes.
        /// </summary>
        private double _movableRange;
        /// <summary>
        /// Pointer offset inside the range thumb when its drag started. RangeSlider_MouseMove
        /// subtracts it so that only movement since then counts.
        /// </summary>
        private double _mouseStartPos;
        private Thumb _draggingThumb;

        #endregion Fields

        #region DependencyProperty Fields

        public static readonly DependencyProperty IsRangeEnabledProperty;
        public static readonly DependencyProperty RangeMinimumProperty;
        public static readonly DependencyProperty RangeMaximumProperty;
        public static readonly DependencyProperty RangeIntervalProperty;

        #endregion DependencyProperty Fields

        #region Constructors

        /// <summary>
        /// Defaults are: range mode off, RangeMinimum 0, RangeMaximum 1, RangeInterval 0.
        /// Overriding DefaultStyleKey makes the control pick up the style defined for RangeSlider.
        /// </summary>
        static RangeSlider()
        {
            IsRangeEnabledProperty = DependencyProperty.Register("IsRangeEnabled",
                typeof(bool), typeof(RangeSlider),
                new FrameworkPropertyMetadata(false, OnIsRangeEnabledChanged));

            RangeMinimumProperty = DependencyProperty.Register("RangeMinimum",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0, OnRangeMinimumChanged));

            RangeMaximumProperty = DependencyProperty.Register("RangeMaximum",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(1.0, OnRangeMaximumChanged));

            RangeIntervalProperty = DependencyProperty.Register("RangeInterval",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0, OnRangeIntervalChanged));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(RangeSlider),
                new FrameworkPropertyMetadata(typeof(RangeSlider)));
        }

        #endregion Constructors

        #region DependencyProperty

        public bool IsRangeEnabled
        {
            get => (bool)GetValue(IsRangeEnabledProperty);
            set => SetValue(IsRangeEnabledProperty, value);
        }

        private static void OnIsRangeEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is RangeSlider sender && e.NewValue is bool value))
                return;
            // The assignment inside the condition records whether move-to-point was on when range
            // mode is switched on, and then turns it off. When value is false, short-circuiting
            // skips the assignment. The saved flag is then used to turn move-to-point back on.
            if (value && (sender.IsMoveToValueEnabled = sender.IsMoveToPointEnabled))
            {
                sender.IsMoveToPointEnabled = false;
                return;
            }

            if (!value && sender.IsMoveToValueEnabled)
                sender.IsMoveToPointEnabled = true;
        }

        public double RangeMinimum
        {
            get => (double)GetValue(RangeMinimumProperty);
            set => SetValue(RangeMinimumProperty, value);
        }

        private static void OnRangeMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skipped while CalculateRangeSelected writes values derived from part sizes, so the
            // sizes are not recomputed from their own results.
            if (!(d is RangeSlider sender) || sender.IsInternalUpdate)
                return;
            sender.CalculateSizes();
        }

        public double RangeMaximum
        {
            get => (double)GetValue(RangeMaximumProperty);
            set => SetValue(RangeMaximumProperty, value);
        }

        private static void OnRangeMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is RangeSlider sender) || sender.IsInternalUpdate)
                return;
            sender.CalculateSizes();
        }

        public double RangeInterval
        {
            get => (double)GetValue(RangeIntervalProperty);
            set => SetValue(RangeIntervalProperty, value);
        }

        private static void OnRangeIntervalChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is RangeSlider slider && e.NewValue is double value) || slider.IsInternalUpdate)
                return;
            // Negative intervals are rejected with an exception before anything is changed.
            if (value < 0)
                throw new ArgumentOutOfRangeException("value", "RangeInterval cannot be less than 0");
            // Widens RangeMaximum to at least RangeMinimum + interval, then Maximum to at least
            // RangeMaximum. Example: RangeMinimum 20, RangeMaximum 25, interval 10 gives
            // RangeMaximum 30, and a Maximum of 28 becomes 30. The flag mutes the RangeMaximum
            // callback. OnMaximumChanged is not guarded by it and still recalculates.
            slider.IsInternalUpdate = true;
            slider.RangeMaximum = Math.Max(slider.RangeMaximum, slider.RangeMinimum + value);
            slider.Maximum = Math.Max(slider.Maximum, slider.RangeMaximum);
            slider.IsInternalUpdate = false;
            slider.CalculateRanges();
            slider.CalculateSizes();
        }

        #endregion DependencyProperty

        #region Properties

        /// <summary>
        /// True while this class writes range values itself. The value callbacks check it to avoid
        /// re-entrant layout.
        /// </summary>
        private bool IsInternalUpdate { get; set; }

        /// <summary>
        /// Remembers whether move-to-point was on before range mode turned it off.
        /// </summary>
        private bool IsMoveToValueEnabled { get; set; }

        #endregion Properties

        #region Protected Override Methods

        /// <summary>
        /// Parts are fetched before events are wired, and ranges are calculated before sizes
        /// because CalculateSizes reads _movableRange.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _minThumb = EnforceInstance<Thumb>("PART_MinThumb");
            _maxThumb = EnforceInstance<Thumb>("PART_MaxThumb");
            _rangeThumb = EnforceInstance<Thumb>("PART_RangeThumb");
            _decreaseRB = EnforceInstance<RepeatButton>("PART_DecreaseRB");
            _increaseRB = EnforceInstance<RepeatButton>("PART_IncreaseRB");
            InitializeEvents();
            CalculateRanges();
            CalculateSizes();
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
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
            // Only pixel sizes depend on the control's actual size, so only CalculateSizes is
            // re-run.
            if (Equals(e.Property, ActualWidthProperty) || Equals(e.Property, ActualHeightProperty))
                CalculateSizes();
        }

        #endregion Protected Override Methods

        #region Private Methods

        private double GetOrientedValue(double horizontal, double vertical)
        {
            return Orientation == Orientation.Horizontal ? horizontal : vertical;
        }

        private T EnforceInstance<T>(string partName) where T : FrameworkElement, new()
        {
            // A missing or wrong-typed part yields a new instance that is not in the visual tree.
            // Later code can dereference it, but it has no visible effect.
            return !(GetTemplateChild(partName) is T instance) ? new T() : instance;
        }

        private void ChangeVisualState(Thumb thumb, bool toNormal = false)
        {
            if (thumb == null) return;
            if (toNormal)
                VisualStateManager.GoToState(thumb, "Normal", true);
            else
                VisualStateManager.GoToState(thumb, "Pressed", true);
        }

        private void CalculateRanges()
        {
            _movableRange = Maximum - Minimum;
            // Uses whatever _movableSize was last computed. CalculateSizes recomputes _moveDelta
            // with the fresh size when the range is non-zero.
            _moveDelta = TickFrequency * _movableSize / _movableRange;
        }

        private void CalculateSizes()
        {
            if (Orientation == Orientation.Horizontal)
            {
                // Example: ActualWidth 214 gives _movableSize 200. With Minimum 0, Maximum 100,
                // RangeMinimum 20, RangeMaximum 70 and TickFrequency 5: _moveDelta is 10 px, the
                // decrease button is 40 px wide, the increase button 60 px and the range thumb 100
                // px. RangeInterval 10 gives the thumb a MinWidth of 20.
                _movableSize = Math.Max(ActualWidth - 14, 1.0);
                // With an empty value range, both buttons collapse and the range thumb fills the
                // track.
                if (_movableRange == 0.0)
                {
                    _repeatDelta = 0.0;
                    if (_decreaseRB != null)
                        _decreaseRB.Width = 0.0;
                    if (_increaseRB != null)
                        _increaseRB.Width = 0.0;
                    if (_rangeThumb != null)
                    {
                        _rangeThumb.MinWidth = 0.0;
                        _rangeThumb.Width = Math.Max(_movableSize, 0.0);
                    }
                }
                else if (_decreaseRB != null && _increaseRB != null && _rangeThumb != null)
                {
                    _repeatDelta = _movableSize / _movableRange;
                    _moveDelta = TickFrequency * _movableSize / _movableRange;
                    _decreaseRB.Width = Math.Max(_movableSize * (RangeMinimum - Minimum) / _movableRange, 0.0);
                    _increaseRB.Width = Math.Max(_movableSize * (Maximum - RangeMaximum) / _movableRange, 0.0);
                    _rangeThumb.MinWidth = Math.Max(_movableSize * RangeInterval / (Maximum - Minimum), 0.0);
                    _rangeThumb.Width = Math.Max(_movableSize - _decreaseRB.Width - _increaseRB.Width, 0.0);
                }
            }
            else if (Orientation == Orientation.Vertical)
            {
                // Same calculation as the horizontal branch, using heights.
                _movableSize = Math.Max(ActualHeight - 14, 1.0);
                if (_movableRange == 0.0)
                {
                    _repeatDelta = 0.0;
                    if (_decreaseRB != null)
                        _decreaseRB.Height = 0.0;
                    if (_increaseRB != null)
                        _increaseRB.Height = 0.0;
                    if (_rangeThumb != null)
                    {
                        _rangeThumb.MinHeight = 0.0;
                        _rangeThumb.Height = Math.Max(_movableSize, 0.0);
                    }
                }
                else if (_decreaseRB != null && _increaseRB != null && _rangeThumb != null)
                {
                    _repeatDelta = _movableSize / _movableRange;
                    _moveDelta = TickFrequency * _movableSize / _movableRange;
                    _decreaseRB.Height = Math.Max(_movableSize * (RangeMinimum - Minimum) / _movableRange, 0.0);
                    _increaseRB.Height = Math.Max(_movableSize * (Maximum - RangeMaximum) / _movableRange, 0.0);
                    _rangeThumb.MinHeight = Math.Max(_movableSize * RangeInterval / (Maximum - Minimum), 0.0);
                    _rangeThumb.Height = Math.Max(_movableSize - _decreaseRB.Height - _increaseRB.Height, 0.0);
                }
            }

            if (!IsSnapToTickEnabled)
                return;
            // When snapping, a click step becomes one tick: 2 px per unit times TickFrequency 5
            // gives 10 px.
            _repeatDelta *= TickFrequency;
        }

        private void CalculateRangeSelected(bool minimum, bool maximum)
        {
            // Inverse of CalculateSizes. A 40 px decrease button on a 200 px track over a range of
            // 100 gives RangeMinimum 0 + 100 * 40 / 200 = 20. A 60 px increase button gives
            // RangeMaximum 100 - 30 = 70. A size of exactly 0 maps straight to Minimum or Maximum.
            // The flag keeps the value callbacks from resizing the parts.
            IsInternalUpdate = true;
            if (minimum)
            {
                double buttonSize = GetOrientedValue(_decreaseRB.Width, _decreaseRB.Height);
                RangeMinimum = buttonSize == 0.0 ? Minimum : Math.Max(Minimum, Minimum + _movableRange * buttonSize / _movableSize);
            }

            if (maximum)
            {
                double buttonSize = GetOrientedValue(_increaseRB.Width, _increaseRB.Height);
                RangeMaximum = buttonSize == 0.0 ? Maximum : Math.Min(Maximum, Maximum - _movableRange * buttonSize / _movableSize);
            }

            IsInternalUpdate = false;
        }

        /// <summary>
        /// x lies before y on the track. The boundary between them moves by delta: x grows by the
        /// change and y shrinks by the same amount, so their total stays fixed.
        /// </summary>
        private void MoveThumb(FrameworkElement x, FrameworkElement y, double delta)
        {
            double change = 0.0;

            // The part of increment that can be applied without size going below zero. For size 40
            // and increment -50 it returns -40.
            double GetPositiveChange(double size, double increment)
            {
                return Math.Max(size + increment, 0.0) - size;
            }

            if (Orientation == Orientation.Horizontal)
            {
                // A negative delta shrinks x, and a positive one shrinks y. Each is limited so the
                // shrinking part stops at zero width.
                if (delta < 0.0)
                    change = GetPositiveChange(x.Width, delta);
                else if (delta > 0.0)
                    change = -GetPositiveChange(y.Width, -delta);
                // If the range thumb would fall below its MinWidth, the whole move is dropped
                // rather than clamped.
                if (x == _rangeThumb && x.Width + change < x.MinWidth ||
                    _rangeThumb == y && y.Width - change < y.MinWidth)
                    return;
                x.Width += change;
                y.Width -= change;
            }
            else
            {
                // Any orientation other than horizontal or vertical leaves the parts unchanged.
                if (Orientation != Orientation.Vertical)
                    return;
                if (delta < 0.0)
                    change = GetPositiveChange(x.Height, delta);
                else if (delta > 0.0)
                    change = -GetPositiveChange(y.Height, -delta);
                if (x == _rangeThumb && x.Height + change < x.MinHeight ||
                    _rangeThumb == y && y.Height - change < y.MinHeight)
                    return;
                x.Height += change;
                y.Height -= change;
            }
        }

        private void InitializeEvents()
        {
            // Each thumb or button changes one pair of neighbouring parts. Repeat button size
            // changes and visibility changes trigger a fresh size calculation.
            _decreaseRB.Click += DecreaseRB_Click;
            _decreaseRB.SizeChanged += RepeatButton_SizeChanged;
            _increaseRB.Click += IncreaseRB_Click;
            _increaseRB.SizeChanged += RepeatButton_SizeChanged;
            _minThumb.DragStarted += Thumb_DragStarted;
            _minThumb.DragCompleted += Thumb_DragCompleted;
            _minThumb.PreviewMouseLeftButtonDown += Thumb_PreviewMouseLeftButtonDown;
            _minThumb.PreviewKeyUp += MinThumb_PreviewKeyUp;
            _minThumb.PreviewKeyDown += MinThumb_PreviewKeyDown;
            _maxThumb.DragStarted += Thumb_DragStarted;
            _maxThumb.DragCompleted += Thumb_DragCompleted;
            _maxThumb.PreviewMouseLeftButtonDown += Thumb_PreviewMouseLeftButtonDown;
            _maxThumb.PreviewKeyUp += MaxThumb_PreviewKeyUp;
            _maxThumb.PreviewKeyDown += MaxThumb_PreviewKeyDown;
            _rangeThumb.PreviewKeyUp += RangeThumb_PreviewKeyUp;
            _rangeThumb.PreviewKeyDown += RangeThumb_PreviewKeyDown;
            IsVisibleChanged += (sender, e) => { CalculateSizes(); };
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
            if (!(sender is Thumb) || AutoToolTipPlacement == AutoToolTipPlacement.None)
                return;
            _draggingThumb = null;
        }

        private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _draggingThumb = sender as Thumb;
        }

        private void MinThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The vertical change is negated, so moving the pointer up gives a positive delta. The
            // min thumb moves the boundary between the decrease button and the range thumb, and
            // only RangeMinimum is recomputed.
            MoveThumb(_decreaseRB, _rangeThumb, GetOrientedValue(e.HorizontalChange, -e.VerticalChange));
            CalculateRangeSelected(true, false);
        }

        private void MinThumb_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            ChangeVisualState(GetTemplateChild("PART_MinThumb") as Thumb, true);
        }

        private void MinThumb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Left && e.Key != Key.Right)
                return;
            // One arrow key press moves one tick step. With _moveDelta 10 px on a 2 px-per-unit
            // track, that is 5 units. The key is marked handled so the base slider does not also
            // react to it.
            double delta = _moveDelta * (e.Key == Key.Left ? -1 : 1);
            MoveThumb(_decreaseRB, _rangeThumb, delta);
            CalculateRangeSelected(true, false);
            ChangeVisualState(GetTemplateChild("PART_MinThumb") as Thumb);
            e.Handled = true;
        }

        private void MaxThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The max thumb moves the boundary between the range thumb and the increase button.
            // Only RangeMaximum is recomputed.
            MoveThumb(_rangeThumb, _increaseRB, GetOrientedValue(e.HorizontalChange, -e.VerticalChange));
            CalculateRangeSelected(false, true);
        }

        private void MaxThumb_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            ChangeVisualState(GetTemplateChild("PART_MaxThumb") as Thumb, true);
        }

        private void MaxThumb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Left && e.Key != Key.Right)
                return;
            double delta = _moveDelta * (e.Key == Key.Left ? -1 : 1);
            MoveThumb(_rangeThumb, _increaseRB, delta);
            CalculateRangeSelected(false, true);
            ChangeVisualState(GetTemplateChild("PART_MaxThumb") as Thumb);
            e.Handled = true;
        }

        private void RangeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Shifts both repeat buttons by the same amount, so the range thumb keeps its width
            // and the whole range slides. Its MinWidth check does not apply because it is neither
            // x nor y.
            MoveThumb(_decreaseRB, _increaseRB, GetOrientedValue(e.HorizontalChange, -e.VerticalChange));
            CalculateRangeSelected(true, true);
        }

        private void RangeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Records where the pointer grabbed the range thumb, so later moves are measured from
            // that point.
            Point position = Mouse.GetPosition(sender as Thumb);
            _mouseStartPos = GetOrientedValue(position.X, position.Y);
        }

        private void RangeThumb_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            ChangeVisualState(GetTemplateChild("PART_RangeThumb") as Thumb, true);
        }

        private void RangeThumb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Left && e.Key != Key.Right)
                return;
            double delta = _moveDelta * (e.Key == Key.Left ? -1 : 1);
            MoveThumb(_decreaseRB, _increaseRB, delta);
            CalculateRangeSelected(true, true);
            ChangeVisualState(GetTemplateChild("PART_RangeThumb") as Thumb);
            e.Handled = true;
        }

        private void RepeatButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateSizes();
        }

        private void DecreaseRB_Click(object sender, RoutedEventArgs e)
        {
            // Shrinks the decrease button and widens the range thumb by one value unit, or one
            // tick when snapping. RangeMinimum therefore moves toward Minimum.
            MoveThumb(_decreaseRB, _rangeThumb, -_repeatDelta);
            CalculateRangeSelected(true, true);
        }

        private void IncreaseRB_Click(object sender, RoutedEventArgs e)
        {
            // Widens the range thumb into the increase button, so RangeMaximum moves toward
            // Maximum by one step.
            MoveThumb(_rangeThumb, _increaseRB, _repeatDelta);
            CalculateRangeSelected(true, true);
        }

        private void RangeSlider_MouseMove(object sender, MouseEventArgs e)
        {
            Thumb thumb = null;
            // Order of the checks decides which thumb wins if more than one reports dragging.
            if (_maxThumb.IsDragging)
                thumb = _maxThumb;
            else if (_minThumb.IsDragging)
                thumb = _minThumb;
            else if (_rangeThumb.IsDragging)
                thumb = _rangeThumb;
            if (thumb == null)
                return;
            Point position = e.GetPosition(thumb);
            double orientedValue = GetOrientedValue(position.X, position.Y);
            if (thumb == _rangeThumb)
                orientedValue -= _mouseStartPos;
            // Moves exactly one _moveDelta step once the pointer is at least half a step away.
            // With _moveDelta 10, an offset of 6 gives +10 and an offset of 4 gives nothing.
            if (Math.Abs(orientedValue) >= _moveDelta / 2.0)
            {
                double delta = _moveDelta * (orientedValue < 0.0 ? -1.0 : 1.0);
                if (thumb == _maxThumb)
                    MoveThumb(_rangeThumb, _increaseRB, delta);
                else if (thumb == _minThumb)
                    MoveThumb(_decreaseRB, _rangeThumb, delta);
                else if (thumb == _rangeThumb)
                    MoveThumb(_decreaseRB, _increaseRB, delta);
                CalculateRangeSelected(true, true);
            }
        }

        #endregion Private Methods
    }
}
