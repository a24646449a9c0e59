using System;
using System.IO;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>
  /// Base notification event argument type
  /// </summary>
  public abstract class ProjectNotificationEventArgs : EventArgs
  {
    /// <summary>
    /// protected constructor to prevent use of base class
    /// </summary>
    protected ProjectNotificationEventArgs()
    {
    }
  }
  /// <summary>
  /// Event raised from importing a project when the specified log file is completed
  /// </summary>
  public class ProjectNotificationImportEventArgs: ProjectNotificationEventArgs
  {
    /// <summary>
    /// These fields are set only in the constructor and are exposed read-only.
    /// </summary>
    private string _filename;
    private string _path;
    private string _logfile;
    /// <summary>
    /// Construct an event arg for project import notification
    /// </summary>
    /// <param name="path">Item path which was imported</param>
    /// <param name="logfile">Log file path</param>
    public ProjectNotificationImportEventArgs(string path, string logfile)
    {
      _logfile = logfile;
      _path = path;
      try
      {
        // If GetFileName throws, the whole path serves as the name. A null path gives a null
        // Filename.
        _filename = System.IO.Path.GetFileName(path);
      }
      catch
      {
        _filename = path;
      }
    }
    /// <summary>
    /// Catalog path of the item imported
    /// </summary>
    public string Path
    {
      get { return _path; }
    }
    /// <summary>
    /// Item name, taken from the Path by the constructor
    /// </summary>
    public string Filename
    {
      get
      {
        return _filename;
      }
    }
    /// <summary>
    /// Path to the log file as parameter in the constructor
    /// </summary>
    public string LogFile
    {
      get { return _logfile; }
    }
  }

  public static class ProjectItemsChangedEventArgsExtension {

    public static bool GetIsNewItem(this ArcGIS.Desktop.Core.Events.ProjectItemsChangedEventArgs args) {
      // Null args give false instead of throwing, so callers need no null check.
      if (args == null)
        return false;

      return args.IsNewItem;
    }
  }
}
