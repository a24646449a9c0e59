namespace QuaneniaSoftware.Windows.Controls.Bars
{
    using System.Windows;

    /// <summary>
    /// Represents the event data for events that are related to the <see cref="Ribbon"/> quick access toolbar item's being removed.
    /// </summary>
    public class RibbonQuickAccessToolBarItemRemovedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarItemRemovedEventArgs"/> class.
        /// </summary>
        /// <param name="key">The dictionary key that was removed.</param>
        public RibbonQuickAccessToolBarItemRemovedEventArgs(string key)
        {
            // The routed event is fixed here, so raising these args always targets the ribbon's
            // item-removed event and no caller has to set it.
            this.RoutedEvent = Ribbon.QuickAccessToolBarItemRemovedEvent;
            this.Key = key;
        }
        
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; }
    }
}
