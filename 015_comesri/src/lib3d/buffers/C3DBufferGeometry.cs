extern alias comlib;

using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d.trans;
using com.esri.math;
using com.esri.shape;
using com.esri.tool;

namespace com.esri.lib3d.buffers
{
    /// <summary>
    /// The derived data of a geometry container: face normals, bounding box, triangulation, hole
    /// relation and the face, edge and vertex components that can be picked and snapped to. The
    /// container's arrays are read, never copied; Refresh drops everything derived after they
    /// changed. com's (073) org.renleza.lib3d2.buffers.C3DBufferGeometry holds the same in com's
    /// types, but can't serve here: its components implement com's object interfaces, while this
    /// part's picking, snapping and selection take them as its own (IC3DObject.GetFace, ray hits).
    /// </summary>
    internal sealed class C3DBufferGeometry
    {
        private readonly IC3DGeometryContainer container;
        private GeometryComponents components;
        private C3DGeometryContainerUtils.HoleHelper holeHelper;
        private C3DBoundingBox bb;
        private float[] normals;
        private int[][] triangulation;
        private bool isClosedPolygon = true;

        private static readonly float[] BOX_CENTER = { 0f, 0f, 0f };
        private static readonly float[] BOX_HALF = { 1f, 1f, 1f };

        internal C3DBufferGeometry(IC3DGeometryContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// The container as a scene object (null for plain geometry data).
        /// </summary>
        internal IC3DSuperGeometryContainer Container => container as IC3DSuperGeometryContainer;

        internal ToolShape Shape => container as ToolShape;

        private float[] Positions => container.VertexAttr[0];

        private int[] CornerIndices => container.Indices[0];

        private int[] Counts => container.Faces[0];

        private bool HasTexcoords => container.VertexAttr.Length > 1 && container.VertexAttr[1] != null
            && container.Indices.Length > 1 && container.Indices[1] != null;

        /// <summary>
        /// False for a polyline: its last corner doesn't connect back to the first.
        /// </summary>
        internal bool IsClosedPolygon
        {
            get => isClosedPolygon;
            set => isClosedPolygon = value;
        }

        internal void Refresh()
        {
            components = null;
            holeHelper = null;
            bb = null;
            normals = null;
            triangulation = null;
        }

        internal C3DGeometryContainerUtils.HoleHelper HoleHelper =>
            holeHelper ??= new C3DGeometryContainerUtils.HoleHelper(container.Faces.Length > 2 ? container.Faces[2] : null);

        internal int FaceCount => Counts.Length;

        internal int VertexCount => Positions.Length / 3;

        internal int EdgeCount => CornerIndices.Length;

        /// <summary>
        /// The unit normal of each face, three floats per face.
        /// </summary>
        internal float[] Normals
        {
            get
            {
                if (normals == null)
                {
                    float[] n = new float[3 * FaceCount];
                    for (int f = 0; f < FaceCount; f++)
                    {
                        Vector3Df v = C3DGeometryContainerUtils.CalcNormal(container, f);
                        Array.Copy(v.c, 0, n, 3 * f, 3);
                    }
                    normals = n;
                }
                return normals;
            }
        }

        internal C3DBoundingBox BoundingBox
        {
            get
            {
                if (bb == null)
                {
                    var box = new C3DBoundingBox();
                    box.Add(Positions);
                    bb = box;
                }
                return bb;
            }
        }

        internal GeometryComponents Components => components ??= new GeometryComponents(this);

        internal Face[] FaceComponents => Components.Faces;

        internal Face GetFace(int face) => Components.Faces[face];

        internal Edge GetEdge(int absIndex) => Components.Edges[absIndex];

        internal Edge GetEdge(int face, int relIndex) => Components.Edges[Components.FirstEdge[face] + relIndex];

        internal Vertex GetVertex(int index) => Components.Vertices[index];

        /// <summary>
        /// The vertex at a corner of a face.
        /// </summary>
        internal Vertex GetVertex(int face, int relIndex) => GetFace(face).GetVertex(relIndex);

        /// <summary>
        /// True when every edge is shared by exactly two faces (counted without direction).
        /// </summary>
        internal bool IsClosedSurface
        {
            get
            {
                var uses = new Dictionary<(int, int), int>();
                foreach (Edge e in Components.Edges)
                {
                    if (e.IsOpeningEdge)
                        continue;
                    int a = e.GetVertexIndex(0), b = e.GetVertexIndex(1);
                    var key = a < b ? (a, b) : (b, a);
                    uses[key] = uses.TryGetValue(key, out int n) ? n + 1 : 1;
                }
                if (uses.Count == 0)
                    return false;
                foreach (int n in uses.Values)
                    if (n != 2)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Nine floats per edge of every drawn face: start, end and the normal of its face.
        /// </summary>
        internal float[] EdgeVerticesAndNormals
        {
            get
            {
                var r = new List<float>();
                for (int f = 0; f < FaceCount; f++)
                {
                    if (!HoleHelper.IsUnfilledHole(f))
                        GetFace(f).AddEdgesVerticesAndNormals(r);
                }
                return r.ToArray();
            }
        }

        /// <summary>
        /// Takes new vertex positions from the array, starting at offset.
        /// </summary>
        internal void UpdateVertices(float[] vertices, int offset)
        {
            float[] positions = Positions;
            Array.Copy(vertices, offset, positions, 0, positions.Length);
            Refresh();
        }

        internal Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
        {
            if (mode == IC3DBasisProvider.CoordinateSystemMode.OBJECT && FaceCount > 0 && Counts[0] > 1)
                return GetFace(0).GetBasisTransformation(mode);
            return BasisUtilities.CARTESIAN_BASIS;
        }

        /// <summary>
        /// The basis of a face: X along its first edge of some length from edgeIndex on, Y along
        /// its normal for a polygon.
        /// </summary>
        private Matrix4x4f GetBasis(int face, int firstEdgeIndex, int edgeIndex)
        {
            float[] p = Positions;
            int[] indices = CornerIndices;
            int count = Counts[face];
            var direction = new Vector3Df();
            for (int i = 0; i < count; i++)
            {
                int current = firstEdgeIndex + (edgeIndex - firstEdgeIndex + i) % count;
                int next = current + 1 >= firstEdgeIndex + count ? firstEdgeIndex : current + 1;
                int s = 3 * indices[current], e = 3 * indices[next];
                direction.Set(p[e] - p[s], p[e + 1] - p[s + 1], p[e + 2] - p[s + 2]);
                float length = direction.Length;
                if (length > 1e-5f)
                {
                    direction.MulEq(1f / length);
                    break;
                }
            }
            if (count > 2)
                return BasisUtilities.CreateBasis(direction, new Vector3Df(Normals, 3 * face));
            return BasisUtilities.CreateBasis(direction);
        }

        // ---- triangulation -------------------------------------------------------------

        /// <summary>
        /// The triangles of each face as corner indices (into Indices), three per triangle; an
        /// unfilled hole has none, and an outer face leaves its holes open.
        /// </summary>
        private int[][] Triangulation
        {
            get
            {
                if (triangulation == null)
                {
                    int[][] t = new int[FaceCount][];
                    int[] first = Components.FirstEdge;
                    int[] corners = new int[CornerIndices.Length];
                    for (int i = 0; i < corners.Length; i++)
                        corners[i] = i;
                    for (int f = 0; f < t.Length; f++)
                        t[f] = HoleHelper.IsUnfilledHole(f) ? Array.Empty<int>() : TriangulateFace(f, first, corners);
                    triangulation = t;
                }
                return triangulation;
            }
        }

        /// <summary>
        /// The face cut into triangles by com's (073) tessellator, its holes bridged in; the
        /// corner identity handed as texture indices gives back corner indices.
        /// </summary>
        private int[] TriangulateFace(int face, int[] first, int[] corners)
        {
            int count = Counts[face];
            if (count < 3)
                return Array.Empty<int>();
            Vector3Df n = new Vector3Df(Normals, 3 * face);
            if (n.LengthSquared == 0f)
                return Array.Empty<int>();
            var holeRanges = new List<int>();
            IntList holes = HoleHelper.GetHoles(face);
            if (holes != null)
            {
                foreach (int h in holes)
                {
                    holeRanges.Add(first[h]);
                    holeRanges.Add(first[h] + Counts[h]);
                }
            }
            return comlib::org.renleza.lib3d2.tesselator.C3DGLUTessellator.tessellate(Positions, CornerIndices, first[face],
                first[face] + count, holeRanges.Count == 0 ? null : holeRanges.ToArray(), n.c, null, corners).indicesTexCoords;
        }

        /// <summary>
        /// A point on the face where a handle can sit: the centre of its largest triangle, since
        /// the centroid of a concave face can lie outside it; the centroid for a face without
        /// triangles (a point or a line).
        /// </summary>
        internal Vector3Df GetSamplingPosOnFace(int face, Editor3DState est)
        {
            int[] tri = Triangulation[face];
            Vector3Df best = null;
            float bestArea = -1f;
            for (int i = 0; i < tri.Length; i += 3)
            {
                Vector3Df p0 = Pos(tri[i]), p1 = Pos(tri[i + 1]), p2 = Pos(tri[i + 2]);
                float area = p1.Sub(p0).Cross(p2.Sub(p0)).Length;
                if (area > bestArea)
                {
                    bestArea = area;
                    best = p0.Add(p1).AddEq(p2).MulEq(1f / 3f);
                }
            }
            return best ?? GetFace(face).Centroid;
        }

        private Vector3Df Pos(int corner) => C3DGeometryContainerUtils.GetVertexPosition(CornerIndices[corner], Positions);

        /// <summary>
        /// The triangles of each face, corner after corner: position, then the face normal when
        /// normals is set, then the texture coordinate when uvs is set. An unfilled hole gives an
        /// empty array.
        /// </summary>
        internal float[][] GetTriangles(bool normals, bool uvs)
        {
            uvs &= HasTexcoords;
            int stride = 3 + (normals ? 3 : 0) + (uvs ? 2 : 0);
            int[][] tri = Triangulation;
            float[] positions = Positions;
            float[] n = normals ? Normals : null;
            float[][] result = new float[FaceCount][];
            for (int f = 0; f < result.Length; f++)
            {
                float[] r = new float[stride * tri[f].Length];
                int pos = 0;
                foreach (int corner in tri[f])
                {
                    int vi = 3 * CornerIndices[corner];
                    r[pos++] = positions[vi];
                    r[pos++] = positions[vi + 1];
                    r[pos++] = positions[vi + 2];
                    if (normals)
                    {
                        r[pos++] = n[3 * f];
                        r[pos++] = n[3 * f + 1];
                        r[pos++] = n[3 * f + 2];
                    }
                    if (uvs)
                    {
                        int ti = 2 * container.Indices[1][corner];
                        r[pos++] = container.VertexAttr[1][ti];
                        r[pos++] = container.VertexAttr[1][ti + 1];
                    }
                }
                result[f] = r;
            }
            return result;
        }

        // ---- picking -------------------------------------------------------------------

        private static float[] Apply(float[] matrix, Vector3Df p)
        {
            return Utilities3D.ApplyMatrix(matrix, p.c, 0, new float[3]);
        }

        private static bool InBox(float[] q) => Math.Abs(q[0]) <= 1f && Math.Abs(q[1]) <= 1f && Math.Abs(q[2]) <= 1f;

        private static bool TriangleInBox(float[] matrix, Vector3Df a, Vector3Df b, Vector3Df c)
        {
            return OverlapUtilities.TriBox3D(0f, 0f, 0f, BOX_HALF, new float[][] { Apply(matrix, a), Apply(matrix, b), Apply(matrix, c) });
        }

        /// <summary>
        /// Whether the bounding box lies entirely outside the pick box of the matrix.
        /// </summary>
        private bool IsOutside(float[] matrix)
        {
            C3DBoundingBox box = BoundingBox;
            if (!box.IsValid)
                return true;
            var t = new C3DBoundingBox();
            Vector3Df min = box.GetMin(new Vector3Df()), max = box.GetMax(new Vector3Df());
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3Df((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z);
                t.Add(new Vector3Df(Apply(matrix, corner)));
            }
            return t.MinX > 1f || t.MaxX < -1f || t.MinY > 1f || t.MaxY < -1f || t.MinZ > 1f || t.MaxZ < -1f;
        }

        private bool FaceInBox(float[] matrix, int face)
        {
            int[] tri = Triangulation[face];
            if (tri.Length == 0)
            {
                // Points and lines: their corners and segments.
                int first = Components.FirstEdge[face], count = Counts[face];
                for (int i = 0; i < count; i++)
                {
                    Vector3Df a = Pos(first + i), b = Pos(first + (i + 1) % count);
                    if (TriangleInBox(matrix, a, b, b))
                        return true;
                }
                return false;
            }
            for (int i = 0; i < tri.Length; i += 3)
                if (TriangleInBox(matrix, Pos(tri[i]), Pos(tri[i + 1]), Pos(tri[i + 2])))
                    return true;
            return false;
        }

        private bool AllInBox(float[] matrix, IEnumerable<int> vertexIndices)
        {
            foreach (int vi in vertexIndices)
                if (!InBox(Apply(matrix, C3DGeometryContainerUtils.GetVertexPosition(vi, Positions))))
                    return false;
            return true;
        }

        /// <summary>
        /// Picks by the box that the matrix maps to [-1, 1]³: the shape for the shape modes (all
        /// of it inside for CONTAINS), its faces, edges and vertices for the component modes.
        /// </summary>
        internal bool GetIntersection(float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result)
        {
            if (IsOutside(matrix))
                return false;
            switch (mode)
            {
                case IntersectionMode.CONTAINS_SHAPE:
                    if (!AllInBox(matrix, CornerIndices))
                        return false;
                    result.Add(Container);
                    return true;
                case IntersectionMode.INTERSECTS_SHAPE:
                    for (int f = 0; f < FaceCount; f++)
                    {
                        if (FaceInBox(matrix, f))
                        {
                            result.Add(Container);
                            return true;
                        }
                    }
                    return false;
                default:
                    bool any = false;
                    foreach (Component c in Components.All)
                        any |= c.GetIntersection(matrix, mode, result);
                    return any;
            }
        }

        /// <summary>
        /// Ray picking: for SHAPE the nearest face hit adds the shape; for COMPONENT every face
        /// hit, every edge and vertex inside the pick box of the matrix is added, vertices and
        /// edges with their preference over faces.
        /// </summary>
        internal bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result)
        {
            if (matrix != null && IsOutside(matrix))
                return false;
            if (mode == IntersectionModeRay.SHAPE)
            {
                Vector3Df best = null;
                float bestT = float.MaxValue;
                for (int f = 0; f < FaceCount; f++)
                {
                    Vector3Df hit = RayFace(ray, f, out float t);
                    if (hit != null && t < bestT)
                    {
                        bestT = t;
                        best = hit;
                    }
                }
                if (best == null)
                    return false;
                result.Add(Container, best);
                return true;
            }
            bool any = false;
            foreach (Component c in Components.All)
                any |= c.GetRayIntersection(matrix, mode, ray, result);
            return any;
        }

        /// <summary>
        /// The nearest point where the ray meets a face (t along the ray), or null.
        /// </summary>
        private Vector3Df RayFace(C3DRay ray, int face, out float t)
        {
            t = float.MaxValue;
            int[] tri = Triangulation[face];
            var res = new IntersectionUtilities.RayTriangle3DResult();
            for (int i = 0; i < tri.Length; i += 3)
            {
                IntersectionUtilities.RayTriangle3D(ray, Pos(tri[i]), Pos(tri[i + 1]), Pos(tri[i + 2]), res);
                if (res.type == IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING && res.tuv[0] >= 0 && res.tuv[0] < t)
                    t = res.tuv[0];
            }
            return t == float.MaxValue ? null : ray.origin.Add(ray.direction.Mul(t));
        }

        // ---- topology queries ----------------------------------------------------------

        /// <summary>
        /// The faces that have the edge's two vertices as neighbouring corners.
        /// </summary>
        internal static List<Face> FindFacesFromEdge(C3DBufferGeometry shape, Edge e)
        {
            var faces = new List<Face>();
            foreach (int f in FindFacesFromEdge(shape, e.GetVertexIndex(0), e.GetVertexIndex(1)))
                faces.Add(shape.GetFace(f));
            return faces;
        }

        internal static IntList FindFacesFromEdge(C3DBufferGeometry shape, int vertexIdx1, int vertexIdx2)
        {
            var result = new IntList();
            foreach (Edge e in shape.Components.Edges)
            {
                if (e.IsOpeningEdge)
                    continue;
                int a = e.GetVertexIndex(0), b = e.GetVertexIndex(1);
                if ((a == vertexIdx1 && b == vertexIdx2) || (a == vertexIdx2 && b == vertexIdx1))
                    result.AddIfUnique(e.FaceIndex);
            }
            return result;
        }

        /// <summary>
        /// The edges (of any face) between the two vertices.
        /// </summary>
        internal static ISet<Edge> FindEdgesFromVertices(C3DBufferGeometry shape, Vertex v1, Vertex v2)
        {
            var result = new HashSet<Edge>();
            foreach (Edge e in shape.Components.Edges)
            {
                int a = e.GetVertexIndex(0), b = e.GetVertexIndex(1);
                if (!e.IsOpeningEdge && ((a == v1.Index && b == v2.Index) || (a == v2.Index && b == v1.Index)))
                    result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// The edges that start or end at the vertex.
        /// </summary>
        internal static ISet<Edge> FindEdgesFromVertex(GeometryComponents c, Vertex v)
        {
            var result = new HashSet<Edge>();
            foreach (Edge e in c.Edges)
                if (!e.IsOpeningEdge && (e.GetVertexIndex(0) == v.Index || e.GetVertexIndex(1) == v.Index))
                    result.Add(e);
            return result;
        }

        /// <summary>
        /// All faces, edges (one per corner) and vertices of the geometry.
        /// </summary>
        internal sealed class GeometryComponents
        {
            internal readonly Face[] Faces;
            internal readonly Edge[] Edges;
            internal readonly Vertex[] Vertices;
            internal readonly int[] FirstEdge;

            internal GeometryComponents(C3DBufferGeometry g)
            {
                int[] counts = g.Counts;
                FirstEdge = new int[counts.Length];
                Faces = new Face[counts.Length];
                Edges = new Edge[g.CornerIndices.Length];
                for (int f = 0, first = 0; f < counts.Length; first += counts[f], f++)
                {
                    FirstEdge[f] = first;
                    Faces[f] = new Face(g, f, first);
                    for (int i = 0; i < counts[f]; i++)
                        Edges[first + i] = new Edge(g, f, first, i);
                }
                Vertices = new Vertex[g.VertexCount];
                for (int v = 0; v < Vertices.Length; v++)
                    Vertices[v] = new Vertex(g, v);
            }

            /// <summary>
            /// Whether the component is one of this geometry's.
            /// </summary>
            internal bool Contains(Component c)
            {
                return c switch
                {
                    Face f => f.Index < Faces.Length && Faces[f.Index].Equals(f),
                    Edge e => e.AbsoluteIndex < Edges.Length && Edges[e.AbsoluteIndex].Equals(e),
                    Vertex v => v.Index < Vertices.Length && Vertices[v.Index].Equals(v),
                    _ => false
                };
            }

            /// <summary>
            /// This geometry's own component standing where c stands (same kind and index), or
            /// null when c is none of this geometry's.
            /// </summary>
            internal IC3DComponentObject Contains(IC3DComponentObject c)
            {
                return c is Component k && Contains(k) ? k switch
                {
                    Face f => Faces[f.Index],
                    Edge e => Edges[e.AbsoluteIndex],
                    _ => Vertices[((Vertex)k).Index]
                } : null;
            }

            internal IEnumerable<Component> All
            {
                get
                {
                    foreach (Face f in Faces)
                        yield return f;
                    foreach (Edge e in Edges)
                        if (!e.IsOpeningEdge)
                            yield return e;
                    foreach (Vertex v in Vertices)
                        yield return v;
                }
            }
        }

        /// <summary>
        /// A face, edge or vertex of a geometry, as a pickable, movable object of its own. Two
        /// components are equal when they are the same kind with the same index of one geometry.
        /// </summary>
        internal abstract class Component : IC3DComponentObject, IC3DVertexProvider, IC3DBasisProvider, ISelectable
        {
            protected readonly C3DBufferGeometry owner;

            protected Component(C3DBufferGeometry geometry)
            {
                owner = geometry;
            }

            internal C3DBufferGeometry Geometry => owner;

            public IC3DSuperGeometryContainer Container => owner.Container;

            internal ToolShape Shape => owner.Shape;

            public IC3DMutableObject SuperObject => owner.Container;

            /// <summary>
            /// The index of the component among its kind (for an edge: within its face).
            /// </summary>
            internal abstract int Index { get; }

            internal abstract int AbsoluteIndex { get; }

            public abstract SnapType SnapType { get; }

            /// <summary>
            /// The vertex indices of the component.
            /// </summary>
            internal abstract int[] VertexIndices { get; }

            public int VertexCount => VertexIndices.Length;

            public void CopyVertices(float[] vertices, int offset)
            {
                foreach (int vi in VertexIndices)
                {
                    Array.Copy(owner.Positions, 3 * vi, vertices, offset, 3);
                    offset += 3;
                }
            }

            /// <summary>
            /// Takes new positions for the component's vertices from the array and refreshes the
            /// geometry.
            /// </summary>
            public void UpdateVertices(float[] vertices, int offset)
            {
                foreach (int vi in VertexIndices)
                {
                    Array.Copy(vertices, offset, owner.Positions, 3 * vi, 3);
                    offset += 3;
                }
                owner.container.Refresh();
            }

            /// <summary>
            /// Vertices are added to the whole shape, not to one component.
            /// </summary>
            public void AddVertex(Vector3Df p)
            {
                owner.Container?.AddVertex(p);
            }

            public C3DBoundingBox BoundingBox
            {
                get
                {
                    var box = new C3DBoundingBox();
                    foreach (int vi in VertexIndices)
                        box.Add(C3DGeometryContainerUtils.GetVertexPosition(vi, owner.Positions));
                    return box;
                }
            }

            public int FaceCount => owner.FaceCount;

            public Face GetFace(int face) => owner.GetFace(face);

            public abstract Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode);

            public bool GetIntersection(float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result)
            {
                if (mode != IntersectionMode.INTERSECTS_COMPONENT && mode != IntersectionMode.CONTAINS_COMPONENT)
                    return owner.GetIntersection(matrix, mode, result);
                bool hit = mode == IntersectionMode.CONTAINS_COMPONENT ? owner.AllInBox(matrix, VertexIndices) : TouchesBox(matrix);
                if (hit)
                    result.Add(this);
                return hit;
            }

            protected abstract bool TouchesBox(float[] matrix);

            public abstract bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result);

            public override bool Equals(object obj)
            {
                return obj is Component c && c.GetType() == GetType() && ReferenceEquals(c.owner, owner) && c.AbsoluteIndex == AbsoluteIndex;
            }

            public override int GetHashCode() => HashCode.Combine(owner, GetType(), AbsoluteIndex);
        }

        internal sealed class Face : Component
        {
            private readonly int faceIndex;
            private readonly int firstEdgeIndex;

            internal Face(C3DBufferGeometry geometry, int faceIndex, int firstEdgeIndex) : base(geometry)
            {
                this.faceIndex = faceIndex;
                this.firstEdgeIndex = firstEdgeIndex;
            }

            internal override int Index => faceIndex;

            internal override int AbsoluteIndex => faceIndex;

            public override SnapType SnapType => SnapType.FACE;

            internal int FirstEdgeIndex => firstEdgeIndex;

            internal new int VertexCount => owner.Counts[faceIndex];

            /// <summary>
            /// A polyline has one edge less than corners.
            /// </summary>
            internal int EdgeCount => owner.IsClosedPolygon ? VertexCount : Math.Max(0, VertexCount - 1);

            internal override int[] VertexIndices => com.esri.util.ArrayUtilities.CopyOfRange(owner.CornerIndices, firstEdgeIndex, firstEdgeIndex + VertexCount);

            internal Vector3Df Normal => new Vector3Df(owner.Normals, 3 * faceIndex);

            internal Vertex GetVertex(int relIndex) => owner.GetVertex(owner.CornerIndices[firstEdgeIndex + relIndex]);

            internal Edge[] EdgeComponents
            {
                get
                {
                    var r = new Edge[EdgeCount];
                    for (int i = 0; i < r.Length; i++)
                        r[i] = owner.Components.Edges[firstEdgeIndex + i];
                    return r;
                }
            }

            internal List<Vector3Df> VerticesList
            {
                get
                {
                    var r = new List<Vector3Df>(VertexCount);
                    for (int i = 0; i < VertexCount; i++)
                        r.Add(owner.Pos(firstEdgeIndex + i));
                    return r;
                }
            }

            internal float[] Vertices
            {
                get
                {
                    float[] r = new float[3 * VertexCount];
                    CopyVertices(r, 0);
                    return r;
                }
            }

            /// <summary>
            /// The holes of this face.
            /// </summary>
            internal IEnumerable<Face> Holes
            {
                get
                {
                    IntList holes = owner.HoleHelper.GetHoles(faceIndex);
                    if (holes == null)
                        yield break;
                    foreach (int h in holes)
                        yield return owner.GetFace(h);
                }
            }

            /// <summary>
            /// The mean of the face's corners.
            /// </summary>
            internal Vector3Df Centroid
            {
                get
                {
                    var c = new Vector3Df();
                    List<Vector3Df> vs = VerticesList;
                    foreach (Vector3Df p in vs)
                        c.AddEq(p);
                    return vs.Count == 0 ? c : c.MulEq(1f / vs.Count);
                }
            }

            /// <summary>
            /// The area of its triangles (holes left out).
            /// </summary>
            internal float Area
            {
                get
                {
                    int[] tri = owner.Triangulation[faceIndex];
                    float a = 0f;
                    for (int i = 0; i < tri.Length; i += 3)
                    {
                        Vector3Df p0 = owner.Pos(tri[i]);
                        a += owner.Pos(tri[i + 1]).Sub(p0).Cross(owner.Pos(tri[i + 2]).Sub(p0)).Length / 2f;
                    }
                    return a;
                }
            }

            internal bool HasVertexIdx(int vertexIdx)
            {
                return C3DGeometryContainerUtils.FindVertexIndex(owner.CornerIndices, vertexIdx, firstEdgeIndex, firstEdgeIndex + VertexCount) >= 0;
            }

            /// <summary>
            /// Whether the other face faces the same way within normalTolerance (radians) and its
            /// centre lies within planeTolerance of this face's plane.
            /// </summary>
            internal bool IsCoplanar(Face other, float normalTolerance, float planeTolerance)
            {
                Vector3Df n = Normal, m = other.Normal;
                float cos = Math.Clamp(n.Dot(m), -1f, 1f);
                if (MathF.Acos(cos) > normalTolerance)
                    return false;
                return Math.Abs(n.Dot(other.Centroid.Sub(Centroid))) <= planeTolerance;
            }

            internal void CopyTexcoords(float[] result, int offset)
            {
                bool tex = owner.HasTexcoords;
                for (int i = 0; i < VertexCount; i++)
                {
                    int ti = tex ? 2 * owner.container.Indices[1][firstEdgeIndex + i] : -1;
                    result[offset++] = tex ? owner.container.VertexAttr[1][ti] : 0f;
                    result[offset++] = tex ? owner.container.VertexAttr[1][ti + 1] : 0f;
                }
            }

            /// <summary>
            /// The texture coordinate at a point of the face's plane, by the affine map that the
            /// face's corners and their coordinates define; null without texture coordinates.
            /// </summary>
            internal Vector3Df InterpolateTexcoord(Vector3Df pos)
            {
                return ExtrapolateTexcoord(pos, null, -1);
            }

            /// <summary>
            /// As InterpolateTexcoord, also for points outside the face; the map is built from
            /// startVertex (a corner index of the face) on when given, else from the corners that
            /// span the widest triangle.
            /// </summary>
            internal Vector3Df ExtrapolateTexcoord(Vector3Df pos, Vector3Df startPos, int startVertex)
            {
                if (!owner.HasTexcoords || VertexCount < 3)
                    return null;
                int n = VertexCount;
                int a = startVertex >= 0 && startVertex < n ? startVertex : 0;
                int bestB = -1, bestC = -1;
                float best = 0f;
                Vector3Df pa = owner.Pos(firstEdgeIndex + a);
                for (int i = 1; i < n; i++)
                {
                    for (int j = i + 1; j < n; j++)
                    {
                        int b = (a + i) % n, c = (a + j) % n;
                        float area = owner.Pos(firstEdgeIndex + b).Sub(pa).Cross(owner.Pos(firstEdgeIndex + c).Sub(pa)).LengthSquared;
                        if (area > best)
                        {
                            best = area;
                            bestB = b;
                            bestC = c;
                        }
                    }
                }
                if (bestB < 0)
                    return null;
                Vector3Df e1 = owner.Pos(firstEdgeIndex + bestB).Sub(pa), e2 = owner.Pos(firstEdgeIndex + bestC).Sub(pa);
                Vector3Df d = pos.Sub(pa);
                float d11 = e1.Dot(e1), d12 = e1.Dot(e2), d22 = e2.Dot(e2), dp1 = d.Dot(e1), dp2 = d.Dot(e2);
                float den = d11 * d22 - d12 * d12;
                if (den == 0f)
                    return null;
                float s = (dp1 * d22 - dp2 * d12) / den;
                float t = (dp2 * d11 - dp1 * d12) / den;
                float[] tc = owner.container.VertexAttr[1];
                int[] ti = owner.container.Indices[1];
                int ta = 2 * ti[firstEdgeIndex + a], tb = 2 * ti[firstEdgeIndex + bestB], tcI = 2 * ti[firstEdgeIndex + bestC];
                return new Vector3Df(tc[ta] + s * (tc[tb] - tc[ta]) + t * (tc[tcI] - tc[ta]),
                    tc[ta + 1] + s * (tc[tb + 1] - tc[ta + 1]) + t * (tc[tcI + 1] - tc[ta + 1]), 0f);
            }

            /// <summary>
            /// Nine floats per edge: start, end and this face's normal.
            /// </summary>
            internal float[] EdgesVerticesAndNormals
            {
                get
                {
                    var r = new List<float>();
                    AddEdgesVerticesAndNormals(r);
                    return r.ToArray();
                }
            }

            internal void AddEdgesVerticesAndNormals(List<float> r)
            {
                Vector3Df normal = Normal;
                foreach (Edge e in EdgeComponents)
                {
                    r.AddRange(e.GetVertex(0).Position.c);
                    r.AddRange(e.GetVertex(1).Position.c);
                    r.AddRange(normal.c);
                }
            }

            public override Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
            {
                if (mode == IC3DBasisProvider.CoordinateSystemMode.OBJECT)
                    return owner.GetBasis(faceIndex, firstEdgeIndex, firstEdgeIndex);
                return BasisUtilities.CARTESIAN_BASIS;
            }

            protected override bool TouchesBox(float[] matrix) => owner.FaceInBox(matrix, faceIndex);

            public override bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result)
            {
                Vector3Df hit = owner.RayFace(ray, faceIndex, out _);
                if (hit == null)
                    return false;
                result.Add(this, hit);
                return true;
            }

            public override string ToString() => "Face " + faceIndex;
        }

        internal sealed class Edge : Component
        {
            private readonly int faceIndex;
            private readonly int firstEdgeIndex;
            private readonly int relativePositionInFace;

            internal Edge(C3DBufferGeometry geometry, int faceIndex, int firstEdgeIndex, int relativePositionInFace) : base(geometry)
            {
                this.faceIndex = faceIndex;
                this.firstEdgeIndex = firstEdgeIndex;
                this.relativePositionInFace = relativePositionInFace;
            }

            internal override int Index => relativePositionInFace;

            internal override int AbsoluteIndex => firstEdgeIndex + relativePositionInFace;

            internal int RelativePositionInFace => relativePositionInFace;

            internal int FaceIndex => faceIndex;

            internal Face Face => owner.GetFace(faceIndex);

            public override SnapType SnapType => SnapType.EDGE;

            /// <summary>
            /// The closing edge of a polyline, which isn't drawn or picked.
            /// </summary>
            internal bool IsOpeningEdge => !owner.IsClosedPolygon && relativePositionInFace == owner.Counts[faceIndex] - 1;

            private int Corner(int i)
            {
                int count = owner.Counts[faceIndex];
                return firstEdgeIndex + (relativePositionInFace + i) % count;
            }

            internal int GetVertexIndex(int i) => owner.CornerIndices[Corner(i)];

            internal Vertex GetVertex(int i) => owner.GetVertex(GetVertexIndex(i));

            internal override int[] VertexIndices => new[] { GetVertexIndex(0), GetVertexIndex(1) };

            /// <summary>
            /// From the start vertex to the end vertex (not normalized).
            /// </summary>
            internal Vector3Df Direction => GetDirection(null);

            internal Vector3Df GetDirection(Vector3Df r)
            {
                return GetVertex(1).Position.Sub(GetVertex(0).Position, r);
            }

            internal bool IsDegenerate => GetVertexIndex(0) == GetVertexIndex(1) || Direction.LengthSquared < 1e-12f;

            /// <summary>
            /// Whether the other edge joins the same two vertices, in either direction.
            /// </summary>
            internal bool CompareIndices(Edge e2)
            {
                int a = GetVertexIndex(0), b = GetVertexIndex(1), c = e2.GetVertexIndex(0), d = e2.GetVertexIndex(1);
                return (a == c && b == d) || (a == d && b == c);
            }

            /// <summary>
            /// The texture coordinate at p along the edge (into interpolated when given); null
            /// without texture coordinates.
            /// </summary>
            internal Vector3Df InterpolateTexcoords(Vector3Df p, Vector3Df interpolated)
            {
                Vector2Df t = C3DGeometryContainerUtils.InterpolateTexcoord(Corner(0), Corner(1), p, owner.container);
                if (t == null)
                    return null;
                return (interpolated ?? new Vector3Df()).Set(t.X, t.Y, 0f);
            }

            public override Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
            {
                if (mode != IC3DBasisProvider.CoordinateSystemMode.OBJECT)
                    return BasisUtilities.CARTESIAN_BASIS;
                Vector3Df dir = Direction.Normalize();
                // An edge shared by several faces gets one direction whatever the winding.
                if (FindFacesFromEdge(owner, this).Count > 1 && (dir.X < 0f || dir.Y < 0f || dir.Z < 0f))
                    dir.MulEq(-1f);
                return BasisUtilities.CreateBasis(dir);
            }

            protected override bool TouchesBox(float[] matrix)
            {
                Vector3Df a = GetVertex(0).Position, b = GetVertex(1).Position;
                return TriangleInBox(matrix, a, b, b);
            }

            /// <summary>
            /// An edge inside the pick box is hit at its point nearest to the ray.
            /// </summary>
            public override bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result)
            {
                if (IsOpeningEdge || matrix == null || !TouchesBox(matrix))
                    return false;
                Vector3Df a = GetVertex(0).Position, d = Direction;
                Vector3Df w = a.Sub(ray.origin);
                float dd = d.Dot(d), dr = d.Dot(ray.direction), rr = ray.direction.Dot(ray.direction);
                float den = dd * rr - dr * dr;
                float s = den == 0f ? 0f : Math.Clamp((dr * ray.direction.Dot(w) - rr * d.Dot(w)) / den, 0f, 1f);
                result.Add(this, a.Add(d.Mul(s)), IC3DIntersectableObject.PREFERENCE_EDGE);
                return true;
            }

            public override string ToString() => "Edge " + GetVertexIndex(0) + "-" + GetVertexIndex(1) + " of face " + faceIndex;
        }

