namespace QuaneniaSoftware.Windows.Input {

	/// <summary>
	/// Specifies the kinds of input adapter events.
	/// </summary>
	[System.Flags]
	public enum InputAdapterEventKinds {

		/// <summary>Indicates no event.</summary>
		None = 0,

		/// <summary>Occurs when pointer captured is lost within the element.</summary>
		PointerCaptureLost = 1,

		/// <summary>Occurs when the pointer enters the boundaries of the element.</summary>
		PointerEntered = 2,

		/// <summary>Occurs when the pointer leaves the boundaries of the element.</summary>
		PointerExited = 4,

		/// <summary>Occurs when the pointer moves within the boundaries of the element.</summary>
		PointerMoved = 8,

		/// <summary>Occurs when the pointer is pressed within the boundaries of the element.</summary>
		PointerPressed = 16,

		/// <summary>Occurs when the pointer is released within the boundaries of the element.</summary>
		PointerReleased = 32,
		
		/// <summary>Occurs when the pointer wheel is changed.</summary>
		PointerWheelChanged = 64,

		/// <summary>Occurs when the pointer is tapped within the boundaries of the element.</summary>
		Tapped = 128,

		/// <summary>Occurs when the pointer is double tapped within the boundaries of the element.</summary>
		DoubleTapped = 256,

		/// <summary>Occurs when a keyboard key is pressed while the element has focus.</summary>
		KeyDown = 512,

		/// <summary>Occurs when a keyboard key is released while the element has focus.</summary>
		KeyUp = 1024,
		
		/// <summary>Indicates all events.</summary>
		/// <summary>
		/// The pointer button events: pressed and released.
		/// </summary>
		PointerButton = PointerPressed | PointerReleased,

		/// <summary>
		/// Every pointer event.
		/// </summary>
		Pointer = PointerCaptureLost | PointerEntered | PointerExited | PointerMoved | PointerPressed | PointerReleased | PointerWheelChanged,

		All = 2047		
	}
}
