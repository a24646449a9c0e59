/*
 * Draws the calibration area on the map view as an overlay, using the area and symbol from the
 * settings, and keeps the returned overlay in the settings.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders;

internal partial class RadiometricCalibrationPanelViewModel : ContentsProviderBase
{
    private async Task DrawObservableAreaOverlay()
    {
        var mapView = _mapControl?.GetMapControlView();
        if (mapView != null)
        {
            // If either value is null, nothing is cleared and no overlay is added.
            if (Settings.AreaForCalibration != null && Settings.AreaSymbol != null)
            {
                ClearCalibrationArea(false);
                Settings.CalibrationAreaOverlay = await mapView.AddOverlayAsync(Settings.AreaForCalibration, Settings.AreaSymbol);
            }
        }
    }
}
