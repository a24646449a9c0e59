using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings that deal with the versioning
  /// </summary>
  public class VersioningSettings
  {
    /// <summary>
    /// Administrator setting to determine the default versioning type selected in the versioned geodatabase wizards.
    /// </summary>
    public static AdministratorSetting<string> ConnectionDefaultVersioningType
    {
      get
      {
        // The default for the versioned geodatabase wizards is held as a string, and the accessor
        // passes the raw text through.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Versioning/ConnectionDefaultVersioningType");
      }
    }

    /// <summary>
    /// Administrator setting to show/hide the create batch reconcile dialog
    /// </summary>
    public static AdministratorSetting<bool> ShowReconcileDialog
    {
      get
      {
        // ShowReconcileDialog and ShowConflictDialog are independent bool keys.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Versioning/ShowReconcileDialog");
      }
    }

    /// <summary>
    /// Administrator setting to show/hide the conflict dialog
    /// </summary>
    public static AdministratorSetting<bool> ShowConflictDialog
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Versioning/ShowConflictDialog");
      }
    }

    /// <summary>
    /// Administrator setting to determine default for how conflicts are determined when creating a batch reconcile dialog
    /// </summary>
    public static AdministratorSetting<string> ReconcileDefineConflicts
    {
      get
      {
        // ReconcileDefineConflicts and ReconcileResolveConflicts are separate string keys. One
        // sets how conflicts are defined, the other how they are resolved.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Versioning/ReconcileDefineConflicts");
      }
    }
    /// <summary>
    /// Administrator setting to determine default for how conflicts are resolved when creating a batch reconcile dialog
    /// </summary>
    public static AdministratorSetting<string> ReconcileResolveConflicts
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Versioning/ReconcileResolveConflicts");
      }
    }
  }
}
