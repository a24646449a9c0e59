namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Whether the map is a 2D map, that is not a scene.</summary>
    public bool Is2D() => !IsScene;
  }
}
