/*
 * Switches an element's Visibility at set moments using an object key-frame timeline. Visibility
 * is an enum and cannot be interpolated, so only discrete frames are used.
 */
namespace QuaneniaSoftware.Windows.Media.Animation.Builders;

internal class VisibilityPropertyAnimationBuilder : PropertyAnimationBuilder<System.Windows.Visibility>
{
	public VisibilityPropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, System.Windows.FrameworkElement targetElement, System.Windows.DependencyProperty targetProperty)
		: base(storyboardBuilder, targetElement, targetProperty)
	{
	}

	protected override void AddToStoryboard(System.Windows.Media.Animation.Storyboard storyboard)
	{
		var animation = new System.Windows.Media.Animation.ObjectAnimationUsingKeyFrames();

		// No path is passed here, unlike the transform and brush builders.
		ApplyTimelineDefaultConfiguration(animation, null, null);

		var fromValue = FromValueInternal;
		if (fromValue is System.Windows.Visibility fromVisibilityValue)
			animation.KeyFrames.Add(new System.Windows.Media.Animation.DiscreteObjectKeyFrame(fromVisibilityValue, System.Windows.Media.Animation.KeyTime.FromTimeSpan(System.TimeSpan.Zero)));

		var toValue = ToValueInternal;
		// The switch happens only when the duration ends. For example, with Faster the target
		// visibility is applied at 167 ms, and HoldEnd keeps it after that.
		if (toValue is System.Windows.Visibility toVisibilityValue)
			animation.KeyFrames.Add(new System.Windows.Media.Animation.DiscreteObjectKeyFrame(toVisibilityValue, System.Windows.Media.Animation.KeyTime.FromTimeSpan(animation.Duration.TimeSpan)));

		storyboard.Children.Add(animation);
	}
}
