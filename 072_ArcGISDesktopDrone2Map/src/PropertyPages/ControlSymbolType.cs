/*
 * Symbol kinds GCP, CheckPoint and ImageLink, valued 0 to 2.
 */
namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
  internal enum ControlSymbolType
  { 
    GCP,
    CheckPoint,
    ImageLink
  }
}
