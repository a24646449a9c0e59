namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// Specifies the reason for executing a command on the ribbon or a control within the ribbon.
	/// </summary>
	public enum ExecuteReason {

		/// <summary>The execution was triggered by a mouse click or touch.</summary>
		Mouse,

		/// <summary>The execution was triggered by pressing a keyboard accelerator.</summary>
		Keyboard,

		/// <summary>The execution was triggered by a key tip.</summary>
		KeyTip,

		/// <summary>The execution was triggered by the control losing keyboard focus.</summary>
		LostKeyboardFocus,

		/// <summary>The execution was triggered in an unknown manner.</summary>
		Unknown
	}
}
