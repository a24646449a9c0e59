namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// The kinds of menu a bar control opens.
	/// </summary>
	public enum BarMenuKind {
		/// <summary>The context menu of a control.</summary>
		ControlContextMenu,
		/// <summary>The menu of a dockable toolbar's options button.</summary>
		DockableToolBarOptionsButtonMenu,
		/// <summary>The submenu of a menu item.</summary>
		MenuItemSubmenu,
		/// <summary>The menu of a popup button.</summary>
		PopupButtonMenu,
		/// <summary>The drop-down menu of the Quick Access ToolBar's customize button.</summary>
		QuickAccessToolBarDropDown,
		/// <summary>The drop-down menu of the controls that overflowed a ribbon tab or group.</summary>
		TabGroupDropDown,
		/// <summary>The drop-down menu of the ribbon's options button.</summary>
		RibbonOptionsDropDown
	}
}
