using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Media.Animation.Builders
{
	/// <summary>
	/// Provides animation logic for the <see cref="Double"/> type.
	/// </summary>
	internal class DoublePropertyAnimationBuilder : PropertyAnimationBuilder<Double>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DoublePropertyAnimationBuilder"/> class.
		/// </summary>
		/// <param name="storyboardBuilder">The <see cref="StoryboardBuilder"/> that logically hosts the builder.</param>
		/// <param name="targetElement">The <see cref="FrameworkElement"/> that is the animation target.</param>
		/// <param name="targetProperty">The <see cref="DependencyProperty"/> member being animated.</param>
		public DoublePropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, FrameworkElement targetElement, DependencyProperty targetProperty) : base(storyboardBuilder, targetElement, targetProperty) {
		}

		/// <summary>
		/// Adds the animation to the specified storyboard.
		/// </summary>
		/// <param name="storyboard">The <see cref="Storyboard"/> to which the animation is being added.</param>
		protected override void AddToStoryboard(Storyboard storyboard) {
			var animation = new DoubleAnimationUsingKeyFrames();
			this.ApplyTimelineDefaultConfiguration(animation);

			// The pattern test fails on null, so an unset From or To adds no frame; with neither
			// set, the animation has no key frames at all.
			if (this.FromValueInternal is Double fromValue)
				animation.KeyFrames.Add(new DiscreteDoubleKeyFrame(fromValue, KeyTime.FromTimeSpan(TimeSpan.Zero)));
			// Duration is read after ApplyTimelineDefaultConfiguration has set it, so the target
			// frame lands at the end of the span; a 300 ms span puts it at 300 ms.
			// Duration.TimeSpan throws if the resolved duration has no time span.
			if (this.ToValueInternal is Double toValue)
				animation.KeyFrames.Add(CreateDoubleKeyFrame(toValue, this.EasingModeResolved, KeyTime.FromTimeSpan(animation.Duration.TimeSpan)));

			storyboard.Children.Add(animation);
		}
		
		internal static DoubleKeyFrame CreateDoubleKeyFrame(Double targetValue, ControlAnimationEasingMode easingMode, KeyTime keyTime) {

			// Handle the various easing modes
			switch (easingMode) {
				case ControlAnimationEasingMode.Normal:
					return new LinearDoubleKeyFrame(targetValue, keyTime);
				case ControlAnimationEasingMode.SlowOutFastIn:
				case ControlAnimationEasingMode.FastOutSlowIn:
				case ControlAnimationEasingMode.Pop:
					return new SplineDoubleKeyFrame() { KeyTime = keyTime, Value = targetValue, KeySpline = GetKeySpline(easingMode) };
				default:
					throw new NotImplementedException($"The control easing mode {easingMode} has not been implemented.");
			}
		}
	}
}
