using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// Interaction logic for MeasurementResultsView.xaml
  /// This is required for the errorvalidation textbox, so that it is focused and selected upon loading (for keyboarding).
  /// </summary>
  internal partial class MeasurementResultsView : UserControl
  {
    public MeasurementResultsView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Focuses the text box and selects its text when it loads, so the user can type a replacement
    /// value straight away.
    /// </summary>
    private void ErrorValidationTextBox_Loaded(object sender, RoutedEventArgs e)
    {
      var tb = sender as TextBox;
      if (tb != null)
      {
        Keyboard.Focus(tb);
        tb.SelectAll();
      }
    }
  }
}
