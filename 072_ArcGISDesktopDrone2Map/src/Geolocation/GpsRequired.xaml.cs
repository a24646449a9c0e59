using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Geolocation
{
    /// <summary>
    /// Interaction logic for GpsRequired.xaml
    /// </summary>
    public partial class GpsRequired : UserControl
    {
        public GpsRequired()
        {
            // Builds the visual tree from GpsRequired.xaml; named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
