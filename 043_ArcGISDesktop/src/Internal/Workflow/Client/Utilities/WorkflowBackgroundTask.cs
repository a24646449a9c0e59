/*
 * Runs work through BackgroundTask.Run with the given progressor and continuation options, except
 * in test mode, where Task.Run is used and both progressor and options are ignored.
 */
using ArcGIS.Core.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{

    /// <summary>
    /// Wraps <see cref="ArcGIS.Core.Threading.Tasks.BackgroundTask"/> to handle TestMode
    /// </summary>
    internal partial class WorkflowBackgroundTask
    {
        public static Task Run(Action action, BackgroundProgressor progressor, TaskContinuationOptions options = TaskContinuationOptions.None)
        {
            // Test mode still runs the work on a thread-pool thread, so callers keep asynchronous
            // behaviour.
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return Task.Run(action);
            return BackgroundTask.Run(action, progressor, options);
        }
        public static Task<T> Run<T>(Func<T> function, BackgroundProgressor progressor, TaskContinuationOptions options = TaskContinuationOptions.None)
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return Task.Run(function);
            return BackgroundTask.Run(function, progressor, options);
        }
    }
}
