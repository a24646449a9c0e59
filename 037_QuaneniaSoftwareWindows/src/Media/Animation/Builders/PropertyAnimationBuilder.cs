using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Media.Animation.Builders
{
	/// <summary>
	/// Provides animation logic for a specific type.
	/// </summary>
	/// <typeparam name="T">The <see cref="Type"/> of which the <see cref="PropertyAnimationBuilder&lt;T&gt;" />
	/// provides animation logic.</typeparam>
	internal abstract class PropertyAnimationBuilder<T>
	{
		/// <summary>
		/// Adds the animation to the specified storyboard.
		/// </summary>
		/// <param name="storyboard">The <see cref="Storyboard"/> to which the animation is being added.</param>
		protected abstract void AddToStoryboard(Storyboard storyboard);

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyAnimationBuilder&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="storyboardBuilder">The <see cref="StoryboardBuilder"/> that logically hosts the builder.</param>
		/// <param name="targetElement">The <see cref="FrameworkElement"/> that is the animation target.</param>
		/// <param name="targetProperty">The <see cref="DependencyProperty"/> member being animated.</param>
		public PropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, FrameworkElement targetElement, DependencyProperty targetProperty) {
			// All three are required up front because Build and the timeline configuration use
			// them without further checks.
			this.StoryboardBuilder = storyboardBuilder ?? throw new ArgumentNullException(nameof(storyboardBuilder));
			this.TargetElement = targetElement ?? throw new ArgumentNullException(nameof(targetElement));
			this.TargetProperty = targetProperty ?? throw new ArgumentNullException(nameof(targetProperty));
		}

		/// <summary>
		/// Gets or sets the resolved span for the animation.
		/// </summary>
		private Duration? DurationInternal { get; set; }

		/// <summary>
		/// Gets or sets the resolved easing mode for the animation.
		/// </summary>
		private ControlAnimationEasingMode? EasingModeInternal { get; set; }

		/// <summary>
		/// Gets or sets the resolved fill behavior for the animation.
		/// </summary>
		private FillBehavior? FillBehaviorInternal { get; set; }
		
		/// <summary>
		/// Gets the <see cref="StoryboardBuilder"/> that logically hosts the <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.
		/// </summary>
		private StoryboardBuilder StoryboardBuilder { get; }

		/// <summary>
		/// Applies the default animation timeline configuration settings to the specified animation timeline.
		/// </summary>
		/// <param name="timeline">The <see cref="Timeline"/> to configure.</param>
		/// <param name="target">The new target for the timeline.  When <see langword="null" /> (the default),
		/// the <see cref="TargetElement"/> value is used.</param>
		/// <param name="propertyPath">The new <see cref="PropertyPath"/> for the timeline.  When <see langword="null" /> (the default),
		/// the <see cref="TargetProperty"/> value is used.</param>
		protected void ApplyTimelineDefaultConfiguration(Timeline timeline, DependencyObject target = null, PropertyPath propertyPath = null) {

			// Apply the BeginTime
			var beginTime = this.BeginTimeInternal;
			// BeginTime is only overwritten after StartingAfter; otherwise the timeline keeps its
			// own default start. Duration and fill behavior are always applied, falling back to
			// the host defaults read at this moment, so defaults changed before Build still take
			// effect.
			if (beginTime != null)
				timeline.BeginTime = beginTime;

			// Apply the Duration
			timeline.Duration = this.DurationResolved;

			// Apply the FillBehavior
			timeline.FillBehavior = this.FillBehaviorResolved;

			// Apply the Target
			Storyboard.SetTarget(timeline, target ?? this.TargetElement);

			// Apply the PropertyPath
			Storyboard.SetTargetProperty(timeline, propertyPath ?? CreatePropertyPath(this.TargetProperty));
		}

		/// <summary>
		/// Gets the <see cref="TimeSpan"/> after which the animation begins.
		/// </summary>
		protected TimeSpan? BeginTimeInternal { get; private set; }

		/// <summary>
		/// Builds the animation and returns the <see cref="StoryboardBuilder"/> that logically hosts the <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.
		/// </summary>
		public virtual StoryboardBuilder Build() {
			// Each call creates a new timeline and adds it to the shared storyboard, so calling
			// Build twice adds a second timeline for the same property. Returning the host lets
			// the caller chain the next builder.
			this.AddToStoryboard(this.StoryboardBuilder.Storyboard);
			return this.StoryboardBuilder;
		}

		/// <summary>
		/// Creates a new <see cref="PropertyPath"/> instance.
		/// </summary>
		/// <param name="property">The <see cref="DependencyProperty"/> to use when creating the <see cref="PropertyPath"/>.</param>
		protected PropertyPath CreatePropertyPath(DependencyProperty property) {
			// Checked here because derived builders may pass any property, not only the
			// constructor-checked TargetProperty.
			if (property == null)
				throw new ArgumentNullException(nameof(property));

			return new PropertyPath(property);
		}

		/// <summary>
		/// Gets the resolved span for the animation.
		/// </summary>
		protected Duration DurationResolved => this.DurationInternal ?? this.StoryboardBuilder.DefaultDuration;

		/// <summary>
		/// Gets the resolved easing mode for the animation.
		/// </summary>
		protected ControlAnimationEasingMode EasingModeResolved => this.EasingModeInternal ?? this.StoryboardBuilder.DefaultEasingMode;

		/// <summary>
		/// Gets the resolved fill behavior for the animation.
		/// </summary>
		protected FillBehavior FillBehaviorResolved => this.FillBehaviorInternal ?? this.StoryboardBuilder.DefaultFillBehavior;

		/// <summary>
		/// Represents the starting value of the animation.
		/// </summary>
		/// <param name="value">The <typeparamref name="T"/> starting value of the animation.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> From(T value) {
			// The value is stored boxed and only the last call counts. Derived builders add a
			// start frame only when the boxed type matches the one they test for.
			this.FromValueInternal = value;
			return this;
		}

		/// <summary>
		/// Gets the starting value to use.
		/// </summary>
		protected Object FromValueInternal { get; private set; }

		/// <summary>
		/// Gets the <see cref="KeySpline"/> corresponding to the specified <see cref="ControlAnimationEasingMode"/> value.
		/// </summary>
		/// <param name="easingMode">A <see cref="ControlAnimationEasingMode"/> instance.</param>
		/// <returns>A <see cref="KeySpline"/> corresponding to the specified <see cref="ControlAnimationEasingMode"/> value.</returns>
		protected static KeySpline GetKeySpline(ControlAnimationEasingMode easingMode) {
			// Normal maps to a straight-line spline, so it gives the same progress whether a
			// linear or a spline frame is used. Unknown values throw.
			switch (easingMode) {
				case ControlAnimationEasingMode.Normal:
					return PropertyAnimationBuilder<T>.easingModeNormalKeySpline;
				case ControlAnimationEasingMode.SlowOutFastIn:
					return PropertyAnimationBuilder<T>.easingModeSlowOutFastInKeySpline;
				case ControlAnimationEasingMode.FastOutSlowIn:
					return PropertyAnimationBuilder<T>.easingModeFastOutSlowInKeySpline;
				case ControlAnimationEasingMode.Pop:
					return PropertyAnimationBuilder<T>.easingModePopKeySpline;
				default:
					throw new NotImplementedException($"The control easing mode {easingMode} has not been implemented.");
			}
		}

		/// <summary>
		/// Gets the <see cref="FrameworkElement"/> that is the animation target.
		/// </summary>
		protected FrameworkElement TargetElement { get; }

		/// <summary>
		/// Gets the <see cref="DependencyProperty"/> member being animated.
		/// </summary>
		protected DependencyProperty TargetProperty { get; }

		/// <summary>
		/// Represents the ending value of the animation.
		/// </summary>
		/// <param name="value">The <typeparamref name="T"/> ending value of the animation.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> To(T value) {
			this.ToValueInternal = value;
			return this;
		}

		/// <summary>
		/// Gets the ending value to use.
		/// </summary>
		protected Object ToValueInternal { get; private set; }

		/// <summary>
		/// Represents the ending span of the animation.
		/// </summary>
		/// <param name="value">The ending <see cref="TimeSpan"/> the animation will take to complete.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> Spanning(Duration value) {
			this.DurationInternal = value;
			return this;
		}

		/// <summary>
		/// Represents the ending span of the animation.
		/// </summary>
		/// <param name="value">A <see cref="ControlAnimationDurationIdentifier"/> indicating how long the animation will take to complete.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> Spanning(ControlAnimationDurationIdentifier value) {
			// The identifier is converted when this method is called, not at Build.
			this.DurationInternal = StoryboardBuilder.ResolveControlAnimationTimeSpan(value);
			return this;
		}

		/// <summary>
		/// Represents the starting time of the animation.
		/// </summary>
		/// <param name="value">The starting <see cref="TimeSpan"/> for the animation.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> StartingAfter(TimeSpan value) {
			this.BeginTimeInternal = value;
			return this;
		}

		/// <summary>
		/// Represents the easing mode to use with the animation.
		/// </summary>
		/// <param name="value">A <see cref="ControlAnimationEasingMode"/> indicating the easing mode to use with the animation.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> WithEasingMode(ControlAnimationEasingMode value) {
			this.EasingModeInternal = value;
			return this;
		}

		/// <summary>
		/// Represents the fill behavior for the animation.
		/// </summary>
		/// <param name="value">A <see cref="FillBehavior"/> indicating the fill behavior for the animation.</param>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> WithFillBehavior(FillBehavior value) {
			this.FillBehaviorInternal = value;
			return this;
		}

		/// <summary>
		/// Represents a non span for the animation.
		/// </summary>
		/// <returns>The <see cref="PropertyAnimationBuilder&lt;T&gt;"/>.</returns>
		public PropertyAnimationBuilder<T> WithoutDuration() {
			// Derived builders read Duration.TimeSpan to place the end frame, which throws if the
			// resolved duration carries no time span.
			return this.Spanning(ControlAnimationDurationIdentifier.None);
		}

		/// <summary>
		/// One instance exists per closed generic type and is shared by every key frame those
		/// builders create. Control points (0,0) and (1,1) lie on the diagonal, giving linear
		/// progress.
		/// </summary>
		private static readonly KeySpline easingModeNormalKeySpline = new KeySpline(0.0, 0.0, 1.0, 1.0);
		/// <summary>
		/// The first control point at x 1, y 0 keeps progress near the start and rushes it at the
		/// end.
		/// </summary>
		private static readonly KeySpline easingModeSlowOutFastInKeySpline = new KeySpline(1.0, 0.0, 1.0, 1.0);
		/// <summary>
		/// The second control point at x 0, y 1 moves progress early and lets it settle slowly
		/// toward the end.
		/// </summary>
		private static readonly KeySpline easingModeFastOutSlowInKeySpline = new KeySpline(0.0, 0.0, 0.0, 1.0);
		/// <summary>
		/// The y values sit at the ends of the 0 to 1 range that a key spline allows, giving a held
		/// start and a sharp rise to the target. Animating 0 to 100 stays within 0 and 100.
		/// </summary>
		private static readonly KeySpline easingModePopKeySpline = new KeySpline(0.75, 0.0, 0.33, 1.0);
	}
}
