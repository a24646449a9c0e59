using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Interaction logic for ReportFormatGeneral.xaml
  /// </summary>
  internal partial class ReportFormatGeneral : UserControl
  {
    /// <summary>
    /// The panel is built from its XAML; nothing else is set up.
    /// </summary>
    public ReportFormatGeneral()
    {
      InitializeComponent();
    }
  }
}
