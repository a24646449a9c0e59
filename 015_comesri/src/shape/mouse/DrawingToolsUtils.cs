/*
 * Collects snap targets from the shape being drawn and from snap results, then turns them into
 * snap features. Faces come from the tool shape, plus indirectly snapped faces that lie roughly
 * parallel to the drawing plane. Edges come from snapped edges, plus the edges that touch snapped
 * vertices. CreateFeaturesForSnapper consumes both collections: faces yield angled guides at the
 * ends of open polylines and extension-or-parallel guides for each segment, while edges yield
 * ninety-degree guides from the first position.
 */
using System.Collections.Generic;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.tool.impl;
using com.esri.util;

namespace com.esri.shape.mouse
{
    internal sealed class DrawingToolsUtils
    {

        internal static ISet<C3DBufferGeometry.Face> GetFacesForSnapFeatures(ToolShape geometry, IList<SnapResult> snapResults, Vector3Df planeNormal)
        {

            // find faces to snap to
            ISet<C3DBufferGeometry.Face> faces = new HashSet<C3DBufferGeometry.Face>();
            // The tool shape's own faces are added without the plane-alignment filter applied to
            // snapped faces below.
            if (geometry != null && geometry.FaceCount > 0)
            {
                faces.AddRange(geometry.Components.Faces.AsList());
            }
            if ((snapResults != null) && (snapResults.Count > 0))
            {
                foreach (C3DBufferGeometry.Face f in CESnapper.GetAllIndirectlySnappedFaces(snapResults))
                {
                    // For unit normals, an absolute dot product above 0.9 keeps faces whose normal
                    // lies within about 26 degrees of the plane normal, pointing either way.
                    if (System.Math.Abs(f.Normal.Dot(planeNormal)) > 0.9)
                        _ = faces.Add(f);

                }
            }
            return faces;
        }


        internal static IList<C3DBufferGeometry.Edge> GetEdgesForSnapFeatures(IList<SnapResult> snapResults)
        {
            // Stays null when there are no snap results, and CreateFeaturesForSnapper skips null
            // edges.
            IList<C3DBufferGeometry.Edge> edges = null;
            if ((snapResults != null) && (snapResults.Count > 0))
            {
                IList<C3DBufferGeometry.Edge> allEdges = Snapper.GetAllSnappedEdgeComponents(snapResults, false);

                // check if we have vertex also
                IList<C3DBufferGeometry.Vertex> allVertices = CESnapper.GetAllSnappedVertexComponents(snapResults);
                foreach (C3DBufferGeometry.Vertex v in allVertices)
                {
                    foreach (C3DBufferGeometry.Edge e in ShapeOperationsUtils.FindEdgesFromVertex(v.Geometry, v, false))
                    {
                        // Keeps each edge once when it was snapped directly and also reached
                        // through a vertex, or when two snapped vertices share it.
                        if (!allEdges.Contains(e))
                        {
                            allEdges.Add(e);
                        }
                    }
                }

                edges = new List<C3DBufferGeometry.Edge>(allEdges);
            }
            return edges;
        }


        internal static void CreateFeaturesForSnapper(Editor3DState ctx, ICollection<SnapFeature> features, ISet<C3DBufferGeometry.Face> faces, IList<C3DBufferGeometry.Edge> edges, Vector3Df planeNormal, Vector3Df firstPos, Vector3Df currentPos)
        {

            // create features for face components, add angled and parallel
            foreach (C3DBufferGeometry.Face f in faces)
            {
                IList<Vector3Df> faceVertices = f.VerticesList;
                // Only open polylines with at least two vertices get angled guides, one at each
                // end.
                if (!f.Geometry.IsClosedPolygon && faceVertices.Count >= 2)                 // open polylines
                {
                    Vector3Df normal = f.Normal;
                    if (faceVertices.Count <= 2)
                        normal = planeNormal; // for lines use the drawing plane normal

                    // Falls back to a Y-up normal when none is available or its length is below
                    // 0.01.
                    if (normal == null || (normal.Length < 0.01))
                        normal = new Vector3Df(0, 1, 0);


                    Vector3Df d0 = faceVertices[0];
                    Vector3Df d1 = faceVertices[1];
                    _ = Snapper.AddAngled(features, d0, d0, d1, normal, ctx);


                    // Mirrors the first end: d0 is the last vertex and d1 its neighbour.
                    d0 = faceVertices[faceVertices.Count - 1];
                    d1 = faceVertices[faceVertices.Count - 2];
                    _ = Snapper.AddAngled(features, d0, d0, d1, normal, ctx);
                }

                // A closed polygon with 4 vertices yields 4 segments, with the modulo wrapping 3
                // to 0; an open polyline with 4 vertices yields 3 segments.
                for (int i = 0; i < faceVertices.Count - (f.Geometry.IsClosedPolygon ? 0 : 1); i++)
                {
                    Vector3Df @base = faceVertices[i];
                    Vector3Df tip = faceVertices[(i + 1) % faceVertices.Count];
                    _ = Snapper.AddExtensionLineAndParallel(features, currentPos, @base, tip, ctx);
                }
            }

            // create features for edge comp, add ninety degree
            if ((edges != null) && (firstPos != null))
            {
                foreach (C3DBufferGeometry.Edge e in edges)
                {
                    _ = Snapper.AddNinetyDegree(features, firstPos, e, ctx);
                }
            }
        }

        /// <summary>
        /// Delegates to the container check with a fixed 0.001 tolerance.
        /// </summary>
        internal static bool IsPolylineInsideFaceCapped(IList<Vector3Df> polyline, C3DBufferGeometry.Face f, bool allowOnEdge)
        {
            return C3DGeometryContainerUtils.IsPolylineInsideFace(polyline, f.VerticesList, f.Normal, allowOnEdge, 0.001f);
        }
    }
}
