using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>
	/// Represents a container in a standalone tool bar control template for a scrollable collection of child elements.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class StandaloneToolBarOverflowPanel : OverflowingItemsControlOverflowPanel {
		
		#region Constructors

		/// <summary>Initializes a new instance of the <see cref="StandaloneToolBarOverflowPanel"/> class.</summary>
		public StandaloneToolBarOverflowPanel() : base() {
		}
		#endregion
	}
}
