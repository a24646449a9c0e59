/*
 * Builds and edits a GraphModel from indexed face geometry. AddGeometryToGraph turns face index
 * loops into nodes and edges. FindSelfIntersectionsSorted tests every pair of edges and orders the
 * crossings along each edge. SplitOnIntersectionsAdvanced uses that map to replace each crossed
 * edge with a chain through crossing nodes. CombineIntersectingNodes merges nodes that lie closer
 * than 0.001 and drops duplicate edges. An optional map from tracked keys to GraphEdge is
 * repointed through UpdateEdgesMap whenever an edge is replaced. Static scratch objects are shared
 * by every call of LineIntersectionHeightInterpolation.
 */
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.math;
using System.Collections.Generic;
using System.Linq;

// a collection of utility functions for the graph package

namespace com.esri.graph
{

  internal static class GraphUtilities
  {
    /// <summary>
    /// Describes one crossing as seen from one edge: the other edge, the crossing point, and the
    /// start of the describing edge. Ordering is by distance from that start.
    /// </summary>
    internal sealed class IntersectionDescriptionEdge : System.IComparable<IntersectionDescriptionEdge>
    {
      internal GraphEdge e2;
      internal Vector3Df intersectionPosition;
      internal Vector3Df lineStartPosition;
      internal IntersectionUtilities.SegmentSegment3DResult intersectionResult;
      internal IntersectionUtilities.SegmentSegment3DResult IntersectionResult
      {
        get { return intersectionResult; }
      }
      /// <summary>
      /// Returns 0 only when both entries hold the same point object; equal distances otherwise
      /// give 1. This ordering drives the sort at the end of FindSelfIntersectionsSorted.
      /// </summary>
      int System.IComparable<IntersectionDescriptionEdge>.CompareTo(IntersectionDescriptionEdge o)
      {
        if (ReferenceEquals(o.intersectionPosition, intersectionPosition))
          return 0;

        if (lineStartPosition.Distance(intersectionPosition) < lineStartPosition.Distance(o.intersectionPosition))
          return -1;

        return 1;
      }
    }

    internal static void AddGeometryToGraph(GraphModel g, IC3DGeometryContainer geometry, bool closeLoop, ISet<C3DBufferGeometry.Edge> edgesToTrack = null, Dictionary<object, GraphEdge> edgeMap = null)
    {
      AddGeometryToGraph(g, geometry, closeLoop, edgesToTrack, edgeMap, null);
    }

    internal static void AddGeometryToGraph(GraphModel g, IC3DGeometryContainer geometry, bool closeLoop, ISet<C3DBufferGeometry.Edge> edgesToTrack,
      Dictionary<object, GraphEdge> edgeMap, IntList faceFilter)
    {
      // Only the first index, face and vertex arrays are read. Each faces entry is a vertex count,
      // indices lists those vertices face after face, and vertices holds x, y, z triples.
      int[] indices = geometry.Indices[0];
      int[] faces = geometry.Faces[0];
      float[] vertices = geometry.VertexAttr[0];

      int pos, facei = 0;

      int numVertices = vertices.Length / 3;
      // One slot per vertex, filled on first use, so every face that references the same vertex
      // index reuses one node.
      List<GraphNode> vertexArray = new List<GraphNode>(numVertices);

      for (int vi = 0; vi < numVertices; vi++)
        vertexArray.Add(null);

      for (pos = 0; pos < faces.Length; pos++)
      {
        // A skipped face still advances facei by its count so that later faces read their own
        // indices. For example, with faces {3, 4} and filter {1}, face 0 is skipped, facei becomes
        // 3, and face 1 reads indices 3 through 6.
        if (faceFilter != null && !faceFilter.Contains(pos))
        {
          facei += faces[pos];
          continue;
        }

        int end = facei + faces[pos];

        GraphNode firstNode = null;
        GraphNode prevNode = null;

        C3DBufferGeometry.Edge matchingEdge;

        int indexFirst = -1;
        int indexPrev = -1;

        for (; facei < end; facei++)
        {
          int index = indices[facei];

          GraphNode node = vertexArray[index];

          if (indexFirst == -1)
            indexFirst = index;

          if (node == null)
          {
            Vector3Df pos1 = new Vector3Df(vertices[index * 3], vertices[index * 3 + 1], vertices[index * 3 + 2]);
            node = new GraphNode { Position = pos1 };

            vertexArray[index] = node;
            g.AddNode(node);
          }

          // Each face creates its own edge objects, so an edge shared by two faces appears twice
          // in the graph.
          if (prevNode != null)
          {
            GraphEdge ge = new GraphEdge(prevNode, node);
            g.AddEdges(ge);

            // Tracked edges match in either direction. edgeMap must be non-null whenever a tracked
            // edge matches.
            if ((matchingEdge = FindMatchingEdge(edgesToTrack, indexPrev, index)) != null)
              edgeMap[matchingEdge] = ge;
          }
          else
            firstNode = node;

          indexPrev = index;
          prevNode = node;
        }

        //link with first segment
        if (closeLoop)
        {
          // For a face a, b, c this adds the closing edge c to a after a to b and b to c.
          GraphEdge ge = new GraphEdge(prevNode, firstNode);

          g.AddEdges(ge);
          if ((matchingEdge = FindMatchingEdge(edgesToTrack, indexPrev, indexFirst)) != null)
            edgeMap[matchingEdge] = ge;
        }
      }
    }

