namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Named levels that callers hand to Logger.Log. Lower numbers are more important: a message is
  /// written when its level is at most the configured LogLevel (3 unless the registry sets another).
  /// </summary>
  internal static class LogMessageType
  {
    public const int ERROR = 1;
    public const int Error = ERROR;
    public const int Warning = 2;
    public const int INFO = 3;
    public const int Debug = 5;
    public const int ERROR_MSG = ERROR;
    public const int WARNING_MSG = Warning;
  }

  /// <summary>
  /// The same levels under the names that the steps use (the geoprocessing tool step's log).
  /// </summary>
  internal static class LoggerBase
  {
    internal static class LogType
    {
      public const int Error = LogMessageType.ERROR;
      public const int Debug = LogMessageType.Debug;
    }
  }

  /// <summary>
  /// The same levels under the names that the attachment and dialog code uses.
  /// </summary>
  internal static class LogType
  {
    public const int Error = LogMessageType.ERROR;
    public const int Info = LogMessageType.INFO;
  }

  /// <summary>
  /// The same levels under the names that the task extensions and job commands use.
  /// </summary>
  internal static class LOGTYPE
  {
    public const int LOGTYPE_ERROR = LogMessageType.ERROR;
    public const int LOGTYPE_WARNING = LogMessageType.Warning;
  }

  /// <summary>
  /// The same levels under the names that the dialogs, the attachment buttons and the native wrappers use.
  /// </summary>
  internal static class LogLevel
  {
    public const int ERROR = LogMessageType.ERROR;
    public const int Error = LogMessageType.ERROR;
    public const int Critical = LogMessageType.ERROR;
    public const int WARNING = LogMessageType.Warning;
    public const int Warning = LogMessageType.Warning;
    public const int Fine = LogMessageType.Debug;
  }

  /// <summary>
  /// The same levels under the names that the workflow helpers and the user configuration pane use.
  /// </summary>
  internal static class Category
  {
    public const int Debug = LogMessageType.Debug;
  }

  internal static class KindCode
  {
    public const int Error = LogMessageType.ERROR;
  }

  internal partial class Logger
  {
    /// <summary>
    /// The same levels under the names that the job panels and the create job gallery use.
    /// </summary>
    internal static class Level
    {
      public const int Severe = LogMessageType.ERROR;
      public const int Error = LogMessageType.ERROR;
    }

    /// <summary>
    /// The level of the connection and configuration start-up messages, written at the default level.
    /// </summary>
    internal static class Priority
    {
      public const int HIGH = LogMessageType.INFO;
    }

    /// <summary>
    /// The same levels under the names that the workflow module uses.
    /// </summary>
    internal static class Severity
    {
      public const int Warning = LogMessageType.Warning;
      public const int Info = LogMessageType.INFO;
      public const int Debug = LogMessageType.Debug;
    }
  }
}
