using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{

  /// <summary>
  /// Interaction logic for ReportFormatGroup.xaml
  /// </summary>
  internal partial class ReportFormatGroup : UserControl
  {

    /// <summary>
    /// Only loads the XAML markup; there is no other code-behind logic.
    /// </summary>
    public ReportFormatGroup()
    {
      InitializeComponent();
    }
  }
}
