/*
 * Code-behind for a WPF user control whose visual content is defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
    /// <summary>
    /// Interaction logic for DeviceLocationDockPane.xaml
    /// </summary>
    public partial class DeviceLocationDockPane : UserControl
    {
        public DeviceLocationDockPane()
        {
            // Loads the XAML markup; named elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
