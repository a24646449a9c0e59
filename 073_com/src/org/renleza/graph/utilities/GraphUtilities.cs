/*
 * Builds and cleans up a graph of positioned nodes and edges from mesh faces, then finds and
 * splits edge crossings. addGeometryToGraph turns each face's vertex loop into edges and can
 * record which tracked mesh edge became which graph edge in a caller-supplied map.
 * combineIntersectingNodes merges nearly coincident nodes and drops duplicate edges.
 * findSelfIntersectionsSorted gathers crossings per edge, ordered along the edge, and
 * splitOnIntersectionsAdvanced consumes that map to cut edges at shared crossing nodes. Each
 * rewiring step calls updateEdgesMap so map entries follow replaced edges, and several static
 * scratch vectors are shared between calls.
 */
using System;

using org.renleza.collections;
using org.renleza.graph.utilities;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using IKVM.Attributes;


namespace org.renleza.graph.utilities
{
	/// <summary>
	/// Stateless helpers plus static scratch objects; the scratch objects are shared by every
	/// caller of the static methods.
	/// </summary>
	[Modifiers(Modifiers.Super, true)]
    internal class GraphUtilities : java.lang.Object
	{
        public GraphUtilities()
		{
		}

		/// <summary>
		/// Allocates the shared default position delegate and the scratch vectors and result reused
		/// by the intersection code.
		/// </summary>
		static GraphUtilities()
		{
			graphNodePositionDelegate = new GraphUtilities.GraphnodePositionDelegate();
			tmpRes = new IntersectionUtilities.SegmentSegment3DResult();
			tmpVec = new Vector3Df();
			l1pt1Tmp = new Vector3Df();
			l1pt2Tmp = new Vector3Df();
			l2pt1Tmp = new Vector3Df();
			l2pt2Tmp = new Vector3Df();
		}

        /// <summary>
        /// Overload that passes a null face filter, so every face of the geometry is added.
        /// </summary>
        public static void addGeometryToGraph(GraphModel g, IC3DGeometryContainer geometry, bool closeLoop, FastLoopExtractor.INodePositionDelegate positions, GraphFactory factory, java.util.Set edgesToTrack, java.util.Map edgeMap)
		{
			bool flag = closeLoop;
			GraphUtilities.addGeometryToGraph(g, geometry, flag, positions, factory, edgesToTrack, edgeMap, null);
		}

