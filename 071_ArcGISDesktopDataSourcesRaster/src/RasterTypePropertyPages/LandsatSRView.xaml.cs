/*
 * Hosts the LandsatSR property page markup; the code-behind only loads its XAML components.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    /// <summary>
    /// Interaction logic for LandsatSRView.xaml
    /// </summary>
    internal partial class LandsatSRView : UserControl
    {
        public LandsatSRView()
        {
            InitializeComponent();
        }
    }
}
