/*
 * Describes one snap hit as an intersectable object, a snapped position, or both. The snap type
 * comes from whichever is present, and the typed accessors cast the object or return null.
 * Equality compares only the snap type and the object's identity. The position is ignored.
 */
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using com.esri.tool;
using System;

namespace com.esri.lib3d.snapper {
  internal sealed class SnapResult {
    private Vector3Df snapPosition;
    private readonly IC3DIntersectableObject snapObject;

    internal SnapResult() : this((IC3DIntersectableObject)null) { }

    internal SnapResult(IC3DIntersectableObject obj) : this(obj, null) { }

    internal SnapResult(Vector3Df snapPosition) : this(null, snapPosition.Clone()) { }

    /// <summary>
    /// Stores both references as given. The position vector is shared with the caller.
    /// </summary>
    internal SnapResult(IC3DIntersectableObject obj, Vector3Df snapPosition) {
        this.snapObject = obj;
        this.snapPosition = snapPosition;
    }

    public override Boolean Equals(object other) {
      var sr = other as SnapResult;
      if(sr == null)
        return false;

      // Position is not compared, so two object-less results at different positions are both POINT
      // and compare equal.
      return (sr.SnapType == SnapType && object.ReferenceEquals(sr.snapObject, this.snapObject));
    }

    /// <summary>
    /// Equal results always share a snap type, so hashing on it alone stays consistent with Equals.
    /// </summary>
    public override Int32 GetHashCode() { return (Int32)SnapType; }

    internal IC3DIntersectableObject SnapObject { get { return snapObject; } }

    internal IC3DSuperGeometryContainer SnappedContainer {
      get { return (SnapObject as C3DBufferGeometry.Component)?.Container; }
    }

    internal Vector3Df SnapPosition {
      get { return snapPosition; }
      // Null clears the position. The first non-null value allocates a vector. Later values are
      // written into the existing instance, so references already returned by SnapPosition or
      // SnapPoint see the change.
      set {
        if(null == value) {
          snapPosition = null;
          return;
        }

        if(null == snapPosition)
          snapPosition = new Vector3Df(value);
        else
          snapPosition.Set(value);
      }
    }
    /// <summary>
    /// Returns the stored instance, not a copy.
    /// </summary>
    internal Vector3Df SnapPoint { get { return C3DCursor.SNAP_ALL_POINTS.Contains(SnapType) ? snapPosition : null; } }
    internal IC3DIntersectableObject SnapLine { get { return C3DCursor.SNAP_ALL_LINES.Contains(SnapType) ? snapObject : null; } }
    internal C3DBufferGeometry.Vertex SnapVertex { get { return snapObject as C3DBufferGeometry.Vertex; } }
    internal C3DBufferGeometry.Edge SnapEdge { get { return snapObject as C3DBufferGeometry.Edge; } }
    internal C3DBufferGeometry.Face SnapFace { get { return snapObject as C3DBufferGeometry.Face; } }
    internal ToolShape SnapShape { get { return snapObject as ToolShape; } }
    /// <summary>
    /// The object's own type wins. With no object, a position gives POINT and nothing gives NONE.
    /// </summary>
    internal SnapType SnapType { get { return ((null == snapObject) ? ((null == snapPosition) ? SnapType.NONE : SnapType.POINT) : snapObject.SnapType); } }

    public override String ToString() { return $"{SnapType}/{System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(snapObject)}"; }
  }
}
