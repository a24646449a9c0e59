using System;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>
    /// Whether portal projects are offered: on unless the administrator's or the user's
    /// settings key sets EnableProProjects to 0.
    /// </summary>
    public static bool EnableProProjects() => ReadSettingsSwitch("EnableProProjects", true);

    /// <summary>
    /// Whether the repair dialogs of a project's missing default items are never shown: off
    /// unless the settings key sets AlwaysHideProjectDefaultItemRepairDialogs to a non-zero value.
    /// </summary>
    public static bool AlwaysHideProjectDefaultItemRepairDialogs() => ReadSettingsSwitch("AlwaysHideProjectDefaultItemRepairDialogs", false);

    /// <summary>Whether the portal project conflict dialog shows even when there is no conflict (off unless set).</summary>
    public static bool ShouldAlwaysShowConflictDialog() => ReadSettingsSwitch("AlwaysShowPortalProjectConflictDialog", false);

    /// <summary>Whether the portal project configuration wizard is turned off (off unless set).</summary>
    public static bool PortalProjectDisableWizard() => ReadSettingsSwitch("PortalProjectDisableWizard", false);

    /// <summary>Whether the conflict dialog shows the conflicts' details (on unless set to 0).</summary>
    public static bool EnablePortalProjectConflictDetailDisplay() => ReadSettingsSwitch("EnablePortalProjectConflictDetailDisplay", true);

    /// <summary>Whether the conflict dialog offers keeping the local changes (on unless set to 0).</summary>
    public static bool EnablePortalProjectConflictKeepLocalChanges() => ReadSettingsSwitch("EnablePortalProjectConflictKeepLocalChanges", true);

    /// <summary>Whether the conflict dialog offers its conflicts as JSON for debugging (off unless set).</summary>
    public static bool EnableDebugConflictJson() => ReadSettingsSwitch("EnableDebugConflictJson", false);

    /// <summary>Whether the active portal supports portal projects.</summary>
    public static bool PortalSupportsPortalProjects()
    {
      var service = ServiceManager.Find<IPortalManagerService>();
      return PortalSupportsPortalProjects(ReadPortalVersion(service, service?.GetActivePortal()));
    }

    /// <summary>
    /// Whether the portal that holds a portal project's item supports portal projects;
    /// isAv2Enabled tells whether portal projects are enabled here (the check applies only then).
    /// </summary>
    public static bool PortalSupportsPortalProjects(string portalItemUrl, out bool isAv2Enabled)
    {
      isAv2Enabled = EnableProProjects();
      TrySplitPortalItemUrl(portalItemUrl, out string portal, out _);
      return PortalSupportsPortalProjects(ReadPortalVersion(ServiceManager.Find<IPortalManagerService>(), portal));
    }

    /// <summary>
    /// A portal supports portal projects when it reports its version; "0.0" (or none) is what
    /// a portal that could not be reached reports.
    /// </summary>
    public static bool PortalSupportsPortalProjects(Version portalVersion) =>
      portalVersion != null && portalVersion > new Version(0, 0);

    private static Version ReadPortalVersion(IPortalManagerService service, string portalUrl)
    {
      if (service == null || string.IsNullOrEmpty(portalUrl))
        return null;
      try
      {
        return Version.TryParse(service.GetPortalVersion(portalUrl), out Version version) ? version : null;
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>A 0/1 value of the administrator's settings key, else the user's, else the default.</summary>
    private static bool ReadSettingsSwitch(string name, bool defaultValue)
    {
      try
      {
        foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
        {
          using (RegistryKey key = root.OpenSubKey(RegistrySettings.SettingsPath))
          {
            string text = RegistrySettings.ReadString(key, name, out bool found);
            if (found && int.TryParse(text, out int value))
              return value != 0;
          }
        }
      }
      catch (Exception)
      {
      }
      return defaultValue;
    }
  }
}
