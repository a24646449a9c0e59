/*
 * Logger contracts built on ILoggerSync, which logs single messages or GP message arrays. File and
 * visual loggers extend it, and a visual logger can be linked to a file logger. A logs viewer adds
 * a session and activation. A composite combines all three kinds and keeps child loggers, found or
 * removed by type. IGPMessageLogger is separate and public, with a clear call.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.Logging
{
    /// <summary>
    /// ILoggerSync is inherited through three paths, yet an implementer still writes just one
    /// LogMessage and one LogMessages.
    /// </summary>
    internal interface ICompositeLoggerSync : IVisualLoggerSync, ILoggerSync, IFileLoggerSync
    {
        void AddLogger(ILoggerSync logger);
        ILoggerSync GetLogger(Type type);
        void RemoveLogger(Type type);
        void LinkFileLoggers();
    }

    internal interface IFileLoggerSync : ILoggerSync
    {
        void AddClearLogsMarker();
    }

    public interface IGPMessageLogger
    {
        void ClearLogs();
        void LogMessage(GPMessageType msgType, string message, bool addLineBreaksAfterEveryMsg = false);
    }

    internal interface ILoggerSync
    {
        void LogMessages(IGPMessage[] messages);
        void LogMessage(GPMessageType msgType, string msgText);
    }

    internal interface ILogsViewer : IVisualLoggerSync, ILoggerSync
    {
        string SessionID { get; }
        bool IsClosed { get; }
        void Activate();
        void SetCancelHandler(Action cancelHandler);
    }

    internal interface IVisualLoggerSync : ILoggerSync
    {
        void UpdateProgress(double progressVal);
        void UpdateStatus(bool isRunning);
        void SetFileLogger(IFileLoggerSync fileLogger);
    }
}
