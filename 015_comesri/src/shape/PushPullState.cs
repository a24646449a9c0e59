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

        private int[] Ring => RingOf(objectIdx);

        private int[] RingOf(int face)
        {
            int first = 0;
            int[] counts = start.Faces[0];
            for (int f = 0; f < face; f++)
                first += counts[f];
            return ArrayUtilities.CopyOfRange(start.Indices[0], first, first + counts[face]);
        }

        private Vector3Df Pos(int vertex) => new Vector3Df(start.VertexAttr[0], 3 * vertex);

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
            Vector3Df dir = d.Normalized;
            int[] ring = Ring;
            bool free = true, allSlide = !shouldForceFaces;
            for (int i = 0; i < ring.Length; i++)
            {
                int g = conn.Neighbour(objectIdx, ring[i], ring[(i + 1) % ring.Length]);
                free &= g < 0;
                allSlide &= g >= 0 && Math.Abs(shape.GetFace(g).Normal.Dot(dir)) < thresholdSin;
            }
            extrudes = !allSlide;
            keepsBase = extrudes && free && reverseInitialFaces;
            if (!extrudes)
                return;
            int faceCount = start.Faces[0].Length + (keepsBase ? 1 : 0);
            for (int i = 0; i < ring.Length; i++)
            {
                Vector3Df a = Pos(ring[i]), b = Pos(ring[(i + 1) % ring.Length]);
                newZeroFaces.Add(new NewFaceDesc(a, b, dir));
                Vector3Df n = b.Sub(a).Cross(dir).Normalize();
                newFacePlanes[faceCount + i] = new Plane3D(SidesReversed ? n.Negated : n, a);
            }
        }

        /// <summary>
        /// Pushing a free face against its normal grows the solid on its back, so its sides turn
        /// the other way.
        /// </summary>
        private bool SidesReversed => keepsBase && displacement.Dot(shape.GetFace(objectIdx).Normal) < 0;

        internal override AbstractShapeOperationState DoInternal()
        {
            float[] positions = (float[])start.VertexAttr[0].Clone();
            switch (objectType)
            {
                case ObjectType.VERTEX:
                    Move(positions, objectIdx);
                    break;
                case ObjectType.EDGE:
                    int[] corners = start.Indices[0];
                    int face = FaceOfCorner(objectIdx);
                    int next = objectIdx + 1 < FirstCorner(face) + start.Faces[0][face] ? objectIdx + 1 : FirstCorner(face);
                    Move(positions, corners[objectIdx]);
                    Move(positions, corners[next]);
                    break;
                default:
                    if (extrudes)
                    {
                        shape.Set(ExtrudedData(positions), false);
                        return this;
                    }
                    // Sliding: the face (and its holes) moves and drags its neighbours' corners.
                    var moved = new HashSet<int>(Ring);
                    foreach (C3DBufferGeometry.Face hole in shape.GetFace(objectIdx).Holes)
                        moved.UnionWith(RingOf(hole.Index));
                    foreach (int v in moved)
                        Move(positions, v);
                    break;
            }
            shape.Set(new C3DGeometryData(positions, start.HasTextures ? start.VertexAttr[1] : null, start.Indices[0],
                start.HasTextures ? start.Indices[1] : null, start.Faces[0], start.HasHoles ? start.Faces[2] : null,
                start.Faces[1], start.Materials, true), false);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            shape.Set(start, true);
            remappedIndex = objectIdx;
            return this;
        }

        private void Move(float[] positions, int vertex)
        {
            for (int k = 0; k < 3; k++)
                positions[3 * vertex + k] += displacement.c[k];
        }

        private int FirstCorner(int face)
        {
            int first = 0;
            for (int f = 0; f < face; f++)
                first += start.Faces[0][f];
            return first;
        }

        private int FaceOfCorner(int corner)
        {
            int[] counts = start.Faces[0];
            int f = 0;
            for (int first = 0; f < counts.Length && first + counts[f] <= corner; f++)
                first += counts[f];
            return f;
        }

        /// <summary>
        /// The face on new vertices at the displacement, a side quad on each of its edges, and,
        /// for a kept base, the start face turned over; the added faces take the face's material.
        /// </summary>
        private C3DGeometryData ExtrudedData(float[] positions)
        {
            int[] ring = Ring;
            int n = ring.Length, vertexCount = positions.Length / 3;
            var newPositions = new FloatList();
            newPositions.AddRange(positions);
            foreach (int v in ring)
            {
                Vector3Df p = Pos(v).Add(displacement);
                newPositions.AddRange(p.c);
            }
            int[] moved = new int[n];
            for (int i = 0; i < n; i++)
                moved[i] = vertexCount + i;

            var corners = new IntList();
            var counts = new IntList();
            int[] startCorners = start.Indices[0], startCounts = start.Faces[0];
            bool reverseMoved = SidesReversed;
            for (int f = 0, c = 0; f < startCounts.Length; c += startCounts[f], f++)
            {
                counts.Add(startCounts[f]);
                if (f == objectIdx && !keepsBase)
                    AddRing(corners, moved, false);
                else if (f == objectIdx)
                    AddRing(corners, ring, !reverseMoved);
                else
                    for (int k = 0; k < startCounts[f]; k++)
                        corners.Add(startCorners[c + k]);
            }
            int added = startCounts.Length;
            if (keepsBase)
            {
                counts.Add(n);
                AddRing(corners, moved, reverseMoved);
                remappedIndex = added++;
            }
            else
            {
                remappedIndex = objectIdx;
            }
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                int[] quad = { ring[i], ring[j], moved[j], moved[i] };
                counts.Add(4);
                AddRing(corners, quad, SidesReversed);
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
