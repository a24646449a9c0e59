/*
 * Builds the calibration panel's toolbar and routes notifications into the panel's Settings so the
 * view can show them. InitializeToolbarCommands creates three commands once: a toggle for
 * sketching the calibration area, a reset of that area, and a zoom to full extent. Each command's
 * enabled state is read from Settings, either whether the panel image is loaded or whether a
 * calibration area overlay exists. ShowNotification stores the message and an error flag in
 * Settings and then raises a change for Settings.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;

using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders
{
    internal partial class RadiometricCalibrationPanelViewModel : ArcGIS.Desktop.DataSourcesRaster.Controls.ContentsProviderBase
    {
        #region Toolbar commands implementation

        /// <summary>
        /// Fills Settings.ToolbarCommands with the command descriptors; the enable lambdas are
        /// evaluated later by the commands, so they reflect the current Settings rather than the
        /// state at creation.
        /// </summary>
        private void InitializeToolbarCommands()
        {
            // Runs only once: if a list already exists, later calls return and keep the existing
            // commands.
            if (Settings.ToolbarCommands != null)
                return;
            var commands = new List<object>();
            commands.AddRange(new List<object>()
            {
                new ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.ToggleCommandInfo(
                    new RelayCommand(ToggleCaptureAreaToolAsync, () => Settings.IsPanelImageLoaded, true, true),
                    OrthoMappingResources.SketchCalibArea,
                    OrthoMappingResources.SketchCalibAreaDesc,
                    Application.Current.Resources["ElementRectangle16"] as ImageSource,
                    "_captureCalibArea", false,
                    OrthoMappingResources.CalibAreaDisabledTooltip
                ),
                new ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.CommandInfo(
                    new RelayCommand(() => ClearCalibrationArea(true), ()=> Settings.CalibrationAreaOverlay != null, true, true),
                    OrthoMappingResources.ResetCalibArea,
                    OrthoMappingResources.ResetCalibAreaDesc,
                    Application.Current.Resources["GenericDeleteRed16"] as ImageSource,
                    "_resetCalibArea",
                    ""
                ),
                new ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.CommandInfo(new RelayCommand(OnZoomToFullExtent,
                    () => Settings.IsPanelImageLoaded, true, true),
                    OrthoMappingResources.ZoomFull,
                    OrthoMappingResources.ZoomFullTooltip,
                    Application.Current.Resources["ZoomFullExtent16"] as ImageSource,
                    "_zoomToFull",
                    OrthoMappingResources.CalibAreaDisabledTooltip
                ),
            }
            );

            // The read-only wrapper stops consumers of Settings from adding or removing commands
            // through this list.
            Settings.ToolbarCommands = commands.AsReadOnly();
        }

        #endregion

        public override void ShowNotification(MessageType type, string message, string errorInfo = "", int timeOut = -1,
            bool showHelp = false, string helpContextID = "")
        {
            Settings.InfoMessage = message;
            Settings.InfoIsError = type == MessageType.Error;
            // Raised for the whole Settings object so bindings re-read both the message and the
            // error flag together.
            this.NotifyPropertyChanged(nameof(Settings));
        }
    }
}
