using System;
using ArcGIS.Desktop.Internal.Workflow.Properties.Logging;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Static front for logging; the logger behind it is created lazily on first use.
  /// </summary>
  internal partial class Logger
  {
    /// <summary>
    /// Reading this creates the logger instance if it does not exist yet.
    /// </summary>
    public static int LogLevel
    {
      get
      {
        return instance.Value.LogLevel;
      }
    }

    // A method for switching out the instance used for logging
    internal static void SetLogger(Func<ILogger> factoryFunction)
    {
      // Only dispose a logger that was actually created, so swapping before first use opens no log
      // file.
      if (instance.IsValueCreated)
      {
        instance.Value.Dispose();
      }
      instance = new Lazy<ILogger>(factoryFunction);
    }

    /// <summary>
    /// The message is built by a delegate so that nothing is formatted when logLevel is above the
    /// configured level; lower numbers are more important.
    /// </summary>
    public static void Log(Func<string> messageFunc, int logLevel = 5, [CallerMemberName] String caller = "")
    {
      if (logLevel <= LogLevel)
      {
        DateTimeOffset currentTime = DateTimeOffset.Now;
        try
        {
          string log = messageFunc();

          if (log != null)
          {
            // Example line: "2024-01-05 10:15:30.123 +01:00\tLevel: 5  HandleMapCloseAsync -
            // text", with the caller padded to 25 characters.
            instance.Value.WriteLine(string.Format("{0}\tLevel:{3,2}  {1,-25} - {2}", currentTime.ToString("yyyy-MM-dd HH:mm:ss.fff zzz"), caller, log,logLevel));
          }
        }
        catch
        {
          //Ignore - Failed to generate log messages
          //We want to avoid logging code from throwing inside the normal control path
        }   
      }
    }

    private static Lazy<ILogger> instance = new Lazy<ILogger>(() => new FileLogger());

  }
}
