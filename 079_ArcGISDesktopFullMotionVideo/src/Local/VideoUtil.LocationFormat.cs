using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.FullMotionVideo.Local
{
  internal static partial class VideoUtil
  {
    /// <summary>
    /// The video's name as it can be used in a file or feature class name: without its extension,
    /// every character that is not a letter, digit or underscore turned into an underscore.
    /// Throws when there is no video.
    /// </summary>
    internal static string SanitizeVideoName(Video video)
    {
      if (video == null)
        throw new ArgumentNullException(nameof(video));

      string name = Path.GetFileNameWithoutExtension(video.Name ?? string.Empty);
      var builder = new StringBuilder(name.Length);
      foreach (char c in name)
        builder.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
      return builder.ToString();
    }

    /// <summary>
    /// A WGS84 location (X longitude, Y latitude) in the map's location display format; null where the map names
    /// none.
    /// </summary>
    internal static Task<string> FormatLocation(WKSPoint point, Map map) =>
      QueuedTask.Run(() => map?.GetLocationUnitFormat()?.FormatLocation(point.X, point.Y, SpatialReferences.WGS84));

    /// <summary>
    /// A WGS84 location (X longitude, Y latitude) in the named notation (DD, DDM, DMS, MGRS, UTM, USNG, GARS,
    /// GeoRef); null for another name.
    /// </summary>
    internal static Task<string> FormatLocation(WKSPoint point, string format)
    {
      if (!Enum.TryParse(format?.Trim(), true, out GeoCoordinateType type) || !Enum.IsDefined(type))
        return Task.FromResult<string>(null);
      return QueuedTask.Run(() => MapPointBuilderEx.CreateMapPoint(point.X, point.Y, SpatialReferences.WGS84).ToGeoCoordinateString(new ToGeoCoordinateParameter(type)));
    }
  }
}
