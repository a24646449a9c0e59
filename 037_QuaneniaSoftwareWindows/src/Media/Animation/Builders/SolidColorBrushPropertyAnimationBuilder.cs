/*
 * Animates the color of a SolidColorBrush held in a dependency property of an element by adding
 * one color key-frame timeline to the storyboard it is given. Before building the timeline it
 * makes sure the property holds a brush that can be animated. The optional start color snaps in at
 * time zero, and the target color is reached at the end of the timeline's duration.
 */
namespace QuaneniaSoftware.Windows.Media.Animation.Builders;

internal class SolidColorBrushPropertyAnimationBuilder : PropertyAnimationBuilder<System.Windows.Media.Color>
{
	public SolidColorBrushPropertyAnimationBuilder(StoryboardBuilder storyboardBuilder, System.Windows.FrameworkElement targetElement, System.Windows.DependencyProperty targetProperty)
		: base(storyboardBuilder, targetElement, targetProperty)
	{
	}

	protected override void AddToStoryboard(System.Windows.Media.Animation.Storyboard storyboard)
	{
		// A frozen brush cannot be animated, and a missing brush gives the path nothing to target,
		// so either case is swapped for a fresh unfrozen brush. It keeps the old color, or uses
		// Transparent when there was no brush.
		var targetBrush = TargetElement.GetValue(TargetProperty) as System.Windows.Media.SolidColorBrush;
		if (targetBrush is null || targetBrush.IsFrozen)
		{
			var newBrush = new System.Windows.Media.SolidColorBrush(targetBrush?.Color ?? System.Windows.Media.Colors.Transparent);
			TargetElement.SetValue(TargetProperty, newBrush);
		}

		var controlTemplateAnimation = new System.Windows.Media.Animation.ColorAnimationUsingKeyFrames();
		// The property path goes through the element's brush property, named by
		// TargetProperty.Name, to the brush's Color.
		ApplyTimelineDefaultConfiguration(controlTemplateAnimation, null, new System.Windows.PropertyPath("(" + TargetProperty.Name + ").(SolidColorBrush.Color)"));

		var fromValue = FromValueInternal;
		if (fromValue is System.Windows.Media.Color fromColorValue)
			controlTemplateAnimation.KeyFrames.Add(new System.Windows.Media.Animation.DiscreteColorKeyFrame(fromColorValue, System.Windows.Media.Animation.KeyTime.FromTimeSpan(System.TimeSpan.Zero)));

		var toValue = ToValueInternal;
		if (toValue is System.Windows.Media.Color toColorValue)
			controlTemplateAnimation.KeyFrames.Add(CreateColorKeyFrame(toColorValue, EasingModeResolved, System.Windows.Media.Animation.KeyTime.FromTimeSpan(controlTemplateAnimation.Duration.TimeSpan)));

		storyboard.Children.Add(controlTemplateAnimation);
	}

	/// <summary>
	/// The three ease modes become spline key frames, with the curve taken from GetKeySpline, and
	/// Linear becomes a linear frame. Any other mode throws NotImplementedException.
	/// </summary>
	internal static System.Windows.Media.Animation.ColorKeyFrame CreateColorKeyFrame(System.Windows.Media.Color targetValue, ControlAnimationEasingMode easingMode, System.Windows.Media.Animation.KeyTime keyTime)
		=> easingMode switch
		{
			ControlAnimationEasingMode.EaseInOut
			or ControlAnimationEasingMode.EaseIn
			or ControlAnimationEasingMode.EaseOut => new System.Windows.Media.Animation.SplineColorKeyFrame()
			{
				KeyTime = keyTime,
				Value = targetValue,
				KeySpline = GetKeySpline(easingMode),
			},
			ControlAnimationEasingMode.Linear => new System.Windows.Media.Animation.LinearColorKeyFrame(targetValue, keyTime),
			_ => throw new System.NotImplementedException($"The control easing mode {easingMode} has not been implemented."),
		};
}
