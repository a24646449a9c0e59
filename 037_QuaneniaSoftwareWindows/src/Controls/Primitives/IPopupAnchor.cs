using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// An element that anchors a popup, opened and closed through <see cref="PopupManager"/>.
	/// </summary>
	public interface IPopupAnchor
	{
		/// <summary>Gets whether keyboard focus is within the popup child.</summary>
		bool IsKeyboardFocusWithinPopup { get; }

		/// <summary>Gets or sets whether the popup is open.</summary>
		bool IsPopupOpen { get; set; }

		/// <summary>Gets the child element of the popup.</summary>
		UIElement PopupChild { get; }

		/// <summary>Gets the context menu that is the popup, if any.</summary>
		ContextMenu? PopupMenu { get; }

		/// <summary>Gets whether the popup stays open until it is closed explicitly.</summary>
		bool PopupStaysOpen { get; }

		/// <summary>Gets whether the popup may open while the ALT key is down.</summary>
		bool SupportsAltDownToOpen { get; }

		/// <summary>Gets or sets whether the popup was opened with the keyboard.</summary>
		bool WasPopupOpenedWithKeyboard { get; set; }
	}
}
