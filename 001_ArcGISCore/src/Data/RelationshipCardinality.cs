/*
 * Values 1 to 3, each one above the same-named esriRelCardinality member.
 */
namespace ArcGIS.Core.Data {
  public enum RelationshipCardinality {
    OneToOne = 1,
    OneToMany,
    ManyToMany,
  }
}
