using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>Represents a panel that displays the hosted ribbon tab row tool bars.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonTabRowToolBarPanel : Panel {
		/// <summary>
		/// The spacer goes only between visible children, never before the first or after the last.
		/// </summary>
		private const double SpacerExtent = 7;
		
		#region Protected Methods

		/// <summary>Arranges the content of a <see cref="T:System.Windows.Controls.Panel"/> element.</summary>
		/// <param name="finalSize">The <see cref="T:System.Windows.Size"/> that this <see cref="T:System.Windows.Controls.Panel"/> element should use to arrange its child elements.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			var x = 0.0;
			foreach (UIElement child in base.Children)
				if (child.Visibility != Visibility.Collapsed) {
					// Checking x > 0 adds no spacer before the first visible child, but a
					// zero-width first child also gets no spacer after it.
					if (x > 0)
						x += SpacerExtent;
					var childRect = new Rect(x, 0, child.DesiredSize.Width, finalSize.Height);
					child.Arrange(childRect);
					x += child.DesiredSize.Width;
				}

			return finalSize;
		}

		/// <summary>Measures the children of a <see cref="T:System.Windows.Controls.Panel"/> element in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)"/> pass and returns a <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</summary>
		/// <param name="availableSize">A size that represents the upper limits that should not be exceeded.</param>
		/// <returns>A <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			var desiredWidth = 0.0;
			var desiredHeight = 0.0;

			foreach (UIElement child in base.Children)
				if (child.Visibility != Visibility.Collapsed) {
					// Infinite width lets each tool bar report its full natural width; this panel
					// never shrinks them.
					child.Measure(new Size(double.PositiveInfinity, availableSize.Height));

					// The spacer rule must match the arrange pass. Example: widths 40 and 60 give
					// 40 + 7 + 60 = 107.
					if (desiredWidth > 0)
						desiredWidth += SpacerExtent;
					desiredWidth += child.DesiredSize.Width;
					desiredHeight = Math.Max(desiredHeight, child.DesiredSize.Height);
				}

			return new Size(desiredWidth, desiredHeight);
		}
		#endregion
	}
}
