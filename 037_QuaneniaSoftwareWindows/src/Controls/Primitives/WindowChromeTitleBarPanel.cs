using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// The panel of a themed window's title bar: its children are laid out from the left, and the
	/// last child takes the space that remains, as the title does.
	/// </summary>
	public class WindowChromeTitleBarPanel : Panel
	{
		/// <inheritdoc/>
		protected override Size MeasureOverride(Size availableSize)
		{
			double width = 0, height = 0;
			foreach (UIElement child in this.InternalChildren)
			{
				child.Measure(new Size(Math.Max(0, availableSize.Width - width), availableSize.Height));
				width += child.DesiredSize.Width;
				height = Math.Max(height, child.DesiredSize.Height);
			}
			return new Size(width, height);
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize)
		{
			double x = 0;
			var count = this.InternalChildren.Count;
			for (int index = 0; index < count; index++)
			{
				var child = this.InternalChildren[index];
				var width = (index == count - 1) ? Math.Max(0, finalSize.Width - x) : child.DesiredSize.Width;
				child.Arrange(new Rect(x, 0, width, finalSize.Height));
				x += width;
			}
			return finalSize;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new WindowChromeTitleBarPanelAutomationPeer(this);
	}
}
