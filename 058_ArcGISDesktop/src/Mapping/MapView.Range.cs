namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The range the view limits its layers to; null for none.</summary>
    public RangeExtent Range { get; set; }
  }
}
