namespace QuaneniaSoftware.Windows.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;
	using QuaneniaSoftware.Windows.Controls.Automation.Peers;
	using QuaneniaSoftware.Windows.Media.Animation;
	using QuaneniaSoftware.Windows.Media.Animation.Builders;
	using QuaneniaSoftware.Windows.Themes;

	/// <summary>
	/// Represents a content control with a mechanism to display a ribbon-like badge for certain content kinds.
	/// </summary>
	[TemplatePart(Name = RootContentPartName, Type = typeof(FrameworkElement))]
	public class Badge : ContentControl {
		/// <summary>
		/// Null means the adorned element's visibility is not yet known; coercion collapses the
		/// badge only on an explicit false.
		/// </summary>
		private bool? _isAdornedElementVisible;
		private static readonly DependencyPropertyKey IsEffectivelyDotPropertyKey;
		private const string RootContentPartName = "PART_RootContent";

		/// <summary>
		/// Occurs when a property that impacts rendering changes.
		/// </summary>
		internal event EventHandler<EventArgs>? RenderPropertyChanged;

		/// <summary>
		/// Initializes the static members of the <see cref="Badge"/> class.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Registering a dependency property in-line is not allowed by WPF.")]
		static Badge() {
			// Register read-only dependency properties
			IsEffectivelyDotPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsEffectivelyDot), typeof(bool), typeof(Badge), new FrameworkPropertyMetadata());

			// Register normal dependency properties
			CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(Badge));
			DotLengthProperty = DependencyProperty.Register(nameof(DotLength), typeof(double), typeof(Badge), new FrameworkPropertyMetadata((double)6));
			IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(Badge), new FrameworkPropertyMetadata(true, OnIsActivePropertyValueChanged));
			IsAnimationEnabledProperty = ThemeProperties.IsAnimationEnabledProperty.AddOwner(typeof(Badge), new FrameworkPropertyMetadata(true));
			IsEffectivelyDotProperty = IsEffectivelyDotPropertyKey.DependencyProperty;
			KindProperty = DependencyProperty.Register(nameof(Kind), typeof(BadgeKind), typeof(Badge), new FrameworkPropertyMetadata(OnDotRelatedPropertyValueChanged));

			// Override metadata
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Badge), new FrameworkPropertyMetadata(typeof(Badge)));
			// Visibility is coerced so that the adorned element's visibility and IsActive decide
			// whether the badge shows, whatever value is set locally.
			VisibilityProperty.OverrideMetadata(typeof(Badge), new FrameworkPropertyMetadata(null, CoerceVisibilityProperty));
			// Content, template and selector all feed the automatic dot decision, so a change to
			// any of them recomputes IsEffectivelyDot.
			ContentProperty.OverrideMetadata(typeof(Badge), new FrameworkPropertyMetadata(OnDotRelatedPropertyValueChanged));
			ContentTemplateProperty.OverrideMetadata(typeof(Badge), new FrameworkPropertyMetadata(OnDotRelatedPropertyValueChanged));
			ContentTemplateSelectorProperty.OverrideMetadata(typeof(Badge), new FrameworkPropertyMetadata(OnDotRelatedPropertyValueChanged));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Badge"/> class.
		/// </summary>
		public Badge() {
			// The default Kind resolves through the content check; with no content yet the badge
			// starts as a dot.
			this.UpdateIsEffectivelyDot();
		}

		/// <summary>
		/// Coerces the value of the <see cref="UIElement.Visibility"/> property.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is being coerced.</param>
		/// <param name="value">The value to coerce.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceVisibilityProperty(DependencyObject obj, object value) {
			// The order matters: a hidden adorned element collapses the badge even while it is
			// active, and an inactive badge collapses whatever visibility is requested.
			if ((obj is Badge badge) && (value is Visibility visibility)) {
				if (badge.IsAdornedElementVisible == false)
					return Visibility.Collapsed;
				return badge.IsActive ? visibility : Visibility.Collapsed;
			}

			// Any other object or value type is returned unchanged.
			return value;
		}

		/// <summary>
		/// Creates a builder for a default storyboard.
		/// </summary>
		/// <returns>A <see cref="StoryboardBuilder"/>.</returns>
		private StoryboardBuilder CreateDefaultStoryboardBuilder(ControlAnimationDurationIdentifier duration = ControlAnimationDurationIdentifier.Faster, ControlAnimationEasingMode easingMode = ControlAnimationEasingMode.Pop)
			=> new StoryboardBuilder()
				.WithDefaultDuration(ThemeManager.GetIsAnimationEnabled(this) ? duration : ControlAnimationDurationIdentifier.Immediate)
				.WithDefaultEasingMode(easingMode);

		/// <summary>
		/// Hides the element.
		/// </summary>
		private void Hide() {
			// The animation runs only when the template has the root part. Without it Visibility
			// is re-coerced at once, and OnPropertyChanged still raises RenderPropertyChanged for
			// IsActive.
			if (this.GetTemplateChild(RootContentPartName) is FrameworkElement rootContent) {
				// Visibility is coerced only after the shrink and fade complete, so the badge
				// stays visible while it animates out. SnapshotAndReplace lets this take over a
				// Show still in progress.
				this.CreateDefaultStoryboardBuilder(ControlAnimationDurationIdentifier.Faster, ControlAnimationEasingMode.Pop)
					.AnimateDoubleProperty(rootContent, UIElement.OpacityProperty).To(0.5).Build()
					.AnimateScaleTransform(rootContent).To(0.2).Build()
					.Completed(() => this.CoerceValue(VisibilityProperty))
					.BuildAndBeginStoryboard(this, HandoffBehavior.SnapshotAndReplace);
			}
			else
				this.CoerceValue(VisibilityProperty);
		}

		/// <summary>
		/// Gets or sets whether the element that the <see cref="Badge"/> is attached to is visible.
		/// </summary>
		internal bool? IsAdornedElementVisible {
			get => this._isAdornedElementVisible;
			set {
				// Coercion runs only on a real change, so repeated reports of the same visibility
				// do nothing.
				if (this._isAdornedElementVisible != value) {
					this._isAdornedElementVisible = value;
					this.CoerceValue(VisibilityProperty);
				}
			}
		}

		/// <summary>
		/// Called when the value of a property used to determine if the badge displays as a dot.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnDotRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) { 
			if (obj is Badge control)
				control.UpdateIsEffectivelyDot();
		}

		/// <summary>
		/// Called when the value of the <see cref="IsActive"/> property changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnIsActivePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (obj is Badge control) {
				// Visibility is coerced before showing so the part is no longer collapsed when the
				// grow animation starts.
				if ((bool)e.NewValue) {
					control.CoerceValue(VisibilityProperty);
					// Show is queued on the dispatcher so it runs after the visibility change has
					// taken effect.
					control.Dispatcher.BeginInvoke(
						() => {
							control.Show();
						}
					);
				}
				else
					control.Hide();
			}
		}

		/// <summary>
		/// Shows the element.
		/// </summary>
		private void Show() {
			// The start values 0.5 and 0.2 match Hide's end values, so toggling IsActive grows the
			// badge back from where Hide left it.
			if (this.GetTemplateChild(RootContentPartName) is FrameworkElement rootContent) {
				this.CreateDefaultStoryboardBuilder(ControlAnimationDurationIdentifier.Faster, ControlAnimationEasingMode.Pop)
					.AnimateDoubleProperty(rootContent, UIElement.OpacityProperty).From(0.5).To(1).Build()
					.AnimateScaleTransform(rootContent).From(0.2).To(1).Build()
					.Completed(() => this.CoerceValue(VisibilityProperty))
					.BuildAndBeginStoryboard(this, HandoffBehavior.SnapshotAndReplace);
			}
		}

		/// <summary>
		/// Updates the value of the <see cref="IsEffectivelyDot"/> dependency property.
		/// </summary>
		private void UpdateIsEffectivelyDot() {
			// An explicit Dot or Content kind wins. Otherwise the badge is a dot only when
			// content, template and selector are all null.
			var newValue = this.Kind switch {
				BadgeKind.Dot		=> true,
				BadgeKind.Content	=> false,
				_					=>
					(this.Content == null) && 
					(this.ContentTemplate == null) && (this.ContentTemplateSelector == null)
			};

			this.IsEffectivelyDot = newValue;
		}

		/// <summary>
		/// Coerces all properties that have coercion callbacks.
		/// </summary>
		protected virtual void CoerceAllProperties()
			=> this.CoerceValue(VisibilityProperty);

		/// <summary>
		/// Gets or sets the radius for the corners of the control's border when the <see cref="IsEffectivelyDot"/> property has a value of true.
		/// </summary>
		/// <value>The radius for the corners of the control's border when the <see cref="IsEffectivelyDot"/> property has a value of true.</value>
		public CornerRadius CornerRadius {
			get => (CornerRadius)this.GetValue(CornerRadiusProperty);
			set => this.SetValue(CornerRadiusProperty, value);
		}

		/// <summary>
		/// Gets or sets the desired width and height of the control when the <see cref="IsEffectivelyDot"/> property has a value of true.
		/// </summary>
		/// <value>The desired width and height of the control when the <see cref="IsEffectivelyDot"/> property has a value of true.</value>
		public double DotLength {
			get => (double)this.GetValue(DotLengthProperty);
			set => this.SetValue(DotLengthProperty, value);
		}

		/// <summary>
		/// Gets a value indicating whether the badge has enough information to display. A value of <see langword="false"/> will cause the badge to become collapsed.
		/// </summary>
		/// <value><see langword="true"/> if the badge has enough information to display; otherwise <see langword="false"/>. The default value is <see langword="true"/>.</value>
		public bool IsActive {
			get => (bool)this.GetValue(IsActiveProperty);
			set => this.SetValue(IsActiveProperty, value);
		}

		/// <summary>
		/// Gets or sets whether animation is enabled on user interactions.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if animation is enabled on user interactions; otherwise, <see langword="false"/>.
		/// The default value is <see langword="true"/>.
		/// </value>
		public bool IsAnimationEnabled {
			get => ThemeProperties.GetIsAnimationEnabled(this);
			set => ThemeProperties.SetIsAnimationEnabled(this, value);
		}

		/// <summary>
		/// Gets a value indicating whether the control will display as a dot.
		/// </summary>
		/// <value><see langword="true"/> if the control will display as a dot; otherwise, <see langword="false"/>.</value>
		public bool IsEffectivelyDot {
			get => (bool)this.GetValue(IsEffectivelyDotProperty);
			private set => this.SetValue(IsEffectivelyDotPropertyKey, value);
		}

		/// <summary>
		/// Gets or sets the kind of the control.
		/// </summary>
		/// <value>The kind of the control.</value>
		public BadgeKind Kind {
			get => (BadgeKind)this.GetValue(KindProperty);
			set => this.SetValue(KindProperty, value);
		}

		/// <summary>
		/// In a derived class, implements a measuring behavior for the element's child.
		/// </summary>
		/// <param name="availableSize">The amount of container space quantified as a <see cref="Size"/> a child element can reference when determining its desired size.</param>
		/// <returns>
		/// The desired size of the control.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize) {
			var result = base.MeasureOverride(availableSize);

			// A dot keeps the size it measures, since its size comes from DotLength in the
			// template rather than from content.
			if (this.IsEffectivelyDot == true)
				return result;

			// Content narrower than it is tall is widened to a square, so a single character gives
			// a circle rather than a thin pill. For 8 by 16 the result is 16 by 16.
			if (result.Width < result.Height)
				return new Size(result.Height, result.Height);

			return result;
		}

		/// <summary>
		/// When implemented in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// Visibility is coerced again once the template exists, so an inactive or hidden badge
			// collapses from the start.
			this.CoerceAllProperties();
			this.UpdateIsEffectivelyDot();
		}

		/// <summary>
		/// Returns class-specific <see cref="System.Windows.Automation.Peers.AutomationPeer"/> subclass to associate with the <see cref="Badge"/>.
		/// </summary>
		/// <returns>The class-specific subclass of <see cref="System.Windows.Automation.Peers.AutomationPeer"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
			=> new BadgeAutomationPeer(this);

		/// <summary>
		/// Called when the value of a dependency property changes.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			// The handler is copied to a local so it cannot become null between the check and the
			// call.
			var renderPropertyChanged = this.RenderPropertyChanged;
			if (renderPropertyChanged is not null &&
				((e.Property == BackgroundProperty) ||
				(e.Property == BorderThicknessProperty) ||
				(e.Property == BorderBrushProperty) ||
				(e.Property == ContentProperty) ||
				(e.Property == ContentTemplateProperty) ||
				(e.Property == ContentTemplateSelectorProperty) ||
				(e.Property == CornerRadiusProperty) ||
				(e.Property == ForegroundProperty) ||
				(e.Property == IsActiveProperty) ||
				(e.Property == KindProperty)))
				renderPropertyChanged(this, EventArgs.Empty);

			// Listeners are notified before the base handling runs.
			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents the current <see cref="object"/>.</returns>
		public override string ToString()
			=> $"{base.GetType().FullName}[Kind='{this.Kind}']";

		#region CornerRadiusProperty

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty;

		#endregion
		
		#region DotLengthProperty

		/// <summary>
		/// Identifies the <see cref="DotLength"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DotLengthProperty;

		#endregion
		
		#region IsActiveProperty
		
		/// <summary>
		/// Identifies the <see cref="IsActive"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty;
		
		#endregion
		
		#region IsAnimationEnabledProperty
		
		/// <summary>
		/// Identifies the <see cref="IsAnimationEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsAnimationEnabledProperty;

		#endregion
		
		#region IsEffectivelyDotProperty
		
		/// <summary>
		/// Identifies the <see cref="IsEffectivelyDot"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsEffectivelyDotProperty;
		
		#endregion

		#region KindProperty
		
		/// <summary>
		/// Identifies the <see cref="Kind"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KindProperty;
		
		#endregion
	}
}
