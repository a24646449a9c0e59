/*
 * Values are fixed explicitly at 0, 1 and 2.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum TravelModeUsageType
  {
    Custom = 0,
    DENDSMode = 1,
    DENDSInternalDefaults = 2
  }
}
