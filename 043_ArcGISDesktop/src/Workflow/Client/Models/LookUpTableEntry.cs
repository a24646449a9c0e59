/*
 * Pairs a lookup name with an integer value, both publicly settable.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    internal class LookUpTableEntry
    {
        public string LookUpName { get; set; }

        public int Value { get; set; }
    }
}
