/*
 * Reads the ElraVo and ElraVoIntelligence keys under SOFTWARE\ESRI. The ElraVo install folder
 * (with "bin" appended) and version are read from the current user hive, then the local machine
 * hive. The first non-empty result is cached in static fields for the life of the process, and
 * OpenInElraVo uses that folder to launch ElraVo.exe with a project file. The Intel lookups reread
 * the registry on each call, local machine first, and log each value. RegistryValueMatch compares
 * one current-user string value with an expected text.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Models;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
    /// <summary>
    /// Used to read the registry, mainly to check if a registry key exists, and obtain the install directory of ArcGIS Pro products
    /// </summary>
    internal sealed class RegistryHelper
    {
        // Minimum version that this solution can work with
        public static Version MinVersion = new System.Version("3.0");

        /// <summary>
        /// Cached once non-empty, already ending in "bin"; never reset, so later registry changes
        /// are not seen.
        /// </summary>
        static string _elraVoInstallDirectory = string.Empty;
        static Version _elraVoVersion = null;

        /// <summary>
        /// True when either hive gives an InstallDir value; the folder is not checked on disk.
        /// </summary>
        public static bool IsElraVoInstalled()
        {
            var folder = GetInstallDir();
            return !string.IsNullOrEmpty(folder);
        }

        public static string GetInstallDir()
        {
            // The current user hive is tried first because the parameter defaults to true; local
            // machine is the fallback.
            string installDir = ReadProInstallLocation();
            if (string.IsNullOrEmpty(installDir))
                installDir = ReadProInstallLocation(false);

            return installDir;
        }

        private static string ReadProInstallLocation(bool isCurrentUser = true)
        {
            // Once a path is cached, the hive argument is ignored, so the fallback call in
            // GetInstallDir just returns the cached path.
            if (!string.IsNullOrWhiteSpace(_elraVoInstallDirectory))
                return _elraVoInstallDirectory;

            string keyPath = System.IO.Path.Combine(@"SOFTWARE\ESRI\ElraVo").TrimStart('\\');

            RegistryKey subkey = null;
            subkey = isCurrentUser ? Registry.CurrentUser.OpenSubKey(keyPath) : Registry.LocalMachine.OpenSubKey(keyPath);
            if (subkey != null)
            {
                var objValue = subkey.GetValue("InstallDir");
                if (objValue != null)
                    _elraVoInstallDirectory = objValue.ToString();

                subkey.Close();
            }
            // Example: InstallDir C:\Apps\ElraVo\ becomes C:\Apps\ElraVo\bin. This runs only on
            // the first successful read, because the cache check above returns early afterwards.
            if (!string.IsNullOrEmpty(_elraVoInstallDirectory))
                _elraVoInstallDirectory = Path.Combine(_elraVoInstallDirectory, @"bin");

            return _elraVoInstallDirectory;
        }

        /// <summary>
        /// Start a new ArcGIS Pro application that loads the specified project file
        /// </summary>
        /// <param name="aprxFile">File path to a valid existing .aprx project file</param>
        /// <returns>true/false for successful process starts</returns>
        public static bool OpenInElraVo(string aprxFile)
        {
            // Returns false without launching anything for a blank path or a file that does not
            // exist.
            if (string.IsNullOrEmpty(aprxFile) || !File.Exists(aprxFile))
                return false;

            //process start exe
            string elravoFile = System.IO.Path.Combine(RegistryHelper.GetInstallDir(), @"ElraVo.exe");
            if (!File.Exists(elravoFile))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information, $"Cannot open in ArcGIS Pro. Pro exe not found at: {elravoFile}");
                return false;
            }

            // Both paths are quoted so that a space in either does not split it into separate
            // arguments.
            var proFilename = $"\"{elravoFile}\"";
            var projFilename = $"\"{aprxFile}\"";

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information, $"Executing: {proFilename} {projFilename}");
            using var p = new Process
            {
                StartInfo = new ProcessStartInfo(proFilename, projFilename)
            };

            // Disposing p only releases its handle; the started application keeps running.
            return p.Start();
        }

        public static Version GetVersion()
        {
            var version = ReadVersion();
            if (version == null)
                version = ReadVersion(false);

            return version;
        }

        private static Version ReadVersion(bool isCurrentUser = true)
        {
            // Same caching as the install folder: the first version found is kept for the process.
            if (_elraVoVersion != null)
                return _elraVoVersion;

            string proVersion = string.Empty;
            string keyPath = System.IO.Path.Combine(@"SOFTWARE\ESRI\ElraVo").TrimStart('\\');

            var subkey = isCurrentUser ? Registry.CurrentUser.OpenSubKey(keyPath) : Registry.LocalMachine.OpenSubKey(keyPath);
            if (subkey != null)
            {
                var objValue = subkey.GetValue("Version");
                if (objValue != null)
                    proVersion = objValue.ToString();

                subkey.Close();
            }

            // new Version needs two to four numeric parts, e.g. "3.1"; other text throws here
            // instead of giving null.
            if (!string.IsNullOrEmpty(proVersion))
                _elraVoVersion = new Version(proVersion);

            return _elraVoVersion;
        }

        #region Intel registry tools

        static string GetIntelInstallDir()
        {
            return GetIntelNameValueFromRegistry("InstallDir");
        }

        internal static string GetIntelNameValueFromRegistry(string name)
        {
            // Unlike GetInstallDir, this checks local machine before current user and caches
            // nothing, so each call rereads and logs.
            string result = Registry.GetValue($"{Registry.LocalMachine?.ToString()}\\SOFTWARE\\ESRI\\ElraVoIntelligence", name, null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(result))
                result = Registry.GetValue($"{Registry.CurrentUser?.ToString()}\\SOFTWARE\\ESRI\\ElraVoIntelligence", name, null)?.ToString() ?? "";

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information,
              $"Intel registry Name {name} value = {result}", true);

            return result;
        }

        /// <summary>
        /// Uses the Intel registry to see where Intel was installed and return the install context folder location.
        /// </summary>
        internal static string GetIntelInstallContext()
        {
            return GetIntelNameValueFromRegistry("INSTALLCONTEXT") ?? "2";
        }

        internal static string GetIntelCustomUserRootFolder()
        {
            // Check for a folder in the user's documents
            string customRootFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            const string intelDiskFolderName = "ArcGIS Pro Intelligence";
            var testDiskFolder = System.IO.Path.Combine(customRootFolder, intelDiskFolderName);
            // The Documents folder is used whenever an "ArcGIS Pro Intelligence" folder exists
            // there, regardless of install context.
            if (!string.IsNullOrWhiteSpace(testDiskFolder) && System.IO.Directory.Exists(testDiskFolder))
                return testDiskFolder;

            var installContext = GetIntelInstallContext();
            // Only an install context of exactly "1" allows the install folder as root; any other
            // value, including "", leads to "".
            if (installContext.Equals("1"))
            {
                // Check for registry location of Intel install folder.
                string intelInstallDir = GetIntelInstallDir();
                if (!string.IsNullOrWhiteSpace(intelInstallDir) && System.IO.Directory.Exists(intelInstallDir))
                    return intelInstallDir;
            }

            return "";
        }

        #endregion

        internal static bool RegistryValueMatch(string registryKey, string registryValueName, string expectedValue, bool defaultReturn = false)
        {
            // defaultReturn applies only to a blank key or value name; every other miss returns
            // false.
            if (string.IsNullOrWhiteSpace(registryKey))
                return defaultReturn;

            if (string.IsNullOrWhiteSpace(registryValueName))
                return defaultReturn;

            try
            {
                // Only the current user hive is opened, with the key path taken relative to it;
                // the using disposes the key on every exit.
                using var reg = Registry.CurrentUser.OpenSubKey(registryKey);
                if (reg == null)
                    return false;

                var result = RegistrySettings.ReadString(reg, registryValueName, out var ok);
                if (!ok)
                    return false;   // reg key not found or empty.

                // The comparison is ordinal and case-sensitive, so "True" does not match "true".
                if (string.Equals(result, expectedValue))
                    return true;
            }
            catch (Exception ex)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
            }
            // Reached on a mismatch and after a logged exception.
            return false;
        }
    }
}
