using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The geodatabase that the project's task history is written to.
  /// </summary>
  internal static class TaskHistory
  {
    /// <summary>
    /// Whether a file geodatabase opens at the path; on the worker thread.
    /// </summary>
    internal static Task<bool> GDBExists(string path)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          using (new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(path))))
            return true;
        }
        catch (Exception)
        {
          return false;
        }
      });
    }
  }
}
