using System;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Primitives;

#pragma warning disable 1591 // Ignore missing XML comment warnings

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>Represents a simple panel that provides support for the Ribbon and  RibbonBackstage.</summary>
	public class RibbonContainerPanel : AnimatedPanelBase {

		internal static readonly DependencyProperty IsBackstageOverlayVisibleProperty;

		// Stores the previous finalSize value passed into ArrangeOverride
		private Size previousArrangeSize;

		/// <summary>
		/// Initializes the <see cref="RibbonContainerPanel"/> type.
		/// </summary>
		static RibbonContainerPanel() {

			// Register IsBackstageOverlayVisibleProperty dependency property
			IsBackstageOverlayVisibleProperty = DependencyProperty.Register(
				"IsBackstageOverlayVisible",
				typeof(bool),
				typeof(RibbonContainerPanel),
				new FrameworkPropertyMetadata(false, OnIsBackstageOverlayVisiblePropertyValueChanged)
			);

			// Override the IsHitTestVisibleProperty metadata
			IsHitTestVisibleProperty.OverrideMetadata(
				typeof(RibbonContainerPanel),
				new FrameworkPropertyMetadata(true, null, CoerceIsHitTestVisiblePropertyValue)
			);

			// Override the OpacityProperty metadata
			OpacityProperty.OverrideMetadata(
				typeof(RibbonContainerPanel),
				new FrameworkPropertyMetadata(1.0, null, CoerceOpacityPropertyValue)
			);

		}
		
		private static object CoerceIsHitTestVisiblePropertyValue(DependencyObject obj, object value) {
			// While the overlay is visible the panel is forced non-hit-testable; once the flag
			// clears, re-coercion restores whatever base value was set.
			return (((RibbonContainerPanel)obj).IsBackstageOverlayVisible) ? false : value;
		}

		private static object CoerceOpacityPropertyValue(DependencyObject obj, object value) {
			// Opacity is forced to 0 while the overlay is visible so the panel is hidden without
			// changing Visibility, which would alter layout.
			return (((RibbonContainerPanel)obj).IsBackstageOverlayVisible) ? 0.0 : value;
		}

		/// <summary>
		/// Gets the visible Ribbon child element.
		/// </summary>
		/// <returns>The visible <see cref="Ribbon"/> control or its parent <see cref="ContentControl"/>.</returns>
		private FrameworkElement GetRibbonChildElement() {
			// A directly hosted visible Ribbon wins; otherwise the first ContentControl whose
			// content is a visible Ribbon is used, so the wrapper is arranged instead. Null when
			// neither exists.
			return (FrameworkElement)System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<Ribbon>(Children), e => e.Visibility != Visibility.Collapsed) ?? 
				System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<ContentControl>(Children), e => e.Content is Ribbon ribbon && ribbon.Visibility != Visibility.Collapsed);
		}

		/// <summary>
		/// Gets or sets a dependency property indicating whether the <see cref="RibbonBackstage"/> window's
		/// overlay is visible.
		/// </summary>
		/// <value><c>true</c> if the backstage overlay is visible; otherwise, <c>false</c>.</value>
		internal bool IsBackstageOverlayVisible {
			get { return (bool)GetValue(IsBackstageOverlayVisibleProperty); }
			set { SetValue(IsBackstageOverlayVisibleProperty, value); }
		}

		/// <summary>
		/// Called when the value of the <see cref="IsBackstageOverlayVisibleProperty"/> dependency property changes.
		/// </summary>
		/// <param name="obj">The object whose property value changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnIsBackstageOverlayVisiblePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			RibbonContainerPanel source = ((RibbonContainerPanel)obj);
			// Re-coercion is needed because the coerce callbacks read this flag; without it, hit
			// testing and opacity would keep their old values until something else changed them.
			source.CoerceValue(IsHitTestVisibleProperty);
			source.CoerceValue(OpacityProperty);
		}

		/// <summary>
		/// Arranges the content of the <see cref="RibbonContainerPanel"/> element.
		/// </summary>
		/// <param name="finalSize">The <see cref="Size"/> that this element should use to arrange its child elements.</param>
		/// <returns>The <see cref="Size"/> that represents the arranged size of this <see cref="RibbonContainerPanel"/> element and its child elements.</returns>
		protected override Size ArrangeOverride(Size finalSize) {

			double remainingHeight = finalSize.Height;
			// Animation runs only when the arrange size changed, e.g. a window resize; a repeated
			// arrange at the same size places children directly.
			bool animate = !previousArrangeSize.Equals(finalSize);

			FrameworkElement ribbonChildElement = GetRibbonChildElement();
			if (ribbonChildElement != null) {
						ribbonChildElement.Arrange(new Rect(0, 0, finalSize.Width, ribbonChildElement.DesiredSize.Height));
						// Clamped at 0 so a Ribbon taller than the panel never yields a negative
						// height, e.g. 120 desired in 100 gives 0, not -20.
						remainingHeight = Math.Max(0, finalSize.Height - ribbonChildElement.DesiredSize.Height);
			}

			foreach (UIElement child in Children) {
				if ((child != ribbonChildElement) && (child.Visibility != Visibility.Collapsed)) {
					// Every other visible child gets the same band below the ribbon, so they
					// overlap rather than stack: with height 500 and ribbon 120, each gets y=120,
					// height 380.
					Rect childRect = new Rect(0, finalSize.Height - remainingHeight, finalSize.Width, remainingHeight);
					ArrangeChildWithAnimation(child, childRect, animate);
				}
			}

			// Store the arrange size
			this.previousArrangeSize = finalSize;

			return finalSize;
		}
		
		/// <summary>
		/// Gets a value indicating whether the animation state can be reset during <see cref="E:FrameworkElement.Loaded" /> events.
		/// </summary>
		/// <value>
		/// <c>true</c> to allow the animation state to be reset during <see cref="E:FrameworkElement.Loaded" /> events; otherwise, <c>false</c>.
		/// </value>
		protected override bool CanResetAnimationStateOnLoad {
			// Returning false keeps the animation state when the panel is reloaded.
			get { return false; }
		}

		/// <summary>
		/// Measures the child elements of a <see cref="RibbonContainerPanel"/> in anticipation of arranging them during the <b>ArrangeOverride</b> pass.
		/// </summary>
		/// <param name="availableSize">An upper limit <see cref="Size"/> that should not be exceeded.</param>
		/// <returns>The <see cref="Size"/> that represents the desired size of the <see cref="RibbonContainerPanel"/>.</returns>
		protected override Size MeasureOverride(Size availableSize) {

			double maxChildWidth = 0;
			double ribbonHeight = 0;
			double maxChildHeight = 0;

			FrameworkElement ribbonChildElement = GetRibbonChildElement();
			if (ribbonChildElement != null) {
						ribbonChildElement.Measure(availableSize);
						ribbonHeight = ribbonChildElement.DesiredSize.Height;
						maxChildWidth = ribbonChildElement.DesiredSize.Width;
			}

			// Children are measured only against the height left after the ribbon, matching the
			// band they receive in ArrangeOverride.
			double remainingHeight = Math.Max(0, availableSize.Height - ribbonHeight);

			foreach (UIElement child in Children) {
				if ((child != ribbonChildElement) && (child.Visibility != Visibility.Collapsed)) {
					child.Measure(new Size(availableSize.Width, remainingHeight));
					maxChildWidth = Math.Max(maxChildWidth, child.DesiredSize.Width);
					maxChildHeight = Math.Max(maxChildHeight, child.DesiredSize.Height);
				}
			}

			double maxWidth = maxChildWidth;
			// Height is the ribbon plus the tallest other child, since those children share one
			// band instead of stacking.
			double maxHeight = ribbonHeight + maxChildHeight;

			// Under infinite constraints the summed child sizes are returned unclamped; finite
			// constraints cap the result so it never exceeds what was offered.
			if (!double.IsPositiveInfinity(availableSize.Width)) {
				maxWidth = Math.Min(availableSize.Width, maxWidth);
			}
			if (!double.IsPositiveInfinity(availableSize.Height)) {
				maxHeight = Math.Min(availableSize.Height, maxHeight);
			}

			return new Size(maxWidth, maxHeight);
		}

	}

}
