/*
 * Reviewer rule categories, running from Attributes (0) to Event (7).
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.Ribbon
{
  internal enum ReviewerRuleCategory
  {
    Attributes,
    FeatureIntegrity,
    SpatialRelationships,
    Metadata,
    Polygon,
    Polyline,
    ZValue,
    Event
  }
}
