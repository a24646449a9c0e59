using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Provides data for the <see cref="Ribbon.QuickAccessToolBarItemAdded">QuickAccessToolBarItemAdded</see> events.
	/// </summary>
	public class RibbonQuickAccessToolBarItemAddedEventArgs : RoutedEventArgs {

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarItemAddedEventArgs"/> class.
		/// </summary>
		/// <param name="key">The key of the added element.</param>
		/// <param name="item">The item that was added.</param>
		public RibbonQuickAccessToolBarItemAddedEventArgs(string key, object item) {
			// The routed event is fixed here, so raising these args always routes as the ribbon's
			// item-added event.
			this.RoutedEvent = Ribbon.QuickAccessToolBarItemAddedEvent;

			this.Key = key;
			// The item is the clone placed in the toolbar, not the ribbon element it was copied
			// from.
			this.Item = item;
		}

		/// <summary>
		/// Gets the key of the added element.
		/// </summary>
		/// <value>The key of the added element.</value>
		public string Key { get; }

		/// <summary>
		/// Gets the item that was added.
		/// </summary>
		/// <value>The item that was added.</value>
		public object Item { get; }
	}
}
