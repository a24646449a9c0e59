/*
 * Filters typing and pasting in a TextBox, or in the first TextBox found inside the attached
 * element, so that its text looks like an identifier made of letters, digits and underscores. The
 * first character must be a letter unless leading digits or underscores are allowed. The settings
 * are plain properties read from their fields on each key or paste. MaxLength is the exception: it
 * is copied to TextBox.MaxLength only when the behavior attaches. Pasting keeps valid characters
 * that follow an invalid one, and it can be turned off entirely.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class TextBoxValidationBehavior : Behavior<UIElement>
	{
		private int _maxLength = 31;
		/// <summary>
		/// Changing this after attaching still caps pasted text, but TextBox.MaxLength keeps the
		/// value copied in OnAttached.
		/// </summary>
		public int MaxLength
		{
			get { return _maxLength; }
			set { _maxLength = value; }
		}

		private bool _allowNumbersAsLeadingCharacter = false;
		public bool AllowNumbersAsLeadingCharacter
		{
			get { return _allowNumbersAsLeadingCharacter; }
			set { _allowNumbersAsLeadingCharacter = value; }
		}

		private bool _allowUnderscoreAsLeadingCharacter = false;
		public bool AllowUnderscoreAsLeadingCharacter
		{
			get { return _allowUnderscoreAsLeadingCharacter; }
			set { _allowUnderscoreAsLeadingCharacter = value; }
		}

		private bool _allowPasting = true;
		public bool AllowPasting
		{
			get { return _allowPasting; }
			set { _allowPasting = value; }
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			TextBox ti = this.AssociatedObject as TextBox;
			if (ti != null)
			{
				ti.MaxLength = _maxLength;
				ti.PreviewKeyDown += HandlePreviewKeyDown;
				DataObject.AddPastingHandler(ti, OnPasting);
			}
			else
			{
				AssociatedObject.Dispatcher.InvokeAsync(() =>
				{
					TextBox t = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBox>(this.AssociatedObject, true, false);
					if (t != null)
					{
						t.MaxLength = _maxLength;
						t.PreviewKeyDown += HandlePreviewKeyDown;
						DataObject.AddPastingHandler(t, OnPasting);
					}
				}, System.Windows.Threading.DispatcherPriority.Loaded);
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			// The TextBox is not stored, so it is looked up again the same way as on attach.
			TextBox t = null;
			if (this.AssociatedObject != null)
			{
				TextBox ti = this.AssociatedObject as TextBox;
				if (ti != null)
					t = ti;
				else
					t = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBox>(this.AssociatedObject, true, false);
			}
			if (t != null)
			{
				// A MaxLength of 0 means no limit in WPF, which removes the cap set on attach.
				t.MaxLength = 0;
				t.PreviewKeyDown -= HandlePreviewKeyDown;
				DataObject.RemovePastingHandler(t, OnPasting);
			}
		}

		private void HandlePreviewKeyDown(object sender, KeyEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				if (textBox.CaretIndex == 0)
				{
					// At the start a key passes if it is a control key, a letter or Tab, or an
					// unshifted digit while leading numbers are allowed, or an underscore while
					// leading underscores are allowed; every other key is swallowed.
					if (!e.Key.IsKeyboardControlCharacter() && !e.Key.IsLetter() && !(e.Key == Key.Tab) && !((e.Key.IsNumber() && (Keyboard.Modifiers & ModifierKeys.Shift) == 0 && _allowNumbersAsLeadingCharacter) || (e.Key.IsUnderscore() && _allowUnderscoreAsLeadingCharacter)))
						e.Handled = true;
				}
				else if (!e.Key.IsKeyboardControlCharacter())
				{
					bool isNumber = e.Key.IsNumber() && (Keyboard.Modifiers & ModifierKeys.Shift) == 0;
					if (!e.Key.IsLetter() && !isNumber && !e.Key.IsUnderscore() && e.Key != Key.Tab)
						e.Handled = true;
				}
			}
		}

		private void OnPasting(object sender, DataObjectPastingEventArgs e)
		{
			// With pasting turned off, every paste is cancelled whatever its content.
			if (_allowPasting)
			{
				if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
				{
					string text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
					if (!string.IsNullOrEmpty(text))
					{
						string newText = AnalyzeText(text);
						TextBox t = null;
						if (this.AssociatedObject != null)
						{
							TextBox ti = this.AssociatedObject as TextBox;
							if (ti != null)
								t = ti;
							else
								t = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBox>(this.AssociatedObject, true, false);
						}
						// If no TextBox is found, the command is not cancelled and the raw text is
						// pasted; otherwise the whole Text is replaced.
						if (t != null)
						{
							t.Text = newText;
							e.CancelCommand();
						}
					}
				}
			}
			else
				e.CancelCommand();
		}

		/// <summary>
		/// Characters that do not fit are skipped rather than ending the scan: with default
		/// settings "1a-b_c" drops the leading 1 and the dash and returns "ab_c". Later characters
		/// are added only while the length is below _maxLength.
		/// </summary>
		private string AnalyzeText(string originalText)
		{
			string text = string.Empty;
			foreach (char ch in originalText)
			{
				if (text.Length == 0)
				{
					if (char.IsLetter(ch) || (char.IsNumber(ch) && _allowNumbersAsLeadingCharacter) || (ch == '_' && _allowUnderscoreAsLeadingCharacter))
						text += ch;
				}
				else
				{
					if (char.IsLetter(ch) || char.IsNumber(ch) || ch == '_')
					{
						if (text.Length < _maxLength)
							text += ch;
					}
				}
			}
			return text;
		}
	}
}
