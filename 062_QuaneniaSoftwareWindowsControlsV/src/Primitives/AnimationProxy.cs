using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Compatibility;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives
{
	/// <summary>
	/// Serves as a proxy property that can be animated.
	/// </summary>
	internal class AnimationProxy : FrameworkElement
	{
		// Local animation properties
		private Storyboard storyboard;
		/// <summary>
		/// Invoked at most once per Begin, and only after Begin has armed callCompletedAction.
		/// </summary>
		private SimpleAction completedAction;
		/// <summary>
		/// Guards against a double call. End calls the completion handler directly, and the
		/// storyboard's own Completed event may then fire as well; only the first of these runs the
		/// action.
		/// </summary>
		private bool callCompletedAction;
		/// <summary>
		/// Milliseconds; used for both the animation and the storyboard so they end together.
		/// </summary>
		private const double DefaultDuration = 500.0;

		/// <summary>
		/// Occurs when the animation proxy progress has changed.
		/// </summary>
		[Description("Occurs when the animation proxy progress has changed.")]
		public event RoutedEventHandler ProgressChanged {
			add { AddHandler(ProgressChangedEvent, value); }
			remove { RemoveHandler(ProgressChangedEvent, value); }
		}

		/// <summary>
		/// Identifies the ProgressChanged routed event.
		/// This field is read-only.
		/// </summary>
		public static readonly RoutedEvent ProgressChangedEvent = EventManager.RegisterRoutedEvent(
			"ProgressChanged", 
			RoutingStrategy.Direct, 
			typeof(RoutedEventHandler), 
			typeof(AnimationProxy));

		/// <summary>
		/// Identifies the Progress dependency property.
		/// This field is read-only.
		/// </summary>
		private static readonly DependencyProperty ProgressProperty = DependencyPropertyEx.Register(
			"Progress",
			typeof(double),
			typeof(AnimationProxy),
			new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(OnProgressPropertyValueChanged)));

		/// <summary>
		/// Initializes a new instance of the AnimationProxy class.
		/// </summary>
		/// <param name="completedAction">The action to call once the animation completes.</param>
		[SuppressMessage("Microsoft.Portability","CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		public AnimationProxy(SimpleAction completedAction) {
			// May be null, in which case completion runs no action.
			this.completedAction = completedAction;

			// Create the double animation
			DoubleAnimation animation = new DoubleAnimation();
			animation.Duration = new Duration(TimeSpan.FromMilliseconds(DefaultDuration));
			animation.From = 0.0;
			animation.To = 1.0;
			// The storyboard targets this proxy's private Progress property. Listeners observe
			// Progress through ProgressChanged rather than by binding.
			Storyboard.SetTarget(animation, this);
			Storyboard.SetTargetProperty(animation, new PropertyPath(ProgressProperty));
			
			// Create the storyboard
			storyboard = new Storyboard();
			storyboard.Duration = new Duration(TimeSpan.FromMilliseconds(DefaultDuration));
			// HoldEnd keeps Progress at 1 after completion, so it does not snap back to 0 and
			// raise a spurious ProgressChanged.
			storyboard.FillBehavior = FillBehavior.HoldEnd;
			storyboard.Children.Add(animation);
			storyboard.Completed += new EventHandler(OnStoryboardCompleted);
		}

		/// <summary>
		/// Called when the ProgressProperty dependency property is changed.
		/// </summary>
		private static void OnProgressPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// Raised on every animated tick as Progress moves from 0 to 1; handlers read Progress
			// to position their own visuals.
			AnimationProxy ap = d as AnimationProxy;
			if (ap != null)
				ap.RaiseEvent(new RoutedEventArgs(ProgressChangedEvent, ap));
		}

		/// <summary>
		/// Called when the storyboard has completed.
		/// </summary>
		private void OnStoryboardCompleted(object sender, EventArgs e) {
			// The flag is cleared before the action runs, so an action that calls Begin again
			// re-arms it without being cancelled.
			bool actionCalled = callCompletedAction;
			callCompletedAction = false;
			if ((actionCalled) && (completedAction != null))
				completedAction();
		}

		/// <summary>
		/// Begins the animation.
		/// </summary>
		[SuppressMessage("Microsoft.Portability","CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#Begin()")]
		public void Begin() {
			// Arming the flag before starting means a Completed event from an earlier run, which
			// was never armed, cannot run the action.
			callCompletedAction = true;
			storyboard.Begin();
		}

		/// <summary>
		/// Ends the animation.
		/// </summary>
		[SuppressMessage("Microsoft.Portability","CA1903:UseOnlyApiFromTargetedFramework", MessageId="System.Windows.Media.Animation.Storyboard.#SkipToFill()")]
		public void End() {
			// Jumps Progress to its final value of 1, then completes at once instead of waiting
			// for the Completed event.
			storyboard.SkipToFill();
			OnStoryboardCompleted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the animation progress.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Progress {
			get { return (double)GetValue(ProgressProperty); }
			set { SetValue(ProgressProperty, value); }
		}
	}
}
