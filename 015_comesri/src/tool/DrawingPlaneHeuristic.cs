/*
 * Builds a drawing plane from up to three placed points and the geometry they snapped to, then
 * maps cursor positions onto it. NewPointAdded and GetPositionOnPlane form one path: they keep
 * planeNormal and planeDistance (with n·p + d = 0) plus the taldaFenDefaultPlane flag, which hands
 * picking over to the default plane. AddPoint/SetPoint, GetPosition and
 * CalcDrawingPlaneProjectionFromWorld form the other: they record pointPositions and pointSnapped
 * and reshape planeNormal, while PlaneDistance is derived from the first point (with n·p = d).
 * Both paths share planeNormal and pointCount, and points must arrive in order 0, 1, 2, with later
 * points ignored.
 */
using System;
using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.shape;
using com.esri.util;
using static com.esri.lib3d.snapper.Snapper;
using static com.esri.math.GeometryUtilities;
using static com.esri.shape.ShapeOperationsUtils;
using static com.esri.util.ArrayUtilities;

namespace com.esri.tool
{
  /// <summary>Determines the drawing plane for the 3D editing tool as things are added and snapped.</summary>
  sealed class DrawingPlaneHeuristic
  {
    /// <summary>
    /// Directions tried in order by CalcDefaultPlaneProjectionFromWorld: straight up first, then
    /// straight down.
    /// </summary>
    private static readonly Vector3Df[] UP_DOWN_DIR = { Vector3Df.C_Y, Vector3Df.C_NY };
    private static readonly Vector3Df lastDefaultPlaneMap = new Vector3Df();
    /// <summary>
    /// Sometimes changed in place by Set and sometimes replaced, so a vector taken earlier from
    /// PlaneNormal does not always follow later changes.
    /// </summary>
    private Vector3Df planeNormal = new Vector3Df();
    private float planeDistance;
    /// <summary>
    /// When true, GetPositionOnPlane hands picking to est.TaldaFenDefaultPlane instead of this
    /// class's plane.
    /// </summary>
    private bool taldaFenDefaultPlane;
    /// <summary>
    /// Number of points recorded so far; it is also the slot that SetPoint writes next.
    /// </summary>
    private int pointCount;
    /// <summary>
    /// One entry per counted NewPointAdded call, with null where that point had no snap position,
    /// so index i matches point i.
    /// </summary>
    private List<Vector3Df> snappedPositions;
    private List<SnapResult> firstSnapResults = new List<SnapResult>();
    /// <summary>
    /// Filled by SetPoint only, together with pointSnapped at the same index; three slots because
    /// only the first three points shape the plane.
    /// </summary>
    private Vector3Df[] pointPositions;
    private bool[] pointSnapped;
    private bool forceHorizontalPlaneForDefaultHeight = true;
    /// <summary>
    /// Updated in place and returned when a plane pick misses, so the cursor keeps its last valid
    /// position.
    /// </summary>
    private readonly Vector3Df lastPointOnPlane = new Vector3Df();
    private readonly Editor3DState est;

    internal Vector3Df PlaneNormal => planeNormal;

    internal DrawingPlaneHeuristic(Editor3DState est)
    {
      this.est = est;
      Reset();
    }

    /// <summary>
    /// Restores a horizontal plane (normal +Y, distance 0) and empties the point state;
    /// forceHorizontalPlaneForDefaultHeight keeps its value.
    /// </summary>
    internal void Reset()
    {
      pointCount = 0;
      pointPositions = new Vector3Df[3];
      pointSnapped = new bool[3];
      taldaFenDefaultPlane = false;
      planeNormal = new Vector3Df(0, 1, 0);
      planeDistance = 0;
      snappedPositions = new List<Vector3Df>();
      firstSnapResults.Clear();
    }

    /// <summary>This is used for drawing and editing line and polygon geometry.</summary>
    internal Vector3Df GetPositionOnPlane(C3DCursor cursor)
    {
      if (!taldaFenDefaultPlane)
        return TaldaFenPlane(cursor);
      return est.TaldaFenDefaultPlane(cursor, false);
    }

