/*
 * Code-behind for the feature-layer sharing view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer
{
    public partial class ShareAsFeatureLayerView : UserControl
    {
        public ShareAsFeatureLayerView()
        {
            InitializeComponent();
        }
    }
}
