/*
 * Code-behind for a Metro-styled dialog window; its constructor only loads the layout defined in
 * XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Drone2Map.Geolocation
{
    /// <summary>
    /// Interaction logic for GpsRequiredDialogView.xaml
    /// </summary>
    internal partial class GpsRequiredDialogView : MetroWindow
    {
        public GpsRequiredDialogView()
        {
            InitializeComponent();
        }
    }
}
