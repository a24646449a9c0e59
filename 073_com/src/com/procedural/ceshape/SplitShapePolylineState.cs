/*
 * Splits a shape along a drawn polyline as one undoable operation. The constructor hands the
 * straight cut between the polyline's first and last points to a SplitShapeState. It then prepares
 * InsertVerticesState steps that will add the polyline's intermediate points onto the cut edge of
 * each resulting shape. doInternal runs those insertions, reverses any new shape or new face whose
 * normal opposes the original split face, and swaps the polyline and source shape in the scene for
 * the results. undoInternal restores the scene first and then undoes the insertions in the
 * opposite order.
 */
using IKVM.Attributes;
using System;
using System.Runtime.CompilerServices;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;

namespace com.procedural.ceshape {
    [Modifiers(Modifiers.Super, true)]
    internal partial class SplitShapePolylineState : IShapeOperationState
    {
        /// <summary>
        /// Editor state used for scene changes and undo; it is also cast to IShapeOperationsUtils
        /// for every insertion step.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Editor3DState est;

        /// <summary>
        /// Performs the straight cut; its startEqualsEnd flag and getNewFaceIdx values steer both
        /// edge matching and the normal checks in doInternal.
        /// </summary>
        internal SplitShapeState splitState;
        internal C3DBufferGeometry.Face splitFace;

        /// <summary>
        /// Inserts the polyline's intermediate points on the first result's cut edge, or on all
        /// matched edges when the cut keeps a single shape.
        /// </summary>
        internal InsertVerticesState insertState1;

        /// <summary>
        /// Set only when the cut yields two shapes and a cut edge is found on the second one too.
        /// </summary>
        internal InsertVerticesState insertState2;

        /// <summary>
        /// Holds just the polyline shape: removed from the scene on do and added back on undo.
        /// </summary>
        [Signature("Ljava/util/Collection<Lcom/procedural/cemodel/IShape;>;")]
        internal Collection objectsToRemoveSplitline;

        /// <summary>
        /// The one or two shapes produced by the cut, in the order returned by the split state.
        /// </summary>
        [Signature("Ljava/util/Collection<Lcom/procedural/cemodel/IShape;>;")]
        internal Collection objectsToAddSplitedshape;

        /// <summary>
        /// Holds the split state's source shape, which the results replace in the scene.
        /// </summary>
        [Signature("Ljava/util/Collection<Lcom/procedural/cemodel/IShape;>;")]
        internal Collection objectsToRemoveSplitedshape;

        /// <summary>
        /// Stays null unless doInternal finds a normal pointing against the split face;
        /// undoInternal reruns it only when it is set.
        /// </summary>
        internal ReverseNormalState reverseNormalState;

        internal IShape splitShape;

        /// <summary>
        /// Scratch vector handed to getPosition for an edge's first vertex; it is created once in
        /// the static constructor and shared by every call of findSplitEdge.
        /// </summary>
        private static Vector3Df tmp3;

