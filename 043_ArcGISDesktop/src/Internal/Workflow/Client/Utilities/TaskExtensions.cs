using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal static class TaskExtensions
    {

        /// <summary>
        /// Ignores exceptions
        /// </summary>
        /// <param name="t">task with exception</param>
        /// <param name="msg">string log msg (optional)</param>
        /// <returns>Task</returns>
        public static Task IgnoreExceptionsAsync(this Task t, string msg = null)
        {
            // The continuation runs only when t faults. If t succeeds or is cancelled, the
            // returned task is cancelled, not completed.
            return t.ContinueWith(t2 =>
            {
                if (!string.IsNullOrEmpty(msg))
                {//log this
                    Logger.Log(() => msg, Logger.LogLevel.Debug, "IgnoreExceptionsAsync");
                }
                // The full flattened exception is logged at Debug level before it is marked
                // handled.
                Logger.Log(() => t2.Exception.Flatten().ToString(), Logger.LogLevel.Debug, "IgnoreExceptionsAsync");
                // Handling every inner exception marks the fault as observed, so it is never
                // rethrown as an unobserved task exception.
                t2.Exception.Handle(x => true);//true indicates that we have handled the exception
                //can check exception is X type - return false for unhandled
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
