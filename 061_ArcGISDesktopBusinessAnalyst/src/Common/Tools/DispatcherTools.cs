using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// Runs an action on a dispatcher's thread: at once when already there, else through the dispatcher.
  /// </summary>
  internal static class DispatcherTools
  {
    public static void CheckInvoke(Dispatcher dispatcher, Action action)
    {
      if (dispatcher.CheckAccess())
        action();
      else
        dispatcher.Invoke(action);
    }

    public static Task CheckInvokeAsync(Dispatcher dispatcher, Action action)
    {
      if (dispatcher.CheckAccess())
      {
        action();
        return Task.CompletedTask;
      }
      return dispatcher.InvokeAsync(action).Task;
    }
  }
}
