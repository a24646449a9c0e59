using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>
	/// A text box whose text must follow a mask, a regular expression: typed or pasted text that can't begin a match
	/// is refused, and accepted text takes the form the mask gives it.
	/// </summary>
	public class MaskedTextBox : TextBox
	{
		/// <summary>Identifies the <see cref="Mask"/> dependency property.</summary>
		public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(nameof(Mask), typeof(string), typeof(MaskedTextBox), new FrameworkPropertyMetadata(null, OnMaskPropertyValueChanged));

		/// <summary>Identifies the <see cref="PromptChar"/> dependency property.</summary>
		public static readonly DependencyProperty PromptCharProperty = DependencyProperty.Register(nameof(PromptChar), typeof(char), typeof(MaskedTextBox), new FrameworkPropertyMetadata('_', OnMaskPropertyValueChanged));

		private MaskRegexCode maskCode;

		/// <summary>Initializes a new instance.</summary>
		public MaskedTextBox()
		{
			DataObject.AddPastingHandler(this, this.OnPasting);
		}

		/// <summary>Gets or sets the mask, a regular expression the text must match; <c>null</c> takes any text.</summary>
		public string Mask
		{
			get => (string)this.GetValue(MaskProperty);
			set => this.SetValue(MaskProperty, value);
		}

		/// <summary>Gets or sets the character that stands for a character still to be typed.</summary>
		public char PromptChar
		{
			get => (char)this.GetValue(PromptCharProperty);
			set => this.SetValue(PromptCharProperty, value);
		}

		/// <summary>Returns the text as the mask takes it, or <c>null</c> when the text can't be or begin a match of the mask.</summary>
		internal string CoerceText(string text)
		{
			return (this.maskCode == null) ? text : MaskPattern.Coerce(this.maskCode, text);
		}

		/// <summary>Refuses typed text that can't begin a match, and puts accepted text in the mask's form.</summary>
		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			if ((e != null) && !e.Handled && (this.maskCode != null) && !string.IsNullOrEmpty(e.Text))
				e.Handled = this.ReplaceSelection(e.Text);
			base.OnPreviewTextInput(e);
		}

		private void OnPasting(object sender, DataObjectPastingEventArgs e)
		{
			if ((this.maskCode == null) || !(e.DataObject.GetData(DataFormats.UnicodeText) is string text))
				return;
			this.ReplaceSelection(text);
			e.CancelCommand();
		}

		/// <summary>Puts the text in place of the selection if the mask takes the result; returns <c>true</c>, as the
		/// input has been dealt with either way.</summary>
		private bool ReplaceSelection(string input)
		{
			int start = this.SelectionStart;
			string candidate = this.Text.Remove(start, this.SelectionLength).Insert(start, input);
			string coerced = this.CoerceText(candidate);
			if (coerced == null)
				return true;
			this.Text = coerced;
			this.CaretIndex = Math.Min(start + input.Length, coerced.Length);
			return true;
		}

		private static void OnMaskPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var textBox = (MaskedTextBox)obj;
			string mask = textBox.Mask;
			if (string.IsNullOrEmpty(mask))
			{
				textBox.maskCode = null;
				return;
			}
			textBox.maskCode = MaskPattern.Compile(mask, CaseSensitivity.Sensitive, textBox.PromptChar);
		}
	}
}
