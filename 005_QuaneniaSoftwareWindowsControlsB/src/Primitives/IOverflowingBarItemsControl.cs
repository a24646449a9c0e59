namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// A bar items control that moves the items that don't fit into an overflow menu.
	/// </summary>
	public interface IOverflowingBarItemsControl : IOrientedElement {

		/// <summary>Gets whether some items are in the overflow menu.</summary>
		bool IsOverflowed { get; }

		/// <summary>Gets the space between items.</summary>
		double ItemSpacing { get; }
	}
}
