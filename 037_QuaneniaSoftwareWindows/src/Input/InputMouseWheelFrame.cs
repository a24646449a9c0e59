using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Represents a single mouse wheel frame.
	/// </summary>
	public class InputMouseWheelFrame : IInputMouseWheelFrame
	{
		private readonly MouseWheelEventArgs originalArgs;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputMouseWheelFrame"/> class.
		/// </summary>
		/// <param name="args">The <c>MouseWheelEventArgs</c> that provide data for the mouse wheel event.</param>
		public InputMouseWheelFrame(MouseWheelEventArgs args)
		{
			// The args are not checked for null; Delta and Handled would then throw on first use.
			this.originalArgs = args;
		}

		/// <summary>
		/// Gets the amount the mouse wheel has changed since the last event.
		/// </summary>
		public int Delta => this.originalArgs.Delta;

		/// <summary>
		/// Gets or sets a value indicating whether the event has been handled.
		/// </summary>
		public bool Handled
		{
			get { return this.originalArgs.Handled; }
			// Writes through to the wrapped WPF args, so setting it marks the routed wheel event
			// handled for later handlers.
			set { this.originalArgs.Handled = value; }
		}

		/// <summary>
		/// Gets the event arguments being wrapped.
		/// </summary>
		public MouseWheelEventArgs WrappedEventArgs => this.originalArgs;
	}
}
