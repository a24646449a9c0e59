namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Where the keyboard focus goes when a control is invoked.
	/// </summary>
	public enum InvocationFocusBehavior {
		/// <summary>The control keeps the focus.</summary>
		Self,
		/// <summary>The control takes the focus and gives it back afterwards.</summary>
		FocusAndRestore,
		/// <summary>The focus goes back to the editor that had it.</summary>
		RestoreFocusToEditor
	}
}
