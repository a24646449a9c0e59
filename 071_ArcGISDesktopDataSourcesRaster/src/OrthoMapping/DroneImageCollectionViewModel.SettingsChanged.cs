/*
 * Keeps the drone image collection page of an ortho mapping wizard in step with its settings: each
 * changed setting is copied into the shared wizard data's loader options, and dependent state is
 * reset where needed. The handler is async void, so every exception is caught and passed to
 * OrthoUtils.ProcessException instead of escaping. For every property name except SelectedItems,
 * including names the switch does not list, the parent is then marked dirty and IsValid is
 * recomputed.
 */
using System;
using System.ComponentModel;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core.Geometry;
using CatalogPane = ArcGIS.Desktop.Internal.Core.DataSourcesRaster.OrthoMapping.CatalogPane;
using PaneController = ArcGIS.Desktop.Internal.Core.DataSourcesRaster.OrthoMapping.PaneController;
using Microsoft.CSharp.RuntimeBinder;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel: ImageCollectionViewModelBase
    {
        ///for "Drone" collection mode settings changed event
        protected override async void OnSettingsChanged(PropertyChangedEventArgs e)
        {
            try
            {
                var wizdata = (_parent as OrthoWksProviderBase).OWCWizardData;
                // Without wizard data nothing can be stored, so the page is marked invalid and the
                // rest of the handler is skipped.
                if (wizdata == null)
                {
                    IsValid = false;
                    return;
                }

                switch (e.PropertyName)
                {
                    // A new raster type invalidates everything gathered for the old one. Mode
                    // settings, folder files, the loaded collection and the InputImageCollection
                    // option are cleared, which keeps IsValid false until a new collection is
                    // chosen.
                    case "RasterType":
                        Settings.ShowImageCollectionFolderPath = OrthoUtils.IsSpecialUAVSensorType(Settings.RasterType);
                        wizdata.RasterType = Settings.RasterType;
                        fileModeSettings.Clear();
                        folderModeSettings.Clear();
                        Settings.GenericFolderInfo.Files?.Clear();
                        OnClearImageCollection();
                        wizdata.ImageCollectionLoaderOptions.RemoveDynamicMember("InputImageCollection");
                        Settings.ImageCollectionPropInfo.PropertyValue = "";
                        UpdateCameras();
                        break;
                    case "SpatialReferenceWKT":
                        wizdata.ImageCollectionLoaderOptions["SpatialReference"] = Settings.SpatialReferenceWKT;
                        // The notification appears only when _srChanged is set and geographic
                        // transformations already exist. The flag is reset on every spatial
                        // reference change, so each change warns at most once.
                        if(_srChanged == true && wizdata.GeoTransformations != null)
                        {
                            _parent?.ShowNotification(MessageType.Information, ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.GTRedefinedWarningMsg);
                        }
                        _srChanged = false;
                        break;

                    case "CurrentSR": //custom property to indicate GPS vs custom SR
                        {
                            SpatialReference spRefGPS = GetGPSSR();
                            // With no GPS spatial reference there is nothing to compare, so the
                            // transformation check is skipped, but dirtiness and validity are
                            // still updated.
                            if (spRefGPS == null)
                                break;
                            await NotifyIfTransformationNeededAsync(spRefGPS, Settings.CurrentSR as SpatialReference);
                        }
                        break;
                    case "InputImageCollection": // input image collection property
                        // Special UAV sensor types store the path wrapped in a one-element string
                        // array and then crawl its images. Other types store the plain string.
                        if (OrthoUtils.IsSpecialUAVSensorType(Settings.RasterType))
                        {
                            wizdata.ImageCollectionLoaderOptions["InputImageCollection"] = new string[] { Settings.InputImageCollection };
                            await CrawlImagesAsync(Settings.InputImageCollection, true);
                        }
                        else
                        {
                            wizdata.ImageCollectionLoaderOptions["InputImageCollection"] = Settings.InputImageCollection;
                        }
                        break;
                    case "IsSourceTypeFolder":
                        UpdateModeSettings();
                        wizdata.AddGenericDroneCollectionByFolder = Settings.IsSourceTypeFolder;
                        break;
                    case "SelectedItems":
                        // Returning here means selection changes neither dirty the parent nor
                        // alter IsValid.
                        return;
                }
                _parent?.SetDirty(true);
                // Both loader option members must exist, and neither camera flag may be set. For
                // example, with a collection and spatial reference chosen but a camera model
                // missing from the database, the result is false.
                IsValid = wizdata.ImageCollectionLoaderOptions.HasDynamicMember("InputImageCollection")
                        && wizdata.ImageCollectionLoaderOptions.HasDynamicMember("SpatialReference")
                        && !Settings.IsCameraModelNotInDatabase
                        && !Settings.InvalidFocalLength;

                IsDirty = true;
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException(nameof(DroneImageCollectionViewModel), "OnSettingsChanged", ex);
            }
        }
    }
}
