namespace QuaneniaSoftware.Windows.Themes;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

/// <summary>
/// Represents properties controlling various aspects of a theme.
/// </summary>
public static class ScrollThemeProperties {
	/// <summary>
	/// Identifies the HasButtons dependency property.
	/// </summary>
	#pragma warning disable AP0011, IDE1006
	public static readonly DependencyProperty HasButtonsProperty = DependencyProperty.RegisterAttached("HasButtons", typeof(bool), typeof(ScrollThemeProperties), new FrameworkPropertyMetadata(true));
	#pragma warning restore AP0011, IDE1006
	
	/// <summary>
	/// Gets the value of the <see cref="HasButtonsProperty"/> attached property for a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> from which the property value is read.</param>
	/// <returns><c>true</c> if buttons are enabled; otherwise, <c>false</c>.</returns>
	[AttachedPropertyBrowsableForType(typeof(ScrollBar))]
	[AttachedPropertyBrowsableForType(typeof(ScrollViewer))]
	public static bool GetHasButtons(DependencyObject obj) {
		// Null is rejected here with a clear argument name instead of failing inside GetValue.
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		// The default is true, so scroll bars and viewers have buttons unless this is set to
		// false.
		return (bool)obj.GetValue(ScrollThemeProperties.HasButtonsProperty);
	}

	/// <summary>
	/// Sets the value of the <see cref="HasButtonsProperty"/> attached property to a specified <see cref="T:DependencyObject" />.
	/// </summary>
	/// <param name="obj">The <see cref="T:DependencyObject" /> to which the property value is written.</param>
	/// <param name="value"><c>true</c> if buttons are enabled; otherwise, <c>false</c>.</param>
	public static void SetHasButtons(DependencyObject obj, bool value) {
		if (obj is null) {
			throw new ArgumentNullException(nameof(obj));
		}

		// Any DependencyObject is accepted at runtime. The browsable attributes only limit which
		// types designers offer this on.
		obj.SetValue(ScrollThemeProperties.HasButtonsProperty, value);
	}
}
