/*
 * Keeps the candidate drawing planes for one drawing operation. Index 0 is the dynamic plane and
 * index 1 is a copy of the default plane; more planes are added for snapped faces. SetPoint is
 * called for each placed point and reshapes the dynamic plane. Point 0 moves every plane through
 * it and takes the normal of a snapped face, point 1 tilts the plane to contain the first segment,
 * and point 2 fits it through three points. Once four points are set, the planes are locked.
 * CyclePlanes switches between distinct planes, and GetPosition maps the cursor onto the current
 * one.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.snapper;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using com.esri.util;

namespace com.esri.tool
{
  internal class DrawingPlanes
  {
    // drawing planes dynamic versus predefined
    //
    // this indexting is fixed: there has to be at least two
    // planes at all times where index 0 is the dynamic as
    // typical for CAD drawing applications like SketchUp
    // index 1 is default now.
    // others can be added.
    private const int DYNAMIC = 0;

    /// <summary>
    /// Unbounded counter; PlaneIndex wraps it into range.
    /// </summary>
    private int planeIndex;
    private Editor3DState est;
    private int pointCount;
    private List<DrawingPlane> planes = new List<DrawingPlane>();
    private readonly Vector3Df[] points = new Vector3Df[4];
    /// <summary>
    /// Cursor height at the previous SetPoint, used to detect a change of height between points.
    /// </summary>
    private float lastVertical = float.NaN;

    public DrawingPlanes(Editor3DState est)
    {
      this.est = est;

      Reset();
    }

    internal void CyclePlanes(bool forward)
    {
      if (IsLocked)
        return;

      DrawingPlane current = Current;

      // Steps at most once per plane and stops at the first plane that differs from the starting
      // one. If all planes match, a full cycle ends where it began.
      for (int i = 0; i < planes.Count; ++i)
      {
        planeIndex += forward ? 1 : -1;

        if (!Plane3D.PlanesMatch(0.001f, current, Current))
          break;
      }
    }

    internal void Reset()
    {
      // Old planes are disposed before the list is replaced.
      foreach (DrawingPlane p in planes) p.Dispose();
      planes = new List<DrawingPlane>()
      {
        new(est, "DYN", est.DefaultPlane), new(est, "DEF", est.DefaultPlane)
      };
      pointCount = 0;
      for (int i = 0; i < points.Length; ++i) points[i] = null;
      planeIndex = 0;
      lastVertical = float.NaN;
    }

    internal DrawingPlane Current
    {
      get { return planes[PlaneIndex]; }
    }

    private int PlaneIndex
    {
      // Wraps negative values too: with 3 planes and planeIndex -1, this gives (3 + -1) % 3 = 2.
      get { return ((planes.Count + (planeIndex % planes.Count)) % planes.Count); }
    }

    private bool IsLocked
    {
      // Locked once the point with id 3 has been set.
      get { return pointCount > 3; }
    }

    internal void SetPoint(int id, Vector3Df point, List<SnapResult> snapResults)
    {
      if (IsLocked)
        return;

      snapResults = snapResults ?? new List<SnapResult>();
      float currVertical = est.lastCursor.IsValid3D ? est.lastCursor.SnapOrCursor3D.Y : float.NaN;
      // True when the cursor height changed by more than 0.01 since the previous call. Point 2
      // then switches to the dynamic plane.
      bool verticalPlaneToPlan = !float.IsNaN(currVertical) && !float.IsNaN(lastVertical) && (Math.Abs(lastVertical - currVertical) > 0.01f);
      var facesSnap = AbstractSnapper.GetAllIndirectlySnappedFaces(snapResults);
      var p = AbstractSnapper.SnapPosition(snapResults);
      lastVertical = currVertical;

      // A snapped position is preferred over the given point.
      points[id] = p != null ? new Vector3Df(p) : new Vector3Df(point);

      // Taken from id rather than counted, so setting id 0 again brings the count back to 1.
      pointCount = id + 1;

      switch (id)
      {
        case 0:
          // first point

          // check if anything snapped and adapt the drawing plane
          if (snapResults.Count > 0 && facesSnap.Count > 0)
          {
            // add discrete drawing planes and set dynamic plane normal
            foreach (C3DBufferGeometry.Face f in facesSnap)
            {
              // One plane is added per snapped face; matching planes and faces rejected by
              // IsValidNormal are skipped.
              AddDrawingPlaneFor(f, false);
            }

            planes[DYNAMIC].Set(CollectionUtilities.GetFirst(facesSnap).Normal, points[id]);

            // move all planes through the current point
            foreach (DrawingPlane plane in planes)
            {
              plane.Set(plane.Normal, points[id]);
            }
          }

          // move all planes through the current point
          foreach (DrawingPlane plane in planes)
          {
            // Every plane is moved to pass through the first point.
            plane.Set(plane.Normal, points[id]);
          }

          break;
        case 1:
          // second point
          DrawingPlane dynPlane = planes[DYNAMIC];
          Vector3Df diff = points[id].Sub(points[0]);

          // This vector is perpendicular to the segment and lies in the plane of the segment and
          // the old normal, so the plane contains the segment. For normal (0,1,0) and diff
          // (1,0,0), diff×n=(0,0,1), and (0,0,1)×diff=(0,1,0). A segment parallel to the normal
          // gives zero and is rejected.
          Vector3Df newNormal = diff.Cross(dynPlane.Normal).Cross(diff);
          // check if the new normal is valid
          if (IsValidNormal(newNormal))
          {
            dynPlane.Set(newNormal.Normalized, points[id]);
          }
          break;
        case 2:
          // third point
          DrawingPlane plane2 = planes[DYNAMIC];
          float area = GeometryUtilities.AreaTriangle(points[0], points[1], points[2]);
          // Degenerate triangles leave the dynamic plane as it was.
          if (area > 0.001f)
          {
            plane2.Set(points[0], points[1], points[2]);
            if (verticalPlaneToPlan)
              planeIndex = DYNAMIC;
          }
          break;
      }
    }

    private bool IsValidNormal(Vector3Df normal)
    {
      // In stereo, the normal must lie within 87 degrees of Y.
      if (normal.Length < 0.00001f) return false;
      // avoid inconsistent plane in stereo in order to avoid drawing errors in stereo
      return est.ViewMode != IViewportSupport.Mode.STEREO || Vector3Df.C_Y.Angle(normal) < 87.0 * Math.PI / 180.0;
    }

    internal bool IsDynamic
    {
      get { return PlaneIndex == DYNAMIC; }
    }

    private void AddDrawingPlaneFor(C3DBufferGeometry.Face face, bool setPlaneIndex)
    {
      if (!IsValidNormal(face.Normal)) return;
      DrawingPlane pl = new DrawingPlane(est, "DP" + planes.Count, face.Normal, face.GetVertex(0).Position);
      int foundIndex = -1;
      // The search starts at 1, so the dynamic plane is never reused for a face.
      for (int i = 1; i < planes.Count; ++i)
      {
        if (Plane3D.PlanesMatch(0.001f, planes[i], pl))
        {
          foundIndex = i;
          break;
        }
      }

      if (foundIndex < 0)
      {
        foundIndex = planes.Count;
        planes.Add(pl);
      }

      if (setPlaneIndex)
        planeIndex = foundIndex;
    }

    internal Vector3Df GetPosition(C3DCursor cursor, Vector3Df snapPos)
    {
      // Falls back to the cursor's own snap.
      if (snapPos == null && cursor.DidSnap)
        snapPos = cursor.SnapOrCursor3D;
      Vector3Df pos = snapPos;
      if (pos == null)
      {
        // With no valid 3D cursor, or when a non-dynamic plane is current, the ray is intersected
        // with the current plane. Otherwise the 3D cursor position is used as is.
        if (!cursor.IsValid3D || !IsDynamic)
          pos = est.IntersectCursorRayWithPlane(cursor, Current.Normal, -Current.Distance);
        else
          pos = cursor.SnapOrCursor3D;
      }

      return pos;
    }

    internal void Refresh()
    {
      for (int i = 0; i < planes.Count; ++i)
      {
        DrawingPlane plane = planes[i];
        // The first plane without debug lines ends the whole refresh.
        if (plane.debugLines.Length == 0) return;
        Vector3Df ref1 = new Vector3Df(Vector3Df.C_X); // reference for arrow plane x
        if (pointCount > 1) ref1 = points[1].Sub(points[0]);
        Vector3Df ref2 = plane.Normal.Cross(ref1); // third arrow
        if (i == PlaneIndex)
        {
          est.SetStyle(plane.debugLines[0], Style.COL_CONSTRAINT);
          est.SetStyle(plane.debugLines[1], Style.COL_CONSTRAINT);
          est.SetStyle(plane.debugLines[2], Style.COL_CONSTRAINT);
        }
        else
        {
          est.SetStyle(plane.debugLines[0], Style.COL_NEUTRAL);
          est.SetStyle(plane.debugLines[1], Style.COL_NEUTRAL);
          est.SetStyle(plane.debugLines[2], Style.COL_NEUTRAL);
        }

        if (pointCount > 0)
        {
          // first point offset per plane along x and z
          Vector3Df pos = points[0]
            .Add(Vector3Df.C_X.Mul(i * 0.1f))
            .Add(Vector3Df.C_Z.Mul(i * 0.1f));
          // plane orientation arrow
          est.SetPoints(plane.debugLines[0], new[] {pos.X, pos.Y, pos.Z,
            pos.X + plane.Normal.X * 3.0f, pos.Y + plane.Normal.Y * 3.0f,
              pos.Z + plane.Normal.Z * 3.0f});
          // axis x of plane for archs
          est.SetPoints(plane.debugLines[1], new[] {pos.X, pos.Y, pos.Z,
            pos.X + ref1.X * 10.0f, pos.Y + ref1.Y * 10.0f,
              pos.Z + ref1.Z * 10.0f});
          // axis z of plane for archs
          est.SetPoints(plane.debugLines[2], new[] {pos.X, pos.Y, pos.Z,
            pos.X + ref2.X * 10.0f, pos.Y + ref2.Y * 10.0f,
              pos.Z + ref2.Z * 10.0f});

        }
      }
    }

    public override string ToString()
    {
      // Falls back to an empty string when the list formats as null.
      return TextUtilities.ToString(planes) ?? "";
    }
  }
}
