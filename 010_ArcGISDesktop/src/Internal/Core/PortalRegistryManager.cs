using System;
using ArcGIS.Desktop.Core;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The user's sign-in settings in the registry: one key, and under it one key a portal host
  /// (read by the sign-in, licensing and proxy code). At start it brings in the portals that the
  /// installer and the administrator listed.
  /// </summary>
  internal class PortalRegistryManager
  {
    internal const string _SignIn_SettingsRegPath = @"Software\ESRI\ArcGIS Online For Pro\Sign In\";
    internal const string _License_Portal_Registry = "LicensePortalURL";
    internal const string _PortalPKICertSerialNumber = "PKICertSerialNumber";
    private const string _PortalURL = "PortalURL";

    private readonly RegistrySettings _registrySettings;

    internal PortalRegistryManager(RegistrySettings registrySettings)
    {
      _registrySettings = registrySettings;
    }

    /// <summary>
    /// The installer's portal list (PORTAL_LIST, separated by ';') becomes the user's portals.
    /// </summary>
    internal void ProcessInstallParams()
    {
      using (RegistryKey settings = Registry.LocalMachine.OpenSubKey(RegistrySettings.SettingsPath))
      {
        string list = RegistrySettings.ReadString(settings, "PORTAL_LIST", out bool found);
        if (!found)
          return;
        foreach (string url in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
          AddUserPortal(url.Trim());
      }
    }

    /// <summary>
    /// The portals that the administrator lists (value names of Settings\Portals) become the
    /// user's portals.
    /// </summary>
    internal void CheckPortalsAdminSetting()
    {
      using (RegistryKey portals = Registry.LocalMachine.OpenSubKey(RegistrySettings.SettingsPath + @"\Portals"))
      {
        if (portals == null)
          return;
        foreach (string url in portals.GetValueNames())
          AddUserPortal(url);
      }
    }

    /// <summary>
    /// Brings the portals that the installer and the administrator listed into the user's portals.
    /// </summary>
    internal void MergeRegistryPortalList()
    {
      ProcessInstallParams();
      CheckPortalsAdminSetting();
    }

    /// <summary>
    /// Makes the portal's key under the user's sign-in settings, unless it is there.
    /// </summary>
    private static void AddUserPortal(string url)
    {
      if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
        return;
      using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_SignIn_SettingsRegPath + uri.Host))
      {
        if (key.GetValue(_PortalURL) == null)
          key.SetValue(_PortalURL, uri.ToString());
      }
    }
  }
}
