namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer or surface that the interactive analysis slice, cut fill and steepest path tools list.
  /// </summary>
  internal class SliceLayerInfo
  {
    /// <summary>The id of the layer or surface.</summary>
    public string ID { get; set; }
  }
}
