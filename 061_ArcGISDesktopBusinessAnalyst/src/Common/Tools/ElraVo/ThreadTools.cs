extern alias mapping;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo
{
  /// <summary>
  /// Runs work on the CIM thread (the framework's queued task) or on the UI thread.
  /// </summary>
  internal static class ThreadTools
  {
    public static Task RunInCIMThreadAsync(Action action)
    {
      return QueuedTask.Run(action);
    }

    public static Task<T> RunInCIMThreadAsync<T>(Func<T> function)
    {
      return QueuedTask.Run(function);
    }

    public static void RunInUIThread(Action action)
    {
      // 058's Utilities class; the part declares a namespace of that name for the module's import.
      mapping::ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(action);
    }
  }
}
