/*
 * Extrudes one polygon face of a shape and keeps the geometry from before and after, so the step
 * can be undone and redone. performInitialExtrusion classifies each corner by the edges and faces
 * that meet it, decides which corners get new vertices and which face edges get a side quad, and
 * passes that plan to createGeometry. createGeometry appends vertices, quads, texture coordinates
 * and an optional cap face, and splices new corners into neighbouring wall faces.
 * transformVertices then moves the face's vertices along per-vertex offsets from
 * calculateTrafoDirections and calls findAndFixDegenerates to remove corners that fold back on
 * themselves. sourceData is a deep-copied snapshot that undoInternal restores, and generatedData
 * holds the result that doInternal writes into the shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.procedural.cemodel;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.math;
using org.renleza.util;

namespace com.procedural.ceshape
{
	internal partial class ExtrudeFaceState : IShapeOperationState
	{
		/// <summary>
		/// The shape whose arrays are read and edited; doInternal and undoInternal swap whole
		/// geometry sets into it.
		/// </summary>
		private readonly IShape shape;

		/// <summary>
		/// Index of the face being extruded; every per-face lookup in this class goes through it,
		/// and resetState replaces it.
		/// </summary>
		internal int faceIdx;

		/// <summary>
		/// Set to faceIdx by the constructor, resetState and createGeometry; createGeometry keeps
		/// the extruded face at its own index and appends the new quads after all existing faces.
		/// </summary>
		public int newFaceIdx;

		/// <summary>
		/// Written by createGeometry with the face's first index-array slot, as read before any
		/// corners are spliced into neighbouring faces.
		/// </summary>
		public int newFirstEdgeIndex;

		/// <summary>
		/// Snapshot built from the shape's arrays and deep-copied in the constructor; undoInternal
		/// restores it, and its materials are reused by doInternal and transformVertices.
		/// </summary>
		internal C3DGeometryData sourceData;

		/// <summary>
		/// Result geometry: built from the shape's arrays in the constructor, replaced by
		/// createGeometry, given new topology by findAndFixDegenerates and set to null by
		/// resetState; doInternal pushes it into the shape.
		/// </summary>
		internal C3DGeometryData generatedData;

		/// <summary>
		/// When true, performInitialExtrusion duplicates every corner, puts a side quad on every
		/// face edge and splices nothing into neighbouring faces.
		/// </summary>
		internal bool forceFaceCreation;

		/// <summary>
		/// Selects lowTreshhold instead of highTreshhold for classification; in that mode
		/// calculateTrafoDirections and calculateTrafoDirectionsNormalized give every vertex the
		/// plain extrusion vector.
		/// </summary>
		internal bool useLowTreshhold;

		/// <summary>
		/// Static scratch vectors, like the other tmp fields below, are shared by every instance
		/// and call. A value left in one is valid only until the next call that uses the same
		/// array, so callers must copy out anything they keep.
		/// </summary>
		private static Vector3Df[] tmpVecsCalcPossibleHtExtrudeDirections = new Vector3Df[] { new Vector3Df(), new Vector3Df() };

		/// <summary>
		/// Angle in degrees used when useLowTreshhold is set: an edge counts as parallel to the
		/// extrusion only within 3 degrees (cos 3° ≈ 0.9986).
		/// </summary>
		public static float lowTreshhold = 3.0f;

		/// <summary>
		/// Default angle in degrees: edges within 50 degrees of the extrusion count as parallel
		/// (cos 50° ≈ 0.643), and calculateTrafoDirections uses the same angle to decide whether a
		/// vertex may slide along its own direction.
		/// </summary>
		public static float highTreshhold = 50.0f;

		/// <summary>
		/// Scratch positions for the edge-direction step of classifyVertices.
		/// </summary>
		private static Vector3Df[] tmpVecsClassifyVertices = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df() };

		/// <summary>
		/// Scratch vectors for calculateTrafoDirections and calculateTrafoDirectionsNormalized,
		/// indexed as in those methods.
		/// </summary>
		private static Vector3Df[] tmpVecsCalculateTrafoDirections = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df() };

		/// <summary>
		/// Scratch vectors for the texcoord extrapolation in transformVertices.
		/// </summary>
		private static Vector3Df[] tmpVecsTransformVertices = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df() };

		/// <summary>
		/// Scratch vectors for recalcTexcoordGradientbased: slots 0 and 1 hold the edge ends and
		/// slot 2 the difference between them.
		/// </summary>
		private static Vector3Df[] tmpVecsRecalcTexcoordGradientbased = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df() };

		/// <summary>
		/// Scratch vectors for findAndFixDegenerates: corner, neighbours, other-edge ends and the
		/// two neighbour directions.
		/// </summary>
		private static Vector3Df[] tmpVecsfindAndFixDegenerates = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df() };

		/// <summary>
		/// Faces touching any vertex of currentlyCachedFace. findAndFixDegenerates rebuilds it only
		/// when the face object changes, so repeated calls for the same face skip the
		/// vertex-to-face search.
		/// </summary>
		internal java.util.Set connectedFacesCached = new java.util.HashSet();

		/// <summary>
		/// Maps a Vertex object to its attached edges from CESnapper.findEdgesFromVertex; filled
		/// lazily per vertex and cleared together with connectedFacesCached.
		/// </summary>
		internal java.util.Map connectedEdgesCached = new java.util.HashMap();

		/// <summary>
		/// Scratch vectors for calcTexcoordGradient. tmp3 and tmp4 first hold positions and are
		/// then reused for the difference and the scaled gradient, so the distance must be taken
		/// before they are overwritten.
		/// </summary>
		private static Vector3Df tmp1calcTxc = new Vector3Df();

		private static Vector3Df tmp2calcTxc = new Vector3Df();

		private static Vector3Df tmp3calcTxc = new Vector3Df();

		private static Vector3Df tmp4calcTxc = new Vector3Df();

		/// <summary>
		/// Decides whether a corner gets a new vertex. It does when at least one attached edge is
		/// neither parallel nor antiparallel to the extrusion, or when the corner has no parallel
		/// edges and no wall faces at all and so has nothing to slide along. A corner with only
		/// parallel edges, or only wall faces and no other edges, keeps its vertex.
		/// </summary>
		private static bool shouldCreateEdge(ExtrudeFaceState.VertexClassification v)
		{
			if (v.numOtherEdges > 0 || v.orthoEdgesD1Idx.size() + v.orthoEdgesD2Idx.size() + v.orthoFaceIdxLeft.size() + v.orthoFaceIdxRight.size() == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Greedy clustering of directions regardless of sign. Each direction joins the first
		/// cluster in which every member lies within treshHoldDegree of it or of its opposite;
		/// otherwise it starts a new cluster. classes and classesAvg are parallel lists, and each
		/// average is the normalized sum of its members after they are flipped into the average's
		/// hemisphere. Members are stored as copies, but a flipped input vector is negated in place
		/// in the caller's list.
		/// </summary>
		private static ExtrudeFaceState.ClusterResult clusterDirections(java.util.List directions, float treshHoldDegree)
		{
			// Example: 50° gives 0.643, so a member rejects the direction when |cos| is below
			// that, i.e. the angle lies between 50° and 130°. At 100°, as
			// calcPossibleHtExtrudeDirections passes, the cosine is about -0.174, the rejection
			// test can never hold, and every direction lands in the first cluster.
			float cosTreshHold = (float)System.Math.Cos(MathUtilities.deg2rad(treshHoldDegree));
			ExtrudeFaceState.ClusterResult result = new ExtrudeFaceState.ClusterResult();

			// Each direction is placed once, in input order, so the grouping depends on that
			// order.
			foreach (Vector3Df direction in directions)
			{
				int wasClassified = 0;
				foreach (java.util.ArrayList clusterContent in result.classes)
				{
					int isInside = 1;
					if (clusterContent.size() == 0)
					{
						continue;
					}

					foreach (Vector3Df clusterVertex in clusterContent)
					{
						float cosAngle = clusterVertex.dot(direction);
						if (cosAngle < cosTreshHold && cosAngle > -cosTreshHold)
						{
							isInside = 0;
							break;
						}
					}

					if (isInside != 0)
					{
						// The average for this cluster is looked up by list position. The
						// direction is flipped when it points away from the average, so that
						// antiparallel edges reinforce the average instead of cancelling it.
						Vector3Df clusterAvg = (Vector3Df)result.classesAvg.get(result.classes.indexOf(clusterContent));
						if (direction.dot(clusterAvg) < 0f)
						{
							direction.negate(direction);
						}

						clusterContent.add(new Vector3Df(direction));
						// The average is recomputed from all members instead of being updated
						// incrementally.
						clusterAvg.set(0f, 0f, 0f);
						foreach (Vector3Df clusterVertex in clusterContent)
						{
							clusterAvg.add(clusterVertex, clusterAvg);
						}

						clusterAvg.normalize();
						wasClassified = 1;
						break;
					}
				}

				// No compatible cluster: start one holding a copy of the direction and use a
				// second copy as its first average.
				if (wasClassified == 0)
				{
					result.classes.add(new java.util.ArrayList());
					((java.util.ArrayList)result.classes.get(result.classes.size() - 1)).add(new Vector3Df(direction)
							);
					result.classesAvg.add(new Vector3Df(direction));
				}
			}

			return result;
		}

		/// <summary>
		/// Overload that turns the flag into an angle: highTreshhold (50°) when false, lowTreshhold
		/// (3°) when true.
		/// </summary>
		public static SortedIntMap classifyVertices(C3DBufferGeometry.Face f, Vector3Df extrudeDirection, bool useLowTreshhold, bool ignoreDegenerate)
		{
			int unboxedUseLowTreshhold = ((int)(useLowTreshhold ? 1 : 0));
			int unboxedIgnoreDegenerate = ((int)(ignoreDegenerate ? 1 : 0));
			return classifyVertices(f, extrudeDirection, unboxedUseLowTreshhold == 0 ? highTreshhold : lowTreshhold, unboxedIgnoreDegenerate
					!= 0);
		}

		/// <summary>
		/// True when every corner has at least one edge parallel or antiparallel to the extrusion;
		/// an empty classification map also gives true.
		/// </summary>
		internal static bool hasOrthogonalAttachedEdges(SortedIntMap classifications)
		{
			foreach (ExtrudeFaceState.VertexClassification v in classifications.values())
			{
				if (v.orthoEdgesD1Idx.size() + v.orthoEdgesD2Idx.size() == 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// True when no corner has an attached edge outside the two parallel bands; also true for
		/// an empty map.
		/// </summary>
		internal static bool hasNoNonorthogonalAttachedEdges(SortedIntMap classifications)
		{
			foreach (ExtrudeFaceState.VertexClassification v in classifications.values())
			{
				if (v.numOtherEdges > 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Builds a VertexClassification for every corner of f, keyed by vertex index, so a vertex
		/// used twice in the face keeps only its last entry. Attached edges that do not touch the
		/// corner's neighbours are sorted into parallel (D1), antiparallel (D2) and other. Other
		/// faces at the vertex are checked for walls standing roughly parallel to the extrusion
		/// along the predecessor edge (left) or successor edge (right), and for near-coplanarity
		/// with f. A second pass keeps a wall only when the adjacent corner sees it from the
		/// matching side.
		/// </summary>
		public static SortedIntMap classifyVertices(C3DBufferGeometry.Face f, Vector3Df extrudeDirection, float treshholdDegree, bool ignoreDegenerate)
		{
			int unboxedIgnoreDegenerate = ((int)(ignoreDegenerate ? 1 : 0));
			SortedIntMap classifications = new SortedIntMap();
			Vector3Df dir = extrudeDirection.normalize(null);
			// With 50°, cosTresholdDeg ≈ 0.643 bounds the edge and coplanarity tests, and
			// cos90mtresDeg = cos 40° ≈ 0.766 bounds the wall tests, so a face counts as a wall
			// when its normal is within 50° of perpendicular to the extrusion. With 3° these
			// become 0.9986 and about 0.052.
			float cosTresholdDeg = (float)System.Math.Cos(MathUtilities.deg2rad(treshholdDegree));
			float cos90mtresDeg = (float)System.Math.Cos(MathUtilities.deg2rad(90f - treshholdDegree));
			Vector3Df overallNormal = f.getNormal();
			for (int i = 0; i < f.getEdgeCount(); i++)
			{
				C3DBufferGeometry.Vertex vertex = f.getGeometry().getVertex(f.getIndex(), i);
				C3DBufferGeometry.Vertex vertexPred = f.getGeometry().getVertex(f.getIndex(), MathUtilities.moduloSymmetric(
						i - 1, f.getEdgeCount()));
				C3DBufferGeometry.Vertex vertexSucc = f.getGeometry().getVertex(f.getIndex(), (i + 1) % f.getEdgeCount());
				java.util.Set edgesAttached = CESnapper.findEdgesFromVertex(f.getGeometry(), vertex, unboxedIgnoreDegenerate != 0);
				IntList orthoEdgesD1Idx = new IntList();
				IntList orthoEdgesD2Idx = new IntList();
				int numOtherEdges = 0;
				IntList orthoFacesIdxLeft = new IntList();
				IntList orthoFacesIdxRight = new IntList();
				int isConnectedToCoplanarFace = 0;
				IntList allEdges = new IntList();
				// Any edge touching the predecessor or successor is skipped entirely. This removes
				// the face's own two edges at this corner, and also any other edge leading to
				// those neighbours.
				foreach (C3DBufferGeometry.Edge edge in edgesAttached)
				{
					// only process attached edges, no face edges
					if (edge.getVertex(0) == vertexSucc || edge.getVertex(0) == vertexPred)
					{
						continue;
					}

					if (edge.getVertex(1) == vertexSucc || edge.getVertex(1) == vertexPred)
					{
						continue;
					}

					C3DBufferGeometry.Vertex v1 = edge.getVertex(0);
					C3DBufferGeometry.Vertex v2 = edge.getVertex(1);
					// edgeDir is v1 minus v2, negated when v2 is the corner, so it points from the
					// far end into the corner. Example with extrusion (0,0,1) at 50°: an edge from
					// (0,0,-1) into a corner at the origin gives (0,0,1), dot 1, D1; an edge to
					// (0,0,1) gives dot -1, D2; an edge to (1,0,0) gives 0 and counts as other.
					Vector3Df edgeDir = v1.getPosition(tmpVecsClassifyVertices[0]).sub(v2.getPosition(tmpVecsClassifyVertices[1])).normalize();
					if (v2 == vertex)
					{
						edgeDir.negate(edgeDir);
					}

					float contribution = edgeDir.dot(dir);
					if (contribution > cosTresholdDeg)
					{
						orthoEdgesD1Idx.add(edge.getAbsoluteIndex());
					}
					else
					{
						if (contribution < -cosTresholdDeg)
						{
							orthoEdgesD2Idx.add(edge.getAbsoluteIndex());
						}
						else
						{
							++numOtherEdges;
						}
					}

					allEdges.add(edge.getAbsoluteIndex());
				}

				// search corresponding faces:
				java.util.Set facesAtVertex = C3DBufferGeometry.findFacesFromVertex(f.getGeometry(), vertex);
				// Unit directions from the corner to its predecessor and successor, used to tell
				// on which side of the corner a wall face lies.
				Vector3Df predDir = vertexPred.getPosition(null).sub(vertex.getPosition(null)).normalize();
				Vector3Df succDir = vertexSucc.getPosition(null).sub(vertex.getPosition(null)).normalize();
				IntList faceIndices = new IntList();
				foreach (C3DBufferGeometry.Face curFace in facesAtVertex)
				{
					if (curFace == f)
					{
						continue;
					}

					faceIndices.add(curFace.getIndex());
					Vector3Df curFaceNormal = curFace.getNormal();

					// A face is a wall when its normal is almost perpendicular to the extrusion.
					// It is on the left if its normal is also almost perpendicular to the
					// predecessor edge, and on the right for the successor edge; one face may be
					// on both sides.
					if (System.Math.Abs(curFaceNormal.dot(dir)) < cos90mtresDeg)
					{
						if (System.Math.Abs(curFaceNormal.dot(predDir)) < cos90mtresDeg)
						{
							orthoFacesIdxLeft.add(curFace.getIndex());
						}

						if (System.Math.Abs(curFaceNormal.dot(succDir)) < cos90mtresDeg)
						{
							orthoFacesIdxRight.add(curFace.getIndex());
						}
					}

					// Any other face whose normal lies within the threshold angle of f's normal
					// marks the corner as touching a coplanar face; performInitialExtrusion drops
					// the cap face when every corner has this mark.
					if (curFaceNormal.dot(overallNormal) > cosTresholdDeg)
					{
						isConnectedToCoplanarFace = 1;
					}
				}

				// faceIndices, stored as connectedFaces, holds every other face at the vertex, not
				// only walls.
				classifications.put(vertex.getIndex(), new ExtrudeFaceState.VertexClassification(orthoEdgesD1Idx, orthoEdgesD2Idx, numOtherEdges, orthoFacesIdxLeft
													, orthoFacesIdxRight, isConnectedToCoplanarFace != 0, faceIndices, allEdges));
			}

			// Second pass: a left wall at corner i must also be a right wall at corner i-1, and a
			// right wall must be a left wall at i+1, so only faces running along the whole face
			// edge remain. Lists are pruned in place in corner order, so a corner may be compared
			// with a neighbour already pruned earlier in this loop.
			for (int i = 0; i < f.getEdgeCount(); i++)
			{
				C3DBufferGeometry.Vertex vertex = f.getGeometry().getVertex(f.getIndex(), i);
				C3DBufferGeometry.Vertex vertexSucc = f.getGeometry().getVertex(f.getIndex(), (i + 1) % f.getEdgeCount());
				C3DBufferGeometry.Vertex vertexPred = f.getGeometry().getVertex(f.getIndex(), MathUtilities.moduloSymmetric(
						i - 1, f.getEdgeCount()));
				ExtrudeFaceState.VertexClassification vertexClassification = (ExtrudeFaceState.VertexClassification)classifications
						.get(vertex.getIndex());
				ExtrudeFaceState.VertexClassification vertexPredClassification = (ExtrudeFaceState.VertexClassification
						)classifications.get(vertexPred.getIndex());
				ExtrudeFaceState.VertexClassification vertexSuccClassification = (ExtrudeFaceState.VertexClassification
						)classifications.get(vertexSucc.getIndex());
				if (vertexClassification == null || vertexSuccClassification == null)
				{
					continue;
				}

				if (vertexPredClassification == null)
				{
					continue;
				}

				for (int j = 0; j < vertexClassification.orthoFaceIdxLeft.size(); j++)
				{
					int curf = vertexClassification.orthoFaceIdxLeft.get(j);
					if (!vertexPredClassification.orthoFaceIdxRight.contains(curf))
					{
						// Removing shifts later entries down, so j steps back to test the entry
						// that moved into slot j.
						vertexClassification.orthoFaceIdxLeft.remove(j);
						--j;
						continue;
					}
				}

				for (int j = 0; j < vertexClassification.orthoFaceIdxRight.size(); j++)
				{
					int curf = vertexClassification.orthoFaceIdxRight.get(j);
					if (!vertexSuccClassification.orthoFaceIdxLeft.contains(curf))
					{
						vertexClassification.orthoFaceIdxRight.remove(j);
						--j;
						continue;
					}
				}
			}

			return classifications;
		}

		/// <summary>
		/// Turns per-vertex directions into offsets that move each vertex onto a target plane with
		/// normal newNormal (or f's normal when null), passing through center plus direction. A
		/// vertex whose direction lies within highTreshhold of that normal slides along it;
		/// otherwise, and for indices past the end of trafoDirectionsNormalized, it moves by
		/// direction itself. With useLowTreshhold every entry is that same direction instance.
		/// </summary>
		public static Vector3Df[] calculateTrafoDirections(Vector3Df[] trafoDirectionsNormalized, Vector3Df direction, Vector3Df center, Vector3Df newNormal, C3DBufferGeometry.Face f, bool forceFaceCreation, bool useLowTreshhold)
		{
			int unboxedUseLowTreshhold = ((int)(useLowTreshhold ? 1 : 0));
			int numVertices = f.getEdgeCount();
			Vector3Df[] trafoDirections = new Vector3Df[numVertices];
			if (unboxedUseLowTreshhold != 0)
			{
				for (int i = 0; i < numVertices; i++)
				{
					trafoDirections[i] = direction;
				}

				return trafoDirections;
			}

			var normal = newNormal == null ? f.getNormal() : newNormal;
			// planeD is the plane constant n·p for the point p = center + direction.
			float planeD = center.add(direction).dot(normal);
			float cosHalfLimit = (float)System.Math.Cos(MathUtilities.deg2rad(highTreshhold));
			for (int i = 0; i < numVertices; i++)
			{
				var v = f.getGeometry().getVertex(f.getIndex(), i);
				var pos = v.getPosition(tmpVecsCalculateTrafoDirections[0]);
				var shiftDir = trafoDirectionsNormalized.Length - 1 < i ? direction : trafoDirectionsNormalized[i];
				float dot = normal.dot(shiftDir);
				// A direction more than 50° from the normal would divide by a small dot and send
				// the vertex far away, so it falls back to the plain extrusion vector.
				if (System.Math.Abs(dot) > cosHalfLimit)
				{
					// dist is the signed distance along shiftDir to the plane, so a flipped
					// shiftDir flips both dot and dist and yields the same offset. Example: normal
					// (0,0,1), center at the origin and direction (0,0,2) give planeD 2; a vertex
					// at (1,0,0) with shiftDir (0.6,0,0.8) has dot 0.8 > 0.643, dist 2.5 and
					// offset (1.5,0,2), landing at z = 2.
					float dist = (float)(planeD - normal.dot(pos)) / dot;
					trafoDirections[i] = shiftDir.mul(dist);
				}
				else
				{
					trafoDirections[i] = direction;
				}
			}

			return trafoDirections;
		}

		/// <summary>
		/// Scans every face that shares a vertex with the extruded face for corners whose two
		/// neighbours lie in nearly the same direction (dot above 0.999, under about 2.6°). With
		/// removeColinear it also looks for corners repeated by their successor. Each hit is queued
		/// for removal. Unless onlyRemove is set, a face's first direction hit also queues the
		/// nearer neighbour for insertion into other faces' edges that run from the corner towards
		/// the farther neighbour. Queued changes are applied per face, faces left with under three
		/// corners are deleted, and the method returns true only when a direction hit was found.
		/// </summary>
		public virtual bool findAndFixDegenerates(bool onlyRemove, bool removeColinear)
		{
			int unboxedRemoveColinear = ((int)(removeColinear ? 1 : 0));
			int unboxedOnlyRemove = ((int)(onlyRemove ? 1 : 0));
			java.util.ArrayList indicesToSortedOutIt = new java.util.ArrayList();

			bool foundDegenerate = false;
			C3DBufferGeometry.Face currentFace = shape.getFace(faceIdx);
			// The neighbour set depends only on which face object is current, so it is rebuilt
			// when shape.getFace returns a different object or after resetCurrentlyCachedFace.
			if (currentFace != currentlyCachedFace)
			{
				connectedFacesCached.clear();
				connectedEdgesCached.clear();
				int numVertices = shape.getFaces()[0][faceIdx];
				for (int vert = 0; vert < numVertices; ++vert)
				{
					C3DBufferGeometry.Vertex vertex = shape.getVertex(faceIdx, vert);
					connectedFacesCached.addAll(C3DBufferGeometry.findFacesFromVertex(shape.getGeometry(), vertex));
				}

				currentlyCachedFace = currentFace;
			}

			float ninetyNineDeg = 0.999f;
			int[] indicesTxc = shape.getIndices().Length <= 1 ? null : shape.getIndices()[1];
			float[] vertTxc = shape.getVertexAttr().Length <= 1 ? null : shape.getVertexAttr()[1];
			foreach (C3DBufferGeometry.Face curFace in connectedFacesCached)
			{
				int curFaceIdx = curFace.getIndex();
				int curFaceNumVertices = curFace.getEdgeCount();
				int errorCnt = 0;
				for (int edge = 0; edge < curFaceNumVertices; ++edge)
				{
					C3DBufferGeometry.Vertex edgeVert = shape.getVertex(curFaceIdx, edge);
					// errorCnt counts corners already queued as repeats in this face, so the
					// predecessor index steps back over them; it grows only in the removeColinear
					// branch.
					int index2 = MathUtilities.moduloSymmetric(edge - 1 - errorCnt, curFaceNumVertices);
					int edge3Idx = MathUtilities.moduloSymmetric(edge + 1, curFaceNumVertices);
					C3DBufferGeometry.Vertex fromVertex = shape.getVertex(curFaceIdx, index2);
					C3DBufferGeometry.Vertex toVertex = shape.getVertex(curFaceIdx, edge3Idx);
					if (unboxedRemoveColinear != 0 && edgeVert.getIndex() == toVertex.getIndex())
					{
						++errorCnt;
						indicesToSortedOutIt.add(new ExtrudeFaceState.DegenerateResolveHelper(this, true, curFaceIdx, edge, -1, -1));
					}
					else
					{
						Vector3Df intersectionMid = edgeVert.getPosition(tmpVecsfindAndFixDegenerates[0]);
						Vector3Df edgeFrom = fromVertex.getPosition(tmpVecsfindAndFixDegenerates[1]);
						Vector3Df edgeTo = toVertex.getPosition(tmpVecsfindAndFixDegenerates[2]);
						java.util.Set edges = (java.util.Set)connectedEdgesCached.get(edgeVert);
						if (edges == null)
						{
							edges = CESnapper.findEdgesFromVertex(curFace.getGeometry(), edgeVert, true);
							connectedEdgesCached.put(edgeVert, edges);
						}

						// Both directions point away from the corner; their lengths decide which
						// neighbour is nearer before they are normalized below.
						Vector3Df fromDir = edgeFrom.sub(intersectionMid, tmpVecsfindAndFixDegenerates[5]);
						Vector3Df toDir = edgeTo.sub(intersectionMid, tmpVecsfindAndFixDegenerates[6]);
						// stepForwardVertex is the farther neighbour and inwardsFace the nearer
						// one. Example: neighbours at distance 5 (from) and 2 (to) give index2Used
						// 1, so edges towards fromVertex are searched and toVertex is the vertex
						// inserted into them.
						int index2Used = fromDir.length() > toDir.length() ? 1 : 0;
						C3DBufferGeometry.Vertex stepForwardVertex = index2Used == 0 ? toVertex : fromVertex;
						C3DBufferGeometry.Vertex inwardsFace = index2Used != 0 ? toVertex : fromVertex;
						int commonTexIndex = -1;
						// intersect vertices and texcoords
						if (indicesTxc != null)
						{
							// By default the inserted corner takes this corner's texcoord slot,
							// which the queued removal stops using; the shared-slot case below
							// allocates a new one.
							commonTexIndex = indicesTxc[curFace.getFirstEdgeIndex() + edge];
						}

						fromDir.normalize();
						toDir.normalize();
						float dotP = fromDir.dot(toDir);
						// Both neighbours lie on almost the same ray from the corner, so the face
						// folds back on itself here.
						if (dotP > ninetyNineDeg)
						{
							foundDegenerate = true;
							indicesToSortedOutIt.add(new ExtrudeFaceState.DegenerateResolveHelper(this, true, curFaceIdx, edge, -1, -1));
							// With onlyRemove the scan of this face goes on to further hits;
							// otherwise the break below ends the scan of this face after its first
							// hit.
							if (unboxedOnlyRemove != 0)
							{
								continue;
							}

							// Searches the corner's edges for ones that join it to the farther
							// neighbour, in either stored orientation; intersectionStart records
							// which end is the corner.
							foreach (C3DBufferGeometry.Edge curEdge in edges)
							{
								int intersectionStart;
								if (curEdge.getVertex(0) == edgeVert && curEdge.getVertex(1) == stepForwardVertex)
								{
									intersectionStart = 0;
								}

								else
								{
									if (curEdge.getVertex(1) != edgeVert)
									{
										continue;
									}

									if (curEdge.getVertex(0) != stepForwardVertex)
									{
										continue;
									}

									intersectionStart = 1;
								}

								// don't consider input edges, as they are not moved 
								if (curEdge.getFaceIndex() == curFaceIdx)
								{
									continue;
								}

								C3DBufferGeometry.Vertex v = curEdge.getVertex(0);
								Vector3Df vp = v.getPosition(tmpVecsfindAndFixDegenerates[3]);
								Vector3Df vp2 = curEdge.getVertex(1).getPosition(tmpVecsfindAndFixDegenerates[4]);
								Vector3Df dirV;
								if (intersectionStart != 0)
								{
									dirV = vp.sub(intersectionMid).normalize();
								}
								else
								{
									dirV = vp2.sub(intersectionMid).normalize();
								}

								// dirV points from the corner to the farther neighbour; alignment
								// above 0.999 with fromDir confirms that the nearer neighbour lies
								// on this edge.
								float dotP2 = dirV.dot(fromDir);
								if (dotP2 > ninetyNineDeg)
								{
									if (vertTxc != null && indicesTxc != null)
									{
										// When hasDuplicate reports the slot as shared, a new slot
										// is appended at the end (index = old length / 2) and the
										// grown array is pushed into generatedData, so the new
										// coordinates leave other corners untouched.
										if (org.renleza.util.ArrayUtilities.hasDuplicate(indicesTxc, curFace.getFirstEdgeIndex() + edge))
										{
											commonTexIndex = vertTxc.Length / 2;
											vertTxc = org.renleza.util.ArrayUtilities.append(vertTxc, new float[2]);
											generatedData.setTextureCoords(vertTxc);
										}

										float[] texCoords;
										// Texcoords of the inserted corner are interpolated along
										// the other face's edge at the nearer neighbour's
										// position.
										Vector3Df interedTex = curEdge.interpolateTexcoords(inwardsFace.getPosition(null), null);
										texCoords = new float[]{interedTex.c[0], interedTex.c[1]};
										vertTxc[commonTexIndex * 2 + 0] = texCoords[0];
										vertTxc[commonTexIndex * 2 + 1] = texCoords[1];
									}

									// Queues an insertion into the other face just after the
									// edge's start corner (relative position + 1, wrapped), using
									// the nearer neighbour's vertex index and the chosen texcoord
									// slot.
									indicesToSortedOutIt.add(new ExtrudeFaceState.DegenerateResolveHelper(this, false, curEdge.getFaceIndex(), MathUtilities.moduloSymmetric(curEdge.getRelativePositionInFace() + 1, curEdge.getFace().getEdgeCount()), inwardsFace.getIndex(), commonTexIndex));
								}
							}

							break;
						}
					}
				}
			}

			// Sorting by face and then by position lets the offsets below be tracked per face;
			// Collections.sort is stable, so equal entries keep their scan order.
			java.util.Collections.sort(indicesToSortedOutIt, new ExtrudeFaceState.DegenerateResolveHelperComparator(this));
			if (indicesToSortedOutIt.size() > 0)
			{
				// added is the running shift for the current face: each removal moves later
				// positions back by one, each insertion moves them forward by one, and the shift
				// resets when the face changes. Example: entries for face 5 at positions 2
				// (remove) and 4 (insert) apply the removal at 2 and the insertion at 3.
				int added = 0;
				int currentModifiedFace = ((ExtrudeFaceState.DegenerateResolveHelper)indicesToSortedOutIt
						.get(0)).modifyFaceIdx;
				// Faces touched, in ascending order because the list was sorted; used by the
				// cleanup below.
				IntList faceIndicesToUpdateInitialSize = new IntList();
				foreach (ExtrudeFaceState.DegenerateResolveHelper helper in indicesToSortedOutIt)
				{
					faceIndicesToUpdateInitialSize.addIfUnique(helper.modifyFaceIdx);
					if (helper.modifyFaceIdx != currentModifiedFace)
					{
						added = 0;
					}

					currentModifiedFace = helper.modifyFaceIdx;
					if (helper.shouldRemove)
					{
						IC3DGeometryContainerUtils.removeIndexFromFace(helper.modifyFaceIdx, helper.position + added, shape);
						--added;
					}
					else
					{
						IC3DGeometryContainerUtils.addIndexToFace(helper.modifyFaceIdx, helper.position + added, helper.position + added
								, helper.index, helper.texIndex, shape);
						++added;
					}
				}

				// test for degeneration: (remove empty faces)
				int subInformation = 0;
				// Removing a face shifts every later face down by one, so subInformation subtracts
				// the number already removed. Example: touched faces 3 and 7 with face 3 left at
				// two corners: face 3 is removed and face 7 is then checked as 6.
				for (int i = 0; i < faceIndicesToUpdateInitialSize.size(); ++i)
				{
					int modInfo = faceIndicesToUpdateInitialSize.get(i) - subInformation;
					if (shape.getFaces()[0][modInfo] < 3)
					{
						IC3DGeometryContainerUtils.removeFace(modInfo, shape);
						++subInformation;
					}
				}
			}

			// Topology is copied into the generated set only when one exists; resetState leaves it
			// null.
			if (generatedData != null)
			{
				generatedData.setTopology(shape, 2);
			}

			return foundDegenerate;
		}

		/// <summary>
		/// A side quad between corner v1 and its successor v2 is made only when both corners get
		/// new vertices and no wall face already covers that edge on v1's right or on v2's left.
		/// </summary>
		private static bool shouldCreateFace(ExtrudeFaceState.VertexClassification v1, ExtrudeFaceState.VertexClassification v2)
		{
			if (shouldCreateEdge(v1) && shouldCreateEdge(v2) && v1.getFirstOrthoFaceIdxRight() == -1 && v2.getFirstOrthoFaceIdxLeft() == -1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Appends an InsertHelper for vertexID to the list kept for faceNr, creating the list on
		/// first use; faceNr -1, meaning no wall face, is ignored.
		/// </summary>
		private static void addFaceInsertHelper(SortedIntMap faceInsertVertices, int faceNr, ExtrudeFaceState.InsertFaceType
														   t, int vertexID)
		{
			if (faceNr != -1)
			{
				ExtrudeFaceState.InsertHelper helper = new ExtrudeFaceState.InsertHelper();
				helper.insertType = t;
				helper.vertexID = vertexID;
				if (faceInsertVertices.containsKey(faceNr))
				{
					((java.util.List)faceInsertVertices.get(faceNr)).add(helper);
				}
				else
				{
					java.util.ArrayList al = new java.util.ArrayList();
					al.add(helper);
					faceInsertVertices.put(faceNr, al);
				}
			}
		}

		/// <summary>
		/// Builds the extruded geometry from the plan. Corners flagged in createVertex get copies
		/// of their vertices appended after all existing vertices. The extruded face is rewired to
		/// those copies and moved by trafoDirections, and its old corner list can be appended as a
		/// cap face. Each flagged face edge gets a quad from two old and two new vertices, with its
		/// own texcoords, and wall faces in faceInsertVertices get the new vertices spliced in
		/// beside the matching old corner. The result becomes generatedData, with every appended
		/// face given the extruded face's material.
		/// </summary>
		private void createGeometry(java.util.List createSideFace, java.util.List createVertex, SortedIntMap faceInsertVertices, bool createMainFace, java.util.List edgesToUpdate, Vector3Df[] trafoDirections)
		{
			// wx is always true, so each == wx test just checks a flag for true.
			bool wx = true;
			int unboxedCreateMainFace = ((int)(createMainFace ? 1 : 0));
			float[] vertAttr = shape.getVertexAttr()[0];
			int[] indices = shape.getIndices()[0];
			int[] faces = shape.getFaces()[0];
			int[] facesTypes = shape.getFaces()[1];
			float[] vertTxc = null;
			int[] indicesTxc = null;
			int firstVertTxcVert = 0;
			if (shape.getVertexAttr().Length > 1)
			{
				vertTxc = shape.getVertexAttr()[1];
				firstVertTxcVert = vertTxc.Length / 2;
			}

			if (shape.getIndices().Length > 1)
			{
				indicesTxc = shape.getIndices()[1];
			}

			int hasTexcoords = (vertTxc != null && indicesTxc != null) ? 1 : 0;
			C3DBufferGeometry.Face f = shape.getFace(faceIdx);
			java.util.ArrayList geomVerts = f.getVerticesList();
			// First index a new vertex gets: positions are appended right after the existing ones,
			// so the k-th new vertex has index faceFirstVertexOffs + k.
			int faceFirstVertexOffs = vertAttr.Length / 3;
			int numVertices = f.getEdgeCount();
			int numSideFaces = 0;
			// numSideFaces and numNewVertices size the arrays that are appended below.
			foreach (java.lang.Boolean flag in createSideFace)
			{
				if (flag.booleanValue() == wx)
				{
					++numSideFaces;
				}
			}

			int numNewVertices = 0;
			foreach (java.lang.Boolean isNew in createVertex)
			{
				if (isNew.booleanValue() == wx)
				{
					++numNewVertices;
				}
			}

			float[] newVertices = new float[3 * numNewVertices];
			// Layout of the appended index block: the optional cap's numVertices corners first,
			// then four per quad. Example: a four-corner face with three quads and a cap appends 4
			// + 12 indices and face sizes {4, 4, 4, 4}.
			int[] sideIndices = new int[numSideFaces * 4 + (unboxedCreateMainFace == 0 ? 0 : numVertices)];
			int[] sideFacesTopology = new int[numSideFaces + (unboxedCreateMainFace == 0 ? 0 : 1)];
			float[] vertTexcNew = null;
			int[] indicesTxcSideFaces = null;
			if (vertTxc != null && indicesTxc != null)
			{
				// Texcoord slots to append: one copy per new vertex, followed by four unshared
				// slots per quad.
				vertTexcNew = new float[2 * (numNewVertices + numSideFaces * 4)];
				indicesTxcSideFaces = new int[numSideFaces * 4 + (unboxedCreateMainFace == 0 ? 0 : numVertices)];
			}

			// For each corner, the vertex and texcoord index the rewired face will use: the copy
			// for duplicated corners, the existing index otherwise.
			int[] newIndicesForEdge = new int[numVertices];
			int[] newIndicesTxcForEdge = new int[numVertices];
			int newVertexCounter = 0;
			// Copies the positions, and texcoords when present, of duplicated corners in corner
			// order.
			for (int i = 0; i < numVertices; i++)
			{
				int edgeIndex = indices[f.getFirstEdgeIndex() + i];
				int texIndex = indicesTxc == null ? -1 : indicesTxc[f.getFirstEdgeIndex() + i];
				if (((java.lang.Boolean)createVertex.get(i)).booleanValue() == wx)
				{
					// transform vertices & texcoords:
					newVertices[newVertexCounter * 3 + 0] = vertAttr[edgeIndex * 3 + 0];
					newVertices[newVertexCounter * 3 + 1] = vertAttr[edgeIndex * 3 + 1];
					newVertices[newVertexCounter * 3 + 2] = vertAttr[edgeIndex * 3 + 2];
					if (vertTexcNew != null && vertTxc != null && indicesTxcSideFaces != null)
					{
						vertTexcNew[newVertexCounter * 2 + 0] = vertTxc[texIndex * 2 + 0];
						vertTexcNew[newVertexCounter * 2 + 1] = vertTxc[texIndex * 2 + 1];
						// New texcoords are appended after the existing ones, in the same order as
						// the new vertices.
						newIndicesTxcForEdge[i] = firstVertTxcVert + newVertexCounter;
					}

					newIndicesForEdge[i] = faceFirstVertexOffs + newVertexCounter;
					++newVertexCounter;
				}
				else
				{
					newIndicesForEdge[i] = edgeIndex;
					newIndicesTxcForEdge[i] = texIndex;
				}
			}

			//set new indices for main face:
			if (unboxedCreateMainFace != 0)
			{
				// The cap keeps the old vertex and texcoord indices, so it stays where the face
				// was while the face itself moves.
				for (int i = 0; i < numVertices; i++)
				{
					int edgeIndex = indices[f.getFirstEdgeIndex() + i];
					int texIndex = indicesTxc == null ? -1 : indicesTxc[f.getFirstEdgeIndex() + i];
					sideIndices[i] = edgeIndex;
					if (indicesTxcSideFaces != null)
					{
						indicesTxcSideFaces[i] = texIndex;
					}
				}

				sideFacesTopology[0] = numVertices;
			}

			// create quads for sideFaces & modify the others
			int counter = newVertexCounter;
			// Counts the quads created so far and positions each quad's size entry and indices;
			// counter walks the texcoord slots and starts after the copies of new vertices.
			int generatedTxcVertices = 0;
			Vector3Df tmpGradient = new Vector3Df();
			// calcMaxTexcoordDerivatives returns maxDeriv and is given tmpGradient, whose first
			// two components then serve as the base texcoord of every quad.
			Vector3Df maxDeriv = vertTexcNew == null ? null : f.calcMaxTexcoordDerivatives(tmpGradient);
			for (int i = 0; i < numVertices; i++)
			{
				//create Quad:
				if (((java.lang.Boolean)createSideFace.get(i)).booleanValue() == false)
				{
					continue;
				}

				float extrudeDist = trafoDirections[i].length();
				// Face sizes follow the cap entry, so each quad's entry moves one slot later when
				// a cap is created.
				sideFacesTopology[generatedTxcVertices + (unboxedCreateMainFace == 0 ? 0 : 1)] = 4;
				int edge2old = indices[f.getFirstEdgeIndex() + i];
				int edge3old = indices[f.getFirstEdgeIndex() + (i + 1) % numVertices];
				int edge0new = newIndicesForEdge[i];
				int edge1new = newIndicesForEdge[(i + 1) % numVertices];
				int dst = unboxedCreateMainFace == 0 ? 0 : numVertices;
				// Quad corner order is old i, old i+1, new i+1, new i: along the face edge and
				// back along its moved copy.
				sideIndices[dst + generatedTxcVertices * 4 + 1] = edge3old;
				sideIndices[dst + generatedTxcVertices * 4 + 0] = edge2old;
				sideIndices[dst + generatedTxcVertices * 4 + 3] = edge0new;
				sideIndices[dst + generatedTxcVertices * 4 + 2] = edge1new;
				// create quad vertices and texcoords
				if (indicesTxcSideFaces != null && vertTxc != null && indicesTxc != null && vertTexcNew != null && maxDeriv
					 != null)
				{
					// Each quad gets an axis-aligned patch. Corner 3 (new i) sits at the base,
					// corner 2 is shifted in u by the edge length, and corners 1 and 0 are shifted
					// in v by the extrusion length, both scaled by maxDeriv.c[0]. Example: base
					// (0.2, 0.5), maxDeriv.c[0] 0.1, edge length 4 and extrusion 2 give (0.2,0.7),
					// (0.6,0.7), (0.6,0.5), (0.2,0.5) for corners 0 to 3.
					vertTexcNew[(counter + 3) * 2 + 0] = tmpGradient.c[0];
					vertTexcNew[(counter + 3) * 2 + 1] = tmpGradient.c[1];
					float distU = ((Vector3Df)geomVerts.get(i)).distance((Vector3Df)geomVerts.get((i + 1) % numVertices));
					vertTexcNew[(counter + 2) * 2 + 0] = (float)(tmpGradient.c[0] + maxDeriv.c[0] * distU);
					vertTexcNew[(counter + 2) * 2 + 1] = tmpGradient.c[1];
					vertTexcNew[(counter + 1) * 2 + 0] = vertTexcNew[(counter + 2) * 2 + 0];
					vertTexcNew[(counter + 1) * 2 + 1] = (float)(tmpGradient.c[1] + maxDeriv.c[0] * extrudeDist);
					vertTexcNew[(counter + 0) * 2 + 0] = tmpGradient.c[0];
					vertTexcNew[(counter + 0) * 2 + 1] = vertTexcNew[(counter + 1) * 2 + 1];
					for (int j = 0; j < 4; j++)
					{
						indicesTxcSideFaces[dst + generatedTxcVertices * 4 + j] = firstVertTxcVert + counter + j;
					}

					counter += 4;
				}

				++generatedTxcVertices;
			}

			// Records the face's index and its first index slot as read before the splicing below.
			newFirstEdgeIndex = f.getFirstEdgeIndex();
			newFaceIdx = faceIdx;
			// re-set end indices:
			vertAttr = org.renleza.util.ArrayUtilities.append(vertAttr, newVertices);
			indices = org.renleza.util.ArrayUtilities.append(indices, sideIndices);
			faces = org.renleza.util.ArrayUtilities.append(faces, sideFacesTopology);
			if (vertTxc != null && vertTexcNew != null && indicesTxc != null && indicesTxcSideFaces != null)
			{
				indicesTxc = org.renleza.util.ArrayUtilities.append(indicesTxc, indicesTxcSideFaces);
				vertTxc = org.renleza.util.ArrayUtilities.append(vertTxc, vertTexcNew);
			}

			// Rewires the extruded face's corners to the duplicated vertices and texcoords; shared
			// corners keep their indices.
			for (int i = 0; i < numVertices; ++i)
			{
				indices[f.getFirstEdgeIndex() + i] = newIndicesForEdge[i];
				if (indicesTxc != null)
				{
					indicesTxc[f.getFirstEdgeIndex() + i] = newIndicesTxcForEdge[i];
				}
			}

			// Texcoord slots already stretched, so a slot shared by several edges is adjusted only
			// once.
			IntList recalculatedVertices = new IntList();
			// recalculate existing texcoords
			for (int edge = 0; edge < edgesToUpdate.size(); ++edge)
			{
				// edgesToUpdate has one entry per corner: null for duplicated corners, and the
				// parallel edge list for corners that keep their vertex and slide along those
				// edges.
				C3DBufferGeometry.Vertex currentVertex = shape.getVertex(faceIdx, edge);
				IntList edgesToUse = (IntList)edgesToUpdate.get(edge);
				if (edgesToUse != null && vertTxc != null)
				{
					float extrudeDist = trafoDirections[edge].length();
					recalcTexcoordGradientbased(shape, edgesToUse, vertTxc, recalculatedVertices, trafoDirections[edge], extrudeDist
												, currentVertex);
				}
			}

			// shift face vertices
			for (int j = 0; j < numVertices; j++)
			{
				// Moves every corner of the rewired face, including vertices it shares with other
				// faces, so the faces on those vertices stretch with it.
				Vector3Df up = trafoDirections[j];
				vertAttr[newIndicesForEdge[j] * 3 + 0] += up.c[0];
				vertAttr[newIndicesForEdge[j] * 3 + 1] += up.c[1];
				vertAttr[newIndicesForEdge[j] * 3 + 2] += up.c[2];
			}

			// fix adjacent face-vertices
			SortedIntMap affectedFaces = faceInsertVertices;
			// insertCounter carries the number of indices already inserted into faces processed
			// earlier and is added to every later offset, which is read from the shape before any
			// insertion.
			int[] affFaces = (int[])affectedFaces.keySet();
			int insertCounter = 0;
			float[] newTex = shape.getVertexAttr()[0];
			int[] newIndicesA = shape.getIndices()[0];
			int[] newIndicesT = hasTexcoords == 0 ? null : shape.getIndices()[1];
			// For each requested splice, finds the matching corner in the wall face and the slot
			// before or after it.
			foreach (int affFace in affFaces)
			{
				int affFaceOffset = shape.getFace(affFace).getFirstEdgeIndex();
				int affFaceEdgeCount = faces[affFace];
				java.util.List insertInfos = (java.util.List)faceInsertVertices.get(affFace);
				foreach (ExtrudeFaceState.InsertHelper info in insertInfos)
				{
					// point, point2 and point3 are the vertex indices at the corner and at its
					// successor and predecessor, read from the shape's index array.
					int point = newIndicesA[f.getFirstEdgeIndex() + info.vertexID];
					int point2 = newIndicesA[f.getFirstEdgeIndex() + (info.vertexID + 1) % f.getEdgeCount()];
					int point3 = newIndicesA[f.getFirstEdgeIndex() + MathUtilities.moduloSymmetric(info.vertexID - 1, f.getEdgeCount())];
					for (int affFaceEdgeID = 0; affFaceEdgeID < affFaceEdgeCount; ++affFaceEdgeID)
					{
						int pointOnAffFace1 = newIndicesA[affFaceEdgeID + affFaceOffset];
						int pointOnAffFace2 = newIndicesA[affFaceOffset + (affFaceEdgeID + 1) % affFaceEdgeCount];
						int pointOnAffFaceM1 = newIndicesA[affFaceOffset + (affFaceEdgeID == 0 ? affFaceEdgeCount - 1 : affFaceEdgeID
								 - 1)];
						// Together with insertType this decides whether the copy goes before the
						// matched corner (its own slot) or after it. LEFT inserts before when the
						// wall's previous corner is the face's predecessor, and RIGHT inserts
						// after when the wall's next corner is the face's successor; the other
						// cases are swapped.
						int condition = 1;

						if (info.insertType == InsertFaceType.INSERT_LEFT && pointOnAffFaceM1 == point3)
							condition = 0;

						if (info.insertType == InsertFaceType.INSERT_RIGHT && pointOnAffFace2 == point2)
							condition = 0;
						Vector3Df pointOnAffFacePos = IC3DGeometryContainerUtils.getVertexPosition(pointOnAffFace1, newTex);
						// A corner matches by vertex index, or by lying within 1e-5 of the
						// original corner position, so a different vertex at the same place also
						// matches.
						if (point == pointOnAffFace1 || ((Vector3Df)geomVerts.get(info.vertexID)).distance(pointOnAffFacePos) < 1e-5f)
						{
							if (condition == 0)
							{
								if (info.insertType == InsertFaceType.INSERT_LEFT)
								{
									info.insertPosition = affFaceEdgeID;
								}
								else
								{
									// For insertions after the corner, the slot comes from
									// getNextPointSkipOShape, which jumps past a later corner at
									// the same position.
									info.insertPosition = getNextPointSkipOShape(shape, affFace, affFaceEdgeID);
								}
							}
							else
							{
								if (info.insertType == InsertFaceType.INSERT_RIGHT)
								{
									info.insertPosition = affFaceEdgeID;
								}
								else
								{
									info.insertPosition = getNextPointSkipOShape(shape, affFace, affFaceEdgeID);
								}
							}

							Vector3Df affFaceVertexPos = IC3DGeometryContainerUtils.getVertexPosition(newIndicesA[info.insertPosition 
									+ affFaceOffset], newTex);
							Vector3Df insertFaceVertexPos = IC3DGeometryContainerUtils.getVertexPosition(newIndicesA[f.getFirstEdgeIndex
									() + info.vertexID], newTex);
							// The distance from the corner at the insert position to the current
							// corner is the tie-breaker when several insertions share a position.
							info.distance = affFaceVertexPos.distance(insertFaceVertexPos);
							insertFaceVertexPos = IC3DGeometryContainerUtils.getVertexPosition(newIndicesForEdge[info.vertexID], vertAttr
									);
							if (vertTxc != null && newIndicesT != null)
							{
								C3DBufferGeometry.Face affectedFace = shape.getFace(affFace);
								// The copy's texcoords are extrapolated in the wall face at the
								// moved position; if extrapolation gives null, zeros are kept.
								Vector3Df texcoords = affectedFace.extrapolateTexcoord(insertFaceVertexPos, IC3DGeometryContainerUtils.getVertexPosition(
										newIndicesA[affFaceEdgeID + affFaceOffset], newTex), affFaceEdgeID);
								info.txcNew = new float[2];
								if (texcoords != null)
								{
									info.txcNew[0] = texcoords.c[0];
									info.txcNew[1] = texcoords.c[1];
								}
							}

							break;
						}
					} //end for each vertex of affected face
				}

				// needs to be processed in geomcontainer order to handle situation where
				// a face is appended twice (e.g. if extruded from plane):
				java.util.Collections.sort(insertInfos, new ExtrudeFaceState.InsertHelperComparator(this));
				// patch new vertices into the corresponding affected faces & create the new edges 
				foreach (ExtrudeFaceState.InsertHelper info in insertInfos)
				{
					// Each insertion adds one to insertCounter, so later insertions into this face
					// and the following ones land one slot further on. Example: with a zero
					// counter, two copies for a face starting at 10, both at position 2, go to
					// slots 12 and 13.
					indices = org.renleza.util.ArrayUtilities.insert(indices, newIndicesForEdge[info.vertexID], info.insertPosition
							 + insertCounter + affFaceOffset);
					// add texcoord
					if (hasTexcoords != 0)
					{
						// Each spliced corner gets its own new texcoord slot at the end of the
						// texcoord array.
						vertTxc = org.renleza.util.ArrayUtilities.append(vertTxc, info.txcNew);
						indicesTxc = org.renleza.util.ArrayUtilities.insert(indicesTxc, vertTxc.Length / 2 - 1, info.insertPosition
								 + insertCounter + affFaceOffset);
					}

					++insertCounter;
				}

				faces[affFace] += insertInfos.size();
			}

			// The new faces take the extruded face's material; they are numbered from the shape's
			// current face count, one per entry of sideFacesTopology.
			int newMat = org.renleza.lib3d2.buffers.C3DMaterialUtilities.getMaterialIndex(facesTypes, faceIdx);
			IntList pushFacesToMaterial = new IntList();
			for (int pushed = 0; pushed < sideFacesTopology.Length; ++pushed)
			{
				pushFacesToMaterial.add(pushed + shape.getFaceCount());
			}

			// assign back gencontainer:
			generatedData = new C3DGeometryData(vertAttr, vertTxc, indices, indicesTxc, faces, null, sourceData.getFaces()[1], sourceData.getMaterials()
					);
			generatedData = org.renleza.lib3d2.buffers.C3DMaterialUtilities.assignMaterial(generatedData, pushFacesToMaterial.toSimpleArray(), newMat);
		}

		/// <summary>
		/// Stretches texcoords along edges that a corner which keeps its vertex slides on; txc2 is
		/// that corner's slot and txc1 the far end's. The texcoord difference, scaled by
		/// extrudeDist over the edge length, is added when the move lengthens the edge (the
		/// far-end-to-v vector points along direction) and subtracted otherwise. Example: edge
		/// length 4, far end (0,0), v (0,1), extrudeDist 2 away from the far end: v's texcoord
		/// becomes (0,1.5).
		/// </summary>
		private static void recalcTexcoordGradientbased(IShape shape, IntList edgesToUse, float[] txc, IntList alreadyModified, Vector3Df direction
					, float extrudeDist, C3DBufferGeometry.Vertex v)
		{
			for (int i = 0; i < edgesToUse.size(); ++i)
			{
				C3DBufferGeometry.Edge edge = shape.getComponents().getEdges()[edgesToUse.get(i)];
				Vector3Df vertex2;
				Vector3Df vertex1;
				int txc1;
				int txc2;
				if (edge.getVertex(0) == v)
				{
					vertex2 = edge.getVertex(1).getPosition(tmpVecsRecalcTexcoordGradientbased[0]);
					vertex1 = edge.getVertex(0).getPosition(tmpVecsRecalcTexcoordGradientbased[1]);
					txc1 = edge.getTexcoordIndex(1);
					txc2 = edge.getTexcoordIndex(0);
				}
				else
				{
					vertex2 = edge.getVertex(0).getPosition(tmpVecsRecalcTexcoordGradientbased[0]);
					vertex1 = edge.getVertex(1).getPosition(tmpVecsRecalcTexcoordGradientbased[1]);
					txc1 = edge.getTexcoordIndex(0);
					txc2 = edge.getTexcoordIndex(1);
				}

				// Skips slots already changed, so a slot shared by several edges or corners moves
				// only once per createGeometry call.
				if (alreadyModified.contains(txc2))
				{
					continue;
				}

				float scaleFactor = vertex2.distance(vertex1);
				Vector3Df grad = vertex1.sub(vertex2, tmpVecsRecalcTexcoordGradientbased[2]);
				int cond = grad.dot(direction) > 0f ? 1 : 0;
				if (cond != 0)
				{
					txc[txc2 * 2 + 0] += ((txc[txc2 * 2 + 0] - txc[txc1 * 2 + 0]) * extrudeDist) / scaleFactor;
					txc[txc2 * 2 + 1] += ((txc[txc2 * 2 + 1] - txc[txc1 * 2 + 1]) * extrudeDist) / scaleFactor;
				}
				else
				{
					txc[txc2 * 2 + 0] -= ((txc[txc2 * 2 + 0] - txc[txc1 * 2 + 0]) * extrudeDist) / scaleFactor;
					txc[txc2 * 2 + 1] -= ((txc[txc2 * 2 + 1] - txc[txc1 * 2 + 1]) * extrudeDist) / scaleFactor;
				}

				alreadyModified.add(txc2);
			}
		}

		/// <summary>
		/// Returns the corner after j, unless a later corner, checked from j+1 through j+count-2,
		/// sits within 1e-6 of corner j; then the corner after that duplicate is returned. Example:
		/// six corners with corners 1 and 4 at the same place and j = 1 give 5 instead of 2.
		/// </summary>
		public static int getNextPointSkipOShape(IShape shape, int faceIdx2, int j)
		{
			C3DBufferGeometry.Face face = shape.getFace(faceIdx2);
			Vector3Df p0 = face.getVertex(j).getPosition(null);
			for (int i2 = 1; i2 < face.getEdgeCount() - 1; i2++)
			{
				int n = (j + i2) % face.getEdgeCount();
				Vector3Df p1 = face.getVertex(n).getPosition(null);
				if (p0.distance(p1) < 1e-6f)
				{
					return (n + 1) % face.getEdgeCount();
				}
			}

			return (j + 1) % face.getEdgeCount();
		}

		/// <summary>
		/// Texcoord change per unit of distance between two index-array slots: (tex(index1) -
		/// tex(index0)) / |p(index1) - p(index0)|. Example: texcoords (0,0) and (1,0.5) on points 2
		/// apart give (0.5, 0.25). The value is copied into grad, which is allocated when null.
		/// </summary>
		public virtual Vector3Df calcTexcoordGradient(float[] vertices, int[] indices, float[] txc, int[] indicesTxc, int index0, int index1, Vector3Df
																			 grad)
		{
			if (grad == null)
			{
				grad = new Vector3Df();
			}

			int texTri1 = indicesTxc[index0];
			int texTri2 = indicesTxc[index1];
			int point1 = indices[index0];
			int point2 = indices[index1];
			var tex1 = IC3DGeometryContainerUtils.getTexcoord(texTri1, txc, tmp1calcTxc);
			var tex2 = IC3DGeometryContainerUtils.getTexcoord(texTri2, txc, tmp2calcTxc);
			var ap = IC3DGeometryContainerUtils.getVertexPosition(point1, vertices, tmp3calcTxc);
			var cp = IC3DGeometryContainerUtils.getVertexPosition(point2, vertices, tmp4calcTxc);
			float factor = 1.0f / ap.distance(cp);
			grad.set(tex2.sub(tex1, tmp3calcTxc).mul(factor, tmp4calcTxc));
			return grad;
		}

		public virtual C3DGeometryData getSourceData()
		{
			return sourceData;
		}

		public virtual C3DGeometryData getGeneratedData()
		{
			return generatedData;
		}

		/// <summary>
		/// Classification used by transformVertices; filled on its first call and rebuilt after
		/// degenerate fixes.
		/// </summary>
		private SortedIntMap vertexClassificationCached;
		/// <summary>
		/// Face object for which connectedFacesCached and connectedEdgesCached were built.
		/// </summary>
		private C3DBufferGeometry.Face currentlyCachedFace;

		/// <summary>
		/// Builds both geometry sets from the shape's current arrays; deepCopyArrays is called only
		/// on sourceData, and both caches start empty.
		/// </summary>
		public ExtrudeFaceState(IShape shape, int faceIdx, bool forceFaceCreation, bool useLowTreshhold)
		{
			int unboxedForceFaceCreation = ((int)(forceFaceCreation ? 1 : 0));
			int unboxedUseLowTreshhold = ((int)(useLowTreshhold ? 1 : 0));
			this.vertexClassificationCached = null;
			this.currentlyCachedFace = null;
			var _g248 = shape;
			// The snapshot is deep-copied at once, because transformVertices later edits the
			// shape's vertex array in place.
			this.sourceData = new C3DGeometryData(_g248.getVertexAttr(), _g248.getIndices(), _g248.getFaces(), _g248.getMaterials());
			this.sourceData.deepCopyArrays();
			this.generatedData = new C3DGeometryData(_g248.getVertexAttr(), _g248.getIndices(), _g248.getFaces(), _g248.getMaterials());
			this.shape = shape;
			this.faceIdx = faceIdx;
			this.newFaceIdx = faceIdx;
			this.forceFaceCreation = unboxedForceFaceCreation != 0;
			this.useLowTreshhold = unboxedUseLowTreshhold != 0;
		}

		/// <summary>
		/// Retargets the state to another face and drops the generated result; currentlyCachedFace
		/// and vertexClassificationCached are left unchanged.
		/// </summary>
		public virtual void resetState(int faceIndex)
		{
			faceIdx = faceIndex;
			newFaceIdx = faceIndex;
			generatedData = null;
		}

		/// <summary>
		/// Proposes extrusion directions from the classified corners. Each parallel or antiparallel
		/// edge gives its direction. A corner without such edges gives, for each wall face, the
		/// direction lying in that wall and perpendicular to its intersection line with the face
		/// plane. Candidates are clustered at 100°, 50°, 25° and 3°. The averages of clusters with
		/// more than two members, and of every 3° cluster, are kept unless they lie within 30° of
		/// one already kept, either sign.
		/// </summary>
		public static java.util.List calcPossibleHtExtrudeDirections(SortedIntMap classifications, IShape shape
										   , Vector3Df fNormal)
		{
			java.util.ArrayList candidates = new java.util.ArrayList();
			java.util.ArrayList potentialExtrudeDirections = new java.util.ArrayList();
			// Each distinct vertex index of the face contributes once.
			foreach (ExtrudeFaceState.VertexClassification v in classifications.values())
			{
				IntList all = new IntList();
				all.addAll(v.orthoEdgesD1Idx);
				all.addAll(v.orthoEdgesD2Idx);
				for (int j = 0; j < all.size(); ++j)
				{
					C3DBufferGeometry.Edge edge = shape.getEdge(all.get(j));
					C3DBufferGeometry.Vertex s = edge.getVertex(0);
					C3DBufferGeometry.Vertex sucessor = edge.getVertex(1);
					// The direction is vertex 0 minus vertex 1 as stored, so its sign varies;
					// clustering ignores sign.
					Vector3Df edgeDir = s.getPosition(tmpVecsCalcPossibleHtExtrudeDirections[0]).sub(sucessor.getPosition(tmpVecsCalcPossibleHtExtrudeDirections[1])).normalize();
					candidates.add(new Vector3Df(edgeDir));
				}

				// Walls are used only when the corner has no parallel or antiparallel edges.
				if (all.size() == 0)
				{
					IntList faces = new IntList();
					faces.addAll(v.orthoFaceIdxLeft);
					faces.addAll(v.orthoFaceIdxRight);
					for (int j = 0; j < faces.size(); ++j)
					{
						C3DBufferGeometry.Face potentialRotationFace = shape.getFace(faces.get(j));
						// rotate axis 
						Vector3Df fNormal1 = fNormal.cross(potentialRotationFace.getNormal(), null);
						// fNormal crossed with the wall normal runs along the line where the two
						// planes meet; crossing that again with the wall normal gives the
						// direction within the wall perpendicular to that line.
						fNormal1 = fNormal1.cross(potentialRotationFace.getNormal(), fNormal1).normalize();
						candidates.add(fNormal1);
					}
				}
			}

			// The four passes share the candidate vectors, and clusterDirections may negate them
			// in place, so later passes can see flipped signs.
			potentialExtrudeDirections.add(clusterDirections(candidates, highTreshhold * 2f));
			potentialExtrudeDirections.add(clusterDirections(candidates, highTreshhold));
			potentialExtrudeDirections.add(clusterDirections(candidates, highTreshhold / 2f));
			ExtrudeFaceState.ClusterResult res = clusterDirections(candidates, lowTreshhold);
			potentialExtrudeDirections.add(res);
			// candidates is emptied and reused as the output list; the cluster results hold their
			// own copies.
			candidates.clear();
			// the following code joins similar clusters to one:
			float thirtym = (float)System.Math.Cos(MathUtilities.deg2rad(30f));
			// Results are visited from the coarsest pass to the finest, so a broad average is kept
			// first and finer ones within 30° of it are dropped.
			foreach (ExtrudeFaceState.ClusterResult result in potentialExtrudeDirections)
			{
				for (int i = 0; i < result.classes.size(); i++)
				{
					if (((java.util.ArrayList)result.classes.get(i)).size() > 2 || result == res)
					{
						Vector3Df classesAvg = (Vector3Df)result.classesAvg.get(i);
						int was = 0;
						foreach (Vector3Df curC in candidates)
						{
							// thirtym = cos 30° ≈ 0.866; the absolute value makes opposite
							// directions count as the same.
							if (System.Math.Abs(classesAvg.dot(curC)) > thirtym)
							{
								was = 1;
								break;
							}
						}

						if (was == 0)
						{
							candidates.add(classesAvg);
						}
					}
				}
			}

			return candidates;
		}

		/// <summary>
		/// Returns true only for a planar face in which every corner has a parallel or antiparallel
		/// edge and no corner has any other attached edge.
		/// </summary>
		public virtual bool shouldOnlyTransform(C3DBufferGeometry.Face f, Vector3Df extrudeDirection, bool useLowTreshhold, IShape shape)
		{
			int unboxedUseLowTreshhold = ((int)(useLowTreshhold ? 1 : 0));
			if (!f.isPlanar())
			{
				return false;
			}

			SortedIntMap vertexClassifications = classifyVertices(f, extrudeDirection, unboxedUseLowTreshhold != 0, false);
			if (hasOrthogonalAttachedEdges(vertexClassifications) && hasNoNonorthogonalAttachedEdges(vertexClassifications))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Threshold angle in degrees for this state's mode.
		/// </summary>
		public virtual float getTreshold()
		{
			return !this.useLowTreshhold ? highTreshhold : lowTreshhold;
		}

		/// <summary>
		/// Computes target positions, not offsets. Each vertex of each face in newFacePlanes is
		/// cast along the attached edge (not one of that face's) closest to the plane normal and
		/// within 50° of it, or along extrudeDirection when none qualifies. The ray's hit on the
		/// face's plane is stored by vertex index. A parallel or too oblique ray stores the
		/// original position unless an entry already exists, while a later face's hit overwrites an
		/// earlier one.
		/// </summary>
		public static SortedIntMap/*<Vector3Df>*/ calculateTrafoDirectionsMulti(Vector3Df extrudeDirection, SortedIntMap/*<Planef>*/ newFacePlanes, SortedIntMap/*<IntList>*/ vertex2faces, SortedIntMap/*<IntList>*/ vertex2Edges, IShape shape)
		{
			SortedIntMap result = new SortedIntMap/*<Vector3Df>*/();
			float cosHalfLimit = (float)System.Math.Cos(MathUtilities.deg2rad(highTreshhold));
			int[] affectedFaces = (int[])newFacePlanes.keySet();
			int newFaceCount = affectedFaces.Length;
			for (int i = 0; i < newFaceCount; i++)
			{
				int fidx = affectedFaces[i];
				var f = shape.getFace(fidx);
				Planef pl = (Planef)newFacePlanes.get(fidx);
				for (int j = 0; j < f.getEdgeCount(); ++j)
				{
					C3DBufferGeometry.Vertex vertex = f.getVertex(j);
					Vector3Df pos = vertex.getPosition(null);
					Vector3Df dir = extrudeDirection;
					// Only edges listed for this vertex in vertex2Edges are candidates; without a
					// list the vertex uses extrudeDirection.
					IntList edges = (IntList)vertex2Edges.get(vertex.getIndex());
					float maxDot = float.MinValue;
					if (edges != null)
					{
						for (int edgeIdx = 0; edgeIdx < edges.size(); ++edgeIdx)
						{
							int edge = edges.get(edgeIdx);
							// Edges of the face being placed are excluded.
							if (f.hasEdgeIdx(edge))
							{
								continue;
							}

							var edgeObj = shape.getEdge(edge);
							Vector3Df p1 = edgeObj.getVertex(0).getPosition(null);
							Vector3Df dir1 = p1.sub(edgeObj.getVertex(1).getPosition(null));
							dir1.normalize();
							float dot = pl.normal.dot(dir1);
							// The test is signed, so an edge stored pointing away from the plane
							// normal never qualifies.
							if (dot > maxDot && dot > cosHalfLimit)
							{
								maxDot = dot;
								dir = dir1;
							}
						}
					}

					IntersectionUtilities.RayPlane3DResult plIsec = new IntersectionUtilities.RayPlane3DResult();
					IntersectionUtilities.rayPlane(pos, dir, pl.normal, pl.d, plIsec);
					if (plIsec.type == IntersectionUtilities.RayPlane3DResult.Type.PARALLEL || System.Math.Abs(pl.normal.dot(dir
								)) < cosHalfLimit)
					{
						// A position already set by an earlier face is not reset to the original
						// one.
						if (!result.containsKey(vertex.getIndex()))
						{
							result.put(vertex.getIndex(), pos);
						}
					}
					else
					{
						// A hit overwrites any earlier entry for this vertex.
						result.put(vertex.getIndex(), plIsec.point);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Per-vertex directions for calculateTrafoDirections. A corner with parallel or
		/// antiparallel edges follows the normalized sum of those edges, each oriented away from
		/// it. Any other corner follows the line where two planes through it meet: its left and
		/// right walls, or in their place the plane holding the face edge and the extrusion axis.
		/// Coinciding planes give the extrusion axis projected into the plane; parallel planes or a
		/// missing classification give direction. With useLowTreshhold every entry is direction
		/// itself.
		/// </summary>
		public static Vector3Df[] calculateTrafoDirectionsNormalized(Vector3Df direction, Vector3Df center, Vector3Df newNormal, C3DBufferGeometry.Face f, SortedIntMap/*<VertexClassification>*/ classes, IShape shape, bool forceFaceCreation, bool useLowTreshhold)
		{
			int unboxedUseLowTreshhold = ((int)(useLowTreshhold ? 1 : 0));
			int numVertices = f.getEdgeCount();
			Vector3Df[] trafoDirections = new Vector3Df[numVertices];
			if (unboxedUseLowTreshhold != 0)
			{
				for (int i = 0; i < numVertices; i++)
				{
					trafoDirections[i] = direction;
				}

				return trafoDirections;
			}

			// normal here is the unit extrusion axis, used to build the edge planes below.
			Vector3Df normal = direction.normalize(null);
			// vertices with orthogonal attached edges follow the average of those edges, pointing away from the vertex
			for (int j = 0; j < numVertices; j++)
			{
				var v = f.getGeometry().getVertex(f.getIndex(), j);
				ExtrudeFaceState.VertexClassification classification = (ExtrudeFaceState.VertexClassification)classes.get(v.getIndex());
				Vector3Df pos = v.getPosition(tmpVecsCalculateTrafoDirections[0]);
				// A corner without a classification or without parallel edges is left null for the
				// second loop.
				if (classification != null && classification.orthoEdgesD1Idx.size() + classification.orthoEdgesD2Idx.size() > 0)
				{
					Vector3Df edgeSum = tmpVecsCalculateTrafoDirections[1];
					edgeSum.set(0f, 0f, 0f);
					for (int k = 0; k < 2; k++)
					{
						IntList edgeList = k != 0 ? classification.orthoEdgesD2Idx : classification.orthoEdgesD1Idx;
						for (int e = 0; e < edgeList.size(); e++)
						{
							C3DBufferGeometry.Edge edge = shape.getEdge(edgeList.get(e));
							Vector3Df start = edge.getVertex(0).getPosition(null);
							Vector3Df edgeDir = start.sub(edge.getVertex(1).getPosition(null));
							edgeDir.normalize();
							// The edge is reversed when it starts at this corner (by position,
							// within 1e-5), so each summand points away from the corner.
							if (start.distance(pos) < 1e-5f)
							{
								edgeDir.negate(edgeDir);
							}

							edgeSum.add(edgeDir, edgeSum);
						}
					}

					edgeSum.normalize();
					trafoDirections[j] = new Vector3Df(edgeSum);
				}
			}

			// The sign of the intersection line is not fixed, and that does no harm because
			// calculateTrafoDirections scales by a signed distance.
			IntersectionUtilities.PlanePlane3DResult planeIntersection = new IntersectionUtilities.PlanePlane3DResult();
			for (int j = 0; j < numVertices; j++)
			{
				if (trafoDirections[j] == null)
				{
					var v = f.getGeometry().getVertex(f.getIndex(), j);
					ExtrudeFaceState.VertexClassification v2 = (ExtrudeFaceState.VertexClassification)classes.get(v.getIndex()
							);
					// No classification: use direction unchanged.
					if (v2 == null)
					{
						trafoDirections[j] = new Vector3Df(direction);
						continue;
					}

					Vector3Df firstVert = v.getPosition(tmpVecsCalculateTrafoDirections[0]);
					var prev = f.getGeometry().getVertex(f.getIndex(), MathUtilities.moduloSymmetric(j - 1, numVertices)).getPosition(tmpVecsCalculateTrafoDirections
							[1]);
					var next = f.getGeometry().getVertex(f.getIndex(), MathUtilities.moduloSymmetric(j + 1, numVertices)).getPosition(tmpVecsCalculateTrafoDirections
							[2]);
					Vector3Df plNormalA = null;
					Vector3Df plNormalB = null;
					// Only the first wall on each side is used.
					if (v2.orthoFaceIdxLeft.size() > 0)
					{
						plNormalA = shape.getFace(v2.orthoFaceIdxLeft.get(0)).getNormal();
					}

					if (v2.orthoFaceIdxRight.size() > 0)
					{
						plNormalB = shape.getFace(v2.orthoFaceIdxRight.get(0)).getNormal();
					}

					if (plNormalA == null)
					{
						// prev minus corner, crossed with the extrusion axis, is the normal of the
						// plane holding that face edge and the axis; the right side does the same
						// with next.
						plNormalA = prev.sub(firstVert, tmpVecsCalculateTrafoDirections[3]).normalize().cross(normal, tmpVecsCalculateTrafoDirections[4]);
					}

					if (plNormalB == null)
					{
						plNormalB = next.sub(firstVert, tmpVecsCalculateTrafoDirections[3]).normalize().cross(normal, tmpVecsCalculateTrafoDirections[5]);
					}

					Vector3Df intsecN = null;
					if (plNormalA == null && plNormalB == null)
					{
						intsecN = direction;
					}
					else
					{
						// Both planes pass through the corner itself.
						IntersectionUtilities.planePlaneIntersect3D(plNormalA, firstVert, plNormalB, firstVert, planeIntersection);
						if (planeIntersection.type == IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING)
						{
							intsecN = planeIntersection.direction;
						}
						else
						{
							if (planeIntersection.type == IntersectionUtilities.PlanePlane3DResult.Type.COINCIDE && plNormalA !=
									 null)
							{
								Vector3Df e0 = plNormalA.cross(normal, null).normalize();
								intsecN = e0.cross(plNormalA, null).normalize();
							}
							else
							{
								intsecN = direction;
							}
						}
					}

					trafoDirections[j] = new Vector3Df(intsecN);
				}

				// Ensures a non-null entry for every corner.
				if (trafoDirections[j] == null)
					trafoDirections[j] = new Vector3Df(direction);
			}

			return trafoDirections;
		}

		public virtual SortedIntMap getVertexClassificationCached()
		{
			return vertexClassificationCached;
		}

		/// <summary>
		/// Moves the extruded face by direction. The classification is computed once and cached,
		/// and the offsets come from calculateTrafoDirections. When the shape has textures, each
		/// corner of a neighbouring face that sits on one of the face's vertices gets texcoords
		/// extrapolated in that face at the moved position, and NaN results are skipped. Offsets
		/// with NaN components are skipped too. findAndFixDegenerates runs next: after a hit the
		/// shape takes generatedData and the face is reclassified; otherwise the shape is just
		/// updated.
		/// </summary>
		public virtual void transformVertices(Vector3Df direction, Vector3Df center, Vector3Df[] trafoDirectionsNormalized)
		{
			float[] vertices = shape.getVertexAttr()[0];
			C3DBufferGeometry.Face f = shape.getFace(faceIdx);
			int startIdx = f.getFirstEdgeIndex();
			int numVertices = shape.getFaces()[0][faceIdx];
			Vector3Df dir = direction.normalize(null);
			// The cache is not keyed by direction, so later calls reuse the first call's
			// classification until a degenerate fix rebuilds it.
			if (vertexClassificationCached == null)
			{
			   vertexClassificationCached = classifyVertices(f, dir, useLowTreshhold, false);
			}

			SortedIntMap /*<VertexClassification>*/ vertexClassifications = vertexClassificationCached;
			Vector3Df[] trafoDirections = calculateTrafoDirections(trafoDirectionsNormalized, direction, center, null, f, forceFaceCreation
					, useLowTreshhold);
			// calculated vertices adjacent to other faces:
			if (shape.hasTextures())
			{
				// facesToProcess gathers every face at any corner (each classification's
				// connectedFaces), once each; verticesInUse lists the corner vertices in face
				// order.
				IntList facesToProcess = new IntList();
				IntList verticesInUse = new IntList();
				for (int j = 0; j < shape.getFaces()[0][faceIdx]; ++j)
				{
					C3DBufferGeometry.Vertex v = f.getGeometry().getVertex(f.getIndex(), j);
					verticesInUse.add(v.getIndex());
					ExtrudeFaceState.VertexClassification c;
					// may be null, when no directions can be calculated:
					c = (ExtrudeFaceState.VertexClassification)vertexClassifications.get(v.getIndex());
					if (c != null)
					{
						facesToProcess.addAllIfUnique(c.connectedFaces);
					}
				}

				SortedIntMap proc = new SortedIntMap();
				// proc maps texcoord slots to their new values.
				for (int i = 0; i < facesToProcess.size(); ++i)
				{
					if (facesToProcess.get(i) == faceIdx)
					{
						continue;
					}

					var fc = shape.getFace(facesToProcess.get(i));
					int startFce = fc.getFirstEdgeIndex();
					for (int processE = 0; processE < fc.getEdgeCount(); ++processE)
					{
						var ve = fc.getVertex(processE);
						// Only corners of the neighbour that are also corners of the extruded face
						// are updated.
						if (!verticesInUse.contains(ve.getIndex()))
						{
							continue;
						}

						// verticesInUse is in corner order, so its position picks the corner's
						// offset; for a vertex used twice the first corner's offset is taken.
						Vector3Df dd = trafoDirections[verticesInUse.indexOf(ve.getIndex())];
						Vector3Df pos = ve.getPosition(tmpVecsTransformVertices[0]);
						Vector3Df secA = pos.add(dd, tmpVecsTransformVertices[1]);
						Vector3Df tex;
						tex = fc.extrapolateTexcoord(secA, pos, processE);
						int faceVert = shape.getIndices()[1][startFce + processE];
						// Keyed by texcoord slot, so a slot shared by several faces keeps the
						// value from the last face processed.
						proc.put(faceVert, tex);
					}
				}

				float[] texCoords = shape.getVertexAttr()[1];
				int[] loc = (int[])proc.keySet();
				int locSize = loc.Length;
				for (int i = 0; i < locSize; ++i)
				{
					int ix = loc[i];
					// A NaN extrapolation leaves the old texcoords in place.
					if (java.lang.Float.isNaN(((Vector3Df)proc.get(ix)).c[0]) || java.lang.Float.isNaN(((Vector3Df)proc.get(ix)).c[1]))
					{
						continue;
					}

					texCoords[ix * 2 + 0] = ((Vector3Df)proc.get(ix)).c[0];
					texCoords[ix * 2 + 1] = ((Vector3Df)proc.get(ix)).c[1];
				}
			}

			// shift actual faces vertices
			for (int j = 0; j < numVertices; j++)
			{
				// Indices come from the shape's current arrays, so the face's own corner order
				// decides which offset each vertex gets.
				var index3 = 3 * shape.getIndices()[0][startIdx + j];
				Vector3Df up = trafoDirections[j];
				// A whole offset is skipped when any of its components is NaN; the vertex then
				// stays where it is.
				if (!java.lang.Float.isNaN(up.c[0]) && !java.lang.Float.isNaN(up.c[1]) && !java.lang.Float.isNaN(up.c[2]))
				{
					vertices[index3 + 0] += up.c[0];
					vertices[index3 + 1] += up.c[1];
					vertices[index3 + 2] += up.c[2];
				}
			}

			// Called with onlyRemove and removeColinear both false, so only direction hits are
			// found, and each is fixed with insertions into neighbouring faces.
			bool recalcTopology = findAndFixDegenerates(false, false);
			if (recalcTopology)
			{
				// The fixes changed the topology, so the whole generated set is pushed and the
				// face is reclassified.
				shape.set(generatedData, sourceData.getMaterials());
				vertexClassificationCached = classifyVertices(f, dir, useLowTreshhold, false);
			}
			else
			{
				// No topology change: the vertex array was edited in place, so an update is
				// enough.
				shape.update();
			}

			return;
		}

		public virtual void resetCurrentlyCachedFace()
		{
			this.currentlyCachedFace = null;
		}

		/// <summary>
		/// Creates the first extruded geometry for faceIdx, moved by the normalized
		/// extrudeDirection times amount. It builds per-corner flags (createPoints: duplicate the
		/// vertex) and per-edge flags (sideFaces: edge j to j+1 gets a quad). It then repairs them
		/// so each duplicated corner is closed on both sides by a quad or a wall, records walls
		/// that must receive the new corners, decides on a cap face, and passes the plan to
		/// createGeometry.
		/// </summary>
		public virtual void performInitialExtrusion(Vector3Df extrudeDirection, Vector3Df center, float amount, Vector3Df[] trafoDirectionsNormalized)
		{
			var sideFaces = new java.util.ArrayList();
			var createPoints = new java.util.ArrayList();
			var currentFace = shape.getFace(faceIdx);
			SortedIntMap vertexClassification = classifyVertices(currentFace, extrudeDirection, useLowTreshhold, false);
			var faceInsertVertices = new SortedIntMap/*<List<InsertHelper>>*/();
			// The offsets carry the extrusion length; with useLowTreshhold every corner moves by
			// exactly that vector.
			Vector3Df[] trafoDirections = calculateTrafoDirections(trafoDirectionsNormalized, extrudeDirection.normalize(null).mul(amount),
								center, null, currentFace, forceFaceCreation, useLowTreshhold);
			// create main face (if, and only if, all vertices in the face have  same
			// properties) + determine, where to add information
			bool createMainFace = true;
			// Stays 1 only if every corner touches a face almost coplanar with the extruded one;
			// in that case no cap face is made.
			int forceCreationOfFaces = 1;
			// find out, where to add information
			for (int j = 0; j < currentFace.getEdgeCount(); j++)
			{
				C3DBufferGeometry.Vertex currentVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), j);
				ExtrudeFaceState.VertexClassification type = (ExtrudeFaceState.VertexClassification)vertexClassification.get(currentVertex.getIndex());
				C3DBufferGeometry.Vertex successorVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), (j + 1) % currentFace.getEdgeCount());
				// createPoints[j] says whether corner j's vertex is duplicated; sideFaces[j] says
				// whether the edge from corner j to j+1 gets a quad.
				createPoints.add(java.lang.Boolean.valueOf(shouldCreateEdge(type)));
				sideFaces.add(java.lang.Boolean.valueOf(shouldCreateFace(type, (ExtrudeFaceState.VertexClassification)vertexClassification.get(successorVertex
							.getIndex()))));
			}

			// check for discrepancies in inserting face vertices and create if required:
			for (int j = 0; j < currentFace.getEdgeCount(); j++)
			{
				C3DBufferGeometry.Vertex currentVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), j);
				ExtrudeFaceState.VertexClassification type = (ExtrudeFaceState.VertexClassification)vertexClassification.get(currentVertex.getIndex());
				// A duplicated corner needs something closing it on each side. Where neither a
				// quad nor a left wall exists, the predecessor edge gets a quad and its start
				// corner is duplicated; on the right the successor edge gets a quad and the next
				// corner is duplicated. Later iterations of this loop see these changes, so
				// duplication can spread around the face.
				int isCreateVertex1 = ((java.lang.Boolean)createPoints.get(j)).booleanValue() ? 1 : 0;
				if (isCreateVertex1 != 0)
				{
					int pi = MathUtilities.moduloSymmetric(j - 1, currentFace.getEdgeCount());
					int isNI = MathUtilities.moduloSymmetric(j + 1, currentFace.getEdgeCount());
					int createFacePredOfVertex = ((java.lang.Boolean)sideFaces.get(pi)).booleanValue() ? 1 : 0;
					int createSuccOfVertex = ((java.lang.Boolean)sideFaces.get(j)).booleanValue() ? 1 : 0;
					if (createFacePredOfVertex == 0 && type.getFirstOrthoFaceIdxLeft() == -1)
					{
						sideFaces.set(pi, java.lang.Boolean.TRUE);
						createPoints.set(pi, java.lang.Boolean.TRUE);
					}

					if (createSuccOfVertex == 0 && type.getFirstOrthoFaceIdxRight() == -1)
					{
						sideFaces.set(j, java.lang.Boolean.TRUE);
						createPoints.set(isNI, java.lang.Boolean.TRUE);
					}
				} // end test prev face and suc face vertex
			}

			for (int j = 0; j < currentFace.getEdgeCount(); j++)
			{
				C3DBufferGeometry.Vertex currentVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), j);
				ExtrudeFaceState.VertexClassification type = (ExtrudeFaceState.VertexClassification)vertexClassification.get(currentVertex.getIndex());
				if (((java.lang.Boolean)createPoints.get(j)).booleanValue())
				{
					// A duplicated corner is registered with its left wall as INSERT_LEFT and its
					// right wall as INSERT_RIGHT; the first and last branches do the same, whether
					// the two walls are one face or two.
					if (type.getFirstOrthoFaceIdxLeft() != -1 && type.getFirstOrthoFaceIdxLeft() == type.getFirstOrthoFaceIdxRight())
					{
						addFaceInsertHelper(faceInsertVertices, type.getFirstOrthoFaceIdxLeft(), InsertFaceType.INSERT_LEFT, j);
						addFaceInsertHelper(faceInsertVertices, type.getFirstOrthoFaceIdxRight(), InsertFaceType.INSERT_RIGHT, j);
					}
					else

					if (type.getFirstOrthoFaceIdxLeft() != -1 && type.getFirstOrthoFaceIdxRight() == -1)
					{
						addFaceInsertHelper(faceInsertVertices, type.getFirstOrthoFaceIdxLeft(), InsertFaceType.INSERT_LEFT, j);
					}
					else

					if (type.getFirstOrthoFaceIdxRight() != -1 && type.getFirstOrthoFaceIdxLeft() == -1)
					{
						addFaceInsertHelper(faceInsertVertices, type.getFirstOrthoFaceIdxRight(), InsertFaceType.INSERT_RIGHT, j);
					}
					else

					if (type.getFirstOrthoFaceIdxRight() != -1 && type.getFirstOrthoFaceIdxLeft() != -1)
					{
						addFaceInsertHelper(faceInsertVertices, type.getFirstOrthoFaceIdxLeft(), InsertFaceType.INSERT_LEFT, j);
						addFaceInsertHelper(faceInsertVertices, type.getFirstOrthoFaceIdxRight(), InsertFaceType.INSERT_RIGHT, j);
					}
				}

				// The cap face is made only when every edge has a quad.
				if (((java.lang.Boolean)sideFaces.get(j)).booleanValue() == false)
				{
					createMainFace = false;
				}

				if (type.connectedToCoplanarFace == false)
				{
					forceCreationOfFaces = 0;
				}
			}

			if (forceCreationOfFaces != 0)
			{
				createMainFace = false;
			}

			// With a cap the new corners stay in the extruded face alone, so no wall gets a
			// splice.
			if (createMainFace)
			{
				faceInsertVertices.clear();
			}

			// Overrides the plan: every corner is duplicated, every edge gets a quad and nothing
			// is spliced; createMainFace keeps its earlier value.
			if (forceFaceCreation)
			{
				//modify sideFaces to make it look nice
				for (int j = 0; j < sideFaces.size(); ++j)
				{
					sideFaces.set(j, java.lang.Boolean.TRUE);
					createPoints.set(j, java.lang.Boolean.TRUE);
					faceInsertVertices.clear();
				}
			}

			// An edge the face walks twice, in the same or the opposite direction, gets no quad on
			// either occurrence. This runs after the cap decision, so a cap can still be made.
			for (int j = 0; j < currentFace.getEdgeCount() - 1; ++j)
			{
				int faceSuccIndex = MathUtilities.moduloSymmetric(j + 1, currentFace.getEdgeCount());
				var currVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), j);
				var succVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), faceSuccIndex);
				for (int j2 = j + 1; j2 < currentFace.getEdgeCount(); ++j2)
				{
					int faceSuccIndex2 = MathUtilities.moduloSymmetric(j2 + 1, currentFace.getEdgeCount());
					var currVertex2 = currentFace.getGeometry().getVertex(currentFace.getIndex(), j2);
					var succVertex2 = currentFace.getGeometry().getVertex(currentFace.getIndex(), faceSuccIndex2);
					if (currVertex == currVertex2 && succVertex == succVertex2 || currVertex == succVertex2 && currVertex2 == succVertex)
					{
						sideFaces.set(j, java.lang.Boolean.FALSE);
						sideFaces.set(j2, java.lang.Boolean.FALSE);
					}
				}
			}

			// One entry per corner: null when the corner is duplicated, otherwise the parallel and
			// antiparallel edges whose texcoords createGeometry stretches.
			java.util.ArrayList oldNewIdx = new java.util.ArrayList();
			for (int j = 0; j < createPoints.size(); ++j)
			{
				if (((java.lang.Boolean)createPoints.get(j)).booleanValue() == false)
				{
					var edgeVertex = currentFace.getGeometry().getVertex(currentFace.getIndex(), j);
					ExtrudeFaceState.VertexClassification cv = (ExtrudeFaceState.VertexClassification)vertexClassification.get(
							edgeVertex.getIndex());
					IntList toProc = new IntList(cv.orthoEdgesD1Idx.toSimpleArray());
					toProc.addAll(cv.orthoEdgesD2Idx);
					oldNewIdx.add(toProc);
				}
				else

				{
					oldNewIdx.add(null);
				}
			}

			// The result lands in generatedData, which doInternal pushes into the shape.
			createGeometry(sideFaces, createPoints, faceInsertVertices, createMainFace, oldNewIdx, trafoDirections);
			return;
		}

		/// <summary>
		/// Same gradient, read from a container's first position and texcoord arrays.
		/// </summary>
		public virtual Vector3Df calcTexcoordGradient(IC3DGeometryContainer c, int index0, int index1, Vector3Df grad)
		{
			return calcTexcoordGradient(c.getVertexAttr()[0], c.getIndices()[0], c.getVertexAttr()[1], c.getIndices()[1], index0, index1, grad);
		}

		/// <summary>
		/// Restores the snapshot taken at construction, together with its own materials.
		/// </summary>
		protected internal override IShapeOperationState undoInternal()
		{
			shape.set(sourceData);
			return this;
		}

		/// <summary>
		/// Pushes the generated result with the snapshot's materials.
		/// </summary>
		protected internal override IShapeOperationState doInternal()
		{
			shape.set(generatedData, sourceData.getMaterials());
			return this;
		}

		/// <summary>
		/// Orders degenerate fixes by face index and then by corner position; findAndFixDegenerates
		/// relies on this order to apply running offsets per face.
		/// </summary>
		internal class DegenerateResolveHelperComparator : java.lang.Object, java.util.Comparator
		{
			internal ExtrudeFaceState owner;

			public virtual int compare(ExtrudeFaceState.DegenerateResolveHelper o1, ExtrudeFaceState.DegenerateResolveHelper o2)
			{
				if (o1.modifyFaceIdx != o2.modifyFaceIdx)
				{
					java.lang.Integer faceIdx1 = new java.lang.Integer(o1.modifyFaceIdx);
					return faceIdx1.compareTo(new java.lang.Integer(o2.modifyFaceIdx));
				}

				if (o1.position != o2.position)
				{
					java.lang.Integer position1 = new java.lang.Integer(o1.position);
					return position1.compareTo(new java.lang.Integer(o2.position));
				}

				return 0;
			}

			internal DegenerateResolveHelperComparator(ExtrudeFaceState owner)
			{
				this.owner = owner;
				return;
			}

			/// <summary>
			/// Untyped entry point used by Collections.sort; it casts and delegates.
			/// </summary>
			public virtual int compare(object obj1, object obj2)
			{
				return compare((ExtrudeFaceState.DegenerateResolveHelper)obj1, (ExtrudeFaceState.DegenerateResolveHelper)obj2);
			}

			bool java.util.Comparator.equals(object a) => java.lang.Object.instancehelper_equals((object)this, a);

			public virtual java.util.Comparator thenComparing(java.util.Comparator a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92((java.util.Comparator)this, a);

			public virtual java.util.Comparator reversed() => java.util.Comparator.__n0fc25931f46fc65a052dbe47((java.util.Comparator)this);

			public virtual java.util.Comparator thenComparing(java.util.function.Function a, java.util.Comparator b) => java.util.Comparator.__n992a14a2cb15bee3f22bad92((java.util.Comparator)this, a, b);

			public virtual java.util.Comparator thenComparing(java.util.function.Function a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92((java.util.Comparator)this, a);

			public virtual java.util.Comparator thenComparingInt(java.util.function.ToIntFunction a) => java.util.Comparator.__nb04b953c84fde04b7646fdaf((java.util.Comparator)this, a);

			public virtual java.util.Comparator thenComparingLong(java.util.function.ToLongFunction a) => java.util.Comparator.__na9863834c1fecd6e3862a9ac((java.util.Comparator)this, a);

			public virtual java.util.Comparator thenComparingDouble(java.util.function.ToDoubleFunction a) => java.util.Comparator.__nf585929e0bbd59de4c59f838((java.util.Comparator)this, a);
		}

		internal class InsertHelperComparator : java.lang.Object, java.util.Comparator
		{
			internal ExtrudeFaceState owner;

			internal InsertHelperComparator(ExtrudeFaceState owner)
			{
				this.owner = owner;
				return;
			}

			/// <summary>
			/// Ascending insert position; on a tie the larger distance comes first, so after
			/// insertion one after another the farther vertex precedes the nearer one in the wall
			/// face.
			/// </summary>
			public virtual int compare(ExtrudeFaceState.InsertHelper o1, ExtrudeFaceState.InsertHelper o2)
			{
				if (o1.insertPosition == o2.insertPosition)
				{
					java.lang.Float distance2 = new java.lang.Float(o2.distance);
					return distance2.compareTo(new java.lang.Float(o1.distance));
				}

				java.lang.Integer insertPosition1 = new java.lang.Integer(o1.insertPosition);
				return insertPosition1.compareTo(new java.lang.Integer(o2.insertPosition));
			}

			public virtual int compare(object obj1, object obj2)
			{
				return compare((ExtrudeFaceState.InsertHelper)obj1, (ExtrudeFaceState.InsertHelper)obj2);
			}

			bool java.util.Comparator.equals(object a) => java.lang.Object.instancehelper_equals((object)this, a);

			public virtual java.util.Comparator thenComparing(java.util.Comparator a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92((java.util.Comparator)this, a);

			public virtual java.util.Comparator reversed() => java.util.Comparator.__n0fc25931f46fc65a052dbe47((java.util.Comparator)this);

			public virtual java.util.Comparator thenComparing(java.util.function.Function a, java.util.Comparator b) => java.util.Comparator.__n992a14a2cb15bee3f22bad92((java.util.Comparator)this, a, b);

			public virtual java.util.Comparator thenComparing(java.util.function.Function a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92((java.util.Comparator)this, a);

			public virtual java.util.Comparator thenComparingInt(java.util.function.ToIntFunction a) => java.util.Comparator.__nb04b953c84fde04b7646fdaf((java.util.Comparator)this, a);

			public virtual java.util.Comparator thenComparingLong(java.util.function.ToLongFunction a) => java.util.Comparator.__na9863834c1fecd6e3862a9ac((java.util.Comparator)this, a);

			public virtual java.util.Comparator thenComparingDouble(java.util.function.ToDoubleFunction a) => java.util.Comparator.__nf585929e0bbd59de4c59f838((java.util.Comparator)this, a);
		}

		/// <summary>
		/// Result of clusterDirections: classes[i] holds the members of cluster i, and
		/// classesAvg[i] holds its normalized average.
		/// </summary>
		internal class ClusterResult : java.lang.Object
		{
			internal java.util.ArrayList classes;

			internal java.util.ArrayList classesAvg;

			internal ClusterResult()
			{
				this.classes = new java.util.ArrayList();
				this.classesAvg = new java.util.ArrayList();
			}
		}

		/// <summary>
		/// One queued change to a face's corner list: either removal of the corner at position, or
		/// insertion of vertex index with texcoord slot texIndex (-1 when the shape has none) at
		/// position.
		/// </summary>
		internal class DegenerateResolveHelper : java.lang.Object
		{
			internal bool shouldRemove;

			internal int modifyFaceIdx;

			internal int position;

			internal int index;

			internal int texIndex;

			internal ExtrudeFaceState owner;

			internal DegenerateResolveHelper(ExtrudeFaceState owner, bool shouldRemove, int modifyFaceIdx, int position, int index, int texIndex)
			{
				int unboxedShouldRemove = ((int)(shouldRemove ? 1 : 0));
				this.owner = owner;
				this.shouldRemove = unboxedShouldRemove != 0;
				this.modifyFaceIdx = modifyFaceIdx;
				this.position = position;
				this.index = index;
				this.texIndex = texIndex;
			}
		}

		/// <summary>
		/// Side on which a corner is spliced into a wall face; values() returns a copy, so callers
		/// cannot change the shared array.
		/// </summary>
		internal sealed class InsertFaceType : java.lang.Enum
		{
			public static ExtrudeFaceState.InsertFaceType INSERT_LEFT;

			public static ExtrudeFaceState.InsertFaceType INSERT_RIGHT;

			public static ExtrudeFaceState.InsertFaceType INSERT_REPLACE;

			public static ExtrudeFaceState.InsertFaceType INSERT_NOINSERT;

			private static ExtrudeFaceState.InsertFaceType[] enumValues;

			private InsertFaceType(string str, int i) : base(str, i)
			{
			}

			public static ExtrudeFaceState.InsertFaceType[] values()
			{
				return (ExtrudeFaceState.InsertFaceType[])enumValues.Clone();
			}

			public static ExtrudeFaceState.InsertFaceType valueOf(string name)
			{
				return (ExtrudeFaceState.InsertFaceType)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<ExtrudeFaceState.InsertFaceType>.Value, name);
			}

			static InsertFaceType()
			{
				INSERT_LEFT = new ExtrudeFaceState.InsertFaceType("INSERT_LEFT", 0);
				INSERT_RIGHT = new ExtrudeFaceState.InsertFaceType("INSERT_RIGHT", 1);
				INSERT_REPLACE = new ExtrudeFaceState.InsertFaceType("INSERT_REPLACE", 2);
				INSERT_NOINSERT = new ExtrudeFaceState.InsertFaceType("INSERT_NOINSERT", 3);
				enumValues = new ExtrudeFaceState.InsertFaceType[] { INSERT_LEFT, INSERT_RIGHT, INSERT_REPLACE, INSERT_NOINSERT};
			}
		}

		/// <summary>
		/// Splice request for one wall face: vertexID is the corner position in the extruded face,
		/// insertPosition the slot found in the wall, distance the tie-breaker for sorting, and
		/// txcNew the texcoords of the inserted corner.
		/// </summary>
		internal class InsertHelper : java.lang.Object
		{
			internal ExtrudeFaceState.InsertFaceType insertType;
			internal int vertexID;
			internal int insertPosition;
			internal float distance;
			internal float[] txcNew;

			public InsertHelper()
			{
			}
		}

		internal class PlaneDescriptionPair : java.lang.Object
		{
			internal Planef p1;

			internal Planef p2;

			internal PlaneDescriptionPair(Planef p1, Planef p2)
			{
				this.p1 = p1;
				this.p2 = p2;
			}
		}

		/// <summary>
		/// Per-corner result of classifyVertices. orthoEdgesD1Idx and orthoEdgesD2Idx hold absolute
		/// indices of attached edges parallel and antiparallel to the extrusion, and numOtherEdges
		/// counts the rest. orthoFaceIdxLeft and orthoFaceIdxRight hold the walls along the
		/// predecessor and successor edges, connectedFaces every other face at the vertex, and
		/// allEdges every counted edge.
		/// </summary>
		internal class VertexClassification : java.lang.Object
		{
			public int numOtherEdges;
			public IntList orthoFaceIdxLeft;
			public IntList orthoFaceIdxRight;
			public IntList connectedFaces;
			public bool connectedToCoplanarFace;
			public IntList orthoEdgesD1Idx;
			public IntList orthoEdgesD2Idx;
			public IntList allEdges;

			/// <summary>
			/// -1 when there is no right wall; callers compare against -1.
			/// </summary>
			public virtual int getFirstOrthoFaceIdxRight()
			{
				if (orthoFaceIdxRight.size() > 0)
				{
					return orthoFaceIdxRight.get(0);
				}

				return -1;
			}

			public virtual int getFirstOrthoFaceIdxLeft()
			{
				if (orthoFaceIdxLeft.size() > 0)
				{
					return orthoFaceIdxLeft.get(0);
				}

				return -1;
			}

			internal VertexClassification(IntList orthoEdgesD1Idx, IntList orthoEdgesD2Idx,
										  int numOtherEdges, IntList orthoFaceIdxLeft, IntList orthoFaceIdxRight, bool
										  connectedToCoplanarFace, IntList connectedFaces, IntList allEdges)
			{
				int unboxedConnectedToCoplanarFace = ((int)(connectedToCoplanarFace ? 1 : 0));
				this.orthoEdgesD1Idx = orthoEdgesD1Idx;
				this.orthoEdgesD2Idx = orthoEdgesD2Idx;
				this.numOtherEdges = numOtherEdges;
				this.orthoFaceIdxLeft = orthoFaceIdxLeft;
				this.orthoFaceIdxRight = orthoFaceIdxRight;
				this.connectedToCoplanarFace = unboxedConnectedToCoplanarFace != 0;
				this.connectedFaces = connectedFaces;
				this.allEdges = allEdges;
			}

			/// <summary>
			/// Prefers a parallel edge, then an antiparallel one, and returns -1 when there are
			/// none.
			/// </summary>
			public virtual int getFirstOrthoEdge()
			{
				if (orthoEdgesD1Idx.size() > 0)
				{
					return orthoEdgesD1Idx.get(0);
				}
				else if (orthoEdgesD2Idx.size() > 0)
				{
					return orthoEdgesD2Idx.get(0);
				}
				else
				{
					return -1;
				}
			}
		}
	}
}
