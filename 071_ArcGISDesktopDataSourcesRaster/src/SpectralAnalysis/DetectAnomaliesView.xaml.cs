/*
 * Code-behind for a WPF user control whose constructor builds its XAML-declared content by calling
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    /// <summary>
    /// Interaction logic for DetectAnomaliesView.xaml
    /// </summary>
    internal partial class DetectAnomaliesView : UserControl
    {
        public DetectAnomaliesView()
        {
            InitializeComponent();
        }
    }
}
