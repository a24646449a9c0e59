namespace ArcGIS.Desktop.Internal.Editing.MapTool
{
  /// <summary>
  /// The editing map tool that other parts' sketch tools derive from (3D analyst's interactive contour tool);
  /// its sketch members are those of the mapping map tool.
  /// </summary>
  public abstract class MapTool : ArcGIS.Desktop.Mapping.MapTool
  {
  }
}
