using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Threading.Tasks
{
  /// <summary>
  /// The framework's task queue. Work given to Run goes into one queue and runs in order on the
  /// queue's own worker thread, so no two queued tasks ever run at once; continuations after an
  /// await inside the work come back to the same thread.
  /// </summary>
  public static class QueuedTask
  {
    private static readonly Lazy<FrameworkScheduler> _worker =
      new Lazy<FrameworkScheduler>(() => new FrameworkScheduler("QueuedTask"), LazyThreadSafetyMode.ExecutionAndPublication);
    private static TaskScheduler _uiScheduler;

    private static FrameworkScheduler Worker => _worker.Value;

    /// <summary>True on the queue's worker thread.</summary>
    public static bool OnWorker => _worker.IsValueCreated && Thread.CurrentThread == _worker.Value.Thread;

    /// <summary>True on the application's UI thread.</summary>
    public static bool OnGUI
    {
      get
      {
        if (FrameworkScheduler.IsTestMode)
          return Thread.CurrentThread == FrameworkScheduler.TestUIScheduler.Thread;
        return WithoutWpf(DispatcherCheckAccess, false);
      }
    }

    /// <summary>True while the queue runs a task or has tasks waiting.</summary>
    public static bool Busy => _worker.IsValueCreated && _worker.Value.IsBusy;

    /// <summary>
    /// The scheduler of the UI thread: the application dispatcher's, or in test mode (or while
    /// there is no application) a <see cref="FrameworkScheduler"/> of its own.
    /// </summary>
    public static TaskScheduler UIScheduler
    {
      get
      {
        if (FrameworkScheduler.IsTestMode)
          return FrameworkScheduler.TestUIScheduler;
        if (_uiScheduler == null)
          _uiScheduler = WithoutWpf(DispatcherScheduler, null);
        return _uiScheduler ?? FrameworkScheduler.TestUIScheduler;
      }
    }

    /// <summary>Runs a call that needs WPF; where the WPF runtime is absent it gives the fallback.</summary>
    private static T WithoutWpf<T>(Func<T> call, T fallback)
    {
      try
      {
        return call();
      }
      catch (System.IO.FileNotFoundException)
      {
        return fallback;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool DispatcherCheckAccess()
    {
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      return dispatcher != null && dispatcher.CheckAccess();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static TaskScheduler DispatcherScheduler()
    {
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      if (dispatcher == null)
        return null;
      SynchronizationContext previous = SynchronizationContext.Current;
      try
      {
        SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(dispatcher));
        return TaskScheduler.FromCurrentSynchronizationContext();
      }
      finally
      {
        SynchronizationContext.SetSynchronizationContext(previous);
      }
    }

    /// <summary>Returns a finished task with the given result.</summary>
    public static Task<T> FromResult<T>(T result) => Task.FromResult(result);

    /// <summary>
    /// Throws OperationCanceledException when the progressor of the running task has been canceled.
    /// </summary>
    public static void CheckCanceled()
    {
      if (Progressor.Current is CancelableProgressor cancelable)
        cancelable.CancellationToken.ThrowIfCancellationRequested();
    }

    public static Task Run(Action action, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run(action, null, creationFlags);

    public static Task Run(Action action, Progressor progressor, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run(new Func<object>(() => { action(); return null; }), progressor, creationFlags);

    public static Task<T> Run<T>(Func<T> function, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run(function, null, creationFlags);

    public static Task<T> Run<T>(Func<T> function, Progressor progressor, TaskCreationOptions creationFlags = TaskCreationOptions.None)
    {
      if (function == null)
        throw new ArgumentNullException(nameof(function));
      if (OnWorker)
      {
        // Already on the queue: run now, as waiting behind itself would never end.
        try
        {
          return Task.FromResult(RunWith(function, progressor));
        }
        catch (OperationCanceledException ex)
        {
          return Task.FromCanceled<T>(ex.CancellationToken.IsCancellationRequested ? ex.CancellationToken : new CancellationToken(true));
        }
        catch (Exception ex)
        {
          return Task.FromException<T>(ex);
        }
      }
      CancellationToken token = (progressor as CancelableProgressor)?.CancellationToken ?? CancellationToken.None;
      return Task.Factory.StartNew(() => RunWith(function, progressor), token, creationFlags, Worker);
    }

    public static Task Run(Func<Task> function, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run(function, null, creationFlags);

    public static Task Run(Func<Task> function, Progressor progressor, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run<Task>(function, progressor, creationFlags).Unwrap();

    public static Task<T> Run<T>(Func<Task<T>> function, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run(function, null, creationFlags);

    public static Task<T> Run<T>(Func<Task<T>> function, Progressor progressor, TaskCreationOptions creationFlags = TaskCreationOptions.None)
      => Run<Task<T>>(function, progressor, creationFlags).Unwrap();

    private static T RunWith<T>(Func<T> function, Progressor progressor)
    {
      if (progressor == null)
        return function();
      Progressor previous = Progressor.Current;
      Progressor.Current = progressor;
      progressor.Start();
      try
      {
        CheckCanceled();
        T result = function();
        if (result is Task task)
          task.ContinueWith(_ => progressor.Stop(), TaskScheduler.Default);
        else
          progressor.Stop();
        return result;
      }
      catch
      {
        progressor.Stop();
        throw;
      }
      finally
      {
        Progressor.Current = previous;
      }
    }
  }
}
