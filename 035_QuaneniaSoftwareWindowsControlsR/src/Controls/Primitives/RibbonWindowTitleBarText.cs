using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// The part of a ribbon window's title bar that shows the title; its template lays out the names of the
	/// window's title bar view model.
	/// </summary>
	public class RibbonWindowTitleBarText : ContentControl {

		static RibbonWindowTitleBarText() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonWindowTitleBarText), new FrameworkPropertyMetadata(typeof(RibbonWindowTitleBarText)));
			UIElement.IsHitTestVisibleProperty.OverrideMetadata(typeof(RibbonWindowTitleBarText), new FrameworkPropertyMetadata(false));
		}
	}
}
