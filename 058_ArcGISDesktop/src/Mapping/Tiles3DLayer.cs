using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a 3D tiles source (a 3D tiles service or a .3tz or tileset .json file).</summary>
  public sealed class Tiles3DLayer : Layer
  {
    internal Tiles3DLayer() { }

    /// <summary>What the tiles hold (integrated mesh, textured or untextured 3D objects...), as the layer's definition says.</summary>
    public Tiles3DLayerType Tiles3DLayerType => ((CIMTiles3DLayer)GetDefinition()).Tiles3DLayerType;
  }
}
