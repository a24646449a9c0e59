using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A range of values of the map's range slider: its minimum and maximum.</summary>
  public sealed class Range
  {
    public double Min { get; set; }

    public double Max { get; set; }

    /// <summary>The range of the CIM range; null for none.</summary>
    internal static Range FromCIMRange(CIMRange range) => range == null ? null : new Range { Min = range.Min, Max = range.Max };
  }
}
