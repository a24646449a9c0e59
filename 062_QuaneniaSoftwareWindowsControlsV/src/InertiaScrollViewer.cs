using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Primitives;
namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents a ScrollViewer that responds to touch events with intertia.
	/// </summary>
	public class InertiaScrollViewer : AbstractedInputContentControl
	{
		/// <summary>
		/// Identifies the EasingFunction dependency property.
		/// </summary>
		public static readonly DependencyProperty EasingFunctionProperty = DependencyProperty.Register(
			"EasingFunction",
			typeof(IEasingFunction),
			typeof(InertiaScrollViewer),
			new PropertyMetadata(new QuarticEase() { EasingMode = EasingMode.EaseOut }));

		/// <summary>
		/// Identifies the HandleTouchEvents attached property.
		/// </summary>
		public static readonly DependencyProperty HandleTouchEventsProperty =
			DependencyProperty.RegisterAttached(
				"HandleTouchEvents",
				typeof(bool),
				typeof(InertiaScrollViewer),
				new PropertyMetadata(false));

		/// <summary>
		/// Identifies the HorizontalOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty =
			DependencyProperty.Register(
				"HorizontalOffset",
				typeof(double),
				typeof(InertiaScrollViewer),
				new PropertyMetadata(0.0d, OnHorizontalOffsetChanged));

		/// <summary>
		/// Identifies the HorizontalScrollBarVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
			DependencyProperty.Register(
				"HorizontalScrollBarVisibility",
				typeof(ScrollBarVisibility),
				typeof(InertiaScrollViewer),
				new PropertyMetadata(ScrollBarVisibility.Auto));

		/// <summary>
		/// Identifies the VelocityDistanceRatio dependency property.
		/// </summary>
		public static readonly DependencyProperty VelocityDistanceRatioProperty = DependencyProperty.Register(
			"VelocityDistanceRatio",
			typeof(double),
			typeof(InertiaScrollViewer),
			new PropertyMetadata(300d, OnVelocityDistanceRatioChanged));

		/// <summary>
		/// Identifies the VelocityTimeRatio dependency property.
		/// </summary>
		public static readonly DependencyProperty VelocityTimeRatioProperty =
			DependencyProperty.Register(
				"VelocityTimeRatio",
				typeof(double),
				typeof(InertiaScrollViewer),
				new PropertyMetadata(1000d, OnVelocityTimeRatioChanged));

		/// <summary>
		///  Identifies the VerticalOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty =
			DependencyProperty.Register(
				"VerticalOffset",
				typeof(double),
				typeof(InertiaScrollViewer),
				new PropertyMetadata(0.0d, OnVerticalOffsetChanged));

		/// <summary>
		/// Identifies the VerticalScrollBarVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
			DependencyProperty.Register(
				"VerticalScrollBarVisibility",
				typeof(ScrollBarVisibility),
				typeof(InertiaScrollViewer),
				new PropertyMetadata(ScrollBarVisibility.Auto));

		internal const int CancelMouseInputDelta = 10;

		private const string PartScrollViewer = "PART_ScrollViewer";
		private const string PartScrollContentPresenter = "ScrollContentPresenter";
		private Point? dragStartedPoint;
		private Point? previousDragPoint;
		private double initialVerticalOffset;
		private double initialHorizontalOffset;
		private IInertiaProcessor inertiaProcessor;

		private Storyboard horizontalScrollStoryboard;
		private DoubleAnimation horizontalScrollAnimation;
		private bool isHorizontalScrollStoryboardRunning;

		private bool isVerticalScrollStoryboardRunning;
		private Storyboard verticalScrollStoryboard;
		private DoubleAnimation verticalScrollAnimation;

		/// <summary>
		/// Initializes a new instance of the <see cref="InertiaScrollViewer"/> class.
		/// </summary>
		public InertiaScrollViewer()
			: base()
		{
			DefaultStyleKey = typeof(InertiaScrollViewer);

			// Assigned through the property so that the inertia event handlers are attached.
			InertiaProcessor = new InertiaProcessor();
		}

		/// <summary>
		/// Animates the horizontal scroll to the specified value with the given duration.
		/// </summary>
		/// <param name="duration">The animation duration.</param>
		/// <param name="toValue">The horizontal offset value to animate to.</param>
		private void BeginAnimatedHorizontalScroll(TimeSpan duration, double toValue)
		{
			if (horizontalScrollStoryboard == null)
			{
				horizontalScrollStoryboard = new Storyboard();

				Storyboard.SetTarget(horizontalScrollStoryboard, this);
				Storyboard.SetTargetProperty(horizontalScrollStoryboard, new PropertyPath("HorizontalOffset"));

				// The easing function is read only when the storyboard is first created. Later
				// changes to EasingFunction do not reach this animation.
				horizontalScrollAnimation = new DoubleAnimation { EasingFunction = EasingFunction };
				horizontalScrollAnimation.Completed += OnHorizontalScrollAnimationCompleted;

				horizontalScrollStoryboard.Children.Add(horizontalScrollAnimation);
			}

			horizontalScrollAnimation.Duration = duration;
			horizontalScrollAnimation.To = toValue;

			// This flag is set before Begin, and the animation's Completed handler clears it.
			// GetUnfinishedScrollDelta uses it to tell whether an animation is still running.
			isHorizontalScrollStoryboardRunning = true;
			horizontalScrollStoryboard.Begin();
		}

		/// <summary>
		/// Animates the vertical scroll to a specified value with the given duration.
		/// </summary>
		/// <param name="duration">The animation duration.</param>
		/// <param name="toValue">The vertical offset value to animate to.</param>
		private void BeginAnimatedVerticalScroll(TimeSpan duration, double toValue)
		{
			if (verticalScrollStoryboard == null)
			{
				verticalScrollStoryboard = new Storyboard();

				Storyboard.SetTarget(verticalScrollStoryboard, this);
				Storyboard.SetTargetProperty(verticalScrollStoryboard, new PropertyPath("VerticalOffset"));

				// Like the horizontal animation, this one keeps the easing function that was set
				// when it was first created.
				verticalScrollAnimation = new DoubleAnimation { EasingFunction = EasingFunction };
				verticalScrollAnimation.Completed += OnVerticalScrollAnimationCompleted;

				verticalScrollStoryboard.Children.Add(verticalScrollAnimation);
			}

			verticalScrollAnimation.Duration = duration;
			verticalScrollAnimation.To = toValue;

			isVerticalScrollStoryboardRunning = true;
			verticalScrollStoryboard.Begin();
		}

		/// <summary>
		/// Gets the <see cref="GeneralTransform"/> object to calculate the scroll content presenter offset.
		/// </summary>
		/// <returns>
		/// The transform for the scroll content presenter.
		/// </returns>
		private GeneralTransform GetScrollContentPresenterTransform()
		{
			GeneralTransform transformToVisual = null;

			try
			{
				if ((ScrollContentPresenter != null) && (InternalScrollViewer != null))
				{
					transformToVisual = ScrollContentPresenter.TransformToVisual(InternalScrollViewer);
				}
			}
			catch(ArgumentException)
			{
				// Ignore exception
			}

			return transformToVisual;
		}

		/// <summary>
		/// Returns a duration in milliseconds, in the same unit as the duration passed in.
		/// </summary>
		private static double GetScrollDurationForAdjustedDelta(double actualDelta, double delta, double duration)
		{
			// A zero delta has no distance to cover, so it gets a zero duration and this also
			// avoids dividing by zero.
			if (delta == 0)
			{
				return 0;
			}

			// Scales the duration by the share of the requested distance that can actually be
			// travelled, so the content keeps its speed when it stops at an edge. For example,
			// offset 100, delta -400 and 1000 ms give actualDelta -100, a ratio of 0.25 and 250
			// ms.
			double ratio = Math.Abs(actualDelta / delta);

			double scrollDuration = duration;

			// A ratio of zero means the content is already at the edge. The original duration is
			// kept in that case.
			if (ratio != 0)
			{
				scrollDuration = duration * ratio;
			}

			return scrollDuration;
		}

		private TimeSpan GetSnappedAnimationHorizontalDuration(double delta, TimeSpan originalDuration)
		{
			// Uses the same edge tests as GetSnappedAnimationHorizontalToValue, so the shortened
			// duration matches the clamped target.
			double scrollDuration = originalDuration.TotalMilliseconds;

			if (HorizontalOffset + delta <= 0)
			{
				scrollDuration = GetScrollDurationForAdjustedDelta(-HorizontalOffset, delta, scrollDuration);
			}

			if (HorizontalOffset + delta >= ScrollableWidth)
			{
				scrollDuration = GetScrollDurationForAdjustedDelta(ScrollableWidth - HorizontalOffset, delta, scrollDuration);
			}

			return TimeSpan.FromMilliseconds(scrollDuration);
		}

		private double GetSnappedAnimationHorizontalToValue(double delta)
		{
			// Clamps the target to the range 0 to ScrollableWidth, so an inertia fling or wheel
			// turn stops exactly at the content edge and never overshoots.
			double toValue = delta + HorizontalOffset;

			if (HorizontalOffset + delta <= 0)
			{
				toValue = 0;
			}
			else if (HorizontalOffset + delta >= ScrollableWidth)
			{
				toValue = ScrollableWidth;
			}

			return toValue;
		}

		private TimeSpan GetSnappedAnimationVerticalDuration(double delta, TimeSpan originalDuration)
		{
			double scrollDuration = originalDuration.TotalMilliseconds;

			if (VerticalOffset + delta <= 0)
			{
				scrollDuration = GetScrollDurationForAdjustedDelta(-VerticalOffset, delta, scrollDuration);
			}

			if (VerticalOffset + delta >= ScrollableHeight)
			{
				scrollDuration = GetScrollDurationForAdjustedDelta(ScrollableHeight - VerticalOffset, delta, scrollDuration);
			}

			return TimeSpan.FromMilliseconds(scrollDuration);
		}

		private double GetSnappedAnimationVerticalToValue(double delta)
		{
			// Clamps the target to the range 0 to ScrollableHeight, so the content never scrolls
			// past its top or bottom.
			double toValue = delta + VerticalOffset;

			if (VerticalOffset + delta <= 0)
			{
				toValue = 0;
			}
			else if (VerticalOffset + delta >= ScrollableHeight)
			{
				toValue = ScrollableHeight;
			}

			return toValue;
		}

		/// <summary>
		/// Gets the current time as UTC ticks in milliseconds.
		/// </summary>
		private static double GetTimestamp()
		{
			return (DateTime.UtcNow - DateTime.MinValue).TotalMilliseconds;
		}

		/// <summary>
		/// Gets the inertia processor.
		/// </summary>
		internal IInertiaProcessor InertiaProcessor
		{
			get { return inertiaProcessor; }
			set
			{
				// Handlers are detached from the old processor so it no longer drives this
				// control's scrolling.
				if (inertiaProcessor != null)
				{
					inertiaProcessor.TouchScrollWithInertia -= OnTouchScrollWithInertia;
					inertiaProcessor.MouseWheelScrollWithInertia -= OnMouseWheelScrollWithInertia;
				}

				inertiaProcessor = value;

				if (inertiaProcessor != null)
				{
					inertiaProcessor.TouchScrollWithInertia += OnTouchScrollWithInertia;
					inertiaProcessor.MouseWheelScrollWithInertia += OnMouseWheelScrollWithInertia;
				}
			}
		}

		/// <summary>
		/// Gets a reference to the internal <see cref="System.Windows.Controls.ScrollViewer"/> control.
		/// </summary>
		internal System.Windows.Controls.ScrollViewer InternalScrollViewer { get; set; }

		private bool IsScrollingPastVerticalLimit(double newDelta)
		{
			return IsScrollingPastLimit(newDelta, VerticalOffset, InternalScrollViewer.ExtentHeight, InternalScrollViewer.ViewportHeight);
		}

		private bool IsScrollingPastHorizontalLimit(double newDelta)
		{
			return IsScrollingPastLimit(newDelta, HorizontalOffset, InternalScrollViewer.ExtentWidth, InternalScrollViewer.ViewportWidth);
		}

		private static bool IsScrollingPastLimit(double newDelta, double offset, double extent, double viewport)
		{
			// The content is already at an edge and the delta pushes further out. Callers then
			// skip the animation, so a running animation is not restarted toward the same edge.
			return ((offset == 0) && (newDelta < 0)) ||
				((offset == extent - viewport) && (newDelta > 0));
		}

		private bool IsWithinBounds(Point point)
		{
			GeneralTransform transform = GetScrollContentPresenterTransform();

			// Without a transform, meaning no template parts or no common visual ancestor, no
			// point counts as inside.
			if (transform == null)
			{
				return false;
			}

			Rect bounds = transform.TransformBounds(new Rect(0, 0, ScrollContentPresenter.ActualWidth, ScrollContentPresenter.ActualHeight));
			return point.X >= bounds.X && point.X <= (bounds.X + bounds.Width)
				&& point.Y >= bounds.Y && point.Y <= (bounds.Y + bounds.Height);
		}

		private static void OnHorizontalOffsetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			double newValue = (double)args.NewValue;
			InertiaScrollViewer viewer = (InertiaScrollViewer)sender;
			// The inequality check stops a loop. Scrolling the inner ScrollViewer raises
			// ScrollChanged, and that handler writes this property back.
			if (viewer.InternalScrollViewer != null && viewer.InternalScrollViewer.HorizontalOffset != newValue)
			{
				viewer.InternalScrollViewer.ScrollToHorizontalOffset(newValue);
			}
		}

		private void OnHorizontalScrollAnimationCompleted(object sender, EventArgs args)
		{
			isHorizontalScrollStoryboardRunning = false;
		}

		private static void OnVerticalOffsetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			double newValue = (double)args.NewValue;
			InertiaScrollViewer viewer = (InertiaScrollViewer)sender;
			if (viewer.InternalScrollViewer != null && viewer.InternalScrollViewer.VerticalOffset != newValue)
			{
				viewer.InternalScrollViewer.ScrollToVerticalOffset(newValue);
			}
		}

		private void OnVerticalScrollAnimationCompleted(object sender, EventArgs args)
		{
			isVerticalScrollStoryboardRunning = false;
		}

		/// <summary>
		/// Gets the height available to scroll vertically.
		/// </summary>
		internal double ScrollableHeight
		{
			get
			{
				if (InternalScrollViewer == null)
				{
					return 0.0;
				}
				else
				{
					// Max keeps the value at 0 when the content is smaller than the viewport, so
					// clamping never targets a negative offset.
					return Math.Max(0, InternalScrollViewer.ExtentHeight - InternalScrollViewer.ViewportHeight);
				}
			}
		}

		/// <summary>
		/// Gets the width available to scroll horizontally.
		/// </summary>
		internal double ScrollableWidth
		{
			get
			{
				if (InternalScrollViewer == null)
				{
					return 0.0;
				}
				else
				{
					// Max keeps the value at 0 when the content is narrower than the viewport.
					return Math.Max(0, InternalScrollViewer.ExtentWidth - InternalScrollViewer.ViewportWidth);
				}
			}
		}

		private void OnTouchDown(Point touchPoint, double timestamp)
		{
			// Any running inertia animation is frozen at the current offsets before a new drag
			// starts from them.
			StopAnimationWhileKeepingOffsetValues();

			initialVerticalOffset = VerticalOffset;
			initialHorizontalOffset = HorizontalOffset;

			inertiaProcessor.TouchDown(touchPoint.X, touchPoint.Y, timestamp);

			dragStartedPoint = touchPoint;
			previousDragPoint = touchPoint;
		}

		private void OnTouchMove(Point touchPoint, double timestamp)
		{
			if (!dragStartedPoint.HasValue || !previousDragPoint.HasValue)
			{
				return;
			}

			Point previousPoint = previousDragPoint.Value;
			Point startPoint = dragStartedPoint.Value;
			Point currentPoint = touchPoint;

			// A drag of at least CancelMouseInputDelta (10 units) from the start point passes null
			// to CaptureMouse, so a drag past that distance counts as a scroll rather than a
			// click.
			CancelMouseCaptureIfDraggedBeyondDelta(startPoint, touchPoint);

			inertiaProcessor.TouchMove(touchPoint.X, touchPoint.Y, timestamp);

			double deltaY = currentPoint.Y - previousPoint.Y;
			// The offset moves opposite to the finger. Dragging down by 30 lowers the offset by
			// 30, so the content follows the finger.
			initialVerticalOffset -= deltaY;
			BeginAnimatedVerticalScroll(TimeSpan.Zero, initialVerticalOffset);

			double deltaX = currentPoint.X - previousPoint.X;
			initialHorizontalOffset -= deltaX;
			BeginAnimatedHorizontalScroll(TimeSpan.Zero, initialHorizontalOffset);

			previousDragPoint = currentPoint;
		}

		private void OnTouchScrollWithInertia(object sender, InertiaScrollEventArgs args)
		{
			ScrollTouchVerticalWithInertia(args.YScrollDelta, args.YDuration);
			ScrollTouchHorizontalWithInertia(args.XScrollDelta, args.XDuration);
		}

		private void OnTouchUp()
		{
			inertiaProcessor.TouchUp();
			// Only the previous point is cleared. OnTouchMove then ignores moves until the next
			// touch down records a new point.
			previousDragPoint = null;
		}

		private static void OnVelocityDistanceRatioChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			InertiaScrollViewer viewer = (InertiaScrollViewer)sender;
			double distanceRatio = (double)args.NewValue;
			// Changes to this property are forwarded to the processor, because the processor does
			// the velocity maths.
			viewer.InertiaProcessor.VelocityDistanceRatio = distanceRatio;
		}

		private static void OnVelocityTimeRatioChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			InertiaScrollViewer viewer = (InertiaScrollViewer)sender;
			double velocityTimeRatio = (double)args.NewValue;
			viewer.InertiaProcessor.VelocityTimeRatio = velocityTimeRatio;
		}

		/// <summary>
		/// Gets the <see cref="ScrollContentPresenter"/> part.
		/// </summary>
		internal ScrollContentPresenter ScrollContentPresenter { get; private set; }

		private void ScrollTouchHorizontalWithInertia(double xScrollDelta, TimeSpan xDuration)
		{
			if (IsScrollingPastHorizontalLimit(xScrollDelta))
			{
				return;
			}

			double toValue = GetSnappedAnimationHorizontalToValue(xScrollDelta);

			TimeSpan animationDuration = GetSnappedAnimationHorizontalDuration(xScrollDelta, xDuration);

			BeginAnimatedHorizontalScroll(animationDuration, toValue);
		}

		private void ScrollTouchVerticalWithInertia(double yScrollDelta, TimeSpan yDuration)
		{
			if (IsScrollingPastVerticalLimit(yScrollDelta))
			{
				return;
			}

			double toValue = GetSnappedAnimationVerticalToValue(yScrollDelta);

			TimeSpan animationDuration = GetSnappedAnimationVerticalDuration(yScrollDelta, yDuration);

			BeginAnimatedVerticalScroll(animationDuration, toValue);
		}

		private void StopAnimationWhileKeepingOffsetValues()
		{
			//Cancel horizontal animation while keeping values
			BeginAnimatedHorizontalScroll(TimeSpan.Zero, HorizontalOffset);

			//Cancel vertical animation while keeping values
			BeginAnimatedVerticalScroll(TimeSpan.Zero, VerticalOffset);
		}

		/// <summary>
		/// Gets or sets the easing function to use for animating the scroll offset.
		/// </summary>
		public IEasingFunction EasingFunction
		{
			get { return (IEasingFunction)GetValue(EasingFunctionProperty); }
			set { SetValue(EasingFunctionProperty, value); }
		}

		/// <summary>
		/// Gets the value of the HandleTouchEvents attached property for a specified DependencyObject.
		/// </summary>
		/// <param name="target">The DependencyObject.</param>
		/// <returns>The HandleTouchEvents property value of the object.</returns>
		public static bool GetHandleTouchEvents(DependencyObject target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			
			return (bool)target.GetValue(HandleTouchEventsProperty);
		}

		/// <summary>
		/// Gets or sets the horizontal offset of the scroll viewer's content.
		/// </summary>
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating if horizontal scrolling is enabled.
		/// </summary>
		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
			set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
		}

		/// <inheritdoc />
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Handlers are detached from the old template's ScrollViewer before the new one is
			// looked up, so they do not run twice.
			if (InternalScrollViewer != null)
			{
				UnloadPreviousInternalScrollViewer();
			}

			InternalScrollViewer = (System.Windows.Controls.ScrollViewer)GetTemplateChild(PartScrollViewer);
			// The presenter is looked up here and again when the ScrollViewer loads, because it
			// may not be in the visual tree until then.
			ScrollContentPresenter = InternalScrollViewer.FindVisualChild<ScrollContentPresenter>(PartScrollContentPresenter);

			InternalScrollViewer.Loaded += OnInternalScrollViewerLoaded;
			InternalScrollViewer.ScrollChanged += OnInternalScrollViewerScrollChanged;
		}

		/// <summary>
		/// Handles the load event for the internal scroll viewer.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="args">The routed event arguments.</param>
		public void OnInternalScrollViewerLoaded(object sender, RoutedEventArgs args)
		{
			ScrollContentPresenter = InternalScrollViewer.FindVisualChild<ScrollContentPresenter>(PartScrollContentPresenter);
		}

		/// <summary>
		/// Sets the value of the HandleTouchEvents attached property to a specified object.
		/// </summary>
		/// <param name="target">The DependencyObject.</param>
		/// <param name="value">The HandleTouchEvents property value of the target.</param>
		public static void SetHandleTouchEvents(DependencyObject target, bool value)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			target.SetValue(HandleTouchEventsProperty, value);
		}

		/// <summary>
		/// Gets or sets the velocity distance ratio.
		/// </summary>
		public double VelocityDistanceRatio
		{
			get { return (double)GetValue(VelocityDistanceRatioProperty); }
			set { SetValue(VelocityDistanceRatioProperty, value); }
		}

		/// <summary>
		/// Gets or sets the velocity time ratio.
		/// </summary>
		public double VelocityTimeRatio
		{
			get { return (double)GetValue(VelocityTimeRatioProperty); }
			set { SetValue(VelocityTimeRatioProperty, value); }
		}

		/// <summary>
		/// Gets or sets the vertical offset of the scroll viewer's content.
		/// </summary>
		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating if vertical scrolling is enabled.
		/// </summary>
		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
			set { SetValue(VerticalScrollBarVisibilityProperty, value); }
		}

		private void CancelMouseCaptureIfDraggedBeyondDelta(Point startPoint, Point currentPoint)
		{
			if (startPoint.DistanceTo(currentPoint) >= CancelMouseInputDelta)
			{
				CaptureMouse(null);
			}
		}

		private double GetUnfinishedHorizontalScrollDelta()
		{
			return GetUnfinishedScrollDelta(horizontalScrollAnimation, HorizontalOffset);
		}

		/// <summary>
		/// Returns the distance a running animation has not covered yet. Wheel turns in quick
		/// succession then add up instead of restarting from the current position. For example, if
		/// an animation is heading to 500 from 420 and a new turn gives 120, the total delta is 200
		/// and the target is 620 before clamping.
		/// </summary>
		private double GetUnfinishedScrollDelta(DoubleAnimation animation, double offset)
		{
			double currentDelta = 0;

			if (isVerticalScrollStoryboardRunning || isHorizontalScrollStoryboardRunning)
			{
				if (animation != null)
				{
					if (animation.To != null)
					{
						currentDelta = animation.To.Value - offset;
					}
				}
			}
			return currentDelta;
		}

		private double GetUnfinishedVerticalScrollDelta()
		{
			return GetUnfinishedScrollDelta(verticalScrollAnimation, VerticalOffset);
		}

		private void OnMouseWheelScrollWithInertia(object sender, InertiaScrollEventArgs args)
		{
			// With no vertical room to scroll, the wheel's Y delta scrolls horizontally instead. A
			// plain wheel can then still move content that scrolls only sideways.
			if (InternalScrollViewer.ScrollableHeight == 0)
			{
				ScrollMouseWheelHorizontalWithInertia(args.YScrollDelta, args.YDuration);
			}
			else
			{
				ScrollMouseWheelVerticalWithInertia(args.YScrollDelta, args.YDuration);
			}
		}

		/// <summary>
		/// Scrollbar, keyboard and code scrolling of the inner ScrollViewer are copied into this
		/// control's offsets through a zero-length animation. A held animation value would
		/// otherwise put the old offset back.
		/// </summary>
		private void OnInternalScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			//start animation to sync internal scrollviewer and view model with explicit scrolling, slider, scrollbar etc.
			if(e.HorizontalChange != 0)
			{
				if(e.HorizontalOffset != HorizontalOffset)
				{
					BeginAnimatedHorizontalScroll(TimeSpan.Zero,e.HorizontalOffset);
				}
			}

			if(e.VerticalChange != 0)
			{
				if(e.VerticalOffset != VerticalOffset)
				{
					BeginAnimatedVerticalScroll(TimeSpan.Zero,e.VerticalOffset);
				}				
			}
		}

		private void ScrollMouseWheelHorizontalWithInertia(double delta, TimeSpan duration)
		{
			// The remaining part of the previous animation must be added before the limit check
			// and clamping, because both work on the combined delta.
			delta += GetUnfinishedHorizontalScrollDelta();

			if (IsScrollingPastHorizontalLimit(delta))
			{
				return;
			}

			double toValue = GetSnappedAnimationHorizontalToValue(delta);

			TimeSpan animationDuration = GetSnappedAnimationHorizontalDuration(delta, duration);

			BeginAnimatedHorizontalScroll(animationDuration, toValue);
		}

		private void ScrollMouseWheelVerticalWithInertia(double delta, TimeSpan duration)
		{
			delta += GetUnfinishedVerticalScrollDelta();

			if (IsScrollingPastVerticalLimit(delta))
			{
				return;
			}

			double toValue = GetSnappedAnimationVerticalToValue(delta);

			TimeSpan animationDuration = GetSnappedAnimationVerticalDuration(delta, duration);

			BeginAnimatedVerticalScroll(animationDuration, toValue);
		}

		private void UnloadPreviousInternalScrollViewer()
		{
			InternalScrollViewer.Loaded -= OnInternalScrollViewerLoaded;
			InternalScrollViewer.ScrollChanged -= OnInternalScrollViewerScrollChanged;

			ScrollContentPresenter = null;
			InternalScrollViewer = null;
		}

		/// <summary>
		/// Occurs when the mouse wheel's state is changed.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">A <see cref="InputMouseWheelEventArgs" /> with event data.</param>
		protected override void OnInputPreviewMouseWheel(object sender, InputMouseWheelEventArgs args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}

			// Ensure this is the right scroll viewer
			var mouseWheelFrame = args.MouseWheelFrame as InputMouseWheelFrame;
			if (mouseWheelFrame != null)
			{
				if (mouseWheelFrame.WrappedEventArgs != null)
				{
					// Walks up from the element under the mouse to the nearest
					// InertiaScrollViewer. If that viewer is a nested one, this viewer returns
					// without handling the event, so the inner viewer scrolls alone.
					for (var parent = mouseWheelFrame.WrappedEventArgs.OriginalSource as Visual; parent != null; parent = VisualTreeHelper.GetParent(parent) as Visual)
					{
						InertiaScrollViewer parentScrollViewer = parent as InertiaScrollViewer;
						if (parentScrollViewer != null)
						{
							if (parentScrollViewer == this)
								break;

							return;
						}
					}
				}
			}

			// Marks the wheel event handled so the template's ScrollViewer does not scroll the
			// content a second time without inertia.
			args.MouseWheelFrame.Handled = true;
			inertiaProcessor.MouseWheelScroll(args.MouseWheelFrame.Delta);
		}

		/// <summary>
		/// Occurs when the state of the touch screen is changes.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">A <see cref="InputTouchEventArgs" /> with event data.</param>
		protected override void OnInputPreviewTouchDown(object sender, InputTouchEventArgs args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}

			double timestamp = GetTimestamp();
			var touchPoint = args.GetTouchPoint(this);

			// A touch only starts a drag when it falls inside the content presenter. Touches
			// elsewhere, such as on the scrollbars, are left alone.
			if (IsWithinBounds(touchPoint.Position))
			{
				OnTouchDown(touchPoint.Position, timestamp);
			}
		}

		/// <summary>
		/// Occurs when the state of the touch screen is changing.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">A <see cref="InputTouchEventArgs" /> with event data.</param>
		protected override void OnInputPreviewTouchMove(object sender, InputTouchEventArgs args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}
			var touchPoint = args.GetTouchPoint(this);
			double timestamp = GetTimestamp();

			OnTouchMove(touchPoint.Position, timestamp);
		}

		/// <summary>
		/// Occurs when the state of the touch screen has changed to no longer being touched.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">A <see cref="InputTouchEventArgs" /> with event data.</param>
		protected override void OnInputPreviewTouchUp(object sender, InputTouchEventArgs args)
		{
			OnTouchUp();
		}
	}
}
