/*
 * Code-behind for a user control that keeps its satellite grid square as the container resizes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
    /// <summary>
    /// Interaction logic for SatelliteLocationsView.xaml
    /// </summary>
    public partial class SatelliteLocationsView : UserControl
    {
        public SatelliteLocationsView()
        {
            InitializeComponent();
        }

        private void SatelliteViewGridContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The side is the shorter container dimension less 50, floored at 250: 400 by 600
            // gives 350, and 200 by 500 gives 150, raised to 250.
            double size = Math.Min(e.NewSize.Width, e.NewSize.Height) - 50.0;
            if (size < 250.0)
                size = 250.0;
            satelliteViewGrid.Width = satelliteViewGrid.Height = size;
        }
    }
}
