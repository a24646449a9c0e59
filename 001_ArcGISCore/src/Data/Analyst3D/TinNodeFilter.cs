using ArcGIS.Core.Data.Analyst3D;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.Analyst3D
{
    /// <summary>
    /// TIN node filter class used to specify selection criteria when reading through TIN nodes.
    /// <para>Nodes (start and end nodes of edges and vertices of triangles), which can represent mass points, control points, and cutlines.</para>
    /// </summary>
    public sealed class TinNodeFilter : TinFilter
    {
        /// <summary>
        /// Gets or sets a value indicating whether the nodes represent a cutline.
        /// If <c>True</c> filter shall consider super nodes as well; else super nodes shall be excluded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the nodes represent a cutline; otherwise, <c>false</c>.
        /// </value>
        public bool SuperNode { get; set; } = false;
    }
}
