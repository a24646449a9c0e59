using System;

namespace ArcGIS.Desktop.TaskAssistant.Exceptions
{
  /// <summary>
  /// Raised when a task file can't be opened; the message says why.
  /// </summary>
  public class OpenTaskException : Exception
  {
    public OpenTaskException(string message)
      : base(message)
    {
    }
  }

  /// <summary>
  /// Raised when a task item can't be exported; the message says why.
  /// </summary>
  public class ExportTaskException : Exception
  {
    public ExportTaskException(string message)
      : base(message)
    {
    }
  }

  /// <summary>
  /// Raised when a task file is of a version that can't be read; the message says why.
  /// </summary>
  public class TaskFileVersionException : Exception
  {
    public TaskFileVersionException(string message)
      : base(message)
    {
    }
  }
}
