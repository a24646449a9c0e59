namespace QuaneniaSoftware.Windows.Controls.Primitives {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using QuaneniaSoftware.Windows.Media;

	/// <summary>
	/// Represents a panel that animates child elements with their own <see cref="FrameworkElement.Width"/>, <see cref="FrameworkElement.Height"/> and <see cref="FrameworkElement.Margin"/> values.
	/// </summary>
	public abstract class AnimatedPanelBase : Panel {
		/// <summary>
		/// Holds the bounds being animated toward. default(Rect) means the child has no animated
		/// position yet, and any other value re-arranges the child from the change callback.
		/// </summary>
		private readonly static DependencyProperty CurrentAnimatedBoundsProperty = DependencyProperty.RegisterAttached("CurrentAnimatedBounds", typeof(Rect), typeof(AnimatedPanelBase), new FrameworkPropertyMetadata(default(Rect), OnCurrentAnimatedBoundsPropertyChanged));
		/// <summary>
		/// Defaults to Rect.Empty rather than default(Rect), so the first real target always counts
		/// as a change and an empty target is never acted on.
		/// </summary>
		private readonly static DependencyProperty TargetBoundsProperty = DependencyProperty.RegisterAttached("TargetBounds", typeof(Rect), typeof(AnimatedPanelBase), new FrameworkPropertyMetadata(Rect.Empty, OnTargetBoundsPropertyChanged));
		private bool isResettingAnimationState;
		/// <summary>
		/// Set only while SetTargetBounds runs, so the static target-bounds callback can read it
		/// through the ancestor panel.
		/// </summary>
		private bool requiresInstantAnimation;
		private const bool IsAnimationAllowed = true;

		/// <summary>
		/// Represents the animation duration (in seconds) for a fast animation.
		/// </summary>
		public const double AnimationDurationFast = 0.167;

		/// <summary>
		/// Represents the animation duration (in seconds) for an instant animation.
		/// </summary>
		public const double AnimationDurationInstant = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimatedPanelBase"/> class.
		/// </summary>
		protected AnimatedPanelBase() {
			// Clears animation state left from an earlier time in the tree before the panel is
			// used again. Derived panels can opt out through CanResetAnimationStateOnLoad.
			this.Loaded += new RoutedEventHandler(this.OnLoaded);
		}

		/// <summary>
		/// Animates a <see cref="Rect"/> property of an element.
		/// </summary>
		/// <param name="element">The element whose property should be animated.</param>
		/// <param name="property">The property which should be animated.</param>
		/// <param name="targetValue">The target value for the animation.</param>
		/// <param name="duration">The total animation duration, in seconds.</param>
		private static void AnimateRectProperty(FrameworkElement element, DependencyProperty property, Rect targetValue, double duration) {
			RectAnimation animation = new RectAnimation(targetValue, new Duration(TimeSpan.FromSeconds(duration)));
			// A zero-length animation jumps straight to the target, so it gets no easing.
			if (duration > 0)
				animation.EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseIn };
			// With HoldEnd, the property keeps the target value when the animation ends, so later
			// changes animate from it. It falls back to default(Rect) only when the animation is
			// removed, which is why that value is handled separately in the change callback.
			animation.FillBehavior = FillBehavior.HoldEnd;
			element.BeginAnimation(property, animation);
		}

		private static void ArrangeChildAtCurrentAnimatedBounds(UIElement child, Nullable<Rect> fallbackBounds = null) {
			Rect animatedBounds = AnimatedPanelBase.GetCurrentAnimatedBounds(child);
			// default(Rect) means no animated value. The child is then arranged at the fallback,
			// or left alone when there is none.
			if (animatedBounds != default(Rect)) {
				child.Arrange(animatedBounds);
				return;
			}
			if (fallbackBounds.HasValue)
				child.Arrange(fallbackBounds.Value);
		}

		/// <summary>
		/// Returns the current animated bounds for the specified element.
		/// </summary>
		/// <param name="obj">The element for which the property value is read.</param>
		/// <returns>The current animated bounds.</returns>
		/// <exception cref="ArgumentNullException">The specified element was <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).</exception>
		[AttachedPropertyBrowsableForChildren]
		private static Rect GetCurrentAnimatedBounds(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			return (Rect)obj.GetValue(CurrentAnimatedBoundsProperty);
		}

		/// <summary>
		/// Returns the target bounds for the specified element.
		/// </summary>
		/// <param name="obj">The element for which the property value is read.</param>
		/// <returns>The target bounds.</returns>
		/// <exception cref="ArgumentNullException">The specified element was <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).</exception>
		[AttachedPropertyBrowsableForChildren]
		private static Rect GetTargetBounds(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			return (Rect)obj.GetValue(TargetBoundsProperty);
		}

		/// <summary>
		/// Sets the target bounds for the specified element.
		/// </summary>
		/// <param name="obj">The element to which the property value is written.</param>
		/// <param name="value">The property value to set.</param>
		/// <exception cref="ArgumentNullException">The specified element was <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).</exception>
		private static void SetTargetBounds(DependencyObject obj, Rect value) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			obj.SetValue(TargetBoundsProperty, value);
		}

		private static void OnCurrentAnimatedBoundsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (obj is UIElement element) {
				// While animating, there can be rapid sets to a value of default(Rect) as the Animation timeline moves through
				// To prevent jittery animation, skip that rapid set
				if (default(Rect).Equals(e.NewValue)) {
					if (element is FrameworkElement frameworkElement) {
						// Check to see if there is an ancestor AnimatedPanelBase
						AnimatedPanelBase panel = VisualTreeHelperExtended.GetAncestor<AnimatedPanelBase>(element);
						// Outside a reset, values of default(Rect) are ignored. During
						// ResetAnimationState, removing the animations drops the value to
						// default(Rect), so the child is put straight at its target to keep its
						// place.
						if (panel?.isResettingAnimationState == true) {
							Rect targetBounds = AnimatedPanelBase.GetTargetBounds(frameworkElement);
							Rect currentBounds = GetCurrentAnimatedBounds(frameworkElement);
							// An empty target means bounds were never set, so there is nowhere to
							// arrange.
							if (targetBounds != currentBounds && (!targetBounds.IsEmpty))
								frameworkElement.Arrange(targetBounds);
						}
					}
				}
				else
					ArrangeChildAtCurrentAnimatedBounds(element);
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e) {
			if (this.CanResetAnimationStateOnLoad)
				ResetAnimationState();
		}

		private static void OnTargetBoundsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			Rect oldValue = (Rect)e.OldValue;
			Rect newValue = (Rect)e.NewValue;
			// Unchanged and empty targets are ignored.
			if ((oldValue != newValue) && (!newValue.IsEmpty)) {
				if (obj is UIElement element) {
					if (element is FrameworkElement frameworkElement) {
						// Check to see if there is an ancestor AnimatedPanelBase
						AnimatedPanelBase panel = VisualTreeHelperExtended.GetAncestor<AnimatedPanelBase>(element);
						if (panel != null) {
							Rect animatedBounds = GetCurrentAnimatedBounds(element);
							// Animation runs only when the theme enables it and the child already
							// has an animated position. A child placed for the first time still at
							// default(Rect) therefore jumps to its target instead of animating
							// from an empty rect.
							bool isAnimationAllowed = QuaneniaSoftware.Windows.Themes.ThemeManager.GetIsAnimationEnabled(panel.TemplatedParent ?? panel) && (animatedBounds != default(Rect));

							// Animate changes to the calculated update bounds
							var animationDuration = isAnimationAllowed && (!panel.requiresInstantAnimation) ? AnimatedPanelBase.AnimationDurationFast : AnimatedPanelBase.AnimationDurationInstant;
							// Even when instant, this replaces any running animation so it cannot
							// keep moving the child afterwards.
							AnimateRectProperty(frameworkElement, CurrentAnimatedBoundsProperty, newValue, animationDuration);

							// When animating, each tick re-arranges the child through the
							// CurrentAnimatedBounds callback. Otherwise the child is arranged at
							// the target below.
							if (isAnimationAllowed)
								return;
						}
					}

					// No animations are allowed so just arrange the target bounds
					element.Arrange(newValue);
				}
			}
		}

		/// <summary>
		/// Arranges the child with animations if permissible.
		/// </summary>
		/// <param name="child">The child to arrange with animations.</param>
		/// <param name="bounds">The target bounds of the child.</param>
		protected void ArrangeChildWithAnimation(UIElement child, Rect bounds) {
			this.ArrangeChildWithAnimation(child, bounds, false);
		}

		/// <summary>
		/// Arranges the child with animations if permissible.
		/// </summary>
		/// <param name="child">The child to arrange with animations.</param>
		/// <param name="bounds">The target bounds of the child.</param>
		/// <param name="instantaneous">
		/// <see langword="true"/> to skip animation; otherwise, <see langword="false"/>.
		/// </param>
		protected void ArrangeChildWithAnimation(UIElement child, Rect bounds, bool instantaneous) {
			// Children that are not FrameworkElements are arranged directly without animation.
			if (child is FrameworkElement element) {
				// Initially arrange the child there to make sure that any changed dimension properties
				//   are applied in the same pass though the actual bounds have not been reached
				AnimatedPanelBase.ArrangeChildAtCurrentAnimatedBounds(child, bounds);

				// Set the requirement flag if animation should be skipped
				this.requiresInstantAnimation = instantaneous;
				// try/finally makes sure a throw from the change callback cannot leave later
				// arranges instant.
				try {
					AnimatedPanelBase.SetTargetBounds(element, bounds);
				}
				finally {
					// Ensure that the flag is cleared
					this.requiresInstantAnimation = false;
				}
			}
			else
				child.Arrange(bounds);
		}

		/// <summary>
		/// Gets whether the animation state can be reset when the control raises the <see cref="FrameworkElement.Loaded"/> event.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if the animation state can be reset when the control raises the <see cref="FrameworkElement.Loaded"/> event; otherwise, <see langword="false"/>.
		/// </value>
		protected virtual bool CanResetAnimationStateOnLoad {
			get { return true; }
		}

		/// <summary>
		/// Resets the animation state of this animated panel.
		/// </summary>
		public void ResetAnimationState() {
			// OnCurrentAnimatedBoundsPropertyChanged reads this flag. It moves each child to its
			// target while the animations below are removed.
			isResettingAnimationState = true;
			try {
				foreach (UIElement child in Children)
					child.BeginAnimation(CurrentAnimatedBoundsProperty, null);
			}
			finally {
				isResettingAnimationState = false;
			}
		}
	}

}
