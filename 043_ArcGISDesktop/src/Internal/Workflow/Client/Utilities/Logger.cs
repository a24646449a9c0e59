using System;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    /// <summary>
    /// How much a message matters; lower numbers are more important, as the file logger's levels are.
    /// </summary>
    internal enum VerbosityLevel { Error = 3, Warning = 4, Info = 5, Debug = 6 }

    /// <summary>The level names that the job details tabs and the message handlers give.</summary>
    internal enum LogLevel { Error = 3, Warn = 4, Warning = 4, Info = 5, Debug = 6 }

    /// <summary>How bad a failure is, as the attachments tab and the step content view models give it.</summary>
    internal enum LogSeverity { Critical = 2, Error = 3, Warning = 4 }

    /// <summary>The level names that the workflow pane gives.</summary>
    internal enum TraceMessageKind { Error = 3, Warning = 4, Information = 5 }

    /// <summary>The level names that the job properties tab gives.</summary>
    internal enum MessageVerbosityLevel { Error = 3, Warning = 4 }

    /// <summary>The level names that the job diagram tab gives.</summary>
    internal enum LogMessageType { ERROR = 3, Warning = 4, VERBOSE = 6, VERBOSE_DEBUG_MESSAGE = 6 }

    /// <summary>The level names that the reconnecting socket gives.</summary>
    internal static class Helpers
    {
        internal enum SeverityLevel { Error = 3, Debug = 6 }
    }

    /// <summary>
    /// The logger of the Internal client. It writes through the client's file logger
    /// (ArcGIS.Desktop.Workflow.Client.Utilities.Logger), so both write one log with one level setting.
    /// </summary>
    internal static class Logger
    {
        /// <summary>The level names that the steps and ribbon buttons give.</summary>
        internal enum LogLevel { Error = 3, Warn = 4, WARN = 4, Warning = 4, Info = 5, Debug = 6 }

        /// <summary>The level names that the step content view models give.</summary>
        internal enum Severity { Error = 3, Warning = 4, Info = 5 }

        /// <summary>The level names that the job details panel gives.</summary>
        internal enum Level { Error = 3, Warning = 4, WARNING = 4, Message = 5, Info = 5, VERBOSE = 5 }

        public static void Log(Func<string> messageFunc, int logLevel = 5, [CallerMemberName] string methodName = "")
            => global::ArcGIS.Desktop.Workflow.Client.Utilities.Logger.Log(messageFunc, logLevel, methodName);

        public static void Log(Func<string> messageFunc, VerbosityLevel level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, LogLevel level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, Severity level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, Utilities.LogLevel level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, LogSeverity level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, Level level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, TraceMessageKind level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, MessageVerbosityLevel level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, LogMessageType level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        public static void Log(Func<string> messageFunc, Helpers.SeverityLevel level, [CallerMemberName] string methodName = "") => Log(messageFunc, (int)level, methodName);

        /// <summary>A diagnostics category as the level: exceptions and errors log as errors.</summary>
        public static void Log(Func<string> messageFunc, ArcGIS.Core.Diagnostics.Category category, [CallerMemberName] string methodName = "")
            => Log(messageFunc, category >= ArcGIS.Core.Diagnostics.Category.Error ? (int)VerbosityLevel.Error : category == ArcGIS.Core.Diagnostics.Category.Warning ? (int)VerbosityLevel.Warning : (int)VerbosityLevel.Info, methodName);

        /// <summary>
        /// A dialog's message type as the level: errors and warnings keep their weight, the rest log as information.
        /// </summary>
        public static void Log(Func<string> messageFunc, MessageType type, [CallerMemberName] string methodName = "")
            => Log(messageFunc, type == MessageType.Error ? (int)VerbosityLevel.Error : type == MessageType.Warning ? (int)VerbosityLevel.Warning : (int)VerbosityLevel.Info, methodName);
    }
}
