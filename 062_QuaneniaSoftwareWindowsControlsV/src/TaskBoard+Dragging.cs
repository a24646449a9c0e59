using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Views {
    /// <summary>
    /// Maintains a card drag animation based on an instance of a target <see cref="DependencyObject"/>.
    /// </summary>
    internal class TaskBoardDragAnimationManager {
        // Members
        private Random random = new Random();
        /// <summary>
        /// Only the magnitude is used, so a negative value tilts the card the same way as a
        /// positive one.
        /// </summary>
        private double  maxRotationAngle;
        private string  rotationAnglePropertyName;
        private DependencyObject targetObject;
        private DragDirection   dragDirection;
        /// <summary>
        /// MinValue marks that no move has been seen yet; the first NotifyMove only records a
        /// starting point.
        /// </summary>
        private DateTime        startDateTime = DateTime.MinValue;
        private Point           startLocation;
        /// <summary>
        /// Seconds for the first key frame before it is scaled by the velocity factor. The second
        /// key frame always lands at 0.5 + 0.7 = 1.2 seconds, whatever the factor.
        /// </summary>
        private const double AnimationToDragRotationTime = 0.5;
        private const double AnimationToZeroRotationTime = 0.7;
        /// <summary>
        /// Moves closer together than 0.1 seconds are merged into one sample. The same value is
        /// also the floor of the velocity factor.
        /// </summary>
        private const double EventCombineTimeThreshold   = 0.1;
        /// <summary>
        /// The velocity in units per second at which the tilt reaches its full angle.
        /// </summary>
        private const double VelocityFactorDivisor       = 200;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskBoardDragAnimationManager"/> class.
        /// </summary>
        /// <param name="targetObject">A <see cref="DependencyObject"/> reference on which to animate the rotation angle.</param>
        /// <param name="rotationAnglePropertyName">The name of the rotation angle property on the target.</param>
        /// <param name="maxRotationAngle">The maximum angle of rotation.</param>
        /// <exception cref="System.ArgumentNullException"><c>targetObject</c> is <c>null</c>.</exception>
        public TaskBoardDragAnimationManager(DependencyObject targetObject, string rotationAnglePropertyName, double maxRotationAngle) {
            // Validate parameters
            if (targetObject == null)
                throw new ArgumentNullException("targetObject");
            // An empty name is rejected too, because it could not form a usable property path for
            // the storyboard.
            if (String.IsNullOrEmpty(rotationAnglePropertyName))
                throw new ArgumentNullException("rotationAnglePropertyName");

            // Initialize
            this.targetObject            = targetObject;
            this.rotationAnglePropertyName = rotationAnglePropertyName;
            this.maxRotationAngle          = maxRotationAngle;
        }

        /// <summary>
        /// Animates rotation with a double animation target.
        /// </summary>
        /// <param name="targetValue">The angle of rotation to travel to in degrees.</param>
        /// <param name="animationFactor">The factor applied to the duration of the rotation.</param>
        private void AnimateRotationAngle(double targetValue, double animationFactor) {
            // Create rotation animation
            CreateRotationAnimationStoryboard(targetValue, animationFactor).Begin();
        }

        /// <summary>
        /// Creates a rotation animation using a <see cref="System.Windows.Media.Animation.Storyboard"/> and then returns it.
        /// </summary>
        /// <param name="targetValue">The angle of rotation to travel to in degrees.</param>
        /// <param name="animationFactor">The factor applied to the duration of the rotation.</param>
        private System.Windows.Media.Animation.Storyboard CreateRotationAnimationStoryboard(double targetValue, double animationFactor) {
            // Create rotation angle animation
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard {
                Children = {
                    new System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames {
                        // The first frame tilts the card and the second always eases back to zero.
                        // The card therefore swings and settles even while it is still being
                        // dragged.
                        KeyFrames = {
                            // Rotate the item to the appropriate angle
                            new System.Windows.Media.Animation.EasingDoubleKeyFrame {
                                // The first key time is factor × 0.5 seconds, so a factor of 0.1
                                // reaches the tilt in 0.05 seconds. The return frame stays fixed
                                // at 1.2 seconds.
                                EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut },
                                KeyTime = TimeSpan.FromSeconds(animationFactor * AnimationToDragRotationTime),
                                Value   = targetValue
                            },
                            // Repeat a back-ease to bounce it back
                            new System.Windows.Media.Animation.EasingDoubleKeyFrame {
                                EasingFunction = new System.Windows.Media.Animation.BackEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut },
                                KeyTime = TimeSpan.FromSeconds(AnimationToDragRotationTime + AnimationToZeroRotationTime),
                                Value   = 0
                            }
                        }
                    }
                }
            };

            // Set target
            System.Windows.Media.Animation.Storyboard.SetTarget(storyboard, this.targetObject);
            // The path is parsed against the target, so it must resolve on that object, for
            // example a RenderTransform that is a RotateTransform.
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(storyboard, new PropertyPath(this.rotationAnglePropertyName));

            // Return it
            return storyboard;
        }

        /// <summary>
        /// Notifies helper that the card drag is complete.
        /// </summary>
        public void NotifyComplete() {
            // The quick reset to zero runs only for FrameworkElement targets. For any other target
            // the last angle is left as it is.
            FrameworkElement element = this.targetObject as FrameworkElement;
            if (element != null)
                element.AnimateDoubleProperty(this.rotationAnglePropertyName, 0, 0.2);
        }

        /// <summary>
        /// Notifies helper of card move in order to adjust swing.
        /// </summary>
        /// <param name="location">The location of the card.</param>
        public void NotifyMove(Point location) {
            // Wall-clock time is used, so a system clock change during a drag skews the computed
            // velocity.
            DateTime currentDateTime = DateTime.Now;
            if (this.startDateTime == DateTime.MinValue) {
                this.startDateTime = currentDateTime;
                this.startLocation = location;
            }
            else {
                // This elapsed time is the gap since the last sample that was acted on, not since
                // the previous event.
                double totalSeconds = (currentDateTime - this.startDateTime).TotalSeconds;
                if (totalSeconds > EventCombineTimeThreshold) {
                    // Only horizontal movement affects the tilt. A difference of zero counts as
                    // Left.
                    double difference = location.X - this.startLocation.X;
                    DragDirection newDirection = difference > 0 ? DragDirection.Right : DragDirection.Left;

                    // Calculate new rotation
                    if (Math.Abs(difference) > 1) {
                        // The divisor is floored at 0.1 seconds, so velocity cannot blow up. Here
                        // totalSeconds is already above 0.1, so the floor does not change the
                        // result.
                        double velocity           = Math.Abs(difference / Math.Max(EventCombineTimeThreshold, totalSeconds));
                        // The factor is clamped to the range 0.1 to 1. For example, 60 units in
                        // 0.15 seconds gives 400 per second, and 400 / 200 = 2, which clamps to 1.
                        double factor             = Math.Max(EventCombineTimeThreshold, Math.Min(1, velocity / VelocityFactorDivisor));
                        // The tilt is the maximum angle times the factor, plus up to one degree of
                        // random jitter, signed by the direction. With a maximum of 5 and a factor
                        // of 0.5, that is about 2.5 to 3.5 degrees.
                        double animationToAmount  = ((difference > 0) ? 1 : -1) * ((Math.Abs(this.maxRotationAngle) * factor) + this.random.NextDouble());
                        // A change of direction uses the full 0.5 second lead-in instead of the
                        // quicker scaled one. The first real sample also counts as a change,
                        // because the direction starts as None.
                        this.AnimateRotationAngle(animationToAmount, (this.dragDirection != newDirection) ? 1 : factor);
                    }

                    // Set state
                    this.dragDirection = newDirection;
                    // The baseline resets even when the move was 1 unit or less, so slow creeping
                    // never builds up into a tilt.
                    this.startDateTime = currentDateTime;
                    this.startLocation = location;
                }
            }
        }

        /// <summary>
        /// Enumeration of drag directions.
        /// </summary>
        private enum DragDirection {
            None,
            Left,
            Right
        }
    }

    /// <summary>
    /// Represents a helper class which will scroll a source <see cref="ScrollViewer"/> and optionally a target <see cref="ScrollViewer"/> based
    /// on the location of the mouse within a specified area of the corresponding scroll viewer.  This helper is useful for automatically scrolling a
    /// <see cref="ScrollViewer"/> containing movable blocks when the user's mouse is being dragged around it.
    /// </summary>
    internal class TaskBoardDragScrollManager {
        // Members
        private InputPointerEventArgs lastEventArgs = null;
        private Point?            location          = null;
        private Orientation       primaryOrientation;
        private ScrollViewer      primaryScrollViewer;
        private Action<InputPointerEventArgs> scrollCallback;
        private Orientation       secondaryOrientation;
        private ScrollViewer      secondaryScrollViewer;
        private DispatcherTimer   timer = null;
        /// <summary>
        /// The maximum amount scrolled per tick, reached only when the pointer is at or beyond the
        /// edge.
        /// </summary>
        private const double ScrollExtent          = 25;
        /// <summary>
        /// The width of the band along each edge that triggers scrolling.
        /// </summary>
        private const double ScrollHoverAreaExtent = 40;
        /// <summary>
        /// A 10 ms interval. DispatcherTimer ticks are only approximate, so the scroll speed
        /// depends on how often ticks actually fire.
        /// </summary>
        private const double TimerTickInterval     = 0.01;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskBoardDragScrollManager"/> class.
        /// </summary>
        /// <param name="primaryPanel">The primary panel for determining mouse location.</param>
        /// <param name="primaryOrientation">The orientation of the primary panel.</param>
        /// <param name="secondaryPanel">The secondary panel.  The primary panel will be transformed to this panel's coordinates.</param>
        /// <param name="secondaryOrientation">The orientation of the secondary panel.</param>
        /// <param name="scrollCallback">A delegate to call when a scroll occurs.</param>
        public TaskBoardDragScrollManager(Panel primaryPanel, Orientation primaryOrientation, Panel secondaryPanel, Orientation secondaryOrientation, Action<InputPointerEventArgs> scrollCallback) {
            // Initialize
            this.primaryOrientation   = primaryOrientation;
            this.secondaryOrientation = secondaryOrientation;
            this.scrollCallback       = scrollCallback;

            // Find scroll viewer parents for primary and secondary panels
            this.UpdatePrimaryScrollViewer(primaryPanel);
            if (secondaryPanel != null)
                this.UpdateSecondaryScrollViewer(secondaryPanel);
        }

        /// <summary>
        /// Checks to see if the specified location is within an edge of the ScrollViewer, in which case it is scrolled.
        /// </summary>
        /// <param name="scrollViewer">The <see cref="ScrollViewer"/> to scroll.</param>
        /// <param name="orientation">The orientation of the scroller.</param>
        /// <returns><c>true</c> if the <see cref="ScrollViewer"/> was scrolled; otherwise, <c>false</c>.</returns>
        private static bool CheckForScroll(ScrollViewer scrollViewer, Orientation orientation, bool requireWithinBounds, Point? location) {
            // Check for any scroll
            if ((location != null) && (scrollViewer != null)) {
                // Check based on orientation
                switch (orientation) {
                    // The speed grows linearly with how deep the pointer is into the band. At X =
                    // 10 the scroll is (40 − 10) / 40 × 25 = 18.75 per tick.
                    case Orientation.Horizontal:           // Scroll horizontally
                        // Ensure that location is in bounds
                        if ((!requireWithinBounds) || ((location.Value.X >= 0) && (location.Value.X < scrollViewer.ActualWidth))) {
                            // The leading-edge test comes first. In a viewer narrower than 80, a
                            // point inside both bands scrolls backward only.
                            if (location.Value.X < ScrollHoverAreaExtent) {
                                if (scrollViewer.HorizontalOffset > 0) {
                                    // Negative coordinates are clamped to 0, so the speed never
                                    // goes above 25.
                                    double scrollAmount = (ScrollHoverAreaExtent - Math.Max(0, location.Value.X)) / ScrollHoverAreaExtent * ScrollExtent;
                                    scrollViewer.ScrollToHorizontalOffset(Math.Max(0, scrollViewer.HorizontalOffset - scrollAmount));
                                    return true;
                                }
                            }
                            else if (location.Value.X >= (scrollViewer.ActualWidth - ScrollHoverAreaExtent)) {
                                // A viewer already at its end returns false, so the secondary
                                // viewer gets a chance to scroll.
                                if (scrollViewer.HorizontalOffset < scrollViewer.ScrollableWidth) {
                                    // The distance to the far edge is clamped at 0, so a pointer
                                    // past the edge scrolls at the full 25.
                                    double scrollAmount = (ScrollHoverAreaExtent - Math.Max(0, scrollViewer.ActualWidth - location.Value.X)) / ScrollHoverAreaExtent * ScrollExtent;
                                    scrollViewer.ScrollToHorizontalOffset(Math.Min(scrollViewer.ScrollableWidth, scrollViewer.HorizontalOffset + scrollAmount));
                                    return true;
                                }
                            }
                        }
                        break;

                    // The same rules as the horizontal case, applied to Y and the height.
                    case Orientation.Vertical:           // Scroll vertically
                        // Ensure that location is in bounds
                        if ((!requireWithinBounds) || ((location.Value.Y >= 0) && (location.Value.Y < scrollViewer.ActualHeight))) {
                            if (location.Value.Y < ScrollHoverAreaExtent) {
                                if (scrollViewer.VerticalOffset > 0) {
                                    double scrollAmount = (ScrollHoverAreaExtent - Math.Max(0, location.Value.Y)) / ScrollHoverAreaExtent * ScrollExtent;
                                    scrollViewer.ScrollToVerticalOffset(Math.Max(0, scrollViewer.VerticalOffset - scrollAmount));
                                    return true;
                                }
                            }
                            else if (location.Value.Y >= (scrollViewer.ActualHeight - ScrollHoverAreaExtent)) {
                                if (scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight) {
                                    double scrollAmount = (ScrollHoverAreaExtent - Math.Max(0, scrollViewer.ActualHeight - location.Value.Y)) / ScrollHoverAreaExtent * ScrollExtent;
                                    scrollViewer.ScrollToVerticalOffset(Math.Min(scrollViewer.ScrollableHeight, scrollViewer.VerticalOffset + scrollAmount));
                                    return true;
                                }
                            }
                        }
                        break;
                }
            }

            // False means nothing was scrolled: there was no location or viewer, the pointer was
            // out of bounds, it was outside the bands, or the viewer was already at its limit.
            return false;
        }

        /// <summary>
        /// Invokes the scroll callback if is has been set.
        /// </summary>
        private void InvokeScrollCallback() {
            // The callback replays the last pointer args, so the consumer can re-evaluate the drop
            // position after content moves under a still pointer.
            if ((this.scrollCallback != null) && (this.lastEventArgs != null))
                this.scrollCallback(this.lastEventArgs);
        }

        /// <summary>
        /// Called after each tick of the drag scroll timer.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event arguments.</param>
        private void OnTimerTick(object sender, EventArgs e) {
            // Check the primary panel
            if (CheckForScroll(this.primaryScrollViewer, this.primaryOrientation, this.secondaryScrollViewer != null, this.location)) {
                // At most one viewer scrolls per tick. The primary takes priority.
                this.InvokeScrollCallback();
                return;
            }

            // The primary requires the point to be within its bounds only when a secondary exists.
            // That way a point outside the primary falls through to the secondary.
            if ((this.location != null) && (this.secondaryScrollViewer != null)) {
                // Get the location and convert it to the target scroll viewer's panel
                var transformedLocation = this.primaryScrollViewer
                    .TransformToVisual(this.secondaryScrollViewer)
                    .Transform(this.location.Value);

                // Check the secondary panel            
                if (CheckForScroll(this.secondaryScrollViewer, this.secondaryOrientation, false, transformedLocation))
                    this.InvokeScrollCallback();
            }
        }

        /// <summary>
        /// Starts the drag timer.
        /// </summary>
        private void StartTimer() {
            // The timer is created once and then reused across drags and panel changes.
            if (this.timer == null) {
                this.timer = new DispatcherTimer();
                this.timer.Interval = TimeSpan.FromSeconds(TimerTickInterval);
                this.timer.Tick += new EventHandler(this.OnTimerTick);
            }

            // The timer keeps ticking while the pointer is still, which is what scrolls a hovering
            // drag.
            this.timer.Start();
        }

        /// <summary>
        /// Stops the drag timer.
        /// </summary>
        private void StopTimer() {
            if (this.timer != null)
                this.timer.Stop();
        }

        /// <summary>
        /// Updates the primary scroll viewer.
        /// </summary>
        /// <param name="panel">The <see cref="Panel"/> in the <see cref="ScrollViewer"/>.</param>
        /// <exception cref="System.ArgumentNullException"><c>panel</c> is <c>null</c>.</exception>
        private void UpdatePrimaryScrollViewer(Panel panel) {
            // Validate parameters
            if (panel == null)
                throw new ArgumentNullException("panel");

            // Lookup scroll viewer
            this.primaryScrollViewer = panel.GetAncestor<ScrollViewer>();
        }

        /// <summary>
        /// Updates the secondary scroll viewer.
        /// </summary>
        /// <param name="panel">The <see cref="Panel"/> in the <see cref="ScrollViewer"/>.</param>
        /// <exception cref="System.ArgumentNullException"><c>panel</c> is <c>null</c>.</exception>
        private void UpdateSecondaryScrollViewer(Panel panel) {
            // Validate parameters
            if (panel == null)
                throw new ArgumentNullException("panel");

            // Lookup scroll viewer
            this.secondaryScrollViewer = panel.GetAncestor<ScrollViewer>();
        }

        /// <summary>
        /// Gets the primary <see cref="ScrollViewer"/>.
        /// </summary>
        public ScrollViewer PrimaryScrollViewer { get { return this.primaryScrollViewer; } }

        /// <summary>
        /// Notifies helper that the card drag is complete.
        /// </summary>
        public void NotifyComplete() {
            // Clearing the location also makes the next NotifyMove restart the timer.
            this.location = null;

            this.StopTimer();
        }

        /// <summary>
        /// Notifies helper of a panel change.
        /// </summary>
        /// <param name="panel">The new <see cref="Panel"/> being dragged over.</param>
        public void NotifyPanelChange(Panel panel) {
            // Nothing scrolls until the next move supplies a location relative to the new viewer.
            // That move restarts the timer because the location is null.
            this.StopTimer();

            this.UpdatePrimaryScrollViewer(panel);
            this.location      = null;
            this.lastEventArgs = null;
        }

        /// <summary>
        /// Notifies helper of card move in order to adjust scroll.
        /// </summary>
        /// <param name="e">The pointer event arguments from which the location relative to the primary scroll viewer is taken.</param>
        public void NotifyMove(InputPointerEventArgs e) {
            // A panel with no ScrollViewer ancestor ignores moves and never starts the timer.
            if (this.primaryScrollViewer == null)
                return;

            if (this.location == null)
                this.StartTimer();

            // The position is captured now, in primary-viewer coordinates. Ticks reuse it until
            // the next move.
            this.location      = e.GetPosition(this.primaryScrollViewer);
            this.lastEventArgs = e;
        }
    }
}
