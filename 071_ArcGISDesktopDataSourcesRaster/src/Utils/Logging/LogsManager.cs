using System;
using System.Linq;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.Logging
{
    /// <summary>
    /// Opens the log windows: one a session, found again while it is open.
    /// </summary>
    internal class LogsManager
    {
        private static readonly Lazy<LogsManager> _instance = new Lazy<LogsManager>(() => new LogsManager());

        private LogsManager()
        {
        }

        internal static LogsManager Instance => _instance.Value;

        /// <summary>
        /// The open log window of the session (options: session id, the log file to open on, whether
        /// that file's lines are shown), activated; else a new one.
        /// </summary>
        internal object CreateOrGetLogsViewer(Tuple<string, string, bool> options)
        {
            var viewer = FrameworkApplication.Panes.Find(LogsViewModel.PaneID).OfType<LogsViewModel>()
              .FirstOrDefault(v => !v.IsClosed && v.SessionID == options?.Item1);
            if (viewer != null)
            {
                viewer.Activate();
                return viewer;
            }
            return FrameworkApplication.Panes.Create(LogsViewModel.PaneID, options);
        }
    }
}
