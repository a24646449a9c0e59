using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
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

    /// <summary>A WGS84 location (X longitude, Y latitude) as the map shows locations: decimal degrees.</summary>
    internal static Task<string> FormatLocation(WKSPoint point, Map map) => FormatLocation(point, "DD");

    /// <summary>
    /// A WGS84 location (X longitude, Y latitude) in the named format: DD (decimal degrees), DDM
    /// (degrees and decimal minutes) or DMS (degrees, minutes and seconds); null for another name.
    /// </summary>
    internal static Task<string> FormatLocation(WKSPoint point, string format)
    {
      string text;
      switch ((format ?? string.Empty).Trim().ToUpperInvariant())
      {
        case "DD":
          text = string.Format(CultureInfo.InvariantCulture, "{0:0.000000}° {1} {2:0.000000}° {3}", Math.Abs(point.Y), point.Y < 0 ? 'S' : 'N', Math.Abs(point.X), point.X < 0 ? 'W' : 'E');
          break;
        case "DDM":
          text = $"{Degrees(point.Y, 'N', 'S', false)} {Degrees(point.X, 'E', 'W', false)}";
          break;
        case "DMS":
          text = $"{Degrees(point.Y, 'N', 'S', true)} {Degrees(point.X, 'E', 'W', true)}";
          break;
        default:
          text = null;
          break;
      }
      return Task.FromResult(text);
    }

    private static string Degrees(double value, char positive, char negative, bool withSeconds)
    {
      double abs = Math.Abs(value);
      int degrees = (int)abs;
      double minutes = (abs - degrees) * 60;
      char hemisphere = value < 0 ? negative : positive;
      if (!withSeconds)
        return string.Format(CultureInfo.InvariantCulture, "{0}° {1:0.0000}' {2}", degrees, minutes, hemisphere);
      int wholeMinutes = (int)minutes;
      double seconds = (minutes - wholeMinutes) * 60;
      return string.Format(CultureInfo.InvariantCulture, "{0}° {1}' {2:0.00}\" {3}", degrees, wholeMinutes, seconds, hemisphere);
    }
  }
}
