namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a 3D tiles source (a 3D tiles service or a .3tz or tileset .json file).</summary>
  public sealed class Tiles3DLayer : Layer
  {
    internal Tiles3DLayer() { }
  }
}
