using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// Interaction logic for GenerateReportView.xaml
    /// </summary>
    internal partial class GenerateReportView : UserControl
    {
        public GenerateReportView()
        {
            InitializeComponent();
        }
    }
}
