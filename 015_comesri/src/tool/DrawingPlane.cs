/*
 * Extends Plane3D with a label and a reference to the editor. It maps a cursor onto the plane,
 * either through a snap position or by intersecting the cursor ray, and it creates and releases
 * one scene line per entry of debugLines. DrawingPlanes builds and disposes these planes and reads
 * their debug lines in Refresh.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using com.esri.lib3d;
using com.esri.math;
using com.esri.shape;
using com.esri.util;

namespace com.esri.tool
{
  internal class DrawingPlane : Plane3D, IDisposable
  {
    private readonly string label;
    protected readonly Editor3DState est;
    /// <summary>
    /// Lines created in Init and released in Dispose. DrawingPlanes.Refresh expects at least three
    /// when any exist.
    /// </summary>
    internal readonly int[] debugLines = Array.Empty<int>();

    internal DrawingPlane(Editor3DState est, string label, Vector3Df normal, float d)
      : base(normal, d)
    {
      this.est = est;
      this.label = label;
      Init();
    }

    internal DrawingPlane(Editor3DState est, string label, Vector3Df normal, Vector3Df ptOnPlane)
      : base(normal, ptOnPlane)
    {
      this.est = est;
      this.label = label;
      Init();
    }

    internal DrawingPlane(Editor3DState est, String label, DrawingPlane p)
      : this(est, label, p.normal, p.d)
    {
      Init();
    }

    private void Init()
    {
      for (int i = 0; i < debugLines.Length; ++i)
      {
        debugLines[i] = est.CreateLine(new[] {Style.COL_CONSTRAINT});
        SceneNode debugNode = est.ToNode(debugLines[i]);
        if (debugNode != null)
          est.AddChild(est.sceneRoot, debugNode);
      }
    }

    internal Vector3Df GetPositionOnPlane(C3DCursor cursor, Vector3Df snapPosition)
    {
      // A snap position wins. Otherwise the cursor ray is intersected with this plane, using the
      // negated distance.
      return snapPosition ?? est.IntersectCursorRayWithPlane(cursor, Normal, -Distance);
    }

    internal Vector3Df ProjectWorldPlanar(C3DCursor cursor)
    {
      Vector3Df pos = est.IntersectCursorRayWithPlane(cursor, Normal, -Distance);
      if (pos != null)
      {
        // As in DefaultPlane, the plane distance is written into Y.
        pos.c[1] = Distance;
      }

      return pos;
    }

    public void Dispose()
    {
      for (int i = 0; i < debugLines.Length; i++)
        est.Dispose(ref debugLines[i]);
    }

    [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
    public override string ToString()
    {
      // Label prefix, such as DYN or DEF, before the plane values.
      return label + ":" + base.ToString();
    }
  }
}
