namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Where the children of a ribbon group go when the group overflows.
	/// </summary>
	public enum RibbonGroupChildOverflowTarget {
		/// <summary>Nowhere; the group collapses instead.</summary>
		None
	}
}
