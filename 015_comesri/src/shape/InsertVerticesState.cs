using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;

namespace com.esri.shape
{
    /// <summary>
    /// Inserts points into edges of a shape: each edge of the list gets the points, in their order
    /// (or the other way round where reverse says so), between its two corners. The points become
    /// new vertices shared by all the edges; with texture coordinates each corner gets the given
    /// ones or those interpolated along its edge.
    /// </summary>
    internal sealed class InsertVerticesState : AbstractShapeOperationState
    {
        private readonly ToolShape shape;
        private readonly C3DGeometryData start;
        private readonly Dictionary<int, bool> reverseOfCorner = new();
        private readonly List<Vector3Df> verticesToInsert;
        private readonly List<Vector3Df> texcoords;
        private readonly Dictionary<int, C3DBufferGeometry.Edge> edgeOfCorner = new();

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
                reverseOfCorner[edges[i].AbsoluteIndex] = reverse != null && reverse[i];
                edgeOfCorner[edges[i].AbsoluteIndex] = edges[i];
            }
            // Copies, so later changes by the caller do not alter a redo.
            this.verticesToInsert = new List<Vector3Df>(verticesToInsert);
            this.texcoords = texcoords != null ? new List<Vector3Df>(texcoords) : null;
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            float[] positions = start.VertexAttr[0];
            int firstNew = positions.Length / 3, n = verticesToInsert.Count;
            var newPositions = new FloatList();
            newPositions.AddRange(positions);
            foreach (Vector3Df v in verticesToInsert)
                newPositions.AddRange(v.c);

            bool textured = start.HasTextures;
            var newTexcoords = new FloatList();
            if (textured)
                newTexcoords.AddRange(start.VertexAttr[1]);
            int[] corners = start.Indices[0], texIndices = textured ? start.Indices[1] : null;
            int[] counts = (int[])start.Faces[0].Clone();
            var newCorners = new IntList();
            var newTexIndices = new IntList();
            for (int f = 0, first = 0; f < counts.Length; first += start.Faces[0][f], f++)
            {
                for (int c = first; c < first + start.Faces[0][f]; c++)
                {
                    newCorners.Add(corners[c]);
                    if (textured)
                        newTexIndices.Add(texIndices[c]);
                    if (!reverseOfCorner.TryGetValue(c, out bool reversed))
                        continue;
                    counts[f] += n;
                    for (int k = 0; k < n; k++)
                    {
                        int p = reversed ? n - 1 - k : k;
                        newCorners.Add(firstNew + p);
                        if (textured)
                        {
                            Vector3Df t = texcoords != null ? texcoords[p] : edgeOfCorner[c].InterpolateTexcoords(verticesToInsert[p], null);
                            newTexIndices.Add(newTexcoords.Count / 2);
                            newTexcoords.Add(t?.c[0] ?? 0f);
                            newTexcoords.Add(t?.c[1] ?? 0f);
                        }
                    }
                }
            }
            shape.Set(new C3DGeometryData(newPositions.ToArray(), textured ? newTexcoords.ToArray() : null, newCorners.ToArray(),
                textured ? newTexIndices.ToArray() : null, counts, start.HasHoles ? start.Faces[2] : null, start.Faces[1],
                start.Materials, false), false);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            shape.Set(start, true);
            return this;
        }
    }
}
