namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// LayerFeatureOutline Return Type
  /// </summary>
  public enum LayerFeatureOutlineReturnType
  {
    /// <summary>
    /// Polygons will be unioned together - Good for Extent calcs
    /// </summary>
    Union = 0,
    /// <summary>
    /// Polygons will remain Multipart
    /// </summary>
    Multipart = 1,
  }
}
