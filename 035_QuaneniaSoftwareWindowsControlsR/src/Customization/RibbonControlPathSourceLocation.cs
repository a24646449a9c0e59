namespace QuaneniaSoftware.Windows.Controls.Ribbon.Customization {

	/// <summary>
	/// Specifies the location of a control path that's included within a <see cref="RibbonCustomizer"/>.
	/// </summary>
	public enum RibbonControlPathSourceLocation {

		/// <summary>
		/// The collection of command path definitions defined within Ribbon.CommandControlPathCollection. This is the default behavior.
		/// </summary>
		Default,

		/// <summary>
		/// The collection of command path definitions located in the Ribbon.ApplicationMenu.FooterButtons collection.
		/// </summary>
		ApplicationMenuFooterButtons,

		/// <summary>
		/// The collection of command path definitions located in the tabs in the Ribbon.TabPanelItems collection.
		/// </summary>
		RibbonTabPanelItems,

		/// <summary>
		/// The collection of command path definitions located in the Ribbon.QuickAccessToolBarCommonItems collection.
		/// </summary>
		RibbonQuickAccessToolBarCommonItems
	}
}
