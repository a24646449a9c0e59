namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Where an item stands in a backstage's header.
	/// </summary>
	public enum RibbonBackstageHeaderAlignment {
		/// <summary>At the left.</summary>
		Left
	}
}
