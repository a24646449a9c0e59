using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// The chrome drawn around the parts of a scroll bar (thumb and buttons); the browse dialog tells a
	/// click on it from a click on an item.
	/// </summary>
	public class ScrollChrome : Decorator
	{
	}
}
