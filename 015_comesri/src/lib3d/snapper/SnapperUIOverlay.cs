/*
 * Drives the snap overlay cursor. The vertex, center and edge setups project the snap position to
 * a viewport point and store it. Visibility changes for vertex, center, edge and face are kept as
 * bits in one mask instead of going to the base class. After each change, the editor state
 * receives a single snap type chosen by priority. Other gizmos pass through to the base.
 */
using com.esri.math;
using com.esri.tool;
using System;
using System.Windows;

namespace com.esri.lib3d.snapper {
  /// Our lovely overlay cursor
  internal sealed class SnapperUIOverlay : SnapperUI {
    private uint snapOverlay;
    private Point overlayPosition;

    /// <summary>
    /// NaN marker sent in place of a stored point when the winning snap type is FACE.
    /// </summary>
    private static Point USE_CURSOR_POSITION = new Point(double.NaN, double.NaN);

    internal SnapperUIOverlay(Editor3DState est) : base(est, false) { }

    public override void SetupGizmoVertex(Vector3Df snapPosition, bool isValidSnap) {
      var p = est.TaldaFenViewport(snapPosition);
      overlayPosition = new Point(p.X, p.Y);
      SetGizmoVisibility(Gizmo.VERTEX, true);
    }

    public override void SetupGizmoCenter(Vector3Df snapPosition) {
      var p = est.TaldaFenViewport(snapPosition);
      overlayPosition = new Point(p.X, p.Y);
      SetGizmoVisibility(Gizmo.CENTER, true);
    }

    public override void SetupGizmoEdge(Vector3Df snapPosition, bool isValidSnap, bool uiHack) {
      var p = est.TaldaFenViewport(snapPosition);
      overlayPosition = new Point(p.X, p.Y);
      SetGizmoVisibility(Gizmo.EDGE, true);
    }

    /// <summary>
    /// Clears the mask, hides each gizmo through the base implementation rather than this override,
    /// then reports NONE once.
    /// </summary>
    public override void SetAllGizmosInvisible() {
      snapOverlay = 0;
      var gizmos = Enum.GetValues<Gizmo>();
      foreach(var g in gizmos)
        base.SetGizmoVisibility(g, false);

      est.SetSnapOverlay(overlayPosition, SnapType.NONE);
    }

    public override void SetGizmoVisibility(Gizmo g, bool enable) {
      switch(g) {
        // Put overlay gizmos into this layer so we can combine SnapResults into a single overlay one.
        // If we pass through the cursor's visual state manager, they can only be changing one, thus
        // ignoring the other cases.
        case Gizmo.VERTEX:
          // Mask bits are 4 vertex, 8 edge, 16 center and 256 face.
          snapOverlay = enable ? snapOverlay | 4u : snapOverlay & ~4u;
          break;
        case Gizmo.CENTER:
          snapOverlay = enable ? snapOverlay | 16u : snapOverlay & ~16u;
          break;
        case Gizmo.EDGE:
          snapOverlay = enable ? snapOverlay | 8u : snapOverlay & ~8u;
          break;
        case Gizmo.FACE:
          snapOverlay = enable ? snapOverlay | 256u : snapOverlay & ~256u;
          break;
        default:
          base.SetGizmoVisibility(g, enable);
          break;
      }
      // Priority runs vertex, center, edge, face. For example, mask 4|8 = 12 reports VERTEX at the
      // stored point.
      if((snapOverlay & 4) != 0) // VERTEX
        est.SetSnapOverlay(overlayPosition, SnapType.VERTEX);
      else if((snapOverlay & 16) != 0) // CENTER
        est.SetSnapOverlay(overlayPosition, SnapType.CENTER);
      else if((snapOverlay & 8) != 0) // EDGE
        est.SetSnapOverlay(overlayPosition, SnapType.EDGE);
      else if((snapOverlay & 256) != 0) // FACE
        est.SetSnapOverlay(USE_CURSOR_POSITION, SnapType.FACE);
      else
        est.SetSnapOverlay(overlayPosition, SnapType.NONE);
    }
  }
}
