/*
 * Uses the same names as PointGraphicType, but Indeterminate and LocatedAtOrigin have swapped
 * values, so convert between them by name.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  public enum NetworkLocationExploreStatus
  {
    Located = 0,
    LocatedOnNotClosest = 1,
    LocatedAtOrigin = 2,
    NotLocated = 3,
    Indeterminate = 4
  }
}