		/// <summary>
		/// Two passes follow. First, every node closer than tolerance to an earlier node is mapped
		/// to a surviving representative, and edges touching mapped nodes are rebuilt against the
		/// representatives. Second, edges joining the same two nodes in either direction are
		/// reduced to one.
		/// </summary>
		public static void combineIntersectingNodes(GraphModel g, FastLoopExtractor.INodePositionDelegate positions, GraphFactory factory, java.util.Map edgeMap, bool keepDuplicateEdgesFromMap)
		{
			// Absolute distance in the units of the node positions; a node within 0.001 of an
			// earlier node is merged into it.
			float tolerance = 0.001f;
			java.util.HashSet visitedNodes = new java.util.HashSet();
			java.util.HashMap nodesToDelete = new java.util.HashMap();
			for (java.util.Iterator enumerator = g.nodes().iterator(); enumerator.hasNext();)
			{
				IGMNode n1 = (IGMNode)enumerator.next();
				Vector3Df p1 = positions.getPosition(n1);
				// Marking n1 visited before the inner loop means each unordered pair is compared
				// only once, and n1 is never compared with itself.
				visitedNodes.add(n1);
				for (java.util.Iterator enumerator2 = g.nodes().iterator(); enumerator2.hasNext();)
				{
					IGMNode n2 = (IGMNode)enumerator2.next();
					if (visitedNodes.contains(n2) || nodesToDelete.containsKey(n2))
					{
						continue;
					}
					Vector3Df p2 = positions.getPosition(n2);
					if (p1.distance(p2) < tolerance)
					{
						// Chains collapse to one survivor: with A, B and C all within tolerance
						// and visited in that order, B maps to A and C maps to A. A representative
						// has already been visited, so it can never become a key itself and is
						// never removed.
						nodesToDelete.put(n2, nodesToDelete.containsKey(n1) ? nodesToDelete.get(n1) : n1);
					}
				}
			}
			java.util.ArrayList edgesToDelete = new java.util.ArrayList();
			java.util.ArrayList edgesToAdd = new java.util.ArrayList();
			for (java.util.Iterator enumerator3 = g.edges().iterator(); enumerator3.hasNext();)
			{
				IGMEdge e = (IGMEdge)enumerator3.next();
				IGMNode node = (IGMNode)nodesToDelete.get(e.getFromGMNode());
				IGMNode node2 = (IGMNode)nodesToDelete.get(e.getToGMNode());
				// Only edges that touch a merged node are replaced; the replacement keeps its
				// unmerged ends.
				if (node != null || node2 != null)
				{
					IGMEdge edge = factory.createEdge((node == null) ? e.getFromGMNode() : node, (node2 == null) ? e.getToGMNode() : node2);
					edgesToDelete.add(e);
					edgesToAdd.add(edge);
					// Moves every map entry that held the old edge onto its replacement, so
					// tracked edges still resolve after the rewrite.
					GraphUtilities.updateEdgesMap(edgeMap, e, edge);
				}
			}
			// Old edges are removed and their replacements added before the merged nodes are
			// removed, so no remaining edge refers to a removed node.
			g.removeEdges((IGMEdge[])edgesToDelete.toArray(new IGMEdge[0]));
			g.addEdges((IGMEdge[])edgesToAdd.toArray(new IGMEdge[0]));
			g.removeNodes((IGMNode[])nodesToDelete.keySet().toArray(new IGMNode[0]));
			// The list is reused for the duplicate-edge pass.
			edgesToDelete.clear();
			java.util.HashSet processedEdges = new java.util.HashSet();
			for (java.util.Iterator enumerator6 = g.edges().iterator(); enumerator6.hasNext();)
			{
				IGMEdge e2 = (IGMEdge)enumerator6.next();
				processedEdges.add(e2);
				// With keepDuplicateEdgesFromMap set, an edge that some map entry points at is
				// never deleted as a duplicate and is not used to delete others.
				if (keepDuplicateEdgesFromMap && edgeMap.containsValue(e2))
				{
					continue;
				}
				for (java.util.Iterator enumerator7 = g.edges().iterator(); enumerator7.hasNext();)
				{
					IGMEdge e3 = (IGMEdge)enumerator7.next();
					if (processedEdges.contains(e3))
					{
						continue;
					}
					// Direction is ignored: A→B and B→A count as the same connection.
					if ((e2.getFromGMNode() == e3.getFromGMNode() && e2.getToGMNode() == e3.getToGMNode()) || (e2.getToGMNode() == e3.getFromGMNode() && e2.getFromGMNode() == e3.getToGMNode()))
					{
						if (keepDuplicateEdgesFromMap && edgeMap.containsValue(e3))
						{
							continue;
						}
						edgesToDelete.add(e3);
						// Map entries that held the deleted duplicate are redirected to the edge
						// that stays.
						GraphUtilities.updateEdgesMap(edgeMap, e3, e2);
					}
				}
			}
			g.removeEdges((IGMEdge[])edgesToDelete.toArray(new IGMEdge[0]));
		}

