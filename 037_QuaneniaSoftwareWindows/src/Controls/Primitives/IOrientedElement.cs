using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>An element that has an orientation.</summary>
	public interface IOrientedElement
	{
		/// <summary>Gets the orientation of the element.</summary>
		Orientation Orientation { get; }
	}
}
