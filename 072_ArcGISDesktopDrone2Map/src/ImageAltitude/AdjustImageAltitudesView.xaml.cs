using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Drone2Map.ImageAltitude
{
    /// <summary>
    /// Interaction logic for AdjustImageAltitudesView.xaml, the window that the dialog manager finds for
    /// AdjustImageAltitudesViewModel.
    /// </summary>
    internal partial class AdjustImageAltitudesView : MetroWindow
    {
        public AdjustImageAltitudesView()
        {
            InitializeComponent();
        }
    }
}
