using System;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {
	/// <summary>
	/// Data for the event that occurs after a scroll invocation with optional inertia has occurred.
	/// </summary>
	public class InertiaScrollEventArgs : EventArgs {

		/// <summary>
		/// Initializes a new instance of the <see cref="InertiaScrollEventArgs"/> class.
		/// </summary>
		/// <param name="xScrollDelta">The horizontal scroll amount triggered by the event.</param>
		/// <param name="xDuration">The scroll duration.</param>
		/// <param name="yScrollDelta">The vertical scroll amount triggered by the event.</param>
		/// <param name="yDuration">The scroll duration.</param>
		public InertiaScrollEventArgs(double xScrollDelta, TimeSpan xDuration, double yScrollDelta, TimeSpan yDuration) {
			// The argument order is X delta, X duration, Y delta, Y duration; swapping pairs goes
			// unnoticed by the compiler because the types repeat.
			this.YScrollDelta = yScrollDelta;
			this.YDuration = yDuration;
			this.XScrollDelta = xScrollDelta;
			this.XDuration = xDuration;
		}

		/// <summary>
		/// Gets the scroll duration.
		/// </summary>
		/// <value>The scroll duration.</value>
		public TimeSpan XDuration { get; private set; }

		/// <summary>
		/// Gets the horizontal scroll amount triggered by the event.
		/// </summary>
		/// <value>The horizontal scroll amount triggered by the event.</value>
		public double XScrollDelta { get; private set; }

		/// <summary>
		/// Gets the scroll duration.
		/// </summary>
		/// <value>The scroll duration.</value>
		public TimeSpan YDuration { get; private set; }

		/// <summary>
		/// Gets the vertical scroll amount triggered by the event.
		/// </summary>
		/// <value>The vertical scroll amount triggered by the event.</value>
		public double YScrollDelta { get; private set; }
	}
}
