using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.Logging
{
    /// <summary>
    /// Hands each message to the loggers added to it (one of each type: a logger of a type already
    /// held takes its place); progress and status go to its visual loggers, the clear marker to its
    /// file loggers.
    /// </summary>
    internal class CompositeLogger : ICompositeLoggerSync
    {
        private readonly List<ILoggerSync> _loggers = new List<ILoggerSync>();
        private readonly object _lock = new object();

        public void AddLogger(ILoggerSync logger)
        {
            if (logger == null)
                return;
            lock (_lock)
            {
                if (_loggers.Contains(logger))
                    return;
                _loggers.RemoveAll(l => l.GetType() == logger.GetType());
                _loggers.Add(logger);
            }
        }

        /// <summary>The first logger that is of the type (a class or one of the logger interfaces), or null.</summary>
        public ILoggerSync GetLogger(Type type)
        {
            lock (_lock)
                return _loggers.FirstOrDefault(l => type != null && type.IsInstanceOfType(l));
        }

        public void RemoveLogger(Type type)
        {
            lock (_lock)
                _loggers.RemoveAll(l => type != null && type.IsInstanceOfType(l));
        }

        public void LinkFileLoggers()
        {
            var fileLogger = GetLogger(typeof(IFileLoggerSync)) as IFileLoggerSync;
            foreach (var visualLogger in Loggers<IVisualLoggerSync>())
                visualLogger.SetFileLogger(fileLogger);
        }

        public void LogMessages(IGPMessage[] messages)
        {
            foreach (var logger in Loggers<ILoggerSync>())
                logger.LogMessages(messages);
        }

        public void LogMessage(GPMessageType msgType, string msgText)
        {
            foreach (var logger in Loggers<ILoggerSync>())
                logger.LogMessage(msgType, msgText);
        }

        public void UpdateProgress(double progressVal)
        {
            foreach (var logger in Loggers<IVisualLoggerSync>())
                logger.UpdateProgress(progressVal);
        }

        public void UpdateStatus(bool isRunning)
        {
            foreach (var logger in Loggers<IVisualLoggerSync>())
                logger.UpdateStatus(isRunning);
        }

        public void SetFileLogger(IFileLoggerSync fileLogger)
        {
            foreach (var logger in Loggers<IVisualLoggerSync>())
                logger.SetFileLogger(fileLogger);
        }

        public void AddClearLogsMarker()
        {
            foreach (var logger in Loggers<IFileLoggerSync>())
                logger.AddClearLogsMarker();
        }

        // A copy, so a logger may add or remove loggers while a message is handed on.
        private List<T> Loggers<T>()
        {
            lock (_lock)
                return _loggers.OfType<T>().ToList();
        }
    }
}
