using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// A control whose key tip leads to the key tips of other elements, such as a collapsed group's popup.
	/// </summary>
	public interface IHasNestedKeyTipElements {

		/// <summary>Returns the element whose key tips show once the control's own key tip is accessed.</summary>
		UIElement GetNestedKeyTipScope();
	}
}
