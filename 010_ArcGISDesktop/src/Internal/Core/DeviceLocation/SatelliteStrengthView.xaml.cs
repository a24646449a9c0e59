/*
 * Code-behind for the satellite strength user control; it only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
    /// <summary>
    /// Interaction logic for SatelliteStrengthView.xaml
    /// </summary>
    public partial class SatelliteStrengthView : UserControl
    {
        public SatelliteStrengthView()
        {
            InitializeComponent();
        }
    }
}
