using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Security;
using System.Runtime.CompilerServices;
#nullable enable
namespace ArcGIS.Desktop.Workflow.Client.Utilities;


/// <summary>
/// Contains helper function for logging.
/// </summary>
internal class Logger
{
  /// <summary>
  /// Built on first use, so the default FileLogger reads the registry only then.
  /// </summary>
  private static Lazy<ILogger> instance = new(() => new FileLogger());

  public static int LogLevel => instance.Value.LogLevel;

  /// <summary>The named levels that calls give in place of a number (lower numbers are more important).</summary>
  internal enum Level { Error = 3, Warning = 4, WARNING = 4, Info = 5, VERBOSE = 5 }

  public static void Log(Func<string?> messageFunc, Level level, [CallerMemberName] string caller = "") => Log(messageFunc, (int)level, caller);

  public static void Log(Func<string?> messageFunc, SystemMessageType type, [CallerMemberName] string caller = "") => Log(messageFunc, (int)type, caller);


  /// <summary>
  /// The previous logger is disposed only if it was ever created.
  /// </summary>
  internal static void SetLogger(Func<ILogger> factoryFunction)
  {
    if (instance.IsValueCreated)
    {
      // dispose previous logger
      instance.Value.Dispose();
    }
    instance = new(factoryFunction);
  }

  /// <summary>
  /// logs the text while running <paramref name="messageFunc"/> only if <paramref name="logLevel"/> is included in the level set.
  /// </summary>
  /// <param name="messageFunc">function that generates the message to log. Returning null skips the logging call.</param>
  /// <param name="logLevel">The level of logging for this message.</param>
  /// <param name="caller">Name of the calling method.</param>
  public static void Log(Func<string?> messageFunc, int logLevel = 5, [CallerMemberName] string caller = "")
  {
    // Lower numbers are more important. With the default call level 5 and the default configured
    // level 3, plain Log calls are skipped unless LogLevel is set to 5 or more.
    if (logLevel <= LogLevel)
    {
      // Taken before messageFunc runs, so the time does not include building the message.
      var now = DateTimeOffset.Now;

      try
      {
        var message = messageFunc.Invoke();
        // The line holds the timestamp, a tab, the level padded to 2, the caller left-aligned in
        // 25 characters, then the message.
        if (message != null)
          instance.Value.WriteLine(string.Format("{0}\tLevel:{3,2}  {1,-25} - {2}", now.ToString("yyyy-MM-dd HH:mm:ss.fff zzz"), caller, message, logLevel));
      }
      catch
      {
        // don't crash if something went wrong with logging.
      }
    }
  }
}


/// <summary>
/// Appends log to a file.
/// The log path must be configured in the registry under
/// HKEY_CURRENT_USER\\Software\\ESRI\\ElraVo\\WorkflowManager { LogsPath : "c:\\logs\\" }
/// (create the contents beneath \\WorkflowManager as string values)
/// </summary>
internal sealed class FileLogger : ILogger
{
  const int DEFAULT_LOG_LEVEL = 3;
  /// <summary>
  /// Static, so it is shared by every instance. The writer set by the most recent constructor is
  /// the one used.
  /// </summary>
  static Lazy<TextWriter>? writer;
  readonly string logPath;

  public int LogLevel { get; set; }

  public void WriteLine(string line)
  {
    writer?.Value?.WriteLine(line);
  }

  public FileLogger()
  {
    var userPath = RegistryUtilities.GetStringValue(@"Software\ESRI\ElraVo\WorkflowManager", "LogsPath");
    if (userPath != null)
    {
      // Expands variables such as %LOCALAPPDATA% in the registry value.
      logPath = userPath.ToString()!;
      logPath = Environment.ExpandEnvironmentVariables(logPath);
    }
    else //Set up default
    {
      var path = new[] { Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI", "ElraVo", @"Workflow\Logs" };
      logPath = Path.Combine(path);
    }

    var logLevel = RegistryUtilities.GetDWORDValue(@"Software\ESRI\ElraVo\WorkflowManager", "LogLevel");
    if (logLevel != null && logLevel.HasValue)
    {
      LogLevel = logLevel.Value;
    }
    else
    {
      LogLevel = DEFAULT_LOG_LEVEL;
    }

    // The name is the process name plus the start time in sortable form with colons removed,
    // because colons are not allowed in Windows file names.
    var filename = $"{Process.GetCurrentProcess().ProcessName}-{DateTimeOffset.Now.ToString("s").Replace(":", "")}.log";

    logPath = Path.Combine(logPath, filename);

    // Thread-safe lazy. The directory and file are created on the first WriteLine only, so nothing
    // is written if nothing is logged.
    writer = new(() => CreateWriter(), true);
  }

  public void Dispose()
  {
    if (writer != null && writer.IsValueCreated)
      writer.Value.Dispose();
  }

  /// <summary>
  /// A shared writer to increase performance
  /// </summary>
  public TextWriter CreateWriter()
  {
    var dir = Path.GetDirectoryName(logPath)!;

    if (!Directory.Exists(dir))
      Directory.CreateDirectory(dir);

    // false overwrites any existing file. AutoFlush pushes every line to disk as it is written.
    var w = new StreamWriter(logPath, false)
    {
      AutoFlush = true
    };

    // Ensure thread safety
    return TextWriter.Synchronized(w);
  }
}
