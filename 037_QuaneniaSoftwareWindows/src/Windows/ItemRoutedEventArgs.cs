using System.Windows;

namespace QuaneniaSoftware.Windows
{
	/// <summary>
	/// Routed event data that refers to an item.
	/// </summary>
	/// <typeparam name="T">The type of the item.</typeparam>
	public class ItemRoutedEventArgs<T> : RoutedEventArgs
	{
		/// <summary>Initializes a new instance for the item.</summary>
		public ItemRoutedEventArgs(T item)
		{
			this.Item = item;
		}

		/// <summary>Initializes a new instance for the item and routed event.</summary>
		public ItemRoutedEventArgs(T item, RoutedEvent routedEvent) : base(routedEvent)
		{
			this.Item = item;
		}

		/// <summary>Initializes a new instance for the item, routed event and source.</summary>
		public ItemRoutedEventArgs(T item, RoutedEvent routedEvent, object source) : base(routedEvent, source)
		{
			this.Item = item;
		}

		/// <summary>Gets the item.</summary>
		public T Item { get; private set; }
	}

	/// <summary>
	/// Routed event data that refers to an item of any type.
	/// </summary>
	public class ObjectItemRoutedEventArgs : ItemRoutedEventArgs<object>
	{
		/// <summary>Initializes a new instance for the item.</summary>
		public ObjectItemRoutedEventArgs(object item) : base(item) { }

		/// <summary>Initializes a new instance for the item and routed event.</summary>
		public ObjectItemRoutedEventArgs(object item, RoutedEvent routedEvent) : base(item, routedEvent) { }
	}
}
