using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Models.Queries
{
    /// <summary>
    /// Builds the query tree from the job service's callbacks, which name each folder and query
    /// with the id of the folder it lies in (0 for the top). A folder is named before what lies
    /// in it.
    /// </summary>
    internal class QueryTreeBuilder
    {
        private readonly Dictionary<int, QueryContainer> containers = new Dictionary<int, QueryContainer>();

        internal QueryContainer AddContainer(int parentID, int containerID, string containerName, bool isUserQueryContainer)
        {
            QueryContainer container = new QueryContainer(containerID, containerName, isUserQueryContainer);
            containers[containerID] = container;
            if (parentID != 0 && containers.TryGetValue(parentID, out QueryContainer parent))
                parent.InternalChildren.Add(container);
            return container;
        }

        internal void AddQuery(int parentID, int queryID, string queryName, bool isUserQuery)
        {
            if (containers.TryGetValue(parentID, out QueryContainer parent))
                parent.InternalChildren.Add(new QueryNode(queryID, queryName, isUserQuery));
        }

        /// <summary>
        /// Forgets the folders of the tree built last; the tree itself stays with its holders.
        /// </summary>
        internal void Reset()
        {
            containers.Clear();
        }
    }
}
