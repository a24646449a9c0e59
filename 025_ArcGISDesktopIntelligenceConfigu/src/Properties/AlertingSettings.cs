/*
 * Exposes four user-scoped preferences through one shared, synchronized settings instance. Each
 * property reads and writes the base class's indexer under its own name, and the attribute's
 * default string applies until a value has been saved.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Properties
{
  /// <summary>
  /// The user settings store of the configuration's preferences (the user's settings file), with
  /// their defaults.
  /// </summary>
  [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
  internal sealed class AlertingSettings : global::System.Configuration.ApplicationSettingsBase
  {
    /// <summary>
    /// Synchronized wraps the new instance so that reads and writes from several threads are
    /// serialized, and Default hands out this one wrapper.
    /// </summary>
    private static AlertingSettings defaultInstance = ((AlertingSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AlertingSettings())));

    public static AlertingSettings Default => defaultInstance;

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("True")]
    public bool ToastNotificationsEnabled
    {
      // The indexer returns object, so the cast relies on the setting being a bool; with nothing
      // saved it yields the default "True" converted to true.
      get => (bool)this["ToastNotificationsEnabled"];
      // Assigning changes only the in-memory value; the user's settings file changes when Save is
      // called on the instance.
      set => this["ToastNotificationsEnabled"] = value;
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("False")]
    public bool ShowFieldAlias
    {
      get => (bool)this["ShowFieldAlias"];
      set => this["ShowFieldAlias"] = value;
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("0")]
    public int ListViewViewOption
    {
      get => (int)this["ListViewViewOption"];
      set => this["ListViewViewOption"] = value;
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("0")]
    public int ProjectCategorySort
    {
      get => (int)this["ProjectCategorySort"];
      set => this["ProjectCategorySort"] = value;
    }
  }
}
