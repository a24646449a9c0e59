using System;
using System.Globalization;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The framework's settings in the registry, at Software\ESRI\&lt;product&gt;\Settings: where the
  /// administrator's settings file is (HKEY_LOCAL_MACHINE) and the user's UI settings
  /// (HKEY_CURRENT_USER: read when made, again on ReadUserSettings(true), and written back).
  /// The start's own settings (security levels, configuration) are ArcGIS.Desktop.Core's.
  /// </summary>
  internal partial class RegistrySettings
  {
    private bool _userSettingsRead;

    internal RegistrySettings()
    {
      using (RegistryKey admin = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SettingsPath))
      {
        string adminSettings = ReadString(admin, "AdminSettingsPath", out bool found);
        AdminSettingsPath = found && !string.IsNullOrEmpty(adminSettings) ? adminSettings
          : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ESRI",
              ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "AdminSettings.xml");
      }
      ReadUserSettings(false);
      // The scale the session runs with is the one stored when it started; the screen tips are drawn at it.
      CurrentScaleFactor = ScaleFactor;
      Controls.ProScreenTip.ScaleFactor = CurrentScaleFactor;
    }

    internal static string SettingsPath => $@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Settings";

    /// <summary>The administrator's settings file (AdministratorSettings reads it).</summary>
    internal string AdminSettingsPath { get; }

    /// <summary>True once the user's settings file has been moved to the roaming profile.</summary>
    internal bool IsUserConfigMovedToRoaming { get; private set; }

    /// <summary>The UI scale the user chose (1 when none); it applies from the next start.</summary>
    internal double ScaleFactor { get; private set; } = 1.0;

    /// <summary>The UI scale this session runs with.</summary>
    internal double CurrentScaleFactor { get; }

    /// <summary>True when the user chose another scale than the session's: it needs a restart.</summary>
    internal bool HasScaleChanged => Math.Abs(ScaleFactor - CurrentScaleFactor) > 0.0001;

    /// <summary>True when context menus stay open after a command runs.</summary>
    internal bool StickyMenus { get; private set; }

    /// <summary>Reads the user's settings; again only when forced.</summary>
    internal void ReadUserSettings(bool force)
    {
      if (_userSettingsRead && !force)
        return;
      _userSettingsRead = true;
      using (RegistryKey user = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SettingsPath))
      {
        IsUserConfigMovedToRoaming = ReadInt(user, "UserConfigMovedToRoaming", 0) != 0;
        StickyMenus = ReadInt(user, "StickyMenus", 0) != 0;
        string scale = ReadString(user, "ScaleFactor", out bool found);
        ScaleFactor = found && double.TryParse(scale, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) && value > 0 ? value : 1.0;
      }
    }

    internal void WriteUserConfigMovedToRoaming(int moved)
    {
      WriteUser("UserConfigMovedToRoaming", moved);
      IsUserConfigMovedToRoaming = moved != 0;
    }

    internal void WriteStickyMenus(bool sticky)
    {
      WriteUser("StickyMenus", sticky ? 1 : 0);
      StickyMenus = sticky;
    }

    internal void WriteScaleFactor(double scale)
    {
      WriteUser("ScaleFactor", scale.ToString(CultureInfo.InvariantCulture));
      ScaleFactor = scale;
    }

    private static void WriteUser(string name, object value)
    {
      using (RegistryKey user = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(SettingsPath))
        user?.SetValue(name, value);
    }

    /// <summary>
    /// The value of the name as text; valueAvailable tells a missing value (or key) from an empty
    /// one.
    /// </summary>
    internal static string ReadString(RegistryKey key, string name, out bool valueAvailable)
    {
      object value = key?.GetValue(name);
      valueAvailable = value != null;
      if (value is string[] lines)
        return string.Join(";", lines);
      return value?.ToString();
    }

    private static int ReadInt(RegistryKey key, string name, int defaultValue)
    {
      string text = ReadString(key, name, out bool found);
      return found && int.TryParse(text, out int value) ? value : defaultValue;
    }
  }
}
