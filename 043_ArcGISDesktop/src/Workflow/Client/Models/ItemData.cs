/*
 * Holds one item ID, used to refer to a stored item.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class ItemData
    {
        public string ItemId { get; set; }
    }
}
