using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class KnowledgeGraphListViewModel
    {
        /// <summary>The investigation view's data connection, the one its query helper and results read.</summary>
        internal CIMWorkspaceConnection DataConnection => _parent?.DataConnection;
    }
}
