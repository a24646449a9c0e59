using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.Controls
{
  /// <summary>
  /// Interaction logic for ImportDialogOptionsView.xaml
  /// </summary>
  public partial class ImportDialogOptionsView : UserControl
  {
    public ImportDialogOptionsView()
    {
      InitializeComponent();

      this.PreviewKeyUp += OnPreviewKeyUp;
    }

    /// <summary>
    /// Swallows Enter on key-up so pressing it in the options does not close or accept the hosting
    /// dialog.
    /// </summary>
    private void OnPreviewKeyUp(object sender, KeyEventArgs e)
    {
      // swallow the Enter key so it does not reach the hosting dialog
      if (e.Key == System.Windows.Input.Key.Enter)
      {
        e.Handled = true;
      }
    }
  }
}
