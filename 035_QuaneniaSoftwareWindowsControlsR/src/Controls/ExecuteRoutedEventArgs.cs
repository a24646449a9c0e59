namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using System.Windows;

	/// <summary>
	/// Represents event data for an event that is routed through the UI hierarchy and which may take specific
	/// action on any class instance handling the event.
	/// </summary>
	public class ExecuteRoutedEventArgs : RoutedEventArgs {

		private ExecuteReason reason;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExecuteRoutedEventArgs"/> class.
		/// </summary>
		/// <param name="reason">The reason for the command execution.</param>
		public ExecuteRoutedEventArgs(ExecuteReason reason) : base() {
			// Reason can still be changed later through the settable property while the event
			// routes.
			this.reason = reason;
		}

		/// <summary>
		/// Gets or sets the reason of the command execution.
		/// </summary>
		/// <value>The reason of the command execution.</value>
		public ExecuteReason Reason {
			get { return this.reason; }
			set { this.reason = value; }
		}
		
	}
}
