namespace ArcGIS.Core.CIM
{
  public partial class CIMRangeDimensionValue
  {
    /// <summary>
    /// Whether the value spans a range (its minimum and maximum differ) rather than one dimension value;
    /// the dimensional profile keeps only such extra dimensions when it shows a picked slice.
    /// </summary>
    public bool IsRange => RangeDimensionValue != null && RangeDimensionValue.Min != RangeDimensionValue.Max;
  }
}
