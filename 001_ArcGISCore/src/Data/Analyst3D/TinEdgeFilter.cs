using ArcGIS.Core.Data.Analyst3D;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.Analyst3D
{
    /// <summary>
    /// TIN edge filter class used to specify selection criteria when reading through TIN edges.
    /// <para>
    /// • If FilterByEdgeType is true, the filter will only select edges equal to EdgeType. Otherwise all edges in the data set will be selected.
    /// </para>
    /// </summary>
    public sealed class TinEdgeFilter : TinFilter
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TinEdgeFilter"/> is filter by edge type.
        /// </summary>
        /// <value><c>true</c> if filter by edge type; otherwise, <c>false</c>.</value>
        public bool FilterByEdgeType { get; set; } = false;

        /// <summary>
        /// Gets or sets the type of the edge.
        /// </summary>
        /// <value>The type of the edge.</value>
        public TinEdgeType EdgeType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether find a single edge or all edges.
        /// </summary>
        /// <value><c>true</c> if find single edge; <c>false</c> otherwise.</value>
        public bool SingleEdge { get; set; } = true;
    }
}
