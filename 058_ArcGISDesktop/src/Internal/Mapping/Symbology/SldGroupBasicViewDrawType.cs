using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One of the draw types (none, join, merge) a symbol level drawing group of the basic view can
  /// take, for the geometry type of the layer's symbols.
  /// </summary>
  internal class SldGroupBasicViewDrawType
  {
    public SldGroupBasicViewDrawType(SldGroupDrawType drawType, mitaDorType groupGeometryType)
    {
      DrawType = drawType;
      GroupGeometryType = groupGeometryType;
    }

    public SldGroupDrawType DrawType { get; }

    public mitaDorType GroupGeometryType { get; }
  }
}
