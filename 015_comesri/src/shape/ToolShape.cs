/*
 * Keeps an editable polygon mesh as parallel arrays and exposes it to the 3D editor. The arrays
 * are vertex attribute streams, per-stream index lists, face tables and one material per material
 * run. A C3DBufferGeometry built over this object answers every count, face, edge, vertex,
 * intersection and bounding query. After the arrays change, Refresh must run so that geometry,
 * editor state and debug normal lines match them again. Shapes generated per face are kept in
 * face2shapes: SetFaceToMeshPost creates or updates them, BakePRTMaterials merges them into one
 * mesh, and Dispose removes them from the scene.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using com.esri.collections;
using com.esri.filegdb;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.trans;
using com.esri.tool;
using com.esri.util;
using com.esri.math;

namespace com.esri.shape
{
    /// <summary>
    /// Equality and the hash code depend only on the native handle, so two instances with the same
    /// handle are the same key in sets and maps whatever geometry they hold.
    /// </summary>
    internal sealed class ToolShape : IDisposable, IGeometryAcceess, IC3DIntersectableObject,
        IC3DObject, ISelectable, IC3DSuperGeometryContainer, IC3DMutableObject, IC3DVertexProvider,
        IC3DBasisProvider, IC3DGeometryContainer, com.esri.prt.IMeshWrapper
    {
        /// <summary>
        /// Optional hook shared by all instances; it is told about allocation, enable changes and
        /// disposal, and a null value turns these notices off.
        /// </summary>
        internal static IObjectListener<ToolShape> listener = null;

        /// <summary>
        /// Shared empty arrays: NONE stands for an empty selection and NO_MAT replaces a null
        /// material list in Set before it is padded.
        /// </summary>
        private static readonly int[] NONE = Array.Empty<int>();
        private static readonly C3DMaterial[] NO_MAT = Array.Empty<C3DMaterial>();

        /// <summary>
        /// Built with this shape as its source, so it only shows the current arrays after Refresh
        /// or g.Refresh has run.
        /// </summary>
        private readonly C3DBufferGeometry g;
        private string name;
        /// <summary>
        /// Stream 0 holds xyz positions, three floats per vertex; stream 1, when present, holds two
        /// floats per vertex, as AddVertex and ToDBGString treat it.
        /// </summary>
        private float[][] vertexAttr;
        /// <summary>
        /// indices[0] indexes positions and indices[1] indexes texture coordinates; faces[0] holds
        /// per-face vertex counts, faces[1] the first face of each material run, and faces[2], when
        /// present and non-null, the hole data.
        /// </summary>
        private int[][] indices = null, faces = null;
        private C3DMaterial[] materials;
        /// <summary>
        /// Cache filled by MultipatchMaterials from the material ids; MaterialsNoRefresh sets it to
        /// null so that the next read sizes it again.
        /// </summary>
        private MultipatchMaterial[] mpMaterials;
        private readonly com.esri.tool.Editor3DState est;
        private readonly long nativeHandle;
        /// <summary>
        /// Selected component indices, with NONE meaning nothing is selected; Set clears or widens
        /// them when array lengths change.
        /// </summary>
        private int[] vertSel = NONE, edgeSel = NONE, faceSel = NONE;
        private bool enabled = false;
        private bool disposed = false;
        private int style;
        private readonly bool transientShape;
        private C3DBufferGeometry.Face sourceFace = null;
        /// <summary>
        /// Maps a face index of this shape to the child shapes generated for that face; while it
        /// holds entries, Enabled, Dispose and BakePRTMaterials also act on the children.
        /// </summary>
        private readonly SortedIntMap<ToolShape[]> face2shapes = new SortedIntMap<ToolShape[]>();
        /// <summary>
        /// Reports stored per face by the most recent SetFaceToMeshPost; BakePRTMaterials clears
        /// them.
        /// </summary>
        private readonly SortedIntMap<List<prt.PRTReports>> face2reports = new SortedIntMap<List<prt.PRTReports>>();
        /// <summary>
        /// One scene line handle per face for drawing normals; null until AddDebugNormals first
        /// finds normals switched on, and an empty array once they have been removed.
        /// </summary>
        private int[] debugNormals = null;

        /// <summary>
        /// Turns a single polygon with texture coordinates into two streams with the same CountUp
        /// index list, one face of all the vertices and one material run starting at face 0 (new
        /// int[1] is {0}); there is no hole slot. For example, 12 position floats give 4 vertices
        /// and counts {4}.
        /// </summary>
        internal ToolShape(com.esri.tool.Editor3DState est, long nativeHandle, string name, float[] vertices, float[] texcoords, C3DMaterial material) : this(est, nativeHandle, name,
            new float[][] { vertices, texcoords },
            new int[][] { ArrayUtilities.CountUp(vertices.Length / 3), ArrayUtilities.CountUp(vertices.Length / 3) },
            new int[][] { new int[] { vertices.Length / 3 }, new int[1] },
            new C3DMaterial[] { material }, false)
        { }

        /// <summary>
        /// Positions only, as one face of all the vertices; the holes argument is null, so faces[2]
        /// is null and HasHoles is false.
        /// </summary>
        internal ToolShape(com.esri.tool.Editor3DState est, long nativeHandle, string name, float[] vertices) : this(est, nativeHandle, name, vertices,
            ArrayUtilities.CountUp(vertices.Length / 3), new int[] { vertices.Length / 3 }, null)
        { }

        /// <summary>
        /// Builds the three face tables with a single material run from face 0, using the default
        /// multipatch material.
        /// </summary>
        internal ToolShape(com.esri.tool.Editor3DState est, long nativeHandle, string name, float[] vertices, int[] indices, int[] counts, int[] holes) : this(est, nativeHandle, name,
            new float[][] { vertices },
            new int[][] { indices },
            new int[][] { counts, new int[1], holes },
            new C3DMaterial[] { MultipatchMaterial.DEFAULT_MAT }, false)
        { }

        internal ToolShape(com.esri.tool.Editor3DState est, long nativeHandle, string name, C3DGeometryData data, bool transient) : this(est, nativeHandle, name,
            data.VertexAttr, data.Indices, data.Faces, data.Materials, transient) { }

        /// <summary>
        /// The fallback name embeds the handle in hex, so handle 255 gives "&lt;shape_ff&gt;". g
        /// can be created before the arrays are assigned because it is first read in Refresh, which
        /// runs only after every field is set. The listener hears of the shape last, once it is
        /// fully built.
        /// </summary>
        internal ToolShape(com.esri.tool.Editor3DState est, long nativeHandle, string name, float[][] vertexAttr, int[][] indices, int[][] faces,
             C3DMaterial[] materials, bool transient = false)
        {
            this.est = est;
            this.nativeHandle = nativeHandle;
            this.name = name ?? "<shape_" + nativeHandle.ToString("x", TextUtilities.EN_US) + ">";
            g = new C3DBufferGeometry(this);
            this.vertexAttr = vertexAttr;
            this.indices = indices;
            this.faces = faces;
            this.materials = materials;
            this.transientShape = transient;
            this.Refresh();
            listener?.Alloc(this);
        }

        internal int Style { get => style; set => style = value; }

        /// <summary>
        /// Order matters: the buffer geometry is rebuilt first, so the editor state and the debug
        /// normals, which read FaceCount and face data, see the new arrays.
        /// </summary>
        public void Refresh()
        {
            g.Refresh();
            est.Refresh(this);
            AddDebugNormals();
        }

        /// <summary>
        /// Repaints through the editor state without rebuilding geometry; enough when only the
        /// selection has changed.
        /// </summary>
        internal void Redraw()
        {
            est.Redraw(this);
        }

        public int FaceCount => g.FaceCount;

        public bool GetIntersection(float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result)
        {
            return g.GetIntersection(matrix, mode, result);
        }

        public bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult toAdd)
        {
            return g.GetRayIntersection(matrix, mode, ray, toAdd);
        }

        public int VertexCount => g.VertexCount;

        /// <summary>
        /// Copies the whole position stream; the target needs room for offset plus three floats per
        /// vertex.
        /// </summary>
        public void CopyVertices(float[] vertices, int offset)
        {
            float[] a = VertexAttr[0];
            Array.Copy(a, 0, vertices, offset, a.Length);
        }

        public float[][] VertexAttr => vertexAttr;

        public int[][] Indices => indices;

        public int[][] Faces => faces;

        public C3DMaterial[] Materials => materials;

        public string Name { get => name; set => name = value; }

        /// <summary>
        /// Needs both a second attribute stream and a second index list, because texture
        /// coordinates have their own indices.
        /// </summary>
        public bool HasTextures => vertexAttr.Length > 1 && indices.Length > 1;

        /// <summary>
        /// faces may have two or three entries and the third may be null (see the positions-only
        /// constructor), so each case is checked before the length.
        /// </summary>
        public bool HasHoles => faces.Length > 2 && faces[2] != null && faces[2].Length > 0;

        internal C3DBufferGeometry.GeometryComponents Components => g.Components;

        /// <summary>
        /// When copy is true, the data first goes through the C3DGeometryData copy constructor, and
        /// the shape is set from that result instead of from the caller's data.
        /// </summary>
        internal void Set(C3DGeometryData data, bool copy = false)
        {
            if (copy)
            {
                data = new C3DGeometryData(data, true);
            }
            Set(data.VertexAttr, data.Indices, data.Faces, data.Materials);
        }

        /// <summary>
        /// The length tests compare the old arrays with the new ones, so they must run before the
        /// fields are replaced. FaceCount still reads g, which reflects the old geometry because
        /// Refresh runs last.
        /// </summary>
        public void Set(float[][] vertexAttr, int[][] indices, int[][] faces, C3DMaterial[] materials)
        {
            if (this.faces[0].Length != faces[0].Length)
            {
                // face count changed
                if (faceSel.Length == FaceCount)
                {
                    faceSel = ArrayUtilities.CountUp(faces[0].Length);
                }
                else
                {
                    faceSel = NONE;
                }
            }
            // Vertex and edge selections cannot be mapped across a changed layout, so they are
            // cleared whenever the float count or index count differs.
            if (this.vertexAttr[0].Length != vertexAttr[0].Length)
            {
                vertSel = NONE;
            }
            if (this.indices[0].Length != indices[0].Length)
            {
                edgeSel = NONE;
            }

            this.vertexAttr = vertexAttr;
            this.indices = indices;
            this.faces = faces;

            if (materials == null)
            {
                materials = NO_MAT;
            }

            // Exactly one material is kept per material run in faces[1]. With one material and
            // faces[1] = {0,3,5}, the array is resized to three and the two entries left null are
            // filled with the default below.
            if (materials.Length != faces[1].Length)
            {
                materials = materials.CopyOf(faces[1].Length);
            }

            // When no resize happened, this fills nulls in the caller's own array, because that
            // array is then used directly.
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] == null)
                {
                    materials[i] = MultipatchMaterial.DEFAULT_MAT;
                }
            }
            // Replaces the materials and invalidates the multipatch cache; the Refresh after it
            // rebuilds the geometry once for the whole change.
            MaterialsNoRefresh(materials);
            Refresh();
        }

        public void Set(float[] vertices, int[] indices, int[] counts, int[] holes)
        {
            // With materials null and a single run {0}, Set pads the material list to one default
            // material.
            Set(new float[][] { vertices }, new int[][] { indices }, new int[][] { counts, new int[1], holes }, null);
        }

        /// <summary>
        /// Returns null when no face has child shapes. Otherwise the children and the rest of this
        /// shape are combined into one merged mesh, and the children leave the scene.
        /// </summary>
        internal prt.MeshWrapper BakePRTMaterials()
        {
            if (face2shapes.Count > 0)
            {
                List<prt.MeshWrapper> cgaMeshes = new List<prt.MeshWrapper>();

                List<int> fs = new List<int>();
                IdentityHashSet<ToolShape> dispose = new IdentityHashSet<ToolShape>();
                bool closedSurface = g.IsClosedSurface;
                HashSet<prt.MeshWrapper.MergeFlags> flags = new HashSet<prt.MeshWrapper.MergeFlags>();
                // The merged mesh is named after this shape followed by each generated rule: shape
                // "A" with rules "r1" and "r2" gives "A+r1+r2".
                string baker = Name;
                foreach (KeyValuePair<int, ToolShape[]> kv in face2shapes)
                {
                    fs.Add(kv.Key);
                    float[] vs = GetFace(kv.Key).Vertices;
                    // Every child is queued for removal from the scene whether or not its geometry
                    // ends up copied.
                    dispose.AddRange(kv.Value);
                    foreach (ToolShape child in kv.Value)
                    {
                        bool skipHoles = false;
                        // Children whose name has this prefix carry a rule name after it; that
                        // rule's template decides whether the face is replaced and which merge
                        // flags apply.
                        if (child.Name.StartsWith("__prt_generated__", StringComparison.Ordinal))
                        {
                            string rule = child.Name["__prt_generated__".Length..];
                            skipHoles = ReplaceFace(rule);
                            baker += '+' + rule;
                            flags.AddRange(GetMergeFlags(rule));
                        }
                        // On a closed surface, a child that does not replace the face is copied
                        // without its first face matching the source face within 0.005. Otherwise
                        // that face would lie on the source face, which is also removed from this
                        // shape below.
                        if (closedSurface && !skipHoles)
                        {
                            C3DGeometryData data = new C3DGeometryData(child, true);
                            for (int j = 0; j < data.FaceCount; j++)
                            {
                                if (DoVerticesMatch(child.GetFace(j).Vertices, vs, 0.005f))
                                {
                                    C3DGeometryContainerUtils.RemoveFace(j, data);
                                    break;
                                }
                            }
                            cgaMeshes.Add(new prt.MeshWrapper(data));
                        }
                        else
                        {
                            cgaMeshes.Add(new prt.MeshWrapper((IC3DGeometryContainer)child));
                        }
                    }
                }
                // The children go in the removal slot of ModifyScene, the same slot
                // SetFaceToMeshPost uses for the shapes it drops.
                est.ModifyScene(null, dispose, true);

                face2shapes.Clear();
                face2reports.Clear();

                // Faces are removed from the highest index down so that each removal leaves lower
                // indices valid: for faces 2 and 5, removing 5 first keeps face 2 at index 2.
                fs.Sort();
                fs.Reverse();
                C3DGeometryData clone = new C3DGeometryData(this, true);
                foreach (int i in fs)
                {
                    C3DGeometryContainerUtils.RemoveFace(i, clone);
                }
                // If every face had children, nothing of this shape is left to add.
                if (clone.FaceCount > 0)
                {
                    cgaMeshes.Add(new prt.MeshWrapper(clone));
                }
                // Coplanar merging is always requested, in addition to any flags from the rule
                // templates.
                flags.Add(prt.MeshWrapper.MergeFlags.MERGE_COPLANAR);
                return prt.MeshWrapper.Merge(est, baker, cgaMeshes.ToArray(), flags);
            }
            return null;
        }

        /// <summary>
        /// Order-independent match of two vertex lists: both are sorted the same way and paired up
        /// by position. Squared distances are compared with the squared tolerance, so 0.005 becomes
        /// 0.000025 and no square root is needed.
        /// </summary>
        private static bool DoVerticesMatch(float[] a, float[] b, float tolerance)
        {
            if (a == b)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            int sa = a.Length;
            int sb = b.Length;
            if (sa != sb)
            {
                return false;
            }
            tolerance *= tolerance;
            VertexWrapper[] aVs = VertexWrapper.Wrap(a);
            VertexWrapper[] bVs = VertexWrapper.Wrap(b);
            Array.Sort(aVs);
            Array.Sort(bVs);
            for (int i = 0; i < aVs.Length; i++)
            {
                if (aVs[i].DistanceSq(bVs[i]) > tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Lightweight view of one xyz triple inside a shared float array, so sorting reorders
        /// views without moving the floats; i stores the float offset, which is the vertex index
        /// times three.
        /// </summary>
        private struct VertexWrapper : IComparable<VertexWrapper>
        {
            float[] vs;
            int i;
            private VertexWrapper(float[] a, int i)
            {
                vs = a;
                this.i = i * 3;
            }
            internal static VertexWrapper[] Wrap(float[] a)
            {
                // Integer division means trailing floats that do not form a whole triple get no
                // wrapper.
                int l = a.Length / 3;
                VertexWrapper[] r = new VertexWrapper[l];
                for (int i = 0; i < r.Length; i++)
                {
                    r[i] = new VertexWrapper(a, i);
                }
                return r;
            }
            /// <summary>
            /// Orders by x, then y, then z, with larger values first; DoVerticesMatch sorts both
            /// lists with this same order, so the direction does not affect the pairing.
            /// </summary>
            public readonly int CompareTo(VertexWrapper o)
            {
                if (o.vs[o.i] > vs[i])
                {
                    return 1;
                }
                if (o.vs[o.i] < vs[i])
                {
                    return -1;
                }
                if (o.vs[o.i + 1] > vs[i + 1])
                {
                    return 1;
                }
                if (o.vs[o.i + 1] < vs[i + 1])
                {
                    return -1;
                }
                if (o.vs[o.i + 2] > vs[i + 2])
                {
                    return 1;
                }
                if (o.vs[o.i + 2] < vs[i + 2])
                {
                    return -1;
                }
                return 0;
            }
            internal readonly float DistanceSq(VertexWrapper v)
            {
                float x = vs[i] - v.vs[v.i];
                float y = vs[i + 1] - v.vs[v.i + 1];
                float z = vs[i + 2] - v.vs[v.i + 2];
                return x * x + y * y + z * z;
            }

            public readonly override string ToString()
            {
                return $"({vs[i]},{vs[i + 1]},{vs[i + 2]})";
            }
        }

        /// <summary>
        /// An unknown rule has no template and gives an empty set.
        /// </summary>
        private static HashSet<prt.MeshWrapper.MergeFlags> GetMergeFlags(string rule)
        {
            HashSet<prt.MeshWrapper.MergeFlags> flags = new HashSet<prt.MeshWrapper.MergeFlags>();
            cga.CGARuleTemplate t = cga.CGARuleTemplates.GetTemplateForRule(rule);
            if (t != null)
            {
                if (t.NoCleanup)
                {
                    flags.Add(prt.MeshWrapper.MergeFlags.NO_CLEANUP);
                }
                if (t.Unify)
                {
                    flags.Add(prt.MeshWrapper.MergeFlags.UNIFY);
                }
                if (t.RemoveCoplanar)
                {
                    flags.Add(prt.MeshWrapper.MergeFlags.MERGE_COPLANAR);
                }
                if (t.CleanupVertices)
                {
                    flags.Add(prt.MeshWrapper.MergeFlags.CLEANUP_VERTICES);
                }
            }
            return flags;
        }

        /// <summary>
        /// An unknown rule gives false, so that child is treated as not replacing its face.
        /// </summary>
        private static bool ReplaceFace(string rule)
        {
            cga.CGARuleTemplate t = cga.CGARuleTemplates.GetTemplateForRule(rule);
            return t != null && t.ReplaceFace;
        }

        internal bool IsTransient => transientShape;

        internal C3DBufferGeometry.Edge GetEdge(int edgeIdx)
        {
            return g.GetEdge(edgeIdx);
        }

        internal C3DBufferGeometry.Edge GetEdge(int faceIndex, int edgeIndex)
        {
            return g.GetEdge(faceIndex, edgeIndex);
        }

        public int EdgeCount => g.EdgeCount;

        public C3DBufferGeometry.Face GetFace(int faceIdx)
        {
            return g.GetFace(faceIdx);
        }

        internal C3DBufferGeometry Geometry => g;

        internal C3DBufferGeometry.Vertex GetVertex(int vertexIdx)
        {
            return g.GetVertex(vertexIdx);
        }

        /// <summary>
        /// idx is a vertex index, not a float offset; passing v reuses a vector and avoids an
        /// allocation.
        /// </summary>
        internal Vector3Df VertexPosition(int idx, Vector3Df v = null)
        {
            if (v == null)
            {
                v = new Vector3Df();
            }
            float[] verts = VertexAttr[0];
            v.Set(verts[idx * 3], verts[idx * 3 + 1], verts[idx * 3 + 2]);
            return v;
        }

        /// <summary>
        /// Material runs start at ascending faces in faces[1], and the result is the last run that
        /// starts at or before faceIndex. With {0,3,5}, face 4 stops at 5 and gives 1, while face 7
        /// passes every start and gives 2. An empty table gives -1.
        /// </summary>
        internal int MaterialIndex(int faceIndex)
        {
            int[] fMats = faces[1];
            for (int i = 0; i < fMats.Length; i++)
            {
                int m = fMats[i];
                if (m > faceIndex)
                {
                    return i - 1;
                }
            }
            return fMats.Length - 1;
        }

        /// <summary>
        /// Marks the half-open range from the run's start up to the next start, or up to FaceCount
        /// for the last run: with {0,3,5} and 8 faces, material 2 covers faces 5 to 7.
        /// </summary>
        internal BitSet GetFacesForMaterial(int matIdx)
        {
            int[] fMats = faces[1];
            BitSet b = new BitSet();
            int start = fMats[matIdx];
            int next = matIdx + 1 < fMats.Length ? fMats[matIdx + 1] : FaceCount;
            for (int i = start; i < next; i++)
            {
                b[i] = true;
            }
            return b;
        }

        /// <summary>
        /// A trailing int.MaxValue sentinel stops the scan, and nextM points at the start of the
        /// run after the current one. With {0,3,5} and 7 faces, faces 0 to 2 map to 0, faces 3 and
        /// 4 map to 1, and faces 5 and 6 map to 2. An empty table leaves every entry 0.
        /// </summary>
        public int[] FaceToMaterialIdx
        {
            get
            {
                int[] r = new int[FaceCount];
                int[] fms = faces[1].CopyOf(faces[1].Length + 1);
                fms[fms.Length - 1] = int.MaxValue;
                if (fms.Length > 1)
                {
                    int nextM = 1;
                    for (int i = 0; i < r.Length; i++)
                    {
                        while (i >= fms[nextM])
                        {
                            // Advances past every material that starts at or before this face, so
                            // empty runs (equal start indices) are skipped.
                            nextM = Math.Min(fms.Length, nextM + 1);
                        }
                        r[i] = nextM - 1;
                    }
                }
                return r;
            }
        }

        /// <summary>
        /// Swaps materials without a geometry rebuild; clearing the cache makes MultipatchMaterials
        /// size it again from the new list.
        /// </summary>
        internal void MaterialsNoRefresh(C3DMaterial[] materials)
        {
            mpMaterials = null;
            this.materials = materials;
        }

        internal C3DBufferGeometry.Vertex GetVertex(int faceIndex, int vertexIndex)
        {
            return g.GetVertex(faceIndex, vertexIndex);
        }

        /// <summary>
        /// Adds an empty hole table when faces has only two entries, keeping the first two tables
        /// unchanged.
        /// </summary>
        internal void CreateHoleArray()
        {
            if (faces.Length < 3)
            {
                faces = new int[][] { faces[0], faces[1], Array.Empty<int>() };
            }
        }

        internal float[] Normals => g.Normals;

        /// <summary>
        /// Changing this flag rebuilds the whole shape through Refresh.
        /// </summary>
        internal bool IsClosedPolygon
        {
            get => g.IsClosedPolygon;
            set
            {
                g.IsClosedPolygon = value;
                Refresh();
            }
        }

        public void Update()
        {
            Refresh();
        }

        internal long NativeHandle => nativeHandle;

        public int[] VertexCounts => Faces[0];

        /// <summary>
        /// Replacing the position array does not refresh; Update or Refresh must follow before the
        /// geometry matches.
        /// </summary>
        public float[] Vertices
        {
            get => VertexAttr[0];
            set => vertexAttr[0] = value;
        }

        internal int[] VertexIndices => Indices[0];

        /// <summary>
        /// r is the cached array itself, so the swapped entries sit in the cache until the next
        /// MultipatchMaterials read resolves every entry again.
        /// </summary>
        internal MultipatchMaterial[] MultipatchXMaterials
        {
            get
            {
                MultipatchMaterial[] r = MultipatchMaterials;
                for (int i = 0; i < r.Length; i++)
                {
                    if (r[i].PRTParams != null)
                    {
                        r[i] = MultipatchMaterial.GetMaterial(r[i].XMaterialId);
                    }
                }
                return r;
            }
        }

        /// <summary>
        /// Combines the per-face run index with the resolved material of that run to give one
        /// material id per face.
        /// </summary>
        internal long[] FaceToMaterialId
        {
            get
            {
                MultipatchMaterial[] mpsA = MultipatchMaterials;
                int[] f2a = FaceToMaterialIdx;
                long[] marray = new long[f2a.Length];
                for (int i = 0; i < f2a.Length; i++)
                {
                    marray[i] = mpsA[f2a[i]].MaterialId.Id;
                }
                return marray;
            }
        }

        /// <summary>
        /// If the conversion throws any exception, the buffer passed in is returned instead of a
        /// result.
        /// </summary>
        internal ShapeBufferWrapper FillMultipatchShapeBuffer(ShapeBufferWrapper buffer)
        {
            try
            {
                return MultipatchUtilities.ToMultipatch(this, buffer);
            }
            catch (Exception)
            {
                return buffer;
            }
        }

        /// <summary>
        /// Allocates the cache once, then resolves every entry from its material id on each read,
        /// falling back to DEFAULT for unknown ids. Returns null when no materials are set.
        /// </summary>
        public MultipatchMaterial[] MultipatchMaterials
        {
            get
            {
                if (mpMaterials == null && materials != null)
                {
                    mpMaterials = new MultipatchMaterial[materials.Length];
                }
                if (mpMaterials != null)
                {
                    for (int i = 0; i < mpMaterials.Length; i++)
                    {
                        MultipatchMaterial mm = MultipatchMaterial.GetMaterial(materials[i].Id);
                        mpMaterials[i] = mm ?? MultipatchMaterial.DEFAULT;
                    }
                }
                return mpMaterials;
            }
        }

        internal bool HasPRTMaterials
        {
            get
            {
                foreach (var m in MultipatchMaterials)
                {
                    if (m.PRTParams != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void UpdateVertices(float[] vertices, int offset)
        {
            g.UpdateVertices(vertices, offset);
        }

        public Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
        {
            return g.GetBasisTransformation(mode);
        }

        public C3DBoundingBox BoundingBox => g.BoundingBox;

        /// <summary>
        /// The discarded read makes sure the cache is allocated and current before the search. With
        /// add, the id and the multipatch material are appended together, so both arrays stay the
        /// same length and the new index is valid in both.
        /// </summary>
        public int GetMultipatchMaterialIndex(MultipatchMaterial mm, bool add)
        {
            _ = MultipatchMaterials;
            for (int i = 0; i < mpMaterials.Length; i++)
            {
                if (mpMaterials[i].MaterialId.Equals(mm.MaterialId))
                {
                    return i;
                }
            }
            if (add)
            {
                materials = materials.Append(mm.MaterialId);
                mpMaterials = mpMaterials.Append(mm);
                return mpMaterials.Length - 1;
            }
            return -1;
        }

        internal int[] SelectedVertexIndices => vertSel;

        internal int[] SelectedEdgeIndices => edgeSel;

        internal int[] SelectedFaceIndices => faceSel;

        /// <summary>
        /// Each array is compared by content and stored by reference only if it differs; a single
        /// Redraw follows when any of them changed, with no geometry rebuild.
        /// </summary>
        internal void SetSelected(int[] faceSel, int[] edgeSel, int[] vertSel)
        {
            bool update = false;
            if (!ArrayUtilities.Equals<int>(this.faceSel, faceSel))
            {
                this.faceSel = faceSel;
                update = true;
            }
            if (!ArrayUtilities.Equals<int>(this.edgeSel, edgeSel))
            {
                this.edgeSel = edgeSel;
                update = true;
            }
            if (!ArrayUtilities.Equals<int>(this.vertSel, vertSel))
            {
                this.vertSel = vertSel;
                update = true;
            }
            if (update)
            {
                Redraw();
            }
        }

        /// <summary>
        /// Only a real change acts. Each child is switched both through ToolSupport and on the
        /// child object itself, so grandchildren follow. Enabling refreshes, which draws debug
        /// normals again; disabling removes their lines. The listener hears last.
        /// </summary>
        internal bool Enabled
        {
            get { return enabled; }
            set
            {
                if (value != enabled)
                {
                    enabled = value;
                    if (face2shapes.Count > 0)
                    {
                        foreach (ToolShape[] sarray in face2shapes.Values)
                        {
                            foreach (ToolShape sa in sarray)
                            {
                                est.ToolSupport.SetEnabled(sa.NativeHandle, value);
                                sa.Enabled = value;
                            }
                        }
                    }
                    if (value)
                    {
                        Refresh();
                    }
                    else
                    {
                        RemoveDebugNormals();
                    }
                    listener?.SetEnabled(this, value);
                }
            }
        }

        /// <summary>
        /// First counts the edges of every face to size the result, then fills it with two vertex
        /// indices per edge, face by face.
        /// </summary>
        internal int[] EdgeVertexIndices
        {
            get
            {
                int e = 0;
                for (int i = 0; i < FaceCount; i++)
                {
                    e += GetFace(i).EdgeCount;
                }
                int[] r = new int[e * 2];
                int n = 0;
                for (int i = 0; i < FaceCount; i++)
                {
                    foreach (C3DBufferGeometry.Edge ed in GetFace(i).EdgeComponents)
                    {
                        r[n++] = ed.GetVertexIndex(0);
                        r[n++] = ed.GetVertexIndex(1);
                    }
                }
                return r;
            }
        }

        internal float[] EdgesVerticesAndNormals => g.EdgeVerticesAndNormals;

        /// <summary>
        /// Unlike GetRayIntersection, transient shapes never report a hit here.
        /// </summary>
        internal bool GetRayIntersectionComponent(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result)
        {
            return (!transientShape) && g.GetRayIntersection(matrix, mode, ray, result);
        }

        /// <summary>
        /// mat2face becomes faces[1], the table of material run start faces.
        /// </summary>
        internal void Set(float[] vertices, float[] tex, int[] indices, int[] indicesTex, int[] counts, int[] holes, int[] mat2face, C3DMaterial[] mat)
        {
            Set(new float[][] { vertices, tex }, new int[][] { indices, indicesTex }, new int[][] { counts, mat2face, holes }, mat);
        }

        /// <summary>
        /// Child shapes are removed from the scene in one ModifyScene call before the listener is
        /// told. The shape is then marked disabled and disposed; face2reports is left as it is.
        /// </summary>
        public void Dispose()
        {
            if (face2shapes.Count > 0)
            {
                IdentityHashSet<ToolShape> childShapes = new IdentityHashSet<ToolShape>();
                foreach (ToolShape[] shs in face2shapes.Values)
                {
                    childShapes.AddRange(shs);
                }
                est.ModifyScene(null, childShapes, true);
                face2shapes.Clear();
            }
            listener?.Dispose(this);
            RemoveDebugNormals();
            enabled = false;
            disposed = true;
        }

        /// <summary>
        /// est.ShowNormals at -2 or below, or a normals length of zero or less, turns the lines
        /// off. A value of -1 draws from the face centroid, and a value of 0 or more draws from
        /// vertex ShowNormals modulo the vertex count, so 5 on a quad uses vertex 1.
        /// </summary>
        private void AddDebugNormals()
        {
            if (debugNormals == null)
            {
                // debugNormals stays null while normals are off on first use, and the test below
                // then returns early through RemoveDebugNormals.
                debugNormals = est.ShowNormals > -2 && est.NormalsLength > 0f ? Array.Empty<int>() : null;
            }
            if (debugNormals == null || est.ShowNormals <= -2 || est.NormalsLength <= 0f)
            {
                RemoveDebugNormals();
                return;
            }
            // Keeps exactly one line per face: lines for faces that no longer exist are taken out
            // of the scene and dropped, and missing ones are created and added under the scene
            // root.
            if (debugNormals.Length > FaceCount)
            {
                for (int i = FaceCount; i < debugNormals.Length; i++)
                {
                    int si = debugNormals[i];
                    com.esri.tool.SceneNode dbg = est.ToNode(si);
                    if (dbg != null)
                    {
                        est.RemoveChild(est.sceneRoot, dbg);
                    }
                }
                debugNormals = ArrayUtilities.DropLast(debugNormals.Length - FaceCount, debugNormals);
            }
            else if (debugNormals.Length < FaceCount)
            {
                int l = debugNormals.Length;
                debugNormals = debugNormals.CopyOf(FaceCount);
                com.esri.tool.Style[] st = new com.esri.tool.Style[] { com.esri.tool.Style.COL_SNAP };
                for (int i = l; i < debugNormals.Length; i++)
                {
                    int ns = est.CreateLine(st);
                    debugNormals[i] = ns;
                    com.esri.tool.SceneNode dbg = est.ToNode(ns);
                    if (dbg != null)
                    {
                        est.AddChild(est.sceneRoot, dbg);
                    }
                }
            }
            for (int i = 0; i < FaceCount; i++)
            {
                C3DBufferGeometry.Face fac = GetFace(i);
                if (fac.VertexCount > 0)
                {
                    Vector3Df p = est.ShowNormals < 0 ? fac.Centroid : fac.GetVertex(est.ShowNormals % fac.VertexCount).Position;
                    // Each line runs from p to p plus the unit face normal scaled by the
                    // configured length.
                    Vector3Df n = p.Add(fac.Normal.Normalized.Mul(est.NormalsLength));
                    est.SetPoints(debugNormals[i], new float[] { p.X, p.Y, p.Z, n.X, n.Y, n.Z });
                }
                else
                {
                    // A face without vertices gets a zero-length line, with both endpoints at the
                    // origin.
                    est.SetPoints(debugNormals[i], new float[6]);
                }
            }
        }

        private void RemoveDebugNormals()
        {
            if (debugNormals == null)
            {
                return;
            }
            foreach (int si in debugNormals)
            {
                com.esri.tool.SceneNode dbg = est.ToNode(si);
                if (dbg != null)
                {
                    est.RemoveChild(est.sceneRoot, dbg);
                }
            }
            // Leaves an empty array instead of null, so a later AddDebugNormals creates every line
            // again from index 0.
            debugNormals = Array.Empty<int>();
        }

        internal bool IsDisposed => disposed;

        public float[][] GetTriangles(bool normals, bool uvs)
        {
            return g.GetTriangles(normals, uvs);
        }

        internal bool HasChildShapes => face2shapes.Count > 0;

        /// <summary>
        /// Returns the face indices that currently have children; SetFaceToMeshPost takes a BitSet
        /// it calls dispose and drops the children of every face whose bit is still set.
        /// </summary>
        internal BitSet SetFaceToMeshesPre()
        {
            return new BitSet(face2shapes.Keys);
        }

        /// <summary>
        /// Stores the reports, then for each face with meshes either updates its existing children
        /// in place or creates new transient children. All scene additions and removals go through
        /// one ModifyScene call. The geometry is then refreshed, and hover moves to a child if its
        /// face was hovered.
        /// </summary>
        internal void SetFaceToMeshPost(SortedIntMap<com.esri.tool.Editor3DState.PRTMeshes> face2meshes, BitSet dispose)
        {
            face2reports.Clear();
            IdentityHashSet<ToolShape> add = null;
            IdentityHashSet<ToolShape> replaced = null;
            ToolShape select = null;
            foreach (var fm in face2meshes.Keys)
            {
                com.esri.tool.Editor3DState.PRTMeshes ms = face2meshes.GetOrDefault(fm);
                face2reports[fm] = ms.reports;
                ToolShape[] shs = face2shapes.GetOrDefault(fm);
                int lastIndex = 0;
                // A change in mesh count means the children cannot be updated one to one, so new
                // ones are built instead.
                if (shs != null && shs.Length != ms.meshes.Length)
                {
                    // Old children leave the scene together with the other dropped shapes below.
                    replaced ??= new IdentityHashSet<ToolShape>();
                    replaced.AddRange(shs);
                    shs = null;
                }
                if (shs == null)
                {
                    shs = new ToolShape[ms.meshes.Length];
                    for (int i = 0; i < shs.Length; i++)
                    {
                        shs[i] = est.CreateShape(ms.name, prt.MeshWrapper.GetGeometryData(ms.meshes[i]), true);
                        // Children start with every edge selected and no face or vertex selected.
                        shs[i].SetSelected(com.esri.tool.Editor3DState.HL_NONE, shs[i].EdgeVertexIndices, com.esri.tool.Editor3DState.HL_NONE);
                        lastIndex = i;
                        add ??= new IdentityHashSet<ToolShape>();
                        add.Add(shs[i]);
                    }
                    face2shapes[fm] = shs;
                }
                else
                {
                    // Reused children must survive the drop pass below, so their face's bit is
                    // cleared.
                    dispose[fm] = false;
                    for (int i = 0; i < shs.Length; i++)
                    {
                        shs[i].Set(prt.MeshWrapper.GetGeometryData(ms.meshes[i]));
                        shs[i].SetSelected(com.esri.tool.Editor3DState.HL_NONE, shs[i].EdgeVertexIndices, com.esri.tool.Editor3DState.HL_NONE);
                        lastIndex = i;
                    }
                }
                ToolShape sh = shs.Length > 0 ? shs[lastIndex] : null;
                // If the source face is the hover target, hover moves to the last child of that
                // face.
                if (GetFace(fm).Equals(est.HoverObj) && sh != null)
                {
                    select = sh;
                }
            }
            // Guarantees a third face table slot; CopyOf extends the array to three entries.
            faces = faces.Length <= 2 ? faces.CopyOf(3) : faces;
            IdentityHashSet<ToolShape> drop = replaced;
            if (dispose.Cardinality > 0)
            {
                drop ??= new IdentityHashSet<ToolShape>();
                // Faces whose bits are still set lose their children both from the map and from
                // the scene.
                for (int i = dispose.NextSetBit(0); i >= 0; i = dispose.NextSetBit(i + 1))
                {
                    ToolShape[] shs = face2shapes[i];
                    face2shapes.Remove(i);
                    drop.AddRange(shs);
                }
            }
            if (add != null || drop != null)
            {
                est.ModifyScene(add, drop, true);
            }
            g.Refresh(); // update subcomponent data before hover animation -> intersection
            if (select != null)
            {
                est.SetHoverObject(select, false);
            }
            est.FireGenerated(this);
        }

        internal SortedIntMap<List<prt.PRTReports>> Reports => face2reports;

        /// <summary>
        /// The handle is truncated to 32 bits, so equal handles always give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)nativeHandle;
        }

        public override bool Equals(object obj)
        {
            return obj is ToolShape s && s.nativeHandle == nativeHandle;
        }

        internal C3DBufferGeometry.Face SourceFace { get => sourceFace; set => sourceFace = value; }

        /// <summary>
        /// Appends one position and a zero two-float value to every other stream, keeping the
        /// streams the same length per vertex. Indices, faces and geometry are left untouched, so a
        /// Set or Refresh must follow.
        /// </summary>
        public void AddVertex(Vector3Df p)
        {
            vertexAttr[0] = vertexAttr[0].Append(p.c);
            for (int i = 1; i < vertexAttr.Length; i++)
            {
                vertexAttr[i] = vertexAttr[i].Append(Vector2Df.C_ZERO.c);
            }
        }

        /// <summary>
        /// Builds a multi-line dump of face counts, material runs, indices, positions and UVs for
        /// debugging.
        /// </summary>
        internal string ToDBGString()
        {
            string r = GetType().FullName + "(" + CollectionUtilities.IdentityHashCode(this) + ") {\n";
            int[] cnts = faces[0];
            r += "  face counts [ " + cnts.Length + " ]:  ";
            r += cnts[0];
            for (int i = 1; i < cnts.Length; i++)
            {
                r += ", " + cnts[i];
            }
            r += "\n\n";
            if (faces.Length > 1)
            {
                int[] m2f = faces[1];
                r += "  materialsView [ " + m2f.Length + ":=" + materials.Length + " ]:\n";
                for (int i = 0; i < m2f.Length; i++)
                {
                    r += "    " + m2f[i] + " := " + materials[i].Id + "\n";
                }
                r += "\n";
            }
            int[] idxV = indices[0];
            if (idxV.Length > 0)
            {
                r += "  vertex indices [ " + idxV.Length + " ]:  " + idxV[0];
                for (int i = 1; i < idxV.Length; i++)
                {
                    r += ", " + idxV[i];
                }
                r += "\n\n";
            }
            if (indices.Length > 1)
            {
                int[] idxT = indices[1];
                r += "      uv indices [ " + idxT.Length + " ]:  " + idxT[0];
                for (int i = 1; i < idxT.Length; i++)
                {
                    r += ", " + idxT[i];
                }
                r += "\n\n";
            }
            float[] vs = vertexAttr[0];
            r += "  vs [ " + vs.Length + " ]:\n";
            for (int i = 0; i < vs.Length / 3; i++)
            {
                r += "    ( " + vs[3 * i] + ", " + vs[3 * i + 1] + ", " + vs[3 * i + 2] + " )\n";
            }
            if (vertexAttr.Length > 1)
            {
                r += "\n";
                float[] uvs = vertexAttr[1];
                r += "  UVs [ " + uvs.Length + " ]:\n";
                for (int i = 0; i < uvs.Length / 2; i++)
                {
                    r += "    ( " + uvs[2 * i] + ", " + uvs[2 * i + 1] + " )\n";
                }
            }
            r += "}\n";
            return r;
        }

        /// <summary>
        /// True when any resolved material differs from DEFAULT.
        /// </summary>
        public bool HasMultipatchMaterials
        {
            get
            {
                if (MultipatchMaterials != null)
                {
                    foreach (MultipatchMaterial mm in MultipatchMaterials)
                    {
                        if (!mm.Equals(MultipatchMaterial.DEFAULT))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// These setters swap one array in place without refreshing the buffer geometry.
        /// </summary>
        public float[] TexCoords
        {
            get => vertexAttr[1];
            set => vertexAttr[1] = value;
        }

        public int[] VIndices
        {
            get => indices[0];
            set => indices[0] = value;
        }

        public int[] TcIndices
        {
            get => indices[1];
            set => indices[1] = value;
        }

        public int[] Counts
        {
            get => faces[0];
            set => faces[0] = value;
        }

        public int[] Holes => faces[2];

        public int[] MaterialStartFaces
        {
            get => faces[1];
            set => faces[1] = value;
        }

        public string[] MaterialNames
        {
            get
            {
                C3DMaterial[] mats = Materials;
                string[] names = new string[mats.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = mats[i].ToString();
                }
                return names;
            }
        }

        public bool HasMaterials => materials != null;

        public bool HasSelection => vertSel.Length + edgeSel.Length + faceSel.Length > 0;

        public com.esri.tool.SnapType SnapType => com.esri.tool.SnapType.SHAPE;

        public IC3DSuperGeometryContainer Container => this;

        public C3DBufferGeometry.Face[] FaceComponents => g.FaceComponents;

        /// <summary>
        /// A leading "//" marks a disabled shape.
        /// </summary>
        public override string ToString()
        {
            return $"{(enabled ? "" : "//")} '{Name}',_id:{nativeHandle}{(sourceFace == null ? "" : ("',sourceFace:" + sourceFace))},#faces:{FaceCount},#vs:{VertexCount}" +
                $",materials:{TextUtilities.ToString("{", ",", "}", Materials, 0)}{(HasPRTMaterials ? " PRTmat" : "")}";
        }

        /// <summary>
        /// Replaces each PRT-driven material with its XMaterialId and refreshes that cache entry in
        /// place. There is no geometry refresh, and this shape is returned for chaining.
        /// </summary>
        internal ToolShape DropPRTMaterials()
        {
            if (!HasPRTMaterials)
            {
                return this;
            }
            var mp = MultipatchMaterials;
            for (int i = 0; i < materials.Length; i++)
            {
                if (mp[i].PRTParams != null)
                {
                    materials[i] = mp[i].XMaterialId;
                    MultipatchMaterial mm = MultipatchMaterial.GetMaterial(materials[i].Id);
                    mpMaterials[i] = mm ?? MultipatchMaterial.DEFAULT;
                }
            }
            return this;
        }
    }
}
