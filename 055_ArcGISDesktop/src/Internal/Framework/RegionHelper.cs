using System.Globalization;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The region of the user's culture (whether it measures in metric units, for the page sizes offered first).</summary>
  public static class RegionHelper
  {
    /// <summary>The region of the current culture; the system's region where the culture names none (a neutral or invariant one).</summary>
    public static RegionInfo CurrentRegionFromCulture
    {
      get
      {
        var culture = CultureInfo.CurrentCulture;
        if (culture.IsNeutralCulture || string.IsNullOrEmpty(culture.Name))
          return RegionInfo.CurrentRegion;
        try
        {
          return new RegionInfo(culture.Name);
        }
        catch (System.ArgumentException)
        {
          return RegionInfo.CurrentRegion;
        }
      }
    }
  }
}
