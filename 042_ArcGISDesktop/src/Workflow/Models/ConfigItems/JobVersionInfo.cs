
/*
 * Records a version tied to a data workspace ID: its full and short name, parent, owner, access
 * level and whether it has been created.
 */
namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    internal class JobVersionInfo
    {
        public string DataWorkspaceID { get; internal set; }

        public string FullName { get; internal set; }

        public string Name { get; internal set; }

        public string Parent { get; internal set; }

        public VersionAccessLevel Access { get; internal set; }

        public bool Created { get; internal set; }

        public string Owner { get; internal set; }
    }
}
