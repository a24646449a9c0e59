using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    /// <summary>
    /// Runs the action on the UI thread: at once when called there (or with no application), else through the
    /// dispatcher; the task ends when the action has run.
    /// </summary>
    internal static Task RunOnUIThread(Action action)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (FrameworkApplication.TestMode || dispatcher == null || dispatcher.CheckAccess())
      {
        action();
        return Task.CompletedTask;
      }
      return dispatcher.InvokeAsync(action).Task;
    }
  }
}
