using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Views {
	/// <summary>
	/// Provides an animation to apply during an arrange operation.
	/// </summary>
	[DesignTimeVisible(false)]
	public class ArrangeAnimation : FrameworkElement, IArrangeAnimation {
		#region Fields
		
		/// <summary>
		/// Supplies random start and end positions when a coordinate of a move or translate point
		/// is infinity. It is seeded from the tick count at construction.
		/// </summary>
		private Random random = new Random(Environment.TickCount);
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ArrangeAnimation"/> class.
		/// </summary>
		public ArrangeAnimation() {
		}
		#endregion

		#region ArrangeUpdateAnimation Property

		/// <summary>
		/// Identifies the <see cref="ArrangeUpdateAnimation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ArrangeUpdateAnimationProperty = DependencyProperty.Register(
			"ArrangeUpdateAnimation",
			typeof(ArrangeAnimations),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(ArrangeAnimations.Move | ArrangeAnimations.Size)
		);
		
		/// <summary>
		/// Gets or sets the animations to use when a panel is updating because a child was added or removed.
		/// </summary>
		/// <value>The animations to use when a panel is updating because a child was added or removed.</value>
		public ArrangeAnimations ArrangeUpdateAnimation {
			get {
				return (ArrangeAnimations)this.GetValue(ArrangeUpdateAnimationProperty);
			}
			set {
				this.SetValue(ArrangeUpdateAnimationProperty, value);
			}
		}
		#endregion

		#region ArrangeUpdateDuration Property

		/// <summary>
		/// Identifies the <see cref="ArrangeUpdateDuration"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ArrangeUpdateDurationProperty = DependencyProperty.Register(
			"ArrangeUpdateDuration",
			typeof(Duration),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(250))),
			new ValidateValueCallback(QuaneniaSoftware.Windows.Data.ValidationHelper.ValidateDurationIsPositiveTimeSpan)
		);
		
		/// <summary>
		/// Gets or sets the length of time an element will take transition from one layout to another.
		/// </summary>
		/// <value>
		/// The <see cref="Duration"/> for the element transition from one layout to another.
		/// The default value is 250 milliseconds.
		/// </value>
		public Duration ArrangeUpdateDuration {
			get {
				return (Duration)this.GetValue(ArrangeUpdateDurationProperty);
			}
			set {
				this.SetValue(ArrangeUpdateDurationProperty, value);
			}
		}
		#endregion

		#region EnterAnimation Property

		/// <summary>
		/// Identifies the <see cref="EnterAnimation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EnterAnimationProperty = DependencyProperty.Register(
			"EnterAnimation",
			typeof(ArrangeAnimations),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(ArrangeAnimations.Fade)
		);
		
		/// <summary>
		/// Gets or sets the animations to use when an element enters the view area.
		/// </summary>
		/// <value>The animations to use when an element enters the view area.</value>
		public ArrangeAnimations EnterAnimation {
			get {
				return (ArrangeAnimations)this.GetValue(EnterAnimationProperty);
			}
			set {
				this.SetValue(EnterAnimationProperty, value);
			}
		}
		#endregion

		#region EnterDuration Property

		/// <summary>
		/// Identifies the <see cref="EnterDuration"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EnterDurationProperty = DependencyProperty.Register(
			"EnterDuration",
			typeof(Duration),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(250))),
			new ValidateValueCallback(QuaneniaSoftware.Windows.Data.ValidationHelper.ValidateDurationIsPositiveTimeSpan)
		);
		
		/// <summary>
		/// Gets or sets the length of time an element will take to move to a new location.
		/// </summary>
		/// <value>
		/// The <see cref="Duration"/> for the element in motion for the entering animation.
		/// The default value is 250 milliseconds.
		/// </value>
		public Duration EnterDuration {
			get {
				return (Duration)this.GetValue(EnterDurationProperty);
			}
			set {
				this.SetValue(EnterDurationProperty, value);
			}
		}
		#endregion

		#region GetAnimation Method
		
		/// <summary>
		/// Gets the animation to use based on the specified status.
		/// </summary>
		/// <param name="state">The <see cref="ArrangeState"/> associated with the element.</param>
		private ArrangeAnimations GetAnimation(ArrangeState state) {
			// Entering
			if (state.ArrangeStatus == ArrangeStatus.Entering)
				return this.EnterAnimation & ~ArrangeAnimations.Size;

			// Leaving
			else if (state.ArrangeStatus == ArrangeStatus.Leaving)
				return this.LeaveAnimation & ~ArrangeAnimations.Size;

			// Arrange Update
			else if (state.ArrangeStatus == ArrangeStatus.ArrangeUpdating)
				return this.ArrangeUpdateAnimation & ~(ArrangeAnimations.Fade | ArrangeAnimations.Rotate | ArrangeAnimations.Scale | ArrangeAnimations.Translate);

			// Layout Update
			else
				return this.LayoutUpdateAnimation & ~(ArrangeAnimations.Fade | ArrangeAnimations.Rotate | ArrangeAnimations.Scale | ArrangeAnimations.Translate);
		}
		#endregion

		#region GetStoryboard Method

		/// <summary>
		/// Gets an animation storyboard for the specified element.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Storyboard"/> to apply to the item.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		public virtual Storyboard GetStoryboard(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Skip if updating without any change
			if ((state.ArrangeStatus != ArrangeStatus.Entering) && (state.ArrangeStatus != ArrangeStatus.Leaving) && (state.ArrangeRect == state.PreviousArrangeRect) &&
				(state.Angle == state.PreviousAngle) && (state.Opacity == state.PreviousOpacity))
				return null;

			// Continue if UI element visible in view
			if (this.IsElementInView(panel, element, state)) {
				Storyboard result = new Storyboard();
				// HoldEnd keeps the final move, size, fade and translate values after playback.
				// Rotate and scale children set Stop on themselves, so their values fall back once
				// the storyboard ends.
				result.FillBehavior = FillBehavior.HoldEnd;

				// Each Get...Animation call may return null when its aspect has nothing to do.
				// Only non-null timelines are added, so the storyboard can end up with no
				// children.
				Timeline animation;
				animation = this.GetMoveXAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetMoveYAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetSizeWidthAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetSizeHeightAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetFadeOpacityAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetRotateAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetScaleAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetTranslateXAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				animation = this.GetTranslateYAnimation(panel, element, state);
				if (animation != null)
					result.Children.Add(animation);
				
				return result;
			}
			
			// Element not in view
			return null;
		}
		#endregion
		
		#region IsElementInView Method

		/// <summary>
		/// Determines whether an element is visible or will be visible in the view port of the associated panel.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> hosting the <see cref="UIElement"/>.</param>
		/// <param name="element">The element to evaluate.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>
		/// <c>True</c> if the element is visible or will be visible in the view port of the panel; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool IsElementInView(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if arrange valid or not
			Rect viewRect = new Rect(0, 0, (panel.IsArrangeValid ? panel.ActualWidth : panel.DesiredSize.Width), (panel.IsArrangeValid ? panel.ActualHeight : panel.DesiredSize.Height));

			// The test rectangle starts as the element's current animated rectangle. When a from
			// point is given, the rectangle is moved there while keeping its current size.
			Rect elementRect = PanelBase.GetArrangeRectAnimated(element);
			if (state.ArrangeFromPoint.HasValue) {
				elementRect.X = state.ArrangeFromPoint.Value.X;
				elementRect.Y = state.ArrangeFromPoint.Value.Y;
			}
			// The union spans the start and the end of the motion. An element that travels across
			// the view counts as in view even if both endpoints lie outside it. For example, a
			// view of 0,0,400,300 with a start at -100,50 and an end at 500,50, each 50 by 50,
			// gives a union from -100 to 550 that intersects the view.
			elementRect.Union(state.ArrangeRect);
			
			// Return whether element is in view
			return viewRect.IntersectsWith(elementRect);
		}
		#endregion

		#region LayoutUpdateAnimation

		/// <summary>
		/// Identifies the <see cref="LayoutUpdateAnimation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LayoutUpdateAnimationProperty = DependencyProperty.Register(
			"LayoutUpdateAnimation",
			typeof(ArrangeAnimations),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(ArrangeAnimations.Move | ArrangeAnimations.Size)
		);
		
		/// <summary>
		/// Gets or sets the animations to use when an element has received a new layout.
		/// </summary>
		/// <value>The animations to use when an element has received a new layout.</value>
		public ArrangeAnimations LayoutUpdateAnimation {
			get {
				return (ArrangeAnimations)this.GetValue(LayoutUpdateAnimationProperty);
			}
			set {
				this.SetValue(LayoutUpdateAnimationProperty, value);
			}
		}
		#endregion
		
		#region LayoutUpdateDuration Property

		/// <summary>
		/// Identifies the <see cref="LayoutUpdateDuration"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LayoutUpdateDurationProperty = DependencyProperty.Register(
			"LayoutUpdateDuration",
			typeof(Duration),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(250))),
			new ValidateValueCallback(QuaneniaSoftware.Windows.Data.ValidationHelper.ValidateDurationIsPositiveTimeSpan)
		);
		
		/// <summary>
		/// Gets or sets the length of time an element will take transition from one layout to another.
		/// </summary>
		/// <value>
		/// The <see cref="Duration"/> for the element transition from one layout to another.
		/// The default value is 250 milliseconds.
		/// </value>
		public Duration LayoutUpdateDuration {
			get {
				return (Duration)this.GetValue(LayoutUpdateDurationProperty);
			}
			set {
				this.SetValue(LayoutUpdateDurationProperty, value);
			}
		}
		#endregion

		#region LeaveAnimation Property

		/// <summary>
		/// Identifies the <see cref="LeaveAnimation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LeaveAnimationProperty = DependencyProperty.Register(
			"LeaveAnimation",
			typeof(ArrangeAnimations),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(ArrangeAnimations.Fade)
		);
		
		/// <summary>
		/// Gets or sets the animations to use when an element leaves the view area.
		/// </summary>
		/// <value>The animations to use when an element leaves the view area.</value>
		public ArrangeAnimations LeaveAnimation {
			get {
				return (ArrangeAnimations)this.GetValue(LeaveAnimationProperty);
			}
			set {
				this.SetValue(LeaveAnimationProperty, value);
			}
		}
		#endregion
		
		#region LeaveDuration Property

		/// <summary>
		/// Identifies the <see cref="LeaveDuration"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LeaveDurationProperty = DependencyProperty.Register(
			"LeaveDuration",
			typeof(Duration),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(250))),
			new ValidateValueCallback(QuaneniaSoftware.Windows.Data.ValidationHelper.ValidateDurationIsPositiveTimeSpan)
		);
		
		/// <summary>
		/// Gets or sets the length of time an element will take to move to a new location.
		/// </summary>
		/// <value>
		/// The <see cref="Duration"/> for the element in motion for the leaving animation.
		/// The default value is 250 milliseconds.
		/// </value>
		public Duration LeaveDuration {
			get {
				return (Duration)this.GetValue(LeaveDurationProperty);
			}
			set {
				this.SetValue(LeaveDurationProperty, value);
			}
		}
		#endregion

		#region UpdateFadeAnimation Method

		/// <summary>
		/// Updates the specified animation.
		/// </summary>
		/// <param name="animation">The animation to update.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		private void UpdateFadeAnimation(DoubleAnimation animation, ArrangeState state) {
			#region Entering

			// For entering situations...
			ArrangeAnimationSettings defaultSettings = null;
			// Fade entering animates from a lowered opacity up to the element's target.
			if (state.ArrangeStatus == ArrangeStatus.Entering) {
				// Setup default settings
				defaultSettings = this.FadeEnterAnimationSettings;
				animation.Duration = this.EnterDuration;

				// Update From if provided...
				if (state.Opacity.HasValue) {
					// The clamp keeps From within 0 to 1. For example, an opacity of 0.8 with a
					// FadeEnterOpacity of -0.5 starts at 0.3. With a FadeEnterOpacity of -1, it
					// starts at 0.
					animation.From = QuaneniaSoftware.Windows.Data.MathHelper.Range(state.Opacity.Value + this.FadeEnterOpacity, 0, 1);
					animation.To = state.Opacity.Value;
				}
				else {
					// Use default opacity
					animation.From = QuaneniaSoftware.Windows.Data.MathHelper.Range(this.FadeEnterOpacity, 0, 1);
				}
			}
			#endregion

			#region Leaving
			
			else if (state.ArrangeStatus == ArrangeStatus.Leaving) {
				// Setup default settings
				defaultSettings = this.FadeLeaveAnimationSettings;
				// Fade leaving animates from the current value toward a changed opacity.
				animation.Duration = this.LeaveDuration;
				
				// Update To if provided...
				if (state.Opacity.HasValue) {
					// For example, an opacity of 0.8 with a FadeLeaveOpacity of -0.8 ends at 0.
					// Values outside 0 to 1 are clamped.
					animation.To = QuaneniaSoftware.Windows.Data.MathHelper.Range(state.Opacity.Value + this.FadeLeaveOpacity, 0, 1);
				}
				else {
					// Use default opacity
					animation.To = QuaneniaSoftware.Windows.Data.MathHelper.Range(this.FadeLeaveOpacity, 0, 1);
				}
			}
			#endregion
			
			// Apply default settings...
			if (defaultSettings != null)
				defaultSettings.ApplySettings(animation);
		}
		#endregion

		#region GetFadeOpacityAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's fade opacity.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetFadeOpacityAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if ((this.GetAnimation(state) & ArrangeAnimations.Fade) != 0) {

				// Fade in or out staggered items...
				DoubleAnimation result = new DoubleAnimation();
				this.UpdateFadeAnimation(result, state);
				
				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(UIElement.OpacityProperty));

				return result;
			}
			else {
				// Animate opacity arrange updates...
				if (state.Opacity.HasValue) {
					// The proxy reports NaN when it holds no value yet. In that case the start is
					// the previous opacity, or the target itself, which makes the animation a
					// no-op.
					double opacity = OpacityAnimationProxy.GetOpacity(element);
					if (double.IsNaN(opacity))
						opacity = (state.PreviousOpacity.HasValue ? state.PreviousOpacity.Value : state.Opacity.Value);
					
					// Opacity updates always use ArrangeUpdateDuration, even for a layout update
					// status.
					DoubleAnimation result = new DoubleAnimation {
						Duration = this.ArrangeUpdateDuration,
						From = opacity,
						To = state.Opacity.Value,
					};
					
					Storyboard.SetTarget(result, element);
					// Targets the proxy rather than UIElement.Opacity, so update animations stay
					// separate from enter and leave fades.
					Storyboard.SetTargetProperty(result, new PropertyPath(OpacityAnimationProxy.OpacityProperty));

					return result;
				}
			}
			
			// Reached when Fade is off and the state carries no opacity.
			return null;
		}
		#endregion

		#region FadeEnterAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="FadeEnterAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FadeEnterAnimationSettingsProperty = DependencyProperty.Register(
			"FadeEnterAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when fade entering is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when fade entering is applied.</value>
		public ArrangeAnimationSettings FadeEnterAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(FadeEnterAnimationSettingsProperty);
			}
			set {
				this.SetValue(FadeEnterAnimationSettingsProperty, value);
			}
		}
		#endregion

		#region FadeEnterOpacity Property

		/// <summary>
		/// Identifies the <see cref="FadeEnterOpacity"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FadeEnterOpacityProperty = DependencyProperty.Register(
			"FadeEnterOpacity",
			typeof(double),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(0.0)
		);
		
		/// <summary>
		/// Gets or sets the relative amount of opacity change used when entering elements.
		/// </summary>
		/// <value>
		/// The relative amount of opacity change used when entering elements.
		/// The default value is 0.0.
		/// </value>
		/// <remarks>
		/// Generally the value is a negative percentage from the current opacity that is used for the travel starting point
		/// as elements enter the view area.
		/// </remarks>
		public double FadeEnterOpacity {
			get {
				return (double)this.GetValue(FadeEnterOpacityProperty);
			}
			set {
				this.SetValue(FadeEnterOpacityProperty, value);
			}
		}
		#endregion

		#region FadeLeaveAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="FadeLeaveAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FadeLeaveAnimationSettingsProperty = DependencyProperty.Register(
			"FadeLeaveAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when fade leaving is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when fade leaving is applied.</value>
		public ArrangeAnimationSettings FadeLeaveAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(FadeLeaveAnimationSettingsProperty);
			}
			set {
				this.SetValue(FadeLeaveAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region FadeLeaveOpacity Property

		/// <summary>
		/// Identifies the <see cref="FadeLeaveOpacity"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FadeLeaveOpacityProperty = DependencyProperty.Register(
			"FadeLeaveOpacity",
			typeof(double),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(0.0)
		);
		
		/// <summary>
		/// Gets or sets the relative amount of opacity change used when leaving elements.
		/// </summary>
		/// <value>
		/// The relative amount of opacity change used when leaving elements.
		/// The default value is 0.0.
		/// </value>
		/// <remarks>
		/// Generally the value is a positive percentage from the current opacity that is used for the travel ending point
		/// as elements exit the view area.
		/// </remarks>
		public double FadeLeaveOpacity {
			get {
				return (double)this.GetValue(FadeLeaveOpacityProperty);
			}
			set {
				this.SetValue(FadeLeaveOpacityProperty, value);
			}
		}
		#endregion
		
		#region UpdateMoveAnimation Method

		/// <summary>
		/// Updates the specified animation.
		/// </summary>
		/// <param name="animation">The animation to update.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <param name="size">The width or height of the panel used for calculations.</param>
		/// <param name="useX">
		/// <c>true</c> to update the x-coordinate property; otherwise, <c>false</c> to update the y-coordinate property.
		/// </param>
		private void UpdateMoveAnimation(DoubleAnimation animation, ArrangeState state, double size, bool useX) {
			// Stays null for any status without a case, so no settings are applied.
			ArrangeAnimationSettings defaultSettings = null;
			
			switch (state.ArrangeStatus) {
				#region Entering

				// For entering situations...
				case ArrangeStatus.Entering:
					// Setup default settings
					defaultSettings = this.MoveEnterAnimationSettings;
					// Entering always ends at the target position. Only the start varies.
					animation.Duration = EnterDuration;
					
					// Update To to the final position
					animation.To = (useX ? state.ArrangeRect.X : state.ArrangeRect.Y);

					// Update From to the starting position
					Point? enterPoint = this.MoveEnterPoint;
					// With no enter point the element does not travel. From equals To, so another
					// aspect such as fade carries the entrance.
					if (!enterPoint.HasValue) {
						// Set From to match To for simple fade in
						animation.From = animation.To;
					}
					else {
						// Each axis is read separately. One coordinate may be NaN, meaning no
						// travel on that axis, while the other is set.
						double targetValue = (useX ? enterPoint.Value.X : enterPoint.Value.Y);
						if (double.IsNaN(targetValue)) {
							// Update From to match To
							animation.From = animation.To;
						}
						else if (double.IsInfinity(targetValue)) {
							// Update From for a random start position
							animation.From = random.NextDouble() * size;
						}
						else {
							// Update From to the specified relative position
							animation.From = ((targetValue + 1) / 2 * size);
						}
					}
					break;
				#endregion
			
				#region Leaving

				// For leaving situations...
				case ArrangeStatus.Leaving:
				{
					// Setup default settings
					defaultSettings = this.MoveLeaveAnimationSettings;
					// Leaving always starts at the current arranged position, and the end is
					// derived in the same way as the entering start.
					animation.Duration = LeaveDuration;
					
					// Update From to the starting position
					animation.From = (useX ? state.ArrangeRect.X : state.ArrangeRect.Y);
					
					// Update To to the ending position
					Point? leavePoint = this.MoveLeavePoint;
					if (!leavePoint.HasValue) {
						// Set To to match From for simple fade out
						animation.To = animation.From;
					}
					else {
						double targetValue = (useX ? leavePoint.Value.X : leavePoint.Value.Y);
						if (double.IsNaN(targetValue)) {
							// Update To to match From
							animation.To = animation.From;
						}
						else if (double.IsInfinity(targetValue)) {
							// Update To for a random end position
							animation.To = random.NextDouble() * size;
						}
						else {
							// Update To to the specified relative position
							animation.To = ((targetValue + 1) / 2 * size);
						}
					}
					break;
				}
				#endregion

				#region Arrange Updating

				// For arrange updating situations...
				case ArrangeStatus.ArrangeUpdating:
					// Setup default settings
					defaultSettings = this.MoveArrangeUpdateAnimationSettings;
					// ArrangeUpdating uses its own duration and settings.
					animation.Duration = this.ArrangeUpdateDuration;
					
					// Update To to the final position
					animation.To = (useX ? state.ArrangeRect.X : state.ArrangeRect.Y);

					// Update From to the starting position
					if ((this.ArrangeUpdateAnimation & ArrangeAnimations.Move) == 0)
						animation.From = animation.To;
					else {
						// Update From to the last arrange location
						if (state.ArrangeFromPoint.HasValue) {
							animation.From = (useX ? state.ArrangeFromPoint.Value.X : state.ArrangeFromPoint.Value.Y);
						}
					}
					break;
				#endregion
			
				#region Layout Updating

				// For layout updating situations...
				case ArrangeStatus.LayoutUpdating:
					// Setup default settings
					defaultSettings = this.MoveLayoutUpdateAnimationSettings;
					// LayoutUpdating mirrors ArrangeUpdating, using the layout update flags,
					// duration and settings.
					animation.Duration = this.LayoutUpdateDuration;
					
					// Update To to the final position
					animation.To = (useX ? state.ArrangeRect.X : state.ArrangeRect.Y);

					// Update From to the starting position
					if ((this.LayoutUpdateAnimation & ArrangeAnimations.Move) == 0)
						animation.From = animation.To;
					else {
						// Update From to the last arrange location
						if (state.ArrangeFromPoint.HasValue) {
							animation.From = (useX ? state.ArrangeFromPoint.Value.X : state.ArrangeFromPoint.Value.Y);
						}
					}
					break;
					#endregion
				}
			
			// Apply default settings...
			if (defaultSettings != null)
				defaultSettings.ApplySettings(animation);
		}
		#endregion
		
		#region GetMoveXAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's x-coordinate arrangement.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetMoveXAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if (state.ArrangeRect.X != PanelBase.GetArrangeXAnimated(element)) {
				DoubleAnimation result = new DoubleAnimation();
				
				// The panel width is passed as the size so relative and random X positions span
				// the panel. The same arrange-validity choice as the view test is used.
				this.UpdateMoveAnimation(result, state, (panel.IsArrangeValid ? panel.ActualWidth : panel.DesiredSize.Width), true);
				
				Storyboard.SetTarget(result, element);
				// Targets the panel's animated arrange X, not a render transform.
				Storyboard.SetTargetProperty(result, new PropertyPath(PanelBase.ArrangeXAnimatedProperty));
				
				return result;
			}
			
			return null;
		}
		#endregion

		#region GetMoveYAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's y-coordinate arrangement.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetMoveYAnimation(PanelBase panel, UIElement element, ArrangeState state)  {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if (state.ArrangeRect.Y != PanelBase.GetArrangeYAnimated(element)) {
				DoubleAnimation result = new DoubleAnimation();
				
				this.UpdateMoveAnimation(result, state, (panel.IsArrangeValid ? panel.ActualHeight : panel.DesiredSize.Height), false);
				
				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(PanelBase.ArrangeYAnimatedProperty));
				
				return result;
			}
			
			return null;
		}
		#endregion

		#region MoveArrangeUpdateAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="MoveArrangeUpdateAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveArrangeUpdateAnimationSettingsProperty = DependencyProperty.Register(
			"MoveArrangeUpdateAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when move arrange updating.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when move arrange updating.</value>
		public ArrangeAnimationSettings MoveArrangeUpdateAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(MoveArrangeUpdateAnimationSettingsProperty);
			}
			set {
				this.SetValue(MoveArrangeUpdateAnimationSettingsProperty, value);
			}
		}
		#endregion

		#region MoveEnterAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="MoveEnterAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveEnterAnimationSettingsProperty = DependencyProperty.Register(
			"MoveEnterAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when move entering is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when move entering is applied.</value>
		public ArrangeAnimationSettings MoveEnterAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(MoveEnterAnimationSettingsProperty);
			}
			set {
				this.SetValue(MoveEnterAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region MoveEnterPoint Property

		/// <summary>
		/// Identifies the <see cref="MoveEnterPoint"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveEnterPointProperty = DependencyProperty.Register(
			"MoveEnterPoint",
			typeof(Point?),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);

		/// <summary>
		/// Gets or sets the relative point items will use as the starting position when entering.
		/// </summary>
		/// <value>
		/// The relative point items will use as the starting position when entering.
		/// The default value is <c>null</c>.
		/// </value>
		public Point? MoveEnterPoint {
			get {
				return (Point?)this.GetValue(MoveEnterPointProperty);
			}
			set {
				this.SetValue(MoveEnterPointProperty, value);
			}
		}
		#endregion
		
		#region MoveLayoutUpdateAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="MoveLayoutUpdateAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveLayoutUpdateAnimationSettingsProperty = DependencyProperty.Register(
			"MoveLayoutUpdateAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when move layout updating.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when move layout updating.</value>
		public ArrangeAnimationSettings MoveLayoutUpdateAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(MoveLayoutUpdateAnimationSettingsProperty);
			}
			set {
				this.SetValue(MoveLayoutUpdateAnimationSettingsProperty, value);
			}
		}
		#endregion

		#region MoveLeaveAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="MoveLeaveAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveLeaveAnimationSettingsProperty = DependencyProperty.Register(
			"MoveLeaveAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when move leaving is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when move leaving is applied.</value>
		public ArrangeAnimationSettings MoveLeaveAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(MoveLeaveAnimationSettingsProperty);
			}
			set {
				this.SetValue(MoveLeaveAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region MoveLeavePoint Property

		/// <summary>
		/// Identifies the <see cref="MoveLeavePoint"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveLeavePointProperty = DependencyProperty.Register(
			"MoveLeavePoint",
			typeof(Point?),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);

		/// <summary>
		/// Gets or sets the relative point items will use as the ending position when leaving.
		/// </summary>
		/// <value>
		/// The relative point items will use as the ending position when leaving.
		/// The default value is <c>null</c>.
		/// </value>
		public Point? MoveLeavePoint {
			get {
				return (Point?)this.GetValue(MoveLeavePointProperty);
			}
			set {
				this.SetValue(MoveLeavePointProperty, value);
			}
		}
		#endregion
		
		#region UpdateRotateAnimation Method

		/// <summary>
		/// Updates the specified animation.
		/// </summary>
		/// <param name="animation">The animation to update.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		private void UpdateRotateAnimation(DoubleAnimation animation, ArrangeState state) {
			ArrangeAnimationSettings defaultSettings = null;
			
			// With no state angle, rotation is relative to 0 degrees.
			double defaultAngle = (state.Angle.HasValue ? state.Angle.Value : 0);
			
			switch (state.ArrangeStatus) {
				#region Entering

				// For entering situations...
				case ArrangeStatus.Entering:
					// Setup default settings
					defaultSettings = this.RotateEnterAnimationSettings;
					animation.Duration = this.EnterDuration;
					
					// Update From to the first angle
					animation.From = defaultAngle + this.RotateEnterTotalAngle;
					
					// Update To to the final position
					animation.To = defaultAngle;
					break;
				#endregion
			
				#region Leaving

				// For leaving situations...
				case ArrangeStatus.Leaving:
					// Setup default settings
					defaultSettings = this.RotateLeaveAnimationSettings;
					animation.Duration = this.LeaveDuration;
					
					// Update From to the first angle
					animation.From = defaultAngle;
					
					// Update To to the final position
					animation.To = defaultAngle + this.RotateLeaveTotalAngle;
					break;
				#endregion
			}
			
			// Apply default settings...
			if (defaultSettings != null)
				defaultSettings.ApplySettings(animation);
		}
		#endregion

		#region GetRotateAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's rotate angle.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetRotateAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if ((this.GetAnimation(state) & ArrangeAnimations.Rotate) != 0) {
				// Rotate in or out staggered items...
				DoubleAnimation result = new DoubleAnimation();
				// Stop removes the rotation when the storyboard ends, so an enter or leave spin
				// leaves no lasting angle.
				result.FillBehavior = FillBehavior.Stop;
				// Only Entering and Leaving set values. Any other status would leave the animation
				// without From or To, but GetAnimation never returns Rotate for those statuses.
				this.UpdateRotateAnimation(result, state);
				
				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(RenderTransformAnimationProxy.AngleProperty));

				return result;
			}
			else {
				// Animate rotate arrange updates...
				if (state.Angle.HasValue) {
					// NaN means no angle has been applied yet. The start falls back to the
					// previous angle, or to the target, which makes the animation a no-op.
					double angle = RenderTransformAnimationProxy.GetAngle(element);
					if (double.IsNaN(angle))
						angle = (state.PreviousAngle.HasValue ? state.PreviousAngle.Value : state.Angle.Value);
					
					DoubleAnimation result = new DoubleAnimation {
						Duration	= this.ArrangeUpdateDuration,
						From		= angle,
						To			= state.Angle.Value,
					};
					
					Storyboard.SetTarget(result, element);
					Storyboard.SetTargetProperty(result, new PropertyPath(RenderTransformAnimationProxy.AngleProperty));
					
					return result;
				}
			}
			
			return null;
		}
		#endregion
		
		#region RotateEnterAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="RotateEnterAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateEnterAnimationSettingsProperty = DependencyProperty.Register(
			"RotateEnterAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when rotate entering is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when rotate entering is applied.</value>
		public ArrangeAnimationSettings RotateEnterAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(RotateEnterAnimationSettingsProperty);
			}
			set {
				this.SetValue(RotateEnterAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region RotateEnterTotalAngle

		/// <summary>
		/// Identifies the <see cref="RotateEnterTotalAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateEnterTotalAngleProperty = DependencyProperty.Register(
			"RotateEnterTotalAngle",
			typeof(double),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(180.0)
		);

		/// <summary>
		/// Gets or sets the angle by which an element is rotated when entering the screen.
		/// </summary>
		/// <value>
		/// The angle by which an element is rotated when entering the screen.
		/// The default value is 180.0.
		/// </value>
		/// <remarks>
		/// Negative values will rotate the element in a counter-clockwise direction when the animation plays.
		/// This value is only applicable when rotation is applied via an enter, or leave animation flag.  Arrange updates
		/// or layout updates always to animate to the angle that they are supposed to have.
		/// </remarks>
		public double RotateEnterTotalAngle {
			get {
				return (double)this.GetValue(RotateEnterTotalAngleProperty);
			}
			set {
				this.SetValue(RotateEnterTotalAngleProperty, value);
			}
		}
		#endregion

		#region RotateLeaveAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="RotateLeaveAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateLeaveAnimationSettingsProperty = DependencyProperty.Register(
			"RotateLeaveAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when rotate leaving is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when rotate leaving is applied.</value>
		public ArrangeAnimationSettings RotateLeaveAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(RotateLeaveAnimationSettingsProperty);
			}
			set {
				this.SetValue(RotateLeaveAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region RotateLeaveTotalAngle

		/// <summary>
		/// Identifies the <see cref="RotateLeaveTotalAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateLeaveTotalAngleProperty = DependencyProperty.Register(
			"RotateLeaveTotalAngle",
			typeof(double),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(-180.0)
		);

		/// <summary>
		/// Gets or sets the angle by which an element is rotated when leaving the screen.
		/// </summary>
		/// <value>
		/// The angle by which an element is rotated when leaving the screen.
		/// The default value is -180.0.
		/// </value>
		/// <remarks>
		/// Negative values will rotate the element in a counter-clockwise direction when the animation plays.
		/// This value is only applicable when rotation is applied via an enter, or leave animation flag.  Arrange updates
		/// or layout updates always to animate to the angle that they are supposed to have.
		/// </remarks>
		public double RotateLeaveTotalAngle {
			get {
				return (double)this.GetValue(RotateLeaveTotalAngleProperty);
			}
			set {
				this.SetValue(RotateLeaveTotalAngleProperty, value);
			}
		}
		#endregion
		
		#region UpdateScaleAnimation Method

		/// <summary>
		/// Updates the specified animation.
		/// </summary>
		/// <param name="animation">The animation to update.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		private void UpdateScaleAnimation(DoubleAnimation animation, ArrangeState state) {
			ArrangeAnimationSettings defaultSettings = null;
			
			switch (state.ArrangeStatus) {
				#region Entering

				// For entering situations...
				case ArrangeStatus.Entering:
					// Setup default settings
					defaultSettings = this.ScaleEnterAnimationSettings;
					animation.Duration = this.EnterDuration;
					
					// Update From to the starting scale
					animation.From = QuaneniaSoftware.Windows.Data.MathHelper.Range(this.ScaleEnterUniformScale, 0.01, 100);
					
					// Update To to the final scale
					animation.To = 1;
					break;
				#endregion
			
				#region Leaving

				// For leaving situations...
				case ArrangeStatus.Leaving:
					// Setup default settings
					defaultSettings = this.ScaleLeaveAnimationSettings;
					animation.Duration = LeaveDuration;
					
					// Update From to the starting scale
					animation.From = 1;
					
					// Update To to the final scale
					animation.To = QuaneniaSoftware.Windows.Data.MathHelper.Range(this.ScaleLeaveUniformScale, 0.01, 100);
					break;
				#endregion
			}
			
			// Apply default settings...
			if (defaultSettings != null)
				defaultSettings.ApplySettings(animation);
		}
		#endregion

		#region GetScaleAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's scale uniform.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetScaleAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if ((this.GetAnimation(state) & ArrangeAnimations.Scale) != 0) {
				// Scale in or out staggered items...
				DoubleAnimation result = new DoubleAnimation();
				// Stop restores the scale after playback, so an element never stays shrunk.
				result.FillBehavior = FillBehavior.Stop;
				this.UpdateScaleAnimation(result, state);
				
				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(RenderTransformAnimationProxy.UniformScaleProperty));

				return result;
			}
			
			return null;
		}
		#endregion

		#region ScaleEnterAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="ScaleEnterAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleEnterAnimationSettingsProperty = DependencyProperty.Register(
			"ScaleEnterAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when scale entering is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when scale entering is applied.</value>
		public ArrangeAnimationSettings ScaleEnterAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(ScaleEnterAnimationSettingsProperty);
			}
			set {
				this.SetValue(ScaleEnterAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region ScaleEnterUniformScale Property

		/// <summary>
		/// Identifies the <see cref="ScaleEnterUniformScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleEnterUniformScaleProperty = DependencyProperty.Register(
			"ScaleEnterUniformScale",
			typeof(double),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(0.01)
		);
		
		/// <summary>
		/// Gets or sets the uniform scale value at which an element will start entering the screen.
		/// </summary>
		/// <value>
		/// The uniform scale value at which an element will start entering the screen.
		/// The default value is 0.01.
		/// </value>
		public double ScaleEnterUniformScale {
			get {
				return (double)this.GetValue(ScaleEnterUniformScaleProperty);
			}
			set {
				this.SetValue(ScaleEnterUniformScaleProperty, value);
			}
		}
		#endregion

		#region ScaleLeaveAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="ScaleLeaveAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleLeaveAnimationSettingsProperty = DependencyProperty.Register(
			"ScaleLeaveAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when scale leaving is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when scale leaving is applied.</value>
		public ArrangeAnimationSettings ScaleLeaveAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(ScaleLeaveAnimationSettingsProperty);
			}
			set {
				this.SetValue(ScaleLeaveAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region ScaleLeaveUniformScale Property

		/// <summary>
		/// Identifies the <see cref="ScaleLeaveUniformScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleLeaveUniformScaleProperty = DependencyProperty.Register(
			"ScaleLeaveUniformScale",
			typeof(double),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(0.01)
		);
		
		/// <summary>
		/// Gets or sets the uniform scale value at which an element will finish leaving the screen.
		/// </summary>
		/// <value>
		/// The uniform scale value at which an element will finish leaving the screen.
		/// The default value is 0.01.
		/// </value>
		public double ScaleLeaveUniformScale {
			get {
				return (double)this.GetValue(ScaleLeaveUniformScaleProperty);
			}
			set {
				this.SetValue(ScaleLeaveUniformScaleProperty, value);
			}
		}
		#endregion
		
		#region UpdateSizeAnimation Method

		/// <summary>
		/// Updates the specified animation.
		/// </summary>
		/// <param name="animation">The animation to update.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <param name="useWidth">
		/// <c>true</c> to update the width property; otherwise, <c>false</c> to update the height property.
		/// </param>
		private void UpdateSizeAnimation(DoubleAnimation animation, ArrangeState state, bool useWidth) {
			ArrangeAnimationSettings defaultSettings = null;
			
			switch (state.ArrangeStatus) {
				#region Entering

				// For entering situations...
				case ArrangeStatus.Entering:
					// Entering and leaving never resize. From and To are both the target size, and
					// no settings are applied.
					animation.Duration = this.EnterDuration;
					animation.From = animation.To = (useWidth ? state.ArrangeRect.Width : state.ArrangeRect.Height);
					break;
				#endregion
			
				#region Leaving

				// For leaving situations...
				case ArrangeStatus.Leaving:
					animation.Duration = this.LeaveDuration;
					animation.From = animation.To = (useWidth ? state.ArrangeRect.Width : state.ArrangeRect.Height);
					break;
				#endregion

				#region Arrange Updating

				// For arrange updating situations...
				case ArrangeStatus.ArrangeUpdating:
					// Setup default settings
					defaultSettings = this.SizeArrangeUpdateAnimationSettings;
					animation.Duration = this.ArrangeUpdateDuration;
					animation.To = (useWidth ? state.ArrangeRect.Width : state.ArrangeRect.Height);
					
					// Update From to the starting width
					if ((this.ArrangeUpdateAnimation & ArrangeAnimations.Size) == 0)
						animation.From = animation.To;
					break;
				#endregion
			
				#region Layout Updating

				// For layout updating situations...
				case ArrangeStatus.LayoutUpdating:
					// Setup default settings
					defaultSettings = this.SizeLayoutUpdateAnimationSettings;
					animation.Duration = this.LayoutUpdateDuration;
					animation.To = (useWidth ? state.ArrangeRect.Width : state.ArrangeRect.Height);
					
					// Update From to the starting width
					if ((this.LayoutUpdateAnimation & ArrangeAnimations.Size) == 0)
						animation.From = animation.To;
					break;
				#endregion
			}
			
			// Apply default settings...
			if (defaultSettings != null)
				defaultSettings.ApplySettings(animation);
		}
		#endregion

		#region GetSizeHeightAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's height.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetSizeHeightAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if (state.ArrangeRect.Height != PanelBase.GetArrangeHeightAnimated(element)) {
				DoubleAnimation result = new DoubleAnimation();
				
				this.UpdateSizeAnimation(result, state, false);

				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(PanelBase.ArrangeHeightAnimatedProperty));
				return result;
			}
			
			return null;
		}
		#endregion

		#region GetSizeWidthAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's width.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetSizeWidthAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if (state.ArrangeRect.Width != PanelBase.GetArrangeWidthAnimated(element)) {
				DoubleAnimation result = new DoubleAnimation();

				this.UpdateSizeAnimation(result, state, true);

				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(PanelBase.ArrangeWidthAnimatedProperty));
				return result;
			}
			
			return null;
		}
		#endregion
		
		#region SizeArrangeUpdateAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="SizeArrangeUpdateAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SizeArrangeUpdateAnimationSettingsProperty = DependencyProperty.Register(
			"SizeArrangeUpdateAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when size arrange updating.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when size arrange updating.</value>
		public ArrangeAnimationSettings SizeArrangeUpdateAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(SizeArrangeUpdateAnimationSettingsProperty);
			}
			set {
				this.SetValue(SizeArrangeUpdateAnimationSettingsProperty, value);
			}
		}
		#endregion

		#region SizeLayoutUpdateAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="SizeLayoutUpdateAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SizeLayoutUpdateAnimationSettingsProperty = DependencyProperty.Register(
			"SizeLayoutUpdateAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when size layout updating.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when size layout updating.</value>
		public ArrangeAnimationSettings SizeLayoutUpdateAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(SizeLayoutUpdateAnimationSettingsProperty);
			}
			set {
				this.SetValue(SizeLayoutUpdateAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region UpdateTranslateAnimation Method

		/// <summary>
		/// Updates the specified animation.
		/// </summary>
		/// <param name="animation">The animation to update.</param>
		/// <param name="element">The <see cref="UIElement"/> to which the animation is being applied.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <param name="size">The width or height of the panel used for calculations.</param>
		/// <param name="useX">
		/// <c>true</c> to update the x-coordinate property; otherwise, <c>false</c> to update the y-coordinate property.
		/// </param>
		private void UpdateTranslateAnimation(DoubleAnimation animation, UIElement element, ArrangeState state, double size, bool useX) {
			// The offset is the center of the target rectangle on this axis. For example, X 100
			// and Width 50 give 125.
			double translateOffset = 0;
			if (element != null) {
				var rect = state.ArrangeRect;
				if (useX)
					translateOffset = rect.X + (rect.Width / 2);
				else
					translateOffset = rect.Y + (rect.Height / 2);
			}

			ArrangeAnimationSettings defaultSettings = null;
			
			switch (state.ArrangeStatus) {
				#region Entering

				// For entering situations...
				case ArrangeStatus.Entering:
					// Setup default settings
					defaultSettings = this.TranslateEnterAnimationSettings;
					animation.Duration = this.EnterDuration;
					
					// Update To to the final position
					animation.To = 0;

					// Update From to the starting position
					double targetValue = (useX ? this.TranslateEnterPoint.X : this.TranslateEnterPoint.Y);
					if (double.IsNaN(targetValue)) {
						// Update From to match To
						animation.From = animation.To;
					}
					else {
						// A random relative value in [-1.2, 1.2) lets the start fall up to a tenth
						// of the size outside each edge. For example, a NextDouble of 0.25 gives
						// -0.6.
						if (double.IsInfinity(targetValue))
							targetValue = ((this.random.NextDouble() - 0.5) * 2.4);
						// Update From to the specified relative position
						animation.From = (((targetValue + 1) / 2 * size) - translateOffset);
					}
					break;
				#endregion

				#region Leaving

				// For leaving situations...
				case ArrangeStatus.Leaving:
				{
					// Setup default settings
					defaultSettings = this.TranslateLeaveAnimationSettings;
					animation.Duration = LeaveDuration;
					
					// Update From to the starting position
					animation.From = 0;
					
					// Update To to the ending position
					double leaveTargetValue = (useX ? this.TranslateLeavePoint.X : this.TranslateLeavePoint.Y);
					// NaN on an axis means no travel along it.
					if (double.IsNaN(leaveTargetValue)) {
						// Update To to match From
						animation.To = animation.From;
					}
					else {
						if (double.IsInfinity(leaveTargetValue))
							leaveTargetValue = ((random.NextDouble() - 0.5) * 2.4);

						// Update To to the specified relative position
						animation.To = (((leaveTargetValue + 1) / 2 * size) - translateOffset);
					}
				
					break;
				}
				#endregion
			}
			
			// Apply default settings...
			if (defaultSettings != null)
				defaultSettings.ApplySettings(animation);
		}
		#endregion
		
		#region GetTranslateXAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's translate x-position.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetTranslateXAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if ((this.GetAnimation(state) & ArrangeAnimations.Translate) != 0) {
				DoubleAnimation result = new DoubleAnimation();
				// The panel width spans the relative X range. Only enter and leave reach here,
				// through GetAnimation.
				this.UpdateTranslateAnimation(result, element, state, (panel.IsArrangeValid ? panel.ActualWidth : panel.DesiredSize.Width), true);
				
				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(RenderTransformAnimationProxy.TranslateXProperty));

				return result;
			}
			
			return null;
		}
		#endregion

		#region GetTranslateYAnimation Method

		/// <summary>
		/// Gets an animation to apply to an element's translate y-position.
		/// </summary>
		/// <param name="panel">The <see cref="PanelBase"/> for which the storyboard is being created.</param>
		/// <param name="element">The <see cref="UIElement"/> for which the storyboard is being created.</param>
		/// <param name="state">An <see cref="ArrangeState"/> that describes the animation information.</param>
		/// <returns>A <see cref="Timeline"/> to apply to the item.</returns>
		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Animation.Storyboard.#SetTarget(System.Windows.DependencyObject,System.Windows.DependencyObject)")]
		protected virtual Timeline GetTranslateYAnimation(PanelBase panel, UIElement element, ArrangeState state) {
			#region Parameter Validation
			if (panel == null)
				throw new ArgumentNullException("panel");
			if (element == null)
				throw new ArgumentNullException("element");
			if (state == null)
				throw new ArgumentNullException("state");
			#endregion

			// Determine if animation applied...
			if ((this.GetAnimation(state) & ArrangeAnimations.Translate) != 0) {
				DoubleAnimation result = new DoubleAnimation();
				
				// The panel height spans the relative Y range. The status check is the same as for
				// X.
				this.UpdateTranslateAnimation(result, element, state, (panel.IsArrangeValid ? panel.ActualHeight : panel.DesiredSize.Height), false);
				
				Storyboard.SetTarget(result, element);
				Storyboard.SetTargetProperty(result, new PropertyPath(RenderTransformAnimationProxy.TranslateYProperty));

				return result;
			}
			
			return null;
		}
		#endregion
		
		#region TranslateEnterAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="TranslateEnterAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TranslateEnterAnimationSettingsProperty = DependencyProperty.Register(
			"TranslateEnterAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when translate entering is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when translate entering is applied.</value>
		public ArrangeAnimationSettings TranslateEnterAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(TranslateEnterAnimationSettingsProperty);
			}
			set {
				this.SetValue(TranslateEnterAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region TranslateEnterPoint Property

		/// <summary>
		/// Identifies the <see cref="TranslateEnterPoint"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TranslateEnterPointProperty = DependencyProperty.Register(
			"TranslateEnterPoint",
			typeof(Point),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(new Point(double.PositiveInfinity, double.PositiveInfinity))
		);
		
		/// <summary>
		/// Gets or sets the relative point items will use as the starting position when entering.
		/// </summary>
		/// <value>
		/// The relative point items will use as the starting position when entering.
		/// The default value is <c>new Point(double.PositiveInfinity, double.PositiveInfinity)</c>.
		/// </value>
		[TypeConverterAttribute(typeof(AnimationPointConverter))]
		public Point TranslateEnterPoint {
			get {
				return (Point)this.GetValue(TranslateEnterPointProperty);
			}
			set {
				this.SetValue(TranslateEnterPointProperty, value);
			}
		}
		#endregion
		
		#region TranslateLeaveAnimationSettings Property

		/// <summary>
		/// Identifies the <see cref="TranslateLeaveAnimationSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TranslateLeaveAnimationSettingsProperty = DependencyProperty.Register(
			"TranslateLeaveAnimationSettings",
			typeof(ArrangeAnimationSettings),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(null)
		);
		
		/// <summary>
		/// Gets or sets the settings applied to DoubleAnimation when translate leaving is applied.
		/// </summary>
		/// <value>The settings applied to DoubleAnimation when translate leaving is applied.</value>
		public ArrangeAnimationSettings TranslateLeaveAnimationSettings {
			get {
				return (ArrangeAnimationSettings)this.GetValue(TranslateLeaveAnimationSettingsProperty);
			}
			set {
				this.SetValue(TranslateLeaveAnimationSettingsProperty, value);
			}
		}
		#endregion
		
		#region TranslateLeavePoint Property

		/// <summary>
		/// Identifies the <see cref="TranslateLeavePoint"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TranslateLeavePointProperty = DependencyProperty.Register(
			"TranslateLeavePoint",
			typeof(Point),
			typeof(ArrangeAnimation),
			new FrameworkPropertyMetadata(new Point(double.PositiveInfinity, double.PositiveInfinity))
		);
		
		/// <summary>
		/// Gets or sets the relative point items will use as the ending position when leaving.
		/// </summary>
		/// <value>
		/// The relative point items will use as the ending position when leaving.
		/// The default value is <c>new Point(double.PositiveInfinity, double.PositiveInfinity)</c>.
		/// </value>
		[TypeConverterAttribute(typeof(AnimationPointConverter))]
		public Point TranslateLeavePoint {
			get {
				return (Point)this.GetValue(TranslateLeavePointProperty);
			}
			set {
				this.SetValue(TranslateLeavePointProperty, value);
			}
		}
		#endregion
	}
}
