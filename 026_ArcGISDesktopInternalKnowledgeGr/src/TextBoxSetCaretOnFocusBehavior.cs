/*
 * Provides an attached IsEnabled property. When it is true on a TextBox, a static GotFocus handler
 * moves the caret to the end of the text on every focus; setting it to false removes that handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static class TextBoxSetCaretOnFocusBehavior
	{
		static TextBoxSetCaretOnFocusBehavior()
		{
			IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(TextBoxSetCaretOnFocusBehavior), new PropertyMetadata(defaultValue: false, OnIsEnabledPropertyChanged));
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
			// Setting CaretIndex to Text.Length puts the caret after the last character: for "abc"
			// it becomes 3, and for an empty box it becomes 0.
			if (textbox != null)
				textbox.CaretIndex = textbox.Text.Length;
		}
	}
}
