using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls {

	/// <summary>
	/// Represents an event that occurs when a <see cref="ContextMenu"/> is opening.
	/// </summary>
	public class ContextMenuOpeningEventArgs : RoutedEventArgs {

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenuOpeningEventArgs"/> class.
		/// </summary>
		/// <param name="routedEvent">The routed event identifier for this instance of the <see cref="RoutedEventArgs"/> class.</param>
		/// <param name="source">The alternate source that will be reported when the event is handled.</param>
		/// <param name="menu">The <see cref="ContextMenu"/> instance that is opening.</param>
		public ContextMenuOpeningEventArgs(RoutedEvent routedEvent, object source, ContextMenu menu)
		:
			base(routedEvent, source) {
			// Allow base class to handle
			this.Menu = menu;
		}

		/// <summary>
		/// Gets or sets the item that is opening.
		/// </summary>
		/// <value>The item that is opening.</value>
		public ContextMenu Menu  {get; set;}
	}
}
