/*
 * Provides thread-placement helpers that skip dispatching in test mode. EnsureBackgroundThread
 * throws CalledOnWrongThreadException when called on the GUI thread. The ExecuteOnUI methods run a
 * delegate through the WPF application dispatcher, either asynchronously or blocking. In test mode
 * they invoke the delegate directly on the calling thread instead.
 */
using ArcGIS.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal static class ThreadUtilities
    {
        #region Public

        /// <summary>
        /// Ensures code is executed on a background thread. Throws an exception if not.
        /// </summary>
        /// <exception cref="CalledOnWrongThreadException"></exception>
        public static void EnsureBackgroundThread()
        {
            if (!FrameworkApplication.TestMode && QueuedTask.OnGUI)
            {
                throw new CalledOnWrongThreadException();
            }
        }

        public static Task<T> ExecuteOnUIAsync<T>(Func<T> f)
        {
            if (FrameworkApplication.TestMode)
            {
                // In test mode the delegate runs synchronously, and an exception it throws escapes
                // here rather than faulting the returned task.
                return Task.FromResult(f.Invoke());
            }
            return System.Windows.Application.Current.Dispatcher.InvokeAsync(f).Task;
        }

        public static Task ExecuteOnUIAsync(Action a)
        {
            if (FrameworkApplication.TestMode)
            {
                a.Invoke();
                return Task.FromResult(0);
            }
            return System.Windows.Application.Current.Dispatcher.InvokeAsync(a).Task;
        }

        public static void ExecuteOnUI(Action action)
        {
            if (FrameworkApplication.TestMode)
            {
                action.Invoke();
                return;
            }
            System.Windows.Application.Current.Dispatcher.Invoke(action);
        }

        public static Task<T> ExecuteOnUI<T>(Func<Task<T>> action)
        {
            if (FrameworkApplication.TestMode)
            {
                return action.Invoke();
            }
            // Dispatcher.Invoke blocks only until the function hands back its task; that task then
            // completes on its own.
            return System.Windows.Application.Current.Dispatcher.Invoke(action);
        }
        #endregion
    }
}
