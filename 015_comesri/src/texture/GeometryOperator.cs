using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;

namespace com.esri.texture
{
    /// <summary>
    /// Edge lookups on the faces of a shape that the texture mapping takes its axes from.
    /// </summary>
    internal sealed class GeometryOperator
    {
        private readonly ToolShape shape;

        internal GeometryOperator(ToolShape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// The edge of the face whose midpoint is lowest (smallest y); the first one on a tie.
        /// </summary>
        internal C3DBufferGeometry.Edge GetLowestEdge(int face)
        {
            C3DBufferGeometry.Edge[] edges = shape.GetFace(face).EdgeComponents;
            C3DBufferGeometry.Edge lowest = edges[0];
            float lowestY = float.MaxValue;
            foreach (C3DBufferGeometry.Edge e in edges)
            {
                float y = (e.GetVertex(0).Position.c[1] + e.GetVertex(1).Position.c[1]) * 0.5f;
                if (y < lowestY)
                {
                    lowestY = y;
                    lowest = e;
                }
            }
            return lowest;
        }

        /// <summary>
        /// From the first to the second vertex of the lowest edge, as long as the edge.
        /// </summary>
        internal Vector3Df GetLowestEdgeDirVect(int face)
        {
            C3DBufferGeometry.Edge e = GetLowestEdge(face);
            return e.GetVertex(1).Position.Sub(e.GetVertex(0).Position);
        }
    }
}
