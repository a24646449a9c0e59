namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// What a project item gives the project when it is added: the container type, path, name and
  /// the item's own data string.
  /// </summary>
  public class ProjectItemInfo
  {
    public string Name { get; set; }
    public string Path { get; set; }
    public string Type { get; set; }
    public string Data { get; set; }
  }
}
