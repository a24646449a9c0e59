namespace QuaneniaSoftware.Windows.Input {

	/// <summary>
	/// Specifies the kind of input device.
	/// </summary>
	public enum InputDeviceKind {

		/// <summary>The pointer device is a mouse.</summary>
		Mouse = 0,

		/// <summary>The pointer device is a stylus.</summary>
		Stylus = 1,

		/// <summary>The touch event was produced by a touch contact.</summary>
		Touch = 2,
	}
}
