/*
 * Tests the queued-task runner. Work sent to it is expected to run one item at a time, in
 * submission order, on a single thread that is not the test's, and OnWorker is true only on that
 * thread. Further tests cover returning to the queue after an await, a nested Run from the queue,
 * and passing exceptions and cancellation through. They also cover a progress dialog shown during
 * a run, and idle actions queued on the framework model.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class QueuedTaskTests
  {
    [Fact]
    public async Task Run_RunsQueuedWorkInOrderOnTheQueuesOwnThread()
    {
      var seen = new List<(int Index, int Thread, bool OnWorker)>();
      var tasks = new List<Task>();
      for (int i = 0; i < 3; i++)
      {
        int index = i;
        tasks.Add(QueuedTask.Run(() =>
        {
          // Earlier items sleep longer (20, 15, 10 ms), so if the items ran in parallel the later
          // ones would finish first and the order check would fail.
          Thread.Sleep(20 - index * 5);
          // The lock guards the shared list in case callbacks run on different threads.
          lock (seen) seen.Add((index, Environment.CurrentManagedThreadId, QueuedTask.OnWorker));
        }));
      }
      await Task.WhenAll(tasks);

      Assert.Equal(new[] { 0, 1, 2 }, seen.ConvertAll(s => s.Index));
      Assert.All(seen, s => Assert.True(s.OnWorker));
      // A set of the recorded thread IDs with a single element means every item ran on the same
      // thread.
      Assert.Single(new HashSet<int>(seen.ConvertAll(s => s.Thread)));
      Assert.NotEqual(Environment.CurrentManagedThreadId, seen[0].Thread);
      // Back on the test's side of the await, the flag reads false.
      Assert.False(QueuedTask.OnWorker);
    }

    [Fact]
    public async Task Run_AsyncWorkComesBackToTheQueueAfterAnAwait()
    {
      bool afterAwait = await QueuedTask.Run(async () =>
      {
        await Task.Delay(10);
        return QueuedTask.OnWorker;
      });

      Assert.True(afterAwait);
    }

    [Fact]
    public async Task Run_CalledFromTheQueueRunsAtOnceInsteadOfWaitingBehindItself()
    {
      // The inner Run is made from the queue's own thread and blocked on with Result; the test
      // expects 42 rather than a hang, so a Run from the queue has to run its work at once.
      int result = await QueuedTask.Run(() => QueuedTask.Run(() => 41 + 1).Result);

      Assert.Equal(42, result);
    }

    [Fact]
    public async Task Run_PassesTheWorksExceptionToTheCaller()
    {
      await Assert.ThrowsAsync<InvalidOperationException>(() => QueuedTask.Run(() => throw new InvalidOperationException()));
    }

    [Fact]
    public async Task Run_WithACanceledProgressorDoesNotRunTheWork()
    {
      var source = new CancelableProgressorSource();
      // The progressor is canceled before Run is called, so the work must be skipped and the
      // returned task must end with a cancellation exception.
      source.CancellationTokenSource.Cancel();
      bool ran = false;

      await Assert.ThrowsAnyAsync<OperationCanceledException>(() => QueuedTask.Run(() => { ran = true; }, source.Progressor));
      Assert.False(ran);
    }

    [Fact]
    public async Task CheckCanceled_StopsWorkWhoseProgressorIsCanceledWhileItRuns()
    {
      var source = new CancelableProgressorSource();
      var started = new ManualResetEventSlim();
      Task work = QueuedTask.Run(() =>
      {
        Assert.Same(source.Progressor, Progressor.Current);
        started.Set();
        // The loop never ends by itself; only CheckCanceled throwing once the progressor is
        // canceled stops it.
        while (true)
        {
          Thread.Sleep(5);
          QueuedTask.CheckCanceled();
        }
      }, source.Progressor);

      // Waiting for the start makes the cancel reach work that is already running, not work that
      // hasn't begun.
      started.Wait(TimeSpan.FromSeconds(5));
      source.CancellationTokenSource.Cancel();

      await Assert.ThrowsAnyAsync<OperationCanceledException>(() => work);
    }

    [Fact]
    public async Task Progressor_ShowsItsDialogWhileTheWorkRunsAndPassesProgressOn()
    {
      var dialog = new ProgressDialog("Copying", "Canceling", 10, false);
      var source = new ProgressorSource(dialog);
      bool shownWhileRunning = false;

      await QueuedTask.Run(() =>
      {
        shownWhileRunning = dialog.IsShown;
        source.Progressor.Value = 25;
        source.Progressor.Status = "half";
      }, source.Progressor);

      Assert.True(shownWhileRunning);
      Assert.False(dialog.IsShown);
      // The dialog was made with 10 and the progressor was given 25, yet the dialog is expected to
      // report 10.
      Assert.Equal(10u, dialog.Value);
      Assert.Equal("half", dialog.Status);
    }
  
    [Fact]
    public async Task QueueIdleAction_RunsTheActionsInOrderOffTheCallersThreadWithoutADispatcher()
    {
      var seen = new List<(int Index, int Thread)>();
      var done = new TaskCompletionSource<bool>();

      for (int i = 0; i < 3; i++)
      {
        int index = i;
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(() =>
        {
          lock (seen) seen.Add((index, Environment.CurrentManagedThreadId));
          if (index == 2) done.SetResult(true);
        });
      }
      // The bounded wait makes a lost idle action fail the test after five seconds instead of
      // hanging it.
      await done.Task.WaitAsync(TimeSpan.FromSeconds(5));

      Assert.Equal(new[] { 0, 1, 2 }, seen.ConvertAll(s => s.Index));
      Assert.Single(new HashSet<int>(seen.ConvertAll(s => s.Thread)));
      Assert.NotEqual(Environment.CurrentManagedThreadId, seen[0].Thread);
    }
  }
}
