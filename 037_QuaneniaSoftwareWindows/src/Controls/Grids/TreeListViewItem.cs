using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Grids
{
	/// <summary>The container of an item in a <see cref="TreeListView"/>.</summary>
	public class TreeListViewItem : ListBoxItem
	{
	}
}
