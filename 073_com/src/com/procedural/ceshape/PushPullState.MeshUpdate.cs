/*
 * Computes the mesh changes for a push-pull of one or more faces, then applies them to the unmoved
 * neighbouring faces. extrAlgo2_UpdateMeshDetermine walks every vertex of every face keyed in
 * newFacePlanes. It intersects the moved plane with the planes of the faces fanned around that
 * vertex, and records each resulting point twice: as a new vertex of the moved face, and as an
 * insert/replace instruction in modifiers keyed by the neighbour's face index.
 * extrAlgo3_UpdateMeshApply reads that modifiers map back and splices the points into each unmoved
 * face's vertex list. Both methods append FaceModifyDesc entries to the same faceModifiers list.
 * removeDuplicates and calcTexcoordsNew are helpers for cleaning a vertex list and giving new
 * vertices texture coordinates.
 */
using System;
using System.Collections.Generic;
using com.esri.tool.@internal;
using com.procedural.ceshape;
using org.renleza.math;
using org.renleza.lib3d2.buffers;
using org.renleza.collections;
using System.Runtime.CompilerServices;
using Planef = com.procedural.ceshape.Planef;
using IShape = com.procedural.cemodel.IShape;
using FacePlanes = com.procedural.ceshape.PushPullState.FacePlanes;
using VertexModifyDesc = com.procedural.ceshape.PushPullState.VertexModifyDesc;
using IKVM.Runtime;
using ikvm.extensions;
using java.lang;
using java.util;

