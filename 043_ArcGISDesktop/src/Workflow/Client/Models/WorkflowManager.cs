namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Base of the jobs and notification managers: the module whose connection, api factory and message handler they use.
    /// </summary>
    internal abstract class WorkflowManager
    {
        protected WorkflowManager(IWorkflowClientModule workflowModule)
        {
            WorkflowModuleInstance = workflowModule;
        }

        /// <summary>
        /// The module handed in when the manager was made (the running module, or a test's).
        /// </summary>
        protected IWorkflowClientModule WorkflowModuleInstance { get; }
    }
}
