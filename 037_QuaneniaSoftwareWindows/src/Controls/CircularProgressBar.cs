using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls {

	/// <summary>
	/// Represents a circular wait/progress indicator.
	/// </summary>
	[TemplatePart(Name = ProgressElementPartName, Type = typeof(FrameworkElement))]
	public class CircularProgressBar : RangeBase {

		private static readonly DependencyPropertyKey HasProgressTextPropertyKey;
		private static readonly DependencyPropertyKey PercentagePropertyKey;
		private static readonly DependencyPropertyKey ProgressTextPropertyKey;
		private static readonly DependencyPropertyKey RadiusPropertyKey;

		public static readonly DependencyProperty EndAngleProperty;
		public static readonly DependencyProperty HasProgressTextProperty;
		public static readonly DependencyProperty IndicatorBrushProperty;
		public static readonly DependencyProperty IsAnimationEnabledProperty;
		public static readonly DependencyProperty IsIndeterminateProperty;
		public static readonly DependencyProperty IsProgressTextAllowedProperty;
		public static readonly DependencyProperty LineCapProperty;
		public static readonly DependencyProperty LineDashArrayProperty;
		public static readonly DependencyProperty LineDashOffsetProperty;
		public static readonly DependencyProperty LineThicknessProperty;
		public static readonly DependencyProperty PercentageProperty;
		public static readonly DependencyProperty ProgressTextFormatProperty;
		public static readonly DependencyProperty ProgressTextProperty;
		public static readonly DependencyProperty RadiusProperty;
		public static readonly DependencyProperty RotationAngleProperty;
		public static readonly DependencyProperty StartAngleProperty;
		public static readonly DependencyProperty TrackBrushProperty;

		private const string ProgressElementPartName = "PART_ProgressElement";

		/// <summary>
		/// Initializes the <see cref="CircularProgressBar"/> class.
		/// </summary>
		static CircularProgressBar() {
			// Read-only keys are registered first because the public property fields below are
			// taken from their DependencyProperty; reordering would read a null key.
			HasProgressTextPropertyKey = DependencyProperty.RegisterReadOnly("HasProgressText", typeof(bool), typeof(CircularProgressBar), new FrameworkPropertyMetadata(false, OnHasProgressTextPropertyValueChanged));
			PercentagePropertyKey = DependencyProperty.RegisterReadOnly("Percentage", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(0.0));
			ProgressTextPropertyKey = DependencyProperty.RegisterReadOnly("ProgressText", typeof(string), typeof(CircularProgressBar), new FrameworkPropertyMetadata(null));
			RadiusPropertyKey = DependencyProperty.RegisterReadOnly("Radius", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(0.0));

			EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(0.0));
			HasProgressTextProperty = HasProgressTextPropertyKey.DependencyProperty;
			IndicatorBrushProperty = DependencyProperty.Register("IndicatorBrush", typeof(Brush), typeof(CircularProgressBar), new FrameworkPropertyMetadata(null));
			IsAnimationEnabledProperty = ThemeProperties.IsAnimationEnabledProperty.AddOwner(typeof(CircularProgressBar), new FrameworkPropertyMetadata(true));
			IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(CircularProgressBar), new FrameworkPropertyMetadata(false, OnIsIndeterminatePropertyValueChanged));
			IsProgressTextAllowedProperty = DependencyProperty.Register("IsProgressTextAllowed", typeof(bool), typeof(CircularProgressBar), new FrameworkPropertyMetadata(true, OnIsProgressTextAllowedPropertyValueChanged));
			LineCapProperty = DependencyProperty.Register("LineCap", typeof(PenLineCap), typeof(CircularProgressBar), new FrameworkPropertyMetadata(PenLineCap.Round));
			LineDashArrayProperty = DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(CircularProgressBar), new FrameworkPropertyMetadata(null));
			LineDashOffsetProperty = DependencyProperty.Register("LineDashOffset", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(0.0));
			LineThicknessProperty = DependencyProperty.Register("LineThickness", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(4.0));
			PercentageProperty = PercentagePropertyKey.DependencyProperty;
			// The default format is computed once when the type is first used, so a culture change
			// later in the process does not alter it. Changing the format reruns UpdateIndicator
			// so the text follows at once.
			ProgressTextFormatProperty = DependencyProperty.Register("ProgressTextFormat", typeof(string), typeof(CircularProgressBar), new FrameworkPropertyMetadata(GetCulturePercentageFormat(), OnIndicatorRelatedPropertyValueChanged));
			ProgressTextProperty = ProgressTextPropertyKey.DependencyProperty;
			RadiusProperty = RadiusPropertyKey.DependencyProperty;
			RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(0.0));
			StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(CircularProgressBar), new FrameworkPropertyMetadata(0.0));
			TrackBrushProperty = DependencyProperty.Register("TrackBrush", typeof(Brush), typeof(CircularProgressBar), new FrameworkPropertyMetadata(null));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(CircularProgressBar), new FrameworkPropertyMetadata(typeof(CircularProgressBar)));
			// RangeBase defaults Maximum to 1; raising it to 100 lets Value be set directly as a
			// percent, e.g. Value 40 gives Percentage 0.4.
			MaximumProperty.OverrideMetadata(typeof(CircularProgressBar), new FrameworkPropertyMetadata(100.0));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CircularProgressBar"/> class.
		/// </summary>
		public CircularProgressBar() {
			// Initialize properties
			this.UpdateHasProgressText();
			// Runs before any template is applied, so Percentage, ProgressText and the target
			// angles exist even if the template never loads. The progress element is still null
			// here, so its opacity is left alone.
			this.UpdateIndicator();

			// Hook events
			this.Loaded += this.OnLoaded;
		}

		/// <summary>
		/// A generic method for animating a <see cref="double"/> property.
		/// </summary>
		/// <param name="element">The element to animate.</param>
		/// <param name="property">The property to animate.</param>
		/// <param name="targetValue">The target value.</param>
		/// <param name="duration">The duration, in seconds.</param>
		private static void AnimateDoubleProperty(UIElement element, DependencyProperty property, double targetValue, double duration) {
			// With a zero duration the animation still replaces any running one and jumps straight
			// to the target, which keeps snapped and eased changes on the same path.
			var animation = new DoubleAnimation(targetValue, new Duration(TimeSpan.FromSeconds(duration)));
			if (duration > 0)
				animation.EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
			// HoldEnd keeps the target value after the animation ends; the animated value masks
			// the local value, so the private setters of StartAngle, EndAngle and RotationAngle
			// would have no visible effect once an animation has run.
			animation.FillBehavior = FillBehavior.HoldEnd;
			element.BeginAnimation(property, animation);
		}

		/// <summary>
		/// Returns the percentage format for the current culture.
		/// </summary>
		/// <returns>
		/// A <see cref="string"/> representing the percentage format.
		/// </returns>
		private static string GetCulturePercentageFormat() {
			// Index 1 and any unknown pattern fall to the default "{1:0}%". Argument 1 is
			// Percentage times 100, rounded to a whole number, e.g. 0.425 gives "43%" under the
			// default.
			switch (CultureInfo.CurrentCulture.NumberFormat.PercentPositivePattern) {
				case 0: return "{1:0} %";
				case 2: return "%{1:0}";
				case 3: return "% {1:0}";
				default: return "{1:0}%";
			}
		}

		/// <summary>
		/// Called when the <see cref="HasProgressText"/> property value has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property's value changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing event data.</param>
		private static void OnHasProgressTextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((CircularProgressBar)obj).UpdateProgressElementVisibility();
		}

		/// <summary>
		/// Called when a indicator-related dependency property value has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property's value changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing event data.</param>
		private static void OnIndicatorRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((CircularProgressBar)obj).UpdateIndicator();
		}

		/// <summary>
		/// Called when the <see cref="IsIndeterminate"/> property value has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property's value changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing event data.</param>
		private static void OnIsIndeterminatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Text state is updated before the arc because HasProgressText drives the text
			// opacity. The rotation is restarted or reset last, once the arc has its indeterminate
			// or determinate shape.
			var _this = (CircularProgressBar)obj;
			_this.UpdateHasProgressText();
			_this.UpdateIndicator();
			_this.UpdateRotationAngle();
		}

		/// <summary>
		/// Called when the <see cref="IsProgressTextAllowed"/> property value has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property's value changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing event data.</param>
		private static void OnIsProgressTextAllowedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((CircularProgressBar)obj).UpdateHasProgressText();
		}

		/// <summary>
		/// Called when the control has been loaded into the tree.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">Event arguments.</param>
		private void OnLoaded(object sender, RoutedEventArgs e) {
			// Invalidate visibility once to ensure there's no flash on first draw
			this.UpdateProgressElementVisibility();
		}

		/// <summary>
		/// Gets the progress element.
		/// </summary>
		/// <value>
		/// The progress element.
		/// </value>
		private FrameworkElement ProgressElement  {get; set;}

		/// <summary>
		/// Updates the indicator (such as the angles and text) to reflect the current state.
		/// </summary>
		private void UpdateIndicator() {
			// A zero-width range counts as complete (1) rather than dividing by zero. Otherwise,
			// e.g. Min 20, Max 70, Value 45 gives (45-20)/50 = 0.5, clamped to 0..1.
			this.Percentage = Math.Abs(this.Maximum - this.Minimum) < Double.Epsilon ? 1d : ((this.Value - this.Minimum) / (this.Maximum - this.Minimum)).ClampToPercentage();
			// Format arguments are fixed by position: {0} value, {1} percent (0 to 100), {2}
			// minimum, {3} maximum. A format naming an index above 3 throws FormatException, and a
			// null format throws as well.
			this.ProgressText = String.Format(this.ProgressTextFormat, this.Value, this.Percentage * 100, this.Minimum, this.Maximum);

			// Update the angles
			double animationDuration = (ThemeManager.GetIsAnimationEnabled(this) ? 0.167 : 0);
			// Indeterminate mode always shows a fixed quarter arc (0 to 90 degrees), whatever the
			// value; the spinning comes from RotationAngle.
			if (this.IsIndeterminate) {
				CircularProgressBar.AnimateDoubleProperty(this, StartAngleProperty, 0, animationDuration);
				CircularProgressBar.AnimateDoubleProperty(this, EndAngleProperty, 90, animationDuration);
			}
			else {
				CircularProgressBar.AnimateDoubleProperty(this, StartAngleProperty, 0, animationDuration);
				// Percentage is in 0..1, so the end angle spans 0 to 360 degrees, e.g. 0.25 gives
				// 90.
				CircularProgressBar.AnimateDoubleProperty(this, EndAngleProperty, 360 * this.Percentage, animationDuration);
			}
		}

		/// <summary>
		/// Updates the <see cref="HasProgressText"/> property to its current state.
		/// </summary>
		private void UpdateHasProgressText() {
			// Text is shown only in determinate mode and only when allowed; turning indeterminate
			// on always hides it.
			this.HasProgressText = ((!this.IsIndeterminate) && (this.IsProgressTextAllowed));
		}

		/// <summary>
		/// Updates the visibility of the progress user interface element based on the <see cref="HasProgressText"/> property value.
		/// </summary>
		private void UpdateProgressElementVisibility() {
			var element = ProgressElement;
			if (element != null) {
				double animationDuration = (ThemeManager.GetIsAnimationEnabled(this) ? 0.167 : 0);
				// The text is hidden by fading opacity, not by Visibility, so it keeps its layout
				// space.
				CircularProgressBar.AnimateDoubleProperty(element, UIElement.OpacityProperty, this.HasProgressText ? 1 : 0, animationDuration);
			}
		}

		/// <summary>
		/// Updates the rotation angle to reflect <see cref="IsIndeterminate"/> and <see cref="IsAnimationEnabled"/>.
		/// </summary>
		private void UpdateRotationAngle() {
			// Each call to Begin replaces any running rotation for this control via
			// SnapshotAndReplace, so toggling the mode repeatedly does not stack storyboards.
			if (this.IsIndeterminate) {
				var timeline = new Storyboard();
				Storyboard.SetTarget(timeline, this);
				timeline.RepeatBehavior = RepeatBehavior.Forever;

				Timeline timelineChild = null;
				if (ThemeManager.GetIsAnimationEnabled(this)) {
					// Stops just short of 360 so the frame at the end of one pass and the frame at
					// the start of the next are not the same, which would cause a visible pause on
					// each turn.
					timelineChild = new DoubleAnimation {
						From = 0,
						To = 359.99,
						Duration = new Duration(TimeSpan.FromSeconds(1.0))
					};
				}
				else {
					// 8 steps rather than 9, step at 45 degree increments
					timelineChild = new DoubleAnimationUsingKeyFrames {
						Duration = new Duration(TimeSpan.FromSeconds(3)),
						KeyFrames = {
							new DiscreteDoubleKeyFrame(0, KeyTime.FromPercent(0.000)),
							new DiscreteDoubleKeyFrame(45, KeyTime.FromPercent(0.125)),
							new DiscreteDoubleKeyFrame(90, KeyTime.FromPercent(0.250)),
							new DiscreteDoubleKeyFrame(135, KeyTime.FromPercent(0.375)),
							new DiscreteDoubleKeyFrame(180, KeyTime.FromPercent(0.500)),
							new DiscreteDoubleKeyFrame(225, KeyTime.FromPercent(0.625)),
							new DiscreteDoubleKeyFrame(270, KeyTime.FromPercent(0.750)),
							new DiscreteDoubleKeyFrame(315, KeyTime.FromPercent(0.875)),
						},
					};
				}
				// The property is set by name on a storyboard that targets this control; renaming
				// RotationAngle breaks this path with no compile error.
				Storyboard.SetTargetProperty(timelineChild, new PropertyPath("RotationAngle"));

				timeline.Children.Add(timelineChild);

				timeline.Begin(this, HandoffBehavior.SnapshotAndReplace);
			}
			else {
				double animationDuration = (ThemeManager.GetIsAnimationEnabled(this) ? 0.167 : 0);
				// Leaving indeterminate mode replaces the forever-running storyboard value with an
				// animation back to 0, which stops the spinning.
				CircularProgressBar.AnimateDoubleProperty(this, RotationAngleProperty, 0, animationDuration);
			}
		}

		/// <summary>
		/// Arranges content.
		/// </summary>
		/// <param name="finalSize">The size that this object should use to arrange its child elements.</param>
		/// <returns>
		/// The actual size.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize) {
			Size returnValue = base.ArrangeOverride(finalSize);

			// Compute radius by using actual width/height minus padding
			var padding = this.Padding;
			// Radius is half the smaller padded side, and each side is clamped to zero first, so
			// it is never negative. E.g. a 100x60 arrange size with padding 5 all round gives
			// min(90, 50) / 2 = 25.
			this.Radius = (Math.Min(Math.Max(0, finalSize.Width - padding.Left - padding.Right), Math.Max(0, finalSize.Height - padding.Top - padding.Bottom))) / 2;

			return returnValue;
		}

		/// <summary>
		/// Gets or sets the ending arc angle, in degrees, between 0 and 360.
		/// </summary>
		/// <value>
		/// The ending arc angle, in degrees, between 0 and 360.
		/// The default is 0.
		/// </value>
		public double EndAngle {
			get { return (double)this.GetValue(EndAngleProperty); }
			private set { this.SetValue(EndAngleProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="CircularProgressBar"/> has progress text.
		/// </summary>
		/// <value>
		/// <c>true</c> if the the <see cref="CircularProgressBar"/> has progress text; otherwise, <c>false</c>.
		/// The default is <c>false</c>.
		/// </value>
		public bool HasProgressText {
			get { return (bool)this.GetValue(HasProgressTextProperty); }
			private set { this.SetValue(HasProgressTextPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Media.Brush"/> that is used to fill the indicator.
		/// </summary>
		/// <value>
		/// The <see cref="System.Windows.Media.Brush"/> that is used to fill the indicator.
		/// The default is <see langword="null"/>.
		/// </value>
		public Brush IndicatorBrush {
			get { return (Brush)this.GetValue(IndicatorBrushProperty); }
			set { this.SetValue(IndicatorBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating if animation effects are enabled for this element. 
		/// </summary>
		/// <value>
		/// <c>true</c> to enable animation effects; otherwise, <c>false</c>.
		/// The default is <c>true</c>.
		/// </value>
		public bool IsAnimationEnabled {
			get { return ThemeProperties.GetIsAnimationEnabled(this); }
			set { ThemeProperties.SetIsAnimationEnabled(this, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the indicator is indeterminate.
		/// When <c>true</c>, the indicator has no progress text and the ends are rounded to indicate work.
		/// </summary>
		/// <value>
		/// <c>true</c> if the indicator is indeterminate; otherwise <c>false</c>.
		/// The default is <c>false</c>.
		/// </value>
		public bool IsIndeterminate {
			get { return (bool)this.GetValue(IsIndeterminateProperty); }
			set { this.SetValue(IsIndeterminateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether progress text is allowed on the <see cref="CircularProgressBar"/>.
		/// </summary>
		/// <value>
		/// <c>true</c> if the <see cref="CircularProgressBar"/> is allowed to have progress text shown; otherwise, <c>false</c>.
		/// The default is <c>true</c>.
		/// </value>
		public bool IsProgressTextAllowed {
			get { return (bool)this.GetValue(IsProgressTextAllowedProperty); }
			set { this.SetValue(IsProgressTextAllowedProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="PenLineCap"/> enumeration value that describes how the ends of the line are drawn.
		/// </summary>
		/// <value>
		/// A <see cref="PenLineCap"/> enumeration value that describes how the ends of the line are drawn.
		/// The default is <see cref="PenLineCap.Round"/>.
		/// </value>
		public PenLineCap LineCap {
			get { return (PenLineCap)this.GetValue(LineCapProperty); }
			set { this.SetValue(LineCapProperty, value); }
		}

		/// <summary>
		/// Gets or sets a collection of <see cref="double"/> values that indicates the pattern of dashes and gaps that is used to outline the indicator.
		/// </summary>
		/// <value>
		/// A collection of <see cref="double"/> values that indicates the pattern of dashes and gaps that is used to outline the indicator.
		/// The default is <see langword="null"/>.
		/// </value>
		public DoubleCollection LineDashArray {
			get { return (DoubleCollection)this.GetValue(LineDashArrayProperty); }
			set { this.SetValue(LineDashArrayProperty, value); }
		}

		/// <summary>
		/// Gets or sets the distance within the dash pattern where a dash begins.
		/// </summary>
		/// <value>
		/// The distance within the dash pattern where a dash begins.
		/// The default is 0.
		/// </value>
		public double LineDashOffset {
			get { return (double)this.GetValue(LineDashOffsetProperty); }
			set { this.SetValue(LineDashOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the thickness of the indicator.
		/// </summary>
		/// <value>
		/// The thickness of the indicator.
		/// The default is 4.
		/// </value>
		public double LineThickness {
			get { return (double)this.GetValue(LineThicknessProperty); }
			set { this.SetValue(LineThicknessProperty, value); }
		}

		/// <summary>
		/// Measures the child elements of a <see cref="FrameworkElement"/> in anticipation of arranging them during the <see cref="FrameworkElement.ArrangeOverride"/> pass.
		/// </summary>
		/// <param name="availableSize">The available size that has been given by the parent. Child elements may decide to size themselves to be smaller than the space available, or larger (and cropped).</param>
		/// <returns>
		/// The size that the <see cref="FrameworkElement"/> determines it needs during layout, based on its calculations of the allocated sizes for child elements.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize) {
			// The template's desired size is ignored; the control always asks for a square.
			base.MeasureOverride(availableSize);

			// Determine a square size for our circular editor
			double actualDimension = 16;
			// Any finite side bounds the square. If both sides are unbounded, the square falls
			// back to 16 by 16.
			if (!double.IsPositiveInfinity(availableSize.Width)) {
				if (!double.IsPositiveInfinity(availableSize.Height))
					actualDimension = Math.Min(availableSize.Width, availableSize.Height);
				else
					actualDimension = availableSize.Width;
			}
			else if (!double.IsPositiveInfinity(availableSize.Height))
				actualDimension = availableSize.Height;

			return new Size(actualDimension, actualDimension);
		}

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="Control.ApplyTemplate"/>.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Get template elements
			ProgressElement = base.GetTemplateChild(ProgressElementPartName) as FrameworkElement;

			// Update all dependent states
			UpdateProgressElementVisibility();
			// The visibility update here covers the template part found just above; before this
			// point ProgressElement was null, so earlier updates could not reach it.
			UpdateIndicator();
		}

		/// <summary>
		/// Returns class-specific <see cref="AutomationPeer"/> implementations for the automation infrastructure.
		/// </summary>
		/// <returns>
		/// The class-specific <see cref="CircularProgressBarAutomationPeer"/> subclass to return.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new CircularProgressBarAutomationPeer(this);
		}

		/// <summary>
		/// Called when the <see cref="RangeBase.Maximum"/> property value has changed.
		/// </summary>
		/// <param name="oldMaximum">Old value of the <see cref="RangeBase.Maximum"/> property.</param>
		/// <param name="newMaximum">New value of the <see cref="RangeBase.Maximum"/> property.</param>
		protected override void OnMaximumChanged(double oldMaximum, double newMaximum) {
			base.OnMaximumChanged(oldMaximum, newMaximum);
			this.UpdateIndicator();
		}

		/// <summary>
		/// Called when the <see cref="RangeBase.Minimum"/> property value has changed.
		/// </summary>
		/// <param name="oldMinimum">Old value of the <see cref="RangeBase.Minimum"/> property.</param>
		/// <param name="newMinimum">New value of the <see cref="RangeBase.Minimum"/> property.</param>
		protected override void OnMinimumChanged(double oldMinimum, double newMinimum) {
			base.OnMinimumChanged(oldMinimum, newMinimum);
			this.UpdateIndicator();
		}

		/// <summary>
		/// Called when the <see cref="RangeBase.Value"/> property value has changed.
		/// </summary>
		/// <param name="oldValue">Old value of the <see cref="RangeBase.Value"/> property.</param>
		/// <param name="newValue">New value of the <see cref="RangeBase.Value"/> property.</param>
		protected override void OnValueChanged(double oldValue, double newValue) {
			base.OnValueChanged(oldValue, newValue);
			this.UpdateIndicator();
		}

		/// <summary>
		/// Gets the percentage complete.
		/// </summary>
		/// <value>
		/// The percentage complete.
		/// The default is <c>0</c>.
		/// </value>
		public double Percentage {
			get { return (double)this.GetValue(PercentageProperty); }
			private set { this.SetValue(PercentagePropertyKey, value); }
		}

		/// <summary>
		/// Gets the current progress text.
		/// </summary>
		/// <value>
		/// The current progress text.
		/// The default is <c>null</c>.
		/// </value>
		public string ProgressText {
			get { return (string)this.GetValue(ProgressTextProperty); }
			private set { this.SetValue(ProgressTextPropertyKey, value); }
		}

		/// <summary>
		/// Gets or sets the progress text format.
		/// </summary>
		/// <value>
		/// The progress text format.
		/// The default is a percentage format base on the current culture.
		/// Supports format parameters {0}=value, {1}=percentage*100, {2}=minimum, {3}=maximum.
		/// </value>
		public string ProgressTextFormat {
			get { return (string)this.GetValue(ProgressTextFormatProperty); }
			set { this.SetValue(ProgressTextFormatProperty, value); }
		}

		/// <summary>
		/// Gets the radius of the circular progress control.
		/// </summary>
		/// <value>
		/// The radius of the circular progress control.
		/// The default is 0.
		/// </value>
		public double Radius {
			get { return (double)this.GetValue(RadiusProperty); }
			private set { this.SetValue(RadiusPropertyKey, value); }
		}

		/// <summary>
		/// Gets the rotation angle to use for animating indeterminate indicators.
		/// </summary>
		/// <value>
		/// The rotation angle to use for animating indeterminate indicators.
		/// The default is 0.
		/// </value>
		public double RotationAngle {
			get { return (double)this.GetValue(RotationAngleProperty); }
			private set { this.SetValue(RotationAngleProperty, value); }
		}

		/// <summary>
		/// Gets the starting arc angle, in degrees, between 0 and 360.
		/// </summary>
		/// <value>
		/// The starting arc angle, in degrees, between 0 and 360.
		/// The default is 0.
		/// </value>
		public double StartAngle {
			get { return (double)this.GetValue(StartAngleProperty); }
			private set { this.SetValue(StartAngleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Media.Brush"/> that is used to draw the track.
		/// </summary>
		/// <value>
		/// The <see cref="System.Windows.Media.Brush"/> that is used to draw the track.
		/// The default is <see langword="null"/>.
		/// </value>
		public Brush TrackBrush {
			get { return (Brush)this.GetValue(TrackBrushProperty); }
			set { this.SetValue(TrackBrushProperty, value); }
		}
	}
}
