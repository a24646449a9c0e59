/*
 * Analyses the neighbourhood of a face to find directions along which it could be extruded.
 * ClassifyVertices walks the corners of a face and records, for each vertex, which further edges
 * run with or against a given direction and which neighbouring faces stand roughly along that
 * direction beside the face's sides. It then keeps only the side faces that both corners of a side
 * agree on. CalcPossibleHtExtrudeDirections turns such classifications into candidate directions,
 * taken from edges or else from those faces, and clusters them at several angles through
 * ClusterDirections. The static scratch vectors are reused by every call.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.util;
using com.esri.tool;
using static System.MathF;

namespace com.esri.shape
{
    internal static class ExtrudeFaceState
    {
        /// <summary>
        /// Scratch vectors for edge endpoint positions, shared by all calls, so their contents
        /// matter only within one call.
        /// </summary>
        private static readonly Vector3Df[] tmpVecsCalcPossibleHtExtrudeDirections = new Vector3Df[]{new Vector3Df(), new Vector3Df()};

        /// <summary>
        /// Angle thresholds in degrees, read by ClassifyVertices when chosen by flag and by the
        /// clustering levels in CalcPossibleHtExtrudeDirections; both are mutable and shared.
        /// </summary>
        internal static float lowTreshhold = 3;
        internal static float highTreshhold = 50;

        private static readonly Vector3Df[] tmpVecsClassifyVertices = new Vector3Df[]{new Vector3Df(), new Vector3Df(), new Vector3Df()};

        /// <summary>
        /// classes and classesAvg are parallel lists: entry i of classesAvg is the normalized sum
        /// of the members of class i.
        /// </summary>
        internal sealed class ClusterResult
        {
            internal List<List<Vector3Df>> classes = new List<List<Vector3Df>>();
            internal List<Vector3Df> classesAvg = new List<Vector3Df>();
        }


        /// <summary>
        /// Greedy clustering that ignores sign. A direction joins the first class in which every
        /// member is within the threshold angle of it or of its opposite, that is |cos| at least
        /// cos(threshold); otherwise it starts a new class. A joining direction is flipped to agree
        /// with the class average before being copied in, and that average vector is recomputed in
        /// place. At 100 degrees the cosine is about -0.17, so the not-in-cluster test can never
        /// hold and every direction joins the first class.
        /// </summary>
        private static ClusterResult ClusterDirections(List<Vector3Df> directions, float treshHoldDegree)
        {
            float treshHoldCos = Cos(MathUtilities.ToRadiansF(treshHoldDegree));
            ClusterResult clusterResult = new ClusterResult();
            foreach(Vector3Df direction in directions)
            {
                bool inserted = false;
                foreach (List<Vector3Df> @class in clusterResult.classes)
                {
                    if (@class.Count != 0)
                    {
                        bool inCluster = true;
                        foreach (Vector3Df direction2 in @class)
                        {
                            float cos = direction2.Dot(direction);
                            if (cos < treshHoldCos && cos > -treshHoldCos)
                            {
                                inCluster = false;
                                break;
                            }
                        }

                        if (inCluster)
                        {
                            Vector3Df avg = clusterResult.classesAvg[clusterResult.classes.IndexOf(@class)];
                            if (direction.Dot(avg) < 0)
                            {
                                direction.Negate(direction);
                            }

                            @class.Add(new Vector3Df(direction));
                            avg.Set(0, 0, 0);
                            foreach (Vector3Df direction2 in @class)
                            {
                                avg.Add(direction2, avg);
                            }
                            avg.Normalize();
                            inserted = true;
                            break;
                        }
                    }
                }

                if (!inserted)
                {
                    clusterResult.classes.Add(new List<Vector3Df>());
                    clusterResult.classes[clusterResult.classes.Count - 1].Add(new Vector3Df(direction));

                    clusterResult.classesAvg.Add(new Vector3Df(direction));
                }
            }
            return clusterResult;
        }

        /// <summary>
        /// Clusters the candidate directions at 100, 50, 25 and 3 degrees with the default
        /// thresholds. It returns the averages of classes with more than two members at any level,
        /// plus every class at 3 degrees, skipping any average within 30 degrees of one already
        /// kept.
        /// </summary>
        internal static List<Vector3Df> CalcPossibleHtExtrudeDirections(SortedIntMap<VertexClassification> classifications, ToolShape shape, Vector3Df fNormal)
        {
            List<Vector3Df> directions = new List<Vector3Df>();
            List<ClusterResult> clusterResults = new List<ClusterResult>();

            ClusterResult cluster;
            foreach (VertexClassification vc in classifications.Values)
            {
                IntList orthoEdges = new IntList();

                foreach(int i in vc.orthoEdgesD1Idx)
                {
                    int val = i;
                    orthoEdges.Add(val);
                }
                foreach (int i in vc.orthoEdgesD2Idx)
                {
                    int val = i;
                    orthoEdges.Add(val);
                }
                // Each ortho edge contributes its normalized direction; its sign does not matter,
                // since the clustering and the final filter both ignore sign.
                for (int i = 0; i < orthoEdges.Count; i++)
                {
                    C3DBufferGeometry.Edge edge = shape.GetEdge(orthoEdges[i]);
                    C3DBufferGeometry.Vertex v1 = edge.GetVertex(0);
                    C3DBufferGeometry.Vertex v2 = edge.GetVertex(1);
                    Vector3Df direction = v1.GetPosition(tmpVecsCalcPossibleHtExtrudeDirections[0])
                        .Sub(v2.GetPosition(tmpVecsCalcPossibleHtExtrudeDirections[1]), default)
                        .Normalize();
                    directions.Add(new Vector3Df(direction));
                }


                // Only vertices without ortho edges fall back to their perpendicular faces.
                // (fNormal × n) × n lies in that face's plane and is perpendicular to the line
                // where it meets a plane with normal fNormal.
                if (orthoEdges.Count == 0)
                {
                    IntList orthoFaces = new IntList();
                    foreach(int i in vc.orthoFaceIdxLeft)
                    {
                        int val = i;
                        orthoFaces.Add(val);
                    }
                    foreach (int i in vc.orthoFaceIdxRight)
                    {
                        int val = i;
                        orthoFaces.Add(val);
                    }
                    for (int i = 0; i < orthoFaces.Count; i++)
                    {
                        C3DBufferGeometry.Face face = shape.GetFace(orthoFaces[i]);
                        Vector3Df direction = fNormal.Cross(face.Normal, default);
                        direction = direction.Cross(face.Normal, direction).Normalize();
                        directions.Add(direction);
                    }
                }
            }

            // Coarse levels come first, so when the 30 degree filter below rejects a direction,
            // the coarser average already kept wins. The 3 degree result is held in cluster so
            // that all of its classes are used, even single ones.
            clusterResults.Add(ClusterDirections(directions, highTreshhold * 2));
            clusterResults.Add(ClusterDirections(directions, highTreshhold));
            clusterResults.Add(ClusterDirections(directions, highTreshhold / 2));
            cluster = ClusterDirections(directions, lowTreshhold);
            clusterResults.Add(cluster);

            directions.Clear();
            // cos 30° is about 0.866; the absolute dot product makes opposite directions count as
            // the same.
            float treshHoldCoplanar = Cos(MathUtilities.ToRadiansF(30d));
            foreach (ClusterResult cr in clusterResults)
            {
                for (int i = 0; i < cr.classes.Count; i++)
                {
                    if (cr.classes[i].Count > 2 || cr == cluster)
                    {
                        Vector3Df v1 = cr.classesAvg[i];
                        bool isNew = true;
                        foreach (Vector3Df v2 in directions)
                        {
                            if (Math.Abs(v1.Dot(v2)) > treshHoldCoplanar)
                            {
                                isNew = false;
                                break;
                            }
                        }
                        if (isNew)
                        {
                            directions.Add(v1);
                        }

                    }
                }
            }
            return directions;
        }

        /// <summary>
        /// Picks lowTreshhold (3° by default) or highTreshhold (50° by default) for the angle-based
        /// overload.
        /// </summary>
        internal static SortedIntMap<VertexClassification> ClassifyVertices(C3DBufferGeometry.Face f, Vector3Df extrudeDirection, bool useLowTreshhold, bool ignoreDegenerate)
        {
            return ClassifyVertices(f, extrudeDirection, useLowTreshhold ? lowTreshhold : highTreshhold, ignoreDegenerate);
        }

        /// <summary>
        /// Per-vertex result of ClassifyVertices. orthoEdgesD1Idx and orthoEdgesD2Idx hold absolute
        /// indices of edges at the vertex that run with or against the extrude direction within the
        /// threshold. numOtherEdges counts the rest, and allEdges holds every edge examined. The
        /// face lists hold neighbouring faces that roughly contain the extrude direction and the
        /// side to the previous (left) or next (right) corner.
        /// </summary>
        internal sealed class VertexClassification
        {
            internal int numOtherEdges;
            internal IntList orthoFaceIdxLeft;
            internal IntList orthoFaceIdxRight;
            internal IntList connectedFaces;
            internal bool connectedToCoplanarFace;

            internal IntList orthoEdgesD1Idx;
            internal IntList orthoEdgesD2Idx;
            internal IntList allEdges;

            internal VertexClassification(IntList orthoEdgesD1Idx, IntList orthoEdgesD2Idx, int numOtherEdges,
                IntList orthoFaceIdxLeft,
                IntList orthoFaceIdxRight, bool connectedToCoplanarFace, IntList connectedFaces,
                IntList allEdges
            )
            {
                this.orthoEdgesD1Idx = orthoEdgesD1Idx;
                this.orthoEdgesD2Idx = orthoEdgesD2Idx;
                this.numOtherEdges = numOtherEdges;
                this.orthoFaceIdxLeft = orthoFaceIdxLeft;
                this.orthoFaceIdxRight = orthoFaceIdxRight;
                this.connectedToCoplanarFace = connectedToCoplanarFace;
                this.connectedFaces = connectedFaces;
                this.allEdges = allEdges;
            }
        }


        /// <summary>
        /// For each corner v of face f, sorts the edges at v by their angle to the extrude
        /// direction and the other faces at v by how they lie; results are keyed by vertex index.
        /// treshHoldSin is cos(90° - t), that is sin t. For t = 50 it is about 0.766, with
        /// treshHoldCos about 0.643; for t = 3 they are about 0.052 and 0.999.
        /// </summary>
        internal static SortedIntMap<VertexClassification> ClassifyVertices(C3DBufferGeometry.Face f, Vector3Df extrudeDirection,
            float treshholdDegree, bool ignoreDegenerate)
        {
            SortedIntMap<VertexClassification> result = new SortedIntMap<VertexClassification>();

            Vector3Df ed = extrudeDirection.Normalize(default);
            float treshHoldCos = Cos(MathUtilities.ToRadiansF(treshholdDegree));
            float treshHoldSin = Cos(MathUtilities.ToRadiansF(90d - treshholdDegree));

             Vector3Df fNormal = f.Normal;

            for (int i = 0; i < f.EdgeCount; i++)
            {
                C3DBufferGeometry.Vertex v = f.Geometry.GetVertex(f.Index, i);
                C3DBufferGeometry.Vertex vNext = f.Geometry.GetVertex(f.Index, (i + 1) % f.EdgeCount);
                C3DBufferGeometry.Vertex vPrev = f.Geometry.GetVertex(f.Index, MathUtilities.ModuloSymmetric(i - 1, f.EdgeCount));

                ISet<C3DBufferGeometry.Edge> edges = AbstractSnapper.FindEdgesFromVertex(v, ignoreDegenerate);

                IntList vertexEdgesPositive = new IntList();
                IntList vertexEdgesNegative = new IntList();
                int numOtherEdges = 0;

                IntList orthoFacesLeft = new IntList();
                IntList orthoFacesRight = new IntList();
                bool connectedToCoplanarFace = false;

                IntList allEdges = new IntList();

                foreach (C3DBufferGeometry.Edge e in edges)
                {
                    // Skipping every edge that touches the previous or next corner drops the
                    // face's own sides, along with any other edge meeting those corners.
                    if (e.GetVertex(0) == vNext || e.GetVertex(0) == vPrev || e.GetVertex(1) == vNext ||
                        e.GetVertex(1) == vPrev)
                    {
                        continue;
                    }
                    C3DBufferGeometry.Vertex e1 = e.GetVertex(0);
                    C3DBufferGeometry.Vertex e2 = e.GetVertex(1);
                    Vector3Df edgeDir = (e1.GetPosition(tmpVecsClassifyVertices[0]))
                        .Sub(e2.GetPosition(tmpVecsClassifyVertices[1]), default).Normalize();

                    // The flip makes the measured direction the same whichever endpoint the edge
                    // lists as v, so the sign of dotProd depends only on how the edge lies
                    // relative to v.
                    if (e2 == v)
                    {
                        edgeDir.Negate(edgeDir);
                    }

                    float dotProd = edgeDir.Dot(ed);


                    // An edge within t of the extrude direction counts as positive and one within
                    // t of its opposite as negative; any other edge is only counted.
                    if (dotProd > treshHoldCos)
                    {
                        vertexEdgesPositive.Add(e.AbsoluteIndex);
                    }
                    else if (dotProd < -treshHoldCos)
                    {
                        vertexEdgesNegative.Add(e.AbsoluteIndex);
                    }
                    else
                    {
                        numOtherEdges++;
                    }

                    allEdges.Add(e.AbsoluteIndex);
                }

                // node2Prev and node2Next point from v along the face's two sides at v.
                HashSet<C3DBufferGeometry.Face> faces = v.FindFaces();
                Vector3Df node2Prev = vPrev.Position.Sub(v.Position, default).Normalize();
                Vector3Df node2Next = vNext.Position.Sub(v.Position, default).Normalize();

                IntList connectedFaces = new IntList();
                foreach (C3DBufferGeometry.Face faceN in faces)
                {
                    if (faceN != f)
                    {
                        connectedFaces.Add(faceN.Index);
                        Vector3Df normal = faceN.Normal;
                        // A normal nearly perpendicular to the extrude direction means the face
                        // roughly contains that direction. If the normal is also nearly
                        // perpendicular to a side, the face roughly contains that side too and
                        // counts as a perpendicular face there. One face can land in both lists.
                        if (Math.Abs(normal.Dot(ed)) < treshHoldSin)
                        {
                            if (Math.Abs(normal.Dot(node2Prev)) < treshHoldSin)
                            {
                                orthoFacesLeft.Add(faceN.Index);
                            }

                            if (Math.Abs(normal.Dot(node2Next)) < treshHoldSin)
                            {
                                orthoFacesRight.Add(faceN.Index);
                            }
                        }

                        // Coplanar here means the normal agrees with f's normal within t, in the
                        // same orientation only.
                        if (normal.Dot(fNormal) > treshHoldCos)
                        {
                            connectedToCoplanarFace = true;
                        }
                    }
                }

                result[v.Index] = new VertexClassification(vertexEdgesPositive, vertexEdgesNegative, numOtherEdges,
                    orthoFacesLeft,
                    orthoFacesRight, connectedToCoplanarFace, connectedFaces, allEdges);
            }

            //remove inconsistent faces
            for (int i = 0; i < f.EdgeCount; i++)
            {
                // A left face of corner i is kept only if corner i-1 lists it as right, and a
                // right face only if corner i+1 lists it as left, so a side face must match along
                // the whole side. The lists are pruned in place, so corner i's left list is
                // checked against corner i-1's right list as already pruned in the previous step.
                C3DBufferGeometry.Vertex v1 = f.Geometry.GetVertex(f.Index, i);
                C3DBufferGeometry.Vertex v2 = f.Geometry.GetVertex(f.Index, (i + 1) % f.EdgeCount);
                C3DBufferGeometry.Vertex v0 = f.Geometry.GetVertex(f.Index, MathUtilities.ModuloSymmetric(i - 1, f.EdgeCount));
                VertexClassification vc1 = result.GetOrDefault(v1.Index);
                VertexClassification vc0 = result.GetOrDefault(v0.Index);
                VertexClassification vc2 = result.GetOrDefault(v2.Index);
                if (vc1 != null && vc2 != null && vc0 != null)
                {
                    for (int j = 0; j < vc1.orthoFaceIdxLeft.Count; j++)
                    {
                        int idx = vc1.orthoFaceIdxLeft[j];
                        if (vc0.orthoFaceIdxRight.Contains(idx))
                        {
                            continue;
                        }

                        {
                            // RemoveAt shifts the later entries left, so j steps back to test the
                            // entry that moved into this slot.
                            vc1.orthoFaceIdxLeft.RemoveAt(j);
                            j--;
                        }
                    }
                    for (int j = 0; j < vc1.orthoFaceIdxRight.Count; j++)
                    {
                        int idx = vc1.orthoFaceIdxRight[j];
                        if (vc2.orthoFaceIdxLeft.Contains(idx))
                        {
                            continue;
                        }

                        {
                            // Same step back after removal as in the left list.
                            vc1.orthoFaceIdxRight.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }

            return result;
        }

        internal sealed class PlaneDescriptionPair
        {
            internal Plane3D p1, p2;

            internal PlaneDescriptionPair(Plane3D p1, Plane3D p2)
            {
                this.p1 = p1;
                this.p2 = p2;
            }
        }
    }
}
