namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// How a ribbon lays out its tabs' groups.
	/// </summary>
	public enum RibbonLayoutMode {
		/// <summary>The layout the ribbon chooses.</summary>
		Default,
		/// <summary>Groups show their items in up to three rows.</summary>
		Classic,
		/// <summary>Groups show their items in one row.</summary>
		Simplified
	}
}
