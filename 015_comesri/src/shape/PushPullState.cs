using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;
using com.esri.util;

namespace com.esri.shape
{
    /// <summary>
    /// A push/pull as the handle drives it: Extrude sets the displacement from the start, Do
    /// rebuilds the shape from the geometry it had when the state was made, Undo puts that back.
    /// </summary>
    internal abstract class IPushPullState : AbstractShapeOperationState
    {
        /// <summary>
        /// The index the pushed object has in the rebuilt shape.
        /// </summary>
        internal abstract int RemappedIndex { get; }

        /// <summary>
        /// A free face (no neighbour on any edge) keeps its start as a reversed base face, so
        /// pulling a polygon makes a closed solid.
        /// </summary>
        internal abstract bool ReverseInitialFaces { set; }

        internal abstract void Extrude(Vector3Df displacement);

        /// <summary>
        /// The side faces an extrusion adds, as they stand at the start (of zero area).
        /// </summary>
        internal abstract List<PushPullState.NewFaceDesc> NewZeroFaces { get; }

        /// <summary>
        /// The planes of the added side faces by their face index.
        /// </summary>
        internal abstract SortedIntMap<Plane3D> InitialNewFacePlane { get; }
    }

    /// <summary>
    /// Pushes or pulls a face, an edge or a vertex of a shape. A face whose neighbours all lie
    /// along the displacement (within the threshold angle) slides in place and drags them along;
    /// any other face, or any face when faces are forced, is extruded: it moves onto new vertices
    /// and a side face joins each of its edges to where the edge started. Edges and vertices are
    /// moved.
    /// </summary>
    internal sealed class PushPullState : IPushPullState
    {
        internal enum ObjectType
        {
            FACE,
            EDGE,
            VERTEX
        }

        /// <summary>
        /// The faces on each edge of a shape, taken once when the drag starts.
        /// </summary>
        internal sealed class Connectivity
        {
            private readonly Dictionary<(int, int), List<int>> facesOfEdge = new();

            internal Connectivity(C3DBufferGeometry.GeometryComponents components)
            {
                foreach (C3DBufferGeometry.Edge e in components.Edges)
                {
                    var key = Key(e.GetVertexIndex(0), e.GetVertexIndex(1));
                    if (!facesOfEdge.TryGetValue(key, out List<int> faces))
                        facesOfEdge[key] = faces = new List<int>();
                    if (!faces.Contains(e.FaceIndex))
                        faces.Add(e.FaceIndex);
                }
            }

            private static (int, int) Key(int v0, int v1) => v0 < v1 ? (v0, v1) : (v1, v0);

            /// <summary>
            /// The other face on the edge from v0 to v1, or -1 when face is alone on it.
            /// </summary>
            internal int Neighbour(int face, int v0, int v1)
            {
                if (facesOfEdge.TryGetValue(Key(v0, v1), out List<int> faces))
                    foreach (int f in faces)
                        if (f != face)
                            return f;
                return -1;
            }
        }

        /// <summary>
        /// A side face of an extrusion: the edge it grows from and the unit direction it grows in.
        /// </summary>
        internal sealed class NewFaceDesc
        {
            internal readonly Vector3Df v0, v1, direction;

            internal NewFaceDesc(Vector3Df v0, Vector3Df v1, Vector3Df direction)
            {
                (this.v0, this.v1, this.direction) = (v0, v1, direction);
            }

            internal bool Equals(NewFaceDesc o, float eps)
            {
                return v0.Distance(o.v0) <= eps && v1.Distance(o.v1) <= eps && direction.Distance(o.direction) <= eps;
            }
        }

        private readonly ToolShape shape;
        private readonly ObjectType objectType;
        private readonly int objectIdx;
        private readonly float thresholdSin;
        private readonly bool shouldForceFaces;
        private readonly Connectivity conn;
        private readonly C3DGeometryData start;
        private readonly Vector3Df displacement = new();
        private bool reverseInitialFaces;
        private bool extrudes, keepsBase;
        private int remappedIndex;
        private readonly List<NewFaceDesc> newZeroFaces = new();
        private readonly SortedIntMap<Plane3D> newFacePlanes = new();

        /// <param name="treshholdDegree">how far (in degrees) a neighbouring face may lean away from
        /// the displacement and still slide along</param>
        /// <param name="shouldForceFaces">extrude even where the neighbours could slide</param>
        /// <param name="initialConnectivity">the faces on each edge, or null to take them from the
        /// shape now</param>
        internal PushPullState(Editor3DState est, ToolShape shape, ObjectType type, int objectIdx, float treshholdDegree,
            bool shouldForceFaces, ObjectType filterObjectType, int filterObjectIdx, IntList selectedFaces, int snapIdx,
            bool addCollinear, bool onlyCalcPlanes, Connectivity initialConnectivity)
        {
            this.shape = shape;
            objectType = type;
            this.objectIdx = objectIdx;
            thresholdSin = (float)Math.Sin(treshholdDegree * Math.PI / 180);
            this.shouldForceFaces = shouldForceFaces;
            conn = initialConnectivity ?? new Connectivity(shape.Components);
            start = new C3DGeometryData(shape, true);
            remappedIndex = objectIdx;
        }

