namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input {

	/// <summary>
	/// The parameter a checkable control hands its command: the command reads and may set the checked state.
	/// </summary>
	public class CheckableCommandParameter : ICheckableCommandParameter {

		/// <summary>Gets or sets whether the command has set <see cref="IsChecked"/> for the control to take.</summary>
		public bool Handled { get; set; }

		/// <summary>Gets or sets the checked state.</summary>
		public bool? IsChecked { get; set; }

		/// <summary>Gets or sets data of the caller.</summary>
		public object Tag { get; set; }
	}
}
