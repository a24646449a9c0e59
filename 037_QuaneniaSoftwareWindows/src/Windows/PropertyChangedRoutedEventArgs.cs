using System.Windows;

namespace QuaneniaSoftware.Windows
{
	/// <summary>
	/// Routed event data for a property whose value has changed.
	/// </summary>
	/// <typeparam name="T">The type of the property.</typeparam>
	public class PropertyChangedRoutedEventArgs<T> : RoutedEventArgs
	{
		/// <summary>Initializes a new instance for the routed event and the two values.</summary>
		public PropertyChangedRoutedEventArgs(T oldValue, T newValue) : this(null, oldValue, newValue) { }

		/// <summary>Initializes a new instance for the routed event and the two values.</summary>
		public PropertyChangedRoutedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue) : base(routedEvent)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		/// <summary>Initializes a new instance for the routed event, the two values and the source.</summary>
		public PropertyChangedRoutedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue, object source) : base(routedEvent, source)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		/// <summary>Gets the value before the change.</summary>
		public T OldValue { get; private set; }

		/// <summary>Gets the value after the change.</summary>
		public T NewValue { get; private set; }
	}

	/// <summary>
	/// Routed event data for a property whose value is about to change; a handler may cancel the change.
	/// </summary>
	/// <typeparam name="T">The type of the property.</typeparam>
	public class PropertyChangingRoutedEventArgs<T> : CancelRoutedEventArgs
	{
		/// <summary>Initializes a new instance for the routed event and the two values.</summary>
		public PropertyChangingRoutedEventArgs(T oldValue, T newValue) : this(null, oldValue, newValue) { }

		/// <summary>Initializes a new instance for the routed event and the two values.</summary>
		public PropertyChangingRoutedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue) : base(routedEvent)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		/// <summary>Initializes a new instance for the routed event, the two values and the source.</summary>
		public PropertyChangingRoutedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue, object source) : base(routedEvent, source)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		/// <summary>Gets the current value.</summary>
		public T OldValue { get; private set; }

		/// <summary>Gets the value that the property is about to take.</summary>
		public T NewValue { get; private set; }
	}

	/// <summary>Routed event data for a <see cref="bool"/> property whose value has changed.</summary>
	public class BooleanPropertyChangedRoutedEventArgs : PropertyChangedRoutedEventArgs<bool>
	{
		/// <summary>Initializes a new instance for the routed event and the two values.</summary>
		public BooleanPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, bool oldValue, bool newValue) : base(routedEvent, oldValue, newValue) { }

		/// <summary>Initializes a new instance for the routed event, the two values and the source.</summary>
		public BooleanPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, bool oldValue, bool newValue, object source) : base(routedEvent, oldValue, newValue, source) { }
	}

	/// <summary>Routed event data for an <see cref="object"/> property whose value has changed.</summary>
	public class ObjectPropertyChangedRoutedEventArgs : PropertyChangedRoutedEventArgs<object>
	{
		/// <summary>Initializes a new instance for the routed event and the two values.</summary>
		public ObjectPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, object oldValue, object newValue) : base(routedEvent, oldValue, newValue) { }

		/// <summary>Initializes a new instance for the routed event, the two values and the source.</summary>
		public ObjectPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, object oldValue, object newValue, object source) : base(routedEvent, oldValue, newValue, source) { }
	}
}
