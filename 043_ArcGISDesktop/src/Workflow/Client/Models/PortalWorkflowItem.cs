/*
 * Holds a title and an ID, both freely settable.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class PortalWorkflowItem
    {
        public string Title { get; set; }
        public string ID { get; set; }
    }
}
