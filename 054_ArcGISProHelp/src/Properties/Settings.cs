/*
 * Keeps the help viewer's user-scoped settings in an ApplicationSettingsBase store that is shared
 * through one synchronized Default instance. Each property reads and writes the store's entry
 * under its own name, so renaming a property changes the key it is saved under.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace ArcGIS.Pro.Help.Properties
{
  /// <summary>The help viewer's user settings: the order of the root folders and the version notice's choices.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting]
    public StringCollection RootFolderOrderCol
    {
      get => (StringCollection)this[nameof(RootFolderOrderCol)];
      set => this[nameof(RootFolderOrderCol)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool Snooze
    {
      get => (bool)this[nameof(Snooze)];
      set => this[nameof(Snooze)] = value;
    }

    /// <summary>
    /// The date is kept as plain text, empty by default, and is not parsed or checked here.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string SnoozeDate
    {
      get => (string)this[nameof(SnoozeDate)];
      set => this[nameof(SnoozeDate)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowVersionWarning
    {
      get => (bool)this[nameof(ShowVersionWarning)];
      set => this[nameof(ShowVersionWarning)] = value;
    }
  }
}
