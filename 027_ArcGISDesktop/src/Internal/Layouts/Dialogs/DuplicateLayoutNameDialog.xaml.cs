using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// Interaction logic for DuplicateLayoutNameDialog.xaml
  /// </summary>
  internal partial class DuplicateLayoutNameDialog : MetroWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DuplicateLayoutNameDialog"/> class.
    /// </summary>
    public DuplicateLayoutNameDialog()
    {
      InitializeComponent();
      // Puts the caret in the name box as soon as the dialog opens.
      textBox.Focus();
    }

    void textBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Tab is swallowed so focus stays in the name box. Every other key passes through.
      if (e.Key == Key.Tab)
      {
        e.Handled = true;
        return;
      }

      e.Handled = false;

    }
  }
}
