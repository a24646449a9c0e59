using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Represents pointer button event arguments that wrap various built-in event arguments.
	/// </summary>
	public class InputPointerButtonEventArgs : InputPointerEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputPointerButtonEventArgs"/> class.
        /// </summary>
        /// <param name="e">An <see cref="InputEventArgs"/> object that represents the wrapped event arguments.</param>
        /// <param name="buttonKind">An <see cref="InputPointerButtonKind"/> that represents the button kind.</param>
        public InputPointerButtonEventArgs(InputEventArgs e, InputPointerButtonKind buttonKind)
			: base(e)
		{
			// The button kind is fixed at construction and cannot change afterwards.
			this.ButtonKind = buttonKind;
		}

		/// <summary>
		/// Gets a value indicating which pointer button this event occured for.
		/// </summary>
		public InputPointerButtonKind ButtonKind { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the event involved the primary mouse button.
		/// </summary>
		public bool IsPrimaryButton
		{
			// Only Primary counts; every other button kind returns false.
			get { return (this.ButtonKind == InputPointerButtonKind.Primary); }
		}
		
		/// <summary>
		/// Gets the event arguments being wrapped.
		/// </summary>
		public new InputEventArgs WrappedEventArgs
		{
			// Hides the base property but returns the same object, so reads through either type
			// agree.
			get { return base.WrappedEventArgs; }
		}
	}
}
