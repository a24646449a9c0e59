/*
 * Code-behind for the current-range editor, with a text input filter that blocks keystrokes which
 * would leave the text box unparsable as a double.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider.Ribbon
{
	/// <summary>
	/// Interaction logic for CurrentRangeView.xaml
	/// </summary>
	internal partial class CurrentRangeView : UserControl
	{
		public CurrentRangeView()
		{
			InitializeComponent();
		}

		private void TextBox_PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
				return;
			var textBox = e.OriginalSource as TextBox;
			if (textBox == null)
				return;

			string text = textBox.SelectionLength > 0 ? textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength)
																								: textBox.Text;
			// The trailing zero lets partial entries pass, e.g. "-" becomes "-0" and "1." becomes
			// "1.0"; parsing uses the current culture.
			text = text.Insert(textBox.CaretIndex, e.Text) + 0.ToString();

			// Letters are blocked even when the text would parse, such as an exponent "e".
			if (!double.TryParse(text, out double result)  || char.IsLetter(e.Text, 0))
				e.Handled = true;
		}
	}
}
