using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The settings that the start reads from the registry, once, when it is made: the
  /// administrator's under HKEY_LOCAL_MACHINE and the user's under HKEY_CURRENT_USER, both at
  /// Software\ESRI\&lt;product&gt;\Settings.
  /// </summary>
  internal class RegistrySettings
  {
    internal RegistrySettings()
    {
      string path = SettingsPath;
      using (RegistryKey admin = Registry.LocalMachine.OpenSubKey(path))
      using (RegistryKey user = Registry.CurrentUser.OpenSubKey(path))
      {
        AdminAddInSecurityLevel = ReadInt(admin, "AddInSecurityLevel", 0);
        AdminLockAddIns = ReadInt(admin, "LockAddInSecurity", 0) != 0;
        UserAddInSecurityLevel = ReadInt(user, "AddInSecurityLevel", 0);
        ConfigurationName = ReadString(admin, "ConfigurationName", out _);
        ConfigurationFolder = ReadString(admin, "ConfigurationFolder", out _);
        UsePublicConfigurationFolders = ReadInt(admin, "UsePublicConfigurationFolders", 1) != 0;
        UpdatesAtStartup = ReadInt(admin, "CheckForAddInUpdatesAtStartup", 1) != 0;
        BlockCusotmizeDialog = ReadInt(admin, "BlockCustomizeDialog", 0) != 0;
        BlockPerfMeter = ReadInt(admin, "BlockPerfMeter", 0) != 0;
        SkipLanguagePackVerification = ReadInt(admin, "SkipLanguagePackVerification", 0) != 0
          || ReadInt(user, "SkipLanguagePackVerification", 0) != 0;
      }
      // The administrator's add-in folders also hold configurations (ConfigurationLocator).
      using (RegistryKey folders = Registry.LocalMachine.OpenSubKey(path + @"\Add-In Folders"))
        ConfigurationFolders = folders?.GetValueNames();
    }

    internal static string SettingsPath => $@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Settings";

    internal int AdminAddInSecurityLevel { get; }
    internal bool AdminLockAddIns { get; }
    internal int UserAddInSecurityLevel { get; }
    internal string ConfigurationName { get; }
    internal string ConfigurationFolder { get; }
    internal string[] ConfigurationFolders { get; }
    internal bool UsePublicConfigurationFolders { get; }
    internal bool UpdatesAtStartup { get; }
    internal bool BlockCusotmizeDialog { get; }
    internal bool BlockPerfMeter { get; }
    internal bool SkipLanguagePackVerification { get; }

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
