/*
 * Stands in for the snap-hint display when no plugin provides one, so snapping code can call every
 * ISnapperUI member without checking for a display first. Each method accepts its arguments and
 * does nothing, so calls can come in any order. The only value it gives back is the guide list.
 */
using System.Collections.Generic;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.snapper
{
    /// <summary>
    /// UI to be used when there is no plugin to display snap hints.
    /// </summary>
    sealed class NoSnapperUI : ISnapperUI
    {
        public List<C3DLine> AdhocGuides
        {
            // A new empty list is built on every read, so callers always see no ad-hoc guides, and
            // anything they add to it is thrown away.
            get { return new List<C3DLine>(); }
        }

        public void Initialize()
        {}

        public void SetupGizmoAdHocGuide(int id, Vector3Df p0, Vector3Df p1)
        {}

        public void SetupGizmoAdHocGuideCandidate(Vector3Df p0, Vector3Df p1)
        {}

        public void RemoveAdHocGuideCandidateGizmo()
        {}

        public void RemoveAllAdHocGuidesGizmo()
        {}

        public void SetupGizmoOrtho(int i, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, Vector3Df direction)
        {}

        public void SetupGizmoExtraLine(int i, Vector3Df closest, Vector3Df snapPosition)
        {}

        public void SetupGizmoParallel(int i, Vector3Df vector3Df, Vector3Df snapPosition, Vector3Df lineDir)
        {}

        public void SetupGizmoVertex(Vector3Df snapPosition, bool isValidSnap)
        {}

        public void SetupGizmoRect(Vector3Df snapPosition, bool isValidSnap)
        {}

        public void SetupGizmoLine(Vector3Df position1, Vector3Df position2, bool isValidSnap)
        {}

        public void RemoveCenterGizmo()
        {}

        public void SetupGizmoEdge(Vector3Df pos, bool isValidSnap, bool uiHack)
        {}

        public void SetupGizmoCenter(Vector3Df snapPosition)
        {}

        public void SetAllGizmosInvisible()
        {}

        public void Dispose()
        {}

        public void UpdateAdHocGuidesUI()
        {}

        public void ToggleAdHocGuid()
        {}

        /// <summary>
        /// Finds no candidate, so later candidate calls have nothing to show or clear.
        /// </summary>
        public void FindAdHocGuideCandidate(C3DCursor cursor, SnapTargets snapTargets)
        {}

        public void ClearAdHocGuideCandidate()
        {}

        public void SetGizmoVisibility(SnapperUI.Gizmo g, bool enable)
        {}
    }
}
