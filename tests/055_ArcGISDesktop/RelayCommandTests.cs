using System.Threading;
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

      Assert.Equal(1, told);
    }

    [Fact]
    public void CanExecute_NotSync_AnswersTheLastResultAndTellsWhenTheWorkedOutOneDiffers()
    {
      var changed = new ManualResetEventSlim();
      var ran = new ManualResetEventSlim();
      var command = new RelayCommand(() => ran.Set(), () => true, execSync: false, canExecSync: false);
      command.CanExecuteChanged += (s, e) => changed.Set();

      Assert.False(command.CanExecute(null));
      Assert.True(changed.Wait(5000));
      Assert.True(command.CanExecute(null));

      command.Execute(null);
      Assert.True(ran.Wait(5000));
    }

    private class QueueContext : SynchronizationContext
    {
      public readonly System.Collections.Generic.Queue<(SendOrPostCallback, object)> Posted = new();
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
        var (callback, state) = Assert.Single(context.Posted);
        callback(state);
        Assert.Equal(1, runs);
      }
      finally
      {
        SynchronizationContext.SetSynchronizationContext(previous);
      }
    }
  }
}
