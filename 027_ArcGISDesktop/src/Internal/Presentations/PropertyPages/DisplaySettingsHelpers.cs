using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
  /// <summary>
  /// The color profiles that the display settings service knows, read on the worker thread.
  /// </summary>
  internal static class DisplaySettingsHelpers
  {
    internal class AvailableColorProfiles
    {
      public List<ColorProfile> RGBColorProfiles { get; set; }

      public List<ColorProfile> CMYKColorProfiles { get; set; }
    }

    /// <summary>
    /// The installed RGB and CMYK profiles; null when there is no display settings service.
    /// </summary>
    internal static Task<AvailableColorProfiles> GetAvailableColorProfiles()
    {
      return QueuedTask.Run(() =>
      {
        var service = ServiceManager.Find<IDisplaySettingsService>();
        if (service == null)
          return null;

        service.GetAvailableColorProfiles(out string[] rgbNames, out string[] rgbPaths, out string[] cmykNames, out string[] cmykPaths);
        return new AvailableColorProfiles
        {
          RGBColorProfiles = ToColorProfiles(rgbNames, rgbPaths),
          CMYKColorProfiles = ToColorProfiles(cmykNames, cmykPaths)
        };
      });
    }

    /// <summary>
    /// The profiles actually used for the stored RGB and CMYK profile names (Item1 and Item2); the names are
    /// given back as they are when there is no display settings service.
    /// </summary>
    internal static Task<Tuple<string, string>> GetRealColorProfiles(string rgbColorProfile, string cmykColorProfile)
    {
      return QueuedTask.Run(() =>
      {
        var service = ServiceManager.Find<IDisplaySettingsService>();
        if (service == null)
          return Tuple.Create(rgbColorProfile, cmykColorProfile);
        return Tuple.Create(service.GetRealColorProfile(rgbColorProfile), service.GetRealColorProfile(cmykColorProfile));
      });
    }

    // Names and paths pair by index.
    private static List<ColorProfile> ToColorProfiles(string[] names, string[] paths)
    {
      if (names == null)
        return new List<ColorProfile>();
      return names.Select((name, i) => new ColorProfile(name, paths != null && i < paths.Length ? paths[i] : string.Empty, true)).ToList();
    }
  }
}
