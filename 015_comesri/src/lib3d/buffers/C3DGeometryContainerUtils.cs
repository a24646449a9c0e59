extern alias comlib;

using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.math;
using com.esri.util;
using ComUtils = comlib::org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils;

namespace com.esri.lib3d.buffers
{
    /// <summary>
    /// Helpers on the arrays of a geometry container: VertexAttr = {positions xyz, texcoords uv},
    /// Indices = {position indices, texcoord indices} listed face after face, Faces = {vertex
    /// count per face, first face of each material, hole relation (see HoleHelper)}.
    /// </summary>
    internal static class C3DGeometryContainerUtils
    {
        /// <summary>
        /// Collects the hole relation of faces while a geometry is built: com's (073) in the form
        /// this part's callers use.
        /// </summary>
        internal sealed class HoleBuilder : comlib::org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils.HoleBuilder
        {
            internal void AddHole(int outerFace, int holeFace) => addHole(outerFace, holeFace);

            internal int[] CreateArray() => createArray();
        }

        /// <summary>
        /// com's (073) hole relation of a geometry in the form this part's callers use. Its array
        /// form lists, for each outer face, the outer face, then its holes, then -1; a filled hole
        /// h is written as -h - 2.
        /// </summary>
        internal sealed class HoleHelper : comlib::org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils.HoleHelper
        {
            internal HoleHelper()
            {
            }

            internal HoleHelper(int[] holes) : base(holes)
            {
            }

            internal void SetHoleRelation(int outerFace, int holeFace, bool fillHole) => setHoleRelation(outerFace, holeFace, fillHole);

            internal bool HasHoles => hasHoles();

            internal bool FaceHasHoles(int face) => hasHoles(face);

            internal IntList GetHoles(int face) => getHoles(face) is { } holes ? new IntList(holes.toSimpleArray()) : null;

            /// <summary>
            /// The outer face of a hole; any other face is its own outer face.
            /// </summary>
            internal int GetParentOuter(int face) => getParentOuter(face);

            internal bool IsInner(int face) => isInner(face);

            internal bool IsOuter(int face) => isOuter(face);

            internal bool IsFilledHole(int face) => isFilledHole(face);

            internal bool IsUnfilledHole(int face) => isUnfilledHole(face);

            /// <summary>
            /// Takes the hole out of the relation of its outer face.
            /// </summary>
            internal void RemoveHole(int holeFace)
            {
                if (isInner(holeFace))
                    removeHole(getParentOuter(holeFace), holeFace);
            }

            /// <summary>
            /// Drops an outer face with the relation to all its holes.
            /// </summary>
            internal void RemoveOuter(int face) => removeOuter(face);

            /// <summary>
            /// Removes the faces whose bits are set and renumbers the faces after them.
            /// </summary>
            internal void RemoveFaces(BitSet faces)
            {
                var list = new IntList();
                for (int f = faces.NextSetBit(0); f >= 0; f = faces.NextSetBit(f + 1))
                    list.Add(f);
                removeFaces(list);
            }

            /// <summary>
            /// A face was split in two and the new part follows it: the faces after it move up
            /// by one, its holes stay with it.
            /// </summary>
            internal void SplitFace(int face)
            {
                int[] map = new int[MaxFace() + 1];
                for (int f = 0; f < map.Length; f++)
                    map[f] = f <= face ? f : f + 1;
                remapFaces(map, null, null);
            }

            /// <summary>
            /// counts[i] new faces were inserted before the face positions[i] (positions of the
            /// old numbering); the faces after each insertion move up.
            /// </summary>
            internal void AddedFaces(int[] positions, int[] counts)
            {
                int[] map = new int[MaxFace() + 1];
                for (int f = 0; f < map.Length; f++)
                {
                    int shift = 0;
                    for (int i = 0; i < positions.Length; i++)
                        if (positions[i] <= f)
                            shift += counts[i];
                    map[f] = f + shift;
                }
                remapFaces(map, null, null);
            }

            private int MaxFace()
            {
                int max = -1;
                foreach (int h in createArray())
                    if (h != -1)
                        max = Math.Max(max, h >= 0 ? h : -h - 2);
                return max;
            }

            internal int[] CreateArray() => createArray();
        }

        /// <summary>
        /// A container as com's (073) container on the same arrays, so that com's helpers change
        /// it in place.
        /// </summary>
        private sealed class ComView : comlib::org.renleza.lib3d2.buffers.IC3DGeometryContainer
        {
            private readonly IC3DGeometryContainer c;

