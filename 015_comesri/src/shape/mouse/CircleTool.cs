/*
 * Draws a circle with two placements: the first fixes the center and the second a point on the
 * rim, after which the circle is committed as a closed polygon shape. Mouse events (Move, Drag,
 * Begin, End) and typed values (Execute) both advance through PlaceNextPoint, which records each
 * point with the drawing-plane heuristic and increments idCurrentPoint; the points and snapResults
 * arrays are indexed by that counter. While idCurrentPoint is 1, a preview arc stays in the scene
 * and is rebuilt from the two points on every update, with its segment count taken from
 * currentCircleResolution. At the center stage the inherited extrude handle gets each event first,
 * and Reset returns the tool to the center stage and rebuilds the snap features.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;
using com.esri.util;

namespace com.esri.shape.mouse
{
    sealed class CircleTool : AbstractDrawingTool
    {
        /// <summary>
        /// Stage counter: 0 while placing the center, 1 while placing the rim point. A successful
        /// PlaceLastPoint resets it to 0; a rejected one leaves it at 1.
        /// </summary>
        private int idCurrentPoint;
        /// <summary>
        /// Preview arc, non-null only while idCurrentPoint is 1; UpdateCircleObject creates and
        /// disposes it.
        /// </summary>
        private C3DArc circle;

        /// <summary>
        /// Once an absolute change has been requested, AcceptChangeToDrawingResolution stays true
        /// at either stage until a relative change clears it.
        /// </summary>
        private bool resolutionAbsolute;
        /// <summary>
        /// Angular step in degrees per segment; UpdateCirclePosition turns it into max(3,
        /// floor(360/step)) segments, so 15 gives 24.
        /// </summary>
        private int currentCircleResolution = 15;

        /// <summary>
        /// Center at index 0 and rim point at index 1, matching idCurrentPoint.
        /// </summary>
        private readonly Vector3Df[] points = { new Vector3Df(), new Vector3Df() };
        /// <summary>
        /// Snap results captured with each point; typed points store null so the plane heuristic
        /// treats them as unsnapped.
        /// </summary>
        private readonly IList<SnapResult>[] snapResults = new List<SnapResult>[2];

        internal CircleTool(Editor3DState est) : base(est) { }

        internal override bool AcceptChangeToDrawingResolution => ((idCurrentPoint == 1) && (circle != null)) || resolutionAbsolute;

        internal override void ChangeDrawingResolution(int angleValueDeg, bool absolute)
        {
            resolutionAbsolute = absolute;
            // In absolute mode the step is taken as degrees per segment, so 360/angle gives the
            // segment count; otherwise the count currently shown on the arc (or the one it will get
            // while there is none) is compared against. A zero angle would throw here.
            int oldResolution = absolute ? 360 / angleValueDeg : circle?.NumSegments ?? Math.Max(3, (int) Math.Floor(360.0 / currentCircleResolution));
            const int from = 360;
            int to = absolute ? angleValueDeg : (currentCircleResolution + angleValueDeg);
            // Walks candidate steps from the target in increments of angleValueDeg while they stay
            // within 5..120 degrees, and takes the first one. In relative mode a step that yields
            // the current segment count is skipped: from 15 (24 segments) with +1, 16 gives
            // floor(360/16) = 22 and is taken. From 100 with +5, every step up to 120 gives 3, so
            // nothing changes.
            for (int i = to; i <= 120 && i >= 5; i += angleValueDeg)
            {
                int newResolution1 = Math.Max(1, (int) Math.Floor((from / (double)i)));
                if (newResolution1 == oldResolution && !absolute) continue;

                // The accepted step is stored before rebuilding, because UpdateCirclePosition
                // reads currentCircleResolution.
                currentCircleResolution = i;
                UpdateCircle();
                RedrawScene();
                break;
            }
        }

        /// <summary>
        /// Redraws the preview arc (when present) before asking the editor to redraw the whole
        /// scene.
        /// </summary>
        private void RedrawScene()
        {
            if (circle != null)
                circle.Redraw();

            est.RedrawScene();
        }

        /// <summary>
        /// The base class decides whether the length is accepted; only then is the preview rebuilt
        /// to reflect it.
        /// </summary>
        internal override bool SetLengthConstraint(float l, ToolOptions options)
        {
            if (!base.SetLengthConstraint(l, options)) return false;
            UpdateCircle();
            return true;
        }

        internal override int ClickNumber => idCurrentPoint;

        /// <summary>
        /// Handles typed input. Three values are coordinates at either stage; a single value at the
        /// rim stage is a radius. All input goes to the extrude handle while it is selected, and
        /// any other argument count or stage returns false.
        /// </summary>
        internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
        {
            if (extrudeTool.IsHandleSelected)
            {
                extrudeTool.Execute(options, relative, angle, args);
                return true;
            }

            if ((idCurrentPoint == 0) && (args.Length == 3))
            {
                points[0] = new Vector3Df(args[0], args[1], args[2]);
                snapResults[0] = null;
                UpdateCircle();
                extrudeTool.HandleEnabled = false;
                PlaceNextPoint(options);
                // Set after PlaceNextPoint, which clears it, so that the next Begin is not
                // rejected for lack of a mouse move.
                moved = true;
                RedrawScene();
                return true;
            }

            if ((idCurrentPoint == 1) && ((args.Length == 1) || (args.Length == 3)))
            {
                if (args.Length == 1)
                {
                    // A single value keeps the direction from the center to the current rim point
                    // and rescales it: center (0,0,0), rim (2,0,0) and input 5 give rim (5,0,0).
                    Vector3Df v = points[1].Sub(points[0]);
                    points[1].Set(points[0]).AddEq(v.ToLength(args[0]));
                    SetLengthConstraint(args[0], options);
                }
                else if (args.Length == 3)
                {
                    points[1].Set(new Vector3Df(args));
                }

                snapResults[1] = null;
                UpdateCircle();
                extrudeTool.HandleEnabled = false;
                // At this stage PlaceNextPoint commits the circle and, on success, resets the
                // tool.
                PlaceNextPoint(options);
                moved = true;
                RedrawScene();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mouse press. It is ignored until a Move has happened since the last placement. At the
        /// center stage the extrude handle may claim the press, in which case snapping is cleared.
        /// In 3D mode without a length constraint, the press is routed through Execute using the
        /// rim coordinates or options.XYZ, so the placed point carries no snap results.
        /// </summary>
        internal override bool Begin(int cx, int cy, ToolOptions options)
        {
            if (!moved)
                return false;

            dragMousePos = new Vector2Df(cx, cy);
            if ((idCurrentPoint == 0) && extrudeTool.Begin(cx, cy, options))
            {
                est.Snapper.Unsnap();
                return true;
            }

            extrudeTool.HandleEnabled = false;
            if (options.Is3D && !HasLengthConstraint)
                return Execute(options, false, false, (idCurrentPoint == 1) ? points[1].c : options.XYZ);

            // Otherwise the point prepared by the last Move, together with its snap results, is
            // placed.
            PlaceNextPoint(options);
            return true;
        }

        internal override bool Drag(int cx, int cy, ToolOptions options)
        {
            extrudeTool.Drag(cx, cy, options);
            if (extrudeTool.IsHandleSelected)
                return false;

            var mousePos = new Vector2Df(cx, cy);
            // A drag counts only once the pointer is more than 10 pixels from the press position;
            // End relies on this to place the rim point on release, so press, drag and release
            // draw a whole circle.
            dragged = dragMousePos != null && mousePos.Distance(dragMousePos) > 10;
            Move(cx, cy, options);

            return true;
        }

        internal override bool Move(int cx, int cy, ToolOptions options)
        {
            // At the center stage, a hover that the extrude handle consumes ends the move here.
            if ((idCurrentPoint == 0) && (extrudeTool.Move(cx, cy, options)))
                return true;

            extrudeTool.HandleEnabled = (idCurrentPoint == 0);
            moved = true;

            var snapper = est.Snapper;
            // Ad hoc guide candidates are looked up first, and the resulting snap position drives
            // the handle before UpdatePoint snaps again for the actual point.
            snapper.FindAdHocGuideCandidate(cx, cy, snapTargets, options);
            extrudeTool.HandlePosition = snapper.SnapPosition;

            if (ClickNumber == 0)
                drawingPlane.ForceHorizontalPlaneForTerrain = !(snapper.SnapObject is C3DBufferGeometry.Component);

            // The point must be updated before the circle so the preview uses the new position.
            UpdatePoint(cx, cy, options);
            UpdateCircle();

            if (circle != null)
            {
                if (idCurrentPoint == 0)
                {
                    // At the center stage no radius exists yet, so a zero vector and a zero angle
                    // are reported.
                    est.ToolCursorInfo(points[0], Vector3Df.C_ZERO, 0f, dragged ? ToolState.DRAGGING : ToolState.INITIAL);
                }
                else if (idCurrentPoint == 1)
                {
                    est.ToolCursorInfo(points[0], points[1].Sub(points[0]), circle.SpanAngle,
                                       dragged ? ToolState.DRAGGING : ToolState.INITIAL);
                }
            }

            if (idCurrentPoint == 0)
                extrudeTool.SetHoveredObject(snapper, options);

            RedrawScene();
            est.Cursor = ToolCursor.EDIT;
            return true;
        }

        /// <summary>
        /// Mouse release. A selected handle finishes its extrusion and the snap features are
        /// rebuilt. A drag past the threshold then places the rim point; at the center stage a
        /// release places nothing.
        /// </summary>
        internal override bool End(int cx, int cy, ToolOptions options)
        {
            if (extrudeTool.IsHandleSelected)
            {
                extrudeTool.End(cx, cy, options);
                SetupSnapper();
            }
            if (moved && dragged && (idCurrentPoint > 0))
                PlaceNextPoint(options);
            return true;
        }

        /// <summary>
        /// idCurrentPoint is cleared before UpdateCircle and SetupSnapper so that the arc is
        /// removed and the center-stage snap features are built. Passing NaN to SetLengthConstraint
        /// also rebuilds the circle through the override.
        /// </summary>
        internal override void Reset(ToolOptions options)
        {
            est.Snapper.Unsnap();
            idCurrentPoint = 0;
            moved = false;
            dragged = false;
            drawingPlane.Reset();
            UpdateCircle();
            SetupSnapper();
            extrudeTool.HandleEnabled = true;
            extrudeTool.SetHoveredObject(est.Snapper, options);
            SetLengthConstraint(float.NaN, options);
            base.Reset(options);
        }

        private void UpdateCircle()
        {
            // The object step must run first so that the arc exists before it is positioned.
            UpdateCircleObject();
            UpdateCirclePosition();
        }

        /// <summary>
        /// Radius is the center-to-rim distance. When horizontal forcing is off and the rim differs
        /// from the center, the normal becomes d × (d × n), which removes the component of n along
        /// the radius direction d and negates the rest, so the circle's plane contains d. For n =
        /// (0,1,0) and d = (1,0,0) this gives (0,-1,0). When d is parallel to n the cross product
        /// is zero and n is kept.
        /// </summary>
        private void UpdateCirclePosition()
        {
            if (idCurrentPoint == 1)
            {
                Vector3Df center = points[0].Clone();
                Vector3Df outerMost = points[1].Clone();
                Vector3Df firstDirection = outerMost.Sub(center).Normalize();
                Vector3Df normal = drawingPlane.PlaneNormal.Clone();
                if (!drawingPlane.ForceHorizontalPlaneForTerrain && firstDirection.Length > 0)
                {
                    Vector3Df orthogonal = firstDirection.Cross(normal).Normalize();
                    if (orthogonal.Length > 0) normal = firstDirection.Cross(orthogonal);
                }
                circle.SetFullCircle(center.Distance(outerMost), center, normal);
                circle.DirStart = firstDirection;
                circle.NumSegments = Math.Max(3, (int) Math.Floor((360.0 / currentCircleResolution)));
            }
        }

        /// <summary>
        /// Keeps the rule that the arc exists exactly at stage 1; it is removed from the render
        /// root before being disposed.
        /// </summary>
        private void UpdateCircleObject()
        {
            if ((idCurrentPoint != 1) && (circle != null))
            {
                est.UIRoot.RemoveRenderNode(circle.handle);
                circle.Dispose();
                circle = null;
            }

            if ((idCurrentPoint == 1) && (circle == null))
            {
                circle = new C3DArc(est, StyleUtils.Set(Style.COL_SELECTION, Style.SOLID, Style.ALPHA40), 73, true);
                est.UIRoot.AddRenderNode(circle.handle);
            }
        }

        /// <summary>
        /// At the center stage only unanchored ad hoc guides are offered. At the rim stage,
        /// features are built from the faces and edges in the current snap results around the
        /// center. Global axes through the center are added only when no face is found, and guides
        /// anchored at the center are added last. The new list replaces the snapper's previous
        /// features.
        /// </summary>
        internal override void SetupSnapper()
        {
            Snapper snapper = est.Snapper;
            ICollection<SnapFeature> features = new LinkedList<SnapFeature>();
            if (idCurrentPoint == 0)
            {
                snapper.CreateFeaturesOfAdHocGuides(features, null);
            }
            else if (idCurrentPoint == 1)
            {
                Vector3Df drawingPlaneDir = drawingPlane.PlaneNormal;
                IList<SnapResult> origin = snapper.SnapResults;
                ISet<C3DBufferGeometry.Face> externalFaces = DrawingToolsUtils.GetFacesForSnapFeatures((IList<SnapResult>) null, origin, drawingPlaneDir);
                IList<C3DBufferGeometry.Edge> externalEdges = DrawingToolsUtils.GetEdgesForSnapFeatures(origin);

                if (externalFaces.Count == 0) Snapper.AddGlobalAxes(features, points[0], est);

                DrawingToolsUtils.CreateFeaturesForSnapper(est, features, externalFaces, externalEdges, drawingPlaneDir, points[0], points[0]);
                snapper.CreateFeaturesOfAdHocGuides(features, points[0]);
            }
            snapper.SetSnapFeatures(features);
        }

        /// <summary>
        /// Snaps, then asks the drawing plane for the final position. When the plane yields no
        /// position, the current point and its snap results keep their previous values; the
        /// projection line is updated either way.
        /// </summary>
        private void UpdatePoint(int x, int y, ToolOptions options)
        {
            est.Snapper.Snap(x, y, snapTargets, options);
            var ret = drawingPlane.GetPosition(x, y, est.Snapper.SnapPosition);
            if (ret.positionOnPlane != null)
            {
                points[idCurrentPoint].Set(ret.positionOnPlane);
                snapResults[idCurrentPoint] = est.Snapper.SnapResults;
            }
            UpdateProjectionLine(ret);
        }

        /// <summary>
        /// At the last index this commits instead of advancing. Otherwise the point is handed to
        /// the heuristic before the counter moves, since AddNewPoint expects the id to equal its
        /// own count. The next point starts as a copy of the previous one, so the radius is zero
        /// until the mouse moves.
        /// </summary>
        private void PlaceNextPoint(ToolOptions options)
        {
            if (idCurrentPoint == points.Length - 1)
            {
                if (PlaceLastPoint()) Reset(options);
                return;
            }
            drawingPlane.AddNewPoint(idCurrentPoint, points[idCurrentPoint], snapResults[idCurrentPoint]);
            idCurrentPoint++;
            moved = false;
            dragged = false;
            points[idCurrentPoint].Set(points[idCurrentPoint - 1]);
        }

        /// <summary>
        /// Snaps under the cursor and deletes the first hit in the order face, edge, vertex. Move
        /// then refreshes the preview and snapping against the changed geometry.
        /// </summary>
        internal void Delete(int cx, int cy, ToolOptions options)
        {
            Snapper snapper = est.Snapper;
            snapper.Snap(cx, cy, this.snapTargets, options);
            ISelectable toDel = null;
            if (snapper.SnapFace is C3DBufferGeometry.Face)
            {
                toDel = snapper.SnapFace;
            }
            else if (snapper.SnapEdge is C3DBufferGeometry.Edge)
            {
                toDel = snapper.SnapEdge;
            }
            else if (snapper.SnapVertex is C3DBufferGeometry.Vertex)
            {
                toDel = snapper.SnapVertex;
            }
            if (toDel != null)
            {
                est.DeleteObjects(CollectionUtilities.SingletonList(toDel));
                Move(cx, cy, options);
            }
        }

        /// <summary>
        /// Builds and commits the shape from the arc's points. It returns false, leaving the tool
        /// at the rim stage, when the radius is below the fixed minimum.
        /// </summary>
        private bool PlaceLastPoint()
        {
            Vector3Df[] pts = circle.Points;
            int l = pts.Length;
            C3DBufferGeometry.Face onFace = Snapper.GetFirstSnappedFace(snapResults[0]);
            int attID = -1;
            float[] texcoords = null;
            if (circle.Radius < 0.012999999f) return false;
            // Texture coordinates are interpolated only when the center snapped to a face whose
            // container has more than one vertex attribute; the material index is then looked up
            // for that face.
            if ((onFace != null) && (onFace.Container.VertexAttr.Length > 1))
            {
                // Two floats per point, interleaved as u then v.
                texcoords = new float[2*l];
                for (int i = 0; i < l; ++i)
                {
                    Vector3Df p = onFace.InterpolateTexcoord(pts[i]);
                    texcoords[i*2] = p.c[0];
                    texcoords[(i*2) + 1] = p.c[1];
                }
                attID = C3DMaterial.GetMaterialIndex(onFace.Container.Faces[1], onFace.Index);
            }
            // copy points array
            float[] coordArray = new float[l*3];
            // Three floats per point, laid out x, y, z.
            for (int i = 0; i < l; ++i)
                Array.Copy(pts[i].c, 0, coordArray, i*3, 3);

            // Geometry under the center's first snap result; it is null when the center was typed
            // or unsnapped.
            ToolShape originGeo = Snapper.GetSnappedGeometry((snapResults[0] != null) && (snapResults[0].Count > 0) ? snapResults[0][0] : null);

            bool inside = false;
            if (onFace != null)
            {
                List<Vector3Df> c = new List<Vector3Df>();
                CollectionUtilities.AddRange(c, pts);
                // Tests whether the circle lies inside the face the center was snapped to; the
                // result chooses between cutting a hole and the flag passed as !inside below.
                inside = DrawingToolsUtils.IsPolylineInsideFaceCapped(c, onFace, false);
            }

            // Set once, before all the commits that follow.
            est.SetUndoMark();

            CreateShapeState createState
                = (texcoords == null)
                      ? new CreateShapeState(est, coordArray)
                      : new CreateShapeState(est, coordArray, texcoords, (attID >= 0) ? onFace.Container.Materials[attID] : null);
            est.Commit(createState);
            var closePolygonState = new ClosePolygonAlignNormalsCombineState(est, createState.Geometry, est.GetNegatedViewVectorRelative(createState.Geometry.VertexPosition(0, null).c), originGeo, true, !inside);
            est.Commit(closePolygonState);
            if (inside && onFace != null)
            {
                // A circle inside the face is turned into a hole in it, using face indices
                // remapped by the close-polygon step.
                est.Commit(new SetHoleState(closePolygonState.NewGeometry,
                                            closePolygonState.GetNewFaceIndex(originGeo, onFace.Index),
                                            closePolygonState.GetNewFaceIndex(createState.Geometry, 0), true));
            }

            // Without a supporting face, the editor's current material is applied to the new face.
            if (onFace == null) { est.material.ApplyMaterial(closePolygonState.NewGeometry.GetFace(closePolygonState.GetNewFaceIndex(createState.Geometry, 0))); }

            // Composite !
            est.ConvertToComposite();
            return true;
        }

        internal void CyclePushPullHandles(ToolOptions options, int cx, int cy, bool forward)
        {
            // After cycling handles, Drag refreshes the tool at the same cursor position.
            extrudeTool.CyclePushPullHandles(options, cx, cy, forward);
            Drag(cx, cy, options);
        }
    }
}
