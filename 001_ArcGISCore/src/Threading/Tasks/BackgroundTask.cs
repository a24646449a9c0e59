using ArcGIS.Core.Internal.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Core.Threading.Tasks
{
  /// <summary>
  /// Provides background task management using a background shared thread pool. 
  /// Background tasks run at a reduced priority to normal tasks (negotiated with the UI thread).
  /// </summary>
  /// <remarks>Should typically be used for network, storage, or other long running blocking calls. 
  /// The background thread pool is shared with the geoprocessing thread pool.</remarks>
  public static class BackgroundTask
  {
    /// <summary>Runs an action on a background thread in the pool, with no progress to report.</summary>
    static public Task Run(Action action) => Run(action, BackgroundProgressor.None);

    /// <summary>Runs a function on a background thread in the pool, with no progress to report.</summary>
    static public Task<T> Run<T>(Func<T> function) => Run(function, BackgroundProgressor.None);

    /// <summary>Runs a function on a background thread in the pool at the given priority, with no progress to report.</summary>
    static public Task<T> Run<T>(TaskPriority priority, Func<T> function) => Run(priority, function, BackgroundProgressor.None);

    /// <summary>
    /// Run a background task using an action.
    /// </summary>
    /// <param name="action">The action to run on a background thread in the pool.</param>
    /// <param name="progressor">Reports progress and cancellation requests.</param>
    /// <param name="options">Task continuation options</param>
    /// <returns></returns>
    static public Task Run(Action action, BackgroundProgressor progressor,
      TaskContinuationOptions options = TaskContinuationOptions.None)
    {
      // The bool type argument only satisfies the generic callback type, since an Action yields no
      // result.
      var bgCb = new BackgroundCallback<bool>(TaskPriority.normal, action, progressor, options);
      // The returned task belongs to the callback; it runs on the shared background pool, not the
      // .NET thread pool.
      return bgCb.Task;
    }

    /// <summary>
    /// Run a background task using an action. Provides a priority override for this task.
    /// </summary>
    /// <param name="priority">The priority to treat this particular task. High priority tasks can be used to offload work to a background thread while incurring 
    /// less delay. Use this with caution so as to not adversely affect the performance of the client application.</param>
    /// <param name="action">The action to run on a background thread in the pool.</param>
    /// <param name="progressor">Reports progress and cancellation requests.</param>
    /// <param name="options">Allows to specify optional behaviors for task creation and continuation.</param>
    /// <returns></returns>
    static public Task Run(TaskPriority priority, Action action, BackgroundProgressor progressor,
      TaskContinuationOptions options = TaskContinuationOptions.None)
    {
      var bgCb = new BackgroundCallback<bool>(priority, action, progressor, options);
      return bgCb.Task;
    }

    /// <summary>
    /// Run a background task using an action with a return. Provides a priority override for this task.
    /// </summary>
    /// <param name="priority">The priority to treat this particular task. High priority tasks can be used to offload work to a background thread while incurring 
    /// less delay. Use this with caution so as to not adversely affect the performance of the client application.</param>
    /// <param name="function">The function to run on a background thread in the pool.</param>
    /// <param name="progressor">Reports progress and cancellation requests.</param>
    /// <param name="options">Allows to specify optional behaviors for task creation and continuation.</param>
    /// <returns></returns>
    static public Task<T> Run<T>(TaskPriority priority, Func<T> function, BackgroundProgressor progressor,
      TaskContinuationOptions options = TaskContinuationOptions.None)
    {
      var bgCb = new BackgroundCallback<T>(priority, function, progressor, options);
      return bgCb.Task;
    }

    /// <summary>
    /// Run a background task using an action with a return. Normal priority.
    /// </summary>
    /// <param name="function">The function to run on a background thread in the pool.</param>
    /// <param name="progressor">Reports progress and cancellation requests.</param>
    /// <param name="options">Allows to specify optional behaviors for task creation and continuation.</param>
    /// <returns></returns>
    static public Task<T> Run<T>(Func<T> function, BackgroundProgressor progressor,
      TaskContinuationOptions options = TaskContinuationOptions.None)
    {
      // TaskPriority.normal is the default used by every overload that takes no priority.
      var bgCb = new BackgroundCallback<T>(TaskPriority.normal, function, progressor, options);
      return bgCb.Task;
    }

    /// <summary>
    /// Gets the current size of the pool.
    /// </summary>
    static public uint PoolSize
    {
      // The pool is shared with geoprocessing, so this size counts threads that also serve other
      // work.
      get { return DADFLib.TSGetSharedPoolSize(); }
    }

    /// <summary>
    /// Determines if the background thread pool is completely busy.
    /// </summary>
    static public bool Busy
    {
      // True means no pool thread is free, so newly queued work will wait until one becomes
      // available.
      get { return DADFLib.TSGetSharedPoolBusy(); }
    }

  }
}
