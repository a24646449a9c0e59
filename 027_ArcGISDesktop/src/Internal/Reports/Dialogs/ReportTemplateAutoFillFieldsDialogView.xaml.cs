/*
 * Code-behind for a MetroWindow dialog whose layout is declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  internal partial class ReportTemplateAutoFillFieldsDialogView : MetroWindow
  {
    public ReportTemplateAutoFillFieldsDialogView()
    {
      // Builds the XAML-declared elements, so it must run before they are used.
      InitializeComponent();
    }
  }
}
