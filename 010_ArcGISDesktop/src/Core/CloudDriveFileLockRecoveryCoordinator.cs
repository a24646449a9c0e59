using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.SystemCore;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Thin orchestrator for the AGOL Drive periodic scan. It owns the reentrancy guard,
  /// marshals to the MCT, and applies the idle-deferral policy. All domain logic (how to
  /// detect locks, how to unlock) lives in the Core <see cref="CloudDriveManager"/>; the
  /// strings are localized here, where the UI context lives.
  /// </summary>
  internal sealed class CloudDriveFileLockRecoveryCoordinator
  {
    /// <summary>
    /// 0 when idle, 1 while a scan is queued or running; it is changed only through Interlocked.
    /// </summary>
    private int _scanRunning;

    /// <summary>
    /// Runs one scan-and-clear cycle.
    /// </summary>
    /// <param name="deferToIdle">
    /// If true the work is queued for a GUI idle slot (used by the periodic timer);
    /// if false it runs immediately (used by the cooperative and manual entry points).
    /// </param>
    /// <param name="priority">Idle priority used when <paramref name="deferToIdle"/> is true.</param>
    public Task CheckForLocksAndDiscardAsync(
      bool deferToIdle,
      FrameworkApplication.IdleActionPriority priority = default)
    {
      // Drop overlapping ticks: only one scan runs at a time.
      if (Interlocked.CompareExchange(ref _scanRunning, 1, 0) == 1)
        return Task.CompletedTask;

      // The guard stays set while the action waits for an idle slot, so ticks arriving meanwhile
      // are dropped as well.
      if (deferToIdle)
        return RunDeferredAsync(InternalCheckForLocksAndDiscardCoreAsync, priority);

      return InternalCheckForLocksAndDiscardCoreAsync();
    }

    /// <summary>Adapts <see cref="FrameworkApplication.QueueIdleAction(Action, FrameworkApplication.IdleActionPriority)"/> to a Task.</summary>
    private static Task RunDeferredAsync(Func<Task> action, FrameworkApplication.IdleActionPriority priority)
    {
      // Continuations of awaiters are not run inline on the idle callback when the result is set.
      var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
      FrameworkApplication.QueueIdleAction(async () =>
      {
        try
        {
          await action().ConfigureAwait(false);
          tcs.TrySetResult();
        }
        catch (Exception ex)
        {
          // Failures surface on the returned task rather than escaping the idle callback.
          tcs.TrySetException(ex);
        }
      }, priority);
      return tcs.Task;
    }

    private async Task InternalCheckForLocksAndDiscardCoreAsync()
    {
      try
      {
        // The cheap query runs first, without waiting on the MCT.
        if (!CloudDriveManager.HasDanglingLocks())
          return;

        // Only pay MCT cost when dangling locks actually exist.
        using (var progressor = EnsureProgressorSource())
        {
          // Unlocking runs on the MCT and reports through the progressor, which is disposed only
          // after the work completes.
          await QueuedTask.Run(() =>
          {
            CloudDriveManager.UnlockDanglingFileLocks(out string errorMessage);
          }, progressor.Progressor, TaskCreationOptions.None).ConfigureAwait(false);
        }
      }
      finally
      {
        // Reset even on failure or cancellation, so a broken scan never blocks every later tick.
        Interlocked.Exchange(ref _scanRunning, 0);
      }
    }

    /// <summary>
    /// A cancel from the progress display is forwarded to the Core unlock through the token
    /// registration below.
    /// </summary>
    private static CancelableProgressorSource EnsureProgressorSource(bool delayedShow = true)
    {
      var applicationStatusProgressBar = new CancelableProgressorSource(
        Resources.CloudDriveFileLockRecoveryView_Progressor_CheckingInFiles,
        Resources.CancellingMessage,
        delayedShow);

      var cts = applicationStatusProgressBar.CancellationTokenSource;
      var ct = cts.Token;

      //On cancellation from the progress dialog -> cancel the Core unlock.
      ct.Register(() =>
      {
        try
        {
          CloudDriveManager.CancelUnlockDanglingFileLocks();
        }
        catch
        {
          //Swallow any exceptions - We never want the cancel call to bring the system crashing down.
        }
      });

      return applicationStatusProgressBar;
    }
  }
}