		/// <summary>
		/// Tests every unordered pair of edges once and returns a map from each edge that has at
		/// least one crossing to its list of IntersectionDescriptionEdge, sorted by distance from
		/// that edge's from-node. Edges with no crossings have no entry.
		/// </summary>
		public static java.util.Map findSelfIntersectionsSorted(GraphModel model, FastLoopExtractor.INodePositionDelegate nodePositions, bool use3Dtests, bool noEqualIntersections)
		{
			java.util.HashMap intersectionsPerEdge = new java.util.HashMap();
			java.util.HashSet processedEdges = new java.util.HashSet();
			// Reused across every pair to avoid allocation; anything kept from it is copied first.
			IntersectionUtilities.SegmentSegment3DResult res = new IntersectionUtilities.SegmentSegment3DResult();
			for (java.util.Iterator firstEdgesIt = model.edges().iterator(); firstEdgesIt.hasNext(); )
			{
				IGMEdge firstEdge = (IGMEdge)firstEdgesIt.next();
				processedEdges.add(firstEdge);
				Vector3Df p1 = nodePositions.getPosition(firstEdge.getFromGMNode());
				Vector3Df p2 = nodePositions.getPosition(firstEdge.getToGMNode());
				for (java.util.Iterator secondEdgesIt = model.edges().iterator(); secondEdgesIt.hasNext();)
				{
					IGMEdge secondEdge = (IGMEdge)secondEdgesIt.next();
					if (processedEdges.contains(secondEdge))
					{
						continue;
					}
					Vector3Df p3 = nodePositions.getPosition(secondEdge.getFromGMNode());
					Vector3Df p4 = nodePositions.getPosition(secondEdge.getToGMNode());
					Vector3Df intersection = null;
					if (use3Dtests)
					{
						res = IntersectionUtilities.segmentSegment3D(p1, p2, p3, p4, res);
						// A 3D hit must be within the intersection threshold and must not merely
						// share a vertex. When noEqualIntersections is set, EQUAL results are also
						// rejected.
						if (res.isBelowTreshhold() && (object)res.type != (object)IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX && (!noEqualIntersections || (object)res.type != (object)IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL))
						{
							intersection = res.getMidPoint(null);
						}
					}
					else
					{
						intersection = GraphUtilities.lineIntersectionHeightInterpolation(p1, p2, p3, p4);
						// lineIntersectionHeightInterpolation fills the shared tmpRes whenever it
						// returns a point, so res then holds the flattened XZ test for this pair.
						res = GraphUtilities.tmpRes;
					}
					if (intersection != null)
					{
						// Each crossing is recorded twice, once per edge, with that edge's own
						// start as the sort origin and the other edge in e2. Both records hold the
						// same intersection object.
						IntersectionDescriptionEdge res2 = new IntersectionDescriptionEdge();
						// Copied because res is overwritten by the next pair.
						res2.intersectionResult = new IntersectionUtilities.SegmentSegment3DResult(res);
						res2.intersectionPosition = intersection;
						res2.lineStartPosition = p1;
						res2.e2 = secondEdge;
						java.util.List edgeIntersections = (java.util.List)intersectionsPerEdge.get(firstEdge);
						if (edgeIntersections == null)
						{
							edgeIntersections = new java.util.ArrayList();
							intersectionsPerEdge.put(firstEdge, edgeIntersections);
						}
						edgeIntersections.add(res2);
						IntersectionDescriptionEdge res3 = new IntersectionDescriptionEdge();
						res3.intersectionResult = new IntersectionUtilities.SegmentSegment3DResult(res);
						res3.intersectionPosition = intersection;
						res3.lineStartPosition = p3;
						res3.e2 = firstEdge;
						java.util.List edgeIntersections2 = (java.util.List)intersectionsPerEdge.get(secondEdge);
						if (edgeIntersections2 == null)
						{
							edgeIntersections2 = new java.util.ArrayList();
							intersectionsPerEdge.put(secondEdge, edgeIntersections2);
						}
						edgeIntersections2.add(res3);
					}
				}
			}
			for (java.util.Iterator edgeSortIt = intersectionsPerEdge.values().iterator(); edgeSortIt.hasNext();)
			{
				java.util.List descriptionOfEdge = (java.util.List)edgeSortIt.next();
				// Sorting uses IntersectionDescriptionEdge.compareTo, so the crossings of each
				// edge end up ordered from its from-node toward its to-node.
				java.util.Collections.sort(descriptionOfEdge);
			}
			return intersectionsPerEdge;
		}

        /// <summary>
        /// Overload that rejects EQUAL results as crossings.
        /// </summary>
        public static java.util.Map findSelfIntersectionsSorted(GraphModel model, FastLoopExtractor.INodePositionDelegate nodePositions, bool use3Dtests)
		{
			bool flag = use3Dtests;
			return GraphUtilities.findSelfIntersectionsSorted(model, nodePositions, flag, true);
		}

