using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;

using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Security;

namespace QuaneniaSoftware.Windows.Controls.ColorSelection.Primitives {
	/// <summary>
	/// Represents a panel that positions thumbs of a <see cref="GradientBrushSlider"/> based on an <see cref="System.Windows.Controls.Orientation"/> and shared offset value.
	/// </summary>
	[ToolboxItem(false)]
	public class GradientBrushThumbPanel : Panel {

		/// <summary>
		/// Identifies the Offset attached dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.RegisterAttached("Offset", typeof(double), typeof(GradientBrushThumbPanel), new FrameworkPropertyMetadata(0.0d, FrameworkPropertyMetadataOptions.AffectsParentArrange));
		/// <summary>
		/// Identifies the Orientation dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = GradientBrushSlider.OrientationProperty.AddOwner(typeof(GradientBrushThumbPanel), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// When implemented in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			// The orientation is read once, so every thumb in a pass uses the same axis.
			bool isHorizontal = (this.Orientation == Orientation.Horizontal);
			foreach (UIElement child in this.Children) {
				if (child != null) {
					Size desiredSize = child.DesiredSize;
					// Offset is a fraction of the panel's length and the thumb is centred on that
					// point. For example, width 200, offset 0.25 and thumb width 10 give x = 50 -
					// 5 = 45. Offset is not clamped, so values outside 0 to 1 place thumbs past
					// the edges.
					double offset = GradientBrushThumbPanel.GetOffset(child);
					Rect rect;
					// Horizontal thumbs sit on the bottom edge and vertical thumbs on the right
					// edge.
					if (isHorizontal)
						rect = new Rect((finalSize.Width * offset) - (desiredSize.Width / 2), finalSize.Height - desiredSize.Height, desiredSize.Width, desiredSize.Height);
					else
						rect = new Rect(finalSize.Width - desiredSize.Width, (finalSize.Height * offset) - (desiredSize.Height / 2), desiredSize.Width, desiredSize.Height);
					// Each child is arranged at its own desired size, which may extend past the
					// panel bounds.
					child.Arrange(rect);
				}
			}
			// The panel always takes the full final size, whatever its children need.
			return finalSize;
		}

		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			// Children are measured with unlimited space so that DesiredSize is their natural
			// size, independent of the panel length.
			Size childAvailableSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
			foreach (UIElement child in this.Children) {
				if (child != null)
					child.Measure(childAvailableSize);
			}

			// The panel wants all finite available space. An infinite dimension becomes 0, because
			// WPF rejects an infinite size returned from MeasureOverride.
			double width = 0;
			if (!Double.IsInfinity(availableSize.Width))
				width = availableSize.Width;
			double height = 0;
			if (!Double.IsInfinity(availableSize.Height))
				height = availableSize.Height;
			return new Size(width, height);
		}

		/// <summary>
		/// Gets the value of the Offset attached dependency property.
		/// </summary>
		/// <param name="element">The element instance the attached property belongs to.</param>
		/// <returns>The value of the Offset attached dependency property.</returns>
		[AttachedPropertyBrowsableForChildren]
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static double GetOffset(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			return (double)element.GetValue(GradientBrushThumbPanel.OffsetProperty);
		}

		/// <summary>
		/// Sets the value of the Offset attached dependency property.
		/// </summary>
		/// <param name="element">The element instance the attached property belongs to.</param>
		/// <param name="value">The value of the Offset attached dependency property.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetOffset(UIElement element, double value) {
			if (element == null)
				throw new ArgumentNullException("element");
			element.SetValue(GradientBrushThumbPanel.OffsetProperty, value);
		}

		/// <summary>
		/// Gets or sets the orientation of the panel.
		/// </summary>
		/// <value>The orientation of the panel.</value>
		public Orientation Orientation {
			get { return (Orientation)this.GetValue(GradientBrushThumbPanel.OrientationProperty); }
			set { this.SetValue(GradientBrushThumbPanel.OrientationProperty, value); }
		}

	}

}
