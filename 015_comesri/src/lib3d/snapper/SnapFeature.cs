using com.esri.math;

namespace com.esri.lib3d.snapper
{
  /// <summary>
  /// Creates a way to uniquely identify a type of snapping and to obtain all information needed to draw a snapping feedback line for
  /// that type of snapping.
  /// </summary>
  sealed class SnapFeature
  {
    internal readonly C3DLine line;
    /// <summary>
    /// -1 marks a feature built from a line rather than an object.
    /// </summary>
    internal int obj;
    internal readonly Vector3Df sourceObjPos1;
    internal readonly Vector3Df sourceObjPos2;
    internal readonly SnapFeatureType snapType;

    private SnapFeature(C3DLine line, int obj, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeatureType snapType)
    {
      this.line = line;
      this.obj = obj;
      this.sourceObjPos1 = sourceObjPos1;
      this.sourceObjPos2 = sourceObjPos2;
      this.snapType = snapType;
    }

    /// <summary>
    /// Line-based feature with no object index.
    /// </summary>
    internal SnapFeature(C3DLine line, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeatureType snapType)
      : this(line, -1, sourceObjPos1, sourceObjPos2, snapType)
    {
    }

    /// <summary>
    /// Object-based feature with no line.
    /// </summary>
    internal SnapFeature(int obj, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeatureType snapType)
      : this(null, obj, sourceObjPos1, sourceObjPos2, snapType)
    {
    }

    public override string ToString() => snapType.ToString(); // for debugging

    internal enum SnapFeatureType
    {
      VERTEX, ANGLED, PARALLEL, LINE_EXTENSION, GLOBAL_AXIS, GRID_AXIS, NINETY_DEGREE_TANGENT, PARALLEL_TANGENT
    }
  }
}
