using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class Snapping
  {
    /// <summary>The snapping options the map stores (its tolerance and the tolerance's unit); on the worker thread.</summary>
    public static SnappingOptions GetOptions(Map map)
    {
      var properties = Editor.QueryMapSnappingPropertiesMCT(map);
      return new SnappingOptions { XYTolerance = properties?.XYTolerance ?? 0, XYToleranceUnit = properties?.XYToleranceUnit ?? default };
    }
  }

  /// <summary>A map's snapping options.</summary>
  public sealed class SnappingOptions
  {
    /// <summary>How near the pointer must come to snap, in <see cref="XYToleranceUnit"/>.</summary>
    public double XYTolerance { get; set; }

    public SnapXYToleranceUnit XYToleranceUnit { get; set; }
  }
}
