using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// A GPS import's parameters as the import dialog starts from them: a delimited file with one header
    /// row, data from its second row, comma separated; no column picked, no orientation or accuracy
    /// columns loaded; WGS84 positions east, north and above sea level; omega/phi/kappa angles in
    /// degrees; the flight height estimated. useDisplayUnits is kept with them (the dialog shows heights
    /// in display units). Null when no property set could be made.
    /// </summary>
    public static async Task<INativePropertySet> CreateDefaultGPSPropertiesSetAsync(bool useDisplayUnits)
    {
      var ps = await DataSourcesRasterModule.CreatePropertySetAsync();
      if (ps == null)
        return null;
      void Set(string key, object value)
      {
        if (ps.ContainsKey(key)) ps.SetValue(key, value); else ps.AddKeyValue(key, value);
      }
      Set("OrientationFile", string.Empty);
      Set("ImagesFolder", string.Empty);
      Set("ImageFormat", string.Empty);
      Set("IncludeImgSubFolder", false);
      Set("HasHeaders", true);
      Set("HeaderRow", 1);
      Set("ImportRow", 2);
      Set("Delimiter", ",");
      Set("ConsecutiveDelimiters", false);
      Set("LoadOrientationInfo", false);
      Set("LoadStdInfo", false);
      foreach (var index in new[] { "ImageIDIndex", "LatitudeIndex", "LongitudeIndex", "AltitudeIndex", "CameraIDIndex", "NameIndex",
        "XIndex", "YIndex", "ZIndex", "OmegaIndex", "PhiIndex", "KappaIndex", "StdXIndex", "StdYIndex", "StdZIndex",
        "StdOmegaIndex", "StdPhiIndex", "StdKappaIndex" })
        Set(index, -1);
      Set("GPSSRS", await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => SpatialReferenceBuilder.CreateSpatialReference(4326)));
      Set("GPSLonRef", "E");
      Set("GPSLatRef", "N");
      Set("GPSAltRef", 0);
      Set("OrientationAngleFormat", 0);
      Set("AngleUnit", 0);
      Set("FlightHeightOption", 0);
      Set("EstimatedFlightHeight", 0.0);
      Set("IsAltitudeFlightHeight", false);
      Set("IsNameMatch", true);
      Set("UseDisplayUnits", useDisplayUnits);
      return ps;
    }
  }
}
