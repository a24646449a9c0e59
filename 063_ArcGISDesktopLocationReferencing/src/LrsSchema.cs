/*
 * Holds constant names for the metadata, event behavior, edit log, lock and lock notification
 * tables, the names of three custom domains, and the latest metadata version as a string, so
 * callers share one spelling of each.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  static class LrsSchema
  {
    public const string LrsMetadataTableName = "Lrs_Metadata";

    public const string EventBehaviorTableName = "Lrs_Event_Behavior";

    public const string LrsEditLogTableName = "Lrs_Edit_Log";

    public const string LrsLockTableName = "Lrs_Locks";

    public const string LrsLockNotificationTableName = "Lrs_Lock_Notifications";

    // custom domains
    public const string ActivityTypeDomainName = "dActivityType";

    public const string NetworksDomainName = "dLRSNetworks";

    public const string ReferentMethodDomainName = "dReferentMethod";

    // This is the latest version of the metadata
    public const string LatestVersion = "10";
  }
}
