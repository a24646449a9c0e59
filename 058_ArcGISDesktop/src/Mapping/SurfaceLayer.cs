namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws a surface (a TIN, a terrain or a LAS dataset) with TIN renderers.
  /// </summary>
  public abstract partial class SurfaceLayer : Layer
  {
    internal SurfaceLayer() { }
  }

  /// <summary>A layer that draws a TIN dataset.</summary>
  public class TinLayer : SurfaceLayer
  {
    internal TinLayer() { }
  }

  /// <summary>A layer that draws a terrain dataset.</summary>
  public class TerrainLayer : SurfaceLayer
  {
    internal TerrainLayer() { }
  }
}
