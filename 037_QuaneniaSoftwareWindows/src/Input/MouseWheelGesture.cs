using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Markup;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Represents a mouse wheel that can be bound to a command.
	/// </summary>
	[TypeConverter(typeof(MouseWheelGestureConverter))]
	[ValueSerializer(typeof(MouseWheelGestureValueSerializer))]
	public class MouseWheelGesture : InputGesture
	{
		private ModifierKeys modifiers;
		private MouseWheelAction mouseWheelAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseWheelGesture"/> class.
		/// </summary>
		public MouseWheelGesture()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseWheelGesture"/> class.
		/// </summary>
		/// <param name="mouseWheelAction">A <see cref="MouseWheelAction"/> value.</param>
		public MouseWheelGesture(MouseWheelAction mouseWheelAction)
			: this(mouseWheelAction, ModifierKeys.None) // Chain
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseWheelGesture"/> class.
		/// </summary>
		/// <param name="mouseWheelAction">A <see cref="MouseWheelAction"/> value.</param>
		/// <param name="modifiers">A <see cref="ModifierKeys"/> value that also should be depressed.</param>
		public MouseWheelGesture(MouseWheelAction mouseWheelAction, ModifierKeys modifiers)
			: base()
		{
			// Both values are validated up front so an invalid gesture can never be built; the
			// property setters apply the same checks.
			if (!MouseWheelGestureConverter.IsDefinedMouseWheelAction(mouseWheelAction))
				throw new InvalidEnumArgumentException("mouseWheelAction", (int)mouseWheelAction, typeof(MouseWheelAction));
			if (!ModifierKeysConverter.IsDefinedModifierKeys(modifiers))
				throw new InvalidEnumArgumentException("modifiers", (int)modifiers, typeof(ModifierKeys));
			this.modifiers = modifiers;
			this.mouseWheelAction = mouseWheelAction;
		}

		/// <summary>
		/// When overridden in a derived class, determines whether the input that is represented by a specified event args object and the object where the event originated match the current gesture.
		/// </summary>
		/// <param name="targetElement">The target element that is passed to the <see cref="ICommand.CanExecute"/> method.</param>
		/// <param name="inputEventArgs">The event args on which to match the gesture.</param>
		/// <returns>
		/// <c>true</c> if the event args and the event source match the gesture; otherwise, <c>false</c>.
		/// </returns>
		public override bool Matches(object targetElement, System.Windows.Input.InputEventArgs inputEventArgs)
		{
			// None never matches. Modifiers must equal the current keyboard state exactly, so
			// Ctrl+Shift does not match a Ctrl-only gesture.
			if ((MouseWheelAction == MouseWheelAction.None) || (Modifiers != Keyboard.Modifiers))
				return false;

			// Non-wheel input such as keys or clicks never matches.
			MouseWheelEventArgs ee = inputEventArgs as MouseWheelEventArgs;
			if (ee == null)
				return false;

			// A Delta of zero never matches. A positive Delta matches every action except
			// NegativeDelta, and a negative one every action except PositiveDelta. So an action
			// that is neither, if defined, would match both directions.
			return ((ee.Delta > 0) && (mouseWheelAction != MouseWheelAction.NegativeDelta)) || ((ee.Delta < 0) && (mouseWheelAction != MouseWheelAction.PositiveDelta));
		}

		/// <summary>
		/// Gets or sets the modifiers.
		/// </summary>
		/// <value>A <see cref="ModifierKeys"/> that specifies the modifier key (<see cref="Key.LeftAlt"/>, <see cref="Key.RightAlt"/>, <see cref="Key.LeftCtrl"/>, <see cref="Key.RightCtrl"/>, <see cref="Key.LeftShift"/>,<see cref="Key.RightShift"/>, <see cref="Key.LWin"/> and <see cref="Key.RWin"/>) that must be pressed in combination with the key specified by the <see cref="MouseWheelAction"/> property to raise the associated event or command.</value>
		/// <exception cref="InvalidEnumArgumentException">The assigned value is not one of the <see cref="ModifierKeys"/> values.</exception>
		public ModifierKeys Modifiers
		{
			get { return modifiers; }
			set
			{
				// The converter's check rejects combinations that are not defined ModifierKeys
				// values.
				if (!ModifierKeysConverter.IsDefinedModifierKeys(value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(ModifierKeys));
				modifiers = value;
			}
		}

		/// <summary>
		/// Gets or sets the mouse wheel.
		/// </summary>
		/// <value>A <see cref="MouseWheelAction"/> value that specifies the mouse wheel that, in combination with the modifier keys (<see cref="Modifiers"/> property)
		/// must be pressed to raise the associated event/command.</value>
		/// <exception cref="InvalidEnumArgumentException">The assigned value is not one of the <see cref="MouseWheelAction"/> values.</exception>
		public MouseWheelAction MouseWheelAction
		{
			get { return mouseWheelAction; }
			set
			{
				if (!MouseWheelGestureConverter.IsDefinedMouseWheelAction(value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MouseWheelAction));
				mouseWheelAction = value;
			}
		}
	}
}
