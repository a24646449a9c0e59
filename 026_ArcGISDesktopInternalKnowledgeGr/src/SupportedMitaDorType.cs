using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Captions come from resource tokens through the converter, so each member needs a
  /// LocalizedCaption token.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum SupportedMitaDorType
  {
    [LocalizedCaption(Token = "Nonspatial")]
    None,
    /// <summary>The data model tree's name for None (a property without a geometry type).</summary>
    Null = None,
    [LocalizedCaption(Token = "Ltp_GeometryTypePoint")]
    Point,
    [LocalizedCaption(Token = "Ltp_GeometryTypeMultiPoint")]
    Multipoint,
    [LocalizedCaption(Token = "Ltp_GeometryTypePolyline")]
    Polyline,
    [LocalizedCaption(Token = "Ltp_GeometryTypePolygon")]
    Polygon,
  }
}
