using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls {

	/// <summary>
	/// Provides information about an item-related <see cref="RoutedEvent"/> associated with a context menu.
	/// </summary>
	public class ContextMenuItemRoutedEventArgs : ItemRoutedEventArgs<ContextMenu> {

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenuItemRoutedEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item associated with the routed event.</param>
		public ContextMenuItemRoutedEventArgs(ContextMenu item) : base(item) {
			// Allow base class to handle
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenuItemRoutedEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item associated with the routed event.</param>
		/// <param name="routedEvent">The routed event identifier for this instance of the <see cref="RoutedEventArgs"/> class.</param>
		public ContextMenuItemRoutedEventArgs(ContextMenu item, RoutedEvent routedEvent)
		:
			base(item, routedEvent) {
			// Allow base class to handle
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenuItemRoutedEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item associated with the routed event.</param>
		/// <param name="routedEvent">The routed event identifier for this instance of the <see cref="RoutedEventArgs"/> class.</param>
		/// <param name="source">The alternate source that will be reported when the event is handled.</param>
		public ContextMenuItemRoutedEventArgs(ContextMenu item, RoutedEvent routedEvent, object source)
		:
			base(item, routedEvent, source) {
			// Allow base class to handle
		}
	}
}
