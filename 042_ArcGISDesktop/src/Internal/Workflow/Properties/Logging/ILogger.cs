using System;

namespace ArcGIS.Desktop.Internal.Workflow.Properties.Logging
{
  /// <summary>
  /// Where Logger writes its lines (FileLogger); disposed when Logger switches to another one.
  /// </summary>
  internal interface ILogger : IDisposable
  {
    void WriteLine(string line);

    /// <summary>
    /// Lines of a higher level than this are not written.
    /// </summary>
    int LogLevel { get; }
  }
}
