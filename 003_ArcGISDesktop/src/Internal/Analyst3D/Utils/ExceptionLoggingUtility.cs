using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Analyst3D.Utils
{
  public static class ExceptionLoggingUtility
  {
    /// <summary>
    /// Convenience method to log that an exception occured to the trace log, also displaying the exception's data.
    /// This typically should only be temporarily used when debugging, for catching exceptions that we do not want to
    /// display an error dialog box for.
    /// </summary>
    /// <param name="ex">The exception. If null, the method will not log anything.</param>
    /// <param name="callerClassName">The name of the class that called this method. You may use the
    /// <c>nameof()</c> functioonality in C# to generate this.</param>
    /// <param name="callerMemberName">The name of the method that called this method. This will usually be filled
    /// automatically by the attribute in this parameter.</param>
    public static void LogExceptionToTrace(this Exception ex, string callerClassName, [CallerMemberName] string callerMemberName = null)
    {
      // A null exception writes nothing, so callers may pass a possibly null value without
      // checking it.
      if (ex == null)
        return;

      // A null class or member name is written as unknown_class or unknown_caller, so the line
      // keeps its shape.
      Trace.WriteLine($"Exception caught in {callerClassName ?? "unknown_class"}.{callerMemberName ?? "unknown_caller"}(): {ex}");
    }

    /// <summary>
    /// Convenience method to log that an exception occured to the trace log, also displaying the exception's data.
    /// This typically should only be temporarily used when debugging, for catching exceptions that we do not want to
    /// display an error dialog box for.
    /// </summary>
    /// <param name="ex">The exception. If null, the method will not log anything.</param>
    public static void LogExceptionToTraceSimple(this Exception ex, [CallerMemberName] string callerMemberName = null)
    {
      if (ex == null)
        return;

      // With no caller name only the exception is written, through the WriteLine(object) overload,
      // which uses its ToString.
      Trace.WriteLine(
        !string.IsNullOrEmpty(callerMemberName) ?
        $"Exception caught in {callerMemberName}(): {ex}" : ex);
    }
  }
}
