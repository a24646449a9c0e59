/*
 * Function categories running from All (0) to FeatureSetByRelationshipClass (15), including
 * feature set, geometry, attachment, portal and track kinds.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  public enum FunctionType
  {
    All,
    Numeric,
    Text,
    Date,
    Snippet,
    Function,
    CustomFunction,
    FeatureSetByID,
    FeatureSetByName,
    FeatureSetFunction,
    Geometry,
    Attachments,
    Portal,
    Track,
    FeatureSetByRelationshipName,
    FeatureSetByRelationshipClass,
  }
}