        internal override int RemappedIndex => remappedIndex;

        internal override bool ReverseInitialFaces
        {
            set => reverseInitialFaces = value;
        }

        internal override List<NewFaceDesc> NewZeroFaces => newZeroFaces;

        internal override SortedIntMap<Plane3D> InitialNewFacePlane => newFacePlanes;

        /// <summary>
        /// Decides between sliding and extruding for this displacement and describes the side
        /// faces an extrusion adds.
        /// </summary>
        internal override void Extrude(Vector3Df d)
        {
            displacement.Set(d);
            newZeroFaces.Clear();
            newFacePlanes.Clear();
            extrudes = keepsBase = false;
            if (objectType != ObjectType.FACE || d.Length == 0)
                return;
            extrudes = Extrudes(start, conn, objectIdx, d, thresholdSin, shouldForceFaces, out bool free);
            keepsBase = extrudes && free && reverseInitialFaces;
            if (extrudes)
                DescribeSides(start, objectIdx, d, keepsBase, newZeroFaces, newFacePlanes);
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            shape.Set(Pushed(start, objectType, objectIdx, displacement, extrudes, keepsBase, out remappedIndex), false);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            shape.Set(start, true);
            remappedIndex = objectIdx;
            return this;
        }

        private static int[] Ring(C3DGeometryData data, int face)
        {
            int first = FirstCorner(data, face);
            return ArrayUtilities.CopyOfRange(data.Indices[0], first, first + data.Faces[0][face]);
        }

        private static Vector3Df Pos(C3DGeometryData data, int vertex) => new Vector3Df(data.VertexAttr[0], 3 * vertex);

        private static int FirstCorner(C3DGeometryData data, int face)
        {
            int first = 0;
            for (int f = 0; f < face; f++)
                first += data.Faces[0][f];
            return first;
        }

        /// <summary>
        /// Whether pushing the face by d extrudes it: faces are forced, or a neighbour leans away
        /// from d by more than the threshold (its normal's dot with the direction reaches
        /// thresholdSin), or an edge has no neighbour; free tells that no edge has one.
        /// </summary>
        internal static bool Extrudes(C3DGeometryData data, Connectivity conn, int face, Vector3Df d, float thresholdSin,
            bool forceFaces, out bool free)
        {
            Vector3Df dir = d.Normalized;
            int[] ring = Ring(data, face);
            bool allSlide = !forceFaces;
            free = true;
            for (int i = 0; i < ring.Length; i++)
            {
                int g = conn.Neighbour(face, ring[i], ring[(i + 1) % ring.Length]);
                // Connectivity taken at an earlier state may name faces the shape no longer has.
                if (g >= data.Faces[0].Length)
                    g = -1;
                free &= g < 0;
                allSlide &= g >= 0 && Math.Abs(C3DGeometryContainerUtils.CalcNormal(data, g).Dot(dir)) < thresholdSin;
            }
            return !allSlide;
        }

        /// <summary>
        /// Pushing a free face against its normal grows the solid on its back, so its sides turn
        /// the other way.
        /// </summary>
        private static bool SidesReversed(C3DGeometryData data, int face, Vector3Df d, bool keepsBase) =>
            keepsBase && d.Dot(C3DGeometryContainerUtils.CalcNormal(data, face)) < 0;

        /// <summary>
        /// The side faces of extruding the face by d, as they start (on its edges), and their
        /// planes by the face index they get.
        /// </summary>
        internal static void DescribeSides(C3DGeometryData data, int face, Vector3Df d, bool keepsBase,
            List<NewFaceDesc> sides, SortedIntMap<Plane3D> planes)
        {
            Vector3Df dir = d.Normalized;
            int[] ring = Ring(data, face);
            int firstSide = data.Faces[0].Length + (keepsBase ? 1 : 0);
            bool reversed = SidesReversed(data, face, d, keepsBase);
            for (int i = 0; i < ring.Length; i++)
            {
                Vector3Df a = Pos(data, ring[i]), b = Pos(data, ring[(i + 1) % ring.Length]);
                sides.Add(new NewFaceDesc(a, b, dir));
                Vector3Df n = b.Sub(a).Cross(dir).Normalize();
                planes[firstSide + i] = new Plane3D(reversed ? n.Negated : n, a);
            }
        }

