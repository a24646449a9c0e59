/*
 * Restores a drone image collection's saved state from a dynamic key-value object: it calls
 * OnClearImageCollection, refills the camera and image lists, then copies the stored values into
 * Settings properties and private fields.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Windows;
namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        /// <summary>
        /// Because modeSetting is dynamic, each value's type is checked only at run time, so a
        /// value that does not fit its target throws when that line runs.
        /// </summary>
        private void DesignReferenceLoad(dynamic modeSetting)
        {
            OnClearImageCollection();
            // An empty setting returns right after the clear, so no stored values are applied.
            if (modeSetting.Count == 0)
                return;

            //attributes
            foreach (var item in modeSetting["_cameras"])
                _cameras.Add(item);

            // Entries are added one at a time to the existing list, with no check for duplicates.
            foreach (var item in modeSetting["_imageCollection"])
                _imageCollection.Add(item);

            //properties
            Settings.Status = modeSetting["Status"];
            Settings.SpatialReferenceWKT = modeSetting["SpatialReferenceWKT"];
            Settings.InputImageCollection = modeSetting["InputImageCollection"];
            Settings.GPSImported = modeSetting["GPSImported"];
            Settings.GPSFromEXIF = modeSetting["GPSFromEXIF"];
            Settings.EditedCameraProperties = modeSetting["EditedCameraProperties"];
            Settings.SpatialRefPropInfo.PropertyValue = modeSetting["SRSValue"];
            Settings.GeolocationPropInfo.PropertyValue = modeSetting["GeoValue"];
            Settings.ImageSpatialRefPropInfo.PropertyValue = modeSetting["ImageSRSValue"];
            Settings.InvalidFocalLength = modeSetting["InvalidFocalLength"];
            Settings.IsCameraModelNotInDatabase = modeSetting["IsCameraModelNotInDatabase"];
            Settings.DiffCameraInfo = modeSetting["DiffCameraInfo"];
            //flags
            this._hasImages = modeSetting["_hasImages"];
            this._nEXIFMissingGPSRefImages = modeSetting["_nEXIFMissingGPSRefImages"];

            // These three fields are assigned whole, replacing the current objects, unlike the two
            // lists above, which are filled item by item.
            this._cameraProperties = modeSetting["_cameraProperties"];
            this._orientationParameters = modeSetting["_orientationParameters"];
            this._altRefParameters = modeSetting["_altRefParameters"];
        }
    }
}
