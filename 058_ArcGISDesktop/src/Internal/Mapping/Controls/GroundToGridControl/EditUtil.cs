/*
 * Runs work on the QueuedTask worker thread, running it directly when the caller is already on
 * that thread. It also offers wrappers that start such work without awaiting it, and deep-copies
 * CIM objects through serialization.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.GroundToGridControl;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Framework.Diagnostics;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.GroundToGridControl
{
  internal static class EditUtil
  {
    [HideInArcMon]
    internal static Task MainCallAsync(Action f)
    {
      // Queuing from the worker itself is skipped: the action runs inline and a completed task is
      // returned, so callers can still await it.
      if (!QueuedTask.OnWorker) return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(f);
      else
      {
        f();
        return Task.CompletedTask;
      }
    }

    [HideInArcMon]
    internal static Task MainCallAsync(Func<Task> f)
    {
      // On the worker, f's own task is returned, so awaiting it waits for f's asynchronous work to
      // finish.
      if (!QueuedTask.OnWorker) return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(f);
      else return f.Invoke();
    }

    /// <summary>
    /// Starts the call without awaiting it, handing the resulting task to Util.NonAwaitCall.
    /// </summary>
    public static void NonAwaitMainCall(Action f) => Util.NonAwaitCall(() => MainCallAsync(f));
    public static void NonAwaitMainCall(Func<Task> f) => Util.NonAwaitCall(() => MainCallAsync(f));
 
    public static T CloneCIMObject<T>(T o) where T : CIMObject
    {
      string ts = Util.SerializeCIMObject(o);
      // A null or empty serialization yields default(T), which is null because T is constrained to
      // a CIMObject class.
      if (!string.IsNullOrEmpty(ts))
      {
        return Util.DeserializeCIMObject<T>(ts);
      }
      return default(T);
    }
  }
}
