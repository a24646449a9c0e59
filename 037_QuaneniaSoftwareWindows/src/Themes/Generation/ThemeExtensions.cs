using QuaneniaSoftware.Windows.Media;
using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Themes.Generation {
	/// <summary>
	/// Provides extension methods for working with themes.
	/// </summary>
	internal static class ThemeExtensions {

		/// <summary>
		/// Returns a value indicating whether the specified intent is a dark theme.
		/// </summary>
		/// <param name="intent">A <see cref="ThemeIntent"/>.</param>
		/// <returns>
		/// <c>true</c> if a dark theme; otherwise, <c>false</c>.
		/// </returns>
		public static Boolean IsDarkTheme(this ThemeIntent intent) {
			// Gallery is always treated as dark, while high contrast follows the current system
			// window colour, so the result can change when the user switches high-contrast
			// schemes.
			return
				(intent is ThemeIntent.Gallery or ThemeIntent.Dark) ||
				((intent == ThemeIntent.HighContrast) && !UIColor.FromColor(SystemColors.WindowColor).IsLight);
		}

		/// <summary>
		/// Returns a <see cref="ShadeContrastName"/> from the specified <see cref="ShadeName"/>.
		/// </summary>
		/// <param name="shadeName">A <see cref="ShadeName"/>.</param>
		/// <param name="isDarkTheme">A value indicating whether the context is a dark theme.</param>
		/// <returns>The <see cref="ShadeContrastName"/>.</returns>
		public static ShadeContrastName ToContrastName(this ShadeName shadeName, Boolean isDarkTheme) {
			var value = (int)shadeName;
			// Dark themes flip the scale around 1000, so an underlying value of 100 becomes 900
			// and 500 stays 500.
			if (isDarkTheme)
				value = 1000 - value;
			// The enum cast relies on the shade and contrast enums sharing numeric values.
			return (ShadeContrastName)value;
		}
	}
}
