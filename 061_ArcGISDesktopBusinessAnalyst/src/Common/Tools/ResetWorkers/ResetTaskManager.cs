using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ResetWorkers
{
  /// <summary>
  /// Makes reset workers: work that a new request restarts, so a burst of requests runs it once.
  /// </summary>
  internal static class ResetTaskManager
  {
    /// <summary>A worker that runs its work on the UI thread (at once when there is no application).</summary>
    public static IResetWorker CreateUIResetWorker(Func<Task> work)
    {
      return new UIResetWorker(work);
    }

    private sealed class UIResetWorker : IResetWorker
    {
      private readonly Func<Task> _work;
      private CancellationTokenSource _pending;

      public UIResetWorker(Func<Task> work)
      {
        _work = work;
      }

      /// <summary>Runs the work once the delay passed with no newer request; a newer one drops this one.</summary>
      public void RunWithDelay(int millisecondsDelay = 100)
      {
        var pending = new CancellationTokenSource();
        Interlocked.Exchange(ref _pending, pending)?.Cancel();
        Task.Delay(millisecondsDelay, pending.Token).ContinueWith(_ => RunAsync(), pending.Token,
          TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
      }

      public Task RunAsync()
      {
        var dispatcher = Application.Current?.Dispatcher;
        if (dispatcher == null || dispatcher.CheckAccess())
          return _work();
        return dispatcher.InvokeAsync(_work).Task.Unwrap();
      }
    }
  }
}
