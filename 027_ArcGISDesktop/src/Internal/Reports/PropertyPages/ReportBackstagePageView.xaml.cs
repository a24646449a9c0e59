/*
 * Code-behind that builds the XAML-defined report page and expands environment variables in an
 * ErrorValidationTextBox's text when that box loses focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
  internal partial class ReportBackstagePageView : UserControl
  {
    public ReportBackstagePageView()
    {
      InitializeComponent();
    }

    private void ErrorValidationTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      var textBox = sender as ErrorValidationTextBox;
      // Senders of other types cast to null and are skipped; variable names that cannot be
      // resolved stay unchanged in the text.
      if (textBox != null)
        textBox.Text = Environment.ExpandEnvironmentVariables(textBox.Text);
    }
  }
}
