/*
 * Reads and writes the replica log's file path and level under one per-product registry key.
 * Reading looks in the machine hive first and then in the user hive, so a machine value wins and
 * marks that setting locked. Saving writes only to the user hive, so a locked setting keeps
 * reading as the machine's value.
 */
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    /// <summary>
    /// The replica log's settings (log file path and log level), kept in the user's registry; a value set by policy
    /// under the machine's key locks the setting and is the one read.
    /// </summary>
    internal static class ReplicationUtilities
    {
        private const string LogFilePathValueName = "LogFilePath";
        private const string LogLevelValueName = "LogLevel";

        /// <summary>
        /// The same relative path is opened in both hives; ProductID gives each product its own
        /// key.
        /// </summary>
        private static string ReplicationKeyPath => $@"Software\ESRI\{FrameworkApplication.ProductID}\Settings\Replication";

        /// <summary>
        /// The Original values hold what was read, beside the editable LogFilePath and LogLevel;
        /// the Locked flags are true when the value came from the machine key.
        /// </summary>
        internal sealed class LoggingValues
        {
            public string LogFilePath { get; set; }
            public string OriginalLogPath { get; set; }
            public bool IsLogFilePathLocked { get; set; }
            public string LogLevel { get; set; }
            public string OriginalLogLevel { get; set; }
            public bool IsLogLevelLocked { get; set; }
        }

        public static LoggingValues GetLogFilePathAndLevel()
        {
            // Either key may be missing; OpenSubKey then gives null, and the ?. reads below turn
            // that into a null value.
            using var policyKey = Registry.LocalMachine.OpenSubKey(ReplicationKeyPath);
            using var userKey = Registry.CurrentUser.OpenSubKey(ReplicationKeyPath);
            var lockedPath = policyKey?.GetValue(LogFilePathValueName) as string;
            var lockedLevel = policyKey?.GetValue(LogLevelValueName) as string;
            // With no machine value and a user path of C:\logs, path is C:\logs and
            // IsLogFilePathLocked is false. With neither value, or one that is not a string, the
            // result is empty.
            var path = lockedPath ?? userKey?.GetValue(LogFilePathValueName) as string ?? string.Empty;
            var level = lockedLevel ?? userKey?.GetValue(LogLevelValueName) as string ?? string.Empty;
            return new LoggingValues
            {
                LogFilePath = path,
                OriginalLogPath = path,
                IsLogFilePathLocked = lockedPath != null,
                LogLevel = level,
                OriginalLogLevel = level,
                IsLogLevelLocked = lockedLevel != null,
            };
        }

        public static void SaveLoggingProperties(string logFilePath, string logLevel)
        {
            // CreateSubKey opens the key or creates it when missing, so the first save works; null
            // arguments are stored as empty strings.
            using var userKey = Registry.CurrentUser.CreateSubKey(ReplicationKeyPath);
            userKey.SetValue(LogFilePathValueName, logFilePath ?? string.Empty);
            userKey.SetValue(LogLevelValueName, logLevel ?? string.Empty);
        }
    }
}
