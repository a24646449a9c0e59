using System.Windows;

namespace QuaneniaSoftware.Windows
{
	/// <summary>
	/// Routed event data for an action that a handler may cancel.
	/// </summary>
	public class CancelRoutedEventArgs : RoutedEventArgs
	{
		/// <summary>Initializes a new instance that is not cancelled.</summary>
		public CancelRoutedEventArgs() { }

		/// <summary>Initializes a new instance for the routed event, not cancelled.</summary>
		public CancelRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }

		/// <summary>Initializes a new instance for the routed event and source, not cancelled.</summary>
		public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

		/// <summary>Initializes a new instance for the routed event and source with the initial cancel state.</summary>
		public CancelRoutedEventArgs(bool cancel, RoutedEvent routedEvent, object source) : base(routedEvent, source)
		{
			this.Cancel = cancel;
		}

		/// <summary>Gets or sets whether the action is cancelled.</summary>
		public bool Cancel { get; set; }
	}
}
