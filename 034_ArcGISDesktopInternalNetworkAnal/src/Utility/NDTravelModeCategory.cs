/*
 * Travel mode categories; Other is 0, the default.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum NDTravelModeCategory
  {
    Other = 0,
    Automobile = 1,
    Walk = 2,
    Truck = 3
  }
}
