namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Where the execution of a job's step stands, as the job raises it to the job panes and
    /// their buttons (None: no execution to tell of).
    /// </summary>
    internal enum ExecutionStatus
    {
        None,
        NotExecuting,
        Running,
        WaitingForResponse,
        Stopped
    }
}
