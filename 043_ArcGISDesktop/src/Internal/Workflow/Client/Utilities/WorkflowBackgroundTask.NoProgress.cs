using System;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal partial class WorkflowBackgroundTask
    {
        /// <summary>Runs the action in the background with no progress shown.</summary>
        public static Task Run(Action action) => Run(action, BackgroundProgressor.None);

        /// <summary>Runs the function in the background with no progress shown.</summary>
        public static Task<T> Run<T>(Func<T> function) => Run(function, BackgroundProgressor.None);
    }
}