    /// <summary>
    /// Linear scan over the set, because a match may store the two indices in either order.
    /// </summary>
    private static C3DBufferGeometry.Edge FindMatchingEdge(ISet<C3DBufferGeometry.Edge> edgesToTrack, int index1, int index2)
    {
      if (edgesToTrack == null)
        return null;

      foreach (C3DBufferGeometry.Edge e in edgesToTrack)
      {
        if ((e.GetVertexIndex(0) == index1 && e.GetVertexIndex(1) == index2) ||
             (e.GetVertexIndex(1) == index1 && e.GetVertexIndex(0) == index2))
          return e;
      }

      return null;
    }


    /// <summary>
    /// Scratch objects shared by every call of LineIntersectionHeightInterpolation; each call
    /// overwrites them.
    /// </summary>
    static readonly IntersectionUtilities.SegmentSegment3DResult tmpRes = new IntersectionUtilities.SegmentSegment3DResult();
    static readonly Vector3Df tmpVec = new Vector3Df();

    internal static Dictionary<GraphEdge, List<IntersectionDescriptionEdge>> FindSelfIntersectionsSorted(GraphModel model, bool use3Dtests)
    {
      return FindSelfIntersectionsSorted(model, use3Dtests, true);
    }

    /// <summary>
    /// Compares every pair of edges, O(n²). tmpSet holds e1 and every earlier e1, so each unordered
    /// pair is tested once and no edge is tested against itself. Each hit is recorded twice, once
    /// per edge, and each record measures from its own edge's start.
    /// </summary>
    internal static Dictionary<GraphEdge, List<IntersectionDescriptionEdge>> FindSelfIntersectionsSorted(GraphModel model, bool use3Dtests, bool noEqualIntersections)
    {
      Dictionary<GraphEdge, List<IntersectionDescriptionEdge>> returnMap = new Dictionary<GraphEdge, List<IntersectionDescriptionEdge>>();

      HashSet<GraphEdge> tmpSet = new HashSet<GraphEdge>();

      IntersectionUtilities.SegmentSegment3DResult tmpResLoc = new IntersectionUtilities.SegmentSegment3DResult();

      //find intersections between all edges
      foreach (GraphEdge e1 in model.Edges)
      {
        tmpSet.Add(e1);

        Vector3Df pos1 = e1.FromNode.Position, pos2 = e1.ToNode.Position;

        foreach (GraphEdge e2 in model.Edges)
        {
          //test only pairs of unique edges which havent been tested before
          if (tmpSet.Contains(e2))
            continue;

          Vector3Df pos3 = e2.FromNode.Position, pos4 = e2.ToNode.Position;

          Vector3Df intPoint = null;

          if (use3Dtests)
          {
            tmpResLoc = IntersectionUtilities.SegmentSegment3D(pos1, pos2, pos3, pos4, tmpResLoc);

            // Accepts a 3D result that passes the 0.001 threshold and is not a shared vertex.
            // EQUAL results are also rejected, but only when noEqualIntersections is true.
            if (tmpResLoc.IsBelowTreshhold(0.001f) &&
                //skip when found intersection is just that -> sharing a vertex between lines
                tmpResLoc.type != IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX &&
                ((noEqualIntersections && tmpResLoc.type != IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL) || !noEqualIntersections))
            {
              intPoint = tmpResLoc.GetMidPoint(null);
            }
          }
          else
          {
            //fast, too tolerant of self-intersections in 2D space onto which stroke shapes were projected
            intPoint = LineIntersectionHeightInterpolation(pos1, pos2, pos3, pos4);
            if (intPoint != null)
            {
              // The 2D result may live in the shared scratch vector, so it is copied before being
              // stored. The result type is copied from tmpRes, where the 2D test left it.
              intPoint = new Vector3Df(intPoint.c[0], intPoint.c[1], intPoint.c[2]);
              tmpResLoc = new IntersectionUtilities.SegmentSegment3DResult(tmpRes);
            }
          }

          // Both records get separate copies of the result but share the same intPoint object, so
          // SplitOnIntersectionsAdvanced can map both to one node.
          if (intPoint != null)
          {
            //found intersection between e1 and e2 - put it into the map
            IntersectionDescriptionEdge id1 = new IntersectionDescriptionEdge
            {
              intersectionResult = new IntersectionUtilities.SegmentSegment3DResult(tmpResLoc),
              intersectionPosition = intPoint,
              lineStartPosition = pos1,
              e2 = e2
            };

            var intersectionList1 = returnMap.GetValueOrNull(e1);
            if (intersectionList1 == null)
            {
              intersectionList1 = new List<IntersectionDescriptionEdge>();
              returnMap[e1] = intersectionList1;
            }

            intersectionList1.Add(id1);


            var id2 = new IntersectionDescriptionEdge
            {
              intersectionResult = new IntersectionUtilities.SegmentSegment3DResult(tmpResLoc),
              intersectionPosition = intPoint,
              lineStartPosition = pos3,
              e2 = e1
            };

            var intersected2List = returnMap.GetValueOrNull(e2);
            if (intersected2List == null)
            {
              intersected2List = new List<IntersectionDescriptionEdge>();
              returnMap[e2] = intersected2List;
            }

            intersected2List.Add(id2);
          }
        }
      }


      // sort according to the distance from edge's 'fromNode'
      foreach (var intersections in returnMap.Values)
        CollectionUtilities.StableSort(intersections);

      // Edges with no accepted intersection have no key in the map.
      return returnMap;
    }

