/*
 * Constructs a MetroWindow dialog from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  internal partial class ReportTemplateTextDialogView : MetroWindow
  {
    public ReportTemplateTextDialogView()
    {
      // Creates the controls declared in the XAML before the window is shown.
      InitializeComponent();
    }
  }
}
