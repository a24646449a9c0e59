namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {
	/// <summary>
	/// Provides a representation of a user-generated input, such as a touch or mouse down, move or up.
	/// </summary>
	internal class InputFrame {

		/// <summary>
		/// Creates a new instance of the <see cref="InputFrame"/> class.
		/// </summary>
		/// <param name="x">The position on the x-axis.</param>
		/// <param name="y">The position on the y-axis.</param>
		/// <param name="timestamp">The timestamp, in milliseconds, that the input fired.</param>
		public InputFrame(double x, double y, double timestamp) {
		    // Timestamps are in milliseconds, matching the units the inertia calculations divide
		    // by.
		    X = x;
		    Y = y;
		    Timestamp = timestamp;
		}

		/// <summary>
		/// Gets the timestamp that the input fired.
		/// </summary>
		/// <value>The timestamp that the input fired.</value>
		public double Timestamp { get; private set; }

		/// <summary>
		/// Gets the position of the input on the x-axis.
		/// </summary>
		/// <value>The position of the input on the x-axis.</value>
		public double X { get; private set; }

		/// <summary>
		/// Gets the position of the input on the y-axis.
		/// </summary>
		/// <value>The position of the input on the y-axis.</value>
		public double Y { get; private set;}
	}
}
