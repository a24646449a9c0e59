/*
 * Drives a push-pull edit on a shape: a translation becomes a target plane for each affected face,
 * and those planes go to the main extrusion algorithm, which rewrites the geometry. For a picked
 * face the plane is the moved face itself. For a picked edge or vertex, each adjacent face gets a
 * plane tilted about its farthest vertex, and a tilting description is stored with it. Each
 * algorithm run can add or remove faces, so afterwards the face indices in every plane map and the
 * selected face index are remapped. On a collapse event with events enabled, the run repeats from
 * the saved initial planes, up to six more times, until the planes computed by a run match them.
 */
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.collections;
using com.procedural.cemodel;
using com.procedural.ceshape;

namespace com.procedural.ceshape
{
    /// <summary>
    /// Main state "class", stores vertices of all push-pulled vertices
    /// 
    /// We want to avoid the edge lengths being changed on push pull, because this becomes annoying
    /// </summary>
    internal partial class PushPullState : IPushPullState
    {
        /// <summary>
        /// Editor state, used here only to report warnings and, when the debug flag is set,
        /// progress messages.
        /// </summary>
        private com.esri.tool.@internal.Editor3DState est;

        /// <summary>
        /// Index of the user's pick; its meaning depends on objectType and selects a face, edge or
        /// vertex of the shape.
        /// </summary>
        internal int objectIdx;

        /// <summary>
        /// Kind of the pick; calcNewFacePlanes handles only FACE, EDGE and VERTEX and yields no
        /// planes for any other value.
        /// </summary>
        internal ObjectType objectType;

        /// <summary>
        /// a usually rejected selected face id. filter vertex selections are only allowed if the filter faces are selected as well.
        /// </summary>
        internal int filterObjectIdx;

        /// <summary>
        /// Only a value of FACE has an effect here; it then restricts edge picks to the face at
        /// filterObjectIdx.
        /// </summary>
        internal ObjectType filterObjectType;

        /// <summary>
        /// Angle threshold, passed unchanged to every extrAlgo0_Main run.
        /// </summary>
        internal float treshholdDegree;

        internal bool shouldForceFaces;

        internal bool onlyCleanupMerge;

        internal bool addCollinear;

        /// <summary>
        /// Face selection, forwarded to the main algorithm without being read here.
        /// </summary>
        internal IntList selectedFaces;

        internal int snapIdx;

        internal bool onlyCalcPlanes;

        internal bool reverseInitialFace;

        /// <summary>
        /// Connectivity from before the edit; calcNewFacePlanes and only the first main run receive
        /// it, and later runs get null instead.
        /// </summary>
        internal Connectivity initialConnectivity;

        /// <summary>
        /// Starts as objectIdx and, for face picks, is rewritten through the face remapping after
        /// each run, so it keeps pointing at the same face; -1 stops further remapping.
        /// </summary>
        internal int objectIdxRemapped;
        /// <summary>
        /// Map from face index to its target Planef; it is rebuilt on each run and its keys are
        /// remapped afterwards.
        /// </summary>
        internal SortedIntMap newFacePlanes;
        /// <summary>
        /// Map from face index to the PlaneTiltingDesc for edge and vertex picks; face picks add no
        /// entries.
        /// </summary>
        internal SortedIntMap newFacePlanesRotationDesc;
        /// <summary>
        /// Copy of the planes taken before the first run, before any remapping is applied.
        /// </summary>
        internal SortedIntMap initialNewFacePlanes;

        internal C3DGeometryData sourceData;

        internal C3DGeometryData generatedData;

        protected internal IShape shape;

        /// <summary>
        /// Connectivity of the current geometry; it is rebuilt before every main run because the
        /// previous run may have changed the faces.
        /// </summary>
        internal Connectivity conn;

        /// <summary>
        /// New list for every main run; the algorithm receives it as an output parameter.
        /// </summary>
        internal java.util.ArrayList newZeroFaces;

        internal static bool DBGEVENTSVERBOSE;

        internal static bool DBGEVENTS;

        internal static bool DBGALGOVERBOSE;

        internal static bool DBGVERBOSE;

        internal static bool DBG;

        private static Vector3Df tmpVec_getPlaneDescFromFace;

