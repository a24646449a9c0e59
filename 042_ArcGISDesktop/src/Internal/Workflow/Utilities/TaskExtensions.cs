/*
 * The continuation runs only if the task faults. It logs the optional message and the flattened
 * exception, then marks every inner exception handled so the fault is not rethrown as unobserved.
 * When the task does not fault, the returned continuation ends canceled.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class TaskExtensions
    {
        public static Task IgnoreExceptionsAsync(this Task t, string msg = null)
        {
            return t.ContinueWith(t2 =>
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    Logger.Log(() => msg, 5);
                }
                Logger.Log(() => t2.Exception.Flatten().ToString(), 5);
                t2.Exception.Handle(x => true);
            }, TaskContinuationOptions.OnlyOnFaulted);
            //careful with this; make sure listening for client cancel also
        }
    }
}