            internal ComView(IC3DGeometryContainer c) => this.c = c;

            public string getName() => c.Name;

            public float[][] getVertexAttr() => c.VertexAttr;

            public int[][] getIndices() => c.Indices;

            public int[][] getFaces() => c.Faces;

            public comlib::org.renleza.lib3d2.buffers.IC3DMaterial[] getMaterials() => null;

            public bool hasHoles() => c.HasHoles;

            public bool hasTextures() => c.HasTextures;
        }

        internal static Vector3Df GetVertexPosition(int index, float[] positions)
        {
            return new Vector3Df(positions[3 * index], positions[3 * index + 1], positions[3 * index + 2]);
        }

        internal static Vector2Df GetTextureCoordinates(int index, float[] texcoords)
        {
            return new Vector2Df(texcoords[2 * index], texcoords[2 * index + 1]);
        }

        /// <summary>
        /// The index of the first corner of each face.
        /// </summary>
        internal static int[] GetFirstEdgeIndices(IC3DGeometryContainer c) => ComUtils.getFirstEdgeIndices(new ComView(c));

        /// <summary>
        /// The index of the first corner of a face; the face count gives the corner count.
        /// </summary>
        internal static int GetFirstEdgeIndex(int face, IC3DGeometryContainer c) => ComUtils.getFirstEdgeIndex(face, new ComView(c));

        internal static int[] GetFaceIndices(int face, IC3DGeometryContainer c, int[] firstEdgeIndices)
        {
            int first = firstEdgeIndices[face];
            return ArrayUtilities.CopyOfRange(c.Indices[0], first, first + c.Faces[0][face]);
        }

        /// <summary>
        /// The position of vertex in indices[from..to), or -1.
        /// </summary>
        internal static int FindVertexIndex(int[] indices, int vertex, int from, int to)
        {
            for (int i = from; i < to; i++)
                if (indices[i] == vertex)
                    return i;
            return -1;
        }

        internal static List<Vector3Df> GetFacePositions(int face, IC3DGeometryContainer c)
        {
            var result = new List<Vector3Df>();
            float[] positions = c.VertexAttr[0];
            int first = GetFirstEdgeIndex(face, c);
            for (int i = 0; i < c.Faces[0][face]; i++)
                result.Add(GetVertexPosition(c.Indices[0][first + i], positions));
            return result;
        }

        /// <summary>
        /// The unit normal of a face by Newell's method (zero for a face without area).
        /// </summary>
        internal static Vector3Df CalcNormal(IC3DGeometryContainer c, int face) => new Vector3Df(ComUtils.calcNormal(new ComView(c), face).c);

        /// <summary>
        /// The texture coordinate at pos on the edge between the corners start and end, by its
        /// share of the edge length; null without texture coordinates.
        /// </summary>
        internal static Vector2Df InterpolateTexcoord(int start, int end, Vector3Df pos, IC3DGeometryContainer c)
        {
            if (c.Indices.Length < 2 || c.VertexAttr.Length < 2 || c.Indices[1] == null || c.VertexAttr[1] == null)
                return null;
            float[] positions = c.VertexAttr[0];
            int[] indices = c.Indices[0];
            Vector3Df a = GetVertexPosition(indices[start], positions);
            Vector3Df b = GetVertexPosition(indices[end], positions);
            float length = a.Distance(b);
            float t = length == 0f ? 0f : a.Distance(pos) / length;
            float[] tc = c.VertexAttr[1];
            int ia = c.Indices[1][start], ib = c.Indices[1][end];
            return new Vector2Df(tc[2 * ia] + (tc[2 * ib] - tc[2 * ia]) * t, tc[2 * ia + 1] + (tc[2 * ib + 1] - tc[2 * ia + 1]) * t);
        }

        internal static void SwapVertexPositions(int a, int b, float[] attributes, int size) => ComUtils.swapVertexPositions(a, b, attributes, size);

        /// <summary>
        /// A vertex used twice in one face gets a copy of its own for the second use; returns the
        /// positions with the copies appended.
        /// </summary>
        internal static float[] FixDuplicateIndicesInFaces(float[] positions, int[] indices, int[] counts) => ComUtils.fixDuplicateIndicesInFaces(positions, indices, counts);

