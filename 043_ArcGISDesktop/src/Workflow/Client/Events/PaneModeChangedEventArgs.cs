/*
 * Event arguments carrying the pane's new PaneMode value.
 */
using System;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;

namespace ArcGIS.Desktop.Workflow.Client.Events;

internal class PaneModeChangedEventArgs : EventArgs
{
  public PaneMode PaneMode { get; set; }
}
