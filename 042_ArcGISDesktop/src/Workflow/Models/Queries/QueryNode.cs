using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Models.Queries
{
    /// <summary>
    /// A saved query in the tree of a connection's job queries.
    /// </summary>
    internal class QueryNode
    {
        internal QueryNode(int id, string name, bool isUserQuery)
        {
            ID = id;
            Name = name;
            IsUserQuery = isUserQuery;
        }

        public int ID { get; }

        public string Name { get; }

        /// <summary>
        /// The query belongs to the current user rather than to everyone.
        /// </summary>
        public bool IsUserQuery { get; }
    }

    /// <summary>
    /// A folder of the query tree; the tree views follow its children as they are added.
    /// </summary>
    internal class QueryContainer : QueryNode
    {
        internal QueryContainer(int id, string name, bool isUserQuery) : base(id, name, isUserQuery)
        {
        }

        internal ObservableCollection<QueryNode> InternalChildren { get; } = new ObservableCollection<QueryNode>();

        /// <summary>
        /// Orders the folders before the queries, each by name, through the whole tree.
        /// </summary>
        internal void Sort()
        {
            QueryNode[] sorted = InternalChildren.OrderBy(child => child is QueryContainer ? 0 : 1)
              .ThenBy(child => child.Name, StringComparer.CurrentCultureIgnoreCase).ToArray();
            for (int index = 0; index < sorted.Length; index++)
            {
                int current = InternalChildren.IndexOf(sorted[index]);
                if (current != index)
                    InternalChildren.Move(current, index);
                (sorted[index] as QueryContainer)?.Sort();
            }
        }
    }
}
