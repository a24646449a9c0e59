/*
 * Writes application log messages through log4net: the Debug, Info, Warn and Error overloads all
 * pass into Log, which drops a message below CurrentLevel, prefixes the class and method names and
 * hands the text to the named logger. CurrentLevel is read from the settings on each call, so a
 * changed setting applies to the next message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Logging
{
    /// <summary>
    /// The application's log: messages go to the log4net logger of their logger type
    /// ("Drone2Map.Main", "Drone2Map.Task", ...) when their level reaches the level set in the settings.
    /// </summary>
    internal static class Drone2MapLogger
    {
        /// <summary>
        /// CurrentLevel casts a level's index in this list to LoggerLevel, so the list's order is
        /// the order in which levels are compared.
        /// </summary>
        public static readonly IReadOnlyList<LoggingLevel> LoggingLevels = new[]
        {
            new LoggingLevel("DEBUG", "Debug"),
            new LoggingLevel("INFO", "Info"),
            new LoggingLevel("WARN", "Warning"),
            new LoggingLevel("ERROR", "Error"),
        };

        /// <summary>
        /// INFO is the level used when the settings hold no known id.
        /// </summary>
        public static LoggingLevel DefaultLoggingLevel => LoggingLevels[1];

        public static void Debug(string message, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Debug, message, className, methodName, loggerType);
        public static void Info(string message, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Info, message, className, methodName, loggerType);
        public static void Warn(string message, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Warn, message, className, methodName, loggerType);
        public static void Error(string message, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Error, message, className, methodName, loggerType);

        /// <summary>
        /// The exception is logged as its ToString text, and a null exception logs a null message.
        /// </summary>
        public static void Debug(Exception ex, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Debug, ex?.ToString(), className, methodName, loggerType);
        public static void Warn(Exception ex, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Warn, ex?.ToString(), className, methodName, loggerType);
        /// <summary>
        /// A warning of the exception under the class name of the object it came from.
        /// </summary>
        public static void Warn(Exception ex, object source) => Warn(ex, source?.GetType().Name ?? "");
        public static void Error(Exception ex, string className = "", string methodName = "", ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Error, ex?.ToString(), className, methodName, loggerType);
        public static void Error(Exception ex, object source) => Error(ex, source?.GetType().Name ?? "");
        /// <summary>
        /// The class name comes from the caller's runtime type, and the method name is given
        /// alongside it.
        /// </summary>
        public static void Error(Exception ex, object caller, string methodName, ApplicationLoggerType loggerType = ApplicationLoggerType.Main) => Log(LoggerLevel.Error, ex?.ToString(), caller?.GetType().Name, methodName, loggerType);

        /// <summary>The lowest level written: the one set in the settings, else the default.</summary>
        internal static LoggerLevel CurrentLevel
        {
            get
            {
                // Ids compare case-sensitively, so a stored "warn" finds no match and falls back
                // to the default. A stored "WARN" gives index 2.
                int i = LoggingLevels.ToList().FindIndex(l => l.Id == Properties.Settings.Default.LoggingLevel);
                return (LoggerLevel)(i < 0 ? LoggingLevels.ToList().IndexOf(DefaultLoggingLevel) : i);
            }
        }

        private static void Log(LoggerLevel level, string message, string className, string methodName, ApplicationLoggerType loggerType)
        {
            // With the setting at WARN, for example, Debug and Info calls return here, while Warn
            // and Error are written.
            if (level < CurrentLevel)
                return;
            // With both names empty the message stands alone. Otherwise it reads "Cls.Method:
            // text", and an empty method name still leaves the dot, as in "Cls.: text".
            string text = string.IsNullOrEmpty(className) && string.IsNullOrEmpty(methodName) ? message : $"{className}.{methodName}: {message}";
            // The logger is looked up in the log4net repository of this assembly.
            ILog log = LogManager.GetLogger(typeof(Drone2MapLogger).Assembly, "Drone2Map." + loggerType);
            switch (level)
            {
                case LoggerLevel.Debug: log.Debug(text); break;
                case LoggerLevel.Info: log.Info(text); break;
                case LoggerLevel.Warn: log.Warn(text); break;
                // Error and any other level are written as errors.
                default: log.Error(text); break;
            }
        }
    }
}