		/// <summary>
		/// Expects the sorted map from findSelfIntersectionsSorted, with a non-empty list per edge.
		/// Each listed edge is replaced by a chain running from-node → crossing nodes in order →
		/// to-node, and the original edge is removed. One node is created per crossing position, so
		/// the two edges that cross are cut at the same node.
		/// </summary>
		public static void splitOnIntersectionsAdvanced(FastLoopExtractor.INodePositionDelegate nodePositions, GraphModel modelNew, java.util.Map intersections, GraphFactory factory, java.util.Map edgesMap)
		{
			java.util.HashMap intersectionNodes = new java.util.HashMap();
			java.util.HashSet nodesToDelete = new java.util.HashSet();
			for (java.util.Iterator edgeIt = intersections.keySet().iterator(); edgeIt.hasNext(); )
			{
				IGMEdge edge = (IGMEdge)edgeIt.next();
				java.util.List intersectionsForEdge = (java.util.List)intersections.get(edge);
				IGMNode currentNode = edge.getFromGMNode();
				for (java.util.Iterator descIt = intersectionsForEdge.iterator(); descIt.hasNext(); )
				{
					IntersectionDescriptionEdge desc = (IntersectionDescriptionEdge)descIt.next();
					if (desc.intersectionResult == null)
					{
						continue;
					}
					IntersectionUtilities.SegmentSegment3DResult intersection = desc.intersectionResult;
					// Collinear and identical overlaps give no single crossing point, so they add
					// no split.
					if ((object)intersection.type == (object)IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR || (object)intersection.type == (object)IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL)
					{
						continue;
					}
					// Both descriptions of a crossing carry the same position object, so the
					// second edge to reach it finds the node created by the first.
					IGMNode node = (IGMNode)intersectionNodes.get(desc.intersectionPosition);
					if (node == null)
					{
						node = factory.createNode();
						nodePositions.setPosition(node, desc.intersectionPosition);
						modelNew.addNode(node);
						intersectionNodes.put(desc.intersectionPosition, node);
					}
					// A T-junction lying on this edge's from-node, within 1E-06, makes the new
					// crossing node take that node's place: the chain starts there and the
					// from-node is removed at the end.
					if ((object)intersection.type == (object)IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION && nodePositions.getPosition(edge.getFromGMNode()).distance(intersection.tJunctionVec) <= 1E-06f)
					{
						nodesToDelete.add(edge.getFromGMNode());
						currentNode = node;
					}
					else
					{
						IGMEdge newEdge = factory.createEdge(currentNode, node);
						modelNew.addEdges(new IGMEdge[]
						{
							newEdge
						});
						// Only the first call can match, because it already redirects every entry
						// holding the original edge. Tracked entries therefore end on the first
						// piece of the chain.
						GraphUtilities.updateEdgesMap(edgesMap, edge, newEdge);
						currentNode = node;
					}
				}
				// The last sorted description decides how the chain closes, even if it was skipped
				// above.
				IntersectionUtilities.SegmentSegment3DResult lastIntersection = ((IntersectionDescriptionEdge)intersectionsForEdge.get(intersectionsForEdge.size() - 1)).intersectionResult;
				// A T-junction at the to-node lets the last crossing node stand in for it, so no
				// closing edge is added and the to-node is removed.
				if ((object)lastIntersection.type == (object)IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION && nodePositions.getPosition(edge.getToGMNode()).distance(lastIntersection.tJunctionVec) <= 1E-06f)
				{
					nodesToDelete.add(edge.getToGMNode());
				}
				else
				{
					IGMEdge newEdge2 = factory.createEdge(currentNode, edge.getToGMNode());
					modelNew.addEdges(new IGMEdge[]
					{
						newEdge2
					});
					GraphUtilities.updateEdgesMap(edgesMap, edge, newEdge2);
				}
				modelNew.removeEdges(new IGMEdge[]
				{
					edge
				});
			}
			// Removal is deferred until all edges are rebuilt, because a replaced end node may
			// still appear in other edges' descriptions.
			modelNew.removeNodes((IGMNode[])nodesToDelete.toArray(new IGMNode[0]));
        }