    static readonly Vector3Df l1pt1Tmp = new Vector3Df();
    static readonly Vector3Df l1pt2Tmp = new Vector3Df();
    static readonly Vector3Df l2pt1Tmp = new Vector3Df();
    static readonly Vector3Df l2pt2Tmp = new Vector3Df();

    /// <summary>
    /// Intersects the two segments after flattening them onto the y = 0 plane. The crossing's
    /// height is then interpolated along each original segment by the planar distance ratio from
    /// its start, and the two heights are averaged. For example, if l2 rises from 0 to 10, the
    /// crossing is at 30% along it (giving 3), and l1 stays at 4, the result is (3 + 4) / 2 = 3.5.
    /// </summary>
    internal static Vector3Df LineIntersectionHeightInterpolation(Vector3Df l1pt1, Vector3Df l1pt2, Vector3Df l2pt1, Vector3Df l2pt2)
    {
      // Only shared point objects are caught here; distinct objects with equal coordinates still
      // go through the full test.
      if (ReferenceEquals(l1pt1, l2pt1) || ReferenceEquals(l1pt1, l2pt2) || ReferenceEquals(l1pt2, l2pt1) || ReferenceEquals(l1pt2, l2pt2))
        return null; //fast shortcut to avoid lots of sqrt calculations

      // The inputs are copied into scratch vectors so that zeroing the y coordinate does not
      // change the caller's points.
      l1pt1Tmp.Set(l1pt1); l1pt2Tmp.Set(l1pt2); l2pt1Tmp.Set(l2pt1); l2pt2Tmp.Set(l2pt2);

      l1pt1Tmp.c[1] = 0;
      l1pt2Tmp.c[1] = 0;
      l2pt1Tmp.c[1] = 0;
      l2pt2Tmp.c[1] = 0;

      IntersectionUtilities.SegmentSegment3DResult res = IntersectionUtilities.SegmentSegment3D(l1pt1Tmp, l1pt2Tmp, l2pt1Tmp, l2pt2Tmp, tmpRes);

      if (res.IsBelowTreshhold(0.001f))
      {
        Vector3Df mid = res.GetMidPoint(tmpVec);

        Vector3Df p2 = new Vector3Df(l2pt1.c[0], 0, l2pt1.c[2]);
        Vector3Df p3 = new Vector3Df(l2pt2.c[0], 0, l2pt2.c[2]);
        float dist = p2.Distance(p3);
        float fact = p2.Distance(mid) / dist;
        float y = l2pt2.c[1] * fact + l2pt1.c[1] * (1 - fact);

        Vector3Df p3a = new Vector3Df(l1pt1.c[0], 0, l1pt1.c[2]);
        Vector3Df p3b = new Vector3Df(l1pt2.c[0], 0, l1pt2.c[2]);
        dist = p3a.Distance(p3b);
        fact = p3a.Distance(mid) / dist;
        y += l1pt2.c[1] * fact + l1pt1.c[1] * (1 - fact);

        y *= 0.5f;
        mid.c[1] = y;

        return mid;
      }
      return null;
    }

