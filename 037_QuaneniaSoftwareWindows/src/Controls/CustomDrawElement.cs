using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls {
	/// <summary>
	/// Provides basic functionality for a framework element that can request custom drawing.
	/// </summary>
	public class CustomDrawElement : FrameworkElement {

		/// <summary>
		/// Identifies the <see cref="CustomDraw"/> routed event.
		/// </summary>
		public static readonly RoutedEvent CustomDrawEvent;

		/// <summary>
		/// Initializes the <see cref="CustomDrawElement"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static CustomDrawElement() {
			// Bubble routing lets an ancestor handle drawing for many elements with one handler.
			CustomDrawEvent = EventManager.RegisterRoutedEvent("CustomDraw", RoutingStrategy.Bubble, typeof(EventHandler<CustomDrawElementCustomDrawEventArgs>), typeof(CustomDrawElement));

			// The element only draws and is kept out of tab order and focus.
			KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(CustomDrawElement), new FrameworkPropertyMetadata(false));
			UIElement.FocusableProperty.OverrideMetadata(typeof(CustomDrawElement), new FrameworkPropertyMetadata(false));
			UIElement.SnapsToDevicePixelsProperty.OverrideMetadata(typeof(CustomDrawElement), new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Occurs when the element requests to be custom drawn.
		/// </summary>
		[Description("Occurs when the element requests to be custom drawn.")]
		public event EventHandler<CustomDrawElementCustomDrawEventArgs> CustomDraw {
			add { this.AddHandler(CustomDrawEvent, value); }
			remove { this.RemoveHandler(CustomDrawEvent, value); }
		}

		/// <summary>
		/// Returns the layout clip geometry.
		/// </summary>
		/// <param name="layoutSlotSize">The size of the layout slot.</param>
		/// <returns>
		/// A <see cref="Geometry"/> value that represents an area outline,
		/// or <see langword="null"/> if no clipping should occur.
		/// </returns>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) {
			// Override to avoid geometry clipping
			return null;
		}

		/// <summary>
		/// Occurs when the element requests to be custom drawn.
		/// </summary>
		/// <param name="drawingContext">The <see cref="DrawingContext"/> current for the rendering pass.</param>
		protected virtual void OnCustomDraw(DrawingContext drawingContext) {
			// Handlers draw into the same context as OnRender, so they must run synchronously
			// during the event; a context kept for later use is no longer part of that render.
			this.RaiseEvent(new CustomDrawElementCustomDrawEventArgs(CustomDrawEvent, this, drawingContext));
		}

		/// <summary>
		/// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
		/// The rendering instructions for this element are not used directly when this method is invoked, and are
		/// instead preserved for later asynchronous use by layout and drawing.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(DrawingContext drawingContext) {
			// Base drawing comes first, so anything custom handlers draw goes on top.
			base.OnRender(drawingContext);
			this.OnCustomDraw(drawingContext);
		}
	}
}
