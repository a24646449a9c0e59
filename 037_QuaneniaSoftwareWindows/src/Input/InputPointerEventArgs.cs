using System;
using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Pointer event data that wraps the mouse, stylus or touch event data it came from.
	/// </summary>
	public class InputPointerEventArgs : EventArgs
	{
		/// <summary>Initializes a new instance that wraps <paramref name="e"/>.</summary>
		public InputPointerEventArgs(InputEventArgs e)
		{
			this.WrappedEventArgs = e ?? throw new ArgumentNullException(nameof(e));
		}

		/// <summary>Gets or sets whether the event was handled; the wrapped event data holds the value.</summary>
		public bool Handled
		{
			get => this.WrappedEventArgs.Handled;
			set => this.WrappedEventArgs.Handled = value;
		}

		/// <summary>Gets the kind of device the event came from.</summary>
		public InputDeviceKind DeviceKind => this.WrappedEventArgs switch
		{
			TouchEventArgs => InputDeviceKind.Touch,
			StylusEventArgs => InputDeviceKind.Stylus,
			MouseEventArgs mouseArgs when mouseArgs.StylusDevice != null => InputDeviceKind.Stylus,
			_ => InputDeviceKind.Mouse,
		};

		/// <summary>Gets the element the event was first raised on.</summary>
		public object OriginalSource => this.WrappedEventArgs.OriginalSource;

		/// <summary>Gets the wrapped event data.</summary>
		public InputEventArgs WrappedEventArgs { get; }

		/// <summary>Returns the pointer position relative to <paramref name="relativeTo"/>.</summary>
		public Point GetPosition(IInputElement relativeTo)
		{
			switch (this.WrappedEventArgs)
			{
				case MouseEventArgs mouseArgs:
					return mouseArgs.GetPosition(relativeTo);
				case TouchEventArgs touchArgs:
					return touchArgs.GetTouchPoint(relativeTo).Position;
				default:
					return Mouse.GetPosition(relativeTo);
			}
		}
	}
}
