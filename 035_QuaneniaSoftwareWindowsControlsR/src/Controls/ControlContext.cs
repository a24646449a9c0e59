namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Specifies the context of a control.
	/// </summary>
	public enum ControlContext {

		/// <summary>
		/// Indicates that the control has a <b>None</b> context.
		/// </summary>
		None,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonApplicationButton"/>.
		/// </summary>
		ApplicationButton,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonTab"/>.
		/// </summary>
		RibbonTab,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonTabGroup"/>.
		/// </summary>
		RibbonTabGroup,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonTabGroupItem"/>.
		/// </summary>
		RibbonTabGroupItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonTabGroupStackPanelItem"/>.
		/// </summary>
		RibbonTabGroupStackPanelItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonTabGroupRowPanelItem"/>.
		/// </summary>
		RibbonTabGroupRowPanelItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to a <see cref="RibbonTabPanelItem"/>.
		/// </summary>
		RibbonTabPanelItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonQuickAccessToolBar"/> group.
		/// </summary>
		QuickAccessToolBarItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to the "Customize Quick Access Toolbar" button.
		/// </summary>
		QuickAccessToolBarCustomizeButton,

		/// <summary>
		/// Indicates that the control contains a context corresponding to the "Overflow" button.
		/// </summary>
		QuickAccessToolBarOverflowButton,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonApplicationMenu"/> footer.
		/// </summary>
		ApplicationMenuFooterButton,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonBackstage"/> item list.
		/// </summary>
		BackstageItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonBackstage"/> header list.
		/// </summary>
		BackstageHeaderItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonMiniToolBar"/>.
		/// </summary>
		MiniToolBarItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonMenuItem"/> visual.
		/// </summary>
		MenuItem,

		/// <summary>
		/// Indicates that the control contains a context corresponding to an item in the <see cref="RibbonStatusBar"/>.
		/// </summary>
		StatusBarItem
	}
}
