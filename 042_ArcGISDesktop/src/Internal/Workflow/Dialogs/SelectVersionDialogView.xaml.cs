/*
 * Code-behind for a MetroWindow-derived dialog with no logic beyond its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// Interaction logic for SelectVersionDialogView.xaml
  /// </summary>
  internal partial class SelectVersionDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public SelectVersionDialogView()
    {
      // Loads the window's content as declared in its XAML.
      InitializeComponent();
    }
  }
}
