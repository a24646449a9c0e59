/*
 * Moves an element by animating the X and Y of a TranslateTransform set as its RenderTransform,
 * building one double key-frame timeline per axis from a Point. Both timelines get the same
 * default configuration and are added to the storyboard together. Nothing here creates the
 * transform, so the element must already hold a TranslateTransform for the paths to resolve.
 */
namespace QuaneniaSoftware.Windows.Media.Animation.Builders;

internal class TranslateTransformPropertyAnimationBuilder : PropertyAnimationBuilder<System.Windows.Point>
{
	public TranslateTransformPropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, System.Windows.FrameworkElement targetElement)
		: base(storyboardBuilder, targetElement, System.Windows.UIElement.RenderTransformProperty)
	{
	}

	protected override void AddToStoryboard(System.Windows.Media.Animation.Storyboard storyboard)
	{
		var animationX = new System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames();
		var animationY = new System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames();

		ApplyTimelineDefaultConfiguration(animationX, null, new System.Windows.PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
		ApplyTimelineDefaultConfiguration(animationY, null, new System.Windows.PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));

		var fromValue = FromValueInternal;
		// A start point snaps both axes at time zero. For example, From (10, 20) sets X to 10 and
		// Y to 20 at once.
		if (fromValue is System.Windows.Point fromPointValue)
		{
			animationX.KeyFrames.Add(new System.Windows.Media.Animation.DiscreteDoubleKeyFrame(fromPointValue.X, System.Windows.Media.Animation.KeyTime.FromTimeSpan(System.TimeSpan.Zero)));
			animationY.KeyFrames.Add(new System.Windows.Media.Animation.DiscreteDoubleKeyFrame(fromPointValue.Y, System.Windows.Media.Animation.KeyTime.FromTimeSpan(System.TimeSpan.Zero)));
		}

		var toValue = ToValueInternal;
		if (toValue is System.Windows.Point toPointValue)
		{
			// Key-frame creation is reused from the double builder, so easing behaves the same as
			// for a single double property. Each axis reaches its target at the end of its own
			// duration.
			animationX.KeyFrames.Add(DoublePropertyAnimationBuilder.CreateDoubleKeyFrame(toPointValue.X, EasingModeResolved, System.Windows.Media.Animation.KeyTime.FromTimeSpan(animationX.Duration.TimeSpan)));
			animationY.KeyFrames.Add(DoublePropertyAnimationBuilder.CreateDoubleKeyFrame(toPointValue.Y, EasingModeResolved, System.Windows.Media.Animation.KeyTime.FromTimeSpan(animationY.Duration.TimeSpan)));
		}

		storyboard.Children.Add(animationX);
		storyboard.Children.Add(animationY);
	}
}