    /// <summary>
    /// Works in three phases: map close nodes to a representative, rebuild edges that touch mapped
    /// nodes and remove those nodes, then remove duplicate edges. For example, nodes at 0, 0.0006
    /// and 0.0012 along a line all map to the first: the second maps directly, and the third maps
    /// through the second's entry.
    /// </summary>
    internal static void CombineIntersectingNodes(GraphModel g, Dictionary<object, GraphEdge> edgeMap,
      bool keepDuplicateEdgesFromMap)
    {
      float treshold = 0.001f;

      HashSet<GraphNode> tmpSet = new HashSet<GraphNode>();
      Dictionary<GraphNode, GraphNode> node2NodeMap = new Dictionary<GraphNode, GraphNode>();

      foreach (GraphNode n1 in g.Nodes)
      {
        Vector3Df pos1 = n1.Position;

        tmpSet.Add(n1);

        foreach (GraphNode n2 in g.Nodes)
        {
          if (tmpSet.Contains(n2))
            continue;

          // A node that is already mapped keeps its first representative.
          if (node2NodeMap.ContainsKey(n2))
            continue;

          Vector3Df pos2 = n2.Position;
          if (pos1.Distance(pos2) < treshold)
          {
            node2NodeMap[n2] = node2NodeMap.GetValueOrNull(n1) ?? n1;
          }
        }
      }

      //process edges

      List<GraphEdge> toRemove = new List<GraphEdge>();
      List<GraphEdge> toAdd = new List<GraphEdge>();

      // Changes are collected and applied after the loop. An edge whose two ends map to the same
      // representative becomes a loop on that node.
      foreach (GraphEdge ge in g.Edges)
      {
        var from = node2NodeMap.GetValueOrNull(ge.FromNode);
        var to = node2NodeMap.GetValueOrNull(ge.ToNode);

        if (from == null && to == null)
          continue;

        var newEdge = new GraphEdge(from ?? ge.FromNode, to ?? ge.ToNode);

        toRemove.Add(ge);
        toAdd.Add(newEdge);

        UpdateEdgesMap(edgeMap, ge, newEdge);
      }

      g.RemoveEdges(toRemove.ToArray());
      g.AddEdges(toAdd.ToArray());

      //process nodes

      g.RemoveNodes(node2NodeMap.Keys.ToArray());

      //detect duplicates - same edges within a model

      toRemove.Clear();
      HashSet<GraphEdge> tmpEdgeSet = new HashSet<GraphEdge>();

      // Duplicates match in either direction. The later edge is removed and its map entries move
      // to the earlier one. With keepDuplicateEdgesFromMap, edges that are values of edgeMap are
      // never removed or used as keepers, and edgeMap must then be non-null.
      foreach (GraphEdge ge1 in g.Edges)
      {
        tmpEdgeSet.Add(ge1);

        if (keepDuplicateEdgesFromMap)
        {
          if (edgeMap.ContainsValue(ge1))
            continue;
        }

        foreach (GraphEdge ge2 in g.Edges)
        {
          if (tmpEdgeSet.Contains(ge2))
            continue;

          if ((ge1.FromNode == ge2.FromNode && ge1.ToNode == ge2.ToNode) ||
              (ge1.ToNode == ge2.FromNode && ge1.FromNode == ge2.ToNode))
          {
            if (keepDuplicateEdgesFromMap)
            {
              if (edgeMap.ContainsValue(ge2))
                continue;
            }

            //found 'duplicate'
            toRemove.Add(ge2);

            UpdateEdgesMap(edgeMap, ge2, ge1);
          }

        }
      }
      g.RemoveEdges(toRemove.ToArray());
    }

