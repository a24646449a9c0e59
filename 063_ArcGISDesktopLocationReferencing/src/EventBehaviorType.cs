/*
 * Kinds of event behavior; unknown is 0, so an unset value reads as unknown.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  enum EventBehaviorType
  {
    unknown,
    eventMeasureChanges,
    eventMeasureConstant,
    eventRetires,
    eventIsReassigned,
    honorReferentLocation,
    honorRouteMeasure,
    eventCovers
  }
}
