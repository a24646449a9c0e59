/*
 * Refreshes the GPS and orientation fields of each image in the drone image collection from its
 * per-image parameter property set. Under the collection lock, each image is matched to a
 * parameter key and its property set is wrapped as an observable object. The lat, lon, alt, omega,
 * phi and kappa values are then copied onto the image. When the GPS reference is not WGS84, lon
 * and lat are first projected, and the projected values are written back into the property set.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
  {
    internal void UpdateDroneImageGPSInfo()
    {                
      int nInvalidGPSInfoImages = 0;
      SpatialReference gcs = null;
      bool bNotGcs = gpsSRS != enumGPSSrs.WGS84;
      SpatialReference gpssrs = gpsSRS == enumGPSSrs.WGS84 ? SpatialReferences.WGS84 : SpatialReferenceBuilder.CreateSpatialReference(4326);

      // The collection sync lock is held for the whole pass, so the iteration and the in-place
      // updates run as one step relative to other code that takes the same lock.
      lock (_imageCollectionSyncLock)
      {
        foreach (dynamic imageFile in _imageCollection)
        {
          // Images with no matching key keep whatever GPS values they already had.
          var imageKey = FindKey(imageFile.Name, imageFile.ImageFile, perImageParamsNPs);
          if (!string.IsNullOrEmpty(imageKey))
          {
            // Once showOrientation is true it is never reset here; until then the
            // LoadOrientationInfo flag, if present, is read again for each image and cast to bool.
            if (!this.showOrientation && this.gpsParams.HasDynamicMember("LoadOrientationInfo"))
              showOrientation = (bool)this.gpsParams["LoadOrientationInfo"];

            var perImageNPS = perImageParams[imageKey] as INativePropertySet;
            using (var perImageGPS = perImageNPS == null ? null : OrthoUtils.MakeObservable(perImageNPS, ONPSWSyncMode.Implicit))
            {
              // A key with no property set behind it skips the image, leaving its validity and
              // selection unchanged.
              if (perImageGPS == null)
                continue;

              // Validity and selection are assigned together, so an image missing any of the three
              // tags is also deselected.
              imageFile.IsValidGeoTags = imageFile.IsSelected = perImageGPS.HasDynamicMember("lat") && perImageGPS.HasDynamicMember("lon") && perImageGPS.HasDynamicMember("alt"); // mark as invalid tag details if lat, lon or alt not present.
              if (!imageFile.IsValidGeoTags)
              {
                nInvalidGPSInfoImages += 1;
              }
              // If only one of lat and lon exists, the else branch copies that one value
              // unprojected.
              if (bNotGcs && perImageGPS.HasDynamicMember("lat") && perImageGPS.HasDynamicMember("lon"))
              {
                // Project the GPS point from definedSR to GCS WGS84
                if (gcs == null)
                  gcs = SpatialReferenceBuilder.CreateSpatialReference(4326 /*gcs WGS84 */);

                MapPoint wktPoint = MapPointBuilderEx.CreateMapPoint((double)perImageGPS["lon"], (double)perImageGPS["lat"], gpssrs);
                MapPoint mapPointgcs = GeometryEngine.Instance.Project(wktPoint, gcs) as MapPoint;
                // X and Y must be read here, before the next two statements overwrite lat and lon
                // in the property set with the projected values.
                imageFile.X = perImageGPS["lon"];
                imageFile.Y = perImageGPS["lat"];
                imageFile.Latitude = perImageGPS["lat"] = mapPointgcs.Y;
                imageFile.Longitude = perImageGPS["lon"] = mapPointgcs.X;
                imageFile.LatitudeDMS = ExifUtils.ConvertToDMSString(imageFile.Latitude, true);
                imageFile.LongitudeDMS = ExifUtils.ConvertToDMSString(imageFile.Longitude, false);
              }
              else
              {
                if (perImageGPS.HasDynamicMember("lat"))
                {
                  imageFile.Latitude = imageFile.Y = perImageGPS["lat"];
                  imageFile.LatitudeDMS = ExifUtils.ConvertToDMSString(imageFile.Latitude, true);
                }
                if (perImageGPS.HasDynamicMember("lon"))
                {
                  imageFile.Longitude = imageFile.X = perImageGPS["lon"];
                  imageFile.LongitudeDMS = ExifUtils.ConvertToDMSString(imageFile.Longitude, false);
                }
              }
              // Altitude and the omega, phi and kappa angles are copied whenever present, even for
              // images marked invalid.
              if (perImageGPS.HasDynamicMember("alt"))
                imageFile.Altitude = perImageGPS["alt"];

              if (perImageGPS.HasDynamicMember("omega"))
                imageFile.Omega = perImageGPS["omega"];
              if (perImageGPS.HasDynamicMember("phi"))
                imageFile.Phi = perImageGPS["phi"];
              if (perImageGPS.HasDynamicMember("kappa"))
                imageFile.Kappa = perImageGPS["kappa"];
            }
          }
        }
      }
    }
  }
}