        /// <summary>
        /// Builds a translation matrix from the vector and runs the full push-pull with the unit
        /// direction. A zero-length vector only gives a warning, because it has no direction to
        /// normalize.
        /// </summary>
        public virtual void extrude(Vector3Df translate, bool disableEvents)
        {
            bool disableEventsFinal = disableEvents;
            Matrix4x4f m = new Matrix4x4f();
            m.setTranslate(translate.c[0], translate.c[1], translate.c[2]);
            if (translate.length() > 0.0f)
            {
                extrudeMain(m, translate.normalize(null), null, disableEventsFinal);
            }
            else
            {
                est.warning("Extrude on zero area rectangle not supported!");
            }
        }

        /// <summary>
        /// Extrudes shape, directly after extrusion, calculates geometric connectivity,
        /// then applies algorithms to shape, based on user selection
        /// disableEvents -> we call the main function directly, since we don't need to sephareate touching/nontouching.
        /// </summary>
        public virtual void extrudeMain(Matrix4x4f m, Vector3Df refDirection, SortedIntMap planesDirect, bool disableEvents)
        {
            // Order matters here: planes are computed from the untouched shape first, then the
            // algorithm changes faces, and only then are indices remapped.
            bool disableEventsFinal = disableEvents;

            //calculate all connectivity
            C3DBufferGeometry.Components components = shape.getGeometry().getComponentsWithoutBufferindices();

            //from here, we need to rebase the user object index, because the transform invalidates it!
            objectIdxRemapped = objectIdx;
            // Cleared on every call, so tilting data from an earlier edit does not carry over.
            newFacePlanesRotationDesc = new SortedIntMap();
            newFacePlanes = calcNewFacePlanes(m, objectType, objectIdx, filterObjectType, filterObjectIdx, shape, null, initialConnectivity, addCollinear, newFacePlanesRotationDesc);

            //cross section shouldn't affect just colors etc. so extrude it like an edge, then use the new plane directly
            if (planesDirect != null)
            {
                // Directly given planes replace the computed plane for the same face index, and
                // faces with no computed plane get them as new entries.
                for (int i = 0; i < planesDirect.keySet().Length; i++)
                {
                    newFacePlanes.put(planesDirect.keySet()[i], planesDirect.get(planesDirect.keySet()[i]));
                }
            }

            // Two separate copies: the field keeps the unmapped start state, and the local one is
            // remapped below and acts as the reference for the repeat loop.
            initialNewFacePlanes = deepCopyPlanes(newFacePlanes);
            SortedIntMap initialPlanes = deepCopyPlanes(newFacePlanes);

            // remapped.@in is sized to the face count before the run and is indexed by the old
            // face index, giving the face's new index.
            RemappedFaces remapped = new RemappedFaces();
            remapped.@in = new int[shape.getFaceCount()];
            remapped.@out = null; //we don't know yet.
            if (DBGEVENTS)
                est.info(string.Concat("########## starting main algo, idx ", objectIdx));
            conn = new Connectivity(components);
            newZeroFaces = new java.util.ArrayList();
            // The return value decides whether the result must be checked again; only
            // COLLAPSE_EVENT leads to the repeat loop.
            EventType type = extrAlgo0_Main(shape, treshholdDegree, refDirection, planesDirect, newFacePlanes, components, null, disableEventsFinal, shouldForceFaces, initialConnectivity, conn, objectType, generatedData, onlyCleanupMerge, remapped, selectedFaces, snapIdx, newFacePlanesRotationDesc, onlyCalcPlanes, newZeroFaces, reverseInitialFace);

            // Every map keyed by face index has to follow the run's face changes, or its planes
            // would land on the wrong faces in the next run.
            updatePlaneMapping(planesDirect, remapped);
            updatePlaneMapping(newFacePlanes, remapped);
            updatePlaneMapping(initialPlanes, remapped);
            updatePlaneTiltingMapping(newFacePlanesRotationDesc, remapped);

            //update object index representing user selection after face removals/adds
            if (objectIdxRemapped != -1 && objectType == ObjectType.FACE)
                objectIdxRemapped = remapped.@in[this.objectIdxRemapped];

            // Any result other than a collapse ends the edit after the single run.
            if (type != EventType.COLLAPSE_EVENT)
                return;

            if (!disableEventsFinal)
            {
                // Limits the repeats to six, so a collapse that keeps happening cannot loop
                // forever.
                int numLoops = 6;
                // Repeats while the planes from the last run differ from the remapped initial
                // planes by more than 0.00001.
                while (!planesMatch(newFacePlanes, initialPlanes, 0.00001f) && numLoops > 0)
                {
                    if (DBGEVENTS)
                        est.info(string.Concat(" ## loop, sanity ", numLoops, " nr faces: ", shape.getFaceCount()));

                    // The shape's face count may have changed, so the remap array is sized again
                    // for this run.
                    remapped.@in = new int[shape.getFaceCount()];

                    remapped.@out = null;//we don't know yet.

                    //gets remapped based on "initial" mapping.
                    newFacePlanes = deepCopyPlanes(initialPlanes);
                    //now steps will calculate their connectivity again.
                    components = shape.getGeometry().getComponentsWithoutBufferindices();
                    // Components and connectivity are computed again from the shape as the
                    // previous run left it.
                    conn = new Connectivity(components);
                    newZeroFaces = new java.util.ArrayList();
                    // Same call as the first run, except that the stale initial connectivity is
                    // replaced by null.
                    type = extrAlgo0_Main(shape, treshholdDegree, refDirection, planesDirect, newFacePlanes, components, null, disableEventsFinal, shouldForceFaces, null, conn, objectType, generatedData, onlyCleanupMerge, remapped, selectedFaces, snapIdx, newFacePlanesRotationDesc, onlyCalcPlanes, newZeroFaces, reverseInitialFace);

                    updatePlaneMapping(planesDirect, remapped);
                    updatePlaneMapping(newFacePlanes, remapped);
                    updatePlaneMapping(initialPlanes, remapped);
                    updatePlaneTiltingMapping(newFacePlanesRotationDesc, remapped);

                    //update object index representing user selection after face removals/adds
                    if (objectIdxRemapped != -1 && objectType == ObjectType.FACE)
                        objectIdxRemapped = remapped.@in[this.objectIdxRemapped];

                    if (type != EventType.COLLAPSE_EVENT)
                        return;

                    // A loop ends in one of three ways: a run with no collapse, planes that match,
                    // or the counter reaching zero.
                    numLoops--;
                }
            }
        }//extrudeMain


