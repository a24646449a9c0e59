using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Media.Animation.Builders
{
	/// <summary>
	/// Provides animation logic for the <see cref="Int32"/> type.
	/// </summary>
	internal class Int32PropertyAnimationBuilder : PropertyAnimationBuilder<int>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Int32PropertyAnimationBuilder"/> class.
		/// </summary>
		/// <param name="storyboardBuilder">The <see cref="StoryboardBuilder"/> that logically hosts the builder.</param>
		/// <param name="targetElement">The <see cref="FrameworkElement"/> that is the animation target.</param>
		/// <param name="targetProperty">The <see cref="DependencyProperty"/> member being animated.</param>
		public Int32PropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, FrameworkElement targetElement, DependencyProperty targetProperty) : base(storyboardBuilder, targetElement, targetProperty) {
		}

		/// <summary>
		/// Adds the animation to the specified storyboard.
		/// </summary>
		/// <param name="storyboard">The <see cref="Storyboard"/> to which the animation is being added.</param>
		protected override void AddToStoryboard(Storyboard storyboard) {
			var animation = new Int32AnimationUsingKeyFrames();
			this.ApplyTimelineDefaultConfiguration(animation);

			// FromValueInternal holds a boxed int, so this matches only after From was called. The
			// start is a discrete jump, leaving the segment toward To as the only interpolated
			// one.
			if (this.FromValueInternal is Int32 fromValue)
				animation.KeyFrames.Add(new DiscreteInt32KeyFrame(fromValue, KeyTime.FromTimeSpan(TimeSpan.Zero)));
			// As in the decimal builder, the end frame sits at the resolved duration, which must
			// carry a time span.
			if (this.ToValueInternal is Int32 toValue)
				animation.KeyFrames.Add(CreateInt32KeyFrame(toValue, this.EasingModeResolved, KeyTime.FromTimeSpan(animation.Duration.TimeSpan)));

			storyboard.Children.Add(animation);
		}
		
		/// <summary>
		/// Creates a new <see cref="Int32KeyFrame"/> instance.
		/// </summary>
		/// <param name="targetValue">The ending value for the animation pass to the key frame.</param>
		/// <param name="easingMode">The <see cref="ControlAnimationEasingMode"/> to apply.</param>
		/// <param name="keyTime">The explicit time used when creating an animation pass.</param>
		internal static Int32KeyFrame CreateInt32KeyFrame(int targetValue, ControlAnimationEasingMode easingMode, KeyTime keyTime) {
			
			// Handle the various easing modes
			switch (easingMode) {
				// Normal uses a plain linear frame, so its spline is never used here. The other
				// three modes share one spline frame, and any other enum value throws at build
				// time.
				case ControlAnimationEasingMode.Normal:
					return new LinearInt32KeyFrame(targetValue, keyTime);
				case ControlAnimationEasingMode.SlowOutFastIn:
				case ControlAnimationEasingMode.FastOutSlowIn:
				case ControlAnimationEasingMode.Pop:
					return new SplineInt32KeyFrame() { KeyTime = keyTime, Value = targetValue, KeySpline = GetKeySpline(easingMode) };
				default:
					throw new NotImplementedException($"The control easing mode {easingMode} has not been implemented.");
			}
		}
	}
}
