using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Maritime
{
  internal static partial class MaritimeUtilities
  {
    /// <summary>Starts the call without awaiting it; a failure is raised again with the caller's name.</summary>
    internal static void NonAwaitCall(Func<Task> call) => ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(call);

    /// <summary>Runs the action on the UI thread without waiting: at once when already there (or without an application), else through the dispatcher.</summary>
    internal static void NonAwaitUIThread(Action action)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        action();
      else
        dispatcher.BeginInvoke(action);
    }
  }
}
