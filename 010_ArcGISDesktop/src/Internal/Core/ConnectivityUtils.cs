using ArcGIS.Desktop.Core;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Starts the connectivity checks with the administrator's choice about traffic to services
  /// outside the program's own stack.
  /// </summary>
  internal static class ConnectivityUtils
  {
    internal static void Initialize()
    {
      using (RegistryKey settings = Registry.LocalMachine.OpenSubKey(RegistrySettings.SettingsPath))
      {
        string value = RegistrySettings.ReadString(settings, "DisableExternalTraffic", out bool found);
        ArcGIS.Core.SystemCore.Connectivity.Initialize(found && value != "0" && !string.Equals(value, "false", System.StringComparison.OrdinalIgnoreCase));
      }
    }
  }
}
