/*
 * Same ten members and values 0 to 9 as the CIM esriSpatialRelEnum.
 */
namespace ArcGIS.Core.Data {
  public enum SpatialRelationship {
    Undefined,
    Intersects,
    EnvelopeIntersects,
    IndexIntersects,
    Touches,
    Overlaps,
    Crosses,
    Within,
    Contains,
    Relation,
  }
}
