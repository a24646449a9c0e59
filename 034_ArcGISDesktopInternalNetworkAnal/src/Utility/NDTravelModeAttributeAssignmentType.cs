/*
 * Roles an attribute can fill in a travel mode, such as impedance.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  public enum NDTravelModeAttributeAssignmentType
  {
    None = 0,
    Impedance = 1,
    TimeCost = 2,
    DistanceCost = 3,
    Restriction = 4,
    Hierarchy = 5
  }
}
