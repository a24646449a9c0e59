namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  /// <summary>
  /// Node details for the Image Support Data Node Value Details window.
  /// </summary>
  internal class NodeDetails
  {
    /// <summary>
    /// Holds the name and description of a node for the details window.
    /// </summary>
    public string Description { get; set; }
    public string Name { get; set; }
  }
}
