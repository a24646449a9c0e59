using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Interaction logic for QualityReportPageView.xaml
  /// </summary>
  internal partial class AdjustmentReportPageView : UserControl
  {
    /// <summary>
    /// View for the adjustment report page; its view model supplies the report path.
    /// </summary>
    public AdjustmentReportPageView()
    {
      InitializeComponent();
    }
  }
}
