using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Utilities
{
  internal static class Utils
  {
    /// <summary>
    /// Starts the call without waiting for it; a failure is written to the event log instead of being lost.
    /// </summary>
    internal static async void NonAwaitCall(Func<Task> call)
    {
      try
      {
        await call();
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, ex.Message, false);
      }
    }

    /// <summary>
    /// Like NonAwaitCall, but the call starts on the UI thread.
    /// </summary>
    internal static void NonAwaitUIThread(Func<Task> call) => NonAwaitCall(() => RunOnUiThread(call));

    /// <summary>
    /// Runs the call on the UI thread: at once when already there (or when there is no application), else through the dispatcher.
    /// </summary>
    internal static Task RunOnUiThread(Func<Task> call)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        return call();
      return dispatcher.InvokeAsync(call).Task.Unwrap();
    }

    /// <summary>
    /// Runs the action directly when already on the worker thread, else queues it there.
    /// </summary>
    internal static Task ConditionalExecute(Func<Task> action) => QueuedTask.OnWorker ? action() : QueuedTask.Run(action);

    internal static Task<T> ConditionalExecute<T>(Func<T> function) => QueuedTask.OnWorker ? Task.FromResult(function()) : QueuedTask.Run(function);

    /// <summary>
    /// Case-insensitive string comparison; two nulls are equal.
    /// </summary>
    internal static bool STREQUALS(this string first, string second) => string.Equals(first, second, StringComparison.OrdinalIgnoreCase);

    internal static bool IsEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();

    /// <summary>
    /// Shows a notification whose image is the application resource named by imageKey.
    /// </summary>
    internal static void AddNotification(string title, string message, string imageKey)
    {
      FrameworkApplication.AddNotification(new Notification()
      {
        Title = title,
        Message = message,
        ImageSource = Application.Current?.Resources[imageKey] as System.Windows.Media.ImageSource
      });
    }

    /// <summary>
    /// Gives the plug-in the licence-required tooltip while it is disabled for want of a licence (unlicensed),
    /// and clears it otherwise.
    /// </summary>
    internal static void SetUnlicensedTooltip(string id, bool unlicensed)
    {
      var wrapper = FrameworkApplication.GetPlugInWrapper(id);
      if (wrapper != null)
        wrapper.DisabledTooltip = unlicensed ? DefenseMappingRes.LicenseRequired : null;
    }

    /// <summary>
    /// Loads a cursor from a pack resource path; the arrow when it is missing or cannot be read.
    /// </summary>
    internal static Cursor GetCursor(string cursorFile)
    {
      try
      {
        var info = Application.GetResourceStream(new Uri(cursorFile, UriKind.Relative));
        return info == null ? Cursors.Arrow : new Cursor(info.Stream);
      }
      catch
      {
        return Cursors.Arrow;
      }
    }
  }
}
