using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>Represents a panel that arranges vertical-oriented <see cref="TaskTabItem"/> items.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class TaskTabControlPanel : Panel {
		private const double SpacerExtent = 3;
		
		/// <summary>Gets a value indicating whether <see cref="Orientation"/> corresponds to the physical orientation of the panel.</summary>
		/// <returns>true if <see cref="Orientation"/> corresponds to physical orientation; false if <see cref="Orientation"/> corresponds to the opposite of the physical orientation. The default is false.</returns>
		protected override bool HasLogicalOrientation {
			// Returning true marks the vertical orientation below as the panel's real layout
			// direction, for callers that read the logical orientation.
			get { return true; }
		}

		/// <summary>Gets a value that represents the <see cref="Orientation"/>  of the panel.</summary>
		/// <returns>Always returns <see cref="System.Windows.Controls.Orientation.Vertical"/>.</returns>
		protected override System.Windows.Controls.Orientation LogicalOrientation {
			get { return System.Windows.Controls.Orientation.Vertical; }
		}
		
		#region Protected Methods

		/// <summary>Arranges the content of a <see cref="T:System.Windows.Controls.Panel"/> element.</summary>
		/// <param name="finalSize">The <see cref="T:System.Windows.Size"/> that this <see cref="T:System.Windows.Controls.Panel"/> element should use to arrange its child elements.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			var y = 0.0;
			foreach (UIElement child in base.Children)
				if (child.Visibility != Visibility.Collapsed) {
					if (y > 0)
						y += SpacerExtent;
					// Each child gets the full panel width but only its own desired height, so
					// tabs line up as one column.
					var childRect = new Rect(0, y, finalSize.Width, child.DesiredSize.Height);
					child.Arrange(childRect);
					y += child.DesiredSize.Height;
				}

			return finalSize;
		}

		/// <summary>Measures the children of a <see cref="T:System.Windows.Controls.Panel"/> element in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)"/> pass and returns a <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</summary>
		/// <param name="availableSize">A size that represents the upper limits that should not be exceeded.</param>
		/// <returns>A <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			var desiredHeight = 0.0;
			var desiredWidth = 0.0;

			foreach (UIElement child in base.Children)
				if (child.Visibility != Visibility.Collapsed) {
					// Children are limited to the available width but may grow to any height,
					// since tabs stack downward.
					child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
					
					// The 3-unit spacer goes only between children. Example: heights 20, 30 and 25
					// give 20 + 3 + 30 + 3 + 25 = 81.
					if (desiredHeight > 0)
						desiredHeight += SpacerExtent;
					desiredHeight += child.DesiredSize.Height;
					// The panel's width is that of its widest child.
					desiredWidth = Math.Max(desiredWidth, child.DesiredSize.Width);
				}

			return new Size(desiredWidth, desiredHeight);
		}
		#endregion
	}
}
