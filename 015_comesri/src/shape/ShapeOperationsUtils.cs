/*
 * Supports splitting a shape's face along a drawn polyline, as an undoable operation. The helper
 * class finds the faces that snap results share, maps selections on generated shapes (marked by a
 * name prefix) back to their source faces, and reassigns default UV mapping.
 * SplitShapePolylineState builds a split first, then vertex insertions for the polyline's interior
 * points on the resulting split edges. DoInternal runs the insertions, corrects the normals of the
 * new faces and swaps shapes in the scene. UndoInternal reverses those steps in the opposite
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.tool;
using com.esri.texture;

namespace com.esri.shape
{
    internal sealed class ShapeOperationsUtils
    {
        /// <summary>
        /// Default UV parameters that ExpandPRTMaterials applies to the source faces it collects;
        /// they use the default multipatch material and commit the change.
        /// </summary>
        private static readonly UVMapperParams DEFAULT_UVPARAMS = new UVMapperParams().Setup(MultipatchMaterial.DefaultMaterial.MaterialId, CommitType.COMMIT, true);

        /// <summary>
        /// Name prefix that IsGenerated looks for; the comparison is ordinal and case-sensitive.
        /// </summary>
        internal const string GENERATED = "__prt_generated__";

        /// <summary>
        /// True only for a ToolShape whose name starts with GENERATED, or a buffer-geometry
        /// component whose owning shape's name does; any other object type gives false.
        /// </summary>
        internal static bool IsGenerated(IC3DIntersectableObject g)
        {
            ToolShape ts = g as ToolShape;
            if (ts != null)
            {
                return ts.Name.StartsWith(GENERATED, StringComparison.Ordinal);
            }
            C3DBufferGeometry.Component bgc = g as C3DBufferGeometry.Component;
            return bgc != null && bgc.Shape.Name.StartsWith(GENERATED, StringComparison.Ordinal);
        }

        internal sealed class FindCommonFacesResult
        {
            internal SnapResult s1;
            internal SnapResult s2;
            internal int faceIdx;
        }

        /// <summary>
        /// Tests every pair of results across the two lists, so the cost grows with the product of
        /// their sizes. Each face index is reported once, paired with the first two snap results
        /// found to share it; negative indices are dropped.
        /// </summary>
        internal static List<FindCommonFacesResult> FindSnapResultCommonFaces(List<SnapResult> sr1, List<SnapResult> sr2)
        {
            List<FindCommonFacesResult> l = new List<FindCommonFacesResult>();
            IntList checkedFaces = new IntList();
            foreach (SnapResult s1 in sr1)
            {
                foreach (SnapResult s2 in sr2)
                {
                    IntList faceIdxs = FindCommonFaces(s1.SnapEdge, s1.SnapVertex, s1.SnapFace, s2.SnapEdge, s2.SnapVertex, s2.SnapFace);
                    for (int i = 0; i < faceIdxs.Count; i++)
                    {
                        int faceIdx = faceIdxs[i];
                        // checkedFaces holds every face already reported, across all pairs, so a
                        // face shared by several pairs produces only one result.
                        if (!checkedFaces.Contains(faceIdx) && faceIdx >= 0)
                        {
                            checkedFaces.Add(faceIdx);
                            FindCommonFacesResult fcr = new FindCommonFacesResult { faceIdx = faceIdx, s1 = s1, s2 = s2 };
                            l.Add(fcr);
                        }
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// Each side's face set comes from its edge (or, failing that, its vertex), plus its
        /// snapped face if one is given; the result is the intersection of the two sets. For
        /// example, edge faces {2,5} with face 7, against vertex faces {5,7}, gives {5,7}.
        /// </summary>
        internal static IntList FindCommonFaces(C3DBufferGeometry.Edge edge1, C3DBufferGeometry.Vertex vertex1, C3DBufferGeometry.Face f1, C3DBufferGeometry.Edge edge2, C3DBufferGeometry.Vertex vertex2, C3DBufferGeometry.Face f2)
        {
            IntList faces1 = GetFaceIndices(edge1, vertex1);
            IntList faces2 = GetFaceIndices(edge2, vertex2);
            if (f1 != null)
            {
                faces1.AddIfUnique(f1.Index);
            }
            if (f2 != null)
            {
                faces2.AddIfUnique(f2.Index);
            }
            IntList commonFaces = new IntList();
            for (int i = 0; i < faces1.Count; i++)
            {
                for (int j = 0; j < faces2.Count; j++)
                {
                    if (faces1[i] == faces2[j])
                    {
                        commonFaces.AddIfUnique(faces1[i]);
                    }
                }
            }

            return commonFaces;
        }

        /// <summary>
        /// The edge takes precedence over the vertex; if both are null the list is empty.
        /// </summary>
        internal static IntList GetFaceIndices(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
        {
            IntList faces1 = new IntList();
            if (edge != null)
            {
                faces1.AddRange(C3DBufferGeometry.FindFacesFromEdge(edge.Geometry, edge.GetVertexIndex(0), edge.GetVertexIndex(1)));
            }
            else if (vertex != null)
            {
                //here we avoid the call to FindFacesFromVertex because it's bug-causing loop for multipatch
                C3DBufferGeometry geo = vertex.Geometry;
                // Only the first index and face-size buffers are read. Faces holds the vertex
                // count of each face, and the faces' vertex indices lie back to back in indices.
                int[] indices = geo.Container.Indices[0];
                int[] faces = geo.Container.Faces[0];

                int vidx = vertex.Index;
                int startIdx = 0;
                // startIdx carries on from face to face instead of being reset. For example, faces
                // {3,4} with indices {0,1,2, 2,3,4,0} gives vertex 0 faces 0 and 1, and vertex 2
                // faces 0 and 1.
                for (int i = 0; i < faces.Length; i++)
                {
                    for (int endIdx = startIdx + faces[i]; startIdx < endIdx; startIdx++)
                    {
                        if (vidx == indices[startIdx])
                        {
                            // Add, not AddIfUnique, so a face is listed once for each time the
                            // vertex occurs in it.
                            faces1.Add(i);
                        }
                    }
                }
            }
            return faces1;
        }

        /// <summary>
        /// Returns -1 when neither the edge nor the vertex yields a face.
        /// </summary>
        internal static int GetFirstFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
        {
            var faces = GetFaceIndices(edge, vertex);
            if (faces.Count > 0)
            {
                return faces[0];
            }
            return -1;
        }

        /// <summary>
        /// Walks every edge of every face and keeps those with the vertex at either end. The set
        /// compares by reference, so only the same Edge object is merged. With noDegenerates set,
        /// edges flagged as degenerate are skipped.
        /// </summary>
        internal static ISet<C3DBufferGeometry.Edge> FindEdgesFromVertex(C3DBufferGeometry shape, C3DBufferGeometry.Vertex v, bool noDegenerates)
        {
            IdentityHashSet<C3DBufferGeometry.Edge> edges = new IdentityHashSet<C3DBufferGeometry.Edge>();
            for (int i = 0; i < shape.FaceCount; i++)
            {
                for (int j = 0; j < shape.Container.Faces[0][i]; j++)
                {
                    C3DBufferGeometry.Edge e = shape.GetEdge(i, j);
                    if (!noDegenerates || !e.IsDegenerate)
                    {
                        if (e.GetVertexIndex(0) == v.Index || e.GetVertexIndex(1) == v.Index)
                        {
                            edges.Add(e);
                        }
                    }
                }
            }
            return edges;
        }

        /// <summary>
        /// Maps a selection on a generated shape back to the face it was generated from: either the
        /// generated ToolShape itself or a face whose container is generated. Anything else is
        /// returned unchanged.
        /// </summary>
        internal static ISelectable Resolve(ISelectable result)
        {
            ToolShape ts = result as ToolShape;
            if (ts != null && IsGenerated(ts))
            {
                result = ts.SourceFace;
            }
            else
            {
                C3DBufferGeometry.Face face = result as C3DBufferGeometry.Face;
                if (face != null && IsGenerated(face.Container))
                {
                    result = ((ToolShape)face.Container).SourceFace;
                }
            }
            return result;
        }

        /// <summary>
        /// If the lead shape is generated, it is replaced by the first non-generated shape in the
        /// collection; it is left as it is when there is none. Every shape's source face is then
        /// collected and cleared, and the collected faces get the default UV mapping in one pass.
        /// </summary>
        internal static ToolShape ExpandPRTMaterials(Editor3DState est, ToolShape leadShape, ICollection<ToolShape> shapes)
        {
            if (leadShape != null && ShapeOperationsUtils.IsGenerated(leadShape))
            {
                foreach (ToolShape s in shapes)
                {
                    if (!ShapeOperationsUtils.IsGenerated(s))
                    {
                        leadShape = s;
                        break;
                    }
                }
            }

            IdentityHashSet<ISelectable> sourceFaces = new IdentityHashSet<ISelectable>();
            foreach (ToolShape s in shapes)
            {
                C3DBufferGeometry.Face f = s.SourceFace;
                if (f != null)
                {
                    sourceFaces.Add(f);
                    // Clearing the link makes each face be collected only once, even if this runs
                    // again over the same shapes.
                    s.SourceFace = null;
                }
            }
            if (!sourceFaces.IsEmpty)
            {
                new UVWriter(est, sourceFaces) { SetGeorefBounds = DEFAULT_UVPARAMS.WorldBounds }.AssignSelection(DEFAULT_UVPARAMS, false);
            }
            return leadShape;
        }
    }

    /// <summary>
    /// Undoable split of one face along a polyline. The constructor prepares all sub-states, and
    /// Do/Undo apply and revert them together with the scene changes.
    /// </summary>
    internal sealed class SplitShapePolylineState : AbstractShapeOperationState
    {
        private readonly Editor3DState est;

        internal SplitShapeState splitState;
        internal InsertVerticesState insertState1, insertState2;
        internal ReverseNormalState reverseNormalState;

        internal ToolShape sourceShape;

        /// <summary>
        /// Shapes removed from the scene on Do and put back on Undo; holds the source shape passed
        /// to the constructor.
        /// </summary>
        internal ICollection<ToolShape> objectsToRemoveSplitline = new List<ToolShape>();
        /// <summary>
        /// One or two shapes produced by the split, added on Do and removed on Undo.
        /// </summary>
        internal ICollection<ToolShape> objectsToAddSplitedshape = new List<ToolShape>();
        /// <summary>
        /// The split state's source shape, which the new shapes replace in the scene.
        /// </summary>
        internal ICollection<ToolShape> objectsToRemoveSplitedshape = new List<ToolShape>();

        internal C3DBufferGeometry.Face splitFace;

        /// <summary>
        /// Returns a new set copied from the added shapes on each call; changing it does not change
        /// the state.
        /// </summary>
        internal ISet<ToolShape> IC3DObjectsToAdd
        {
            get
            {
                HashSet<ToolShape> result = new HashSet<ToolShape>();
                foreach (ToolShape shape in objectsToAddSplitedshape)
                {
                    result.Add(shape);
                }
                return result;
            }
        }

        /// <summary>
        /// polyLine needs at least two points: the first and last points are where the split starts
        /// and ends, and the points between are inserted as vertices along the split edge.
        /// </summary>
        internal SplitShapePolylineState(Editor3DState est, ToolShape sourceShape, List<Vector3Df> polyLine, C3DBufferGeometry.Vertex startVertex, C3DBufferGeometry.Edge startEdge, C3DBufferGeometry.Vertex endVertex, C3DBufferGeometry.Edge endEdge, 
               C3DBufferGeometry.Face f, bool createSeparateFaces)
        {
            this.est = est;

            this.sourceShape = sourceShape; //sourceShape should always be root object!
            splitFace = f;

            Vector3Df startPoint = polyLine[0];
            Vector3Df endPoint = polyLine[polyLine.Count - 1];

            //copy of the polyline without start and end point; the input is left untouched
            List<Vector3Df> insertPoints = new List<Vector3Df>(polyLine);
            List<Vector3Df> insertTexcoords = null;
            insertPoints.RemoveAt(0);
            // For example, a four-point polyline leaves two points to insert; a two-point polyline
            // leaves none.
            insertPoints.RemoveAt(insertPoints.Count - 1);
            // Texture coordinates are built only when the face's container has more than one index
            // buffer, one per insert point, interpolated on the face being split.
            if (f.Container.Indices.Length > 1)
            {
                insertTexcoords = new List<Vector3Df>();
                for (int i = 0; i < insertPoints.Count; i++)
                {
                    Vector3Df p = insertPoints[i];
                    insertTexcoords.Add(f.InterpolateTexcoord(p));
                }
            }

            splitState = null;

            //SPLIT
            splitState = CreateSplitShapeState(startVertex, startEdge, startPoint, endVertex, endEdge, endPoint, f, createSeparateFaces);
            List<ToolShape> splittedShapes = splitState.NewShapes;

            ToolShape addShape = splittedShapes[0];
            objectsToAddSplitedshape.Add(addShape);

            //SPLIT'N'INSERT
            List<bool> reverse = new List<bool>();
            IntList filterFaces = null;
            // When the split keeps a single shape, the split edge is searched only among the two
            // new faces, because other faces of the same shape may also join the two points.
            if (splittedShapes.Count == 1) //filter for the corresponding alternative faces in the split shape
            {
                filterFaces = new IntList { splitState.GetNewFaceIdx(true), splitState.GetNewFaceIdx(false) };
            }
            List<C3DBufferGeometry.Edge> splitEdges = FindSplitEdge(addShape, startPoint, endPoint, reverse, filterFaces);

            //prepare a relevantly oriented coplanar polygon for normal calculation
            bool flip = false;
            // For a closed polyline the last point repeats the first, so it is removed before the
            // polyline's normal is computed. If that normal points the same way as the split
            // face's normal (positive dot product), the inserted points are reversed.
            if (splitState.startEqualsEnd)
            {
                Vector3Df n = splitFace.Normal;
                List<Vector3Df> tmp = new List<Vector3Df>(polyLine);
                tmp.RemoveAt(tmp.Count - 1);
                Vector3Df o = new Vector3Df(GeometryUtilities.CalculateNormal(tmp, false));
                if (n != null && o != null && n.Dot(o) > 0)
                {
                    flip = true;
                }
            }

            if (splittedShapes.Count > 1) //not in case of singlePart shapes
            {
                if (splitEdges.Count > 0)
                {
                    // The first shape gets its own insert state on its first matching edge; the
                    // second shape is searched next.
                    insertState1 = CreateInsertVerticesState(splitEdges[0], insertPoints, reverse[0] || flip, insertTexcoords);

                    addShape = splittedShapes[1];
                    objectsToAddSplitedshape.Add(addShape);

                    // On this path reverse still holds the result of the first shape's search.
                    if (splitState.startEqualsEnd)
                    {
                        //no need for Find, the closed polyline gives the first edge
                        splitEdges = CollectionUtilities.SingletonList(addShape.GetEdge(0, 0));
                    }
                    else
                    {
                        splitEdges = FindSplitEdge(addShape, startPoint, endPoint, reverse, filterFaces);
                    }

                    if (splitEdges.Count > 0)
                    {
                        insertState2 = CreateInsertVerticesState(splitEdges[0], insertPoints, reverse[0] || flip, insertTexcoords);
                    }
                }
            }
            else //singlePart objects
            {
                // For a single shape, one insert state covers every matching edge, with each
                // reverse flag forced on when flip is set.
                if (flip)
                {
                    for (int i = 0; i < reverse.Count; i++)
                    {
                        reverse[i] = true;
                    }
                }
                insertState1 = new InsertVerticesState(splitEdges, insertPoints, reverse, insertTexcoords);
            }

            objectsToRemoveSplitline.Add(sourceShape);

            if (splitState != null)
            {
                objectsToRemoveSplitedshape.Add(splitState.SourceShape);
            }
        }

        internal ToolShape SourceShape
        {
            get
            {
                return sourceShape;
            }
        }

        /// <summary>
        /// Appends the non-null insert states to the caller's list, first then second.
        /// </summary>
        internal void AddInsertVertives(List<InsertVerticesState> vertices)
        {
            if (insertState1 != null)
            {
                vertices.Add(insertState1);
            }
            if (insertState2 != null)
            {
                vertices.Add(insertState2);
            }
        }

        private static InsertVerticesState CreateInsertVerticesState(C3DBufferGeometry.Edge edge, List<Vector3Df> verticesToInsert, bool reverse, List<Vector3Df> texcoords)
        {
            return new InsertVerticesState(CollectionUtilities.SingletonList(edge), verticesToInsert, CollectionUtilities.SingletonList(reverse), texcoords);
        }

        private SplitShapeState CreateSplitShapeState(C3DBufferGeometry.Vertex startVertex, C3DBufferGeometry.Edge startEdge, Vector3Df startPoint, C3DBufferGeometry.Vertex endVertex, C3DBufferGeometry.Edge endEdge, Vector3Df endPoint, C3DBufferGeometry.Face f, bool createSeparateFaces)
        {
            return new SplitShapeState(est, startVertex, startEdge, startPoint, endVertex, endEdge, endPoint, false, f, createSeparateFaces);
        }

        /// <summary>
        /// Scratch vectors shared by all calls of FindSplitEdge; p1 and p2 are overwritten on every
        /// iteration and must not be kept.
        /// </summary>
        private static readonly Vector3Df tmp3 = new Vector3Df(), tmp4 = new Vector3Df();

        /// <summary>
        /// Collects every edge whose ends match the two points within a distance of 1e-6. For each
        /// edge, reverse gets false when the edge runs from sp1 to sp2 and true when it runs from
        /// sp2 to sp1, so both lists stay the same length. reverse is cleared first, so it only
        /// ever describes this call's result.
        /// </summary>
        internal static List<C3DBufferGeometry.Edge> FindSplitEdge(ToolShape s, Vector3Df sp1, Vector3Df sp2, List<bool> reverse, IntList faceIdxFilter)
        {
            List<C3DBufferGeometry.Edge> splitEdges = new List<C3DBufferGeometry.Edge>();
            reverse.Clear();

            for (int iface = 0; iface < s.FaceCount; iface++)
            {
                if (faceIdxFilter == null || faceIdxFilter.Contains(iface))
                {
                    C3DBufferGeometry.Face face = s.GetFace(iface);
                    for (int iedge = 0; iedge < face.EdgeCount; iedge++)
                    {
                        // Both edges of a two-edge face join the same two vertices, so only the
                        // second edge is tested and the segment is not matched twice.
                        if (face.EdgeCount == 2 && iedge == 0)
                        {
                            continue;
                        }

                        C3DBufferGeometry.Edge e = s.GetEdge(iface, iedge);
                        Vector3Df p1 = e.GetVertex(0).GetPosition(tmp3);
                        Vector3Df p2 = e.GetVertex(1).GetPosition(tmp4);

                        if (p1.Distance(sp1) < 1e-6f && p2.Distance(sp2) < 1e-6f)
                        {
                            splitEdges.Add(e);
                            reverse.Add(false);
                        }
                        else if (p2.Distance(sp1) < 1e-6f && p1.Distance(sp2) < 1e-6f)
                        {
                            splitEdges.Add(e);
                            reverse.Add(true);
                        }
                    }
                }
            }

            return splitEdges;
        }

        /// <summary>
        /// The insertions run before the normal check, so the faces being checked already contain
        /// the inserted vertices.
        /// </summary>
        internal override AbstractShapeOperationState DoInternal()
        {
            if (insertState1 != null)
            {
                insertState1.Do();
            }
            if (insertState2 != null)
            {
                insertState2.Do();
            }

            Vector3Df n = splitFace.Normal;

            // if the split happens in the same order as the polygon drawn, the new faces
            // are created in the same order as the polygon which is the opposite of the normal
            // so we need to reverse one of the normal
            var toReverse = new List<ISelectable>();
            reverseNormalState = null;

            // With two shapes, only the first face of each is checked and reversed if it faces
            // away from the split face. With one shape, both new faces are checked.
            foreach (ToolShape shape in objectsToAddSplitedshape)
            {
                ToolShape s = shape;

                if (objectsToAddSplitedshape.Count == 2)
                {
                    //only one is switched
                    if (shape.GetFace(0).Normal.Dot(n) < 0)
                    {
                        toReverse.Add(shape);
                    }
                }
                else if (objectsToAddSplitedshape.Count == 1)
                {
                    //the new faces were added inside the original shape
                    //to keep normals in order both normals will have to be corrected
                    C3DBufferGeometry.Face f;
                    f = s.GetFace(splitState.GetNewFaceIdx(false));
                    if (f.Normal.Dot(n) < 0)
                    {
                        toReverse.Add(f);
                    }
                    f = s.GetFace(splitState.GetNewFaceIdx(true));
                    if (f.Normal.Dot(n) < 0)
                    {
                        toReverse.Add(f);
                    }
                }
            }
            if (toReverse.Count > 0)
            {
                // A new reverse state is made on each Do, holding only the items found this time;
                // Undo relies on it.
                reverseNormalState = new ReverseNormalState(toReverse);
                reverseNormalState.Do();
            }

            // The source shape is removed first, then the split shapes are swapped in, and
            // UndoInternal makes the same two calls with their arguments exchanged.
            est.ModifyScene(null, objectsToRemoveSplitline, false);
            est.ModifyScene(objectsToAddSplitedshape, objectsToRemoveSplitedshape, false);

            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            est.ModifyScene(objectsToRemoveSplitline, null, false);
            est.ModifyScene(objectsToRemoveSplitedshape, objectsToAddSplitedshape, false);

            // Running the same reversal again turns the same normals back.
            if (reverseNormalState != null)
            {
                reverseNormalState.Do();
            }

            // The insertions are undone in the opposite order to DoInternal, the second before the
            // first.
            if (insertState2 != null)
            {
                est.UndoInternal(insertState2);
            }
            if (insertState1 != null)
            {
                est.UndoInternal(insertState1);
            }

            return this;
        }
    }
}
