using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// An element that opens a popup: the popup service opens and closes it and keeps the stack of open popups.
	/// </summary>
	public interface IPopupAnchor : IInputElement {

		/// <summary>Gets or sets whether the next left button release is to be ignored.</summary>
		bool IgnoreNextLeftRelease { get; set; }

		/// <summary>Gets or sets whether the next right button release is to be ignored.</summary>
		bool IgnoreNextRightRelease { get; set; }

		/// <summary>Gets whether the anchor opens the backstage.</summary>
		bool IsBackstageAnchor { get; }

		/// <summary>Gets or sets whether the popup is open.</summary>
		bool IsPopupOpen { get; set; }

		/// <summary>Gets or sets the reason the popup last closed.</summary>
		PopupCloseReason LastCloseReason { get; set; }

		/// <summary>Called after the popup has closed.</summary>
		void OnPopupClosed();

		/// <summary>Called after the popup has opened.</summary>
		void OnPopupOpened();

		/// <summary>Called before the popup opens; <c>false</c> keeps it closed.</summary>
		bool OnPopupOpening();

		/// <summary>Gets the popup.</summary>
		Popup Popup { get; }

		/// <summary>Gets or sets whether the popup was opened with the mouse.</summary>
		bool PopupOpenedWithMouse { get; set; }

		/// <summary>Gets the grip that resizes the popup, if any.</summary>
		Thumb ResizeGrip { get; }
	}
}
