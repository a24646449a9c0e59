/*
 * Reads installation settings from the registry and picks the root folder for user customizations.
 * GetIntelNameValueFromRegistry is the shared lookup, checked machine-wide and then per user, and
 * the install-dir and install-context getters both go through it. GetIntelCustomUserRootFolder
 * prefers an "ArcGIS Pro Intelligence" folder under the user's documents, falls back to the
 * install folder when the install context is "1", and otherwise returns an empty string, which the
 * project templates path then builds on.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using Microsoft.Win32;
using System;
using System.IO;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
  internal sealed class ICAPHelper
    {

        #region INSTALL DIR

        private static string GetIntelInstallDir()
        {
            return GetIntelNameValueFromRegistry("InstallDir");
        }


        /// <summary>
        /// Helper method to retrieve a setting name from the registry
        /// </summary>
        /// <param name="name"></param>
        /// <returns>empty string if problem</returns>
        internal static string GetIntelNameValueFromRegistry(string name)
        {
            // A missing key or value yields an empty string rather than null, and a blank
            // machine-wide value triggers the per-user lookup.
            var icapInstallFolderPath = Registry.GetValue(Registry.LocalMachine?.ToString() + @"\SOFTWARE\ESRI\ElraVoIntelligence", name, null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(icapInstallFolderPath))
                icapInstallFolderPath = Registry.GetValue(Registry.CurrentUser?.ToString() + @"\SOFTWARE\ESRI\ElraVoIntelligence", name, null)?.ToString() ?? "";
            // Every lookup is logged silently at debug level, including ones that found nothing.
            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, "Intel registry Name " + name + " value = " + icapInstallFolderPath, silent: true, caller: "GetIntelNameValueFromRegistry");
            return icapInstallFolderPath;
        }

        internal static string GetIntelInstalContext()
        {
            return GetIntelNameValueFromRegistry("INSTALLCONTEXT") ?? "2";
        }

        internal static string GetIntelCustomUserRootFolder()
        {
            var myDocpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var customFolderName = @"ArcGIS Pro Intelligence";
            var targetPath = Path.Combine(myDocpath, customFolderName);
            // Each candidate folder is returned only if it exists on disk.
            if (!string.IsNullOrWhiteSpace(targetPath))
            {
                if (Directory.Exists(targetPath))
                    return targetPath;
            }
            // The install folder is a fallback only when the context value is exactly "1"; any
            // other value, including an empty one, skips it.
            if (GetIntelInstalContext().Equals(@"1"))
            {
                var installPath = GetIntelInstallDir();
                if (!string.IsNullOrWhiteSpace(installPath))
                {
                    if (Directory.Exists(installPath))
                        return installPath;
                }
            }

            return "";
        }


        internal static string GetIntelCustomUserProjectTemplatesFolder()
        {
            // When the root folder is empty, Path.Combine yields the relative "projecttemplates"
            // alone.
            return Path.Combine(GetIntelCustomUserRootFolder(), "projecttemplates");
        }
        #endregion


    }
}
