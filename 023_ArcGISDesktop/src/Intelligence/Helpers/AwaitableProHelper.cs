using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// The common ProHelper with its calls that are not awaited handing back their task (the node set dialog's form, which
    /// discards it): the exception of a failed call is wrapped with its caller, and the action afterwards runs either way.
    /// </summary>
    internal class AwaitableProHelper : ProHelper
    {
        internal static new Task NonAwaitCall(Func<Task> function, Action afterwards = null,
            [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0) =>
            Run(function, afterwards, callerName, callerFile, callerLine);

        internal static new Task NonAwaitCall(Task task, Action afterwards = null,
            [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0) =>
            Run(() => task, afterwards, callerName, callerFile, callerLine);

        private static async Task Run(Func<Task> function, Action afterwards, string callerName, string callerFile, int callerLine)
        {
            try
            {
                var task = function?.Invoke();
                if (task != null)
                    await task;
            }
            catch (Exception e)
            {
                throw new Exception($"Exception while waiting for a Task to complete. Caller: {callerName}, File: {callerFile}, Line: {callerLine}. See the inner exception for additional information.", e);
            }
            finally
            {
                afterwards?.Invoke();
            }
        }
    }
}
