/*
 * Provides an attached IsEnabled property. When it is true on a TextBox, a static GotFocus handler
 * selects all of the text each time the box gets focus; setting it to false removes that handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static class TextBoxSelectAllOnFocusBehavior
	{
		static TextBoxSelectAllOnFocusBehavior()
		{
			IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(TextBoxSelectAllOnFocusBehavior), new PropertyMetadata(defaultValue: false, OnIsEnabledPropertyChanged));
		}

		private static readonly DependencyProperty IsEnabledProperty;

		internal static void SetIsEnabled(DependencyObject dp, bool value)
		{
			dp.SetValue(IsEnabledProperty, value);
		}

		internal static bool GetIsEnabled(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsEnabledProperty);
		}

		private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is TextBox textbox)
			{
				// The callback runs only on a real value change, so the handler is never added
				// twice to the same TextBox, and targets that are not a TextBox are ignored.
				if (e.NewValue is bool newValue)
				{
					if (newValue)
						textbox.GotFocus += TextBox_GotFocus;
					else
						textbox.GotFocus -= TextBox_GotFocus;
				}
			}
		}

		private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			TextBox textbox = sender as TextBox;
			if (textbox != null)
				textbox.SelectAll();
		}
	}
}
