using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    /// <summary>
    /// Provides extensions to Task class in the form of Utility methods
    /// </summary>
    internal static class TaskExtensions
    {
        /// <summary>
        /// Ignores exceptions that may be thrown by current task and continues with the task on ContinueWith lambda
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Task IgnoreExceptionsAsync(this Task t, string msg = null)
        {
            // Because of OnlyOnFaulted, a task that succeeds or is cancelled cancels this
            // continuation, and awaiting it then throws TaskCanceledException.
            return t.ContinueWith(t2 =>
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    Logger.Log(() => msg, LOGTYPE.LOGTYPE_ERROR, "IgnoreExceptionsAsync");
                }
                //Ignore Exception
                Logger.Log(() => t2.Exception.Flatten().ToString(), LOGTYPE.LOGTYPE_ERROR, "IgnoreExceptionsAsync");
                // Marks every inner exception as handled so the fault is not rethrown and the
                // returned task completes normally.
                t2.Exception.Handle(x => true);
            },
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
