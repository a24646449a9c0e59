/*
 * Lists the outcomes of opening a portal project: no action, open, or one of several reasons it
 * cannot open, such as version or local-cache mismatches or an exception.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  internal enum OpenPortalProjectAction
  {
    NoAction,
    Open,
    CanNotOpenWithBothOldVersion,
    CanNotOpenWithBothNewVersion,
    CanNotOpenWithNewerLocalCache,
    CanNotOpenWithOlderLocalCache,
    CanNotOpenWithOlderPortalVersion,
    CanNotOpenWithNewerPortalVersion,
    CanNotOpenBecauseOfException,
  }
}