    internal void NewPointAdded(bool isAbstractEditTool, C3DCursor cursor, List<SnapResult> snapResults, Vector3Df previousPoint, bool forcePointPosition)
    {
      if (!isAbstractEditTool)
        return;

      SnapResult snappedTo = null;
      if (snapResults.Count > 0)
        snappedTo = snapResults[0];

      // From the fourth point on, nothing is recorded, so snappedPositions never holds more than
      // three entries.
      if (pointCount > 2)
        return;

      if (snappedTo != null && snappedTo.SnapPosition != null)
        snappedPositions.Add(new Vector3Df(snappedTo.SnapPosition));
      else
        snappedPositions.Add(null);

      if (pointCount == 0)
      {
        firstSnapResults = new List<SnapResult>(snapResults);
        Vector3Df defaultPlaneCursor = est.CalculateDefaultPlaneCursor(cursor);
        float height = est.DefaultHeight;
        // With forcePointPosition and no snap, the default cursor is passed as null, so
        // SetInitialPlane builds a horizontal plane at the previous point's height, e.g. y = 3
        // gives planeDistance = -3.
        if (forcePointPosition)
          height = previousPoint.c[1];
        if (snappedTo != null)
          SetInitialPlane(snappedTo.SnapFaceComponent, snappedTo.SnapEdgeComponent, snappedTo.SnapVertexComponent, snappedTo.SnapPosition, defaultPlaneCursor, height);
        else
          SetInitialPlane(null, null, null, null, forcePointPosition ? null : defaultPlaneCursor, height);
      }
      else if (pointCount == 1)
      {
        // The second point only re-aims the plane when the first did not select the default plane
        // and this point snapped to a position.
        if (!taldaFenDefaultPlane && snappedTo != null && snappedTo.SnapPosition != null)
        {
          // SetInitialPlane overwrites planeNormal and planeDistance, so the earlier values are
          // kept here and restored when no usable normal results.
          float savedPlaneDistance = planeDistance;
          Vector3Df savedPlaneNormal = new Vector3Df(planeNormal);

          ISet<C3DBufferGeometry.Face> snapFaces = GetAllIndirectlySnappedFaces(snapResults);
          C3DBufferGeometry.Face snapFace = null;
          // Takes whichever face the set yields first.
          foreach (C3DBufferGeometry.Face f in snapFaces)
          {
            snapFace = f;
            break;
          }

          // A null default position skips SetInitialPlane's default-plane shortcuts, so it returns
          // true only when a geometry normal was found.
          if (SetInitialPlane(snapFace, snappedTo.SnapEdgeComponent, snappedTo.SnapVertexComponent, snappedTo.SnapPosition, null, 0))
          { // something was snapped to
            Vector3Df v1 = snappedTo.SnapPosition.Sub(previousPoint).Normalize();
            C3DBufferGeometry.Edge snapEdge = snappedTo.SnapEdgeComponent;
            // A face also touched by the first point becomes the plane. With an edge, the plane
            // contains both the edge and the stroke. Otherwise v1×n×v1 tilts the old normal until
            // it is perpendicular to the stroke, e.g. n = (0,1,0) and v1 = (1,0,0) give (0,1,0)
            // unchanged.
            if (snapFace != null && GetAllIndirectlySnappedFaces(firstSnapResults).Contains(snapFace))
              planeNormal = snapFace.Normal;
            else if (snapEdge != null)
            {
              Vector3Df v2 = snapEdge.GetVertex(0).Position;
              Vector3Df v3 = snapEdge.GetVertex(1).Position;
              planeNormal = v1.Cross(v2.Sub(v3).Normalize()).Normalize();
            }
            else
              planeNormal = v1.Cross(planeNormal).Cross(v1).Normalize();
            planeDistance = -planeNormal.Dot(snappedTo.SnapPosition);

            if (planeNormal.Length == 0) // Snapped to face of object that's not assigned to main layer.
            {
              planeNormal = savedPlaneNormal;
              planeDistance = savedPlaneDistance;
            }
          }
          else
          {
            planeNormal = savedPlaneNormal;
            planeDistance = savedPlaneDistance;
          }
        }
      }
      else if (pointCount == 2 && snappedPositions.Count == 3 && snappedPositions[0] != null && snappedPositions[1] != null && snappedPositions[2] != null)
      {
        // The third point fixes the plane through all three snap positions only when every one of
        // them snapped; collinear points give a zero cross product and leave the plane as it was.
        Vector3Df v1 = snappedPositions[0].Sub(snappedPositions[1]).Normalize();
        Vector3Df v2 = snappedPositions[2].Sub(snappedPositions[1]).Normalize();
        Vector3Df xarm = v1.Cross(v2);
        if (xarm.Length > 0)
        {
          planeNormal = xarm.Normalize();
          planeDistance = -planeNormal.Dot(snappedPositions[0]);
        }
      }

      ++pointCount;
    }

