/*
 * Keeps the per-face plane maps of a push-pull operation in step with face changes, and finds the
 * next geometric event as faces move. The two mapping methods rekey a SortedIntMap in place
 * through a face remapping. findEvents walks each corner of every face listed in newFacePlanes and
 * tests several kinds of candidate points through isNearestEvent, keeping the nearest one. It then
 * moves the winning face and its colinear faces so they pass through that point.
 * extrAlgo0b_findFans builds, for each corner of each new face, a fan of the adjacent faces that
 * meet at that vertex, and stores the fans in faceFans.
 */
using System;
namespace com.procedural.ceshape
{
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IntList = com.esri.collections.IntList;
using SortedIntMap = org.renleza.collections.SortedIntMap;
using MathUtilities = org.renleza.math.MathUtilities;
using Vector3Df = org.renleza.math.Vector3Df;
using C3DBufferGeometry = org.renleza.lib3d2.buffers.C3DBufferGeometry;
using IntersectionUtilities = org.renleza.math.IntersectionUtilities;
using IShape = com.procedural.cemodel.IShape;


internal partial class PushPullState : IPushPullState
{
	/// <summary>
	/// Rekeys planes in place. Each key is replaced by faceMapping.@in[key], and an entry is
	/// dropped when its key is not below the array length or maps to -1. Example: with in = {2, -1,
	/// 0}, keys 0, 1 and 2 become 2, dropped, and 0. A null map is left as is.
	/// </summary>
	[LineNumberTable(new byte[] {159, 33, 130, 100, 130, 103, 114, 111, 118, 247, 61, 
										231, 70, 103, 114, 112, 18, 199})]
	internal virtual void  updatePlaneMapping(SortedIntMap planes, RemappedFaces faceMapping)
	{
		if (planes == null)
			return ;
		// Results are built in a separate map first, so a new key cannot overwrite an old key that
		// has not been read yet.
		SortedIntMap newPlanes = new SortedIntMap();
		for (int i = 0; i < planes.keySet().Length; i++)
		{
			int key = planes.keySet()[i];
			if (key < faceMapping.@in.Length && faceMapping.@in[key] != - 1)
			{
				newPlanes.put(faceMapping.@in[key], planes.get(key));
			}
		}
		// The caller's map object is kept and refilled, so anyone holding the same reference sees
		// the new keys.
		planes.clear();
		for (int i = 0; i < newPlanes.keySet().Length; i++)
		{
			int key = newPlanes.keySet()[i];
			planes.put(key, newPlanes.get(key));
		}
	}
	/// <summary>
	/// Does the same in-place rekeying as updatePlaneMapping, for the map of tilting descriptions.
	/// Passing both maps the same faceMapping keeps plane entries and tilt entries keyed to the
	/// same faces.
	/// </summary>
	[LineNumberTable(new byte[] {159, 28, 66, 100, 130, 103, 114, 111, 118, 247, 61, 
										231, 70, 103, 114, 112, 18, 199})]
	internal virtual void  updatePlaneTiltingMapping(SortedIntMap planes, RemappedFaces faceMapping)
	{
		if (planes == null)
			return ;
		SortedIntMap newPlanes = new SortedIntMap();
		for (int i = 0; i < planes.keySet().Length; i++)
		{
			int key = planes.keySet()[i];
			if (key < faceMapping.@in.Length && faceMapping.@in[key] != - 1)
			{
				newPlanes.put(faceMapping.@in[key], planes.get(key));
			}
		}
		planes.clear();
		for (int i = 0; i < newPlanes.keySet().Length; i++)
		{
			int key = newPlanes.keySet()[i];
			planes.put(key, newPlanes.get(key));
		}
	}
	/// <summary>
	/// Compares p1 and p2 only on the face indices that are keys of the newFacePlanes field; other
	/// keys in p1 or p2 are not looked at. A face missing from both maps counts as a match, and a
	/// face missing from just one counts as a mismatch. An empty newFacePlanes gives true.
	/// </summary>
	[LineNumberTable(new byte[] {159, 21, 66, 122, 116, 110, 110, 103, 131, 103, 131, 
										108, 227, 53, 234, 78})]
	internal virtual bool  planesMatch(SortedIntMap p1, SortedIntMap p2, float eps)
	{
		for (int i = 0; i < newFacePlanes.keySet().Length; i++)
		{
			int index = newFacePlanes.keySet()[i];
			Planef f1 = (Planef) p1.get(index);
			Planef f2 = (Planef) p2.get(index);
			if (f1 == null && f2 == null)
				continue;
			if ((f1 == null || f2 == null) || !Planef.planesMatch(eps, f1, f2))
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns the stored modified plane when one exists and useOld is false. Otherwise it builds a
	/// plane from the face normal through the face's first vertex. That vertex position is written
	/// into the shared static vector tmpVec_getPlaneDescFromFace before the Planef is built.
	/// </summary>
	[LineNumberTable(new byte[] {157, 75, 65, 67, 117, 147, 115, 110})]
	internal static Planef getPlaneDescFromFace(C3DBufferGeometry.Face f, SortedIntMap modifiedFaces, bool useOld)
	{
		if (modifiedFaces != null && modifiedFaces.containsKey(f.getIndex()) && !(useOld))
			return (Planef) modifiedFaces.get(f.getIndex());
		Planef pf;
		Vector3Df p = f.getVertex(0).getPosition(tmpVec_getPlaneDescFromFace);
		pf = new Planef(f.getNormal(), p);
		return pf;
	}
	
	/// <summary>
	/// Builds a plane through the edge's first vertex whose normal is perpendicular to both the
	/// edge direction and nAvg, so the plane contains the edge and the nAvg direction. Example: an
	/// edge along +X with nAvg +Z gives the normal X cross Z = -Y.
	/// </summary>
	[LineNumberTable(new byte[] {157, 73, 98, 111, 111, 122, 99, 106})]
	internal static Planef getSafePlaneDescFromEdge(C3DBufferGeometry.Edge e, Vector3Df nAvg)
	{
		Vector3Df p1 = e.getVertex(0).getPosition(null);
		Vector3Df p2 = e.getVertex(1).getPosition(null);
		Vector3Df l = p2.sub(p1).normalize().cross(nAvg,(Vector3Df) null).normalize();
		Vector3Df p = p1;
		return new Planef(l, p);
	}
	
    /// <summary>
    /// Finds the nearest event for the faces in newFacePlanes as they move from the old plane
    /// (getP1Old) towards the current one (getP1). Candidates are the far ends of edges leaving
    /// each corner, boundary points from the self-intersection test, and the point where three
    /// adjacent planes meet. isNearestEvent judges each candidate against the running minimum.
    /// Returns NO_EVENT, COLLAPSE_EVENT or BLOCKING_EVENT.
    /// </summary>
    [LineNumberTable(new byte[] {158, 22, 66, 104, 145, 103, 99, 103, 103, 100, 100, 100, 
										100, 104, 104, 104, 119, 113, 107, 106, 112, 106, 106, 113, 
										104, 159, 8, 109, 110, 108, 114, 114, 104, 159, 13, 113, 108, 
										114, 101, 100, 105, 100, 101, 101, 234, 50, 236, 81, 104, 159, 
										8, 110, 110, 110, 110, 110, 118, 134, 117, 117, 117, 127, 3, 
										104, 104, 106, 127, 5, 107, 106, 104, 109, 108, 106, 122, 117, 
										106, 122, 127, 3, 134, 108, 108, 127, 12, 115, 127, 20, 111, 
										127, 0, 218, 115, 127, 20, 111, 127, 0, 218, 115, 123, 127, 
										0, 178, 127, 0, 240, 28, 236, 105, 127, 5, 108, 106, 159, 0, 
										157, 114, 101, 117, 105, 100, 101, 101, 133, 134, 104, 159, 
								76, 127, 6, 127, 90, 127, 6, 127, 1, 104, 145, 127, 7, 114, 104, 
								145, 119, 101, 100, 105, 100, 116, 101, 229, 159, 133, 236, 53, 
								236, 160, 140, 108, 99, 99, 99, 111, 118, 112, 101, 127, 9, 108, 
								106, 106, 99, 113, 138, 107, 111, 127, 2, 31, 2, 233, 70})]
	private EventType findEvents(IShape shape, SortedIntMap planes, SortedIntMap newFacePlanes, Connectivity conn, SortedIntMap newFacePlanesRotationDesc)
	{
		if (DBGEVENTSVERBOSE)
		{
			est.info("   started findEvents");
		}
		// MaxValue means no event has been found yet; the check at the end relies on this to
		// return NO_EVENT.
		float minFaceDist = System.Single.MaxValue;
		int collFace = - 1;
		IntersectionUtilities.PlanePlane3DResult tmp_uuvvwwt = new IntersectionUtilities.PlanePlane3DResult();
		IntersectionUtilities.RayPlane3DResult tmpr_eveP = new IntersectionUtilities.RayPlane3DResult();

		Planef safePf = null;
		Planef safePfOld = null;
		Vector3Df p = null;
		// 0 stands for collapse and 1 for blocking. Only the self-intersection candidates can set
		// it to 1, and the last accepted candidate decides the value.
		int type = 0;
		// These scratch vectors are reused across iterations. getPosition overwrites vTmp, so a
		// hit point is copied into a new Vector3Df before it is kept.
		Vector3Df vTmp = new Vector3Df();
		Vector3Df vTmp2 = new Vector3Df();
		Vector3Df vTmp4 = new Vector3Df();
		
		for (int fi = 0; fi < newFacePlanes.keySet().Length; fi++)
		{
			int f = newFacePlanes.keySet()[fi];
			C3DBufferGeometry.Face face = shape.getFace(f);
			int faceEdges = face.getEdgeCount();
			
			// The FacePlanes result is used without a null check, so each key in newFacePlanes
			// needs an entry in planes.
			FacePlanes tmpFace = (FacePlanes) planes.get(f);
			Planef pfNow = tmpFace.getP1();
			Planef pfOld = tmpFace.getP1Old();
			// Null when the face is translated rather than tilted. A null value turns on the
			// self-intersection test below and selects the translation branch at the end.
			PlaneTiltingDesc tiltingPlaneDesc = (PlaneTiltingDesc) newFacePlanesRotationDesc.get(f);
			
			if (DBGEVENTSVERBOSE)
			{
				est.info("   testing for face " + f);
			}
			for (int fe = 0; fe < faceEdges; fe++)
			{
				// The far vertex of each edge leaving corner fe is a candidate: the moving plane
				// reaching it is treated as a collision.
				IntList outgoingEdges = conn.getVertex2OutgoingEdges(f, fe);
				C3DBufferGeometry.Vertex v = face.getVertex(fe);
				
				for (int eo = 0; eo < outgoingEdges.size(); eo++)
				{
					C3DBufferGeometry.Edge edge = shape.getEdge(outgoingEdges.get(eo));
					if (DBGEVENTSVERBOSE)
					{
						est.info("    out edge " + edge.getAbsoluteIndex());
					}
					C3DBufferGeometry.Vertex vo = edge.getOtherVertex(v.getIndex());
					Vector3Df voPos = vo.getPosition(vTmp);
					// isNearestEvent returns null unless this point beats minFaceDist, which is
					// how the minimum is carried across all candidates.
					java.lang.Float isNewDist = isNearestEvent(minFaceDist, pfNow, pfOld, tiltingPlaneDesc, voPos);
					if (isNewDist != null)
					{
						type = 0;//'collision'
						minFaceDist = isNewDist.floatValue();
						collFace = f;
						safePf = pfNow;
						safePfOld = pfOld;
						p = new Vector3Df(voPos);
					}
				}
				
				if (DBGEVENTSVERBOSE)
				{
					est.info("    vertex " + fe);
				}
				
				//MEASURES AGAINST SELF INTERSECTIONS FOLLOW
				
				int faceVert_fa = conn.getFirstAdjFace(f, fe);
				// Indices of the corners before and after fe, wrapped with moduloSymmetric, whose
				// adjacent faces supply the other two planes.
				int faceVert_p = MathUtilities.moduloSymmetric(fe - 1, faceEdges);
				int faceVert_n = MathUtilities.moduloSymmetric(fe + 1, faceEdges);
				int faceVert_fa_p = conn.getFirstAdjFace(f, faceVert_p);
				int faceVert_fa_n = conn.getFirstAdjFace(f, faceVert_n);
				// -1 means there is no adjacent face for that corner. All three faces are needed
				// because all three planes are used below.
				if (faceVert_fa != - 1 && faceVert_fa_p != - 1 && faceVert_fa_n != - 1)
				{
					// adjPfN is read from faceVert_fa_p and adjPfP from faceVert_fa_n, and the
					// checks below use them in that pairing.
					Planef adjPf = ((FacePlanes) planes.get(faceVert_fa)).p1;
					Planef adjPfN = ((FacePlanes) planes.get(faceVert_fa_p)).p1;
					Planef adjPfP = ((FacePlanes) planes.get(faceVert_fa_n)).p1;
					
					// Runs only when the adjacent face stays fixed (it is not in newFacePlanes),
					// it is a face of the shape, and the current face is translated rather than
					// tilted.
					if (!newFacePlanes.containsKey(faceVert_fa) && (faceVert_fa < shape.getFaceCount()) && (tiltingPlaneDesc == null))
					{
						//special case that deals with possible self-intersection
						//basically, the idea is to test if the new plane is
						//still within the boundaries between the two ends of
						//each of the planes that are next to the plane being stretched
						//this is necessary because the cross product tests may fail
						//for the given vertex for selfintersection cases where
						//one of the edges is perpendicular to the new plane.
						IntersectionUtilities.RayPlane3DResult tmpi1 = new IntersectionUtilities.RayPlane3DResult();
						IntersectionUtilities.RayPlane3DResult tmpi2 = new IntersectionUtilities.RayPlane3DResult();
						int currVertIndex = v.getIndex();
						//currEdgeIndex
						//actually no edge, just the other vertex
						//we start testing trough the next edge on
						int currEdgeIndex2 = (fe + 1) % face.getEdgeCount();
						int currVertIndex2 = face.getVertex(currEdgeIndex2).getIndex();
						
						C3DBufferGeometry.Face aface = shape.getFace(faceVert_fa);
						int afaceEdges = aface.getEdgeCount();
						// Collects points on the adjacent face's boundary where the moving plane
						// should be stopped.
						java.util.ArrayList fi1Sec = new java.util.ArrayList();
						{
							for (int aae = 0; aae < afaceEdges; aae++)
							{
								C3DBufferGeometry.Vertex av = aface.getVertex(aae);
								int aeIndex = av.getIndex();
								C3DBufferGeometry.Vertex avp = aface.getVertex(MathUtilities.moduloSymmetric(aae - 1, afaceEdges));
								int av2Index = avp.getIndex();
								C3DBufferGeometry.Vertex avn = aface.getVertex(MathUtilities.moduloSymmetric(aae + 1, afaceEdges));
								int av3Index = avn.getIndex();
								C3DBufferGeometry.Vertex avnn = aface.getVertex(MathUtilities.moduloSymmetric(aae + 2, afaceEdges));
								int av4Index = avnn.getIndex();
								
								//any vertex must be different from the edges being stretched
								if (aeIndex == currVertIndex || aeIndex == currVertIndex2 || av3Index == currVertIndex)
								{
									continue;
								}
								if (av3Index == currVertIndex2)
								{
									continue;
								}
								
								//assume at least one edge has some distance
								//now, compute both edges described by av-av2 and av-av3
								Vector3Df p10 = av.getPosition(vTmp);
								Vector3Df p12 = avn.getPosition(vTmp2);
								
								//a plane containing both edges and also the first face
								Planef aboundryPfCDE = new Planef(adjPf.normal.cross(p10.sub(p12).normalize(), vTmp4).normalize(), p10);
								// The three-plane point lies on the edge's line. It is kept only
								// when adjPfN has p10 and p12 on different sides, which means the
								// crossing falls between the two endpoints.
								if (av2Index != currVertIndex && av4Index != currVertIndex)
								{
									//the adj. (face) plane cuts the new boundry plane through an edge
									//that won't be stretched
									IntersectionUtilities.threePlaneIntersect3D(adjPfN.normal, adjPfN.d, aboundryPfCDE.normal, aboundryPfCDE.d, adjPf.normal, adjPf.d, tmpi1);
									if (tmpi1.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
									{
										if (java.lang.Math.signum(adjPfN.pointDistance(p10)) != java.lang.Math.signum(adjPfN.pointDistance(p12)))
										{
											fi1Sec.add(new Vector3Df(tmpi1.point));
										}
									}
								}
								// Runs the same test against adjPfP, skipped when the neighbouring
								// corners av2 or av4 are currVertIndex2.
								if (av2Index != currVertIndex2 && av4Index != currVertIndex2)
								{
									//the adj. (face) plane cuts the new boundry plane through an edge
									//that won't be stretched
									IntersectionUtilities.threePlaneIntersect3D(adjPfP.normal, adjPfP.d, aboundryPfCDE.normal, aboundryPfCDE.d, adjPf.normal, adjPf.d, tmpi2);
									if (tmpi2.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
									{
										if (java.lang.Math.signum(adjPfP.pointDistance(p10)) != java.lang.Math.signum(adjPfP.pointDistance(p12)))
										{
											fi1Sec.add(new Vector3Df(tmpi2.point));
										}
									}
								}
								// av itself becomes a candidate depending on its side of adjPfN
								// and adjPfP. When their normals point apart (dot < 0) it needs
								// the same sign for both; otherwise it needs opposite signs.
								if (av2Index != currVertIndex && av2Index != currVertIndex2)
								{
									//in here the two first planes being cut by the boundary are the planes connected to the edge of the face
									//being stretched
									if (adjPfN.normal.dot(adjPfP.normal) < 0)
									{
										//if they are back-to-back, line up
										//this covers the both parellel and nonparallel case, I think...
										if (java.lang.Math.signum(adjPfN.pointDistance(p10)) == java.lang.Math.signum(adjPfP.pointDistance(p10)))
										{
											fi1Sec.add(new Vector3Df(p10));
										}
									}
									else
									{
										//if they are facing the same way, don't line up
										if (java.lang.Math.signum(adjPfN.pointDistance(p10)) != java.lang.Math.signum(adjPfP.pointDistance(p10)))
										{
											fi1Sec.add(new Vector3Df(p10));
										}
									}
								}
							}
						}
						
						java.util.Iterator it1Intersect = fi1Sec.iterator();
						while (it1Intersect.hasNext())
						{
							Vector3Df intersectPt = (Vector3Df) it1Intersect.next();
							
							// Each candidate is shifted by 0.1 times pfOld's normal, towards
							// pfOld, before it is tested.
							float ptDist = pfOld.pointDistance(intersectPt);
							if (ptDist < 0)
							{
								intersectPt = intersectPt.add(pfOld.normal.mul(0.1f),intersectPt);
							}
							else
							{
								intersectPt = intersectPt.sub(pfOld.normal.mul(0.1f),intersectPt);
							}
							
							java.lang.Float isNewDist = isNearestEvent(minFaceDist, pfNow, pfOld, tiltingPlaneDesc, intersectPt);
							if (isNewDist != null)
							{
								// Uses the distance from before the shift. Within 0.1 of the old
								// plane the event is a collision; farther away it is blocking.
								// Example: ptDist 0.05 gives 0, and ptDist -0.3 gives 1.
								int isBlocking = (System.Math.Abs(ptDist) < 0.1f)?0:1;
								type = isBlocking;
								//'collision' or 'blocking'
								minFaceDist = isNewDist.floatValue();
								collFace = f;
								
								safePf = pfNow;
								safePfOld = pfOld;
								p = intersectPt;
							}
						}
					}
					
					if (DBGEVENTSVERBOSE)
					{
						est.info("    adj planes OK. prev " + faceVert_p + " next " + faceVert_n + " pa " + faceVert_fa + " pa_p " + faceVert_fa_p + " pa_n " + faceVert_fa_n);
					}
					
					//perform the intersection between the current and the adjacent plane
					IntersectionUtilities.PlanePlane3DResult r = IntersectionUtilities.planePlaneIntersect3D(adjPf.normal, adjPf.getPtOnPlane(), adjPfN.normal, adjPfN.getPtOnPlane(), tmp_uuvvwwt);
					//proceed only if they intersect and none of the planes is equal or parallel
					
					//including next and prev components in the ifs slightly decreases performance. Enabling the check allows
					//one to see a lot more steps of the scene. Note: disabling it could lead to undefined behavior...
					int someParallel = (Planef.planesParallel(adjPf, adjPfN, 0.001f) || Planef.planesParallel(adjPf, adjPfP, 0.001f) || Planef.planesParallel(adjPfP, adjPfN, 0.001f) || Planef.planesParallel(tmpFace.p1, adjPf, 0.001f) || Planef.planesParallel(tmpFace.p1, adjPfP, 0.001f) || Planef.planesParallel(tmpFace.p1, adjPfN, 0.001f))?1:0;
					// The corner test applies only when none of the three adjacent faces is moving
					// itself.
					int nextOrPrev = (newFacePlanes.containsKey(faceVert_fa) || newFacePlanes.containsKey(faceVert_fa_n) || newFacePlanes.containsKey(faceVert_fa_p))?1:0;
					// r is the line where adjPf meets adjPfN. Cutting it with adjPfP gives the
					// point where all three planes meet, which is the candidate.
					if (r.type == IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING && someParallel == 0 && nextOrPrev == 0)
					{
						if (DBGEVENTSVERBOSE)
						{
							est.info("    INTERSECTING && !someParallel");
						}
						//intersection ok, compute it with the current plane
						IntersectionUtilities.RayPlane3DResult r2 = IntersectionUtilities.rayPlane(r.intersectionPoint, r.direction, adjPfP.normal, - adjPfP.d, tmpr_eveP);
						
						//proceed if they intersect
						if (r2.type != IntersectionUtilities.RayPlane3DResult.Type.PARALLEL)
						{
							if (DBGEVENTSVERBOSE)
							{
								est.info("    r.type != RayPlane3DResult.Type.PARALLEL");
							}
							java.lang.Float isNewDist = isNearestEvent(minFaceDist, pfNow, pfOld, tiltingPlaneDesc, r2.point);
							if (isNewDist != null)
							{
								
								type = 0;//'collision'
								minFaceDist = isNewDist.floatValue();
								collFace = f;
								p = new Vector3Df(r2.point);
								safePf = pfNow;
								safePfOld = pfOld;
							}
						}
					}
				}
			}
		}
		
		// Moves the winning plane so it passes through p. A tilted face gets a normal
		// perpendicular to the tilt axis and to the direction from vMaxDist to p. A translated
		// face keeps safePf's normal and only takes d = normal·p; for example, normal (0,0,1) and
		// p (2,3,5) give d = 5.
		if (minFaceDist != System.Single.MaxValue)
		{
			Planef pf_collFace = (Planef) newFacePlanes.get(collFace);
			// A separate Planef, so the stored entry changes only through the colinear-face loop
			// below.
			Planef safePf2 = new Planef(pf_collFace.normal, pf_collFace.d);
			PlaneTiltingDesc tiltingPlaneDesc = (PlaneTiltingDesc) newFacePlanesRotationDesc.get(collFace);
			if (tiltingPlaneDesc != null)
			{
				Vector3Df newN = p.sub(tiltingPlaneDesc.vMaxDist).normalize().cross(tiltingPlaneDesc.axis,(Vector3Df) null).normalize();
				float newD = newN.dot(p);
				safePf2.normal = newN;
				safePf2.d = newD;
			}
			else
			{
				float safePfD = safePf.normal.dot(p);
				safePf2.d = safePfD;
			}
			
			// Each face colinear with the winning plane gets the same normal and d, so those faces
			// stay coplanar after the step.
			IntList colinearFaces = findColinearFaces(pf_collFace, newFacePlanes);
			for (int i = 0; i < colinearFaces.size(); i++)
			{
				((Planef) newFacePlanes.get(colinearFaces.get(i))).d = safePf2.d;
				((Planef) newFacePlanes.get(colinearFaces.get(i))).normal = safePf2.normal;
			}
		}
		
		// The event type comes from the last candidate that was accepted.
		return minFaceDist != System.Single.MaxValue?((type == 0)?EventType.COLLAPSE_EVENT:EventType.BLOCKING_EVENT):EventType.NO_EVENT;
	}
	/// <summary>
	/// For each face in newFaces, stores in faceFans a list with one FaceFan per corner, in corner
	/// order. A fan is filled only when faces exist across the edges before and after the corner,
	/// and getCommonEdge and getOtherEdge return edges for both of them. Otherwise the fan stays
	/// empty but still holds its place in the list.
	/// </summary>
	[LineNumberTable(new byte[] {158, 141, 162, 107, 101, 106, 104, 104, 108, 108, 104, 
										107, 109, 101, 107, 107, 112, 108, 108, 115, 110, 134, 118, 
										118, 118, 118, 104, 105, 106, 106, 122, 134, 127, 16, 103, 
										134, 127, 23, 101, 156, 255, 16, 31, 236, 58, 234, 106})]
	private static void  extrAlgo0b_findFans(IShape shape, C3DBufferGeometry.Components c, int[] newFaces, Connectivity conn, SortedIntMap faceFans)
	{
		for (int nfi = 0; nfi < newFaces.Length; nfi++)
		{
			int f = newFaces[nfi];
			C3DBufferGeometry.Face face = c.getFaces()[f];
			int faceEdges = face.getEdgeCount();
			java.util.ArrayList fl = new java.util.ArrayList();
			faceFans.put(f, fl);
			for (int fe = 0; fe < faceEdges; fe++)
			{
				FaceFan fan = new FaceFan();
				fl.add(fan);
				
				// The edge ending at corner fe and the edge starting at it; erm and erp are the
				// faces across those edges.
				int edge1 = MathUtilities.moduloSymmetric(fe - 1, faceEdges);
				int edge2 = fe;
				
				C3DBufferGeometry.Edge ce1 = face.getEdge(edge1);
				C3DBufferGeometry.Edge ce2 = face.getEdge(edge2);
				int fei = face.getVertex(fe).getIndex();
				int erm = conn.getFirstAdjFace(f, edge1);
				int erp = conn.getFirstAdjFace(f, edge2);
				// 0 when ce1's first vertex is not the corner and 1 when it is. The edge lookups
				// and orientation flags below are set relative to this.
				int vertRelToEdge = ce1.getVertexIndex(0) != fei?0:1;
				if (erm != - 1 && erp != - 1)
				{							
					C3DBufferGeometry.Edge erm_e = getCommonEdge(shape.getFace(erm), ce1, fei, (vertRelToEdge != 0));
					C3DBufferGeometry.Edge erp_e = getCommonEdge(shape.getFace(erp), ce2, fei, (vertRelToEdge != 0));
					
					C3DBufferGeometry.Edge erm_neg = getOtherEdge(shape.getFace(erm), ce1, fei, (vertRelToEdge != 0));
					C3DBufferGeometry.Edge erp_neg = getOtherEdge(shape.getFace(erp), ce2, fei, (vertRelToEdge != 0));
					
					// Holds the face itself and both neighbours, and is passed to findIntermFaces.
					IntList faceBlacklist = new IntList();
					faceBlacklist.add(f);
					faceBlacklist.add(erm);
					faceBlacklist.add(erp);
					
					if (erm_e != null && erp_e != null && erm_neg != null && erp_neg != null)
					{
						// The XOR sets the orientation flag from whether erm_neg starts at the
						// corner, relative to vertRelToEdge.
						fan.appendFace(erm, (erm_neg.getVertexIndex(0) == fei ^ vertRelToEdge != 0), erm_e.getOtherVertexPosition(fei), erm_neg.getOtherVertexPosition(fei));
						// When erm equals erp, one face lies on both sides of the corner, so the
						// fan holds only that face.
						if (erm != erp)
						{
							bool interFound = findIntermFaces(shape, (vertRelToEdge != 0), erm_neg.getAbsoluteIndex(), erp_neg.getAbsoluteIndex(), conn.getVertex2Edges(face.getIndex(), face.getVertex(fe).getIndex()), fan, faceBlacklist);
							if (interFound)
							{
								// When findIntermFaces reports a result, an entry with face index
								// -1 is added, running from erm_e's far end to erp_e's far end.
								fan.appendFace(- 1, false, erm_e.getOtherVertexPosition(fei), erp_e.getOtherVertexPosition(fei));
							}
							fan.appendFace(erp, (erp_e.getVertexIndex(0) == fei ^ vertRelToEdge != 0), erp_neg.getOtherVertexPosition(fei), erp_e.getOtherVertexPosition(fei));
						}
					}
				}
			}
		}
	}
}
}
