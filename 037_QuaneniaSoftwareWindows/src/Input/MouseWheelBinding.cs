using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Markup;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Represents a mouse wheel that is bound to a command.
	/// </summary>
	public class MouseWheelBinding : InputBinding
	{
		// Fields =============================================================
		private static object dataLock = new object();

		// Constructors =======================================================
		/// <summary>
		/// Initializes a new instance of the <see cref="MouseWheelBinding"/> class.
		/// </summary>
		public MouseWheelBinding()
			: base()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="MouseWheelBinding"/> class.
		/// </summary>
		/// <param name="command">The command bound to the keyboard mouse wheel.</param>
		/// <param name="gesture">The <see cref="MouseWheelGesture"/> bound to the command.</param>
		public MouseWheelBinding(ICommand command, MouseWheelGesture gesture)
			: base(command, gesture)
		{
		}

		// Properties =========================================================
		/// <summary>
		/// Gets or sets the input gesture for this binding.
		/// For a mouse wheel, this is a <see cref="MouseWheelGesture"/> instance.
		/// </summary>
		/// <returns>The input gesture for this binding.</returns>
		[TypeConverter(typeof(MouseWheelGestureConverter))]
		[ValueSerializer(typeof(MouseWheelGestureValueSerializer))]
		public override InputGesture Gesture
		{
			get
			{
				// A base gesture that is not a MouseWheelGesture reads back as null.
				return base.Gesture as MouseWheelGesture;
			}
			set
			{
				// Only wheel gestures are accepted, so the casts in MouseWheelAction can assume
				// the type.
				if (!(value is MouseWheelGesture))
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Gesture accepts only objects of type '{0}'", typeof(MouseWheelGesture)));
				base.Gesture = value;
			}
		}

		/// <summary>
		/// Gets or sets the mouse wheel associated with the <see cref="MouseWheelBinding"/>.
		/// </summary>
		/// <value><see cref="MouseWheelAction"/> value indicating the means by which to create a command.</value>
		public MouseWheelAction MouseWheelAction
		{
			get
			{
				// The lock is static, so every binding shares it. It makes the check-then-create
				// sequence in the setter atomic against reads from the getter.
				lock (dataLock)
				{
					if (Gesture != null)
						return (Gesture as MouseWheelGesture).MouseWheelAction;
					return MouseWheelAction.None;
				}
			}
			set
			{
				lock (dataLock)
				{
					// The first assignment creates a gesture with no modifiers; later ones change
					// the existing gesture in place.
					if (Gesture == null)
						Gesture = new MouseWheelGesture(value);
					else
						(Gesture as MouseWheelGesture).MouseWheelAction = value;
				}
			}
		}
	}
}
