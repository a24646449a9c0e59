using System;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    /// <summary>
    /// The step help windows opened from a job pane: job ID -> step ID -> window, as weak
    /// references, so that the windows still open can be closed when the workflow connection
    /// closes (WorkflowModule).
    /// </summary>
    internal class StepHelpJobPaneViewModel
    {
        protected static Dictionary<string, Dictionary<string, WeakReference<Window>>> popups_active =
            new Dictionary<string, Dictionary<string, WeakReference<Window>>>();

        /// <summary>
        /// Closes every step help window still alive; the map is cleared once afterwards.
        /// </summary>
        public static void CloseOpenWindows()
        {
            foreach (Dictionary<string, WeakReference<Window>> jobSteps in popups_active.Values)
            {
                foreach (WeakReference<Window> W in jobSteps.Values)
                {
                    if (W.TryGetTarget(out Window w))
                        w.Close();
                }
            }
            popups_active.Clear();
        }
    }
}
