extern alias comlib;

using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;

namespace com.esri.shape
{
    /// <summary>
    /// Inserts points into edges of a shape: each edge of the list gets the points, in their order
    /// (or the other way round where reverse says so), between its two corners. The insertion is
    /// com's (073), run on a copy of the shape (<see cref="ComShapes"/>).
    /// </summary>
    internal sealed class InsertVerticesState : AbstractShapeOperationState
    {
        private readonly ToolShape shape;
        private readonly C3DGeometryData start;
        private readonly IntList faceIndex = new(), edgeIndex = new();
        private readonly java.util.ArrayList verticesToInsert = new(), reverse = new(), texcoords;

        internal InsertVerticesState(C3DBufferGeometry.Edge edge, List<Vector3Df> verticesToInsert)
            : this(new List<C3DBufferGeometry.Edge> { edge }, verticesToInsert, null, null)
        {
        }

        internal InsertVerticesState(List<C3DBufferGeometry.Edge> edges, Vector3Df vertexToInsert)
            : this(edges, new List<Vector3Df> { vertexToInsert }, null, null)
        {
        }

        /// <param name="edges">edges of one shape (that of the first edge); must not be empty</param>
        /// <param name="reverse">per edge, whether the points go in from the edge's end; null for
        /// none</param>
        /// <param name="texcoords">a texture coordinate per point, or null to interpolate</param>
        internal InsertVerticesState(List<C3DBufferGeometry.Edge> edges, List<Vector3Df> verticesToInsert, List<bool> reverse,
            List<Vector3Df> texcoords)
        {
            shape = (ToolShape)edges[0].Container;
            start = new C3DGeometryData(shape, true);
            for (int i = 0; i < edges.Count; i++)
            {
                faceIndex.Add(edges[i].FaceIndex);
                edgeIndex.Add(edges[i].AbsoluteIndex);
                this.reverse.add(java.lang.Boolean.valueOf(reverse != null && reverse[i]));
            }
            // Copies, so later changes by the caller do not alter a redo.
            foreach (Vector3Df v in verticesToInsert)
                this.verticesToInsert.add(new comlib::org.renleza.math.Vector3Df(v.c));
            if (texcoords != null)
            {
                this.texcoords = new();
                foreach (Vector3Df t in texcoords)
                    this.texcoords.add(new comlib::org.renleza.math.Vector3Df(t.c));
            }
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            var copy = ComShapes.Copy(start);
            comlib::com.procedural.ceshape.InsertVerticesState.insertVertices(copy, faceIndex, edgeIndex, verticesToInsert, reverse, texcoords, false);
            ComShapes.Set(shape, copy);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            shape.Set(start, true);
            return this;
        }
    }
}
