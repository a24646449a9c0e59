using System.Configuration;

namespace ArcGIS.Desktop.Framework.Properties
{
  /// <summary>The framework's user settings (the user's settings file of the application).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>Shows each command's shortcut beside it on menus.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowShortcutsOnMenus
    {
      get => (bool)this[nameof(ShowShortcutsOnMenus)];
      set => this[nameof(ShowShortcutsOnMenus)] = value;
    }

    /// <summary>Looks for a newer version of the application when it starts.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CheckForUpdatesAtStartup
    {
      get => (bool)this[nameof(CheckForUpdatesAtStartup)];
      set => this[nameof(CheckForUpdatesAtStartup)] = value;
    }

    /// <summary>The main window's last placement, as the window placement settings write it.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string MainWindowPlacement
    {
      get => (string)this[nameof(MainWindowPlacement)];
      set => this[nameof(MainWindowPlacement)] = value;
    }
  }
}