        /// <summary>
        /// we need to return a plane array, where the array index is the face index, and the value is the plane of the new face.
        /// </summary>
        private static SortedIntMap calcNewFacePlanes(Matrix4x4f trafo, ObjectType objectType, int objectIdx, ObjectType filterObjectType, int filterObjectIdx, IShape shape, float[] newVertices, Connectivity conn, bool addCollinear, SortedIntMap rotationDesc)
        {
            //which faces will have changed? this needs to respect user picks.
            IntList touchingFaces = new IntList();
            // Indices of the picked vertices in pick order; the first is used later as the shared
            // point, and for an edge the first two span the edge.
            IntList vertices = new IntList();
            // Built only when the shape has holes; every hole-propagation step below is skipped
            // when it is null.
            IC3DGeometryContainerUtils.HoleHelper holeHelper = !shape.hasHoles() ? null : new IC3DGeometryContainerUtils.HoleHelper(shape.getFaces()[2]);

            // A face pick touches only that face, and all of its vertices are collected in edge
            // order.
            if (objectType == ObjectType.FACE)
            {
                touchingFaces.add(objectIdx);
                C3DBufferGeometry.Face face = shape.getFace(objectIdx);
                for (int i = 0; i < face.getEdgeCount(); i++)
                {
                    vertices.add(face.getVertex(i).getIndex());
                }

            }
            else if (objectType == ObjectType.EDGE)
            {
                // An edge pick also takes in every edge with the same vertex positions, so faces
                // that share the edge only by coordinates are affected as well.
                C3DBufferGeometry.Edge edge = shape.getEdge(objectIdx);
                touchingFaces = new IntList();
                for (java.util.Iterator edgeIt = C3DBufferGeometry.findEdgesFromVertices(shape.getGeometry(), edge.getVertex(0), edge.getVertex(1)).iterator(); edgeIt.hasNext(); )
                {
                    C3DBufferGeometry.Edge sameCoords = (C3DBufferGeometry.Edge)edgeIt.next();
                    java.util.List faces = C3DBufferGeometry.findFacesFromEdge(shape.getGeometry(), sameCoords);
                    for (java.util.Iterator faceIt = faces.iterator(); faceIt.hasNext(); )
                    {
                        C3DBufferGeometry.Face face = (C3DBufferGeometry.Face)faceIt.next();
                        //if user filtered for face, those edge coords might be coincident with others faces... 
                        if (filterObjectType != null && filterObjectType == ObjectType.FACE && filterObjectIdx != -1 && face.getIndex() != filterObjectIdx) continue;
                        // addIfUnique stops a face that is reached through several coincident
                        // edges from being planned twice.
                        touchingFaces.addIfUnique(face.getIndex());
                    }
                }
                vertices.add(edge.getVertexIndex(0));
                vertices.add(edge.getVertexIndex(1));

            }
            else if (objectType == ObjectType.VERTEX)
            {
                // A vertex pick affects every face that uses the vertex.
                C3DBufferGeometry.Vertex vertexPicked = shape.getVertex(objectIdx);
                java.util.Set facesVertex = C3DBufferGeometry.findFacesFromVertex(shape.getGeometry(), vertexPicked);
                touchingFaces = new IntList();
                for (java.util.Iterator vertexFaceIt = facesVertex.iterator(); vertexFaceIt.hasNext(); )
                {
                    C3DBufferGeometry.Face f = (C3DBufferGeometry.Face)vertexFaceIt.next();
                    touchingFaces.add(f.getIndex());
                }
                vertices.add(vertexPicked.getIndex());
            }

            // Result map from face index to plane; faces that keep their plane get no entry, and
            // so an empty pick gives an empty map.
            SortedIntMap facePlanes = new SortedIntMap();
            Vector3Df v = new Vector3Df();
            java.util.ArrayList newVerticesAll = new java.util.ArrayList();
            java.util.ArrayList newVerticesAllTransformed = new java.util.ArrayList();
            // Stores original and moved positions side by side. The moved position comes from the
            // matrix if there is one, otherwise from the given vertex buffer, otherwise it is the
            // unchanged original.
            for (int i = 0; i < vertices.size(); i++)
            {
                shape.getVertexPosition(vertices.get(i), v);
                newVerticesAll.add(new Vector3Df(v));
                if (trafo != null)
                    newVerticesAllTransformed.add(trafo.multiply3p(v, null));
                else
                    //here, the edges should already be in the buffers. we should use the provided data.
                    if (newVertices != null)
                    newVerticesAllTransformed.add(IC3DGeometryContainerUtils.getVertexPosition(vertices.get(i), newVertices));
                else
                    newVerticesAllTransformed.add(new Vector3Df(v));
            }

            for (int i = 0; i < touchingFaces.size(); i++)
            {

                //for now, we assume that the first (new) vertex is going to be shared, and also the distance maximum.
                Vector3Df common = (Vector3Df)newVerticesAll.get(0);
                // The first picked vertex serves as the reference point for every touching face.
                Vector3Df commonTransformed = (Vector3Df)newVerticesAllTransformed.get(0);
                C3DBufferGeometry.Face face = shape.getFace(touchingFaces.get(i));

                // The search below finds the vertex of the face, or its collinear group, that lies
                // farthest from the pick. With strict greater-than, the first of several equally
                // far vertices wins.
                float max = float.MinValue;
                Vector3Df maxv = new Vector3Df();
                Vector3Df normal = face.getNormal();
                int faceIndex = face.getIndex();


                if (objectType == ObjectType.FACE)
                {
                    // For a face pick, the normal comes from all the moved vertices, and the plane
                    // passes through the first moved vertex, so a translation gives a shifted copy
                    // of the face plane.
                    normal = GeometryUtilities.calculateNormal(newVerticesAllTransformed);
                    facePlanes.put(faceIndex, new Planef(normal, commonTransformed));

                    // Holes must lie in the plane of their outer face; otherwise the extruded hole
                    // and its outline would separate.
                    bool isholes = holeHelper != null;
                    if (isholes)
                    {
                        //outer domain
                        Planef plane = (Planef)facePlanes.get(faceIndex);

                        IntList holes = holeHelper.getHoles(faceIndex);
                        // When the picked face is an unfilled hole, its parent outer face and the
                        // parent's other holes get the same plane too.
                        if (holeHelper.isUnfilledHole(faceIndex))
                        {
                            facePlanes.put(holeHelper.getParentOuter(faceIndex), plane);
                            setPlaneToHoles(shape, faceIndex, facePlanes, plane, holeHelper.getHoles(holeHelper.getParentOuter(faceIndex)), null, null);
                        }

                        setPlaneToHoles(shape, faceIndex, facePlanes, plane, holes, null, null);


                        // Faces that coincide with the holes by position but are not linked to
                        // them also receive the plane.
                        setPlaneToHoles(shape, faceIndex, facePlanes, plane, conn.getFacesCoincidingToHoles(faceIndex, holeHelper), null, null);


                    }
                }
                else
                {
                    //VERTEX and EDGE
                    if (objectType == ObjectType.VERTEX || objectType == ObjectType.EDGE)
                    {
                        // Faces that share one plane: the touching face, plus its collinear
                        // neighbours for edge picks.
                        java.util.ArrayList faces = new java.util.ArrayList();
                        faces.add(face);
                        if (objectType == ObjectType.EDGE)
                        {
                            int filteredFace = -1;
                            if (filterObjectType != null && filterObjectType == ObjectType.FACE) //user can filter out tilted faces
                                filteredFace = filterObjectIdx;
                            // Collinear neighbours are added only when no face filter is set and
                            // addCollinear is on.
                            if (filteredFace == -1 && addCollinear)//user can filter pushpull to only push one face and leave collinear faces untouched.
                                faces.addAll(findColinearFaces(face, shape.getEdge(objectIdx), touchingFaces, conn));
                        }

                        for (java.util.Iterator faceIt = faces.iterator(); faceIt.hasNext(); )
                        {
                            C3DBufferGeometry.Face f = (C3DBufferGeometry.Face)faceIt.next();
                            for (int j = 0; j < f.getEdgeCount(); j++)
                            {

                                //to avoid discontinious behaviour, always chose the double-vertex on an edge as max if available.
                                f.getVertex(j).getPosition(v);
                                // For an edge, the distance is measured from the line through the
                                // edge's two original vertices; for a vertex, it is the straight
                                // distance to the picked vertex.
                                float dist = objectType == ObjectType.EDGE ? IntersectionUtilities.pointRayDistance(v, common, (Vector3Df)newVerticesAll.get(1)) : v.distance(common);
                                if (dist > max)
                                {
                                    max = dist;
                                    maxv.set(v);
                                }
                            }
                        }

                        PushPullState.PlaneTiltingDesc rotAxis = null;


                        // For edge picks the new plane holds the moved edge line and the fixed
                        // farthest vertex, so the face tilts about that vertex instead of sliding,
                        // and its edge lengths stay the same.
                        if (objectType == ObjectType.EDGE)
                        {
                            Vector3Df direction = ((Vector3Df)newVerticesAllTransformed.get(1)).sub(commonTransformed).normalize();
                            // A cross product of the hinge-to-edge vector and the edge direction
                            // is perpendicular to both, which makes it the normal of the tilted
                            // plane.
                            normal = commonTransformed.sub(maxv).normalize().cross(direction, null).normalize();
                            Vector3Df prevDir = ((Vector3Df)newVerticesAll.get(1)).sub(common).normalize();

                            // The same construction applied to the original positions gives the
                            // face's previous orientation, which is used to check sign.
                            Vector3Df prevNormal = common.sub(maxv).normalize();
                            Vector3Df prevRotVec = prevNormal.cross(prevDir, null).normalize();
                            // When the reconstructed normal faces away from the face's own normal,
                            // the normal, the direction and the reference are all flipped, so the
                            // new plane keeps the face's outward side.
                            if (prevRotVec.dot(face.getNormal()) < 0)
                            {
                                prevRotVec = prevRotVec.negate(prevRotVec);
                                normal = normal.negate(normal);
                                direction = direction.negate(direction);
                            }

                            // Records the pivot vertex, axis direction, a second vector from the
                            // axis and the reference, and the original pick point, so that later
                            // steps can follow the tilt.
                            rotAxis = new PushPullState.PlaneTiltingDesc(maxv, direction, direction.cross(prevRotVec, null).normalize(), common);

                            // Plane through the second edge vertex, before and after the move, and
                            // the original first vertex; it is stored on the tilting description
                            // only when the original second vertex lies within 0.001 of it.
                            Planef prevPlane = new Planef((Vector3Df)newVerticesAllTransformed.get(1), (Vector3Df)newVerticesAll.get(1), common);
                            if (prevPlane.pointDistanceAbs((Vector3Df)newVerticesAll.get(1)) < 0.001f)
                                rotAxis.edgePlane = prevPlane;
                        }
                        else if (objectType == ObjectType.VERTEX)
                        {
                            // For a vertex pick the tilt axis goes through the farthest vertex and
                            // is perpendicular to both the pivot-to-vertex direction and the face
                            // normal.
                            Vector3Df prevDir2 = common.sub(maxv).normalize();
                            Vector3Df prevRot = prevDir2.cross(normal, null).normalize();

                            // New normal: the plane holds the tilt axis through the pivot and also
                            // the moved vertex.
                            normal = commonTransformed.sub(maxv).normalize().cross(prevRot, null).normalize();

                            Vector3Df prevRot2 = prevDir2.cross(face.getNormal(), null).normalize();

                            Vector3Df prevDir3 = common.sub(maxv).normalize();
                            Vector3Df prevRotVec3 = prevDir3.cross(prevRot2, null).normalize();
                            // Same orientation check as for edges; a flip turns both the normal
                            // and the axis, so the axis direction and the plane side stay
                            // consistent.
                            if (prevRotVec3.dot(face.getNormal()) < 0)
                            {
                                prevRotVec3 = prevRotVec3.negate(prevRotVec3);
                                normal = normal.negate(normal);
                                prevRot = prevRot.negate(prevRot);
                            }

                            // Tilting data for the vertex case, made from pivot, axis, a second
                            // vector and the original vertex.
                            rotAxis = new PushPullState.PlaneTiltingDesc(maxv, prevRot, prevRot.cross(prevRotVec3, null).normalize(), common);
                        }


                        Planef pl = new Planef(normal, commonTransformed);
                        // The sign of the rotation comes from how the new normal turns relative to
                        // the face normal around the axis; the value is -1 for a negative dot
                        // product and 1 otherwise, so a dot product of zero also gives 1.
                        if (rotAxis != null)
                            rotAxis.rotationDir = pl.normal.cross(face.getNormal(), null).dot(rotAxis.axis) < 0 ? -1 : 1;
                        // When the tilted plane still matches the face's current plane within
                        // 0.0001, no plane is written, so those faces stay out of the map.
                        if (objectType == ObjectType.EDGE && Planef.planesMatch(0.0001F, pl, getPlaneDescFromFace(face, null, true)))
                        {
                            //When the edge is between two parallel faces,
                            //we don't have to handle the adjacent faces, 
                            //since they will stay intact after scaling
                            //because they are parallel to each other
                        }
                        else
                        {
                            for (java.util.Iterator planeFaceIt = faces.iterator(); planeFaceIt.hasNext(); )
                            {
                                C3DBufferGeometry.Face f = (C3DBufferGeometry.Face)planeFaceIt.next();
                                int index = f.getIndex();
                                // One plane instance is placed under every face of the group.
                                facePlanes.put(index, pl);
                                if (rotAxis != null && rotationDesc != null)
                                    rotationDesc.put(index, rotAxis);

                                // The filtered face still gets its plane but is left out of hole
                                // propagation.
                                if (filterObjectType != null && filterObjectType == ObjectType.FACE && filterObjectIdx == index) continue;//dont touch that one.

                                if (holeHelper != null)
                                {
                                    IntList holes = holeHelper.getHoles(index);
                                    // When an inner face is tilted, its outer parent and the
                                    // parent's other holes follow the same plane and the same
                                    // tilt.
                                    if (holeHelper.isInner(index))
                                    {
                                        facePlanes.put(holeHelper.getParentOuter(index), pl);
                                        setPlaneToHoles(shape, index, facePlanes, pl, holeHelper.getHoles(holeHelper.getParentOuter(index)), rotationDesc, rotAxis);
                                    }

                                    // Each of these calls passes the tilting data along, unlike
                                    // the face-pick path, which passes null.
                                    setPlaneToHoles(shape, index, facePlanes, pl, holes, rotationDesc, rotAxis);
                                    //just apply also to all faces that are not in contact to current face (two faces, leaved overlapping, after push-pull) this won't propagate correctly according to the parent axis...
                                    setPlaneToHoles(shape, index, facePlanes, pl, conn.getFacesCoincidingToHoles(index, holeHelper), rotationDesc, rotAxis);


                                }

                            }
                        }
                    }
                }
            }

            // Keys are face indices of the shape before the edit; extrudeMain remaps them after
            // every algorithm run.
            return facePlanes;
        }//end method


        /// <summary>
        /// Builds a new map with one new Planef per key, made from its normal and offset, so that
        /// later changes to one map's entries leave the other alone. Every value must be a Planef,
        /// since each one is cast.
        /// </summary>
        internal virtual SortedIntMap deepCopyPlanes(SortedIntMap @in)
        {
            SortedIntMap sortedIntMap = new SortedIntMap();
            for (int i = 0; i < @in.keySet().Length; i++)
            {
                int keyIndex = @in.keySet()[i];
                Planef plane = (Planef)@in.get(keyIndex);
                // Each key's plane is rebuilt from its normal and distance, not added by
                // reference.
                sortedIntMap.put(keyIndex, new Planef(plane.normal, plane.d));
            }
            return sortedIntMap;
        }
    }
}