        private static Vector3Df tmp4;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public static void ln() {
        }
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(Lcom/esri/tool/internal/Editor3DState;Lcom/procedural/cemodel/IShape;Ljava/util/List<Lorg/renleza/math/Vector3Df;>;" +
            "Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;" +
            "Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;" +
            "Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;Z)V")]
        [LineNumberTable(new byte[] {159, 130, 97, 68, 233, 46, 140, 108, 236, 80, 
            104, 104, 137, 110, 117, 137, 132, 106, 146, 113, 136, 111, 
            113, 18, 233, 70, 104, 154, 110, 112, 111, 136, 132, 107, 
            104, 116, 180, 176, 100, 110, 110, 105, 114, 138, 137, 113, 
            196, 110, 110, 127, 37, 112, 111, 110, 147, 112, 110, 255, 
            39, 69, 101, 111, 48, 137, 181, 110, 105, 120})]
        public SplitShapePolylineState(Editor3DState est, IShape splitShape, List polyLine, C3DBufferGeometry.Vertex startVertex, C3DBufferGeometry.Edge startEdge, C3DBufferGeometry.Vertex endVertex, C3DBufferGeometry.Edge endEdge, C3DBufferGeometry.Face f, bool createSeparateFaces) {
            int split;
            split = (createSeparateFaces ? 1 : 0);

            this.objectsToRemoveSplitline = new ArrayList();
            this.objectsToAddSplitedshape = new ArrayList();
            this.objectsToRemoveSplitedshape = new ArrayList();
            this.est = est;
            this.splitShape = splitShape;
            this.splitFace = f;
            Vector3Df point1;
            Vector3Df point2;
            // The polyline needs at least two points: with one point the second removal below runs
            // on an empty list, and with exactly two no intermediate points remain.
            point1 = (Vector3Df)polyLine.get(0);
            point2 = (Vector3Df)polyLine.get(-1 + polyLine.size());
            List intermediatePoints;
            List tcs;
            // Copying keeps the caller's polyLine intact while the end points are removed.
            intermediatePoints = new ArrayList(polyLine);
            tcs = null;
            // Removing the start end end point, so that only intermediate points remain.
            intermediatePoints.remove(0);
            intermediatePoints.remove(-1 + intermediatePoints.size());
            // Texture coordinates are interpolated only when the face's container has more than
            // one index array; otherwise tcs stays null. A five-point polyline yields three
            // intermediate points and three texcoords.
            if (f.getContainer().getIndices().Length > 1) {
                tcs = new ArrayList();
                for (int i = 0; i < intermediatePoints.size(); i++) {
                    Vector3Df point;
                    point = (Vector3Df)intermediatePoints.get(i);
                    tcs.add(f.interpolateTexcoord(point));
                }
            }
            // Calculating split shape(s)
            this.splitState = null;
            // Only the end points shape the cut here; the intermediate points are added afterwards
            // by the insertion steps.
            this.splitState = newSplitShapeState(startVertex, startEdge, point1, endVertex, endEdge, point2, f, split != 0);
            java.util.List newShapes;
            newShapes = splitState.getNewShapes();
            IShape shape1;
            shape1 = (IShape) newShapes.get(0);
            objectsToAddSplitedshape.add(shape1);
            // Calculate how to modify (insert vertices) the newShapes
            List reverse;
            reverse = new ArrayList();
            IntList faceIdxFilter;
            faceIdxFilter = null;
            // When the cut leaves one shape, edge matching is limited to the two new faces, so
            // edges on its other faces between the same points are ignored.
            if (newShapes.size() == 1) {
                faceIdxFilter = new IntList();
                faceIdxFilter.add(splitState.getNewFaceIdx(true));
                faceIdxFilter.add(splitState.getNewFaceIdx(false));
            }
            List edges;
            // findSplitEdge refills reverse with one direction flag per returned edge.
            edges = findSplitEdge(shape1, point1, point2, reverse, faceIdxFilter);
            int startEqualsEnd;
            startEqualsEnd = 0;
            // For a closed polyline, the polygon normal of its points without the repeated last
            // one is compared with the split face normal. For example, (0,0,1) against (0,0,1)
            // gives a dot of 1, which forces every insertion to run reversed.
            if (splitState.startEqualsEnd) {
                Vector3Df f1 = splitFace.getNormal();
                ArrayList path = new ArrayList(polyLine);
                path.remove(path.size() - 1);
                Vector3Df n1 = GeometryUtilities.calculateNormal(path);
                if (f1 != null && n1 != null && f1.dot(n1) > 0) {
                    startEqualsEnd = 1;
                }
            }
            if (newShapes.size() > 1) {
                // With no matching cut edge on the first shape, the second shape is queued without
                // any insertion steps.
                if (edges.size() == 0) {
                    objectsToAddSplitedshape.add((IShape) newShapes.get(1));
                }
                if (edges.size() > 0){
                    C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)edges.get(0);
                    List verticesToInsert = intermediatePoints;
                    // Only the first match's flag is used, since a single edge is handed to the
                    // insertion step.
                    bool reverseFirst = ((java.lang.Boolean)reverse.get(0)).booleanValue() || startEqualsEnd != 0;
                    this.insertState1 = newInsertVerticesState(edge, verticesToInsert, new java.lang.Boolean(reverseFirst), tcs);
                    // Handling of the shape with higher face normal.
                    shape1 = (IShape) newShapes.get(1);
                    objectsToAddSplitedshape.add(shape1);
                    // With coinciding start and end points, a position search would look for an
                    // edge whose two ends sit on the same point, so edge 0 of face 0 is taken
                    // instead.
                    if (splitState.startEqualsEnd) {
                        edges = Collections.singletonList(shape1.getEdge(0, 0));
                    } else {
                        edges = findSplitEdge(shape1, point1, point2, reverse, faceIdxFilter);
                    }
                    if (edges.size() > 0) {
                        C3DBufferGeometry.Edge edge2 = (C3DBufferGeometry.Edge)edges.get(0);
                        List verticesToInsert2 = intermediatePoints;
                        // In the closed case reverse still holds the flags from the first shape's
                        // search, but startEqualsEnd already forces this flag true.
                        bool reverseSecond = ((java.lang.Boolean)reverse.get(0)).booleanValue() || startEqualsEnd != 0;
                        this.insertState2 = newInsertVerticesState(edge2, verticesToInsert2, new java.lang.Boolean(reverseSecond), tcs);
                    }
                }
            } else {
                // A single result gets one insertion step covering all matched edges, with the
                // flag list kept parallel to the edge list.
                if (startEqualsEnd != 0) {
                    for (int i = 0; i < reverse.size(); i++) {
                        reverse.set(i, java.lang.Boolean.TRUE);
                    }
                }
                this.insertState1 = new InsertVerticesState((IShapeOperationsUtils)est, edges, intermediatePoints, reverse, tcs);
            }
            this.objectsToRemoveSplitline.add(splitShape);
            if (this.splitState != null) {
                this.objectsToRemoveSplitedshape.add(this.splitState.getSourceShape());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {159, 108, 65, 68})]
        private SplitShapeState newSplitShapeState(C3DBufferGeometry.Vertex startVertex, C3DBufferGeometry.Edge startEdge, Vector3Df startPoint, C3DBufferGeometry.Vertex endVertex, C3DBufferGeometry.Edge endEdge, Vector3Df endPoint, C3DBufferGeometry.Face f, bool createSeparateFaces) {
            int flag;
            flag = (createSeparateFaces ? 1 : 0);

            return new SplitShapeState(this.est, startVertex, startEdge, startPoint, endVertex, endEdge, endPoint, false, f, flag != 0 ? true : false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(Lcom/procedural/cemodel/IShape;Lorg/renleza/math/Vector3Df;Lorg/renleza/math/" +
            "Vector3Df;Ljava/util/List<Ljava/lang/Boolean;>;Lorg/renleza/collections/IntLi" +
            "st;)Ljava/util/List<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;>;")]
        [LineNumberTable(new byte[] {159, 106, 66, 103, 135, 111, 111, 134, 105, 111,
            109, 134, 107, 107, 111, 107, 143, 115, 141, 106, 143, 115,
            109, 106, 237, 45, 234, 59, 234, 92})]
        internal static List findSplitEdge(IShape s, Vector3Df sp1, Vector3Df sp2, List reverse, IntList faceIdxFilter) {
            // Clears reverse and collects, from each face that passes the filter, the edges whose
            // two ends match the split points within 1e-6. For example, an edge from sp1 to sp2 is
            // added with FALSE, and one from sp2 to sp1 with TRUE.
            ArrayList edgesBetweenSplitPoints = new ArrayList();
            reverse.clear();
            for (int fidx = 0; fidx < s.getFaceCount(); ++fidx) {
                if (faceIdxFilter != null && !faceIdxFilter.contains(fidx)) {
                    continue;
                }
                C3DBufferGeometry.Face face = s.getFace(fidx);
                for (int eidx = 0; eidx < face.getEdgeCount(); ++eidx) {
                    // On a face with exactly two edges, only edge 1 is tested.
                    if (face.getEdgeCount() == 2 && eidx == 0) {
                        continue;
                    }
                    C3DBufferGeometry.Edge e = s.getEdge(fidx, eidx);
                    C3DBufferGeometry.Vertex v6 = e.getVertex(0);
                    Vector3Df vp1 = v6.getPosition(SplitShapePolylineState.tmp3);
                    C3DBufferGeometry.Vertex v7 = e.getVertex(1);
                    Vector3Df vp2 = v7.getPosition(SplitShapePolylineState.tmp4);
                    if (vp1.distance(sp1) < 1.0E-6f && vp2.distance(sp2) < 1.0E-6f) {
                        edgesBetweenSplitPoints.add(e);
                        reverse.add(java.lang.Boolean.FALSE);
                        continue;
                    }
                    // Skips unless the first vertex lies at sp2 and the second at sp1, the
                    // reversed match.
                    if ((vp1.distance(sp2) >= 1.0E-6f) || (vp2.distance(sp1) >= 1.0E-6f)) {
                        continue;
                    }
                    edgesBetweenSplitPoints.add(e);
                    reverse.add(java.lang.Boolean.TRUE);
                }
            }
            return edgesBetweenSplitPoints;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature(
            "(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;Ljava/util/List<Lorg/renleza/ma" +
            "th/Vector3Df;>;Ljava/lang/Boolean;Ljava/util/List<Lorg/renleza/math/Vector3Df;" +
            ">;)Lcom/procedural/ceshape/InsertVerticesState;")]
        [LineNumberTable(132)]
        private InsertVerticesState newInsertVerticesState(C3DBufferGeometry.Edge edge, List verticesToInsert, java.lang.Boolean reverse, List texcoords) {
            // Wraps the single edge and its single flag in one-element lists to fit the list-based
            // constructor.
            return new InsertVerticesState((IShapeOperationsUtils)this.est, Collections.singletonList(edge), verticesToInsert, Collections.singletonList(reverse), texcoords);
        }

        [Signature("()Ljava/util/Collection<Lcom/procedural/cemodel/IShape;>;")]
        [LineNumberTable(37)]
        public virtual Collection getObjectsToAdd() {
            // Returns the field itself, so changes made by callers show up in this state.
            return objectsToAddSplitedshape;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("()Ljava/util/Set<Lorg/renleza/lib3d2/IC3DObject;>;")]
        [LineNumberTable(new byte[] {159, 132, 98, 103, 127, 2, 107})]
        public virtual Set getIC3DObjectsToAdd() {
            // The results are copied into a fresh set, so callers cannot alter the internal
            // collection through it.
            HashSet ret = new HashSet();
            java.util.Iterator iter = this.objectsToAddSplitedshape.iterator();
            while (iter.hasNext()) {
                com.procedural.cemodel.IShape shape = (com.procedural.cemodel.IShape)iter.next();
                ret.add(shape);
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {159, 97, 66, 105, 109, 105, 141, 109, 103, 136,
            127, 5, 100, 111, 125, 110, 114, 118, 117, 106, 118, 117,
            138, 134, 106, 115, 173, 116, 153})]
        protected internal override IShapeOperationState doInternal() {
            // Insertions run first so that the normals tested below already reflect the inserted
            // vertices.
            if (this.insertState1 != null) {
                this.insertState1.dodo();
            }
            if (this.insertState2 != null) {
                this.insertState2.dodo();
            }
            Vector3Df s1Normal;
            // Reference normal of the original face; a negative dot with it marks an opposing
            // normal.
            s1Normal = splitFace.getNormal();
            List reverse2;
            reverse2 = new ArrayList();
            this.reverseNormalState = null;
            java.util.Iterator m1Iter;
            m1Iter = objectsToAddSplitedshape.iterator();
            while (m1Iter.hasNext()) {
                IShape newShape;
                newShape = (IShape)m1Iter.next();
                IShape newShape_ = newShape;
                // With two results, face 0 stands for each whole shape, and the shape itself is
                // queued for reversal when the dot is below zero, e.g. -0.8.
                if (objectsToAddSplitedshape.size() == 2) {
                    if (newShape.getFace(0).getNormal().dot(s1Normal) < 0.0f) {
                        reverse2.add(newShape);
                    }
                } else {
                    // With one result, only its two new faces are tested, and the faces rather
                    // than the shape are queued.
                    if (objectsToAddSplitedshape.size() == 1) {
                        C3DBufferGeometry.Face f;
                        f = newShape_.getFace(this.splitState.getNewFaceIdx(false));
                        if (f.getNormal().dot(s1Normal) < 0.0f) {
                            reverse2.add(f);
                        }
                        f = newShape_.getFace(this.splitState.getNewFaceIdx(true));
                        if (f.getNormal().dot(s1Normal) < 0.0f) {
                            reverse2.add(f);
                        }
                    }
                }
            }
            if (reverse2.size() > 0) {
                this.reverseNormalState = new ReverseNormalState(this.est, reverse2);
                this.reverseNormalState.dodo();
            }
            // The polyline is taken out first, then the results replace the source shape.
            this.est.modifyScene(null, objectsToRemoveSplitline, false);
            this.est.modifyScene((java.util.Collection)this.objectsToAddSplitedshape, objectsToRemoveSplitedshape, false);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {159, 88, 98, 116, 153, 105, 109, 105, 114, 105,
            114})]
        protected internal override IShapeOperationState undoInternal() {
            // Puts back the polyline and the source shape and removes the results. The
            // reverse-normal step is then run again rather than undone, and the insertions are
            // undone second first, the reverse of their order in doInternal.
            this.est.modifyScene((java.util.Collection)objectsToRemoveSplitline, null, false);
            this.est.modifyScene((java.util.Collection)objectsToRemoveSplitedshape, (java.util.Collection)objectsToAddSplitedshape, false);
            if (this.reverseNormalState != null) {
                this.reverseNormalState.dodo();
            }
            if (this.insertState2 != null) {
                this.est.undo((IShapeOperationState)this.insertState2);
            }
            if (this.insertState1 != null) {
                this.est.undo((IShapeOperationState)this.insertState1);
            }
            return this;
        }

        [LineNumberTable(new byte[] {159, 108, 162, 107})]
        static SplitShapePolylineState() {
            // Allocated once for the whole class, so every instance shares these two scratch
            // vectors.
            SplitShapePolylineState.tmp3 = new Vector3Df();
            SplitShapePolylineState.tmp4 = new Vector3Df();
        }
    }
}
