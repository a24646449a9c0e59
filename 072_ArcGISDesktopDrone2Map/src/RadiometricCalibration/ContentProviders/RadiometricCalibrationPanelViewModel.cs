/*
 * Handles settings and preview-map events: each change on Settings refreshes the info message and
 * recomputes IsValid, and preview draw start and completion set and clear
 * Settings.IsDrawingPreviewMap.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;


namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders
{
    internal partial class RadiometricCalibrationPanelViewModel : ContentsProviderBase
    {                
        private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to the two message properties do not trigger a message refresh.
            if (e.PropertyName != "InfoMessage" && e.PropertyName != "InfoIsError")
                SetCurrentInfoMessage();

            // This check and the next together recompute IsValid for every property name; it holds
            // only when both an area and a reflectance are set.
            if (e.PropertyName != "AveragePanelReflectance")
                IsValid = Settings.AreaForCalibration != null && Settings.AveragePanelReflectance != null;
            if (e.PropertyName == "AreaForCalibration" || e.PropertyName == "AveragePanelReflectance")
                IsValid = Settings.AreaForCalibration != null && Settings.AveragePanelReflectance != null;
        }

        private void OnPreviewMapDrawStarted(object sender, EventArgs e)
        {
            Settings.IsDrawingPreviewMap = true;
        }
        private void OnPreviewMapDrawCompleted(object sender, EventArgs e)
        {
            Settings.IsDrawingPreviewMap = false;
        }
    }
}
