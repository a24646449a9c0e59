namespace QuaneniaSoftware.Windows.Controls.Bars
{
    /// <summary>
    /// Represents the event data for events that are related to the <see cref="Ribbon"/> quick access toolbar item's being added.
    /// </summary>
    public class RibbonQuickAccessToolBarItemAddingEventArgs : CancelRoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarItemAddingEventArgs"/> class.
        /// </summary>
        /// <param name="key">The dictionary key that is being added.</param>
        /// <param name="item">The item being added.</param>
        public RibbonQuickAccessToolBarItemAddingEventArgs(string key, object item)
        {
            // The routed event is fixed here; as cancelable args, a handler can veto the add or
            // swap in a different Item before it is used.
            this.RoutedEvent = Ribbon.QuickAccessToolBarItemAddingEvent;
            this.Key = key;
            this.Item = item;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; }

        /// <summary>
        /// Gets or sets the item being added.
        /// </summary>
        public object Item { get; set; }
    }
}
