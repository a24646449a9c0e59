using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using QuaneniaSoftware.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents a panel that can have child elements arranged in a relative co-ordinate space.
	/// </summary>
	public class AnimatedCanvas : PanelBase
	{
		// Dependency Properties
		/// <summary>
		/// Identifies the Bottom dependency property.
		/// </summary>
		public static readonly DependencyProperty					BottomProperty = DependencyProperty.RegisterAttached("Bottom", typeof(double), typeof(AnimatedCanvas), new FrameworkPropertyMetadata(Double.NaN, OnPositionPropertyValueChanged), new ValidateValueCallback(ValidationHelper.ValidateDoubleIsNumberOrNaN));
		/// <summary>
		/// Identifies the Left dependency property.
		/// </summary>
		public static readonly DependencyProperty					LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(AnimatedCanvas), new FrameworkPropertyMetadata(Double.NaN, OnPositionPropertyValueChanged), new ValidateValueCallback(ValidationHelper.ValidateDoubleIsNumberOrNaN));
		/// <summary>
		/// Identifies the Right dependency property.
		/// </summary>
		public static readonly DependencyProperty					RightProperty = DependencyProperty.RegisterAttached("Right", typeof(double), typeof(AnimatedCanvas), new FrameworkPropertyMetadata(Double.NaN, OnPositionPropertyValueChanged), new ValidateValueCallback(ValidationHelper.ValidateDoubleIsNumberOrNaN));
		/// <summary>
		/// Identifies the Top dependency property.
		/// </summary>
		public static readonly DependencyProperty					TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(AnimatedCanvas), new FrameworkPropertyMetadata(Double.NaN, OnPositionPropertyValueChanged), new ValidateValueCallback(ValidationHelper.ValidateDoubleIsNumberOrNaN));

		/// <summary>
		/// Called when the value of a position property has been changed.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has been changed.</param>
		/// <param name="e">The event data.</param>
		private static void OnPositionPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// Position values are attached to children, so a change only needs to reach the parent
			// panel; elements not yet parented or parented by a non-PanelBase are ignored here.
			UIElement	element = d as UIElement;
			if (element != null) {
				PanelBase	panel = VisualTreeHelper.GetParent(element) as PanelBase;
				// Only arrange is invalidated because measure always passes infinite space, so a
				// position change cannot alter any child's desired size.
				if (panel != null) panel.InvalidateArrange();
			}
		}

		/// <summary>
		/// Arranges the child elements of this panel.
		/// </summary>
		/// <param name="elements">The child elements to arrange.</param>
		/// <param name="finalSize">The final arrange size.</param>
		/// <returns>The size that was used to arrange the child elements.</returns>
		public override Size ArrangeElements(IList<UIElement> elements, Size finalSize) {
			if (elements == null) throw new ArgumentNullException("elements");

			// The pending flag is read once and cleared before the loop so every child in this
			// pass shares the same value and the next pass starts clear.
			bool	isLayoutUpdatePending = this.IsLayoutUpdatePending;
			this.IsLayoutUpdatePending = false;

			foreach (UIElement element in elements) {
				if (element != null) {
					Size	desiredSize = element.DesiredSize;
					double	x = GetLeft(element);

					// Left takes priority over Right; Right is used only when Left is NaN, and
					// with neither set the child sits at the left edge.
					if (Double.IsNaN(x)) {
						x = GetRight(element);
						// Right measures from the panel's right edge to the child's right edge,
						// e.g. width 200, desired width 50, Right 10 gives x = 200 - 60 = 140.
						if (Double.IsNaN(x)) x = 0;
						else x = finalSize.Width - (desiredSize.Width + x);
					}

					double	y = GetTop(element);
					// Top takes priority over Bottom in the same way; e.g. height 100, desired
					// height 30, Bottom 5 gives y = 65.
					if (Double.IsNaN(y)) {
						y = GetBottom(element);
						if (Double.IsNaN(y)) y = 0;
						else y = finalSize.Height - (desiredSize.Height + y);
					}

					// The child is sized to its own desired size, not stretched; the rectangle may
					// fall outside the panel and is clipped only when ClipToBounds is set.
					ArrangeState	arrangeState = new ArrangeState(element, false, isLayoutUpdatePending);
					arrangeState.ArrangeRect = new Rect(x, y, desiredSize.Width, desiredSize.Height);
					PanelBase.SetArrangeState(element, arrangeState);
				}
			}

			// The panel always reports the full final size regardless of where children were
			// placed.
			return finalSize;
		}

		/// <summary>
		/// Gets the value of the Bottom property.
		/// </summary>
		/// <param name="element">The element on which to read the property value.</param>
		/// <returns>The value of the attached property.</returns>
		[AttachedPropertyBrowsableForChildren]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		[TypeConverterAttribute(typeof(LengthConverter))]
		public static double GetBottom(UIElement element) {
			if (element == null) throw new ArgumentNullException("element");
			return (double)element.GetValue(BottomProperty);
		}

		/// <summary>
		/// Sets the value of the Bottom property.
		/// </summary>
		/// <param name="element">The <see cref="UIElement"/> to which to write the attached property.</param>
		/// <param name="value">The value to set on the element.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetBottom(UIElement element, double value) {
			if (element == null) throw new ArgumentNullException("element");
			element.SetValue(BottomProperty, value);
		}

		/// <summary>
		/// Gets the clip geometry to use for clipping the arranged children.
		/// </summary>
		/// <param name="layoutSlotSize">The final size this <see cref="PanelBase"/> has been allotted to arrange itself and its children.</param>
		/// <returns>Returns the clip geometry to use for clipping the arranged children.</returns>
		/// <remarks>Return <c>null</c> to allow children to be arranged outside this <see cref="PanelBase"/>'s bounds.</remarks>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) {
			// Without ClipToBounds children arranged by Right or Bottom with negative results, or
			// past the edges, stay fully visible outside the panel.
			return (this.ClipToBounds ? new RectangleGeometry(new Rect(this.RenderSize)) : null);
		}

		/// <summary>
		/// Gets the value of the Left property.
		/// </summary>
		/// <param name="element">The element on which to read the property value.</param>
		/// <returns>The value of the attached property.</returns>
		[AttachedPropertyBrowsableForChildren]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		[TypeConverterAttribute(typeof(LengthConverter))]
		public static double GetLeft(UIElement element) {
			if (element == null) throw new ArgumentNullException("element");
			return (double)element.GetValue(LeftProperty);
		}

		/// <summary>
		/// Sets the value of the Left property.
		/// </summary>
		/// <param name="element">The <see cref="UIElement"/> to which to write the attached property.</param>
		/// <param name="value">The value to set on the element.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetLeft(UIElement element, double value) {
			if (element == null) throw new ArgumentNullException("element");
			element.SetValue(LeftProperty, value);
		}

		/// <summary>
		/// Measures the size needed to arrange the specified child elements.
		/// </summary>
		/// <param name="elements">The child elements to arrange.</param>
		/// <param name="availableSize">The size available for measuring.</param>
		/// <returns>The size that is needed to arrange the child elements.</returns>
		public override Size MeasureElements(IList<UIElement> elements, Size availableSize) {
			if (elements == null) throw new ArgumentNullException("elements");

			foreach (UIElement element in elements) {
				if (element != null) {
					// Children are measured with unbounded space so each reports its natural size,
					// which is then used unchanged in arrange.
					element.Measure(PanelBase.InfinitySize);
				}
			}
			// The panel asks for no space itself; its size comes entirely from the parent layout,
			// so children never make it grow.
			return new Size(0, 0);
		}

		/// <summary>
		/// Gets the value of the Right property.
		/// </summary>
		/// <param name="element">The element on which to read the property value.</param>
		/// <returns>The value of the attached property.</returns>
		[AttachedPropertyBrowsableForChildren]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		[TypeConverterAttribute(typeof(LengthConverter))]
		public static double GetRight(UIElement element) {
			if (element == null) throw new ArgumentNullException("element");
			return (double)element.GetValue(RightProperty);
		}

		/// <summary>
		/// Sets the value of the Right property.
		/// </summary>
		/// <param name="element">The <see cref="UIElement"/> to which to write the attached property.</param>
		/// <param name="value">The value to set on the element.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetRight(UIElement element, double value) {
			if (element == null) throw new ArgumentNullException("element");
			element.SetValue(RightProperty, value);
		}

		/// <summary>
		/// Gets the value of the Top property.
		/// </summary>
		/// <param name="element">The element on which to read the property value.</param>
		/// <returns>The value of the attached property.</returns>
		[AttachedPropertyBrowsableForChildren]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		[TypeConverterAttribute(typeof(LengthConverter))]
		public static double GetTop(UIElement element) {
			if (element == null) throw new ArgumentNullException("element");
			return (double)element.GetValue(TopProperty);
		}

		/// <summary>
		/// Sets the value of the Top property.
		/// </summary>
		/// <param name="element">The <see cref="UIElement"/> to which to write the attached property.</param>
		/// <param name="value">The value to set on the element.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetTop(UIElement element, double value) {
			if (element == null) throw new ArgumentNullException("element");
			element.SetValue(TopProperty, value);
		}
	}
}
