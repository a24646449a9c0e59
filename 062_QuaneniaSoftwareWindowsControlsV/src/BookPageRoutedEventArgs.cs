using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents the routed event arguments for book page events.
	/// </summary>
	public class BookPageRoutedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BookPageRoutedEventArgs"/> class.
		/// </summary>
		/// <param name="routedEvent">The routed event.</param>
		/// <param name="source">The source.</param>
		/// <param name="corner">The corner.</param>
		/// <param name="face">The face.</param>
		public BookPageRoutedEventArgs(RoutedEvent routedEvent, object source, Corner corner, BookPageFace face)
			: base(routedEvent, source)
		{
			// The values are set only here, since the setters are private, so the arguments cannot
			// change while the event routes.
			this.Corner = corner;
			this.Face = face;
		}

		/// <summary>
		/// Gets the corner.
		/// </summary>
		public Corner Corner { get; private set; }

		/// <summary>
		/// Gets the face.
		/// </summary>
		public BookPageFace Face { get; private set; }
	}
}
