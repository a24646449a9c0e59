/*
 * Blocks synchronous callers until an async delegate, started on the thread pool, has completed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public static class AsyncUtil
  {
    private static readonly TaskFactory _taskFactory = new TaskFactory(CancellationToken.None,
      TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
    public static void RunSync(Func<Task> task)
    {
      // Unwrap yields the inner task, and GetResult rethrows its first exception directly rather
      // than as an AggregateException.
      _taskFactory.StartNew(task).Unwrap().GetAwaiter().GetResult();
    }

    public static TResult RunSync<TResult>(Func<Task<TResult>> task)
    {
      return _taskFactory.StartNew(task).Unwrap().GetAwaiter().GetResult();
    }
  }
}
