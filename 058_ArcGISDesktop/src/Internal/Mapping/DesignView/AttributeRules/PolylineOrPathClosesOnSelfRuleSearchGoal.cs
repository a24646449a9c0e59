/*
 * Search goal for the closes-on-self rule: none, closed, or unclosed.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal enum PolylineOrPathClosesOnSelfRuleSearchGoal
  {
    None,
    Closed,
    Unclosed
  }
}
