namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// When an item of an overflowing items control shows.
	/// </summary>
	public enum OverflowVisibilityMode {
		/// <summary>The item shows where it fits, in the bar or in the overflow menu.</summary>
		Default,
		/// <summary>The item hides once the control overflows.</summary>
		CollapsedWhenOverflowed,
		/// <summary>The item never shows.</summary>
		NeverVisible,
		/// <summary>The item shows only once the control overflows.</summary>
		VisibleWhenOverflowed
	}
}
