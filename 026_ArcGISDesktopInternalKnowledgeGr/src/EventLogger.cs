/*
 * Writes a begin message to the desktop event log when constructed and, when disposed, an end
 * message with the elapsed milliseconds, so a using block times one action.
 */
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class EventLogger : System.IDisposable
    {
        private string _actionName;
        private System.Diagnostics.Stopwatch _stopWatch = new System.Diagnostics.Stopwatch();

        internal EventLogger(string actionName)
        {
            _actionName = actionName;
            EventLog.Write(EventLog.EventType.Information, $"Begin '{_actionName}'", false);
            _stopWatch.Start();
        }

        /// <summary>
        /// Explicit implementation: callable only through IDisposable, as a using statement does.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            _stopWatch.Stop();
            EventLog.Write(EventLog.EventType.Information, $"End '{_actionName}'", (uint)_stopWatch.ElapsedMilliseconds, false);
        }
    }
}
