using ArcGIS.Desktop.Core.Diagnostics;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Interfaces;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal class ProDiagnosticsEventLogger : IEventLogger
    {
        private string _assemblyFullPath;

        private string _assemblyName;

        private string _assemblyBuildNumber;

        private string AssemblyFullPath => _assemblyFullPath ?? (_assemblyFullPath = Assembly.GetExecutingAssembly().Location);

        private string AssemblyName => _assemblyName ?? (_assemblyName = Path.GetFileNameWithoutExtension(AssemblyFullPath));

        private string AssemblyBuildNumber => _assemblyBuildNumber ?? (_assemblyBuildNumber = FileVersionInfo.GetVersionInfo(AssemblyFullPath).FileVersion);

        public void EventLogWrite(EventLog.EventType eventType, string message, bool flush = false, [CallerMemberName] string callerMemberName = "")
        {
            // If the Pro core diag has disabled Event Log reporting, then don't write anything
            if (!EventLog.IsEnabled)
            {
                return;
            }
            // If the Pro core diag switches are on, then prepend add the assembly info and "callerMemberName" (if any) to the Event Log output string.
            EventLog.Write(eventType, AssemblyName + ":" + AssemblyBuildNumber + ":" + callerMemberName + ": " + message, flush);
        }

        public void EventLogException(Exception exception, [CallerMemberName] string callerMemberName = "")
        {
            EventLogWrite(EventLog.EventType.Error, exception.Message, true, callerMemberName);
        }
    }
}
