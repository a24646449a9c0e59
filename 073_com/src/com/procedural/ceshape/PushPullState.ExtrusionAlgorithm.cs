/*
 * Pushes or pulls the faces listed in newFacePlanes to their target planes and rebuilds the
 * shape's mesh around them. For each edge of a moved face, the code either lets the adjacent face
 * tilt to meet the new plane or queues a zero-area face along the edge as a NewFaceDesc. Those
 * faces are then wired into the connectivity and appended to the shape. The shape is refreshed,
 * then fans, face modifications, texture coordinates, duplicated faces and hole relations are
 * computed in that order. Last come rebuildMesh and cleanupMesh, and the result is stored in
 * generatedData. The shape, conn, newFacePlanes, newZeroFaces and remappedFaces are all changed in
 * place, so callers see every intermediate update.
 */
using System;
using System.Runtime.CompilerServices;
using java.util;
using org.renleza.util;
using org.renleza.math;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using com.procedural.cemodel;
using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;

namespace com.procedural.ceshape
{
	internal partial class PushPullState : IPushPullState
	{
		/// <summary>
		/// Returns the event type found by findEvents, or NO_EVENT when events are disabled or
		/// onlyCalcPlanes is set. With onlyCalcPlanes the method stops after the planning pass,
		/// leaving newZeroFaces filled and newFacePlanes adjusted but the shape's buffers
		/// untouched. treshholdDegree controls when a neighbour is treated as nearly perpendicular
		/// to the moved face. refDirection, when given, can override the direction of new faces.
		/// snapIdx is a vertex index, or -1 for none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private EventType extrAlgo0_Main(IShape shape, float treshholdDegree, Vector3Df refDirection, SortedIntMap planesDirect, SortedIntMap newFacePlanes, C3DBufferGeometry.Components c, C3DBufferGeometry.Edge forceNewFaceEdges, bool disableEvents, bool shouldForceFaces, Connectivity initialConnectivity, Connectivity conn, ObjectType objectType, C3DGeometryData generatedData, bool onlyCleanupMerge, RemappedFaces remappedFaces, IntList selectedFaces, int snapIdx, SortedIntMap newFacePlanesRotationDesc, bool onlyCalcPlanes, ArrayList newZeroFaces, bool reverseInitialFace)
		{
			// The boolean options are turned into 0/1 integers and tested against zero below.
			int forceFaces = shouldForceFaces ? 1 : 0;
			int onlyCalcPlanes_Renamed = onlyCalcPlanes ? 1 : 0;
			int disableEvents_Renamed = disableEvents ? 1 : 0;
			int num = reverseInitialFace ? 1 : 0;
			int num2 = onlyCleanupMerge ? 1 : 0;
			if (DBGALGOVERBOSE)
			{
				Debug.info(" ## extrAlgo0_Main");
			}
			if (DBGVERBOSE)
			{
				Debug.info("new face planes");
				Debug.info(Arrays.toString(newFacePlanes.keySet()));
			}
			// The planning pass reads initialConnectivity when one is supplied. conn is
			// overwritten from it later, before any edges are rewired.
			Connectivity connectivity = ((initialConnectivity == null) ? conn : initialConnectivity);
			// Both values are fixed at 1 here, so addDuplicatedFaces always runs and cleanupMesh
			// always receives true for that argument.
			int num3 = 1;
			int num4 = 1;
			// cos(90° - t) equals sin(t), so a normal pair with |dot| below this is within t
			// degrees of perpendicular. For t = 10 the limit is about 0.174.
			float num5 = (float)Math.Cos(MathUtilities.deg2rad(90f - treshholdDegree));
			// When no direct planes are given, the faces' current normals stand in for their
			// target plane normals in the angle tests.
			int num6 = ((planesDirect == null || planesDirect.size() == 0) ? 1 : 0);
			// A refDirection within 80° of the averaged normal (|dot| above about 0.174) replaces
			// that normal as the new face's direction.
			float num7 = 80f;
			float num8 = (float)Math.Cos(MathUtilities.deg2rad(num7));
			// Collects moved faces that found no usable neighbour on any edge and are not
			// coinciding hole parents; these are handed to addDuplicatedFaces.
			SortedIntSet sortedIntSet = new SortedIntSet();
			// Holds the index of every moved face and every face reached through an outgoing edge
			// at one of its vertices, that is, each face whose plane may change.
			HashSet hashSet = new HashSet();
			// Maps face index to FacePlanes. Entries for new zero faces are added under their
			// future indices, so conn.sortAdjFaces and findEvents can see their planes before the
			// faces exist.
			SortedIntMap sortedIntMap = new SortedIntMap();
			IC3DGeometryContainerUtils.HoleHelper helper = (shape.hasHoles() ? new IC3DGeometryContainerUtils.HoleHelper(shape.getFaces()[2]) : null);
			// The processing order matters: the hole checks further down test whether a parent
			// face is already in sortedIntSet, which depends on the parent having been processed
			// earlier.
			java.lang.Integer[] array = ArrayUtilities.toObjectArray(newFacePlanes.keySet());
			Arrays.sort(array, new OuterFirstDescendingComparator(this, helper));

			int[] array2 = ArrayUtilities.toIntArray(array);
			IntList intList = new IntList();
			// Keys at or beyond the current face count are only collected here and removed
			// afterwards. In the second loop they are still in array2 but are skipped by the
			// length check.
			for (int i = 0; i < array2.Length; i++)
			{
				int num9 = array2[i];
				connectivity.determineConnectivity(num9);
				if (num9 >= shape.getFaceCount())
				{
					intList.add(num9);
					continue;
				}
				Face face = c.getFaces()[num9];
				Planef planef = (Planef)newFacePlanes.get(num9);
				Vector3Df normal = face.getNormal();
				// For face extrusions, a target plane facing against the face's current normal is
				// flipped (normal and d negated) so both sides agree on orientation.
				if (normal.dot(planef.normal) < 0f && objectType == ObjectType.FACE)
				{
					Planef value = new Planef(planef.normal.negate(null), -planef.d);
					newFacePlanes.put(num9, value);
				}
				hashSet.add(java.lang.Integer.valueOf(face.getIndex()));
				int edgeCount = face.getEdgeCount();
				for (int j = 0; j < edgeCount; j++)
				{
					IntList vertex2OutgoingEdges = connectivity.getVertex2OutgoingEdges(num9, j);
					for (int k = 0; k < vertex2OutgoingEdges.size(); k++)
					{
						hashSet.add(java.lang.Integer.valueOf(shape.getEdge(vertex2OutgoingEdges.get(k)).getFace().getIndex()));
					}
				}
			}
			// The out-of-range keys are removed only after every key has had its connectivity
			// determined.
			int[] array3 = (int[])intList._getArray();
			for (int num10 = intList.size() - 1; num10 >= 0; num10--)
			{
				newFacePlanes.remove(array3[num10]);
			}
			// Each affected face gets a fresh FacePlanes whose p1 is the plane reported by
			// getPlaneDescFromFace; moved faces overwrite it in the next loop.
			Iterator enumerator = hashSet.iterator();
			while (enumerator.hasNext())
			{
				int index = ((java.lang.Integer)enumerator.next()).intValue();
				Face face2 = shape.getFace(index);
				Planef planeDescFromFace = getPlaneDescFromFace(face2, newFacePlanes, useOld: false);
				FacePlanes value2 = new FacePlanes(face2.getEdgeCount());
				sortedIntMap.put(face2.getIndex(), value2);
				value2.p1 = planeDescFromFace;
			}
			int num11 = 0;
			SortedIntMap sortedIntMap2 = new SortedIntMap();
			HashMap hashMap = new HashMap();
			// The main planning loop. For every edge of every moved face it picks a neighbour,
			// decides whether a zero face is needed, and computes that face's plane.
			for (int l = 0; l < array2.Length; l++)
			{
				int num12 = array2[l];
				// This skips the out-of-range keys kept in array2 as well as faces not in the
				// affected set.
				if (c.getFaces().Length <= num12)
				{
					continue;
				}
				Face face3 = c.getFaces()[num12];
				if (!hashSet.contains(java.lang.Integer.valueOf(num12)))
				{
					continue;
				}
				int edgeCount2 = face3.getEdgeCount();
				Planef planeDescFromFace2 = getPlaneDescFromFace(face3, newFacePlanes, useOld: true);
				Planef planeDescFromFace3 = getPlaneDescFromFace(face3, newFacePlanes, useOld: false);
				int num13 = 1;
				Vector3Df normal2 = face3.getNormal();
				if (DBG && planeDescFromFace3.normal.length() == 0f)
				{
					Debug.warning("face " + num12 + ": p1.normal==0");
				}
				FacePlanes facePlanes = (FacePlanes)sortedIntMap.get(num12);
				facePlanes.p1 = planeDescFromFace3;
				facePlanes.p1Old = planeDescFromFace2;
				// Faces coinciding with this face are never chosen as the neighbour across an
				// edge.
				IntList intList2 = conn.getCoincidingFaces(num12);
				for (int m = 0; m < edgeCount2; m++)
				{
					int num14 = -1;
					C3DBufferGeometry.Edge edge = face3.getEdge(m);
					List edges2Faces = connectivity.getEdges2Faces(num12, m);
					float num15 = float.MaxValue;
					// The neighbour chosen is the face across the edge whose normal is most
					// perpendicular to this face's normal, ignoring zero-length normals. For
					// candidates with |dot| 0.0 and 0.7, the first wins. num14 stays -1 if there
					// is no candidate.
					for (int n = 0; n < edges2Faces.size(); n++)
					{
						Face face4 = shape.getFace(((Edge2Face)edges2Faces.get(n)).fIdx);
						if (intList2 != null && intList2.contains(face4.getIndex()))
						{
							continue;
						}
						Vector3Df normal3 = face4.getNormal();
						float num16 = Math.Abs(normal3.dot(normal2));
						if (normal3.length() > 0f && num16 < num15)
						{
							num15 = num16;
							num14 = ((Edge2Face)edges2Faces.get(n)).fIdx;
						}
					}
					// Setting flag means no zero face is needed for this edge: the neighbour only
					// has to be re-intersected with the new plane.
					bool flag = false;
					Vector3Df vector3Df = ((num6 == 0) ? planeDescFromFace3.normal : normal2);
					// The normal counts as steep when refDirection is given and the normal lies
					// within the threshold of perpendicular to it.
					int num17 = ((refDirection != null && vector3Df.dotAbs(refDirection) < num5) ? 1 : 0);
					if (num14 != -1)
					{
						num13 = 0;
					}
					// With forced faces the neighbour test is skipped, so every edge goes on to
					// the zero-face logic.
					if (num14 != -1 && forceFaces == 0)
					{
						Planef planeDescFromFace4 = getPlaneDescFromFace(shape.getFace(num14), newFacePlanes, useOld: false);
						Vector3Df vector3Df2 = ((num6 == 0) ? planeDescFromFace4.normal : shape.getFace(num14).getNormal());
						int num18 = num17;
						if (refDirection != null && num18 == 0)
						{
							num18 = ((vector3Df2.dotAbs(refDirection) < num5) ? 1 : 0);
						}
						float num19 = vector3Df.dotAbs(vector3Df2);
						// The neighbour absorbs the move if the two normals are within the
						// threshold of perpendicular, or if either is steep against refDirection
						// while they are not nearly parallel (|dot| below 0.9999).
						if (num19 < num5 || (num18 != 0 && num19 < 0.9999f))
						{
							flag = true;
						}
					}
					if (!flag)
					{
						Planef planef2 = null;
						// The normalized sum of the old and new normals bisects the rotation of
						// the face and is the default normal for the new face.
						Vector3Df vector3Df3 = normal2.add(planeDescFromFace3.normal).normalize();
						if (refDirection != null && refDirection.dotAbs(vector3Df3) > num8)
						{
							vector3Df3 = refDirection;
							planef2 = getSafePlaneDescFromEdge(edge, refDirection);
						}
						else if (refDirection == null && !flag && num14 != -1)
						{
							// Without refDirection, each side gets a plane through the edge along
							// its own bisector, and each plane is cut with that side's target
							// plane. The new face's plane holds the first cut line and passes
							// through the second cut's point, with normal (p1 - p2) × direction.
							Planef planeDescFromFace5 = getPlaneDescFromFace(shape.getFace(num14), newFacePlanes, useOld: false);
							Planef safePlaneDescFromEdge = getSafePlaneDescFromEdge(edge, vector3Df3);
							Vector3Df normal4 = planeDescFromFace5.normal.add(shape.getFace(num14).getNormal()).normalize();
							Planef safePlaneDescFromEdge2 = getSafePlaneDescFromEdge(edge, normal4);
							IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D = IntersectionUtilities.planePlaneIntersect3D(planeDescFromFace3.normal, planeDescFromFace3.d, safePlaneDescFromEdge.normal, safePlaneDescFromEdge.d, null);
							IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D2 = IntersectionUtilities.planePlaneIntersect3D(planeDescFromFace5.normal, planeDescFromFace5.d, safePlaneDescFromEdge2.normal, safePlaneDescFromEdge2.d, null);
							if (planePlaneIntersect3D.type == IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING && planePlaneIntersect3D2.type == IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING)
							{
								Vector3Df normal5 =  (planePlaneIntersect3D.intersectionPoint.sub(planePlaneIntersect3D2.intersectionPoint)).cross(planePlaneIntersect3D.direction, null);
								planef2 = new Planef(normal5, planePlaneIntersect3D.intersectionPoint);
							}
						}
						facePlanes.nAvg = vector3Df3;
						bool flag2 = false;
						// A neighbour with no constructible plane means no zero face for this
						// edge. A boundary edge instead gets a plane through the edge along the
						// bisector.
						if (planef2 == null)
						{
							if (num14 != -1)
							{
								flag2 = true;
							}
							else
							{
								planef2 = getSafePlaneDescFromEdge(edge, vector3Df3);
							}
						}
						Vector3Df position = edge.getVertex(0).getPosition(null);
						Vector3Df position2 = edge.getVertex(1).getPosition(null);
						Vector3Df vector3Df4 = position.add(position2).mul(0.5f);
						// The plane perpendicular to the edge at its midpoint, the new face plane
						// and the moved face's target plane meet in one point. From the midpoint
						// the code runs a direction along the neighbour's plane, negated when the
						// adjacency is flipped, and from that point a direction along the target
						// plane. If segmentSegment3D reports these as not parallel and below its
						// threshold, the edge is skipped.
						if (num14 != -1 && !flag2)
						{
							Vector3Df normalize = edge.getDirection(null).normalize();
							Planef planef3 = new Planef(normalize, vector3Df4);
							Planef planeDescFromFace6 = getPlaneDescFromFace(shape.getFace(num14), newFacePlanes, useOld: false);
							IntersectionUtilities.RayPlane3DResult rayPlane3D = IntersectionUtilities.threePlaneIntersect3D(planef3.normal, planef3.d, planef2.normal, planef2.d, planeDescFromFace3.normal, planeDescFromFace3.d, null);
							if (rayPlane3D.type == IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING)
							{
								Vector3Df vector3Df5 = planeDescFromFace6.normal.cross(normalize, null);
								int num20 = (connectivity.getFirstAdjFaceFlipped(num12, m) ? 1 : 0);
								if (num20 != 0)
								{
									vector3Df5.negate(vector3Df5);
								}
								Vector3Df vector3Df6 = planeDescFromFace3.normal.cross(normalize, null);
								IntersectionUtilities.SegmentSegment3DResult segmentSegment3D = IntersectionUtilities.segmentSegment3D(vector3Df4, vector3Df4.add(vector3Df5), rayPlane3D.point, rayPlane3D.point.add(vector3Df6), true, false, null);
								if (segmentSegment3D.isBelowTreshhold() && segmentSegment3D.type == IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL)
								{
									flag2 = true;
								}
							}
						}
						if (flag2)
						{
							continue;
						}
						// num23 suppresses creating a zero face for this edge. It is set when the
						// neighbour is also moved and its target plane coincides with this one. It
						// is also set when both target planes cut the new face plane in colinear
						// or equal lines, since the two faces then meet without a gap.
						int num21 = num14;
						int num22 = (newFacePlanes.containsKey(num21) ? 1 : 0);
						int num23 = 0;
						if (num22 != 0)
						{
							Planef planef4 = (Planef)newFacePlanes.get(num21);
							IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D3 = IntersectionUtilities.planePlaneIntersect3D(planeDescFromFace3.normal, planeDescFromFace3.d, planef4.normal, planef4.d, null);
							if (planePlaneIntersect3D3.type == IntersectionUtilities.PlanePlane3DResult.Type.COINCIDE)
							{
								num23 = 1;
							}
							else
							{
								IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D4 = IntersectionUtilities.planePlaneIntersect3D(planeDescFromFace3.normal, planeDescFromFace3.d, planef2.normal, planef2.d, null);
								IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D5 = IntersectionUtilities.planePlaneIntersect3D(planef4.normal, planef4.d, planef2.normal, planef2.d, null);
								if (planePlaneIntersect3D4.type == IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING && planePlaneIntersect3D5.type == IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING)
								{
									IntersectionUtilities.SegmentSegment3DResult segmentSegment3D2 = IntersectionUtilities.segmentSegment3D(planePlaneIntersect3D4.intersectionPoint, planePlaneIntersect3D4.intersectionPoint.add(planePlaneIntersect3D4.direction), planePlaneIntersect3D5.intersectionPoint, planePlaneIntersect3D5.intersectionPoint.add(planePlaneIntersect3D5.direction), null);
									if (segmentSegment3D2.type == IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR || segmentSegment3D2.type == IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL)
									{
										num23 = 1;
									}
								}
							}
						}
						// An inner face whose outer parent is also moved, or a face whose
						// coinciding hole parent is moved, gets no zero face and is kept out of
						// sortedIntSet. This holds only while that parent is not itself in
						// sortedIntSet.
						if (helper != null)
						{
							if (helper.isInner(num12))
							{
								int parentOuter = helper.getParentOuter(num12);
								if (newFacePlanes.containsKey(parentOuter) && !sortedIntSet.contains(parentOuter))
								{
									num23 = 1;
									num13 = 0;
								}
							}
							else
							{
								int num24 = conn.getCoincidingHoleParent(num12, helper);
								if (num24 != -1 && newFacePlanes.containsKey(num24) && !sortedIntSet.contains(num24))
								{
									num23 = 1;
									num13 = 0;
								}
							}
						}
						// num11 is set as soon as any edge reaches this point, even when no zero
						// face is created, and it forces the refresh after the faces are appended.
						num11 = 1;
						int num25 = -1;
						int num26 = 0;
						// The neighbour may already have queued a zero face for the same edge. In
						// that case its index is reused and this side's edge index is recorded in
						// edgeIdx2; with several matches the last one wins.
						Iterator enumerator2 = newZeroFaces.iterator();
						while (enumerator2.hasNext())
						{
							NewFaceDesc newFaceDesc = (NewFaceDesc)enumerator2.next();
							if (edge.compareIndices(newFaceDesc.e))
							{
								num26 = 1;
								num25 = newFaceDesc.faceNewIdx;
								newFaceDesc.edgeIdx2 = m;
							}
						}
						if (num26 == 0 && num23 == 0)
						{
							NewFaceDesc newFaceDesc2 = new NewFaceDesc();
							newFaceDesc2.faceToKeep = num21;
							newFaceDesc2.faceToDetatch = num12;
							newFaceDesc2.v0Idx = edge.getVertexIndex(0);
							newFaceDesc2.v1Idx = edge.getVertexIndex(1);
							if (shape.hasTextures())
							{
								newFaceDesc2.txc0 = edge.getTexcoordIndex(0);
								newFaceDesc2.txc1 = edge.getTexcoordIndex(1);
							}
							// New faces are numbered after the existing ones in queue order: with
							// 12 faces and 2 already queued, this one becomes face 14.
							newFaceDesc2.faceNewIdx = shape.getFaceCount() + newZeroFaces.size();
							newFaceDesc2.e = edge;
							num25 = newFaceDesc2.faceNewIdx;
							newFaceDesc2.edgeIdx = m;
							newZeroFaces.add(newFaceDesc2);
							newFaceDesc2.v0 = shape.getVertexPosition(newFaceDesc2.v0Idx, null);
							newFaceDesc2.v1 = shape.getVertexPosition(newFaceDesc2.v1Idx, null);
							// Counts how many zero faces touch each vertex; the count is used to
							// drop unsupported cases once planning ends.
							java.lang.Integer num27 = (java.lang.Integer)sortedIntMap2.get(edge.getVertexIndex(0));
							sortedIntMap2.put(edge.getVertexIndex(0), java.lang.Integer.valueOf((num27 == null) ? 1 : (num27.intValue() + 1)));
							java.lang.Integer obj = (java.lang.Integer)sortedIntMap2.get(edge.getVertexIndex(1));
							sortedIntMap2.put(edge.getVertexIndex(1), java.lang.Integer.valueOf((obj == null) ? 1 : (obj.intValue() + 1)));
							hashMap.put(java.lang.Integer.valueOf(newFaceDesc2.faceNewIdx), newFaceDesc2);
						}
						// The zero face's plane is registered under its future index with room for
						// 4 edges. Faces that reuse a neighbour's descriptor replace that entry
						// with the plane computed on this side.
						if (num25 != -1)
						{
							FacePlanes value3 = new FacePlanes(4);
							sortedIntMap.put(num25, value3);
							value3.p1 = planef2;
						}
					}
				}
				// Only faces whose every edge lacked a neighbour reach this with num13 still set.
				if (num13 != 0 && (helper == null || conn.getCoincidingHoleParent(num12, helper) == -1))
				{
					sortedIntSet.add(num12);
				}
			}
			// The planning result is returned here before any connectivity rewiring or mesh
			// change.
			if (onlyCalcPlanes_Renamed != 0)
			{
				return EventType.NO_EVENT;
			}
			// From here on conn starts as a copy of the initial connectivity, so the rewiring
			// below works on the pre-planning adjacency.
			if (initialConnectivity != null)
			{
				conn.copyFrom(initialConnectivity);
			}
			IntList intList3 = null;
			// Collects the faces around the snapped vertex, dropping inner faces and outer faces
			// that are hole parents of a moved face. The remaining faces are checked again for
			// hole relations after the rebuild.
			if (snapIdx != -1 && helper != null && snapIdx < shape.getVertexCount())
			{
				intList3 = conn.getVertex2Faces(snapIdx);
				IntList intList4 = new IntList();
				Iterator enumerator3 = intList3.iterator();
				while (enumerator3.hasNext())
				{
					int num28 = ((java.lang.Integer)enumerator3.next()).intValue();
					if (helper.isInner(num28))
					{
						intList4.add(num28);
						continue;
					}
					for (int num29 = 0; num29 < newFacePlanes.keySet().Length; num29++)
					{
						int num30 = newFacePlanes.keySet()[num29];
						if (conn.getCoincidingHoleParent(num30, helper) == num28 || helper.getParentOuter(num30) == num28)
						{
							intList4.add(num28);
							break;
						}
					}
				}
				intList3.removeValues(intList4);
			}
			// A zero face touching a vertex that more than 3 zero faces share is dropped when both
			// its faces are moved. For example, a vertex count of 4 drops it. Every other zero
			// face takes over the adjacency of its edge on the detached side, and on the kept side
			// when that side's edge index is known.
			HashSet hashSet2 = new HashSet();
			Iterator enumerator4 = newZeroFaces.iterator();
			while (enumerator4.hasNext())
			{
				NewFaceDesc newFaceDesc3 = (NewFaceDesc)enumerator4.next();
				if (((java.lang.Integer)sortedIntMap2.get(newFaceDesc3.v0Idx)).intValue() > 3 || ((java.lang.Integer)sortedIntMap2.get(newFaceDesc3.v1Idx)).intValue() > 3)
				{
					if (newFacePlanes.containsKey(newFaceDesc3.faceToDetatch) && newFacePlanes.containsKey(newFaceDesc3.faceToKeep))
					{
						hashSet2.add(newFaceDesc3);
						if (DBGALGOVERBOSE)
						{
							Debug.info("unsupported: >3 new faces incident to vertex");
						}
						continue;
					}
				}
				List edges2Faces = conn.getEdges2Faces(newFaceDesc3.faceToDetatch, newFaceDesc3.edgeIdx);
				edges2Faces.clear();
				edges2Faces.add(new Edge2Face(newFaceDesc3.faceNewIdx, false, false));
				if (newFaceDesc3.faceToKeep != -1 && newFaceDesc3.edgeIdx2 != -1)
				{
					edges2Faces = conn.getEdges2Faces(newFaceDesc3.faceToKeep, newFaceDesc3.edgeIdx2);
					edges2Faces.clear();
					edges2Faces.add(new Edge2Face(newFaceDesc3.faceNewIdx, false, false));
				}
			}
			// Dropped descriptors are removed only after the loop, so the iteration is not
			// disturbed.
			newZeroFaces.removeAll(hashSet2);
			conn.sortAdjFaces(sortedIntMap);
			HashMap hashMap2 = new HashMap();
			// num31 is the face count before appending, so later-appended zero faces are never
			// taken as the adjacent faces at the ends of the edge.
			int num31 = shape.getFaceCount();
			Iterator enumerator5 = newZeroFaces.iterator();
			while (enumerator5.hasNext())
			{
				NewFaceDesc newFaceDesc4 = (NewFaceDesc)enumerator5.next();
				int num32 = -1;
				int num33 = -1;
				int num34 = -1;
				int num35 = -1;
				int num36 = -1;
				int num37 = -1;
				int edgeCount3 = shape.getFace(newFaceDesc4.faceToDetatch).getEdgeCount();
				// The edges before and after the zero face's edge on the detached face lead to the
				// faces at its two ends, left for v0 and right for v1.
				if (newFaceDesc4.edgeIdx >= 0)
				{
					int index2 = MathUtilities.moduloSymmetric(newFaceDesc4.edgeIdx - 1, edgeCount3);
					int index3 = MathUtilities.moduloSymmetric(newFaceDesc4.edgeIdx + 1, edgeCount3);
					for (int num38 = 0; num38 < 2; num38++)
					{
						int num39 = ((num38 == 0) ? index2 : index3);
						if (((ArrayList)conn.edges2faces.get(newFaceDesc4.faceToDetatch)).size() <= num39)
						{
							continue;
						}
						int firstAdjFace = conn.getFirstAdjFace(newFaceDesc4.faceToDetatch, num39);
						int num40 = (conn.getFirstAdjFaceFlipped(newFaceDesc4.faceToDetatch, num39) ? 1 : 0);
						// No adjacent face, or an adjacent face that is itself a zero face, leaves
						// that end at -1.
						if (firstAdjFace == -1 || firstAdjFace >= num31)
						{
							continue;
						}
						int num41 = ((num38 == 0) ? newFaceDesc4.e.getVertexIndex(0) : newFaceDesc4.e.getVertexIndex(1));
						// A moved adjacent face that has its own zero face at the same vertex is
						// skipped, and that end stays at -1.
						if (newFacePlanes.containsKey(firstAdjFace))
						{
							bool flag3 = false;
							Iterator enumerator6 = newZeroFaces.iterator();
							while (enumerator6.hasNext())
							{
								NewFaceDesc newFaceDesc5 = (NewFaceDesc)enumerator6.next();
								if (newFaceDesc5.faceToDetatch == firstAdjFace && (newFaceDesc5.v0Idx == num41 || newFaceDesc5.v1Idx == num41))
								{
									flag3 = true;
									break;
								}
							}
							if (flag3)
							{
								continue;
							}
						}
						int num42 = IC3DGeometryContainerUtils.findVertexIndex(firstAdjFace, num41, shape);
						int num43 = shape.getFaces()[0][firstAdjFace];
						// The insertion slot is either the vertex position itself or the next one,
						// wrapping with shape.getFaces()[0][firstAdjFace] as modulus. The flipped
						// flag swaps which side gets which. For a 4-vertex face with the vertex at
						// position 3, the right side of an unflipped face gets (3 + 1) % 4 = 0.
						if (num38 == 0)
						{
							int num44;
							if (num40 == 0)
							{
								num44 = num42;
							}
							else
							{
								num44 = (num42 + 1) % num43;
							}
							num33 = num44;
							num36 = num42;
							num32 = firstAdjFace;
						}
						else
						{
							int num48;
							if (num40 != 0)
							{
								num48 = num42;
							}
							else
							{
								num48 = (num42 + 1) % num43;
							}
							num35 = num48;
							num37 = num42;
							num34 = firstAdjFace;
						}
					}
				}
				if (DBGALGOVERBOSE)
				{
					Debug.info("nf.faceToDetatch " + newFaceDesc4.faceToDetatch + ", nf.faceToKeep " + newFaceDesc4.faceToKeep + ", nf.faceNewIdx " + newFaceDesc4.faceNewIdx + " , nf.v0Idx " + newFaceDesc4.v0Idx + ", nf.v1Idx " + newFaceDesc4.v1Idx + ", adjFaceLeft " + num32 + ", adjFaceLeftPos " + num33 + ", adjFaceRight " + num34 + ", adjFaceRightPos " + num35 + " \n");
				}
				// hashMap2 is shared across all calls to appendZeroFace in this loop.
				IC3DGeometryContainerUtils.appendZeroFace(newFaceDesc4.faceToDetatch, newFaceDesc4.v0Idx, newFaceDesc4.v1Idx, newFaceDesc4.txc0, newFaceDesc4.txc1, num32, num33, num36, num34, num35, num37, hashMap2, shape);
			}
			// Appending faces changes the buffers, so components and connectivity are rebuilt and
			// the moved faces' connectivity is determined again. The reassigned c is what the fan
			// search below uses.
			if (num11 != 0)
			{
				shape.refresh();
				c = shape.getComponents();
				conn.reInit(c);
				for (int num52 = 0; num52 < newFacePlanes.keySet().Length; num52++)
				{
					conn.determineConnectivity(newFacePlanes.keySet()[num52]);
				}
				conn.sortAdjFaces(sortedIntMap);
			}
			// Events are looked up on the rewired mesh before any vertex moves.
			EventType result = EventType.NO_EVENT;
			if (disableEvents_Renamed == 0)
			{
				result = findEvents(shape, sortedIntMap, newFacePlanes, conn, newFacePlanesRotationDesc);
			}
			// Fans feed extrAlgo2_UpdateMeshDetermine, which fills arrayList with one
			// FaceModifyDesc per face to change; extrAlgo3_UpdateMeshApply then applies those
			// changes.
			SortedIntMap sortedIntMap3 = new SortedIntMap();
			extrAlgo0b_findFans(shape, c, newFacePlanes.keySet(), conn, sortedIntMap3);
			SortedIntMap sortedIntMap4 = new SortedIntMap();
			ArrayList arrayList = new ArrayList();
			extrAlgo2_UpdateMeshDetermine(shape, sortedIntMap, newFacePlanes, newFacePlanesRotationDesc, arrayList, sortedIntMap3, sortedIntMap4, enableIntermediateFaces: true);
			extrAlgo3_UpdateMeshApply(shape, newFacePlanes, arrayList, sortedIntMap4);
			// intList5 collects the zero faces and affected faces that survive the checks below
			// and is passed to cleanupMesh.
			IntList intList5 = new IntList();
			HashSet hashSet3 = new HashSet();
			Iterator enumerator7 = arrayList.iterator();
			while (enumerator7.hasNext())
			{
				FaceModifyDesc faceModifyDesc = (FaceModifyDesc)enumerator7.next();
				// After duplicates are removed, a face with fewer than 3 vertices is dropped, as
				// is a triangle whose two edges at vertex 1 are nearly colinear (|dot| above
				// 0.9999).
				removeDuplicates(faceModifyDesc.newVertexPositions);
				if (faceModifyDesc.newVertexPositions.size() < 3)
				{
					hashSet3.add(faceModifyDesc);
					continue;
				}
				if (faceModifyDesc.newVertexPositions.size() == 3)
				{
					Vector3Df vector3Df7 = (((VertexDesc)faceModifyDesc.newVertexPositions.get(1)).position.sub(((VertexDesc)faceModifyDesc.newVertexPositions.get(0)).position)).normalize();
					Vector3Df vector3Df8 = (((VertexDesc)faceModifyDesc.newVertexPositions.get(1)).position.sub(((VertexDesc)faceModifyDesc.newVertexPositions.get(2)).position)).normalize();
					if (vector3Df7.dotAbs(vector3Df8) > 0.9999f)
					{
						hashSet3.add(faceModifyDesc);
						continue;
					}
				}
				// A zero face takes the material of the face it was detached from.
				if (hashMap.containsKey(java.lang.Integer.valueOf(faceModifyDesc.faceIdx)))
				{
					faceModifyDesc.materialIdx = C3DMaterialUtilities.getMaterialIndex(shape.getFaces()[1], ((NewFaceDesc)hashMap.get(java.lang.Integer.valueOf(faceModifyDesc.faceIdx))).faceToDetatch);
					intList5.add(faceModifyDesc.faceIdx);
				}
				else if (hashSet.contains(java.lang.Integer.valueOf(faceModifyDesc.faceIdx)))
				{
					intList5.add(faceModifyDesc.faceIdx);
				}
			}
			// When an outer face is dropped, the modifications of all its holes are dropped too.
			if (helper != null)
			{
				HashSet hashSet4 = new HashSet();
				Iterator enumerator8 = hashSet3.iterator();
				while (enumerator8.hasNext())
				{
					FaceModifyDesc faceModifyDesc2 = (FaceModifyDesc)enumerator8.next();
					if (helper.isOuter(faceModifyDesc2.faceIdx))
					{
						IntList holes = helper.getHoles(faceModifyDesc2.faceIdx);
						for (int num53 = 0; num53 < holes.size(); num53++)
						{
							Iterator enumerator9 = arrayList.iterator();
							while (enumerator9.hasNext())
							{
								FaceModifyDesc faceModifyDesc3 = (FaceModifyDesc)enumerator9.next();
								if (faceModifyDesc3.faceIdx == holes.get(num53))
								{
									hashSet4.add(faceModifyDesc3);
								}
							}
						}
					}
				}
				hashSet3.addAll(hashSet4);
			}
			arrayList.removeAll(hashSet3);
			// Texture coordinates are set in one of three ways. Faces without FacePlanes copy
			// their old coordinates by vertex position. Zero faces use calcTexcoordsNew. All other
			// vertices are projected along nAvg onto the old plane and extrapolated from the
			// original face.
			if (shape.hasTextures())
			{
				Iterator enumerator10 = arrayList.iterator();
				while (enumerator10.hasNext())
				{
					FaceModifyDesc faceModifyDesc4 = (FaceModifyDesc)enumerator10.next();
					Face face5 = shape.getFace(faceModifyDesc4.faceIdx);
					FacePlanes facePlanes2 = (FacePlanes)sortedIntMap.get(faceModifyDesc4.faceIdx);

					if (facePlanes2 == null)
					{
						for (int num54 = 0; num54 < faceModifyDesc4.newVertexPositions.size(); num54++)
						{
							VertexDesc vertexDesc = (VertexDesc)faceModifyDesc4.newVertexPositions.get(num54);
							vertexDesc.txc = face5.getTexcoord(num54, null);
						}
						continue;
					}
					// A face missing its old plane or averaged normal is left with whatever
					// coordinates its vertex descriptors already hold.
					Planef p1Old = facePlanes2.getP1Old();
					Vector3Df vector3Df9 = facePlanes2.getnAvg();
					if (p1Old == null || vector3Df9 == null)
					{
						continue;
					}
					if (hashMap.containsKey(java.lang.Integer.valueOf(faceModifyDesc4.faceIdx)))
					{
						NewFaceDesc newFaceDesc6 = (NewFaceDesc)hashMap.get(java.lang.Integer.valueOf(faceModifyDesc4.faceIdx));
						calcTexcoordsNew(shape, faceModifyDesc4, newFaceDesc6);
						continue;
					}
					Iterator enumerator11 = faceModifyDesc4.newVertexPositions.iterator();
					while (enumerator11.hasNext())
					{
						VertexDesc vertexDesc2 = (VertexDesc)enumerator11.next();
						// If the ray is parallel to the old plane, the vertex's own position is
						// used for extrapolation.
						IntersectionUtilities.RayPlane3DResult rayPlane3D2 = IntersectionUtilities.rayPlane(vertexDesc2.position, vector3Df9, p1Old.normal, -p1Old.d, null);
						Vector3Df point;
						if (rayPlane3D2.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
						{
							point = rayPlane3D2.point;
						}
						else
						{
							point = vertexDesc2.position;
						}
						vertexDesc2.txc = face5.extrapolateTexcoord(point, null, -1);
					}
				}
			}
			// Faces in sortedIntSet are duplicated; the returned map is passed to the hole
			// remapping after the rebuild.
			SortedIntMap sortedIntMap5 = null;
			if (num3 != 0)
			{
				sortedIntMap5 = addDuplicatedFaces(shape, newFacePlanes, sortedIntSet, arrayList, num != 0);
			}
			// The modifications are sorted with FaceModifyDescComparator before rebuildMesh, which
			// fills remappedFaces.@in with old-to-new face indices, -1 for faces removed.
			Collections.sort(arrayList, new FaceModifyDescComparator(this));
			rebuildMesh(shape, arrayList, remappedFaces);
			if (helper != null)
			{
				// The hole helper is remapped to the rebuilt face indices before any relation is
				// tested.
				helper.remapFaces(remappedFaces.@in, sortedIntMap5, new IntList(newFacePlanes.keySet()));
				// A snap-vertex face gets a hole relation with a moved face when their recomputed
				// planes match within 0.01 and the moved face's outline lies inside the snap
				// face's outline.
				if (intList3 != null)
				{
					for (int num55 = 0; num55 < newFacePlanes.keySet().Length; num55++)
					{
						int num56 = newFacePlanes.keySet()[num55];
						num56 = remappedFaces.@in[num56];
						if (num56 == -1)
						{
							continue;
						}
						List facePositions = IC3DGeometryContainerUtils.getFacePositions(num56, shape);
						Vector3Df normal6 = GeometryUtilities.calculateNormal(facePositions);
						Planef planef5 = new Planef(normal6, (Vector3Df)facePositions.get(0));
						for (int num57 = 0; num57 < intList3.size(); num57++)
						{
							int num58 = intList3.get(num57);
							num58 = remappedFaces.@in[num58];
							if (num58 == -1)
							{
								continue;
							}
							List facePositions2 = IC3DGeometryContainerUtils.getFacePositions(num58, shape);
							Vector3Df normal7 = GeometryUtilities.calculateNormal(facePositions2);
							Planef planef6 = new Planef(normal7, (Vector3Df)facePositions2.get(0));
							if (Planef.planesMatch(0.01f, planef5, planef6) && IC3DGeometryContainerUtils.isPolylineInsideFace(facePositions, facePositions2, normal6, false))
							{
								helper.setHoleRelation(num58, num56, false);
							}
						}
					}
				}
				// The updated hole relations are written back into the same slot of
				// shape.getFaces() the helper was built from.
				shape.getFaces()[2] = helper.createArray();
			}
			// cleanupMesh runs with the merge flags and the surviving faces in intList5;
			// generatedData takes the shape's state after cleanup.
			cleanupMesh(shape, num4 != 0, num2 != 0, onlySimpleMerge: false, remappedFaces, intList5);
			generatedData.set(shape);
			shape.refresh();
			// In debug builds each face of the result is checked for planarity with tolerance
			// 0.001, and a warning is logged for any face that fails.
			if (DBG)
			{
				Face[] faces = shape.getComponents().getFaces();
				for (int num59 = 0; num59 < faces.Length; num59++)
				{
					Face face6 = faces[num59];
					if (!face6.isPlanar(0.001f))
					{
						Debug.warning("face " + face6.getIndex() + " not planar!");
					}
				}
			}
			return result;
		}
	}
}
