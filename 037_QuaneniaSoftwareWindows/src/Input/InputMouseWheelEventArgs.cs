using System;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Represents mouse wheel event arguments that wrap various built-in event arguments.
	/// </summary>
	public class InputMouseWheelEventArgs : EventArgs
	{
		private readonly IInputMouseWheelFrame mouseWheelFrame;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputMouseWheelEventArgs"/> class.
		/// </summary>
		/// <param name="mouseWheelFrame">An <see cref="IInputMouseWheelFrame"/> that represents the mouse wheel frame involved in the event.</param>
		public InputMouseWheelEventArgs(IInputMouseWheelFrame mouseWheelFrame)
		{
			// No null check is made, so a null frame passed here comes back unchanged from
			// MouseWheelFrame.
			this.mouseWheelFrame = mouseWheelFrame;
		}

		/// <summary>
		/// Gets an <see cref="IInputMouseWheelFrame"/> that represents the mouse wheel frame involved in the event.
		/// </summary>
		public IInputMouseWheelFrame MouseWheelFrame => this.mouseWheelFrame;
	}
}
