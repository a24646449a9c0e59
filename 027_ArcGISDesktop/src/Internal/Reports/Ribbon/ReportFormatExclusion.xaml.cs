using System;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Interaction logic for ReportFormatExclusion.xaml
  /// </summary>
  internal partial class ReportFormatExclusion : UserControl
  {
    public ReportFormatExclusion()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Only the first character of e.Text is checked, so composed text starting with a digit, comma
    /// or dash passes whole.
    /// </summary>
    private void TextBox_PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
    {
      if (String.IsNullOrEmpty(e.Text))
        return;

      if (!(e.OriginalSource is System.Windows.Controls.TextBox originalSource))
        return;

      //Integers and comma and dash are all valid at the moment
      if (!Char.IsDigit(e.Text, 0) &&
          e.Text[0] != ',' &&
          e.Text[0] != '-')
        e.Handled = true;
    }
  }
}