    /// <summary>
    /// Repoints, by reference equality, every key whose value is oldEdge. This is linear in the map
    /// size on every call.
    /// </summary>
    private static void UpdateEdgesMap(Dictionary<object, GraphEdge> edgeMap, GraphEdge oldEdge,
      GraphEdge newEdge)
    {
      if (edgeMap == null)
        return;

      //need to update the edge map too
      foreach (object f in edgeMap.Keys.ToList())
      {
        // Keys are copied first, since assigning to an existing key while enumerating Keys may be
        // treated as a change.
        if (ReferenceEquals(edgeMap.GetValueOrNull(f), oldEdge))
          edgeMap[f] = newEdge;
      }
    }

    /// <summary>
    /// Replaces each crossed edge with a chain from FromNode through its sorted crossings to
    /// ToNode, reusing one node per crossing-point object. Each list must be non-empty, as
    /// FindSelfIntersectionsSorted produces it. Map keys that pointed at the original edge end up
    /// at the first piece created from it, because later calls find nothing that still points to
    /// it.
    /// </summary>
    internal static void SplitOnIntersectionsAdvanced(GraphModel modelNew, Dictionary<GraphEdge, List<IntersectionDescriptionEdge>> intersections,
      Dictionary<object, GraphEdge> edgesMap)
    {
      Dictionary<Vector3Df, GraphNode> inPositions2Nodes = new Dictionary<Vector3Df, GraphNode>();

      HashSet<GraphNode> nodesToRemove = new HashSet<GraphNode>();

      foreach (GraphEdge ge in intersections.Keys)
      {
        var intersectionList = intersections.GetValueOrNull(ge);

        var newFrom = ge.FromNode;

        foreach (IntersectionDescriptionEdge inner in intersectionList)
        {
          if (inner.intersectionResult == null)
            continue;

          var ir = inner.intersectionResult;

          // COLINEAR and EQUAL crossings do not split the edge.
          if (ir.type != IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR &&
            ir.type != IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL)
          {
            GraphNode nextNode = inPositions2Nodes.GetValueOrNull(inner.intersectionPosition);
            if (nextNode == null)
            {
              nextNode = new GraphNode(inner.intersectionPosition);
              modelNew.AddNode(nextNode);

              inPositions2Nodes[inner.intersectionPosition] = nextNode;
            }


            //split - do not insert new nodes when found T-junctions
            //mark the node for removal
            if (ir.type == IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION &&
                ge.FromNode.Position.Distance(ir.tJunctionVec) <= 1e-6f)
            {
              nodesToRemove.Add(ge.FromNode);
              newFrom = nextNode;
            }
            else
            {
              GraphEdge newEdge = new GraphEdge(newFrom, nextNode);
              modelNew.AddEdges(newEdge);

              UpdateEdgesMap(edgesMap, ge, newEdge);

              newFrom = nextNode;
            }
          }
        }

        // The same rule applies at the end: a T-junction at ToNode drops that node and the closing
        // piece.
        var last = intersectionList[intersectionList.Count - 1].intersectionResult;
        if (last.type == IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION &&
            ge.ToNode.Position.Distance(last.tJunctionVec) <= 1e-6f)
        {
          nodesToRemove.Add(ge.ToNode);
        }
        else
        {
          GraphEdge newEdge = new GraphEdge(newFrom, ge.ToNode);

          modelNew.AddEdges(newEdge);

          UpdateEdgesMap(edgesMap, ge, newEdge);
        }

        // The original edge is removed only after its pieces have been added.
        modelNew.RemoveEdges(ge);
      }

      // Nodes are removed after all edges are processed, because a node marked by one edge may
      // still be used as an endpoint by another.
      modelNew.RemoveNodes(nodesToRemove.ToArray());
    }
  }
}
