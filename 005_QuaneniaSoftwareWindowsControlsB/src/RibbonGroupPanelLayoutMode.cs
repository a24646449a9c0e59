namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// How a ribbon group panel lays out its items.
	/// </summary>
	public enum RibbonGroupPanelLayoutMode {
		/// <summary>Items stand side by side at full height.</summary>
		Stacking,
		/// <summary>Small items stack three to a column.</summary>
		ThreeRow,
		/// <summary>Small items stack two to a column.</summary>
		TwoRow
	}
}
