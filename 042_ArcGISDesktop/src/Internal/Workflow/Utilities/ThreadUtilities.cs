/*
 * Runs code on the WPF UI thread through the application dispatcher, or directly on the calling
 * thread when the framework is in test mode. The async forms return a task for the queued work. Of
 * the obsolete forms, one blocks until the work finishes and the other only queues it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class ThreadUtilities
    {

        public static Task<T> ExecuteOnUIAsync<T>(Func<T> f)
        {
            // In test mode, f runs synchronously before any task exists, so an exception from f is
            // thrown by this call itself rather than through the returned task.
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return Task.FromResult(f());
            else
                return Application.Current.Dispatcher.InvokeAsync(f).Task;
        }


        public static Task ExecuteOnUIAsync(Action a)
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
                a();
                return Task.FromResult(0);
            }
            else
                return Application.Current.Dispatcher.InvokeAsync(a).Task;
        }

        // for quick switching in calling code
        [Obsolete("Use ExecuteOnUIAsync")]
        public static void ExecuteOnUI(Action action)
        {
            if (Framework.FrameworkApplication.TestMode)
                action();
            else
                Application.Current.Dispatcher.Invoke((Action)action);
        }

        [Obsolete("Use ExecuteOnUIAsync")]
        public static void BeginExecuteOnUI(Action action)
        {
            if (Framework.FrameworkApplication.TestMode)
                action();
            else
                Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
