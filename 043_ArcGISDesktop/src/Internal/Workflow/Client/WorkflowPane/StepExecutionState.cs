namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
	/// <summary>
	/// Where a job's step stands in its run, as the pane's cards and the job's current steps keep it:
	/// a step not yet reached is Pending (NotYetBegun where the job's details list it).
	/// </summary>
	internal enum StepExecutionState
	{
		Pending, NotYetBegun, Active, Starting, Running, Paused, Error, Stopped, Stopping, StepInfoRequired, Hold, ScheduledHold
	}
}
