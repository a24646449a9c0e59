/*
 * Clears the drone image collection, opens a dialog for importing image geolocation or editing the
 * GPS reference, and finds the per-image parameter key that matches an image. The orientation and
 * altitude-reference property sets are created lazily on first use and kept in fields, so later
 * dialogs reuse and edit the same sets. Before the dialog opens, the chosen set receives the
 * workspace spatial reference and, if present, the reference latitude and longitude from Settings.
 * When editing the reference, the GPS coordinate system may first be copied from the orientation
 * set.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
#region Members
#endregion

#region Command Handlers
        private void OnClearImageCollection()
        {
            try
            {
                // The lock covers only the clear, so the info reset and camera refresh run outside
                // it and must not rely on holding the collection lock.
                lock (_imageCollectionSyncLock)
                {                    
                    _imageCollection.Clear();
                }
                ResetImageCollectionInfo();

                UpdateCameras();
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException(nameof(DroneImageCollectionViewModel), nameof(OnClearImageCollection), ex);
            }
        }

        private async Task<bool> EnsureInitOrientationParametersAsync()
        {
            if (_orientationParameters == null)
            {
                // If creation returns null the field stays null, so the next call tries again; the
                // orientation set uses display units, unlike the altitude-reference set.
                _orientationParameters = await OrthoUtils.CreateDefaultGPSPropertiesSetAsync(useDisplayUnits: true);
            }
            return _orientationParameters != null;
        }

        private async Task<bool> EnsureInitAltRefParametersAsync()
        {
            if (_altRefParameters == null)
            {
                _altRefParameters = await OrthoUtils.CreateDefaultGPSPropertiesSetAsync(useDisplayUnits: false);
            }
            return _altRefParameters != null;
        }

        private bool CanEditGPSRef()
        {
            // Editing is allowed only while no crawl is running, images are loaded, and GPS data
            // came from EXIF or an earlier import.
            return !Settings.IsCrawling && _hasImages && (Settings.GPSFromEXIF || Settings.GPSImported);
        }

        private async Task OnImportGPSFileAsync(object param)
        {
            try
            {               
                string importTargetType = param as string;
                if (string.IsNullOrEmpty(importTargetType))
                {
                    // void from async method!
                    return;
                }
                // The match is exact and case-sensitive, so any other non-empty parameter,
                // including a differently cased one, takes the GPS-reference edit path.
                bool importGPSInfo = string.Equals(importTargetType, "IMPORT_GPS_INFO");

                if (importGPSInfo)
                {
                    if (!await EnsureInitOrientationParametersAsync())
                    {
                        // void from async method!
                        return;
                    }
                }
                else
                {
                    if (!await EnsureInitAltRefParametersAsync())
                    {
                        // void from async method!
                        return;
                    }

                    // The coordinate system is seeded from the orientation set only until the
                    // reference has been updated, and only if an import already created that set.
                    if (!Settings.GPSRefUpdated && _orientationParameters != null && _altRefParameters != null)
                    {
                        _altRefParameters.SetValue("GPSSRS", _orientationParameters.GetValue("GPSSRS"));
                    }                    
                }

                // copy reference coordinate system from Settings
                INativePropertySet nps = importGPSInfo ? _orientationParameters : _altRefParameters;
                if (nps != null)
                {
                    // The "as" cast stores null when CurrentSR is not a SpatialReference.
                    nps.SetValue("OMWorkspaceSR", Settings.CurrentSR as SpatialReference);

                    // copy reference point from Settings
                    if ((Settings as ObservableDynamicObject).HasDynamicMember("Lat"))
                    {                        
                        // Lat and Lon are read from dynamic members and cast to double, which
                        // throws if their stored values cannot be converted.
                        nps.SetValue("Lat", (double)Settings.Lat);
                        nps.SetValue("Lon", (double)Settings.Lon);
                    }
                }

                // show subprovider
                ImportUAVGPSInfoViewModel vm = new ImportUAVGPSInfoViewModel(_parent?.Host, 
                                                                             nameof(ImportUAVGPSInfoViewModel),
                                                                             importGPSInfo ? OrthoMappingResources.ImportGeolocation : OrthoMappingResources.EditGPSRef,
                                                                             importGPSInfo ? _orientationParameters : _altRefParameters,
                                                                              importGPSInfo ? esriOrientationMode.ImportGPS : esriOrientationMode.EditGPS,
                                                                             importGPSInfo ? new Func<Task>(UpdateImageCollectionInfoAsync) : new Func<Task>(UpdateGPSRefInfoAsync));
                // The dialog receives the set being edited and a callback:
                // UpdateImageCollectionInfoAsync after a geolocation import, UpdateGPSRefInfoAsync
                // after a reference edit.
                await _parent?.Host?.ShowSubProvider(vm);
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException(nameof(DroneImageCollectionViewModel), nameof(OnImportGPSFileAsync), ex);
            }
        }
#endregion

#region Private Functions
        /// <summary>
        /// Returns the key under which an image's parameters are stored, checking the full path
        /// first, then the image ID, then the first key in index order that equals the image ID
        /// ignoring case or is a prefix of it; returns an empty string when nothing matches.
        /// </summary>
        private string FindKey(string imageID, string imagePath, INativePropertySet perImageParams)
        {
            if (string.IsNullOrEmpty(imageID) || string.IsNullOrEmpty(imagePath) || perImageParams == null)
            {
                // An empty string also stands for invalid input, so callers cannot tell it apart
                // from a failed lookup.
                return string.Empty;
            }

            // check for full path key
            using (ObservableNativePSWrapper onpsw = OrthoUtils.MakeObservable(perImageParams, ONPSWSyncMode.Implicit))
            {
                if (onpsw.HasDynamicMember(imagePath))
                {
                    return imagePath;
                }

                // check for file name key
                if (onpsw.HasDynamicMember(imageID))
                {
                    return imageID;
                }

                // check for partial path key
                int psc = perImageParams.Count();
                for (int i = 0; i < psc; i++)
                {
                    string key;
                    object value;
                    perImageParams.GetKeyValue(i, out key, out value);

                    // For example, image ID "DJI_0001.JPG" matches a stored key "DJI_0001" through
                    // the case-insensitive prefix test.
                    if (string.Compare(imageID, key, true) == 0 || imageID.StartsWith(key, true, CultureInfo.InvariantCulture))
                    {
                        return key;
                    }
                }

                return string.Empty;
            }
        }
#endregion
    }
}
