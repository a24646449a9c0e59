using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    /// <summary>
    /// In test mode every helper runs the work inline on the calling thread; otherwise
    /// Application.Current must be set.
    /// </summary>
    internal static class ThreadUtilities
    {
        /// <summary>
        /// Schedules a UI bound task to be executed using the UI dispatcher scheduler
        /// </summary>
        /// <typeparam name="T">the return type of the func argument</typeparam>
        /// <param name="f">the 'function' that will be executed on the UI thread</param>
        /// <returns></returns>
        public static Task<T> ExecuteOnUIAsync<T>(Func<T> f)
        {
            // Here f runs synchronously, so its exception is thrown from this call instead of
            // faulting the returned task.
            if (Framework.FrameworkApplication.TestMode)
            {
                // in test mode, 'off-ui-thread' changes will be allowed
                return Task.FromResult(f());
            }
            return Application.Current.Dispatcher.InvokeAsync(f).Task;
        }

        /// <summary>
        /// Schedules a UI bound task to be executed using the UI dispatcher scheduler
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Task ExecuteOnUIAsync(Action a)
        {
            if (Framework.FrameworkApplication.TestMode)
            {
                // in test mode, 'off-ui-thread' changes will be allowed
                a.Invoke();
                return Task.FromResult(0);
            }
            // The task completes after the dispatcher has run the action, and an exception from
            // the action surfaces through the task.
            return Application.Current.Dispatcher.InvokeAsync(a).Task;
        }

        /// <summary>
        /// Synchronously Executes the specified action on the UI thread
        /// </summary>
        /// <param name="action"></param>
        public static void ExecuteOnUI(Action action)
        {
            if (Framework.FrameworkApplication.TestMode)
            {
                // in test mode, 'off-ui-thread' changes will be allowed
                action.Invoke();
                return;
            }
            // Blocks the caller until the UI thread has run the action; exceptions from it are
            // rethrown here.
            Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Asynchronously Executes the specified action on the UI thread
        /// </summary>
        /// <param name="action"></param>
        public static void BeginExecuteOnUI(Action action)
        {
            // In test mode this runs synchronously, unlike the dispatcher path below.
            if (Framework.FrameworkApplication.TestMode)
            {
                // in test mode, 'off-ui-thread' changes will be allowed
                action.Invoke();
                return;
            }
            // Returns before the action runs, so the caller sees neither its completion nor its
            // exceptions.
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
