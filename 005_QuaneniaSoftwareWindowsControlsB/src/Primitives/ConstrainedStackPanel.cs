using QuaneniaSoftware.Windows.Extensions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>Represents a panel that stacks child elements into a single line, constrained by the parent element.</summary>
	/// <threadsafety static="true" instance="false" />
	[ToolboxItemAttribute(false)]
	public class ConstrainedStackPanel : StackPanel, IOrientedElement {

		/// <summary>Initializes the class.</summary>
		static ConstrainedStackPanel() {
			// Horizontal replaces the StackPanel default of Vertical, so this panel lays out in a
			// row unless Orientation is set.
			OrientationProperty.OverrideMetadata(typeof(ConstrainedStackPanel), new FrameworkPropertyMetadata(Orientation.Horizontal));
		}

		/// <summary>When overridden in a derived class, positions child elements and determines a size for a <see cref="FrameworkElement"/> derived class.</summary>
		/// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize) {

			// Set position
			double offset = 0;
			foreach (UIElement child in this.Children) {
				if (child.Visibility != Visibility.Collapsed) {
					// Each child is placed at its desired extent but stretched to the full cross
					// size of the panel.
					Rect rect = this.CreateRect(offset, 0, this.GetSizeExtent(child.DesiredSize), this.GetSizeAscent(finalSize));
					child.Arrange(rect);
					// Collapsed children take no space, so the next visible child starts right
					// after the previous one.
					offset += this.GetSizeExtent(child.DesiredSize);
				}
			}

			// Returned the used size
			return finalSize;
		}

		/// <summary>When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="FrameworkElement"/>-derived class.</summary>
		/// <param name="availableSize">The available size that this element can give to child elements. Infinity can be specified as a value to indicate that the element will size to whatever content is available.</param>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			double availableExtent = this.GetSizeExtent(availableSize);
			var availableAscent = this.GetSizeAscent(availableSize);
			double extent = 0;
			double ascent = 0;

			// Children are measured last to first and each gets only the extent the later ones
			// left, so when space runs short the earliest children are squeezed first.
			for (int childIndex = this.Children.Count - 1; childIndex >= 0; childIndex--) {
				UIElement child = this.Children[childIndex];
				if (child.Visibility != Visibility.Collapsed) {
					child.Measure(this.CreateSize(availableExtent, availableAscent));

					double value = this.GetSizeExtent(child.DesiredSize);
					// Clamped at zero so a child wider than the space left never passes a negative
					// size to the children measured after it.
					availableExtent = Math.Max(0, availableExtent - value);
					// The total can exceed the available extent, because it adds desired sizes
					// rather than the sizes handed out.
					extent += value;
					ascent = Math.Max(ascent, this.GetSizeAscent(child.DesiredSize));
				}
			}

			// Return the total drawn size
			return this.CreateSize(extent, ascent);
		}

		/// <summary>Returns an <see cref="Orientation"/> value indicating the orientation of the element.</summary>
		Orientation IOrientedElement.Orientation {
			get { return this.Orientation; }
		}
	}
}
