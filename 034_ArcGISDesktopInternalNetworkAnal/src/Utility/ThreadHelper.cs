using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Calls not awaited (a failure is raised again under the caller's name, as the application's
  /// helper does) and calls made on the UI thread (at once when already on it or when no
  /// application runs).
  /// </summary>
  internal static class ThreadHelper
  {
    private static bool OnUIThread => Application.Current?.Dispatcher.CheckAccess() ?? true;

    internal static void NonAwaitCall(Task task, Action afterwards = null, [CallerMemberName] string callerName = "")
      => Util.NonAwaitCall(task, afterwards, callerName);

    internal static void NonAwaitCall(Func<Task> function, Action afterwards = null, [CallerMemberName] string callerName = "")
      => Util.NonAwaitCall(function, afterwards, callerName);

    internal static void RunOnUIThread(Action action)
    {
      if (OnUIThread)
        action();
      else
        Application.Current.Dispatcher.BeginInvoke(action);
    }

    /// <summary>
    /// Calls back for the project of that ID (-1: none): on the UI thread or on a worker, waiting
    /// for the call to end or not.
    /// </summary>
    internal static void DoCallback(int projectID, Action callback, bool wait, bool onUIThread)
    {
      if (onUIThread)
      {
        if (wait) MainCall(() => { callback(); return true; });
        else RunOnUIThread(callback);
      }
      else if (wait)
        callback();
      else
        NonAwaitCall(Task.Run(callback));
    }

    internal static T MainCall<T>(Func<T> function)
      => OnUIThread ? function() : Application.Current.Dispatcher.Invoke(function);

    internal static Task<T> MainCallAsync<T>(Func<T> function)
      => OnUIThread ? Task.FromResult(function()) : Application.Current.Dispatcher.InvokeAsync(function).Task;
  }
}
