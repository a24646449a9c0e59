/*
 * Runs work through QueuedTask.Run with a progressor, except in test mode, where the delegate runs
 * synchronously on the calling thread and the progressor is ignored.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{

    /// <summary>
    /// Wraps <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/> to handle TestMode
    /// </summary>
    internal class WorkflowQueuedTask
    {
        public static Task Run(Action action, Progressor progressor)
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
                // Exceptions from action reach the caller directly instead of a faulted task, and
                // the returned task is already complete.
                action();
                return Task.CompletedTask;
            }
            return QueuedTask.Run(action, progressor);
        }
        public static Task<T> Run<T>(Func<T> function, Progressor progressor)
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return Task.FromResult(function());
            return QueuedTask.Run(function, progressor);
        }
        public static Task<T> Run<T>(Func<Task<T>> function, Progressor progressor)
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return function();
            return QueuedTask.Run(function, progressor);
        }
    }
}
