using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{

  /// <summary>
  /// Interaction logic for ReportFormatColor.xaml
  /// </summary>
  internal partial class ReportFormatColor : UserControl
  {
    /// <summary>
    /// Only loads the XAML markup; there is no other code-behind logic.
    /// </summary>
    public ReportFormatColor()
    {
      InitializeComponent();
    }
  }
}
