/*
 * Code-behind for a MetroWindow dialog whose constructor only loads its XAML layout.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  internal partial class MapClosingDialogView : MetroWindow
  {
    public MapClosingDialogView()
    {
      // Builds the controls declared in the paired XAML; without it the window is empty.
      InitializeComponent();
    }
  }
}
