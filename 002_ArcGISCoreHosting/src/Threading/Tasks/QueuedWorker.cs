using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;


namespace ArcGIS.Core.Hosting.Threading.Tasks
{
  /// <summary>
  /// Provides a subset of TPL System.Threading.Tasks.Task-like APIs wrapping an observed background queued worker thread
  /// useful for host applications with managed code needed to interop in a similar fashion to ArcGIS.CoreHost/Core.
  /// </summary>

  public static class QueuedWorker
  {
    /// <summary>
    /// Pool number passed to the native busy query for the queued worker pool.
    /// </summary>
    private const int QueuedWorkerPool = 2;

    private static int _workerTID;

    /// <summary>
    /// Queues a first task that records the worker's managed thread id; until that task runs,
    /// _workerTID stays -1 and OnWorker is false on every thread.
    /// </summary>
    static QueuedWorker()
    {
      _workerTID = -1;
      BackgroundTask.Run(TaskPriority.QueuedWorker, () => { _workerTID = Thread.CurrentThread.ManagedThreadId; }, ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None, System.Threading.Tasks.TaskContinuationOptions.None);
    }

    /// <summary>
    /// Is queued worker thread is busy executing, true if so, otherwise false.
    /// </summary>
    public static bool Busy
    {
      get
      {
        return TSGetSharedPoolBusyEx(QueuedWorkerPool);
      }
    }

    /// <summary>
    /// Query if currently executing on queued worker thread.
    /// </summary>
    /// <value><c>true</c> if on worker; otherwise, <c>false</c>.</value>
    public static bool OnWorker
    {
      get
      {
        return (_workerTID == Thread.CurrentThread.ManagedThreadId);
      }
    }


    /// <summary>
    /// This does nothing and always reports success, whatever the timeout.
    /// </summary>
    public static bool Shutdown(int timeout)
    {
      return true;
    }

    public static Task Run(Action action)
    {
      return BackgroundTask.Run(TaskPriority.QueuedWorker, action, ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None, System.Threading.Tasks.TaskContinuationOptions.None);
    }

    public static Task Run(Action action, CancellationToken cancellationToken)
    {
      //Note: there is no ContinueOnBackgroundThread, UISynchronizationContext etc as that would be implied by the threading model

      BackgroundProgressorSource ps = new BackgroundProgressorSource();
      // Forwards caller cancellation to the progressor's token source. The registration is
      // disposed when the work ends.
      CancellationTokenRegistration registration = cancellationToken.Register(() => { ps.CancellationTokenSource.Cancel(); });

      // All overloads use the QueuedWorker priority, so work runs one item at a time on the same
      // background worker thread.
      Task task = BackgroundTask.Run(TaskPriority.QueuedWorker, action, ps.Progressor, System.Threading.Tasks.TaskContinuationOptions.None);
      task.ContinueWith(t => registration.Dispose(), TaskScheduler.Default);
      return task;
    }

    public static Task<T> Run<T>(Func<T> function)
    {
      return BackgroundTask.Run(TaskPriority.QueuedWorker, function, ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None, System.Threading.Tasks.TaskContinuationOptions.None);
    }

    public static Task<T> Run<T>(Func<T> function, CancellationToken cancellationToken)
    {
      BackgroundProgressorSource ps = new BackgroundProgressorSource();
      CancellationTokenRegistration registration = cancellationToken.Register(() => { ps.CancellationTokenSource.Cancel(); });

      Task<T> task = BackgroundTask.Run(TaskPriority.QueuedWorker, function, ps.Progressor, System.Threading.Tasks.TaskContinuationOptions.None);
      task.ContinueWith(t => registration.Dispose(), TaskScheduler.Default);
      return task;
    }

    [DllImport("DADFLib.dll")]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool TSGetSharedPoolBusyEx([MarshalAs(UnmanagedType.I4)] int poolType);

  }

}
