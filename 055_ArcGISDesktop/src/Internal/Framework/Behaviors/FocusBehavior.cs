/*
 * Keeps a nullable attached IsFocused flag and real keyboard focus in step in both directions. The
 * first change away from null hooks visibility, enabled and keyboard-focus events and tries to
 * focus with select-all. Later changes to true focus again without select-all. Focus gained or
 * lost writes true or false back, and BindsTwoWayByDefault carries that to a bound source.
 * SetFocusState is the single gate: it focuses only a visible, enabled element whose flag is
 * currently true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors;

public static class FocusBehavior
{
	/// <summary>
	/// A null default lets the first bound value be told apart, which is when the element's event
	/// handlers get attached.
	/// </summary>
	public static readonly DependencyProperty IsFocusedProperty =
		 DependencyProperty.RegisterAttached("IsFocused", typeof(bool?), typeof(FocusBehavior),
			  new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsFocusedChanged));

	public static bool? GetIsFocused(DependencyObject element)
	{
		if (element == null)
		{
			throw new ArgumentNullException(nameof(element));
		}
		return (bool?)element.GetValue(IsFocusedProperty);
	}

	public static void SetIsFocused(DependencyObject element, bool? value)
	{
		if (element == null)
		{
			throw new ArgumentNullException(nameof(element));
		}
		element.SetValue(IsFocusedProperty, value);
	}

	private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		var fe = (FrameworkElement)d;

		//only execute the code once per control when it is first loaded (otherwise we get unexpected results)
		if (e.OldValue == null)
		{
			// These handlers let focus be retried when the element later becomes visible or
			// enabled, and report real focus changes back into the flag.
			fe.IsVisibleChanged += OnElementIsVisibleChanged;
			fe.IsEnabledChanged += OnElementIsEnabledChanged;
			fe.GotKeyboardFocus += OnElementGotFocus;
			fe.LostKeyboardFocus += OnElementLostFocus;

			// The first pass passes selectAll as true, so a text box starts with its whole text
			// selected.
			SetFocusState(fe, true);

			return;
		}

		// A later false does nothing here: clearing the flag does not move focus away.
		if (e.NewValue != null && (bool)e.NewValue)
		{
			SetFocusState(fe, false);
		}
	}

	private static void OnElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		var frameworkElement = (FrameworkElement)sender;
		if (frameworkElement.IsVisible)
		{
			// Covers elements that were hidden, for example on an inactive tab, when the flag was
			// set; focus is applied once they appear.
			SetFocusState(frameworkElement, true);
		}
	}

	private static void OnElementIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		var frameworkElement = (FrameworkElement)sender;
		if (frameworkElement.IsEnabled)
		{
			SetFocusState(frameworkElement, true);
		}
	}

	private static void OnElementGotFocus(object sender, RoutedEventArgs e)
	{
		var frameworkElement = (FrameworkElement)sender;
		// Writing true re-enters OnIsFocusedChanged, which calls SetFocusState on an element that
		// already has focus.
		frameworkElement.SetValue(IsFocusedProperty, true);
	}

	private static void OnElementLostFocus(object sender, RoutedEventArgs e)
	{
		var frameworkElement = (FrameworkElement)sender;
		frameworkElement.SetValue(IsFocusedProperty, false);
	}

	private static void SetFocusState(FrameworkElement frameworkElement, bool selectAll)
	{
		if (frameworkElement == null || !frameworkElement.IsVisible)
		{
			return;
		}

		// A disabled TextBox cannot take focus, so it is only scrolled into view.
		if (frameworkElement is TextBox && !frameworkElement.IsEnabled &&
			 ((bool?)frameworkElement.GetValue(IsFocusedProperty)).GetValueOrDefault())
		{
			frameworkElement.BringIntoView();
			return;
		}

		if (!frameworkElement.IsVisible || !frameworkElement.IsEnabled)
		{
			return;
		}

		try
		{
			// A null flag counts as false. Any exception while reading it also ends the attempt
			// quietly.
			if (!((bool?)frameworkElement.GetValue(IsFocusedProperty)).GetValueOrDefault())
			{
				return;
			}
		}
		catch
		{
			return;
		}

		frameworkElement.Focus();
		// TextBoxBase covers both TextBox and RichTextBox.
		if (selectAll && frameworkElement is TextBoxBase textBoxBase)
		{
			textBoxBase.SelectAll();
		}
	}
}
