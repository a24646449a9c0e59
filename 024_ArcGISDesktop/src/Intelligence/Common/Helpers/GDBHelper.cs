/*
 * Finds install folders through the registry: a GP images folder under the ElraVo folder from
 * PythonHelper, and the Intel install folder with its "supportfiles" subfolder. The Intel paths it
 * finds are logged.
 */
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Models;
using Microsoft.Win32;
using System.IO;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
    internal class GDBHelper
    {
        internal static string GetElraVoGPImagesFolder()
        {
            // If the install folder is empty, Path.Combine gives the relative path
            // Resources\ArcToolBox\Images rather than failing.
            var prangda = Path.Combine(PythonHelper.GetElraVoInstallFolder(), "Resources","ArcToolBox","Images");
            return $"{prangda}";
        }

        internal static string GetIntelInstallFolder()
        {
            // HKEY_LOCAL_MACHINE is tried first, and HKEY_CURRENT_USER only when that value is
            // missing or blank; a miss in both becomes "".
            string intelInstallDir = Registry.GetValue($"{Registry.LocalMachine?.ToString()}\\SOFTWARE\\ESRI\\ElraVoIntelligence", "InstallDir", null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(intelInstallDir))
                intelInstallDir = Registry.GetValue($"{Registry.CurrentUser?.ToString()}\\SOFTWARE\\ESRI\\ElraVoIntelligence", "InstallDir", null)?.ToString() ?? "";

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information,
              $"Intel install folder location = {intelInstallDir}");
            return intelInstallDir;
        }

        internal static string GetIntelSupportFilesFolder()
        {
            string intelGPInstallDir = "";
            string intelInstallDir = GetIntelInstallFolder();
            // The subfolder path is built only when the install folder exists on disk, so a stale
            // registry entry also gives "".
            if (!string.IsNullOrWhiteSpace(intelInstallDir) && System.IO.Directory.Exists(intelInstallDir))
                intelGPInstallDir = Path.Combine(intelInstallDir, "supportfiles");

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information,
               $"Intel support files folder location = {intelGPInstallDir}");
            return intelGPInstallDir;
        }

    }
}
