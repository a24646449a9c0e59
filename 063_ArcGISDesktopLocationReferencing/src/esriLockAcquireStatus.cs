/*
 * Results of acquiring locks; esriSuccess is 0, and the other members name reconcile, conflict,
 * partial-lock or edit-session outcomes.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  internal enum esriLockAcquireStatus
  {
    esriSuccess,
    esriReconcileRequired,
    esriWrongReconcileVersion,
    esriConflictsDuringReconcile,
    esriCouldNotAcquireAllLocks,
    esriActiveEditSessionOnVersion
  }

}
