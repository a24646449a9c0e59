/*
 * Models the default drawing plane, which starts horizontal with normal Y and height 0. It
 * intersects view rays with itself and caches the latest mapped cursor in one shared
 * C3DIntersectionInfo. Set treats a NaN height as "no height": it clears HasHeight and leaves the
 * plane unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using com.esri.lib3d;
using com.esri.math;
using com.esri.util;

namespace com.esri.tool
{
  internal class DefaultPlane : DrawingPlane
  {
    private bool hasHeight = false;

    private readonly C3DIntersectionInfo lastMappedCursor = new C3DIntersectionInfo();

    internal DefaultPlane(Editor3DState est) : base(est, "DEF", Vector3Df.C_Y, 0.0f) {}

    /// <summary>
    /// Returns the same instance each time; SetLastMappedCursor and Project change it in place.
    /// </summary>
    public C3DIntersectionInfo LastMappedCursor => lastMappedCursor;

    [SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
    internal void SetLastMappedCursor(C3DCursor cursor)
    {
      // Cleared first so that a hit from an earlier ray is not kept.
      lastMappedCursor.Reset();
      GetIntersection(est.GetViewRay(cursor), true, true, lastMappedCursor);
    }

    internal void GetIntersection(C3DRay ray, bool defaultToBB, bool withNormal, C3DIntersectionInfo result)
    {
      bool intersectionFound = false;

      // test default plane
      if (defaultToBB)
      {
        Vector3Df pos = est.vps.TaldaFenWorldPlanar(ray, Normal, -Distance);

        if (pos != null)
        {
          // The plane height is written directly into the Y component of the hit.
          pos.c[1] = Distance;
          float dist = pos.Distance(ray.origin);
          // Only a hit nearer than the one already in result replaces it. A null obj marks a plane
          // hit rather than an object hit.
          if (dist >= 0.0f && dist < result.distance)
          {
            result.pos = pos;
            result.distance = dist;
            result.obj = null;
            intersectionFound = true;
          }
        }
      }

      if (intersectionFound && withNormal)
      {
        result.normal = Normal;
      }
    }

    internal Vector3Df Project(C3DCursor cursor, bool warnIfMapFails)
    {
      // maps the given screen position onto the default XZ plane
      var pos = ProjectWorldPlanar(cursor);
      if (pos != null)
      {
        // On failure the earlier cached position is returned unchanged.
        lastMappedCursor.pos.Set(pos);
        est.Cursor = ToolCursor.EDIT;
      }
      else
      {
        if (warnIfMapFails)
          Editor3DState.Info("Cannot map mouse screenPos to terrain or X-Z plane. Try to adjust camera.");
        else
          est.Cursor = ToolCursor.SELECTION;
      }

      return lastMappedCursor.pos;
    }

    internal override void Set(Vector3Df n, float d)
    {
      // A NaN height leaves normal and distance untouched.
      if (float.IsNaN(d))
      {
        hasHeight = false;
      }
      else
      {
        base.Set(n, d);
        hasHeight = true;
      }
    }

    internal bool HasHeight
    {
      get { return hasHeight; }
    }
  }
}