		/// <summary>
		/// Uses only the first index, face and vertex arrays. Vertices are flat xyz triples, and
		/// each face is a run of numVertsPerFace[face] indices. For face indices [4,7,9] this adds
		/// edges 4-7 and 7-9, plus 9-4 when closeLoop is set. Adjacent faces that share a side each
		/// add an edge for it.
		/// </summary>
		public static void addGeometryToGraph(GraphModel g, IC3DGeometryContainer geometry, bool closeLoop, FastLoopExtractor.INodePositionDelegate positions, GraphFactory factory, java.util.Set edgesToTrack, java.util.Map edgeMap, IntList faceFilter)
		{
			int[] indices = geometry.getIndices()[0];
			int[] numVertsPerFace = geometry.getFaces()[0];
			float[] points = geometry.getVertexAttr()[0];
			int offset = 0;
			int pointCount = points.Length / 3;
			// Caches the node created for each vertex index, so a vertex shared by several faces
			// becomes a single node.
			java.util.ArrayList pointToNodeMapping = new java.util.ArrayList(pointCount);
			for (int mi = 0; mi < pointCount; mi++)
			{
				pointToNodeMapping.add(null);
			}
			for (int face = 0; face < numVertsPerFace.Length; face++)
			{
				// Skipped faces still advance offset, so later faces read their own indices.
				if (faceFilter != null && !faceFilter.contains(face))
				{
					offset += numVertsPerFace[face];
				}
				else
				{
					int endIndex = offset + numVertsPerFace[face];
					IGMNode prevNode = null;
					IGMNode firstNode = null;
					int firstPointIndex = -1;
					int prevPointIndex = -1;
					while (offset < endIndex)
					{
						int pointIndex = indices[offset];
						IGMNode thisNode = (IGMNode)pointToNodeMapping.get(pointIndex);
						if (firstPointIndex == -1)
						{
							firstPointIndex = pointIndex;
						}
						if (thisNode == null)
						{
							Vector3Df vec = new Vector3Df(points[pointIndex * 3], points[pointIndex * 3 + 1], points[pointIndex * 3 + 2]);
							thisNode = factory.createNode();
							positions.setPosition(thisNode, vec);
							pointToNodeMapping.set(pointIndex, thisNode);
							g.addNode(thisNode);
						}
						if (prevNode != null)
						{
							IGMEdge newEdge = factory.createEdge(prevNode, thisNode);
							g.addEdges(new IGMEdge[]
							{
								newEdge
							});
							// Tracked mesh edges are matched by vertex indices in either order and
							// mapped to the new graph edge.
							C3DBufferGeometry.Edge matchingEdge = GraphUtilities.findMatchingEdge(edgesToTrack, prevPointIndex, pointIndex);
							if (matchingEdge != null)
							{
								edgeMap.put(matchingEdge, newEdge);
							}
						}
						else
						{
							firstNode = thisNode;
						}
						prevNode = thisNode;
						prevPointIndex = pointIndex;
						offset++;
					}
					if (closeLoop)
					{
						IGMEdge newEdge2 = factory.createEdge(prevNode, firstNode);
						g.addEdges(new IGMEdge[]
						{
							newEdge2
						});
						C3DBufferGeometry.Edge matchingEdge2 = GraphUtilities.findMatchingEdge(edgesToTrack, prevPointIndex, firstPointIndex);
						if (matchingEdge2 != null)
						{
							edgeMap.put(matchingEdge2, newEdge2);
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear scan; returns the first tracked edge with the same two vertex indices in either
		/// order, or null when none matches or the set is null.
		/// </summary>
		private static C3DBufferGeometry.Edge findMatchingEdge(java.util.Set edgesToTrack, int index1, int index2)
		{
            if (edgesToTrack == null)
			{
				return null;
			}
			for (java.util.Iterator enumerator = edgesToTrack.iterator(); enumerator.hasNext(); )
			{
				C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)enumerator.next();
				if ((edge.getVertexIndex(0) == index1 && edge.getVertexIndex(1) == index2) || (edge.getVertexIndex(1) == index1 && edge.getVertexIndex(0) == index2))
				{
					return edge;
				}
			}
			return null;
		}

		public static Vector3Df lineIntersectionHeightInterpolation(Vector3Df l1pt1, Vector3Df l1pt2, Vector3Df l2pt1, Vector3Df l2pt2)
		{
			Vector3Df result;
			// Segments that share an endpoint object are treated as not crossing; this checks for
			// the same object, not equal coordinates.
			if ((object)l1pt1 == (object)l2pt1 || (object)l1pt1 == (object)l2pt2 || (object)l1pt2 == (object)l2pt1 || (object)l1pt2 == (object)l2pt2)
			{
				result = null;
			}
			else
			{
				// Flattened copies go into static scratch vectors so the caller's points keep
				// their heights.
				GraphUtilities.l1pt1Tmp.set(l1pt1);
				GraphUtilities.l1pt2Tmp.set(l1pt2);
				GraphUtilities.l2pt1Tmp.set(l2pt1);
				GraphUtilities.l2pt2Tmp.set(l2pt2);
				GraphUtilities.l1pt1Tmp.c[1] = 0.0f;
				GraphUtilities.l1pt2Tmp.c[1] = 0.0f;
				GraphUtilities.l2pt1Tmp.c[1] = 0.0f;
				GraphUtilities.l2pt2Tmp.c[1] = 0.0f;
				IntersectionUtilities.SegmentSegment3DResult res;
				// The result lands in the shared tmpRes, which findSelfIntersectionsSorted reads
				// back after this call.
				res = IntersectionUtilities.segmentSegment3D(GraphUtilities.l1pt1Tmp, GraphUtilities.l1pt2Tmp, GraphUtilities.l2pt1Tmp, GraphUtilities.l2pt2Tmp, GraphUtilities.tmpRes);
				if (res.isBelowTreshhold())
				{
					Vector3Df theoreticalIntersection;
					theoreticalIntersection = res.getMidPoint(null);
					Vector3Df secondLineP;
					secondLineP = new Vector3Df(l2pt1.c[0], 0.0f, l2pt1.c[2]);
					Vector3Df secondLineP2;
					secondLineP2 = new Vector3Df(l2pt2.c[0], 0.0f, l2pt2.c[2]);
					float d;
					d = secondLineP.distance(secondLineP2);
					float dcurrent;
					dcurrent = secondLineP.distance(theoreticalIntersection);
					float percentage;
					// The fraction of the way from l2pt1 to l2pt2 in the XZ plane, used as the
					// weight for l2pt2's height.
					percentage = (float)dcurrent / (float)d;
					float realHeight;
					realHeight = (float)((float)l2pt2.c[1] * percentage + (float)l2pt1.c[1] * (1f - percentage));
					Vector3Df firstLineP;
					firstLineP = new Vector3Df(l1pt1.c[0], 0.0f, l1pt1.c[2]);
					Vector3Df firstLineP2;
					firstLineP2 = new Vector3Df(l1pt2.c[0], 0.0f, l1pt2.c[2]);
					d = firstLineP.distance(firstLineP2);
					dcurrent = firstLineP.distance(theoreticalIntersection);
					percentage = (float)dcurrent / (float)d;
					realHeight += (float)((float)l1pt2.c[1] * percentage + (float)l1pt1.c[1] * (1f - percentage));
					realHeight *= 0.5f;
					theoreticalIntersection.c[1] = realHeight;
					result = theoreticalIntersection;
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Reassigns every key whose value is the same object as oldEdge; a null map does nothing.
		/// </summary>
		private static void updateEdgesMap(java.util.Map edgeMap, IGMEdge oldEdge, IGMEdge newEdge)
		{
			if (edgeMap == null)
			{
				return;
			}
			for (java.util.Iterator enumerator = edgeMap.keySet().iterator(); enumerator.hasNext();)
			{
				object key = enumerator.next();
				IGMEdge edge;
				edge = (IGMEdge)edgeMap.get(key);
				if (edge == oldEdge)
				{
					edgeMap.put(key, newEdge);
				}
			}
		}

		/// <summary>
		/// Default delegate that reads and writes positions stored on GraphNodeSpatial nodes.
		/// </summary>
		public static FastLoopExtractor.INodePositionDelegate graphNodePositionDelegate;

		/// <summary>
		/// Shared scratch result written by lineIntersectionHeightInterpolation and read back by
		/// findSelfIntersectionsSorted.
		/// </summary>
		private static IntersectionUtilities.SegmentSegment3DResult tmpRes;

		private static Vector3Df tmpVec;

		/// <summary>
		/// Scratch copies of the four segment endpoints with y set to 0 for the flattened test.
		/// </summary>
		private static Vector3Df l1pt1Tmp;

		private static Vector3Df l1pt2Tmp;

		private static Vector3Df l2pt1Tmp;

		private static Vector3Df l2pt2Tmp;

		[InnerClass(null, Modifiers.Public | Modifiers.Static),Modifiers(Modifiers.Super, true)]
		internal class GraphnodePositionDelegate : java.lang.Object, FastLoopExtractor.INodePositionDelegate
		{
			/// <summary>
			/// Only GraphNodeSpatial nodes carry a position; for any other node this returns null.
			/// </summary>
			public virtual Vector3Df getPosition(IGMNode n)
			{
				Vector3Df result;
				if (n is GraphNodeSpatial)
				{
					result = ((GraphNodeSpatial)n).getPosition();
				}
				else
				{
					result = null;
				}
				return result;
			}

			/// <summary>
			/// Positions given for nodes other than GraphNodeSpatial are silently dropped.
			/// </summary>
			public virtual void setPosition(IGMNode n, Vector3Df pos)
			{
				if (n is GraphNodeSpatial)
				{
					((GraphNodeSpatial)n).setPosition(pos);
				}
			}

			public GraphnodePositionDelegate()
			{
			}
		}

		[InnerClass(null, Modifiers.Public | Modifiers.Static),Implements(new string[]
		{
			"java.lang.Comparable"
		}),Signature("Ljava/lang/Object;Ljava/lang/Comparable<Lorg/renleza/graph/utilities/GraphUtilities$IntersectionDescriptionEdge;>;"),Modifiers(Modifiers.Super, true)]
		internal class IntersectionDescriptionEdge : java.lang.Object, IComparable
		{
			// One crossing as seen from one edge: where it is, the other edge (e2), the start of
			// this edge used for ordering, and a private copy of the intersection result.
			public virtual IntersectionUtilities.SegmentSegment3DResult getIntersectionResult()
			{
				return this.intersectionResult;
			}

			public IntersectionDescriptionEdge()
			{
				// A null result makes splitOnIntersectionsAdvanced skip this description.
				this.intersectionResult = null;
			}

			// Orders by distance from this description's lineStartPosition. Descriptions in one
			// list share that start, so sorting places crossings in order along the edge. The same
			// position object compares equal without measuring.
			public virtual int compareTo(GraphUtilities.IntersectionDescriptionEdge o)
			{
				int result;
				if ((object)o.intersectionPosition == (object)this.intersectionPosition)
				{
					result = 0;
				}
				else if (this.lineStartPosition.distance(this.intersectionPosition) < this.lineStartPosition.distance(o.intersectionPosition))
				{
					result = -1;
				}
				else if (this.lineStartPosition.distance(this.intersectionPosition) > this.lineStartPosition.distance(o.intersectionPosition))
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
				return result;
			}

			public virtual void setIntersectionResult(IntersectionUtilities.SegmentSegment3DResult r)
			{
				this.intersectionResult = r;
			}

			// Untyped overload that casts and forwards, so sorting through the Comparable
			// interface reaches the typed comparison.
			[Modifiers(Modifiers.Public | Modifiers.Bridge | Modifiers.Synthetic)]
			public virtual int compareTo(object obj)
			{
				return this.compareTo((GraphUtilities.IntersectionDescriptionEdge)obj);
			}

			// Lets .NET sorting use the same ordering.
			int IComparable.CompareTo(object obj)
			{
				return this.compareTo(obj);
			}

			public IGMEdge e2;

			public Vector3Df intersectionPosition;

			public Vector3Df lineStartPosition;

			// Null until set; findSelfIntersectionsSorted stores a copy here.
			internal IntersectionUtilities.SegmentSegment3DResult intersectionResult;
		}
	}
}
