namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives
{
	using System.Windows;
	using System.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Primitives;

	/// <summary>
	/// Represents the panel for the <see cref="RibbonQuickAccessToolBar"/>.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonQuickAccessToolBarPanel : OverflowingItemsControlPanel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarPanel"/> class.
		/// </summary>
		public RibbonQuickAccessToolBarPanel() : base() {
		}
	}
}
