using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media {

	/// <summary>
	/// Represents an element that has visual children.
	/// </summary>
	public interface IVisualParent {

		/// <summary>
		/// Adds an element as a visual child to the current parent.
		/// </summary>
		/// <param name="child">The element to add.</param>
		void AddVisualChild(Visual child);

		/// <summary>
		/// Removes an element as a visual child from the current parent.
		/// </summary>
		/// <param name="child">The element to remove.</param>
		void RemoveVisualChild(Visual child);
	}
}