    /// <summary>
    /// Picks the cursor ray against the current plane and sets the tool cursor to EDIT on a hit or
    /// SELECTION on a miss.
    /// </summary>
    private Vector3Df TaldaFenPlane(C3DCursor cursor)
    {
      Vector3Df pos = est.TaldaFenWorldPlanar(cursor, planeNormal, planeDistance);
      if (pos != null)
      {
        lastPointOnPlane.Set(pos);
        est.Cursor = ToolCursor.EDIT;
      }
      else
        est.Cursor = ToolCursor.SELECTION;
      return lastPointOnPlane;
    }

    /// <summary>
    /// Returns true only when the normal comes from the snapped geometry. Every false return leaves
    /// a horizontal (+Y) plane, either at the default height or through the snap point, and may set
    /// taldaFenDefaultPlane.
    /// </summary>
    private bool SetInitialPlane(C3DBufferGeometry.Face snappedFace, C3DBufferGeometry.Edge snappedEdge, C3DBufferGeometry.Vertex snappedVertex, Vector3Df snappedPosition, Vector3Df defaultPlanePos, float defaultY)
    {

      planeNormal.Set(Vector3Df.C_Y);

      Vector3Df pt;
      if (defaultPlanePos != null && snappedPosition == null)
      { // no snap
        pt = new Vector3Df(defaultPlanePos);
        // The negated height satisfies n·p + d = 0, e.g. y = 2 gives d = -2 and the point (x,2,z)
        // gives 2 - 2 = 0.
        planeDistance = -pt.c[1];
        taldaFenDefaultPlane = true;
        return false;
      }

      if (snappedPosition != null)
        pt = new Vector3Df(snappedPosition);
      else
      {
        planeDistance = -defaultY;
        taldaFenDefaultPlane = false;
        return false;
      }

      // Provisional horizontal plane through the snap point; it is kept if no geometry normal is
      // found below.
      planeDistance = -pt.c[1];

      if (defaultPlanePos != null)
      {
        // We are snapping to an existing vertex that is close to the default plane. Use the default plane as the drawing plane.
        Vector3Df cp = CalcDefaultPlaneCursorFromWorld(snappedPosition);
        // The snap counts as lying on the default plane when its default-plane cursor is within
        // 0.5 world units of it.
        if (cp != null && cp.Distance(snappedPosition) < .5f) // relatively close
        {
          taldaFenDefaultPlane = true;
          return false;
        }

        // We are snapping to an edge that is vertical and close to the default plane. Use the default plane as the drawing plane.
        if (snappedEdge != null)
        {
          Vector3Df cp0 = CalcDefaultPlaneCursorFromWorld(snappedEdge.GetVertex(0).Position);
          Vector3Df cp1 = CalcDefaultPlaneCursorFromWorld(snappedEdge.GetVertex(1).Position);
          float edgeLength = snappedEdge.GetVertex(1).Position.Distance(snappedEdge.GetVertex(0).Position);
          // Tolerance scales with the edge, e.g. a 10-unit edge qualifies when either end lies
          // within 2 units of its default-plane cursor.
          float tol = edgeLength * .20f;
          if ((cp0 != null && snappedEdge.GetVertex(0).Position.Distance(cp0) < tol) ||
              (cp1 != null && snappedEdge.GetVertex(1).Position.Distance(cp1) < tol))
          {
            taldaFenDefaultPlane = true;
            return false;
          }
        }
      }
      C3DBufferGeometry geometry = null;
      int idx;
      if (snappedFace != null)
      {
        geometry = snappedFace.Geometry;
        idx = snappedFace.Index;
      }
      else
      {
        // Without a face, the face index is derived from the edge or vertex; if both are present,
        // the vertex's geometry is the one used.
        idx = Snapper.GetFirstFaceIdx(snappedEdge, snappedVertex);
        if (snappedEdge != null)
          geometry = snappedEdge.Geometry;
        if (snappedVertex != null)
          geometry = snappedVertex.Geometry;
      }

      if (geometry != null && idx >= 0)
      {
        float[] normals = geometry.Normals;
        // An all-zero stored normal is treated as no normal.
        if (normals[idx * 3] == 0 && normals[idx * 3 + 1] == 0 && normals[idx * 3 + 2] == 0)
          return false;
        // Normals are stored as three floats per face index, e.g. idx 4 reads elements 12 to 14.
        planeNormal.Set(CopyOfRange(normals, idx * 3, idx * 3 + 3));
        planeDistance = -planeNormal.Dot(pt);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Builds a cursor at the point's viewport position and maps that cursor onto the default
    /// plane.
    /// </summary>
    private Vector3Df CalcDefaultPlaneCursorFromWorld(Vector3Df pt) => est.CalculateDefaultPlaneCursor(est.NewCursor(false, est.TaldaFenViewport(pt), pt, 0, 0));

    /// <summary>
    /// Casts rays from the point at the default height up and then down, returning the first hit,
    /// or null if neither hits.
    /// </summary>
    internal static Vector3Df CalcDefaultPlaneProjectionFromWorld(Editor3DState est, Vector3Df pt)
    {
      foreach (Vector3Df upOrDown in UP_DOWN_DIR)
      {
        C3DIntersectionInfo hit = new C3DIntersectionInfo();
        est.CalculateDefaultPlaneIntersection(new C3DRay(pt, upOrDown), est.DefaultHeight, false, false, hit);
        if (hit.pos != null)
          return hit.pos;
      }
      return null;
    }

    /// <summary>
    /// A drawing position paired with its counterpart on the default plane; the second value is
    /// null when horizontal forcing is off.
    /// </summary>
    internal sealed class PositionAndOffset
    {
      internal readonly Vector3Df positionOnPlane;
      internal readonly Vector3Df positionOnDefaultPlane;

      internal PositionAndOffset(Vector3Df positionOnPlane, Vector3Df positionOnDefaultPlane)
      {
        this.positionOnPlane = positionOnPlane;
        this.positionOnDefaultPlane = positionOnDefaultPlane;
      }
    }

    internal PositionAndOffset GetPosition(C3DCursor cursor, Vector3Df snapPos)
    {
      if (snapPos != null)
      {
        // Once a point exists and forcing is on, a snap is flattened onto the drawing plane; the
        // first point keeps the raw snap.
        var positionOnPlane = forceHorizontalPlaneForDefaultHeight && pointCount > 0 ? CalcDrawingPlaneProjectionFromWorld(snapPos) : snapPos;
        var positionOnDefaultPlane = forceHorizontalPlaneForDefaultHeight ? CalcDefaultPlaneProjectionFromWorld(est, positionOnPlane) : null;
        return new PositionAndOffset(positionOnPlane, positionOnDefaultPlane);
      }

      // With forcing off and a snapped first point, the cursor ray is picked against the heuristic
      // plane, keeping the last hit on a miss.
      if (forceHorizontalPlaneForDefaultHeight == false && pointCount > 0 && pointSnapped[0])
      {
        // PlaneDistance uses n·p = d while TaldaFenWorldPlanar expects n·p + d = 0, so it is negated.
        Vector3Df pos = est.TaldaFenWorldPlanar(cursor, PlaneNormal, -PlaneDistance);
        if (pos != null)
          lastPointOnPlane.Set(pos);
        return new PositionAndOffset(lastPointOnPlane, null);
      }
      Vector3Df positionOnDefaultPlanesnap = est.TaldaFenDefaultPlane(cursor, false);
      // A cursor with a stereo 3D position uses it directly; otherwise the default-plane pick is
      // used, flattened onto the drawing plane once a point exists and forcing is on.
      var position = cursor.HasStereo3DPosition
        ? cursor.XYZ
        : forceHorizontalPlaneForDefaultHeight && pointCount > 0 ? CalcDrawingPlaneProjectionFromWorld(positionOnDefaultPlanesnap) : positionOnDefaultPlanesnap;
      var offsetFromDefaultPlane = forceHorizontalPlaneForDefaultHeight ? positionOnDefaultPlanesnap : null;
      return new PositionAndOffset(position, offsetFromDefaultPlane);
    }

    internal static Vector3Df LastDefaultPlaneMap => lastDefaultPlaneMap;

    /// <summary>
    /// SetPoint alone only refreshes the pending slot; AddPoint then commits it by advancing
    /// pointCount.
    /// </summary>
    internal void AddPoint(int id, Vector3Df point, List<SnapResult> snapResults)
    {
      SetPoint(id, point, snapResults);
      ++pointCount;
    }

    internal void SetPoint(int id, Vector3Df point, List<SnapResult> snapResults)
    {
      // Ids from 3 are ignored, and an id other than pointCount only logs a warning and changes
      // nothing.
      if (id >= 3)
        return;
      if (id != pointCount)
      {
        Editor3DState.Warning("Problem with the drawing plane heuristic");
        return;
      }
      SnapResult snappedTo = snapResults != null && snapResults.Count > 0 ? snapResults[0] : null;
      if (snappedTo != null && snappedTo.SnapPosition != null)
      {
        pointPositions[pointCount] = snappedTo.SnapPosition.Clone();
        pointSnapped[pointCount] = true;
      }
      else
      {
        // An unsnapped point without a position falls back to a copy of LastDefaultPlaneMap.
        pointPositions[pointCount] = point != null ? point.Clone() : LastDefaultPlaneMap.Clone();
        pointSnapped[pointCount] = false;
      }

      if (pointCount == 0)
      {
        if (snapResults != null)
          firstSnapResults = new List<SnapResult>(snapResults);
        // The first point resets the normal to +Y and replaces it with the snapped geometry's
        // normal when one exists.
        planeNormal.Set(Vector3Df.C_Y);
        if (pointSnapped[0]) // snapped to something somewhere
        {
          float[] n = FindNormalFromSnap(snappedTo);
          if (n != null)
          {
            planeNormal.Set(n);
            return;
          }
        }
      }
      else if (pointCount == 1)
      {
        if (pointSnapped[1]) // snapped to something somewhere
        {
          Optional<C3DBufferGeometry.Face> optionalSnapFace = new Optional<C3DBufferGeometry.Face>(GetAllIndirectlySnappedFaces(snapResults));
          SnapResult snap = snappedTo;
          if (optionalSnapFace.IsPresent)
            snap = new SnapResult(optionalSnapFace.Value, SnapResult.SnapType.FACE) { SnapPosition = pointPositions[1] };
          float[] n = FindNormalFromSnap(snap);
          if (n != null)
          {
            Vector3Df normal = new Vector3Df(n);
            Vector3Df v1 = pointPositions[1].Sub(pointPositions[0]).Normalize();
            C3DBufferGeometry.Edge snapEdge = snappedTo.SnapEdgeComponent;
            // Uses the same three rules as NewPointAdded, but here a zero-length result leaves
            // planeNormal untouched.
            if (optionalSnapFace.IsPresent && GetAllIndirectlySnappedFaces(firstSnapResults).Contains(optionalSnapFace.Value))
              normal = optionalSnapFace.Value.Normal;
            else if (snapEdge != null)
            {
              Vector3Df v2 = snapEdge.GetVertex(0).Position;
              Vector3Df v3 = snapEdge.GetVertex(1).Position;
              normal = v1.Cross(v2.Sub(v3).Normalize());
            }
            else
              normal = v1.Cross(normal).Cross(v1);
            if (normal.Length > 0)
            {
              planeNormal = normal.Normalize();
              return;
            }
          }
        }
      }
      else if (pointCount == 2 && pointSnapped[0] && pointSnapped[1] && pointSnapped[2])
      {
        Vector3Df v1 = pointPositions[0].Sub(pointPositions[1]).Normalize();
        Vector3Df v2 = pointPositions[2].Sub(pointPositions[1]).Normalize();
        Vector3Df xarm = v1.Cross(v2);
        if (xarm.Length > 0)
          planeNormal = xarm.Normalize();
      }
    }

    /// <summary>Determine the normal to the face that the cursor is on.</summary>
    private static float[] FindNormalFromSnap(SnapResult snappedTo)
    {
      // The caller must pass a non-null result; the face index comes from the face itself or from
      // the edge or vertex.
      C3DBufferGeometry geometry = null;
      int idx;
      if (snappedTo.SnapFaceComponent != null)
      {
        var snapFace = snappedTo.SnapFaceComponent;
        geometry = snapFace.Geometry;
        idx = snapFace.Index;
      }
      else
      {
        var snapEdge = snappedTo.SnapEdgeComponent;
        var snapVertex = snappedTo.SnapVertexComponent;
        idx = ShapeOperationsUtils.GetFirstFaceIdx(snapEdge, snapVertex);
        if (snapEdge != null)
          geometry = snapEdge.Geometry;
        if (snapVertex != null)
          geometry = snapVertex.Geometry;
      }

      if (geometry != null && idx >= 0)
      {
        float[] normals = geometry.Normals;
        if (normals[idx * 3] == 0 && normals[idx * 3 + 1] == 0 && normals[idx * 3 + 2] == 0)
          return null;
        return CopyOfRange(normals, idx * 3, idx * 3 + 3);
      }
      return null;
    }

    /// <summary>
    /// Computed from the first point, so this plane always passes through point 0; it is zero
    /// before any point exists.
    /// </summary>
    internal float PlaneDistance => (pointCount <= 0) ? 0 : PlaneNormal.Dot(pointPositions[0]);

    /// <summary>Project a point onto the drawing plane.</summary>
    internal Vector3Df CalcDrawingPlaneProjectionFromWorld(Vector3Df pt) => ClosestPointOnPlane(PlaneNormal, PlaneDistance, pt);

    internal bool ForceHorizontalPlaneForDefaultPlane
    {
      set { forceHorizontalPlaneForDefaultHeight = value; }
      get { return forceHorizontalPlaneForDefaultHeight; }
    }
  }
}
