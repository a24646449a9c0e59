using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls {
	/// <summary>
	/// Provides arguments for a custom draw-related event.
	/// </summary>
	public class CustomDrawElementCustomDrawEventArgs : CustomDrawEventArgs<CustomDrawElement> {

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomDrawElementCustomDrawEventArgs"/> class.
		/// </summary>
		/// <param name="routedEvent">The routed event identifier for this instance of the <see cref="RoutedEventArgs"/> class.</param>
		/// <param name="element">The <see cref="CustomDrawElement"/> that is requesting this custom draw event.</param>
		/// <param name="drawingContext">The <see cref="DrawingContext"/> current for the rendering pass.</param>
		public CustomDrawElementCustomDrawEventArgs(RoutedEvent routedEvent, CustomDrawElement element, DrawingContext drawingContext)
		:
			base(routedEvent, element, drawingContext) {
			// Allow base class to handle
		}
	}
}
