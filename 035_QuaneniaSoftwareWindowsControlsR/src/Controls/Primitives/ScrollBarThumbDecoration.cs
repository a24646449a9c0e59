using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using System.ComponentModel;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	[ToolboxItem(false)]
	public class ScrollBarThumbDecoration : ContentControl {

        /// <summary>Provides the behavior for the Arrange pass of layout.</summary>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        /// <param name="arrangeBounds">The final area within the parent that this object should use to arrange itself and its children.</param>
        protected override Size ArrangeOverride(Size arrangeBounds) {
            // Content that isn't a UIElement is left alone; only element content is hidden or
            // shown.
            UIElement element = this.Content as UIElement;
            if (element != null)
                element.Visibility = (arrangeBounds.Width > 12 && arrangeBounds.Height > 12 ? Visibility.Visible : Visibility.Collapsed);
			return base.ArrangeOverride(arrangeBounds);
		}
	}
}
