namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// What goes to the Quick Access Toolbar when a control is added to it.
	/// </summary>
	public enum CloneToRibbonQuickAccessToolBarStrategy {
		/// <summary>The control itself.</summary>
		Self,
		/// <summary>The control's parent.</summary>
		Parent
	}
}
