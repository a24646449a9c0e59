/*
 * Reads the experience-program and error-report settings from LocalMachine and CurrentUser under
 * SettingsPath, and writes them only to CurrentUser. A LocalMachine value takes precedence:
 * ReadFlag uses the user's value only when the machine has none.
 */
using Microsoft.Win32;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The user experience program's and the error reports' settings: the administrator's value
  /// (HKEY_LOCAL_MACHINE) locks the user's (HKEY_CURRENT_USER), as the error reporter reads the region.
  /// </summary>
  internal partial class RegistrySettings
  {
    internal string EueiRegionByAdmin => ReadValue(Microsoft.Win32.Registry.LocalMachine, "EueiRegion");

    internal string EueiRegionByCurrentUser => ReadValue(Microsoft.Win32.Registry.CurrentUser, "EueiRegion");

    /// <summary>
    /// Any LocalMachine value counts as a lock, even "0" or text that does not parse.
    /// </summary>
    internal bool IsEueiLocked => ReadValue(Microsoft.Win32.Registry.LocalMachine, "EueiEnabled") != null;

    internal bool IsErrorReportLocked => ReadValue(Microsoft.Win32.Registry.LocalMachine, "ErrorReportEnabled") != null;

    internal bool IsEueiEnabled
    {
      get => ReadFlag("EueiEnabled");
      // The setter writes only the user's value, so while the setting is locked the getter keeps
      // returning the administrator's.
      set => WriteUser("EueiEnabled", value ? 1 : 0);
    }

    internal bool IsErrorReportEnabled
    {
      get => ReadFlag("ErrorReportEnabled");
      set => WriteUser("ErrorReportEnabled", value ? 1 : 0);
    }

    internal void WriteEueiRegion(string region) => WriteUser("EueiRegion", region);

    private static bool ReadFlag(string name)
    {
      string value = ReadValue(Microsoft.Win32.Registry.LocalMachine, name) ?? ReadValue(Microsoft.Win32.Registry.CurrentUser, name);
      // For example, "2" reads true, while "0" or "yes" reads false. A value missing from both
      // hives also reads false.
      return int.TryParse(value, out int flag) && flag != 0;
    }

    private static string ReadValue(RegistryKey hive, string name)
    {
      using (RegistryKey key = hive.OpenSubKey(SettingsPath))
        return ReadString(key, name, out bool _)?.Trim();
    }
  }
}
