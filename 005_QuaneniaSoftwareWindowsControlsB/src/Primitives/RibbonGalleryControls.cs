namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Bars;
	using QuaneniaSoftware.Windows.Input;
	using QuaneniaSoftware.Windows.Media;
	using System.Windows;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// Represents a gallery scroll down button.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonGalleryScrollDownButton : RepeatButton {
		/// <summary>
		/// Static constructor.
		/// </summary>
		static RibbonGalleryScrollDownButton() {
			// Focusable keeps its default of true, but the coerce callback can force it to false
			// while a click starts outside the main focus scope.
			FocusableProperty.OverrideMetadata(
				typeof(RibbonGalleryScrollDownButton),
				new FrameworkPropertyMetadata(
					true,
					null,
					CoerceFocusablePropertyValue
				)
			);

			// Make sure tooltips work even when IsEnabled=False
			ScreenTipService.ConfigureScreenTipProperties<RibbonGalleryScrollDownButton>();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonGalleryScrollDownButton"/> class.
		/// </summary>
		public RibbonGalleryScrollDownButton() {
			this.DefaultStyleKey = typeof(RibbonGalleryScrollDownButton);
		}

		/// <summary>
		/// Called when computing the effective value of the <see cref="UIElement.Focusable"/> property.
		/// </summary>
		/// <param name="obj">The obj to coerce.</param>
		/// <param name="value">The value to coerce.</param>
		private static object CoerceFocusablePropertyValue(DependencyObject obj, object value) {
			var button = (RibbonGalleryScrollDownButton)obj;
			// This returns false only while the flag is cleared for a mouse-down outside the main
			// focus scope; at all other times the incoming value passes through unchanged.
			if (!button.isFocusable)
				return false;
			
			return value;
		}

		/// <summary>
		/// Called before the <see cref="UIElement.MouseLeftButtonDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e) {
			try {
				// When the button is outside the main focus scope, Focusable is coerced to false
				// for the click, so the base handler does not move keyboard focus onto the button.
				if (!this.IsInMainFocusScope()) {
					try {
						isFocusable = false;
						CoerceValue(UIElement.FocusableProperty);
					}
					finally {
						// The flag is reset in a finally block so that an exception thrown during
						// coercion cannot leave the button unfocusable.
						isFocusable = true;
					}
				}

				base.OnMouseLeftButtonDown(e);
			}
			finally {
				// Coercion runs again after the base handler so that Focusable goes back to its
				// normal value, because the flag has already been reset by this point.
				CoerceValue(UIElement.FocusableProperty);
			}
		}

		// Private members
		private bool isFocusable = true;
	}

	/// <summary>
	/// Represents a gallery scroll up button.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonGalleryScrollUpButton : RepeatButton {
		/// <summary>
		/// Static constructor.
		/// </summary>
		static RibbonGalleryScrollUpButton() {
			FocusableProperty.OverrideMetadata(
				typeof(RibbonGalleryScrollUpButton),
				new FrameworkPropertyMetadata(
					true,
					null,
					CoerceFocusablePropertyValue
				)
			);

			// Make sure tooltips work even when IsEnabled=False
			ScreenTipService.ConfigureScreenTipProperties<RibbonGalleryScrollUpButton>();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonGalleryScrollUpButton"/> class.
		/// </summary>
		public RibbonGalleryScrollUpButton() {
			this.DefaultStyleKey = typeof(RibbonGalleryScrollUpButton);
		}

		/// <summary>
		/// Called when computing the effective value of the <see cref="UIElement.Focusable"/> property.
		/// </summary>
		/// <param name="obj">The obj to coerce.</param>
		/// <param name="value">The value to coerce.</param>
		private static object CoerceFocusablePropertyValue(DependencyObject obj, object value) {
			var button = (RibbonGalleryScrollUpButton)obj;
			if (!button.isFocusable)
				return false;
			
			return value;
		}

		/// <summary>
		/// Called before the <see cref="UIElement.MouseLeftButtonDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e) {
			try {
				// This uses the same focus handling as the scroll down button: Focusable is false
				// for a click outside the main focus scope and is coerced back afterward.
				if (!this.IsInMainFocusScope()) {
					try {
						isFocusable = false;
						CoerceValue(UIElement.FocusableProperty);
					}
					finally {
						// The reset is inside finally so that a failed coercion still leaves the
						// flag set back to true.
						isFocusable = true;
					}
				}

				base.OnMouseLeftButtonDown(e);
			}
			finally {
				CoerceValue(UIElement.FocusableProperty);
			}
		}
		
		// Private members
		private bool isFocusable = true;
	}
}
