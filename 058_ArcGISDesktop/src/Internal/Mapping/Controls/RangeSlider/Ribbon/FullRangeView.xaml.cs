/*
 * Code-behind for the full-range editor; its input filter rejects a keystroke unless the resulting
 * text parses as a double.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider.Ribbon
{
	/// <summary>
	/// Interaction logic for FullRangeView.xaml
	/// </summary>
	internal partial class FullRangeView : UserControl
	{
		public FullRangeView()
		{
			InitializeComponent();
		}

		private void TextBox_PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
				return;
			var editor = e.OriginalSource as TextBox;
			if (editor == null)
				return;

			string baseText = editor.SelectionLength > 0
				? editor.Text.Remove(editor.SelectionStart, editor.SelectionLength)
				: editor.Text;
			// Appending a zero lets unfinished input such as "-" or "3." count as numeric, since
			// "-0" and "3.0" parse.
			string candidate = baseText.Insert(editor.CaretIndex, e.Text) + 0.ToString();

			bool isNumber = double.TryParse(candidate, out _);
			// Any letter is rejected, even one like "e" that would still parse.
			if (!isNumber || char.IsLetter(e.Text, 0))
				e.Handled = true;
		}
	}
}
