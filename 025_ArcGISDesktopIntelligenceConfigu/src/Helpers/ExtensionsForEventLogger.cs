using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    /// <summary>
    /// The configuration writes to the module's event logger (024's) in two forms that its interface
    /// does not declare: naming the calling member "caller" and marking a message as detailed or
    /// silent, and with the performance figures (function, code, elapsed milliseconds) that the
    /// logger class writes.
    /// </summary>
    internal static class ExtensionsForEventLogger
    {
        internal static void EventLogWrite(this IEventLogger logger, EventLog.EventType eventType, string message, bool flush = false,
            string caller = "", bool detailed = false, bool silent = false)
            => logger?.EventLogWrite(eventType, message, flush, caller);

        internal static void EventLogWrite(this IEventLogger logger, EventLog.EventType eventType, string message, string func, string code,
            uint elapsedTimeInMilliseconds)
        {
            if (logger is ProDiagnosticsEventLogger proLogger)
                proLogger.EventLogWrite(eventType, message, func, code, elapsedTimeInMilliseconds);
            else
                logger?.EventLogWrite(eventType, $"{message} {func} {code} {elapsedTimeInMilliseconds} ms");
        }
    }
}
