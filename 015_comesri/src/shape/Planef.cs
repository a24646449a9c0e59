using System;
using com.esri.math;

namespace com.esri.shape
{
  /// <summary>Represents a plane using normal and distance to origin properties.</summary>
  internal class Plane3D
  {
    internal Vector3Df normal;
    internal float d;

    /// <summary>
    /// The normal is copied, so later changes to the caller's vector do not affect this plane.
    /// </summary>
    internal Plane3D(Vector3Df normal, float d)
    {
      this.normal = new Vector3Df(normal);
      this.d = d;
    }

    /// <summary>
    /// Plane form is n·p = d, with d measured along the normal as given.
    /// </summary>
    internal Plane3D(Vector3Df normal, Vector3Df ptOnPlane)
    {
      this.normal = new Vector3Df(normal);
      d = normal.Dot(ptOnPlane);
    }

    /// <summary>Create a plane from 3 points.</summary>
    internal Plane3D(Vector3Df p1, Vector3Df p2, Vector3Df p3)
    {
      // Collinear or repeated points give a zero cross product, so the normal is not meaningful.
      normal = p1.Sub(p2).Normalize().Cross(p3.Sub(p2).Normalize()).Normalize();
      d = normal.Dot(p1);
    }

    internal static bool PlanesMatch(float eps, Plane3D pd1, Plane3D pd2)
    {
      float dot = pd1.normal.Dot(pd2.normal);
      // Normals must be parallel or opposite within eps. Opposite normals describe the same plane
      // when the distances are negated, hence d1 + d2 is compared.
      if (dot > -1f + eps && dot < 1f - eps) // normals can be equal or away from each other
        return false;
      if (dot < 0)
      {
        if (Math.Abs(pd1.d + pd2.d) > eps)
          return false;
      }
      else
      {
        if (Math.Abs(pd1.d - pd2.d) > eps)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Signed distance, positive on the normal's side, assuming a unit normal.
    /// </summary>
    internal float PointDistance(Vector3Df pt) => (normal.Dot(pt) - d);

    internal float PointDistanceAbs(Vector3Df pt) => Math.Abs(normal.Dot(pt) - d);

    /// <summary>
    /// Origin's projection onto the plane, valid only for a unit normal.
    /// </summary>
    internal Vector3Df PointOnPlane => normal.Mul(d);

    internal Vector3Df Project(Vector3Df point)
    {
      float dist = d - point.Dot(normal);
      return point.Add(normal.Mul(dist));
    }

    internal static bool PlanesParallel(Plane3D pd1, Plane3D pd2, float eps)
    {
      // Opposite normals count as parallel too.
      if (Math.Abs(pd1.normal.Dot(pd2.normal)) > (1f - eps))
        return true;
      return false;
    }

    internal Vector3Df Normal => normal;

    internal float Distance => d;

    internal virtual void Set(Vector3Df n, float d)
    {
      normal = new Vector3Df(n);
      this.d = d;
    }

    /// <summary>
    /// The plane through three points.
    /// </summary>
    internal void Set(Vector3Df p1, Vector3Df p2, Vector3Df p3)
    {
      var p = new Plane3D(p1, p2, p3);
      Set(p.normal, p.d);
    }

    internal void Set(Vector3Df n, Vector3Df ptOnPlane)
    {
      Set(n, n.Dot(ptOnPlane));
    }

    /// <summary>
    /// Two unit axes in the plane (u, then v = normal x u), the basis of ProjectUV and
    /// Project(Vector2Df); the plane's point nearest the origin is their origin.
    /// </summary>
    private void Axes(out Vector3Df u, out Vector3Df v)
    {
      Vector3Df n = new Vector3Df(normal).Normalize();
      u = n.Cross(Math.Abs(n.Y) < 0.9f ? Vector3Df.C_Y : Vector3Df.C_X).Normalize();
      v = n.Cross(u).Normalize();
    }

    /// <summary>
    /// The point's position in the plane's own 2D coordinates.
    /// </summary>
    internal Vector2Df ProjectUV(Vector3Df point)
    {
      Axes(out Vector3Df u, out Vector3Df v);
      Vector3Df rel = Project(point).Sub(PointOnPlane);
      return new Vector2Df(rel.Dot(u), rel.Dot(v));
    }

    /// <summary>
    /// The world point of a position in the plane's 2D coordinates (the inverse of ProjectUV).
    /// </summary>
    internal Vector3Df Project(Vector2Df uv)
    {
      Axes(out Vector3Df u, out Vector3Df v);
      return PointOnPlane.Add(u.Mul(uv.X)).Add(v.Mul(uv.Y));
    }

    public override string ToString() => "(" + normal + ", " + d + ")";
  }
}