namespace com.procedural.ceshape
{
    internal partial class PushPullState : IPushPullState
    {
        /// <summary>
        /// Fills faceModifiers with one FaceModifyDesc per moved face and fills modifiers with
        /// per-neighbour-face VertexModifyDesc lists. planes must hold a FacePlanes entry for every
        /// face index met, and faceFans an ArrayList of FaceFan per edge of each moved face.
        /// Returns true only when verbose logging is on and some intersection landed more than 50
        /// units from its source vertex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool extrAlgo2_UpdateMeshDetermine(IShape shape, 
            SortedIntMap planes, 
            SortedIntMap newFacePlanes, 
            SortedIntMap newFacePlanesRotationDesc,
            List faceModifiers, 
            SortedIntMap faceFans,
            SortedIntMap modifiers,
            bool enableIntermediateFaces)
        {
            // The flags in this method are kept as 0/1 ints and tested with != 0 throughout.
            int enableInterm = enableIntermediateFaces ? 1 : 0;

            // Only ever raised inside the verbose-logging check below, so with logging off the
            // method always returns false.
            int newPointsOutsidePlanes = 0;

            // Scratch vectors reused as output buffers by getPosition and cross for every vertex,
            // so their contents are overwritten each iteration.
            Vector3Df v = new Vector3Df(), left = new Vector3Df(), right = new Vector3Df(), edge = new Vector3Df(), pTemp = new Vector3Df();

            int newFacePlanesKeySetI = 0;
            // keySet() is re-read on every pass and indexed by position, so the face order follows
            // the map's key order.
            while (newFacePlanesKeySetI < newFacePlanes.keySet().Length)
            {
                int fIdx = newFacePlanes.keySet()[newFacePlanesKeySetI];
                C3DBufferGeometry.Face f = shape.getFace(fIdx);
                FacePlanes desc = (FacePlanes)planes.get(fIdx);

                // The moved face's new outline is collected into facemod.newVertexPositions, one
                // or more points per original vertex in edge order.
                FaceModifyDesc facemod = new FaceModifyDesc(fIdx);
                // The material index for fIdx is looked up through the second entry of the shape's
                // faces array.
                facemod.materialIdx = C3DMaterialUtilities.getMaterialIndex(shape.getFaces()[1], fIdx);
                faceModifiers.add(facemod);

                Planef p1 = desc.getP1();
                Planef p1Old = desc.getP1Old();

                int edgeI = 0; while (edgeI < f.getEdgeCount())
                {
                    C3DBufferGeometry.Vertex vtx = f.getVertex(edgeI);
                    Vector3Df vp = vtx.getPosition(v);
                    // The fan for vertex edgeI of face fIdx is the ordered list of faces around
                    // that vertex; its first and last elements are the faces on either side of
                    // this face's two edges at the vertex.
                    PushPullState.FaceFan fan = (PushPullState.FaceFan)((ArrayList)faceFans.get(fIdx)).get(edgeI);

                    // A one-element fan gets its element appended again, so the fan has a distinct
                    // first and last slot. The up/down test below then runs, and the pair loop
                    // later yields one intersection.
                    if (fan.size() == 1)
                    {
                        fan.appendFace(fan.get(0));
                    }

                    // cutter, when set, is the neighbour plane that limits which intermediate fan
                    // faces are kept; drag set to 1 suppresses intermediate faces entirely;
                    // leftFlag 0 means the fan is scanned from its right end.
                    Planef cutter = null;

                    int drag = 0;
                    int leftFlag = 1;

                    if (DBGALGOVERBOSE)
                        est.info("face " + f.getIndex() + " vert " + edgeI + ":");

                    // moduloSymmetric wraps the index, so vertex 0's left neighbour is the face's
                    // last vertex and the last vertex's right neighbour is vertex 0.
                    C3DBufferGeometry.Vertex vertex1 = f.getVertex(MathUtilities.moduloSymmetric(edgeI - 1, f.getEdgeCount()));
                    C3DBufferGeometry.Vertex vertex2 = f.getVertex(MathUtilities.moduloSymmetric(edgeI + 1, f.getEdgeCount()));
                    Vector3Df leftP = vertex1.getPosition(left);
                    Vector3Df rightP = vertex2.getPosition(right);

                    // found which plane is up/down wrt to edge
                    if (fan.size() > 1)
                    {
                        int leftUp = 0, rightUp = 0;

                        // Each edge direction from vp is crossed with the moved plane's normal,
                        // giving a direction perpendicular to that edge. The results are written
                        // into the edge and pTemp buffers.
                        Vector3Df vl = leftP.sub(vp).normalize();
                        Vector3Df lto = vl.cross(p1.normal, edge);
                        Vector3Df vr = rightP.sub(vp).normalize();
                        Vector3Df rto = vr.cross(p1.normal, pTemp);

                        // The left and right planes are the new planes of the fan's first and last
                        // faces, i.e. the faces bordering the two edges at this vertex.
                        Planef leftPln = ((PushPullState.FacePlanes)planes.get(fan.get(0).fIdx)).p1;
                        Planef rightPln = ((PushPullState.FacePlanes)planes.get(fan.get(fan.size() - 1).fIdx)).p1;

                        // The two tests use opposite signs because the left and right edges leave
                        // the vertex on opposite sides; a neighbour counts as up when its normal
                        // leans toward the outward side of its edge.
                        leftUp = leftPln.normal.dot(lto) > 0 ? 1 : 0;
                        rightUp = rightPln.normal.dot(rto) <= 0 ? 1 : 0;

                        // moveUp is 1 when a point of the new plane lies on the positive side of
                        // the old plane. Example: old normal (0,0,1) with d 0, new plane through
                        // z=2 gives 2 > 0, so moveUp is 1.
                        int moveUp = p1.getPtOnPlane().dot(p1Old.normal) > p1Old.d ? 1 : 0;

                        if (DBGALGOVERBOSE)
                            est.info("left up: " + (leftUp != 0 ? "true" : "false") + " right up: " + (rightUp != 0 ? "true" : "false") + " moveUp " + (moveUp != 0 ? "true" : "false"));

                        // ugly, only one must be up
                        if (leftUp != 0 && rightUp != 0 && moveUp != 0)
                        {
                            // With both neighbours up and the face moving up, no cutter is chosen
                            // and intermediate fan faces are skipped below.
                            drag = 1;
                        }
                        else if (leftUp != rightUp)
                        {
                            // Only reached when exactly one neighbour is up. Pushing up picks the
                            // neighbour that is not up; pushing down picks the one that is up.
                            if (moveUp != 0)
                            {
                                cutter = (leftUp == 0) ? leftPln : rightPln;
                            }
                            else
                            {
                                cutter = (rightUp == 0) ? leftPln : rightPln;
                            }

                            // When the cutter is the left plane the scan runs from the right end
                            // toward the left, so the fan is walked starting from the side away
                            // from the cutter.
                            if (cutter == leftPln)
                                leftFlag = 0;
                        }
                    }

                    // ffNew is the reduced fan actually used for intersections: always the fan's
                    // first and last element, plus those intermediate elements that pass the tests
                    // below.
                    PushPullState.FaceFan ffNew = new PushPullState.FaceFan();

                    if (fan.size() > 0)
                    {
                        ffNew.appendFace(fan.get(0));
                    }

                    // Intermediate elements exist only in fans of three or more, and are
                    // considered only when enabled and not in drag mode.
                    if (fan.size() > 2 && enableInterm != 0 && drag == 0)
                    {
                        int check = 1;
                        // Forward scans start at 1 and stop before size-1; backward scans start at
                        // size-2 and stop before 0, so the end elements are never revisited here.
                        int fanElInUnionFanI = leftFlag == 0 ? fan.size() - 2 : 1;

                        while (true)
                        {
                            if (leftFlag != 0)
                            {
                                if (fanElInUnionFanI >= fan.size() - 1)
                                    break;
                            }
                            else
                            {
                                if (fanElInUnionFanI <= 0)
                                    break;
                            }

                            PushPullState.FaceFanElement fanElInUnionFan = (PushPullState.FaceFanElement)fan.get(fanElInUnionFanI);
                            int fanElInUnionFanFIdx = fanElInUnionFan.fIdx;
                            // Elements with a negative face index are skipped here and again when
                            // recording modifications.
                            if (fanElInUnionFanFIdx >= 0)
                            {
                                Vector3Df leftPos = fanElInUnionFan.edgePosLeft;
                                Vector3Df rightPos = fanElInUnionFan.edgePosRight;

                                // An edge endpoint coinciding with vp (within 1e-6) would give a
                                // zero-length segment, so such elements are not tested.
                                if (!(leftPos.distance(vp) < 1e-6f) && !(rightPos.distance(vp) < 1e-6f))
                                {

                                    IntersectionUtilities.SegmentPlane3DResult res1 = new IntersectionUtilities.SegmentPlane3DResult();
                                    // Both segments run from the vertex to an endpoint of the fan
                                    // face's edge. INTERSECTING means the moved plane crosses that
                                    // segment, i.e. the moved face reaches into this fan face.
                                    IntersectionUtilities.segmentPlane(vp, leftPos, p1.normal, p1.getPtOnPlane(), res1);

                                    IntersectionUtilities.SegmentPlane3DResult res2 = new IntersectionUtilities.SegmentPlane3DResult();
                                    IntersectionUtilities.segmentPlane(vp, rightPos, p1.normal, p1.getPtOnPlane(), res2);

                                    int l_intrsect = res1.type == IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING ? 1 : 0;
                                    int r_intrsect = res2.type == IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING ? 1 : 0;

                                    // With a single moved face, the cutter rules apply; with
                                    // several moved faces only the crossing counts are used.
                                    if (newFacePlanes.keySet().Length == 1)
                                    {
                                        if (l_intrsect != 0 || r_intrsect != 0)
                                        {
                                            if (cutter == null)
                                            {
                                                // Without a cutter, any crossing keeps the element.
                                                ffNew.appendFace(fanElInUnionFan);
                                            }
                                            else
                                            {
                                                if (check != 0)
                                                {
                                                    // Signed distances to the cutter of the element's
                                                    // edge endpoints and of the reference vertex: leftP
                                                    // on a forward scan, rightP on a backward one.
                                                    float p1D = cutter.pointDistance(leftPos);
                                                    float p2D = cutter.pointDistance(rightPos);
                                                    float pxD = cutter.pointDistance(leftFlag == 0 ? rightP : leftP);

                                                    // The element is kept if its leading endpoint is on
                                                    // the same side of the cutter as the reference
                                                    // vertex and its segment crosses the moved plane, or
                                                    // if both endpoints lie on the cutter within 0.001.
                                                    if ((leftFlag != 0 ? 
                                                            java.lang.Math.signum(p1D) == java.lang.Math.signum(pxD) && l_intrsect != 0 : 
                                                            java.lang.Math.signum(p2D) == java.lang.Math.signum(pxD) && r_intrsect != 0) || 
                                                        java.lang.Math.abs(p1D) < 0.001f && java.lang.Math.abs(p2D) < 0.001f)
                                                    {
                                                        // A backward scan inserts at index 1, keeping ffNew
                                                        // in fan order. Example: fan [A,B,C,D] scanned
                                                        // backward visits C then B, giving [A,C] then
                                                        // [A,B,C], and D is appended after the loop.
                                                        if (leftFlag != 0)
                                                            ffNew.appendFace(fanElInUnionFan);
                                                        else
                                                            ffNew.fanElements.add(1, fanElInUnionFan);

                                                        // Once a kept element straddles the cutter (endpoint
                                                        // distances of opposite sign), check drops to 0. The
                                                        // scan still runs, but keeps nothing more.
                                                        if (java.lang.Math.signum(p1D) != java.lang.Math.signum(p2D))
                                                        {
                                                            check = 0;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        check = 0; //avoids deep/long fans
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // if the face is not flat and we are not the peak one present, hey! (let through not fully penetrating fan sides)
                                        if (fan.size() > 3)
                                        {
                                            // Fans of four or more elements keep an intermediate
                                            // face only when both of its segments cross the moved
                                            // plane; smaller fans need just one.
                                            if (l_intrsect != 0 && r_intrsect != 0)
                                            {
                                                ffNew.appendFace(fanElInUnionFan);
                                            }
                                        }
                                        else
                                        {
                                            if (l_intrsect != 0 || r_intrsect != 0)
                                            {
                                                ffNew.appendFace(fanElInUnionFan);
                                            }
                                        }
                                    }
                                }
                            }

                            // Steps toward the far end of the scan in the direction chosen by
                            // leftFlag.
                            fanElInUnionFanI += leftFlag == 0 ? -1 : 1;
                        }
                    }

                    if (fan.size() > 1)
                    {
                        ffNew.appendFace(fan.get(fan.size() - 1));
                    }

                    if (DBGALGOVERBOSE)
                        est.info("fFan: " + fan.ToString());
                    if (DBGALGOVERBOSE)
                        est.info("fAff: " + ffNew.ToString());

                    // One point is produced per adjacent pair in ffNew, so a reduced fan of n
                    // elements yields n-1 points.
                    ArrayList intersections = new ArrayList();

                    int i = 0;
                    while (i < ffNew.size() - 1)
                    {
                        PushPullState.FaceFanElement el0 = (PushPullState.FaceFanElement)ffNew.get(i);
                        PushPullState.FaceFanElement el1 = (PushPullState.FaceFanElement)ffNew.get(i + 1);

                        int idx0 = el0.fIdx;
                        int idx1 = el1.fIdx;

                        // Each point is the meeting of three planes: the moved face and the two
                        // adjacent fan faces.
                        Integer[] ps = new Integer[3];
                        ps[0] = Integer.valueOf(fIdx);
                        ps[1] = Integer.valueOf(idx0);
                        ps[2] = Integer.valueOf(idx1);

                        // The triple is ordered by ContainedFirstComparator built over
                        // newFacePlanes; the ps[0..2] positions used below refer to this sorted
                        // order.
                        java.util.Arrays.sort(ps, new ContainedFirstComparator(this, newFacePlanes));

                        // The usual case: the three planes meet in one point, which is taken as
                        // is.
                        IntersectionUtilities.RayPlane3DResult res = this.intersectPlanesEdgedragAware(planes, newFacePlanesRotationDesc, vp, ps);

                        if (res.type == IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING)
                        {
                            intersections.add(res.point);
                            if (DBGALGOVERBOSE)
                                est.info("Intersect: unique point");

                            // Points far from the original vertex are flagged only when verbose
                            // logging is enabled.
                            if (DBGALGOVERBOSE && res.point.distance(vp) > 50)
                            {
                                newPointsOutsidePlanes = 1;
                            }
                            i++;
                            continue;
                        }

                        // Fallback when the three planes have no unique point: classify which
                        // pairs are parallel at tolerance 0.001.
                        Planef[] planesTemp = new Planef[3];
                        planesTemp[0] = ((PushPullState.FacePlanes)planes.get(ps[0].intValue())).getP1();
                        planesTemp[1] = ((PushPullState.FacePlanes)planes.get(ps[1].intValue())).getP1();
                        planesTemp[2] = ((PushPullState.FacePlanes)planes.get(ps[2].intValue())).getP1();

                        int p01P = Planef.planesParallel(planesTemp[0], planesTemp[1], 0.001f) ? 1 : 0;
                        int p02P = Planef.planesParallel(planesTemp[0], planesTemp[2], 0.001f) ? 1 : 0;
                        int p12P = Planef.planesParallel(planesTemp[1], planesTemp[2], 0.001f) ? 1 : 0;

                        // allScalar is 1 only when all three pairs are parallel.
                        int allScalar = !(p01P != 0 && p02P != 0 && p12P != 0) ? 0 : 1;

                        if (allScalar != 0)
                        {
                            // no intersections, uh?!
                            if (DBGALGOVERBOSE)
                                est.info("Intersect: all parallel");
                            // With all planes parallel, vp is projected along the first plane's
                            // averaged normal onto that plane; the plane constant is passed
                            // negated, as in every rayPlane call here. If even that ray is
                            // parallel, vp itself is kept.
                            IntersectionUtilities.RayPlane3DResult rayPlaneIntersection = 
                                IntersectionUtilities.rayPlane(vp,
                                    ((PushPullState.FacePlanes)planes.get(ps[0].intValue())).getnAvg(),
                                    planesTemp[0].normal,
                                    -planesTemp[0].d, null);

                            if (rayPlaneIntersection.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
                            {
                                intersections.add(rayPlaneIntersection.point);
                            }
                            else
                            {
                                intersections.add(vp);
                            }
                        }
                        else
                        {
                            // Otherwise the first non-parallel pair is intersected into a line
                            // rCut, and the remaining plane's face index goes into idxCoplanar.
                            // Example: if planes 0 and 1 are parallel but 0 and 2 are not, the
                            // line comes from 0 and 2 and idxCoplanar is ps[1].
                            IntersectionUtilities.PlanePlane3DResult rCut = null;
                            int idxCoplanar = -1;

                            // here, the planes' intersection point is undefined (2 planes are parallel)
                            if (p01P == 0)
                            {
                                rCut = IntersectionUtilities.planePlaneIntersect3D(
                                    planesTemp[0].normal, planesTemp[0].getPtOnPlane(),
                                    planesTemp[1].normal, planesTemp[1].getPtOnPlane(), null);
                                idxCoplanar = ps[2].intValue();
                            }
                            else
                                if (p02P == 0)
                                {
                                    rCut = IntersectionUtilities.planePlaneIntersect3D(
                                        planesTemp[0].normal, planesTemp[0].getPtOnPlane(),
                                        planesTemp[2].normal, planesTemp[2].getPtOnPlane(), null);
                                    idxCoplanar = ps[1].intValue();
                                }
                                else
                                    if (p12P == 0)
                                    {
                                        rCut = IntersectionUtilities.planePlaneIntersect3D(
                                            planesTemp[1].normal, planesTemp[1].getPtOnPlane(),
                                            planesTemp[2].normal, planesTemp[2].getPtOnPlane(), null);
                                        idxCoplanar = ps[0].intValue();
                                    }

                            Planef pCut = null;
                            Vector3Df mostlyEdge = null;
                            // Starting at float.MinValue makes the first qualifying direction win,
                            // after which only larger dot products replace it.
                            float minmax = float.MinValue;

                            if (rCut == null || rCut.type != IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING)
                            {
                                // With no intersection line, the original vertex is kept so the
                                // point count still matches the pair count.
                                intersections.add(vp);
                                est.info("Intersect Failed! rCut == undefined");
                            }
                            else
                            {
                                //finding plane to cut with
                                /**
                                 * Try to determine the edge which lays on the redraw(YZ) plane. If its not there
                                 * we're sure to hit the lowest part of the trapiezoid and so
                                 * be bad. So we skip the comparison and use the default value.
                                 */

                                Iterator fanElI = fan.fanElements.iterator();
                                // Every edge endpoint of the original fan is tried as a direction
                                // from vp. The direction that leans most along the remaining
                                // plane's new normal is chosen, provided it is not perpendicular
                                // to either the new or old normal (above 0.001) and not almost
                                // parallel to the line (below 0.999).
                                while (fanElI.hasNext())
                                {
                                    PushPullState.FaceFanElement el = (PushPullState.FaceFanElement)fanElI.next();
                                    for (int flI = 0; flI < 2; flI++)
                                    {
                                        Vector3Df dFan = (flI != 0 ? el.edgePosRight : el.edgePosLeft).sub(vp).normalize();

                                        Vector3Df n0 = ((PushPullState.FacePlanes)planes.get(idxCoplanar)).getP1().normal;
                                        Vector3Df n1 = ((PushPullState.FacePlanes)planes.get(idxCoplanar)).getP1Old().normal;

                                        float n0Dot = dFan.dotAbs(n0);
                                        float n1Dot = dFan.dotAbs(n1);
                                        float rDot = dFan.dotAbs(rCut.direction);


                                        if (n0Dot > 0.001 && n1Dot > 0.001 && n0Dot > minmax && rDot < 0.999)
                                        {
                                            mostlyEdge = dFan;
                                            minmax = n0Dot;
                                        }
                                    }
                                }

                                // If no fan edge qualifies, the remaining face's averaged normal
                                // is used as the direction instead.
                                Vector3Df n = ((PushPullState.FacePlanes)planes.get(idxCoplanar)).getnAvg();
                                if (mostlyEdge == null)
                                {
                                    mostlyEdge = n;
                                }

                                // The normal ((dir × e) × e) is perpendicular to e and lies in the
                                // plane of dir and e, so pCut passes through vp and contains e.
                                // Example: dir (0,0,1), e (1,0,0) gives normal (0,0,-1), a
                                // horizontal plane at vp's height.
                                pCut = new Planef(
                                    rCut.direction.cross(mostlyEdge, null).
                                        normalize().cross(mostlyEdge, null).normalize(),
                                    vp);

                                // The point where the intersection line pierces pCut becomes the
                                // new vertex; the 0.001 tolerance governs the parallel test.
                                IntersectionUtilities.RayPlane3DResult rayPlaneIntersection = IntersectionUtilities.rayPlane(
                                        rCut.intersectionPoint, rCut.direction,
                                        pCut.normal, -pCut.d, null, 0.001f);
                                if (rayPlaneIntersection.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
                                {
                                    intersections.add(rayPlaneIntersection.point);

                                    if (DBGALGOVERBOSE)
                                        est.info("Intersect: one parallel. idxCoplanar " + idxCoplanar + " e " + mostlyEdge + " p " + rayPlaneIntersection.point);
                                }
                                else
                                {
                                    // If the line runs parallel to pCut, vp is kept so the count
                                    // of points stays aligned with the pairs.
                                    intersections.add(vp);
                                    est.info("Intersect Failed! should never happen! e " + mostlyEdge + " rCut.dir " + rCut.direction + " pCut.n " + pCut.normal + " nAvg " + n);
                                }
                            }
                        }

                        i++;
                    }

                    // ffNew is empty only when the fan itself is empty; then the vertex is
                    // projected onto the moved plane along the face's averaged normal, giving one
                    // point.
                    if (ffNew.size() == 0)
                    {
                        Planef p0 = ((PushPullState.FacePlanes)planes.get(fIdx)).getP1();
                        IntersectionUtilities.RayPlane3DResult rayPlaneIntersection = IntersectionUtilities.rayPlane(vp,
                                ((PushPullState.FacePlanes)planes.get(fIdx)).getnAvg(),
                                p0.normal,
                                -p0.d, null);
                        if (rayPlaneIntersection.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
                        {
                            intersections.add(rayPlaneIntersection.point);
                        }
                        else
                        {
                            intersections.add(vp);
                        }
                    }

                    // All points for this vertex are appended to the moved face in pair order, so
                    // consecutive vertices' points follow one another around the face outline.
                    Iterator intI = intersections.iterator();

                    while (intI.hasNext())
                    {
                        Vector3Df intersection = (Vector3Df)intI.next();
                        PushPullState.VertexDesc vd = new PushPullState.VertexDesc(intersection);
                        facemod.newVertexPositions.add(vd);
                    }

                    //// finding insertion points
                    for (int ffnewI = 0; ffnewI < ffNew.size(); ffnewI++)
                    {
                        PushPullState.FaceFanElement fanEl = (PushPullState.FaceFanElement)ffNew.get(ffnewI);
                        int fanElFIdx = fanEl.fIdx;

                        if (!(fanElFIdx < 0))
                        {
                            ArrayList facesToModify = new ArrayList();
                            // x0 is where this vertex sits in the neighbour face's vertex list; it
                            // is the anchor position for the insertion.
                            int x0 = shape.getFace(fanElFIdx).findVertexIdxPosition(vtx.getIndex());

                            // searching for left intersection
                            if (ffnewI == 0)
                            {
                                // The first element gets point 0, the last gets the last point,
                                // and a middle one gets both of its bordering points, later one
                                // first. Example: three elements with points I0, I1 give [I0],
                                // [I1, I0] and [I1]. The range checks skip an element whose point
                                // index does not exist.
                                if (ffnewI >= intersections.size())
                                    continue;
                                facesToModify.add(intersections.get(ffnewI));
                            }
                            else
                                if (ffnewI == ffNew.size() - 1)
                                {
                                    if ((ffnewI - 1) >= intersections.size())
                                        continue;
                                    facesToModify.add(intersections.get(ffnewI - 1));
                                }
                                else
                                {
                                    if (ffnewI >= intersections.size())
                                        continue;

                                    facesToModify.add(intersections.get(ffnewI));
                                    facesToModify.add(intersections.get(ffnewI - 1));
                                }

                            // Fan neighbours of this element are looked up cyclically in the
                            // original fan, not in ffNew.
                            int indexInFan = fan.indexOf(fanElFIdx);
                            int previousFanElementFidx = fan.get(MathUtilities.moduloSymmetric(indexInFan - 1, fan.size())).fIdx;
                            int nextFanElementFidx = fan.get(MathUtilities.moduloSymmetric(indexInFan + 1, fan.size())).fIdx;

                            // modifiers maps a face index to its list of VertexModifyDesc; the
                            // list is created on first use and shared across all moved faces and
                            // vertices.
                            if (!modifiers.containsKey(fanElFIdx))
                            {
                                modifiers.put(fanElFIdx, new ArrayList());
                            }

                            ArrayList fModifications = (ArrayList)modifiers.get(fanElFIdx);

                            // If the next fan face was dropped from ffNew, the points go after the
                            // vertex (before it when the element is flipped). If the previous one
                            // was dropped, they go before it (after when flipped). If both
                            // neighbours are kept, the vertex is replaced by the points.
                            if (!ffNew.contains(nextFanElementFidx))
                            {
                                VertexModifyDesc faceModDesc = new VertexModifyDesc();
                                faceModDesc.modifyType = fanEl.flipped ? VertexModifyDesc.ModifyType.BEFORE : VertexModifyDesc.ModifyType.AFTER;
                                faceModDesc.toInsert = facesToModify;
                                faceModDesc.position = x0;

                                fModifications.add(faceModDesc);
                            }
                            else
                                if (!ffNew.contains(previousFanElementFidx))
                                {
                                    VertexModifyDesc faceModDesc = new VertexModifyDesc();
                                    faceModDesc.modifyType = fanEl.flipped ? VertexModifyDesc.ModifyType.AFTER : VertexModifyDesc.ModifyType.BEFORE;
                                    faceModDesc.toInsert = facesToModify;
                                    faceModDesc.position = x0;

                                    fModifications.add(faceModDesc);
                                }
                                else
                                {
                                    VertexModifyDesc faceModDesc = new VertexModifyDesc();
                                    faceModDesc.modifyType = VertexModifyDesc.ModifyType.REPLACE;
                                    faceModDesc.toInsert = facesToModify;
                                    faceModDesc.position = x0;

                                    fModifications.add(faceModDesc);
                                }
                        }
                    }
                    edgeI++;
                }
                newFacePlanesKeySetI++;
            }
            // Converts the 0/1 flag back to the bool result.
            return newPointsOutsidePlanes != 0;
        }

        /// <summary>
        /// Consumes the modifiers map built by extrAlgo2_UpdateMeshDetermine. Each face not in
        /// newFacePlanes has its recorded insertions applied in place and gets a FaceModifyDesc
        /// with its final vertex list. Moved faces are skipped because their outlines were already
        /// produced by the determine step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void extrAlgo3_UpdateMeshApply(IShape shape, SortedIntMap newFacePlanes, List faceModifiers, SortedIntMap modifiers)
        {
            //// PHASE #3: INSERT NEW VERTICES IN THE FACES' VERTEX POSITION LIST
            int fModsI = 0;
            while (fModsI < shape.getFaceCount())
            {
                C3DBufferGeometry.Face sFace = shape.getFace(fModsI);

                // this face is moved, moving is more simple
                if (newFacePlanes.containsKey(fModsI))
                {
                    fModsI++;
                    continue;
                }

                ArrayList vertexPositions = sFace.getVerticesList();

                // Faces no moved vertex touched have no list; they still get a FaceModifyDesc with
                // their unchanged vertices below.
                ArrayList vDescs = (ArrayList)modifiers.get(fModsI);
                if (vDescs != null)
                {
                    // Positions in each desc refer to the original vertex list, so the order set
                    // by VertexModifyDescComparator decides how the running offset lines up with
                    // each later position.
                    java.util.Collections.sort(vDescs, new VertexModifyDescComparator(this));

                    // inc is the net number of entries added so far; adding it shifts each
                    // original position to its current index.
                    int inc = 0;
                    if (DBGALGOVERBOSE)
                        est.info("VDescs face " + sFace.getIndex());
                    Iterator vDescsI = vDescs.iterator();
                    while (vDescsI.hasNext())
                    {
                        PushPullState.VertexModifyDesc vD = (PushPullState.VertexModifyDesc)vDescsI.next();

                        if (DBGALGOVERBOSE)
                            est.info(vD.ToString() + ", ");

                        if (vD.modifyType == PushPullState.VertexModifyDesc.ModifyType.AFTER)
                        {
                            // AFTER inserts right after the anchor vertex, BEFORE at its index,
                            // and REPLACE removes the anchor and inserts in its place, so the net
                            // growth is size-1. Example: [a,b,c] with REPLACE at 1 by [p,q] gives
                            // [a,p,q,c] and inc 1.
                            vertexPositions.addAll(vD.position + inc + 1, vD.toInsert);
                            inc += vD.toInsert.size();
                        }
                        else
                            if (vD.modifyType == PushPullState.VertexModifyDesc.ModifyType.BEFORE)
                            {
                                vertexPositions.addAll(vD.position + inc, vD.toInsert);
                                inc += vD.toInsert.size();
                            }
                            else
                            {
                                vertexPositions.remove(vD.position + inc);
                                vertexPositions.addAll(vD.position + inc, vD.toInsert);
                                inc += vD.toInsert.size() - 1;
                            }
                    }
                }

                // Every unmoved face, modified or not, adds one entry to faceModifiers.
                FaceModifyDesc fModifications = new FaceModifyDesc(fModsI);
                fModifications.materialIdx = C3DMaterialUtilities.getMaterialIndex(shape.getFaces()[1], fModsI);
                faceModifiers.add(fModifications);

                // The final list is copied into VertexDesc objects; spliced intersection points
                // and original positions are both Vector3Df, so the cast holds for either.
                Iterator vit = vertexPositions.iterator();
                while (vit.hasNext())
                {
                    Vector3Df v = (Vector3Df)vit.next();
                    PushPullState.VertexDesc vd = new PushPullState.VertexDesc(v);
                    fModifications.newVertexPositions.add(vd);
                }

                fModsI++;
            }
        }

        /// <summary>
        /// Drops every entry whose position is within 0.001 of the next entry, treating the list as
        /// a closed loop where the last entry is compared with the first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void removeDuplicates(ArrayList l)
        {
            // Entries are collected first and removed after the scan so indices stay valid while
            // comparing. Example: positions A, A', B with A near A' mark A, leaving [A', B].
            HashSet dupl = new HashSet();

            int i = 0; while (i < l.size())
            {
                Vector3Df current = ((PushPullState.VertexDesc)l.get(i)).position;
                // The modulo wraps the last entry to the first; in a one-element list the entry is
                // compared with itself, is marked, and the list ends up empty.
                Vector3Df next = ((PushPullState.VertexDesc)(l.get((i + 1) % l.size()))).position;
                if (current.distance(next) < 0.001f)
                    dupl.add(l.get(i));
                i++;
            }

            l.removeAll(dupl);
        }

        /// <summary>
        /// Assigns texture coordinates to the new vertices of f by mapping each onto the face
        /// nf.faceToDetatch across the edge from nf.v0 to nf.v1. Does nothing when the shape has no
        /// textures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void calcTexcoordsNew(IShape shape, FaceModifyDesc f, NewFaceDesc nf)
        {
            if (!shape.hasTextures())
                return;

            C3DBufferGeometry.Face deTurnFace = shape.getFace(nf.faceToDetatch);

            Vector3Df closestPnt = new Vector3Df();

            // The normalized edge direction crossed with the face's normal gives a direction in
            // the face's plane perpendicular to the edge.
            Vector3Df prodVecTurnFaceFaceNorm = (nf.v1.sub(nf.v0)).normalize().cross(deTurnFace.getNormal(), null).normalize();

            Iterator f_it = f.newVertexPositions.iterator();
            while (f_it.hasNext())
            {
                PushPullState.VertexDesc vd = (PushPullState.VertexDesc)f_it.next();

                // pathEnd is the distance from the vertex to the line through v0 and v1, with the
                // nearest point on that line written into closestPnt.
                float pathEnd = IntersectionUtilities.pointRayDistance(vd.position, nf.v0, nf.v1, closestPnt);

                // The vertex is laid flat onto the face: its sample point sits the same distance
                // from the edge along the in-plane perpendicular. Example: edge (0,0,0)-(1,0,0),
                // normal (0,0,1), vertex (0.5,0,2) samples at (0.5,-2,0).
                vd.txc = deTurnFace.extrapolateTexcoord(closestPnt.add(prodVecTurnFaceFaceNorm.mul(pathEnd, null)), null, -1);
            }
        }
    }
}
