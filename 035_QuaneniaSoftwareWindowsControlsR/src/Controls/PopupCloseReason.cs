namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// Specifies the reason a popup was closed.
	/// </summary>
	public enum PopupCloseReason {

		/// <summary>The popup was closed in an unknown manner.</summary>
		Unknown,

		/// <summary>The popup was closed by a click on a control.</summary>
		ControlClick,

		/// <summary>The popup was closed by a click outside of it.</summary>
		ClickThrough,

		/// <summary>The popup was closed by pressing the Escape key.</summary>
		EscapeKeyPressed,

		/// <summary>The popup was closed because its open state changed.</summary>
		IsPopupOpenChanged,

		/// <summary>The popup was closed because keyboard focus left it.</summary>
		LostKeyboardFocusWithin,

		/// <summary>The popup was closed because mouse capture was lost.</summary>
		LostMouseCapture,

		/// <summary>The popup was closed because another popup was opened.</summary>
		OtherPopupOpened,

		/// <summary>The popup was closed by pressing the system menu key.</summary>
		SystemMenuKeyPressed,

		/// <summary>The popup was closed by the code after the user's input was applied.</summary>
		UserInput
	}
}
