/*
 * Tests the relay command: its action and condition, Disconnect turning it off, and change
 * notifications. It also covers a condition worked out asynchronously, an action posted to the
 * caller's synchronization context, and flag forms that keep the command disabled while it runs.
 * Most tests hand the command captured locals or events and read them back to see whether, when
 * and where the action ran.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class RelayCommandTests
  {
    [Fact]
    public void Execute_CallsTheActionAndCanExecuteTheCondition()
    {
      object received = null;
      bool allowed = false;
      var command = new RelayCommand(p => received = p, () => allowed);

      // CanExecute reads the condition on each call: false, then true once the captured flag
      // changes.
      Assert.False(command.CanExecute(null));
      allowed = true;
      Assert.True(command.CanExecute(null));
      command.Execute("layer");
      Assert.Equal("layer", received);
    }

    [Fact]
    public void Disconnect_StopsTheCommand()
    {
      int runs = 0;
      var command = new RelayCommand(() => runs++);

      command.Disconnect();

      // After Disconnect, CanExecute answers false and Execute does not run the action.
      Assert.False(command.CanExecute(null));
      command.Execute(null);
      Assert.Equal(0, runs);
    }

    [Fact]
    public void RaiseCanExecuteChanged_TellsTheListenersUntilTheCommandIsDetached()
    {
      int told = 0;
      var command = new RelayCommand(() => { });
      command.CanExecuteChanged += (s, e) => told++;

      command.RaiseCanExecuteChanged();
      command.Disconnect();
      command.RaiseCanExecuteChanged();

      // Only one notification arrives, because the raise after Disconnect reaches no listener.
      Assert.Equal(1, told);
    }

    [Fact]
    public void CanExecute_NotSync_AnswersTheLastResultAndTellsWhenTheWorkedOutOneDiffers()
    {
      var changed = new ManualResetEventSlim();
      var ran = new ManualResetEventSlim();
      var command = new RelayCommand(() => ran.Set(), () => true, execSync: false, canExecSync: false);
      command.CanExecuteChanged += (s, e) => changed.Set();

      // With canExecSync false, the first call answers the stored result, false. When the
      // condition's true is worked out and differs, CanExecuteChanged fires, and the next call
      // answers true.
      Assert.False(command.CanExecute(null));
      Assert.True(changed.Wait(5000));
      Assert.True(command.CanExecute(null));

      // With execSync false, the test waits on an event rather than checking right after the call.
      command.Execute(null);
      Assert.True(ran.Wait(5000));
    }

    private class QueueContext : SynchronizationContext
    {
      public readonly System.Collections.Generic.Queue<(SendOrPostCallback, object)> Posted = new();
      /// <summary>
      /// Post only queues the callback, so the test can see that nothing ran during Execute and
      /// then run it by hand.
      /// </summary>
      public override void Post(SendOrPostCallback d, object state) => Posted.Enqueue((d, state));
    }

    // A command made with showAsync runs its action once the invoking thread gets back to its queue.
    [Fact]
    public void Execute_ShowAsync_RunsTheActionAfterTheCallOnTheInvokingContext()
    {
      var previous = SynchronizationContext.Current;
      var context = new QueueContext();
      SynchronizationContext.SetSynchronizationContext(context);
      try
      {
        int runs = 0;
        new RelayCommand(() => runs++, () => true, showAsync: true).Execute(null);
        Assert.Equal(0, runs);
        // Exactly one callback is expected to have been posted; invoking it is what runs the
        // action.
        var (callback, state) = Assert.Single(context.Posted);
        callback(state);
        Assert.Equal(1, runs);
      }
      finally
      {
        // Restores the thread's earlier context so later code on this thread doesn't post into the
        // test queue.
        SynchronizationContext.SetSynchronizationContext(previous);
      }
    }

    // The flag forms that the parts' view models call: isSingleUse (the pop-up expressions) disables the
    // command while its action runs; isExclusive (the relationship manager) keeps it disabled until the task
    // of its run ends, and tells its listeners then.
    [Fact]
    public async Task FlagForms_DisableTheCommandWhileItsRunIsUnderWay()
    {
      bool? enabledWhileRunning = null;
      RelayCommand singleUse = null;
      // The action reads CanExecute on its own command, which must answer false mid-run. singleUse
      // is assigned before Execute, so the captured variable already holds the command.
      singleUse = new RelayCommand(() => enabledWhileRunning = singleUse.CanExecute(null), () => true,
        isSingleUse: true, isExecuteOnUIThread: true);
      singleUse.Execute(null);
      Assert.False(enabledWhileRunning);
      // Once the action has returned, the command is enabled again.
      Assert.True(singleUse.CanExecute(null));

      var release = new TaskCompletionSource<bool>();
      var ended = new TaskCompletionSource<bool>();
      RelayCommand exclusive = null;
      // The action awaits release, so its run stays under way until the test completes that
      // source.
      exclusive = new RelayCommand(async obj => await release.Task, obj => true, canExecuteOnBusy: true, isExclusive: true);
      // The first notification records CanExecute at that moment; TrySetResult ignores any later
      // ones.
      exclusive.CanExecuteChanged += (s, e) => ended.TrySetResult(exclusive.CanExecute(null));
      exclusive.Execute(null);
      // The command is still disabled while the action waits on release.
      Assert.False(exclusive.CanExecute(null));
      release.SetResult(true);
      Assert.True(await ended.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }
  }
}
