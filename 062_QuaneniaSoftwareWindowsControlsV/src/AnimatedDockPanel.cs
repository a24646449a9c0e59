using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using QuaneniaSoftware.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents a panel with support for docking of child elements.
	/// </summary>
	public class AnimatedDockPanel : PanelBase
	{
		// Dependency Properties
		/// <summary>
		/// Identifies the Dock dependency property.
		/// </summary>
		public static readonly DependencyProperty					DockProperty = DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeof(AnimatedDockPanel), new FrameworkPropertyMetadata(Dock.Left, OnDockPropertyValueChanged));
		/// <summary>
		/// Identifies the LastChildFill dependency property.
		/// </summary>
		public static readonly DependencyProperty					LastChildFillProperty = DependencyProperty.Register("LastChildFill", typeof(bool), typeof(AnimatedDockPanel), new FrameworkPropertyMetadata(true, OnLastChildFillPropertyValueChanged));

		/// <summary>
		/// Called when the value of a <see cref="DockProperty"/> property is changed.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has been changed.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the state of this property.</param>
		private static void OnDockPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			UIElement	element = d as UIElement;
			if (element != null) {
				PanelBase	panel = VisualTreeHelper.GetParent(element) as PanelBase;
				// Dock affects how much space later children are measured with, so measure is
				// invalidated rather than just arrange.
				if (panel != null) panel.InvalidateMeasure();
			}
		}

		/// <summary>
		/// Called when the value of the <see cref="LastChildFillProperty"/> property is changed.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has been changed.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the state of this property.</param>
		private static void OnLastChildFillPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			AnimatedDockPanel	source = d as AnimatedDockPanel;
			if (source != null) {
				// Marks the change so the next arrange pass hands the pending flag to each child's
				// arrange state.
				source.IsLayoutUpdatePending = true;
				source.InvalidateArrange();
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

			bool	lastChildFill = this.LastChildFill;
			// Captured once and reset before looping so all children in this pass see the same
			// pending value.
			bool	isLayoutUpdatePending = this.IsLayoutUpdatePending;
			this.IsLayoutUpdatePending = false;

			int		count = elements.Count;
			double	arrangeLeft = 0;
			double	arrangeTop = 0;
			double	arrangeRight = 0;
			double	arrangeBottom = 0;
			for (int i = 0; i < count; i++) {
				UIElement	element = elements[i];
				if (element != null) {
					// The rectangle starts as all space not yet consumed by earlier docked
					// children, clamped at zero so an overfull panel yields empty rather than
					// negative sizes.
					Rect	arrangeRect = new Rect(arrangeLeft, arrangeTop, Math.Max(0, finalSize.Width - (arrangeLeft + arrangeRight)), Math.Max(0, finalSize.Height - (arrangeTop + arrangeBottom)));
					// With LastChildFill on, the last element skips docking and keeps the full
					// remaining rectangle; a null last element means no child fills.
					if ((!lastChildFill) || (i != (count - 1))) {
						switch (GetDock(element)) {
							case Dock.Left:
								arrangeRect.Width = element.DesiredSize.Width;
								arrangeLeft += arrangeRect.Width;
								break;
							case Dock.Right:
								arrangeRect.Width = element.DesiredSize.Width;
								arrangeRight += arrangeRect.Width;
								// Right-docked children stack inward from the right edge, e.g.
								// width 300 with two right children of 40 and 60 places the second
								// at x = 200.
								arrangeRect.X = Math.Max(0, finalSize.Width - arrangeRight);
								break;
							case Dock.Top:
								arrangeRect.Height = element.DesiredSize.Height;
								arrangeTop += arrangeRect.Height;
								break;
							case Dock.Bottom:
								arrangeRect.Height = element.DesiredSize.Height;
								arrangeBottom += arrangeRect.Height;
								// Bottom-docked children stack upward from the bottom edge in the
								// same way, clamped at zero when they overflow.
								arrangeRect.Y = Math.Max(0, finalSize.Height - arrangeBottom);
								break;
						}
					}

					ArrangeState	arrangeState = new ArrangeState(element, false, isLayoutUpdatePending);
					arrangeState.ArrangeRect = arrangeRect;
					PanelBase.SetArrangeState(element, arrangeState);
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Gets the value of the Dock property.
		/// </summary>
		/// <param name="element">The element on which to read the property value.</param>
		/// <returns>The value of the attached property.</returns>
		[AttachedPropertyBrowsableForChildren]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static Dock GetDock(UIElement element) {
			if (element == null) throw new ArgumentNullException("element");
			return (Dock)element.GetValue(DockProperty);
		}

		/// <summary>
		/// Sets the value of the Dock property.
		/// </summary>
		/// <param name="element">The <see cref="UIElement"/> to which to write the attached property.</param>
		/// <param name="value">The value to set on the element.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetDock(UIElement element, Dock value) {
			if (element == null) throw new ArgumentNullException("element");
			element.SetValue(DockProperty, value);
		}

		/// <summary>
		/// Gets or sets the value indicating whether to stretch other elements (if any) that are docked in the remaining space.
		/// </summary>
		/// <returns>
		/// <b>true</b> to stretch other elements that are docked in the remaining space.
		/// </returns>
		public bool LastChildFill {
			get { return (bool)this.GetValue(LastChildFillProperty); }
			set { this.SetValue(LastChildFillProperty, value); }
		}

		/// <summary>
		/// Measures the size needed to arrange the specified child elements.
		/// </summary>
		/// <param name="elements">The child elements to arrange.</param>
		/// <param name="availableSize">The size available for measuring.</param>
		/// <returns>The size that is needed to arrange the child elements.</returns>
		public override Size MeasureElements(IList<UIElement> elements, Size availableSize) {
			if (elements == null) throw new ArgumentNullException("elements");

			double	resultTotalLeftRightWidth = 0;
			double	resultLeftRightMaxHeight = 0;
			double	resultTotalTopBottomHeight = 0;
			double	resultTopBottomMaxWidth = 0;

			int		count = elements.Count;
			for (int i = 0; i < count; i++) {
				UIElement	element = elements[i];
				if (element != null) {
					// Each child is measured against only the space left after earlier left/right
					// widths and top/bottom heights, matching the order used in arrange.
					element.Measure(new Size(Math.Max(0, availableSize.Width - resultTotalLeftRightWidth), Math.Max(0, availableSize.Height - resultTotalTopBottomHeight)));
					Size	desiredSize = element.DesiredSize;
					switch (GetDock(element)) {
						case Dock.Left:
						case Dock.Right:
							// A side-docked child spans the height left below earlier top/bottom
							// children, so the needed height is that consumed height plus its own.
							resultLeftRightMaxHeight = Math.Max(resultLeftRightMaxHeight, resultTotalTopBottomHeight + desiredSize.Height);
							resultTotalLeftRightWidth += desiredSize.Width;
							break;
						case Dock.Top:
						case Dock.Bottom:
							// A top/bottom child spans the width left after earlier side children,
							// so the needed width is that consumed width plus its own.
							resultTopBottomMaxWidth = Math.Max(resultTopBottomMaxWidth, resultTotalLeftRightWidth + desiredSize.Width);
							resultTotalTopBottomHeight += desiredSize.Height;
							break;
					}
				}
			}

			// Each dimension takes the larger of the side-by-side total and the tallest or widest
			// single stack, e.g. side widths 50+70 and a top child needing 150 gives width 150.
			return new Size(Math.Max(resultTopBottomMaxWidth, resultTotalLeftRightWidth), Math.Max(resultLeftRightMaxHeight, resultTotalTopBottomHeight));
		}
	}
}
