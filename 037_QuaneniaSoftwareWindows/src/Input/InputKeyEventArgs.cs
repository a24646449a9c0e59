using System.Text;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// Represents key event arguments that wrap various built-in event arguments.
	/// </summary>
	public class InputKeyEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputKeyEventArgs"/> class.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> object that represents the wrapped event arguments.</param>
        public InputKeyEventArgs(System.Windows.Input.KeyEventArgs e)
			: base()
		{
			// Rejecting null here lets Handled, Key and OriginalSource use the wrapped args
			// without further checks.
			if (e == null)
				throw new System.ArgumentNullException(nameof(e));
			this.WrappedEventArgs = e;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the event has been handled.
		/// </summary>
		public bool Handled
		{
			get { return this.WrappedEventArgs.Handled; }
			// Writes through to the wrapped WPF args, so setting it stops the routed event for
			// later handlers.
			set { this.WrappedEventArgs.Handled = value; }
		}
		
		/// <summary>
		/// Gets the keys that are pressed in combination with other keys.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public ModifierKeys ModifierKeys => Keyboard.Modifiers;
		
		/// <summary>
		/// Gets the key involved in the event.
		/// </summary>
		public Key Key
		{
			// WPF reports Key as System while Alt is involved and puts the real key in SystemKey,
			// so SystemKey wins whenever it is set.
			get { return (this.WrappedEventArgs.SystemKey == Key.None ? this.WrappedEventArgs.Key : this.WrappedEventArgs.SystemKey); }
		}

		/// <summary>
		/// Gets a reference to the object that raised the event.
		/// </summary>
		public object OriginalSource
		{
			get { return this.WrappedEventArgs.OriginalSource; }
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="InputKeyEventArgs"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="InputKeyEventArgs"/>.
		/// </returns>
		public override string ToString()
		{
			StringBuilder result = new StringBuilder();

			result.AppendFormat("Key={0}, ", this.Key.ToString());
			// Modifiers come from the current keyboard state rather than the event, and are left
			// out when none are held.
			if (this.ModifierKeys != ModifierKeys.None)
				result.AppendFormat("ModifierKeys=({0}), ", this.ModifierKeys.ToString());
			// Only the source's type name is shown; a null source prints as empty.
			result.AppendFormat("OriginalSource={0}", (this.OriginalSource != null ? this.OriginalSource.GetType().Name : null));
			
			return result.ToString();
		}

		/// <summary>
		/// Gets the event arguments being wrapped.
		/// </summary>
		public KeyEventArgs WrappedEventArgs { get; private set; }
	}
}
