using System;
using System.Collections.Generic;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.snapper
{
    /// <summary>
    /// The editor's snapper: picks what lies under the cursor within the snapping area (shapes at
    /// component level, edge centres, guide lines), ranks it by the snap targets and shows the
    /// winner with its gizmos. com's (073) org.renleza.lib3d2.snapper.Snapper can't serve here: it is
    /// the other version's abstract snapper (snapping by screen x and y with tool options, made from
    /// com's editor state), while the editor state here makes this one and takes it as its AbstractSnapper.
    /// </summary>
    internal class Snapper : AbstractSnapper
    {
        internal Snapper(Editor3DState est, ISnapperUI ui) : base(est, ui)
        {
        }

        /// <summary>
        /// Hits are kept only at snapPositionFilter when it is given, and at the height zSnap when
        /// it is a number; with a preserveLengthOrigin they are moved to preserveLength from it.
        /// </summary>
        internal override bool Snap(C3DCursor cursor, Vector3Df snapPositionFilter,
            Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, float zSnap = float.NaN)
        {
            orderedSnapResults.Clear();
            ui.Initialize();
            ui.SetAllGizmosInvisible();
            if (st.IsDisableAllowed && cursor.DisableSnapping)
                return false;

            float[][] frustum = PickFrustum(cursor);
            float[] frustumMat = frustum[8];
            C3DRay ray = est.GetViewRay(cursor);

            RayIntersectionResult rir = est.ObjectSet.GetRayIntersection(frustum, IntersectionModeRay.COMPONENT, ray, false, null);
            // Guides come first and shapes are opened into components before sorting, so the
            // later steps see every candidate.
            if (st.IsSnappingTo(SnapTargets.SnapTarget.GUIDE))
                SnapToGuides(rir, frustum, ray, cursor.IsStereo ? est.SNAPPING_AREA_SIZE.World(cursor.SnapOrCursor3D) : float.NaN, snapGuides);
            SnapToShapes(rir, frustumMat, ray, st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE));
            var centerSnaps = new List<C3DBufferGeometry.Edge>();
            SnapToCenters(est, rir, centerSnaps, st.IsSnappingTo(SnapTargets.SnapTarget.CENTER));
            if (snapPositionFilter != null)
                FilterSnapResults(rir, snapPositionFilter);
            if (!float.IsNaN(zSnap))
                rir.RemoveAll(e => Math.Abs(e.isect.c[1] - zSnap) > 0.001f);
            SortSnapResults(rir, ray, st.IsSnappingTo(SnapTargets.SnapTarget.GUIDE));
            if (preserveLengthOrigin != null)
                PreserveLength(rir, preserveLengthOrigin, preserveLength, frustumMat);

            IC3DIntersectableObject snapObject = ChooseSnapResults(cursor, rir, preserveLengthOrigin != null, frustumMat, ref ray, st);
            SnapResult first = FirstSnapResult(orderedSnapResults);
            if (first != null)
                UpdateUI(preserveLengthOrigin, preserveLength, st, first, snapObject, centerSnaps.ContainsObject(first.SnapEdge));
            ui.UpdateAdHocGuidesUI();
            return first != null;
        }

        /// <summary>
        /// The snapping area around the cursor: on screen for a camera view, else around its 3D
        /// position.
        /// </summary>
        private float[][] PickFrustum(C3DCursor cursor)
        {
            if (cursor.vps is ViewportSupportCamera camera)
            {
                int x = (int)(cursor.cursor2D.X - est.SNAPPING_AREA_SIZE2.Pixel(cursor));
                int y = (int)(cursor.cursor2D.Y - est.SNAPPING_AREA_SIZE2.Pixel(cursor));
                return camera.GetPickFrustumAndMatrix(x, y, est.SNAPPING_AREA_SIZE.Pixel(cursor), est.SNAPPING_AREA_SIZE.Pixel(cursor));
            }
            return IntersectionUtilities.GetPickFrustumAndMatrix(est, cursor.SnapOrCursor3D, est.SNAPPING_AREA_SIZE, est.SNAPPING_AREA_SIZE, true);
        }
    }
}
