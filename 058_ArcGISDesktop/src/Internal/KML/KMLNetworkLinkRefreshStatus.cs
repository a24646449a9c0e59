/*
 * Refresh states numbered 0 to 3; Unattempted is 0 and therefore the default.
 */
namespace ArcGIS.Desktop.Internal.KML
{
  internal enum KMLNetworkLinkRefreshStatus
  {
    Unattempted,
    Refreshing,
    Refreshed,
    Error,
  }
}
