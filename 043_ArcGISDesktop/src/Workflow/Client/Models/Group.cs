/*
 * Holds a group's ID, name, thumbnail and assignable flag, set only within this assembly.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class Group
    {
        public string Id { get; internal set; }
        public string Name { get; internal set; }
        public bool IsAssignable { get; internal set; }
        public string Thumbnail { get; internal set; }
    }
}
