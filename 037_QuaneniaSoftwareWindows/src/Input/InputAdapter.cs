using System;
using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Turns the mouse, stylus and touch events of an element into one set of pointer events.
	/// Only the kinds in <see cref="AttachedEventKinds"/> are listened to.
	/// </summary>
	public class InputAdapter
	{
		private readonly UIElement element;
		private InputAdapterEventKinds attachedEventKinds;

		/// <summary>Initializes a new instance for the element.</summary>
		public InputAdapter(UIElement element)
		{
			this.element = element ?? throw new ArgumentNullException(nameof(element));
		}

		/// <summary>Occurs when the element loses the pointer capture.</summary>
		public event EventHandler<InputPointerEventArgs> PointerCaptureLost;

		/// <summary>Occurs when the pointer moves over the element, or anywhere while captured.</summary>
		public event EventHandler<InputPointerEventArgs> PointerMoved;

		/// <summary>Occurs when a pointer button is pressed over the element.</summary>
		public event EventHandler<InputPointerButtonEventArgs> PointerPressed;

		/// <summary>Occurs when a pointer button is released.</summary>
		public event EventHandler<InputPointerButtonEventArgs> PointerReleased;

		/// <summary>Gets or sets the kinds of events listened to; setting it attaches and detaches the element's handlers.</summary>
		public InputAdapterEventKinds AttachedEventKinds
		{
			get => this.attachedEventKinds;
			set
			{
				var changed = this.attachedEventKinds ^ value;
				if (changed.HasFlag(InputAdapterEventKinds.PointerCaptureLost))
					this.Attach(value.HasFlag(InputAdapterEventKinds.PointerCaptureLost), UIElement.LostMouseCaptureEvent, new MouseEventHandler(this.OnLostMouseCapture));
				if (changed.HasFlag(InputAdapterEventKinds.PointerMoved))
					this.Attach(value.HasFlag(InputAdapterEventKinds.PointerMoved), UIElement.MouseMoveEvent, new MouseEventHandler(this.OnMouseMove));
				if (changed.HasFlag(InputAdapterEventKinds.PointerPressed))
					this.Attach(value.HasFlag(InputAdapterEventKinds.PointerPressed), UIElement.MouseDownEvent, new MouseButtonEventHandler(this.OnMouseDown));
				if (changed.HasFlag(InputAdapterEventKinds.PointerReleased))
					this.Attach(value.HasFlag(InputAdapterEventKinds.PointerReleased), UIElement.MouseUpEvent, new MouseButtonEventHandler(this.OnMouseUp));
				this.attachedEventKinds = value;
			}
		}

		/// <summary>Captures the pointer of the event to the element.</summary>
		public bool CapturePointer(InputPointerEventArgs e)
		{
			if (e?.WrappedEventArgs is TouchEventArgs touchArgs)
				return this.element.CaptureTouch(touchArgs.TouchDevice);
			return this.element.CaptureMouse();
		}

		/// <summary>Releases every pointer the element captured.</summary>
		public void ReleasePointerCaptures()
		{
			this.element.ReleaseMouseCapture();
			this.element.ReleaseAllTouchCaptures();
		}

		private void Attach(bool attach, RoutedEvent routedEvent, Delegate handler)
		{
			if (attach)
				this.element.AddHandler(routedEvent, handler, true);
			else
				this.element.RemoveHandler(routedEvent, handler);
		}

		private static InputPointerButtonKind ToButtonKind(MouseButton button)
		{
			switch (button)
			{
				case MouseButton.Left: return InputPointerButtonKind.Primary;
				case MouseButton.Right: return InputPointerButtonKind.Secondary;
				case MouseButton.Middle: return InputPointerButtonKind.Middle;
				case MouseButton.XButton1: return InputPointerButtonKind.Extended1;
				case MouseButton.XButton2: return InputPointerButtonKind.Extended2;
				default: return InputPointerButtonKind.Other;
			}
		}

		private void OnLostMouseCapture(object sender, MouseEventArgs e) => this.PointerCaptureLost?.Invoke(this, new InputPointerEventArgs(e));

		private void OnMouseMove(object sender, MouseEventArgs e) => this.PointerMoved?.Invoke(this, new InputPointerEventArgs(e));

		private void OnMouseDown(object sender, MouseButtonEventArgs e) => this.PointerPressed?.Invoke(this, new InputPointerButtonEventArgs(e, ToButtonKind(e.ChangedButton)));

		private void OnMouseUp(object sender, MouseButtonEventArgs e) => this.PointerReleased?.Invoke(this, new InputPointerButtonEventArgs(e, ToButtonKind(e.ChangedButton)));
	}

	/// <summary>Touch event data that wraps the touch event it came from.</summary>
	public class InputTouchEventArgs : EventArgs
	{
		/// <summary>Initializes a new instance that wraps <paramref name="e"/>.</summary>
		public InputTouchEventArgs(TouchEventArgs e)
		{
			this.WrappedEventArgs = e ?? throw new ArgumentNullException(nameof(e));
		}

		/// <summary>Gets or sets whether the event was handled.</summary>
		public bool Handled
		{
			get => this.WrappedEventArgs.Handled;
			set => this.WrappedEventArgs.Handled = value;
		}

		/// <summary>Gets the wrapped event data.</summary>
		public TouchEventArgs WrappedEventArgs { get; }

		/// <summary>Returns the touch point relative to <paramref name="relativeTo"/>.</summary>
		public TouchPoint GetTouchPoint(IInputElement relativeTo) => this.WrappedEventArgs.GetTouchPoint(relativeTo);
	}
}
