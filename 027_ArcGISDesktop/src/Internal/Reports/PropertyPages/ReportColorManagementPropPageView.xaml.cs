/*
 * Code-behind for the report color management property page; its constructor only builds the
 * XAML-defined UI and adds no other logic.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
  /// <summary>
  /// Interaction logic for ReportColorManagementPropPage.xaml
  /// </summary>
  internal partial class ReportColorManagementPropPage : UserControl
  {
    public ReportColorManagementPropPage()
    {
      InitializeComponent();
    }
  }
}
