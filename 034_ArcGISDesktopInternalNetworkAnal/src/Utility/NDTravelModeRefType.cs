/*
 * How a travel mode is referenced, from standard to indeterminate; None is 0.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum NDTravelModeRefType
  {
    None = 0,
    Standard = 1,
    Override = 2,
    Implicit = 3,
    Custom = 4,
    Indeterminate = 5
  }
}