        internal sealed class Vertex : Component
        {
            private readonly int vertexIndex;

            internal Vertex(C3DBufferGeometry geometry, int vertexIndex) : base(geometry)
            {
                this.vertexIndex = vertexIndex;
            }

            internal override int Index => vertexIndex;

            internal override int AbsoluteIndex => vertexIndex;

            public override SnapType SnapType => SnapType.VERTEX;

            internal override int[] VertexIndices => new[] { vertexIndex };

            internal Vector3Df Position => GetPosition(null);

            internal Vector3Df GetPosition(Vector3Df result)
            {
                float[] p = owner.Positions;
                return (result ?? new Vector3Df()).Set(p[3 * vertexIndex], p[3 * vertexIndex + 1], p[3 * vertexIndex + 2]);
            }

            /// <summary>
            /// The faces that use this vertex.
            /// </summary>
            internal HashSet<Face> FindFaces()
            {
                var faces = new HashSet<Face>();
                foreach (Face f in owner.Components.Faces)
                    if (f.HasVertexIdx(vertexIndex))
                        faces.Add(f);
                return faces;
            }

            public override Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
            {
                return BasisUtilities.CARTESIAN_BASIS;
            }

            protected override bool TouchesBox(float[] matrix) => InBox(Apply(matrix, Position));

            public override bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result)
            {
                if (matrix == null || !TouchesBox(matrix))
                    return false;
                result.Add(this, Position, IC3DIntersectableObject.PREFERENCE_VERTEX);
                return true;
            }

            public override string ToString() => "Vertex " + vertexIndex;
        }
    }
}
