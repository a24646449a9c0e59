/*
 * Relationship cardinality values numbered from 1, so the default value 0 matches no member.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal enum RelationshipCardinality
  {
    relCardinalityOneToOne = 1,
    relCardinalityOneToMany = 2,
    relCardinalityManyToMany = 3,
  }
}