        /// <summary>
        /// The geometry after pushing the object by d: a vertex or the two of an edge moved; a face
        /// sliding (its holes too) with the corners it shares, or extruded.
        /// </summary>
        internal static C3DGeometryData Pushed(C3DGeometryData start, ObjectType type, int objectIdx, Vector3Df d,
            bool extrudes, bool keepsBase, out int remapped)
        {
            remapped = objectIdx;
            float[] positions = (float[])start.VertexAttr[0].Clone();
            var moved = new HashSet<int>();
            switch (type)
            {
                case ObjectType.VERTEX:
                    moved.Add(objectIdx);
                    break;
                case ObjectType.EDGE:
                    int face = FaceOfCorner(start, objectIdx);
                    int first = FirstCorner(start, face);
                    moved.Add(start.Indices[0][objectIdx]);
                    moved.Add(start.Indices[0][objectIdx + 1 < first + start.Faces[0][face] ? objectIdx + 1 : first]);
                    break;
                default:
                    if (extrudes)
                        return ExtrudedData(start, objectIdx, d, keepsBase, positions, out remapped);
                    moved.UnionWith(Ring(start, objectIdx));
                    if (start.HasHoles)
                        foreach (int hole in new C3DGeometryContainerUtils.HoleHelper(start.Faces[2]).GetHoles(objectIdx))
                            moved.UnionWith(Ring(start, hole));
                    break;
            }
            foreach (int v in moved)
                for (int k = 0; k < 3; k++)
                    positions[3 * v + k] += d.c[k];
            return new C3DGeometryData(positions, start.HasTextures ? start.VertexAttr[1] : null, start.Indices[0],
                start.HasTextures ? start.Indices[1] : null, start.Faces[0], start.HasHoles ? start.Faces[2] : null,
                start.Faces[1], start.Materials, true);
        }

        private static int FaceOfCorner(C3DGeometryData data, int corner)
        {
            int[] counts = data.Faces[0];
            int f = 0;
            for (int first = 0; f < counts.Length && first + counts[f] <= corner; f++)
                first += counts[f];
            return f;
        }

        /// <summary>
        /// The face on new vertices at the displacement, a side quad on each of its edges, and,
        /// for a kept base, the start face turned over; the added faces take the face's material.
        /// </summary>
        private static C3DGeometryData ExtrudedData(C3DGeometryData start, int objectIdx, Vector3Df displacement,
            bool keepsBase, float[] positions, out int remappedIndex)
        {
            int[] ring = Ring(start, objectIdx);
            int n = ring.Length, vertexCount = positions.Length / 3;
            var newPositions = new FloatList();
            newPositions.AddRange(positions);
            foreach (int v in ring)
                newPositions.AddRange(Pos(start, v).Add(displacement).c);
            int[] moved = new int[n];
            for (int i = 0; i < n; i++)
                moved[i] = vertexCount + i;

            var corners = new IntList();
            var counts = new IntList();
            int[] startCorners = start.Indices[0], startCounts = start.Faces[0];
            bool sidesReversed = SidesReversed(start, objectIdx, displacement, keepsBase);
            for (int f = 0, c = 0; f < startCounts.Length; c += startCounts[f], f++)
            {
                counts.Add(startCounts[f]);
                if (f == objectIdx && !keepsBase)
                    AddRing(corners, moved, false);
                else if (f == objectIdx)
                    AddRing(corners, ring, !sidesReversed);
                else
                    for (int k = 0; k < startCounts[f]; k++)
                        corners.Add(startCorners[c + k]);
            }
            remappedIndex = objectIdx;
            if (keepsBase)
            {
                counts.Add(n);
                AddRing(corners, moved, sidesReversed);
                remappedIndex = startCounts.Length;
            }
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                counts.Add(4);
                AddRing(corners, new[] { ring[i], ring[j], moved[j], moved[i] }, sidesReversed);
            }

            int[] mat2face = start.Faces[1];
            C3DMaterial[] materials = start.Materials;
            int material = C3DMaterial.GetMaterialIndex(mat2face, objectIdx);
            if (materials != null && material >= 0 && C3DMaterial.GetMaterialIndex(mat2face, startCounts.Length - 1) != material)
            {
                mat2face = ArrayUtilities.CopyOf(mat2face, mat2face.Length + 1);
                mat2face[^1] = startCounts.Length;
                materials = ArrayUtilities.CopyOf(materials, materials.Length + 1);
                materials[^1] = start.Materials[material];
            }

            float[] texcoords = null;
            int[] texIndices = null;
            if (start.HasTextures)
            {
                // New corners keep the texture coordinates of the corners they grew from.
                texcoords = start.VertexAttr[1];
                var texOf = new Dictionary<int, int>();
                int[] startTex = start.Indices[1];
                for (int c = 0; c < startCorners.Length; c++)
                    texOf.TryAdd(startCorners[c], startTex[c]);
                for (int i = 0; i < n; i++)
                    texOf[moved[i]] = texOf.GetValueOrDefault(ring[i]);
                int[] all = corners.ToArray();
                texIndices = new int[all.Length];
                for (int c = 0; c < all.Length; c++)
                    texIndices[c] = c < startTex.Length && all[c] == startCorners[c] ? startTex[c] : texOf.GetValueOrDefault(all[c]);
            }
            return new C3DGeometryData(newPositions.ToArray(), texcoords, corners.ToArray(), texIndices, counts.ToArray(),
                start.HasHoles ? start.Faces[2] : null, mat2face, materials, true);
        }

        private static void AddRing(IntList corners, int[] ring, bool reversed)
        {
            for (int k = 0; k < ring.Length; k++)
                corners.Add(ring[reversed ? ring.Length - 1 - k : k]);
        }
    }
}
