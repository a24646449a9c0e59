/*
 * Code-behind for the trajectory property page view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    /// <summary>
    /// Interaction logic for TrajectoryView.xaml
    /// </summary>
    internal partial class TrajectoryView : UserControl
    {
        public TrajectoryView()
        {
            InitializeComponent();
        }
    }
}
