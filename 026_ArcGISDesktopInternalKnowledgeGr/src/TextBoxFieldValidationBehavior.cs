/*
 * Restricts a TextBox to identifier-style input through attached properties. Typed keys are
 * filtered in PreviewKeyDown so that the first character must be a letter and later ones letters,
 * unshifted digits or underscores. Pasted text is replaced by a cleaned copy capped in length.
 * MaxLength is kept on the attached property and copied onto TextBox.MaxLength, which WPF enforces
 * while typing. IsValidationActive turns the key filter on or off and CheckCopyPaste turns the
 * paste filter on or off; each adds or removes a single static handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static class TextBoxFieldValidationBehavior
	{
		static TextBoxFieldValidationBehavior()
		{
			// The defaults are false, 31 and false, and change callbacks run only on a real
			// change, so setting true twice never subscribes a handler twice.
			IsValidationActiveProperty = DependencyProperty.RegisterAttached("IsValidationActive", typeof(bool), typeof(TextBoxFieldValidationBehavior), new PropertyMetadata(defaultValue: false, OnIsValidationActivePropertyChanged));
			MaxLengthProperty = DependencyProperty.RegisterAttached("MaxLength", typeof(int), typeof(TextBoxFieldValidationBehavior), new PropertyMetadata(defaultValue: 31, OnMaxLengthPropertyChanged));
			CheckCopyPasteProperty = DependencyProperty.RegisterAttached("CheckCopyPaste", typeof(bool), typeof(TextBoxFieldValidationBehavior), new PropertyMetadata(defaultValue: false, OnCheckCopyPastePropertyChanged));
		}

		private static readonly DependencyProperty IsValidationActiveProperty;

		internal static void SetIsValidationActive(DependencyObject dp, bool value)
		{
			dp.SetValue(IsValidationActiveProperty, value);
		}

		internal static bool GetIsValidationActive(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsValidationActiveProperty);
		}

		private static void OnIsValidationActivePropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is TextBox textbox)
			{
				// The current MaxLength is copied on every toggle, even when validation is
				// switched off, because the MaxLength callback never fires while the value stays
				// at its default of 31.
				textbox.MaxLength = GetMaxLength(dp);
				if (e.NewValue is bool newValue && newValue)
					textbox.PreviewKeyDown += HandlePreviewKeyDown;
				else
					textbox.PreviewKeyDown -= HandlePreviewKeyDown;
			}
		}

		private static readonly DependencyProperty MaxLengthProperty;

		internal static void SetMaxLength(DependencyObject dp, int value)
		{
			dp.SetValue(MaxLengthProperty, value);
		}

		internal static int GetMaxLength(DependencyObject dp)
		{
			return (int)dp.GetValue(MaxLengthProperty);
		}

		private static void OnMaxLengthPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is TextBox textbox)
				textbox.MaxLength = (int)e.NewValue;
		}

		private static readonly DependencyProperty CheckCopyPasteProperty;

		internal static void SetCheckCopyPaste(DependencyObject dp, bool value)
		{
			dp.SetValue(CheckCopyPasteProperty, value);
		}

		internal static bool GetCheckCopyPaste(DependencyObject dp)
		{
			return (bool)dp.GetValue(CheckCopyPasteProperty);
		}

		private static void OnCheckCopyPastePropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is TextBox textbox)
			{
				if (e.NewValue is bool newValue && newValue)
					DataObject.AddPastingHandler(textbox, OnPasting);
				else
					DataObject.RemovePastingHandler(textbox, OnPasting);
			}
		}

		private static void HandlePreviewKeyDown(object sender, KeyEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				if (textBox.CaretIndex == 0)
				{
					// At the start of the text only control keys, letters and Tab get through;
					// digits and underscore are blocked here although they are accepted later.
					if (!e.Key.IsKeyboardControlCharacter() && !e.Key.IsLetter() && e.Key != Key.Tab)
						e.Handled = true;
				}
				else if (!e.Key.IsKeyboardControlCharacter())
				{
					// Shift plus a digit key is not counted as a number, so the symbols those keys
					// type on common layouts are rejected.
					bool isNumber = e.Key.IsNumber() && (Keyboard.Modifiers & ModifierKeys.Shift) == 0;
					if (!e.Key.IsLetter() && !isNumber && !e.Key.IsUnderscore() && e.Key != Key.Tab)
						e.Handled = true;
				}
			}
		}

		private static void OnPasting(object sender, DataObjectPastingEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox != null && e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
			{
				string text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
				if (!string.IsNullOrEmpty(text))
				{
					int maxLength = GetMaxLength(textBox);
					// The whole Text is replaced rather than inserted at the caret: pasting "ab-c"
					// leaves "ab" and pasting "1abc" leaves an empty box.
					textBox.Text = AnalyzeText(text, maxLength);
					textBox.CaretIndex = textBox.Text.Length;
					// Cancelling keeps WPF from also inserting the raw clipboard text after Text
					// has been set.
					e.CancelCommand();
				}
			}
		}

		/// <summary>
		/// Scanning stops at the first character that does not fit, so a non-letter at the start
		/// gives an empty string. After the first letter, characters beyond maxLength are dropped
		/// but scanning goes on until an invalid one; with maxLength 3, "abcdef" gives "abc".
		/// </summary>
		private static string AnalyzeText(string originalText, int maxLength)
		{
			string text = string.Empty;
			foreach (char ch in originalText)
			{
				if (text.Length == 0)
				{
					if (char.IsLetter(ch))
						text += ch;
					else
						break;
				}
				else
				{
					if (char.IsLetter(ch) || char.IsNumber(ch) || ch == '_')
					{
						if (text.Length < maxLength)
							text += ch;
					}
					else
						break;
				}
			}
			return text;
		}
	}
}
