namespace ArcGIS.Desktop.Mapping
{
  public partial class RangeExtent
  {
    /// <summary>The range's lower bound; null when the range is open below.</summary>
    public double? Min { get; set; }

    /// <summary>The range's upper bound; null when the range is open above.</summary>
    public double? Max { get; set; }
  }
}
