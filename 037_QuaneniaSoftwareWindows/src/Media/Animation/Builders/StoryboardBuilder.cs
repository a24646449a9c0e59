
/*
 * Collects the animations for one Storyboard through a fluent API that hands out a typed builder
 * per kind of target. The builder also holds the default duration, easing mode and fill behavior,
 * and keeps the completion callbacks to run once the storyboard finishes. BuildStoryboard wires
 * the Completed event and returns the storyboard, and BuildAndBeginStoryboard also starts it on a
 * containing element.
 */
namespace QuaneniaSoftware.Windows.Media.Animation.Builders;

internal class StoryboardBuilder
{
	/// <summary>
	/// Named durations used by ResolveControlAnimationTimeSpan: Normal is 250 ms, Faster is 167 ms
	/// and Fastest is 83 ms.
	/// </summary>
	private static readonly System.TimeSpan durationNormalTimeSpan = System.TimeSpan.FromMilliseconds(250);
	private static readonly System.TimeSpan durationFasterTimeSpan = System.TimeSpan.FromMilliseconds(167);
	private static readonly System.TimeSpan durationFastestTimeSpan = System.TimeSpan.FromMilliseconds(83);
	private const double AnimationSpeedFactor = 1.0;

	/// <summary>
	/// Starts as an empty delegate, and Completed combines further callbacks into it with +=, so
	/// all of them run in the order they were added.
	/// </summary>
	private System.Action? CompletedCallback { get; set; } = () => { };

	private bool completedHandlerAttached;

	/// <summary>
	/// A single instance is created per builder, so every call to BuildStoryboard returns this same
	/// object.
	/// </summary>
	internal System.Windows.Media.Animation.Storyboard Storyboard { get; } = new System.Windows.Media.Animation.Storyboard();

	/// <summary>
	/// Defaults to Normal, so a 250 ms TimeSpan is converted implicitly to a Duration here.
	/// </summary>
	internal System.Windows.Duration DefaultDuration { get; private set; } = ResolveControlAnimationTimeSpan(ControlAnimationDurationIdentifier.Normal);

	internal ControlAnimationEasingMode DefaultEasingMode { get; private set; }

	/// <summary>
	/// HoldEnd keeps the final animated value after the storyboard finishes instead of reverting to
	/// the base value.
	/// </summary>
	internal System.Windows.Media.Animation.FillBehavior DefaultFillBehavior { get; private set; } = System.Windows.Media.Animation.FillBehavior.HoldEnd;

	public DoublePropertyAnimationBuilder AnimateDoubleProperty(System.Windows.FrameworkElement targetElement, System.Windows.DependencyProperty targetProperty)
	{
		if (targetProperty is null)
			throw new System.ArgumentNullException(nameof(targetProperty));

		return new DoublePropertyAnimationBuilder(this, targetElement, targetProperty);
	}

	public Int32PropertyAnimationBuilder AnimateInt32Property(System.Windows.FrameworkElement targetElement, System.Windows.DependencyProperty targetProperty)
	{
		if (targetProperty is null)
			throw new System.ArgumentNullException(nameof(targetProperty));

		return new Int32PropertyAnimationBuilder(this, targetElement, targetProperty);
	}

	public ScaleTransformPropertyAnimationBuilder AnimateScaleTransform(System.Windows.FrameworkElement targetElement)
	{
		if (targetElement is null)
			throw new System.ArgumentNullException(nameof(targetElement));

		return new ScaleTransformPropertyAnimationBuilder(this, targetElement);
	}

	public SolidColorBrushPropertyAnimationBuilder AnimateSolidColorBrushProperty(System.Windows.FrameworkElement targetElement, System.Windows.DependencyProperty targetProperty)
	{
		if (targetProperty is null)
			throw new System.ArgumentNullException(nameof(targetProperty));

		return new SolidColorBrushPropertyAnimationBuilder(this, targetElement, targetProperty);
	}

	public TranslateTransformPropertyAnimationBuilder AnimateTranslateTransform(System.Windows.FrameworkElement targetElement)
	{
		if (targetElement is null)
			throw new System.ArgumentNullException(nameof(targetElement));

		return new TranslateTransformPropertyAnimationBuilder(this, targetElement);
	}

	public VisibilityPropertyAnimationBuilder AnimateVisibility(System.Windows.FrameworkElement targetElement)
	{
		if (targetElement is null)
			throw new System.ArgumentNullException(nameof(targetElement));

		// The target property is always Visibility, so only the element is needed and checked.
		return new VisibilityPropertyAnimationBuilder(this, targetElement, System.Windows.UIElement.VisibilityProperty);
	}

	public System.Windows.Media.Animation.Storyboard BuildAndBeginStoryboard(System.Windows.FrameworkElement containingObject, System.Windows.Media.Animation.HandoffBehavior handoffBehavior = System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace)
	{
		if (containingObject is null)
			throw new System.ArgumentNullException(nameof(containingObject));

		var storyboard = this.BuildStoryboard();
		// With the default SnapshotAndReplace, starting the storyboard replaces any animations
		// already running on the same properties.
		storyboard.Begin(containingObject, handoffBehavior);
		return storyboard;
	}

	/// <summary>
	/// The Completed handler is attached only on the first call, so building the same builder
	/// again runs the callbacks once per completion.
	/// </summary>
	public System.Windows.Media.Animation.Storyboard BuildStoryboard()
	{
		// Configure a completion callback
		if (!this.completedHandlerAttached)
		{
			this.completedHandlerAttached = true;
			// The handler reads CompletedCallback when the storyboard finishes, so callbacks added
			// through Completed after building still run.
			this.Storyboard.Completed += (_, _) =>
			{
				this.CompletedCallback?.Invoke(); // Invoke the callback if it exists
			};
		}

		return this.Storyboard;
	}

	public StoryboardBuilder Completed(System.Action callback)
	{
		this.CompletedCallback += callback;
		return this;
	}

	public StoryboardBuilder WithDefaultDuration(System.Windows.Duration duration)
	{
		this.DefaultDuration = duration;
		return this;
	}

	public StoryboardBuilder WithDefaultDuration(ControlAnimationDurationIdentifier durationIdentifier)
	{
		this.DefaultDuration = ResolveControlAnimationTimeSpan(durationIdentifier);
		return this;
	}

	public StoryboardBuilder WithDefaultEasingMode(ControlAnimationEasingMode easingMode)
	{
		this.DefaultEasingMode = easingMode;
		return this;
	}

	public StoryboardBuilder WithDefaultFillBehavior(System.Windows.Media.Animation.FillBehavior fillBehavior)
	{
		this.DefaultFillBehavior = fillBehavior;
		return this;
	}

	/// <summary>
	/// None resolves to zero length, which makes the target key frames land at time zero. Any value
	/// outside the four named ones throws NotImplementedException.
	/// </summary>
	internal static System.TimeSpan ResolveControlAnimationTimeSpan(ControlAnimationDurationIdentifier durationIdentifier)
	{
		return durationIdentifier switch
		{
			ControlAnimationDurationIdentifier.None => System.TimeSpan.Zero,
			ControlAnimationDurationIdentifier.Normal => durationNormalTimeSpan,
			ControlAnimationDurationIdentifier.Faster => durationFasterTimeSpan,
			ControlAnimationDurationIdentifier.Fastest => durationFastestTimeSpan,
			_ => throw new System.NotImplementedException($"The control animation duration {durationIdentifier} has not been implemented."),
		};
	}
}
