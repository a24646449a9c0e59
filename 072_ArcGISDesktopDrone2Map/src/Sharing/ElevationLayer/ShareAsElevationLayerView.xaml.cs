/*
 * Code-behind for the elevation-layer sharing view, which only loads the layout defined in XAML.
 */
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Sharing;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer
{
    public partial class ShareAsElevationLayerView : UserControl
    {
        public ShareAsElevationLayerView()
        {
            InitializeComponent();
        }
    }
}
