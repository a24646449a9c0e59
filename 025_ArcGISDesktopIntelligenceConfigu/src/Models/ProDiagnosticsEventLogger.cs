/*
 * Writes messages to the ArcGIS Pro diagnostic event log. Each one is prefixed with this
 * assembly's file name, file version and the caller's member name. Exceptions are logged as errors
 * with a flush.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal class ProDiagnosticsEventLogger : IEventLogger
    {
        private string _assemblyFullPath;

        /// <summary>
        /// Location, name and version are each read once, on first use, then cached.
        /// </summary>
        private string AssemblyFullPath => _assemblyFullPath ?? (_assemblyFullPath = Assembly.GetExecutingAssembly().Location);

        private string _assemblyName;

        private string AssemblyName => _assemblyName ?? (_assemblyName = Path.GetFileNameWithoutExtension(AssemblyFullPath));

        private string _assemblyBuildNumber;

        private string AssemblyBuildNumber => _assemblyBuildNumber ?? (_assemblyBuildNumber = FileVersionInfo.GetVersionInfo(AssemblyFullPath).FileVersion);

        public void EventLogWrite(EventType eventType, string message, bool flush = false, string callerMemberName = "")
        {
            // While logging is disabled, nothing is formatted or written.
            if (!IsEnabled)
                return;

            Write(eventType, AssemblyName + ":" + AssemblyBuildNumber + ":" + callerMemberName + ": " + message, flush);
        }

        public void EventLogException(System.Exception exception, string callerMemberName = "")
        {
            // Only the message is logged, not the stack trace.
            EventLogWrite(EventType.Error, exception.Message, true, callerMemberName);
        }
    }
}
