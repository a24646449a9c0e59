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
}
