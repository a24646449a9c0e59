namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives
{
	using System.ComponentModel;

	/// <summary>
	/// Represents the overflow panel for the <see cref="RibbonQuickAccessToolBar"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class RibbonQuickAccessToolBarOverflowPanel : OverflowingItemsControlOverflowPanel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarOverflowPanel"/> class.
		/// </summary>
		public RibbonQuickAccessToolBarOverflowPanel() {
			// Puts a gap of 2 device-independent units between the items in the overflow area.
			this.ItemSpacing = 2;
		}
	}
}
