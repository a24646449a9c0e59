/*
 * Stereo cursor that makes vertex and center setup no-ops and inherits all other behaviour from
 * SnapperUI.
 */
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.snapper {
  /// Our lovely stereo cursor
  internal sealed class SnapperUIStereo : SnapperUI {
    internal SnapperUIStereo(Editor3DState est) : base(est, false) { }

    public override void SetupGizmoVertex(Vector3Df snapPosition, bool isValidSnap) { }
    public override void SetupGizmoCenter(Vector3Df snapPosition) { }
  }
}
