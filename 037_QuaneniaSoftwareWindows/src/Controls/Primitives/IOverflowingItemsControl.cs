using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// An items control whose items host panel moves the items that don't fit to an overflow panel.
	/// </summary>
	public interface IOverflowingItemsControl
	{
		/// <summary>Gets whether items may overflow.</summary>
		bool CanOverflow { get; }

		/// <summary>Gets or sets the panel that hosts the items in line.</summary>
		Panel ItemsHostPanel { get; set; }

		/// <summary>Gets the panel that hosts the overflowed items.</summary>
		Panel OverflowPanel { get; }
	}
}
