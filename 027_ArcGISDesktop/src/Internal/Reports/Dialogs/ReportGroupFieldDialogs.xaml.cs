/*
 * Code-behind for a MetroWindow whose constructor only loads its XAML-defined content.
 */
namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  internal partial class ReportGroupFieldDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public ReportGroupFieldDialogView()
    {
      InitializeComponent();
    }
  }
}
