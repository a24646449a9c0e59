using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// The control at the root of a tree of bar controls, such as a ribbon or a dockable toolbar host: its menus ask it
	/// before they open, and it opens the context menu of its elements.
	/// </summary>
	public interface IRootBarControl {

		/// <summary>Called before the submenu of a menu item opens; returns whether it may open.</summary>
		bool NotifyMenuOpening(BarMenuItem menuItem);

		/// <summary>Called before the menu of a popup button opens; returns whether it may open.</summary>
		bool NotifyMenuOpening(BarPopupButtonBase popupButton);

		/// <summary>Opens the context menu of an element under the root; returns whether one opened.</summary>
		bool OpenContextMenuForElement(DependencyObject sourceObj);
	}
}
