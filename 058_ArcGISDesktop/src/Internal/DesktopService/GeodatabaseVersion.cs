/*
 * Lists geodatabase release versions as named members; with no explicit values, each member's
 * underlying integer follows declaration order, starting at zero.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
  internal enum GeodatabaseVersion
  {
    quaraRelVersion10,
    quaraRelVersion101,
    quaraRelVersion102,
    quaraRelVersion1021,
    quaraRelVersion121,
    quaraRelVersion123,
    quaraRelVersion124,
    quaraRelVersion125,
    quaraRelVersion126,
    quaraRelVersion127,
    quaraRelVersion128,
    quaraRelVersion129,
    quaraRelVersion130,
    quaraRelVersion131,
  }
}
