using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Compatibility
{
	/// <summary>
	/// Provides helper methods to assist in developer compatibility between Microsoft .NET Framework versions.
	/// </summary>
	internal static class CompatibilityHelper
	{
		/// <summary>
		/// Creates a new <see cref="FontFamily"/> from the specified font family name.
		/// </summary>
		/// <param name="fontFamilyName">The family name of the font.</param>
		/// <returns>The created <see cref="FontFamily"/> object.</returns>
		public static FontFamily CreateFontFamily(string fontFamilyName)
		{
			// Names beginning with "./" or "/" are resolved against the pack application root, so
			// fonts embedded in the application can load. Any other name is passed through as a
			// family name.
			if (!string.IsNullOrEmpty(fontFamilyName))
				if (fontFamilyName.StartsWith("./") || fontFamilyName.StartsWith("/"))
					return new FontFamily(new Uri("pack://application:,,,/"), fontFamilyName);

			return new FontFamily(fontFamilyName);
		}

		/// <summary>
		/// Returns a value indicating whether the current value of the targeted element, or any of its content, has focus.
		/// </summary>
		/// <param name="targetElement">The <see cref="UIElement"/> instance to retrieve the value from.</param>
		/// <returns>A <see cref="Boolean"/> instance.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="targetElement"/> is <c>null</c>.</exception>
		public static bool IsFocusWithin(UIElement targetElement)
		{
			if (targetElement == null)
				throw new ArgumentNullException(nameof(targetElement));

			// This reflects keyboard focus only, on the element or any of its descendants.
			return targetElement.IsKeyboardFocusWithin;
		}

		/// <summary>
		/// Gets a collection of modifier keys that are down. If no modifier keys are down, an empty collection is returned.
		/// </summary>
		/// <returns>A collection of modifier keys that are down.</returns>
		public static ModifierKeys ModifierKeys => Keyboard.Modifiers;
	}
}
