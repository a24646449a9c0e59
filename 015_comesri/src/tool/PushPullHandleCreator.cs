/*
 * Builds the push/pull handle for the mesh component under the cursor. Create refreshes the shared
 * hover state and, when handles are enabled, derives a position and normal from a hovered face,
 * edge or vertex. It passes them to the subclass's CreateHandle, then appends ShapeExtrudeUITool's
 * shared extrudeHandle to the result list. A face supplies its own normal, an edge averages the
 * normals of its adjacent faces, and a vertex keeps the (0,1,0) default.
 */
using System.Collections.Generic;
using com.esri.math;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using static com.esri.lib3d.snapper.AbstractSnapper;
using com.esri.lib3d.ui3d;
using com.esri.shape;
using ArcGIS.Desktop.Mapping;
using com.esri.lib3d.snapper;

namespace com.esri.tool
{
	internal abstract class PushPullHandleCreator : IHandleCreator
  {
    private readonly Editor3DState est;

    internal PushPullHandleCreator(Editor3DState est)
    {
      this.est = est;
    }

    public virtual void Create(C3DCursor cursor, Vector3Df forcedPos, List<UI3DAbstractHandle> result)
    {
      IHoverManager.hoveredComponent = IHoverManager.GetCurrentComponent(IHoverManager.hoveredComponent);
      if (IHoverManager.hoveredComponent != null && ShapeExtrudeUITool.handleEnabled)
      {
        Vector3Df normalAvg;
        Vector3Df position = null;
        Vector3Df normal1 = null;
        Vector3Df normal2 = null;
        C3DBufferGeometry.Face face = IHoverManager.hoveredComponent as C3DBufferGeometry.Face;
        if (face != null)
        {
          normalAvg = face.Normal;
          // The forced position replaces the sampled point on the face only when the cursor has
          // IsForceHandle set and forcedPos is non-null.
          position = cursor.IsForceHandle && forcedPos != null ? new Vector3Df(forcedPos) : IHoverManager.hoveredComponent.Geometry.GetSamplingPosOnFace(IHoverManager.hoveredComponent.Index, est);
        }
        else
        {
          // This default stays for vertices and for edges that have no adjacent faces.
          normalAvg = new Vector3Df(0f, 1f, 0f);

          C3DBufferGeometry.Edge edge = IHoverManager.hoveredComponent as C3DBufferGeometry.Edge;
          if (edge != null)
          {
            float t = .3f;

            Vector3Df point0 = edge.GetVertex(0).Position;
            Vector3Df point1 = edge.GetVertex(1).Position;
            // Flipping t puts the point 70% of the way toward whichever endpoint compares greater,
            // so the result does not depend on vertex order. For example, when point0 sorts first,
            // position = 0.3·point0 + 0.7·point1.
            if (point0.CompareTo(point1) > 0)
            {
              t = 1f - t;
            }

            position = point0.Mul(t).Add(point1.Mul(1f - t));

            List<C3DBufferGeometry.Face> faces = C3DBufferGeometry.FindFacesFromEdge(edge.Geometry, edge);
            if (faces.Count > 0)
            {
              // The average covers every adjacent face, but only the first two face normals are
              // also kept separately as normal1 and normal2.
              normalAvg.Set(0f, 0f, 0f);
              int i = 0;
              foreach (C3DBufferGeometry.Face f in faces)
              {
                Vector3Df normal = f.Normal;
                if (i == 0)
                {
                  normal1 = new Vector3Df(normal);
                }
                if (i == 1)
                {
                  normal2 = new Vector3Df(normal);
                }
                normalAvg.Add(normal, normalAvg);
                i++;
              }
              normalAvg.Normalize();
            }
          }

          C3DBufferGeometry.Vertex vertex = IHoverManager.hoveredComponent as C3DBufferGeometry.Vertex;
          if (vertex != null)
          {
            position = vertex.Position;
          }
        }

        // If the hovered component is not a face, edge or vertex, position is still null here.
        CreateHandle(cursor, normalAvg, position, normal1, normal2);
        result.Add(ShapeExtrudeUITool.extrudeHandle);
      }
    }

    internal abstract void CreateHandle(C3DCursor cursor, Vector3Df normalAvg, Vector3Df position, Vector3Df normal1, Vector3Df normal2);
  }
}
