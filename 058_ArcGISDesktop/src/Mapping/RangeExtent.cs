namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The range a view shows, by which a search of a layer or table can be limited.</summary>
  public partial class RangeExtent
  {
  }
}
