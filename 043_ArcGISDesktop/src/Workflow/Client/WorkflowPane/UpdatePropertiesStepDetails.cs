namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
}
