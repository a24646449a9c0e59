/*
 * Lets an already started task run unawaited while ProHelper wraps any failure with the caller's
 * member, file and line and runs an optional follow-up action.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>The intelligence parts start a task without awaiting it as task.NonAwaitCall(...).</summary>
    internal static class ExtensionsForTask
    {
        /// <summary>
        /// The caller attributes fill the last three parameters, so callers leave them out.
        /// </summary>
        internal static void NonAwaitCall(this Task task, Action afterwards = null,
            [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
            => ProHelper.NonAwaitCall(task, afterwards, callerName, callerFile, callerLine);
    }
}
