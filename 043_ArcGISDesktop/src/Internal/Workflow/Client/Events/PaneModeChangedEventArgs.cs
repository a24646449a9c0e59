/*
 * Carries the new WorkflowPane.PaneMode to handlers of a pane-mode change.
 */
using System;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Events
{
    internal class PaneModeChangedEventArgs : EventArgs
    {
        public WorkflowPane.PaneMode PaneMode { get; set; }
    }
}
