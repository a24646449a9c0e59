using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// A read-only view over the product manager's tree nodes; changes to the wrapped list still
    /// reach bound views.
    /// </summary>
    internal class PMTreeNodeRO : ReadOnlyObservableCollection<IPMTreeNode>
    {
        public PMTreeNodeRO(ObservableCollection<IPMTreeNode> list) : base(list)
        {
        }
    }
}
