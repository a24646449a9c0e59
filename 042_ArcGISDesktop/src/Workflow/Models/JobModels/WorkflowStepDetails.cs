namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Flat details of one workflow step, taken from a service response.
    /// </summary>
    internal class WorkflowStepDetails
    {
        //ID of the step
        public string StepID { get; internal set; }
        //Name of the step
        public string StepName { get; internal set; }
        //Description type of the step (html, url or pdf)
        public StepDescriptionType StepDescriptionType { get; internal set; }
        //Description of the step
        public string StepDescription { get; internal set; }
        //Assigned name of the step
        public string AssignedTo { get; internal set; }
        //Assigned type of the step
        public JobAssignmentType AssignedType { get; internal set; }
        //Execution type of the step
        public StepExecutionType ExecutionType { get; internal set; }
        //ProgID of the step if execution type is not None
        public string ProgID { get; internal set; }
        //Argument of the step in form of progid#argument
        public string Arguments { get; internal set; }
        //The notification types of the step, default is none
        public string NotificationType { get; internal set; }
    }

    /// <summary>
    /// Assignment of one path, identified by PathID.
    /// </summary>
    internal class WorkflowPath
    {
        public string PathID { get; internal set; }

        public string AssignedTo { get; internal set; }

        public JobAssignmentType AssignedType { get; internal set; }
    }
}
