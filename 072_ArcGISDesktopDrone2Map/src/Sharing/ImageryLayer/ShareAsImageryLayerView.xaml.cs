/*
 * Code-behind that only loads the XAML for the imagery layer sharing view.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer;

public partial class ShareAsImageryLayerView : UserControl 
{
    public ShareAsImageryLayerView()
    {
        InitializeComponent();
    }
}
