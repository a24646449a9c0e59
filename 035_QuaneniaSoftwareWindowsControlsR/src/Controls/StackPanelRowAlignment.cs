namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// Specifies how the rows of a stack panel are aligned.
	/// </summary>
	public enum StackPanelRowAlignment {

		/// <summary>The rows are aligned to the top.</summary>
		Top,

		/// <summary>The rows are centered.</summary>
		Center
	}
}
