/*
 * Manages the snapping gizmos on screen. Setup calls place vertex, edge, line, rectangle, center,
 * orthogonal, parallel and extra-line indicators, and removal and visibility calls hide them. The
 * ad-hoc guide calls find a candidate from a cursor and snap targets, then show, toggle or clear
 * guides. The interface is disposable and also has an Initialize call.
 */
using com.esri.lib3d;
using com.esri.math;
using com.esri.tool;
using System;
using System.Collections.Generic;

namespace com.esri.lib3d.snapper
{
    internal interface ISnapperUI : IDisposable
    {
        void Initialize();

        /// <summary>
        /// Placed guides carry an id, whereas only a single candidate guide is set up without one.
        /// </summary>
        void SetupGizmoAdHocGuide(int id, Vector3Df p0, Vector3Df p1);

        void SetupGizmoAdHocGuideCandidate(Vector3Df p0, Vector3Df p1);

        void RemoveAdHocGuideCandidateGizmo();

        void RemoveAllAdHocGuidesGizmo();

        /// <summary>
        /// The orthogonal, extra-line and parallel gizmos are each addressed by index i.
        /// </summary>
        void SetupGizmoOrtho(int i, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, Vector3Df direction);

        void SetupGizmoExtraLine(int i, Vector3Df closest, Vector3Df snapPosition);

        void SetupGizmoParallel(int i, Vector3Df vector3Df, Vector3Df snapPosition, Vector3Df lineDir);

        /// <summary>
        /// The vertex, rect, line and edge setups take isValidSnap, and the center setup does not.
        /// </summary>
        void SetupGizmoVertex(Vector3Df snapPosition, bool isValidSnap);

        void SetupGizmoRect(Vector3Df snapPosition, bool isValidSnap);

        void SetupGizmoLine(Vector3Df position1, Vector3Df position2, bool isValidSnap);

        void RemoveCenterGizmo();

        /// <summary>
        /// uiHack defaults to false, so callers may omit it.
        /// </summary>
        void SetupGizmoEdge(Vector3Df pos, bool isValidSnap, bool uiHack = false);

        void SetupGizmoCenter(Vector3Df snapPosition);

        void SetAllGizmosInvisible();

        void SetGizmoVisibility(SnapperUI.Gizmo g, bool enable);

        List<C3DLine> AdhocGuides { get; }

        void UpdateAdHocGuidesUI();

        void ToggleAdHocGuid();

        void FindAdHocGuideCandidate(C3DCursor cursor, SnapTargets snapTargets);

        void ClearAdHocGuideCandidate();
    }
}
