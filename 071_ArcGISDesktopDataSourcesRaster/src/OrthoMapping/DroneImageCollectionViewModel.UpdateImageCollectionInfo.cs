/*
 * When an image collection exists, this reads the orientation parameters as an observable property
 * set and makes sure the GPS spatial reference is geographic, putting in a default when it is not.
 * It then updates the per-image parameters on the QueuedTask thread and refreshes the collection
 * view. Next it copies the orientation file into the settings, marks GPS as imported, and saves
 * the collection info. It then takes the spatial reference from the collection, checks whether a
 * transformation is needed, and passes the parameters to the wizard's loader options. Exceptions
 * go to OrthoUtils.ProcessException.
 */
using System;

using System.Threading.Tasks;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        private async Task UpdateImageCollectionInfoAsync()
        {
            if (this._imageCollection == null)
                return;

            try
            {
                bool showOrientation = false;
                int nInvalidGPSInfoImages = 0;

                // A null parameter set gives a null wrapper, which the using statement accepts and
                // the check below turns into an early return.
                var gpsParams = (this._orientationParameters == null) ? null : OrthoUtils.MakeObservable(this._orientationParameters, ONPSWSyncMode.Implicit);

                using (gpsParams)
                {
                    if ((gpsParams == null) || (!gpsParams.HasDynamicMember("PerImageParams")))
                        return;

                    ArcGIS.Desktop.Internal.DesktopService.INativePropertySet perImageParamsNPs = gpsParams["PerImageParams"] as INativePropertySet;
                    using (var perImageParams = (perImageParamsNPs == null) ? null : OrthoUtils.MakeObservable(perImageParamsNPs, ONPSWSyncMode.Implicit))
                    {
                        if (perImageParams == null)
                            return;

                        bool bNotGcs = false;
                        SpatialReference gpssrs = null;
                        if (gpsParams.HasDynamicMember("GPSSRS"))
                        {
                            gpssrs = gpsParams["GPSSRS"] as SpatialReference;
                        }
                        // For example, a projected or missing GPSSRS makes bNotGcs true and the
                        // default replaces it, while a geographic one is kept.
                        bNotGcs = (gpssrs == null) || (!gpssrs.IsGeographic);
                        if (bNotGcs)
                        {
                            gpsParams["GPSSRS"] = _defaultGPSSpatialRef;
                        }

                        // Per-image parameters are updated on the QueuedTask thread, and the view
                        // refresh waits until that run has returned.
                        await QueuedTask.Run(() =>
                        {
                            UpdatePerImageParamsAsync(perImageParams, this.Settings);
                        });
                        _imageCollectionCV?.Refresh();
                    }

                    // This runs after the per-image wrapper has been disposed, while gpsParams is
                    // still open.
                    Settings.GeolocationPropInfo.PropertyValue = gpsParams["OrientationFile"];
                }

                _parent?.HideNotification();
                if (nInvalidGPSInfoImages > 0)
                {
                    _parent?.ShowNotification(MessageType.Warning, ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources.InvalidGPSInfoTopLevelWarning);
                }

                Settings.ShowOrientation = showOrientation;

                Settings.GPSImported = true;
                Settings.GPSRefUpdated = false;

                // Saving is awaited before the spatial reference is taken from the collection.
                await _imgCollFileSaveDebouncer(() => SaveImageCollectionInfoToFile());

                await TrySetSpatialRefFromCollectionAsync();

                // The GPS spatial reference is read from the raw parameters, not the wrapper, and
                // compared with the settings' current one.
                SpatialReference currentSR = OrthoUtils.GetValue<SpatialReference>(_orientationParameters, "GPSSRS");

                await NotifyIfTransformationNeededAsync(currentSR, Settings.CurrentSR as SpatialReference);

                SyncCurrentImageSpatialRefDisplay();

                var wizardData = (_parent as OrthoMapping.OrthoWksProviderBase)?.OWCWizardData;
                if (wizardData != null)
                {
                    var imgCollLdrOpts = wizardData.ImageCollectionLoaderOptions;
                    if (imgCollLdrOpts != null)
                    {
                        // The same orientation parameter object is handed to the wizard so that
                        // later loading uses it.
                        imgCollLdrOpts["OrientationParameters"] = _orientationParameters;
                    }
                }
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("DroneImageCollectionViewModel", "UpdateImageCollectionInfoAsync", ex);
            }
            finally
            {
                // This runs on success, on failure and on the early returns inside try, but not on
                // the return before try.
                _parent?.Host?.CloseCurrentSubProvider();
            }
        }
    }
}
