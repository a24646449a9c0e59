/*
 * Penalty factor levels from high to low, or custom; 0 is undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum PenaltyFactorType
  {
    Undefined = 0,
    High = 1,
    Medium = 2,
    Low = 3,
    Custom = 4
  }
}
