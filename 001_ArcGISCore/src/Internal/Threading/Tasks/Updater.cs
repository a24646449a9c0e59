/*
 * A single Updater tracks BackgroundProgressor objects by int key in two concurrent dictionaries.
 * Unregistering moves a progressor from the registered set to the completed set.
 * RefreshTaskProgress fires a final update (true) on each completed progressor and drops it, then
 * a regular update (false) on each registered one. When Interop.IsRunningInElraVo returns false,
 * the constructor starts a lowest-priority background thread that refreshes every 500 ms;
 * otherwise callers must call RefreshTaskProgress themselves.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Core.Internal.Threading.Tasks
{
  ///<summary>Internal reset and progress capabilities for tasks.</summary>
  public class Updater
  {
    internal ConcurrentDictionary<int, BackgroundProgressor> _registeredProgressors = new ConcurrentDictionary<int, BackgroundProgressor>();
    internal ConcurrentDictionary<int, BackgroundProgressor> _completedProgressors = new ConcurrentDictionary<int, BackgroundProgressor>();

    internal Thread _updateThread;

    internal Updater()
    {
      // Set here rather than left to the static initializer, because the thread started below can
      // call RefreshTaskProgress before that initializer's assignment finishes.
      _theUpdater = this;

      var isInPro = Interop.IsRunningInElraVo();
      if (!isInPro)
      {
        _updateThread = new Thread(() =>
        {
          while (true)
          {
            Thread.Sleep(500);
            RefreshTaskProgress();
          }
        });
        _updateThread.TrySetApartmentState(ApartmentState.STA);
        _updateThread.IsBackground = true;
        _updateThread.Priority = ThreadPriority.Lowest;

        _updateThread.Name = "Background Progress Update Thread";
        _updateThread.Start();
      }
    }

    /// <summary>Call this method to initiate progressor notifications.</summary>
    public static void RefreshTaskProgress()
    {
      // Keys are gathered first and removed afterwards, so a progressor completed during the
      // firing loop stays queued for the next pass rather than being dropped unfired.
      List<int> finishedTasks = new List<int>();

      //handle our end of task funnies
      foreach (var kv in _theUpdater._completedProgressors)
      {
        kv.Value.FireUpdate(true);
        finishedTasks.Add(kv.Key);
      }
      //remove completed tasks
      foreach (var key in finishedTasks)
      {
        BackgroundProgressor progressor = null;
        _theUpdater._completedProgressors.TryRemove(key, out progressor);
      }
      //update
      foreach (var kv in _theUpdater._registeredProgressors)
      {
        kv.Value.FireUpdate(false);
      }
    }
    internal static Updater _theUpdater = new Updater();
    #region Internal

    internal static void RegisterProgressor(int key, BackgroundProgressor progressor)
    {
      _theUpdater._registeredProgressors.TryAdd(key, progressor);
    }

    internal static void UnregisterProgressor(int key)
    {
      BackgroundProgressor progressor = null;
      if (_theUpdater._registeredProgressors.TryRemove(key, out progressor))
      {
        _theUpdater._completedProgressors.TryAdd(key, progressor);
      }

    }

    internal static int RegisteredCount
    {
      get
      {
        return _theUpdater._registeredProgressors.Count;
      }
    }
    #endregion
  }
}