        private static void SetIndexLayers(IC3DGeometryContainer c, int[] positions, int[] texcoords)
        {
            c.Indices[0] = positions;
            if (c.Indices.Length > 1 && texcoords != null)
                c.Indices[1] = texcoords;
        }

        private static int[] TexIndices(IC3DGeometryContainer c) => c.Indices.Length > 1 ? c.Indices[1] : null;

        /// <summary>
        /// Removes the corner at the absolute index from the face; false when it isn't one of the
        /// face's corners.
        /// </summary>
        internal static bool RemoveIndexFromFaceAbsIdx(int face, int index, IC3DGeometryContainer c) => ComUtils.removeIndexFromFaceAbsIdx(face, index, new ComView(c));

        /// <summary>
        /// Removes the corner of the face that uses the vertex.
        /// </summary>
        internal static void RemoveIndexFromFaceAbsVId(int face, int vertex, IC3DGeometryContainer c) => ComUtils.removeIndexFromFaceAbsVId(face, vertex, new ComView(c));

        /// <summary>
        /// Replaces the corners of the face that start at firstIndex by the given ones (texture
        /// indices too when given).
        /// </summary>
        internal static void ReplaceFace(int face, int firstIndex, int[] indices, int[] texIndices, IC3DGeometryContainer c)
        {
            int count = c.Faces[0][face];
            int[] tex = TexIndices(c);
            SetIndexLayers(c, ArrayUtilities.Splice(c.Indices[0], firstIndex, count, indices),
                tex != null && texIndices != null ? ArrayUtilities.Splice(tex, firstIndex, count, texIndices) : null);
            c.Faces[0][face] = indices.Length;
        }

        /// <summary>
        /// Takes all corners out of the face; the face stays with a count of 0.
        /// </summary>
        internal static void MakeFaceEmpty(int face, IC3DGeometryContainer c) => ComUtils.makeFaceEmpty(face, new ComView(c));

        /// <summary>
        /// Removes every face without corners, last first, and adds each removed index.
        /// </summary>
        internal static void RemoveEmptyFaces(IC3DGeometryContainer c, IntList removed)
        {
            var faces = new IntList();
            ComUtils.removeEmptyFaces(new ComView(c), faces);
            removed.AddRange(faces.toSimpleArray());
        }

        /// <summary>
        /// Removes a face with its corners; the material starts and the hole relation follow.
        /// </summary>
        internal static void RemoveFace(int face, IC3DGeometryContainer c) => ComUtils.removeFace(face, new ComView(c));

        /// <summary>
        /// Whether every point of the polyline lies inside the polygon face (in the plane of the
        /// normal); points on the border count when onBorder is set.
        /// </summary>
        internal static bool IsPolylineInsideFace(List<Vector3Df> polyline, List<Vector3Df> face, Vector3Df normal, bool onBorder, float eps)
        {
            Vector3Df n = new Vector3Df(normal).Normalize();
            Vector3Df u = n.Cross(Math.Abs(n.Y) < 0.9f ? Vector3Df.C_Y : Vector3Df.C_X).Normalize();
            Vector3Df v = n.Cross(u);
            var ring = new List<Vector2Df>(face.Count);
            foreach (Vector3Df p in face)
                ring.Add(new Vector2Df(p.Dot(u), p.Dot(v)));
            foreach (Vector3Df p in polyline)
            {
                var q = new Vector2Df(p.Dot(u), p.Dot(v));
                if (OnBorder(ring, q, eps))
                {
                    if (!onBorder)
                        return false;
                    continue;
                }
                if (!Inside(ring, q))
                    return false;
            }
            return true;
        }

        private static bool OnBorder(List<Vector2Df> ring, Vector2Df q, float eps)
        {
            for (int i = 0; i < ring.Count; i++)
            {
                Vector2Df a = ring[i], b = ring[(i + 1) % ring.Count];
                float dx = b.X - a.X, dy = b.Y - a.Y;
                float len2 = dx * dx + dy * dy;
                float t = len2 == 0f ? 0f : Math.Clamp(((q.X - a.X) * dx + (q.Y - a.Y) * dy) / len2, 0f, 1f);
                if (q.Distance(a.X + t * dx, a.Y + t * dy) <= eps)
                    return true;
            }
            return false;
        }

        private static bool Inside(List<Vector2Df> ring, Vector2Df q)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i].Y > q.Y) != (ring[j].Y > q.Y)
                    && q.X < (ring[j].X - ring[i].X) * (q.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
