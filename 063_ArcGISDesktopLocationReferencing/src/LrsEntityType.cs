/*
 * Kinds of LRS entity; none sits mid-list at 5, so 0 means network, not none.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  public enum LrsEntityType
  {
    network,
    eventTable,
    intersection,
    calibrationPoint,
    centerline,
    none,
    centerlineSequence,
    redline,
    siteAddress,
    addressRange
  }
}
