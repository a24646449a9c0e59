/*
 * Writes log lines to a timestamped file named after the current process. The constructor reads
 * the log directory (expanding environment variables) and the log level from the registry, falling
 * back to a folder under LocalApplicationData and level 3. It then appends the file name to the
 * directory. The file is opened on the first WriteLine, creating the directory if needed, and
 * Dispose closes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties.Logging;
using ArcGIS.Desktop.Internal.Workflow.Utilities;


namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal sealed class FileLogger : ILogger
  {
    private const int DEFAULT_LOG_LEVEL = 3;
    /// <summary>
    /// Static, so every FileLogger instance shares this writer: whichever instance writes first
    /// opens it on its own logPath, and the others write into that same file until Dispose resets
    /// it to null.
    /// </summary>
    static StreamWriter sr;
    string logPath;

    public int LogLevel { get; set; }

    public void WriteLine(string line)
    {
      // The directory and file are only created once a line is actually written.
      if (sr == null)
      {
        string parent = System.IO.Path.GetDirectoryName(logPath);
        if (!Directory.Exists(parent))
        {
          Directory.CreateDirectory(parent);
        }
        // This StreamWriter constructor creates the file or overwrites an existing one at that
        // path.
        sr = new StreamWriter(logPath);
        // Each line is flushed as it is written, so the file stays current even if the process
        // ends without Dispose.
        sr.AutoFlush = true;
      }

      sr.WriteLine(line);
    }

    public FileLogger()
    {
      String userSpecifiedLogdir = RegistryUtilities.GetStringValue("Software\\ESRI\\ElraVo\\WorkflowManager", "LogsPath");
      if (userSpecifiedLogdir != null)
      {
        logPath = userSpecifiedLogdir.ToString();
        logPath = System.Environment.ExpandEnvironmentVariables(logPath);
      }
      else
      {
        logPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                                         "ESRI", "ElraVo", "Workflow\\Logs");
      }
      
      int? registryLogLevel = RegistryUtilities.GetDWORDValue("Software\\ESRI\\ElraVo\\WorkflowManager", "LogLevel");
      if(registryLogLevel != null && registryLogLevel.HasValue)
      {
        LogLevel = registryLogLevel.Value;
      }
      else
      {
        LogLevel = DEFAULT_LOG_LEVEL;
      }

      // Example name: "ElraVo-2024-01-05T101530.log"; "s" format gives 2024-01-05T10:15:30, and
      // the colons are removed.
      string fileName = string.Format("{0}-{1}.log", Process.GetCurrentProcess().ProcessName, DateTimeOffset.Now.ToString("s").Replace(":", "")); //colons are illegal in file names
      // From here on, logPath is the full file path that WriteLine opens, not the directory.
      logPath = System.IO.Path.Combine(logPath, fileName);
    }

    public void Dispose()
    {
      if (sr != null)
      {
        sr.Dispose();
        // Clearing the field lets a later WriteLine open a fresh writer.
        sr = null;
      }
    }
  }
}
