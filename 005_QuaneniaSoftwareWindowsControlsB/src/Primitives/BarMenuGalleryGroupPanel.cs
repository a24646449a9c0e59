using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

/// <summary>
/// Represents the panel that contains individual gallery items for the <see cref="BarMenuGallery"/> type.
/// </summary>
[System.ComponentModel.ToolboxItem(false)]
public class BarMenuGalleryGroupPanel : System.Windows.Controls.Panel
{
	/// <summary>
	/// The 3-unit gap between children is this margin, the separator height and a matching margin
	/// below, so changing either constant without the literal 3 puts the line off-center.
	/// </summary>
	private const double SeparatorMargin = 1d;
	private const double SeparatorHeight = 1d;

	private List<double> separatorYs = new();

	/// <summary>
	/// Gets the owning gallery object.
	/// </summary>
	private BarMenuGallery OwnerGallery => this.GetAncestor<BarMenuGallery>();

	/// <summary>
	/// Calculates the positions of all child elements and sizes content accordingly.
	/// </summary>
	/// <param name="finalSize">The size that will be used to arrange the content of the element.</param>
	/// <returns>The actual size that is used after the element is arranged in layout.</returns>
	protected override Size ArrangeOverride(Size finalSize)
	{
		var y = 0d;

		// Cleared on every arrange so OnRender never draws lines left over from an earlier layout.
		this.separatorYs.Clear();

		foreach (var child in this.Children.OfType<UIElement>().Where(e => e.Visibility != System.Windows.Visibility.Collapsed))
		{
			// A line goes only between visible children, never above the first one, so zero or one
			// child draws no separators.
			if (y > 0d)
			{
				// The line sits one unit below the previous child's bottom edge, for example at 41
				// when the first child is 40 high.
				this.separatorYs.Add(y + BarMenuGalleryGroupPanel.SeparatorMargin);
				y += 3;
			}

			// Each child gets its desired height and the full panel width; Math.Max keeps the
			// width from going negative.
			var childSize = new Rect(0, y, Math.Max(0d, finalSize.Width), child.DesiredSize.Height);
			child.Arrange(childSize);
			y += childSize.Height;
		}

		return finalSize;
	}

	/// <summary>
	/// Measures the layout size needed for child elements.
	/// </summary>
	/// <param name="constraint">The available size that this element can give to child elements.</param>
	/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
	protected override Size MeasureOverride(Size constraint)
	{
		var desiredWidth = 0d;
		var desiredHeight = 0d;

		foreach (var child in this.Children.OfType<UIElement>().Where(e => e.Visibility != System.Windows.Visibility.Collapsed))
		{
			// The same 3-unit gap as in ArrangeOverride; the two must stay equal or children will
			// be clipped or leave slack at the bottom.
			if (desiredHeight > 0d)
				desiredHeight += 3;

			child.Measure(constraint);
			desiredWidth = Math.Max(desiredWidth, child.DesiredSize.Width);
			desiredHeight += child.DesiredSize.Height;
		}

		// Rounding the desired size avoids fractional sizes that can blur the one-unit separator
		// lines.
		desiredWidth = Math.Round(desiredWidth, System.MidpointRounding.AwayFromZero);
		desiredHeight = Math.Round(desiredHeight, System.MidpointRounding.AwayFromZero);

		return new Size(desiredWidth, desiredHeight);
	}

	/// <inheritdoc />
	protected override void OnRender(DrawingContext drawingContext)
	{
		base.OnRender(drawingContext);

		// separatorYs holds the positions from the last arrange, so render depends on arrange
		// having run first.
		if (this.separatorYs.Any())
		{
			// The owning gallery's border brush wins; the theme's menu separator brush is used
			// only when there is no owner or its brush is null.
			var separatorForegroundBrush = this.OwnerGallery?.BorderBrush as System.Windows.Media.Brush ??
				this.TryFindResource(AssetResourceKeys.MenuSeparatorBackgroundNormalBrushKey) as System.Windows.Media.Brush;

			// When neither brush resolves, no separators are drawn at all.
			if (separatorForegroundBrush != null)
			{
				foreach (var separatorY in this.separatorYs)
					drawingContext.DrawRectangle(separatorForegroundBrush, null, new Rect(0, separatorY, this.ActualWidth, BarMenuGalleryGroupPanel.SeparatorHeight));
			}
		}
	}
}
