using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// The dialog that displays select parent options to the user
  /// </summary>
  internal partial class SelectParentDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public SelectParentDialogView()
    {
      // Loads SelectParentDialogView.xaml. Its named elements exist only after this call returns.
      InitializeComponent();
    }
  }
}
