/*
 * Adds the geometry type of the layer's features to the assistant's layer information; the
 * four-argument constructor sets it after the three-argument one.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping;

public partial class AILayerInformation
{
  [Description("Geometry type of the layer's features (Point, Polyline or Polygon; NullGeometry for a layer of no such geometry).")]
  public string GeometryType { get; set; }

  public AILayerInformation(string name, string type, string uRI, string geometryType) : this(name, type, uRI)
  {
    GeometryType = geometryType;
  }
}
