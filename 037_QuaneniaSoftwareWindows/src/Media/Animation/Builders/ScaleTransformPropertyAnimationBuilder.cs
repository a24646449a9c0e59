using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media.Animation.Builders
{
	/// <summary>
	/// Provides animation logic for the <see cref="ScaleTransform"/> type.
	/// </summary>
	internal class ScaleTransformPropertyAnimationBuilder : PropertyAnimationBuilder<Double>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScaleTransformPropertyAnimationBuilder"/> class.
		/// </summary>
		/// <param name="storyboardBuilder">The <see cref="StoryboardBuilder"/> that logically hosts the builder.</param>
		/// <param name="targetElement">The <see cref="FrameworkElement"/> that is the animation target.</param>
		public ScaleTransformPropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, FrameworkElement targetElement) : base(storyboardBuilder, targetElement, UIElement.RenderTransformProperty) {
		}

		/// <summary>
		/// Adds the animation to the specified storyboard.
		/// </summary>
		/// <param name="storyboard">The <see cref="Storyboard"/> to which the animation is being added.</param>
		protected override void AddToStoryboard(Storyboard storyboard) {
			// ScaleX and ScaleY are separate properties, so two timelines receive the same values
			// and the element scales uniformly.
			var animationX = new DoubleAnimationUsingKeyFrames();
			var animationY = new DoubleAnimationUsingKeyFrames();
			// This path assumes the element's RenderTransform is a ScaleTransform; any other
			// transform leaves the path unresolved when the storyboard runs. The base
			// TargetProperty is not used for the path here.
			ApplyTimelineDefaultConfiguration(animationX, null, new PropertyPath($"({nameof(UIElement)}.{nameof(UIElement.RenderTransform)}).({nameof(ScaleTransform)}.{nameof(ScaleTransform.ScaleX)})"));
			ApplyTimelineDefaultConfiguration(animationY, null, new PropertyPath($"({nameof(UIElement)}.{nameof(UIElement.RenderTransform)}).({nameof(ScaleTransform)}.{nameof(ScaleTransform.ScaleY)})"));

			if (this.FromValueInternal is Double fromValue) {
				// Pinned at zero so the jump to From happens as the animation starts.
				animationX.KeyFrames.Add(new DiscreteDoubleKeyFrame(fromValue, KeyTime.FromTimeSpan(TimeSpan.Zero)));
				animationY.KeyFrames.Add(new DiscreteDoubleKeyFrame(fromValue, KeyTime.FromTimeSpan(TimeSpan.Zero)));
			}
			if (this.ToValueInternal is Double toValue) {
				animationX.KeyFrames.Add(DoublePropertyAnimationBuilder.CreateDoubleKeyFrame(toValue, this.EasingModeResolved, KeyTime.FromTimeSpan(animationX.Duration.TimeSpan)));
				animationY.KeyFrames.Add(DoublePropertyAnimationBuilder.CreateDoubleKeyFrame(toValue, this.EasingModeResolved, KeyTime.FromTimeSpan(animationY.Duration.TimeSpan)));
			}

			storyboard.Children.Add(animationX);
			storyboard.Children.Add(animationY);
		}
	}
}
