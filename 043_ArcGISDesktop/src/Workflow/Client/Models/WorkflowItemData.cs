/*
 * Pairs a group ID with four item references: cleanup task, workflow schema, locations and view
 * schema.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class WorkflowItemData
    {
        public string GroupId { get; set; }
        public ItemData CleanupTask { get; set; }
        public ItemData WorkflowSchema { get; set; }
        public ItemData WorkflowLocations { get; set; }
        public ItemData ViewSchema { get; set; }
    }
}
