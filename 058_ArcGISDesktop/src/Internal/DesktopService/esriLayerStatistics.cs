/*
 * Three statistics states with explicit values; None is 0 and therefore the default.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
  public enum esriLayerStatistics
  {
    None = 0,
    Static = 1,
    Dynamic = 2,
  }
}
