/*
 * Turns snap results into snapping guides. GetFacesForSnapFeatures and GetEdgesForSnapFeatures
 * pick faces aligned with the drawing plane and the edges touched by snapped edges or vertices.
 * CreateFeaturesForSnapper then adds angled guides at open polyline ends, extension and parallel
 * guides per face edge, and ninety-degree guides from the first position to each edge.
 * IsPolylineInsideFaceCapped tests containment with a fixed tolerance.
 */
using com.esri.lib3d.snapper;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using System;
using com.esri.lib3d;
using System.Collections.Generic;
using System.Linq;

namespace com.esri.tool
{
  sealed class DrawingToolsUtils
  {
    internal static HashSet<C3DBufferGeometry.Face> GetFacesForSnapFeatures(ToolShape geometry, List<SnapResult> snapResults, Vector3Df planeNormal)
    {
      HashSet<C3DBufferGeometry.Face> faces = new HashSet<C3DBufferGeometry.Face>();
      // All faces of a given geometry are included. CircleUITool passes null, so only snapped
      // faces count there.
      if (geometry != null && geometry.FaceCount > 0)
      {
        faces.AddRange(geometry.Components.Faces);
      }

      // add faces that have the same normal as the plane to guide features
      if (snapResults != null && snapResults.Count > 0)
      {
        foreach (C3DBufferGeometry.Face snapped in AbstractSnapper.GetAllIndirectlySnappedFaces(snapResults))
        {
          // For unit normals, |dot|>0.9 accepts faces within about 25.8 degrees of parallel to the
          // plane, facing either way.
          if (Math.Abs(snapped.Normal.Dot(planeNormal)) > 0.9)
          {
            faces.Add(snapped);
          }
        }
      }

      return faces;
    }


    internal static List<C3DBufferGeometry.Edge> GetEdgesForSnapFeatures(List<SnapResult> snapResults)
    {
      // Stays null without snap results; CreateFeaturesForSnapper skips null edges.
      List<C3DBufferGeometry.Edge> edges = null;

      if (snapResults != null && snapResults.Count > 0)
      {
        List<C3DBufferGeometry.Edge> tempEdges = AbstractSnapper.GetAllSnappedEdgeComponents(snapResults, false);

        // add the edges of snapped vertices
        List<C3DBufferGeometry.Vertex> snappedVertices = AbstractSnapper.GetAllSnappedVertexComponents(snapResults);

        foreach (C3DBufferGeometry.Vertex v in snappedVertices)
        {
          ISet<C3DBufferGeometry.Edge> vEdges = ShapeOperationsUtils.FindEdgesFromVertex(v.Geometry, v, false);
          foreach (C3DBufferGeometry.Edge e in vEdges)
          {
            // Duplicates are avoided with a linear Contains, so shared edges appear once.
            if (!tempEdges.Contains(e))
            {
              tempEdges.Add(e);
            }
          }
        }

        edges = tempEdges.ToList();
      }
      return edges;
    }

    internal static void CreateFeaturesForSnapper(AbstractSnapper snapper, ICollection<SnapGuide> features, ISet<C3DBufferGeometry.Face> faces, List<C3DBufferGeometry.Edge> edges, Vector3Df planeNormal, Vector3Df firstPos, Vector3Df currentPos)
    {
      foreach (C3DBufferGeometry.Face face in faces)
      {
        List<Vector3Df> verts = face.VerticesList;

        // Open polylines with at least two vertices get angled guides at both ends, each along its
        // end segment.
        if (!face.Geometry.IsClosedPolygon && verts.Count >= 2)
        {
          // add angled features that tangent to the first and last segment
          Vector3Df normal = face.Normal;
          // Two-vertex faces use the plane normal. A null or near-zero normal falls back to Y.
          if (verts.Count <= 2) normal = planeNormal;

          // handle zero normal in case of 2 point faces
          if (normal == null || normal.Length < 0.01)
            normal = new Vector3Df(0, 1, 0);

          Vector3Df pos = verts[0];
          Vector3Df nextPos = verts[1];

          AbstractSnapper.AddAngled(snapper.est, features, pos, pos, nextPos, normal);

          pos = verts[^1];
          nextPos = verts[^2];

          AbstractSnapper.AddAngled(snapper.est, features, pos, pos, nextPos, normal);
        }

        // go through each face vertex of the current face
        for (int i = 0, j = verts.Count - (!face.Geometry.IsClosedPolygon ? 1 : 0); i < j; i++)
        {
          // add extension and parallel for each face
          Vector3Df pos = verts[i];
          Vector3Df nextPos = verts[(i + 1) % verts.Count];

          AbstractSnapper.AddExtensionLineAndParallel(snapper.est, features, currentPos, pos, nextPos);
        }
      }

      // Ninety-degree guides need both edges and a first position.
      if (edges != null && firstPos != null)
      {
        foreach (C3DBufferGeometry.Edge e in edges)
        {
          AbstractSnapper.AddNinetyDegree(snapper.est, features, firstPos, e);
        }
      }
    }

    internal static bool IsPolylineInsideFaceCapped(List<Vector3Df> polyline, C3DBufferGeometry.Face f, bool allowOnEdge)
    {
      // Vertices are compared with a tolerance of 0.001.
      return C3DGeometryContainerUtils.IsPolylineInsideFace(polyline, f.VerticesList, f.Normal, allowOnEdge,
        0.001f);
    }

  }
}
