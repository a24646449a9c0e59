/*
 * WPF code-behind for a view: pressing Enter in a text box wired to this handler moves keyboard
 * focus onward to the next control.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
  internal partial class STACFilterResultsConfigureView
  {
    public STACFilterResultsConfigureView()
    {
      InitializeComponent();
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (sender is not TextBox txtBox)
        return;

      if (e.Key == Key.Enter)
      {
        // Next follows the tab order, so Enter acts like Tab; other keys are left alone.
        txtBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }

    }
  }
}
