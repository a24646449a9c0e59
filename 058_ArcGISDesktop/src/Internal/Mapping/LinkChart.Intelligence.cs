namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class LinkChart
  {
    /// <summary>
    /// Set when the chart's graph changes after its GraphML was last written (nodes moved,
    /// layout changed), so that the next save writes the GraphML again and clears it. It lives
    /// with this object only; the engine does not hold it.
    /// </summary>
    public bool IsGraphMLDirty { get; set; }
  }
}
