using System;

namespace QuaneniaSoftware.Windows.Serialization
{
    /// <summary>
    /// Provides event data for the ApplicationState classes ItemSerialization and ItemDeserialization event.
    /// </summary>
    public class ItemSerializationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ItemSerializationEventArgs class.
        /// </summary>
        public ItemSerializationEventArgs(object item, XmlObjectBase node)
        {
            // Both values are stored as given, without a null check, and the private setters keep
            // them fixed after construction.
            Item = item;
            Node = node;
        }

        /// <summary>
        /// Gets the item being serialized or deserialized.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the node that holds serialization/deserialization information.
        /// </summary>
        public XmlObjectBase Node { get; private set; }
    }
}
