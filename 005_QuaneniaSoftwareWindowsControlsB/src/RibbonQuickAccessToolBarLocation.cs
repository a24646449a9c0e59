namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Where a ribbon shows its Quick Access Toolbar.
	/// </summary>
	public enum RibbonQuickAccessToolBarLocation {
		/// <summary>Above the ribbon.</summary>
		Above,
		/// <summary>Below the ribbon.</summary>
		Below
	}
}
