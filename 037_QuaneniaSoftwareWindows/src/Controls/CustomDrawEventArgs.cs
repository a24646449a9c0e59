using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls {
	/// <summary>
	/// Provides arguments for a custom draw-related event.
	/// </summary>
	public class CustomDrawEventArgs<T> : RoutedEventArgs {
		/// <summary>
		/// Both fields are set only in the constructor, so a handler cannot swap the context or
		/// element while the event routes.
		/// </summary>
		private DrawingContext drawingContext;
		private T element;

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomDrawEventArgs&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="routedEvent">The routed event identifier for this instance of the <see cref="RoutedEventArgs"/> class.</param>
		/// <param name="element">The <typeparamref name="T"/> that is requesting this custom draw event.</param>
		/// <param name="drawingContext">The <see cref="DrawingContext"/> current for the rendering pass.</param>
		public CustomDrawEventArgs(RoutedEvent routedEvent, T element, DrawingContext drawingContext)
		:
			base(routedEvent) {
			// Allow base class to handle
			this.element = element;
			// This is the live render context of the element being drawn, valid only during the
			// render pass that raised the event.
			this.drawingContext = drawingContext;
		}

		/// <summary>
		/// Gets the <see cref="DrawingContext"/> current for the rendering pass.
		/// </summary>
		/// <value>The <see cref="DrawingContext"/> current for the rendering pass.</value>
		public DrawingContext DrawingContext {
			get { return this.drawingContext; }
		}

		/// <summary>
		/// Gets the <typeparamref name="T"/> that is requesting this custom draw event.
		/// </summary>
		/// <value>The <typeparamref name="T"/> that is requesting this custom draw event.</value>
		public T Element {
			get { return this.element; }
		}
	}
}
