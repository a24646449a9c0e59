/*
 * Results of releasing locks; esriSuccess is 0, and the other members cover post requirements and
 * the reasons not all locks could be released.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  internal enum esriLockReleaseStatus
  {
    esriSuccess,
    esriPostRequired,
    esriWrongPostVersion,
    esriCouldNotReleaseAllLocks,
    esriCouldNotReleaseAllLocksPostRequired,
    esriCouldNotReleaseAllLocksOwnedByOtherUsers,
    esriCouldNotReleaseAllLocksActiveEditSession,
    esriCouldNotReleaseAllLocksNeedToRunAebGpToolOnDefault
  }

}
