/*
 * Reads the ElraVo and ArcGISAllSource install folders from the InstallDir value under
 * SOFTWARE\ESRI. Nothing is cached, so each call reads the registry again.
 */
using Microsoft.Win32;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
    internal class PythonHelper
    {
        // Get ArcGIS Pro install folder from Registry.
        internal static string GetElraVoInstallFolder()
        {
            // Registry.GetValue takes a full key name such as
            // HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\ElraVo; a missing key or value gives null, which
            // becomes "".
            string intelPythonInstallDir = Registry.GetValue($"{Registry.LocalMachine?.ToString()}\\SOFTWARE\\ESRI\\ElraVo", "InstallDir", null)?.ToString() ?? "";
            // A blank or whitespace value counts as absent and falls back to the current user
            // hive; if that also misses, the result is "".
            if (string.IsNullOrWhiteSpace(intelPythonInstallDir))
                intelPythonInstallDir = Registry.GetValue($"{Registry.CurrentUser?.ToString()}\\SOFTWARE\\ESRI\\ElraVo", "InstallDir", null)?.ToString() ?? "";
            return intelPythonInstallDir;
        }

        // Get ArcGISAllSource install folder from Registry.
        internal static string GetArcGISAllSourceInstallFolder()
        {
            // Same hive order as GetElraVoInstallFolder. Returns "" when neither hive has the
            // key.
            string intelPythonInstallDir = Registry.GetValue($"{Registry.LocalMachine?.ToString()}\\SOFTWARE\\ESRI\\ArcGISAllSource", "InstallDir", null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(intelPythonInstallDir))
                intelPythonInstallDir = Registry.GetValue($"{Registry.CurrentUser?.ToString()}\\SOFTWARE\\ESRI\\ArcGISAllSource", "InstallDir", null)?.ToString() ?? "";
            return intelPythonInstallDir;
        }
    }
}
