/*
 * Drives an interactive drawing tool on the editor state. Pointer events go to a fallback tool
 * when one is set, then to a generalized extrude tool if it claims them, and otherwise build a
 * polyline one click at a time. Each click snaps the cursor, stores that click's snap results, and
 * commits history states that create a shape, insert vertices, split a snapped face, or close the
 * polygon against snapped geometry. The fields clickNumber, currentStartPoint, newPoint,
 * allSnapResults, firstCreatedGeometry and dragLine carry the drawing between calls. Reset clears
 * them together with the undo mark, and history undo events rewind the click count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.core3d.dotnet.ce;
using com.esri.core3d.internals.dotnet;
using com.esri.core3d.internals.dotnet.dso;
using com.esri.core3d.internals.dotnet.shape;
using com.esri.graph;
using com.esri.graph.trees;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.buffers.normal;
using com.esri.lib3d.materials;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.math.logic;
using com.esri.shape;
using com.esri.shape.mouse;
using com.esri.shape.operations;
using com.esri.util;

namespace com.esri.tool.impl
{
    /// <summary>
    /// Implements ICustomUndoRedo so that Undo and Redo can deactivate the tool, run the editor's
    /// undo or redo, and reactivate it afterwards.
    /// </summary>
    internal sealed class PushPullTool : AbstractPushPullTool, ICustomUndoRedo
    {
        /// <summary>
        /// Editor state that every operation goes through; its history raises the HistoryChanged
        /// event subscribed in the constructor.
        /// </summary>
        internal readonly Editor3DState est;
        /// <summary>
        /// Shape built from the current polyline. It is set when the second click creates a shape
        /// (or by HandleFurtherClicks when still unset), and it is null before that and after
        /// Reset. CurrentVertex, CurrentEdge and PreviousEdge read its last components.
        /// </summary>
        private ToolShape firstCreatedGeometry = null;
        /// <summary>
        /// Vertex taken from the current edge right after the shape is created; a later click whose
        /// end snap lies within 0.001 of its position closes the polygon.
        /// </summary>
        private C3DBufferGeometry.Vertex firstCreatedVertex;
        /// <summary>
        /// Start of the segment being drawn, i.e. the last accepted point. It is readonly and
        /// changed in place with Set, so it is never null.
        /// </summary>
        private readonly Vector3Df currentStartPoint = new Vector3Df();
        /// <summary>
        /// Candidate end of the segment, recomputed on each move from the snap position, the
        /// drawing plane or the terrain, and possibly placed at forcedLength from the start.
        /// </summary>
        private readonly Vector3Df newPoint = new Vector3Df();
        /// <summary>
        /// clickNumber counts accepted clicks, and 0 means no polyline is started. dragLine is the
        /// handle of the rubber-band line, and 0 means none has been created.
        /// </summary>
        private int clickNumber, dragLine;
        /// <summary>
        /// Style that ResetForcedLength puts back on the drag line after Execute colored it for a
        /// forced length.
        /// </summary>
        private Style dragLineColor;
        /// <summary>
        /// Set by a move after the first click and cleared again when newPoint comes within 0.0001
        /// of the start. BeginSimple accepts a further click only when moved or dragged is set, so
        /// clicking twice on one spot adds no zero-length segment.
        /// </summary>
        private bool moved = false;
        /// <summary>
        /// Set in Drag when the press moves more than 10 pixels before the second click; End then
        /// treats the release as a new point.
        /// </summary>
        private bool dragged = false;
        /// <summary>
        /// Screen position of the first click, used as the origin of the 10-pixel drag test; null
        /// when idle.
        /// </summary>
        private Vector3Df startMousePos = null;
        /// <summary>
        /// NaN means no length is forced. A typed length keeps newPoint at that distance from
        /// currentStartPoint until ResetForcedLength runs, which happens on each click.
        /// </summary>
        private float forcedLength = float.NaN;
        private readonly ShapeExtrudeToolGeneralized extrudeTool;
        private readonly DrawingPlaneHeuristic drawingPlane;
        /// <summary>
        /// Set by the history handler when an undo rewinds a click, so the next Cancel only clears
        /// it instead of discarding the drawing.
        /// </summary>
        private bool toolUndo = false;
        /// <summary>
        /// Gates face splitting, inserting points into snapped edges, indirect loop closing and the
        /// segment intersection pass in Begin; each public Move sets it back to true.
        /// </summary>
        private bool splitCloseEnabled = true;
        private readonly Snapper snapper;

        /// <summary>
        /// Filter that rejects snaps onto the parts of the polyline currently being drawn.
        /// </summary>
        private readonly SnapTargets snapTargets;
        /// <summary>
        /// One list per accepted click: index 0 holds the first click's snaps and the last entry
        /// holds the latest. Several close and split checks walk all clicks through it.
        /// </summary>
        private readonly IList<IList<SnapResult>> allSnapResults = new List<IList<SnapResult>>();
        /// <summary>
        /// Six line handles: 0 and 1 form a viewport cross through the cursor, 2 and 3 a diagonal
        /// cross at the projected terrain hit, and 4 and 5 a render-space cross at that hit.
        /// </summary>
        internal int[] m_debuglines;
        internal bool debugAdded = false;

        /// <summary>
        /// The snap filter is built first because it holds a reference to this tool. The history
        /// subscription lets undo steps taken while drawing rewind clickNumber.
        /// </summary>
        internal PushPullTool(Editor3DState est) : base(est)
        {
            snapTargets = new SnapTargetsAnonymousInnerClass(this);
            this.est = est;
            snapper = new PushPullSnapper(est);
            extrudeTool = new ShapeExtrudeToolGeneralized(est);
            drawingPlane = new DrawingPlaneHeuristic(est);
            est.history.HistoryChanged += History_HistoryChanged;
        }

        /// <summary>
        /// Handles a press in a fixed order. A multi-click first replays a move, then a single
        /// click may snap. The extrude tool gets the first chance; 3D input commits the point
        /// directly (a double click closes); otherwise crossings with existing shapes are resolved
        /// and BeginSimple records the click.
        /// </summary>
        internal override bool Begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);

            // A double or further click replays Move at the press position so the snap state and
            // newPoint match before the click is processed.
            if (clickCount > 1)
                Move(cx, cy, x, y, z, modifiers);
            ToolOptions @params = new ToolOptions(new Vector3Df(x, y, z), modifiers, clickCount, ToolOptions.Mode.NORMAL);
            bool is3D = @params.Is3D;

            if (Tool != null)
                Tool.DidSnapOnMove = false;

            if (clickCount == 1)
            {
                // Snapping runs for 2D input, or for the first click of 3D input outside shield
                // mode. If nothing was snapped but the event carried a world coordinate (x not
                // NaN), the click is treated as a 3D point below.
                if (!is3D || (Shield3D(@params) != ToolOptions.Mode.SHIELD_3D && clickNumber == 0))
                {
                    snapper.Snap(cx, cy, snapTargets, @params);
                    if (snapper.SnapPosition == null)
                        if (!float.IsNaN(x))
                            is3D = true;
                }
            }

            try
            {
                // When the extrude tool takes the press, an undo mark is set and the snap is
                // dropped so the polyline logic does not react to it.
                if (extrudeTool.Begin(cx, cy, @params))
                {
                    est.SetUndoMark();
                    snapper.Unsnap();
                    return true;
                }

                if (is3D)
                {
                    // A 3D double click closes the polyline, converts the result to a composite
                    // and resets, which ends the drawing.
                    if (@params.IsDoubleClick)
                    {
                        DeleteOverlapAndClose(@params);
                        est.ConvertToComposite();
                        Reset(@params, false);

                    }
                    else
                    {
                        Vector3Df pos = new Vector3Df(x, y, z);
                        // A forced length keeps the typed distance. With start (0,0,0), a forced
                        // length of 2 and a point at (3,4,0), the direction normalizes to
                        // (0.6,0.8,0) and the point becomes (1.2,1.6,0).
                        if (!float.IsNaN(forcedLength))
                        {
                            Vector3Df lengthDirection = pos.Sub(currentStartPoint).Normalize();
                            pos = currentStartPoint.Add(lengthDirection.Mul(forcedLength));
                        }
                        // Three non-NaN values make Execute set newPoint absolutely, pin the snap
                        // results to it and record a click with forcePointPosition.
                        Execute(@params, false, false, pos.c[0], pos.c[1], pos.c[2]);
                    }
                    return true;
                }
                // Before a 2D click is accepted after movement, the segment from the last point to
                // the cursor is checked against snapped shapes, and each crossing found becomes a
                // simulated click. Each crossing is added to alreadyVisited and skipped
                // afterwards. The counter stops the loop after ten successful iterations. The last
                // entry of allSnapResults is read again on every pass because the simulated clicks
                // append to it.
                if (moved && clickNumber != 0)
                    if (splitCloseEnabled && !ShouldCreateSeparateFaces(@params))
                    {
                        IList<Vector3Df> alreadyVisited = new List<Vector3Df>();
                        // limit the iterations because possible infinite iterations can not be fully prevented here
                        int iterCount = 0;
                        while (HandleCurrentlineShapeIntersections(cx, cy, currentStartPoint, allSnapResults[allSnapResults.Count - 1], alreadyVisited, @params) && iterCount < 10)
                            iterCount++;
                    }

                return BeginSimple(cx, cy, false, @params);
            }
            catch (Exception t)
            {
                PushPullError(@params, t);
                return false;
            }
        }

        /// <summary>
        /// With a fallback set, the drag goes there. Otherwise the selected extrude handle is
        /// dragged, or the drag acts as cursor movement. Scene updates are shielded, and the
        /// finally block flushes them even when an error was reported.
        /// </summary>
        internal override void Drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);

            if (fallback != null)
            {
                fallback.Drag(cx, cy, x, y, z, modifiers, clickCount);
                return;
            }

            ToolOptions options = new ToolOptions(new Vector3Df(x, y, z), modifiers, clickCount, ToolOptions.Mode.NORMAL);

            if (Tool != null)
                Tool.DidSnapOnMove = false;

            est.ShieldUpdates();
            try
            {
                if (extrudeTool.IsHandleSelected)
                {
                    extrudeTool.Drag(cx, cy, new ToolOptions(new Vector3Df(x, y, z), modifiers, clickCount, ToolOptions.Mode.SHIELD_3D));
                }
                else
                {
                    Vector3Df curr = new Vector3Df(cx, cy, 0);
                    // The drag test applies only up to the first click. A press at (100,100)
                    // dragged to (106,108) is exactly 10 pixels away and does not count; (107,108)
                    // is about 10.6 pixels away and sets dragged.
                    if (startMousePos != null && clickNumber <= 1 && curr.Distance(startMousePos) > 10)
                    {
                        dragged = true;
                    }
                    Move(cx, cy, options);
                }
            }
            catch (Exception t)
            {
                PushPullError(options, t);
                return;
            }
            finally
            {
                est.FlushUpdates();
            }
        }

        /// <summary>
        /// The mode is recomputed through Shield3D before the release is handled. If EndMoveTool
        /// does not consume it, a 3D release without a drag is ignored. Otherwise the extrude tool
        /// ends, and a drag also records the release point as the next click.
        /// </summary>
        internal override void End(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);
            ToolOptions options = new ToolOptions(new Vector3Df(x, y, z), modifiers, clickCount, ToolOptions.Mode.NORMAL);
            options = new ToolOptions(new Vector3Df(x, y, z), modifiers, clickCount, Shield3D(options));
            if (!EndMoveTool(cx, cy, x, y, z, modifiers, clickCount))
            {
                if (!dragged)
                    if (options.Is3D)
                        return;
                try
                {
                    extrudeTool.End(cx, cy, options);
                    if (dragged)
                        BeginSimple(cx, cy, false, options);
                }
                catch (Exception t)
                {
                    PushPullError(options, t);
                }
            }
        }

        /// <summary>
        /// With a fallback, the fallback is finished at the last cursor position with modifier bit
        /// 64 cleared, and then the last step is undone. An undo that just rewound a click only
        /// clears toolUndo. Otherwise a non-ESC cancel after at least three clicks closes the
        /// polygon, and every other case resets to the undo mark, which drops the unfinished lines.
        /// The forced length, the extrude tool and the tool state are then reset.
        /// </summary>
        internal override void Cancel(int modifiers)
        {
            ToolOptions options = new ToolOptions(Vector3Df.C_NaN, modifiers, 0, ToolOptions.Mode.SHIELD_3D);

            if (fallback != null)
            {
                End(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, modifiers & ~64, 0);
                Undo();
                return;
            }

            try
            {
                if (toolUndo)
                {
                    toolUndo = false;
                    return;
                }
                else
                {
                    if (!options.IsESC)
                        if (clickNumber >= 3)
                            DeleteOverlapAndClose(options);
                        else
                            est.UndoResetToMark(true);
                    else
                        est.UndoResetToMark(true);
                }
                if (!float.IsNaN(forcedLength))
                    ResetForcedLength();
                extrudeTool.Cancel(options);
                Reset(options, false);
                est.RedrawScene();
            }
            catch (Exception t)
            {
                PushPullError(options, t);
            }
        }

        /// <summary>
        /// Removes the debug lines from their layers if they were added (indices above 3 are in the
        /// render layer, the rest in the viewport layer), disposes each one and drops the array;
        /// Deactivate calls this.
        /// </summary>
        private void DisposeDebuglines()
        {
            if (m_debuglines != null)
            {
                for (int i = 0; i < m_debuglines.Length; i++)
                {
                    if (debugAdded)
                        est.Remove(m_debuglines[i], i > 3 ? est.RENDER_LINE : est.VIEWPORT_LINE);
                    est.Dispose(m_debuglines[i], false);
                }
                debugAdded = false;
                m_debuglines = null;
            }
        }
        /// <summary>
        /// While modifier bit 32 is set, this creates the six debug lines once and repositions them
        /// around the cursor on each call. When the bit is clear, the lines are only removed from
        /// their layers, so their handles survive and the next set call re-adds them.
        /// </summary>
        private void Debuglines(float x, float y, int modifiers)
        {
            if ((modifiers & 32) != 0)
            {
                if (m_debuglines == null)
                {
                    m_debuglines = new int[6];
                    for (int i = 0; i < m_debuglines.Length; i++)
                    {
                        if (i < 2)
                        {
                            m_debuglines[i] = est.CreateLine(StyleUtils.Set(Style.VIEWPORT, Style.COL_HIGHLIGHT));
                            est.Add(m_debuglines[i], est.VIEWPORT_LINE);
                        }
                        else if (i > 3)
                        {
                            m_debuglines[i] = est.CreateLine(StyleUtils.Set(Style.COL_SELECTION));
                            est.Add(m_debuglines[i], est.RENDER_LINE);
                        }
                        else
                        {
                            m_debuglines[i] = est.CreateLine(StyleUtils.Set(Style.VIEWPORT, Style.COL_HT));
                            est.Add(m_debuglines[i], est.VIEWPORT_LINE);
                        }

                    }
                    debugAdded = true;
                }
                float size = 5000;
                float size2 = 50;
                est.SetPoints(m_debuglines[0], new float[] { x - size, y, 0, x + size, y, 0 });
                est.SetPoints(m_debuglines[1], new float[] { x, y - size, 0, x, y + size, 0 });
                Vector3Df hit = est.TaldaFenTerrain((int)x, (int)y, false);
                size *= est.MapViewportToRenderScale(hit, 10f);
                est.SetPoints(m_debuglines[4], new float[] { hit.c[0] - size, hit.c[1], hit.c[2], hit.c[0] + size, hit.c[1], hit.c[2] });
                est.SetPoints(m_debuglines[5], new float[] { hit.c[0], hit.c[1], hit.c[2] - size, hit.c[0], hit.c[1], hit.c[2] + size });
                Vector3Df pos = est.TaldaFenViewport(hit);
                est.SetPoints(m_debuglines[2], new float[] { pos.c[0] - size2, pos.c[1] - size2, 0, pos.c[0] + size2, pos.c[1] + size2, 0 });
                est.SetPoints(m_debuglines[3], new float[] { pos.c[0] + size2, pos.c[1] - size2, 0, pos.c[0] - size2, pos.c[1] + size2, 0 });
                // Re-adds lines that a previous call with the bit cleared had removed; freshly
                // created lines were already added above.
                if (!debugAdded)
                {
                    debugAdded = true;
                    for (int i = 0; i < m_debuglines.Length; i++)
                    {
                        est.Add(m_debuglines[i], i > 3 ? est.RENDER_LINE : est.VIEWPORT_LINE);
                    }
                }

            }
            else
            {
                if (debugAdded)
                {
                    debugAdded = false;
                    for (int i = 0; i < m_debuglines.Length; i++)
                    {
                        est.Remove(m_debuglines[i], i > 3 ? est.RENDER_LINE : est.VIEWPORT_LINE);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the event's 3D position when Move runs with modifier bit 64 set, and null
        /// otherwise. The private Move then reports the offset to this point instead of to newPoint
        /// in the cursor info.
        /// </summary>
        internal Vector3Df forced3Dpos;
        /// <summary>
        /// With a fallback set, the fallback gets the move. Otherwise the debug lines are updated,
        /// split/close handling and center snapping are re-enabled, and the extrude handle is
        /// enabled only before the first click. The extrude tool gets the first chance; if it does
        /// not take the move, the private Move snaps the cursor and updates the rubber-band line.
        /// </summary>
        internal override void Move(int cx, int cy, float x, float y, float z, int modifiers)
        {
            est.CursorPos(cx, cy);

            forced3Dpos = ((modifiers & 64) != 0) ? new Vector3Df(x, y, z) : null;

            if (fallback != null)
            {
                fallback.Move(cx, cy, x, y, z, modifiers);
            }
            else
            {
                Debuglines(cx, cy, modifiers);
                ToolOptions options = new ToolOptions(new Vector3Df(x, y, z), modifiers, 0, ToolOptions.Mode.SHIELD_3D);

                if (Tool != null)
                    Tool.DidSnapOnMove = false;

                try
                {
                    splitCloseEnabled = true;
                    snapTargets.SnapTo(SnapTargets.SnapTarget.CENTER);
                    extrudeTool.HandleEnabled = clickNumber == 0;
                    if (extrudeTool.Move(cx, cy, options))
                    {
                        snapper.Unsnap();
                        return;
                    }
                    else
                    {
                        Move(cx, cy, options);
                    }
                }
                catch (Exception t)
                {
                    PushPullError(options, t);
                }
            }
            forced3Dpos = null;
        }


        /// <summary>
        /// Computes newPoint from the cursor. The snap position is used if there is one; otherwise
        /// the terrain hit before the first click, or the drawing plane afterwards. After the first
        /// click it applies the forced length, reports cursor info and moves the drag line end. The
        /// cursor becomes EDIT_ADD when separate faces are requested.
        /// </summary>
        private void Move(float cx, float cy, ToolOptions options)
        {
            if (Tool != null)
                Tool.DidSnapOnMove = snapper.Snap(cx, cy, snapTargets, options);
            extrudeTool.SetHoveredObject(snapper, options);
            // The extrude handle follows the snap and is null when nothing was snapped.
            extrudeTool.HandlePosition = snapper.SnapPosition;
            if (clickNumber == 0)
            {
                if (snapper.SnapPosition == null)
                    newPoint.Set(est.TaldaFenTerrain((int)cx, (int)cy, true));
                else
                    newPoint.Set(snapper.SnapPosition);
            }
            else
            {
                moved = true;
                if (snapper.SnapPosition == null)
                    newPoint.Set(drawingPlane.GetPositionOnPlane(cx, cy));
                else
                    newPoint.Set(snapper.SnapPosition);

                C3DBufferGeometry.Edge prev = PreviousEdge;
                Vector3Df direction = newPoint.Sub(currentStartPoint).Normalize();
                // With a forced length, newPoint is placed at that distance along the cursor
                // direction, e.g. start (0,0,0), cursor (0,5,0) and length 2 give (0,2,0). A
                // second snap is then tried at the point's projection with the start and length
                // passed, and any snap found replaces the point.
                if (!float.IsNaN(forcedLength))
                {
                    direction.Scale(forcedLength);
                    newPoint.Set(currentStartPoint.Add(direction));
                    Vector3Df viewportForcedEnd = est.TaldaFenViewport(newPoint);
                    snapper.Snap(viewportForcedEnd.c[0], viewportForcedEnd.c[1], (Vector3Df)null, currentStartPoint, forcedLength, snapTargets, options);
                    if (snapper.SnapPosition != null)
                    {
                        newPoint.Set(snapper.SnapPosition);
                    }
                }

                // The reported angle is measured against the previous edge, or is MinGridAngle of
                // the direction while no previous edge exists, and is converted from radians to
                // degrees.
                est.ToolCursorInfo(currentStartPoint, (forced3Dpos == null ? newPoint.Sub(currentStartPoint) : forced3Dpos.Sub(currentStartPoint)), (prev == null ? est.MinGridAngle(direction) : direction.Angle(prev.GetDirection(null))) * (float)MathUtilities.RAD2DEG, ToolState.MOVE);
                // Keeps the drag line's first point and moves only its end to newPoint.
                Vector3Df a = est.GetPoint(dragLine, 0);
                est.SetPoints(dragLine, new float[] { a.c[0], a.c[1], a.c[2], newPoint.c[0], newPoint.c[1], newPoint.c[2] });
            }

            // A point within 0.0001 of the start clears moved, so the next click is not taken as a
            // new point.
            if (currentStartPoint != null)
                if (currentStartPoint.Distance(newPoint) < 0.0001f)
                    moved = false;

            if (!ShouldCreateSeparateFaces(options))
            {
                est.Cursor = ToolCursor.EDIT;
            }
            else
            {
                est.Cursor = ToolCursor.EDIT_ADD;
            }
        }

        /// <summary>
        /// Last vertex of the shape being drawn, or null before a shape exists.
        /// </summary>
        private C3DBufferGeometry.Vertex CurrentVertex
        {
            get
            {
                return firstCreatedGeometry?.GetVertex(firstCreatedGeometry.VertexCount - 1);
            }
        }

        /// <summary>
        /// For n edges this returns edge n-2, e.g. edge 2 when there are 4 edges; with exactly one
        /// edge it returns edge 0. It is null before a shape exists.
        /// </summary>
        private C3DBufferGeometry.Edge PreviousEdge
        {
            get
            {
                if (firstCreatedGeometry == null)
                    return null;
                else
                {
                    int n = firstCreatedGeometry.EdgeCount;
                    return n != 1 ? firstCreatedGeometry.GetEdge(n - 2) : firstCreatedGeometry.GetEdge(0);
                }
            }
        }

        /// <summary>
        /// Last edge of the shape being drawn, or null before a shape exists.
        /// </summary>
        private C3DBufferGeometry.Edge CurrentEdge
        {
            get
            {
                return firstCreatedGeometry?.GetEdge(firstCreatedGeometry.EdgeCount - 1);
            }
        }

        /// <summary>
        /// Applies typed input, or passes it to the extrude tool while a handle is selected. Any
        /// forced length is cleared first. A single non-NaN value either sets the snap angle or,
        /// after the first click, becomes the forced length. Three values set or offset newPoint's
        /// coordinates and then record a click there.
        /// </summary>
        private void Execute(ToolOptions options, bool isRelative, bool angle, params float[] args)
        {
            if (extrudeTool.IsHandleSelected)
            {
                extrudeTool.Execute(options, isRelative, angle, args);
                return;
            }
            bool snapped = false;
            ResetForcedLength();
            if (args.Length == 1 && !float.IsNaN(args[0]))
            {
                if (angle)
                {
                    snapper.SnapAngle = args[0];
                }
                else
                {
                    // A length only applies once a start point exists. newPoint moves along its
                    // current direction, and the drag line takes the forced color until
                    // ResetForcedLength.
                    if (clickNumber > 0 && currentStartPoint != null)
                    {
                        moved = true;
                        Vector3Df lengthDirection = newPoint.Sub(currentStartPoint).Normalize();
                        lengthDirection.Scale(args[0]);
                        newPoint.Set(currentStartPoint.Add(lengthDirection));
                        forcedLength = args[0];
                        est.SetStyle(dragLine, Style.COL_FORCED);
                    }
                }
            }
            else
            {
                if (args.Length == 3)
                {
                    bool set = false;
                    // NaN entries leave a coordinate unchanged. For a relative (1, NaN, 0.5) on
                    // newPoint (2,3,4), the result is (3,3,4.5) and set becomes true.
                    for (int i = 0; i < 3; i++)
                    {
                        {
                            if (!float.IsNaN(args[i]))
                            {
                                set = true;
                                if (isRelative)
                                {
                                    newPoint.c[i] += args[i];
                                }
                                else
                                {
                                    newPoint.c[i] = args[i];
                                }
                            }
                        }
                    }
                    snapped = set;
                }
            }

            if (snapped)
            {
                Vector3Df pos = est.TaldaFenViewport(newPoint);
                snapper.Snap(pos.c[0], pos.c[1], newPoint, (Vector3Df)null, float.NaN, snapTargets, options);
                // Every snap result is pinned to newPoint, so the recorded click uses exactly the
                // typed coordinates even where snapping found something nearby.
                foreach (var snapResult in snapper.SnapResults)
                {
                    snapResult.SnapPosition = new Vector3Df(newPoint);
                }
                moved = true;
                BeginSimple((int)pos.c[0], (int)pos.c[1], true, options);
            }
        }

        /// <summary>
        /// Runs only when the tool is inactive. It clears the selection, replaces it with an empty
        /// set, sets the edit cursor, activates the extrude tool and reports the activation.
        /// </summary>
        internal override void Activate(ToolOptions options)
        {
            try
            {
                if (!active)
                {
                    est.ClearSelection();
                    active = true;
                    est.SetModelSelection(new HashSet<ISelectable>(), SelectionMode.REPLACE);
                    est.Cursor = ToolCursor.EDIT;
                    extrudeTool.Activate(options);
                    est.ToolCursorInfo(this, ToolState.ACTIVATED);
                }
            }
            catch (Exception t)
            {
                PushPullError(options, t);
            }
        }

        /// <summary>
        /// True only while Deactivate runs, so PushPullError does not call Deactivate again from
        /// inside it.
        /// </summary>
        private bool deactivating = false;
        /// <summary>
        /// Returns whether the tool was active, which Undo and Redo use to decide whether to
        /// reactivate. When active, it sets an undo mark, clears hover and snap, resets the drawing
        /// and deactivates the extrude tool.
        /// </summary>
        internal override bool Deactivate(ToolOptions options)
        {
            DisposeDebuglines();
            bool ret = active;
            try
            {
                deactivating = true;

                if (active)
                {
                    Move(0, 0, options);
                    est.SetUndoMark();
                    est.SetHoverObject(null, -1, -1);
                    snapper.Unsnap();
                    Reset(options, false);
                    extrudeTool.Deactivate(options);
                    active = false;
                    est.ToolCursorInfo(this, ToolState.DEACTIVATED);
                    fallback = null;
                }
            }
            catch (Exception t)
            {
                PushPullError(options, t);
            }
            finally
            {
                deactivating = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns to the idle state. It removes and disposes the drag line, re-enables the extrude
        /// handle, clears every per-drawing field and the snap history, and resets to the undo
        /// mark. The drawing plane is kept only when keepDrawingPlane is true.
        /// </summary>
        internal override void Reset(ToolOptions options, bool keepDrawingPlane)
        {
            if (dragLine != 0)
            {
                est.Remove(dragLine, est.RENDER_LINE);
                est.Dispose(dragLine, false);
            }
            extrudeTool.HandleEnabled = true;
            snapper.Unsnap();
            firstCreatedGeometry = null;
            firstCreatedVertex = null;
            dragLine = 0;
            clickNumber = 0;
            moved = false;
            dragged = false;
            toolUndo = false;
            if (!keepDrawingPlane)
                drawingPlane.Reset();
            allSnapResults.Clear();
            startMousePos = null;
            ResetForcedLength();
            est.UndoResetToMark(false);
        }

        /// <summary>
        /// Records one click. The first click sets an undo mark, stores the snaps, feeds the
        /// drawing plane and anchors the drag line. A later click counts only after moved or
        /// dragged is set: the second click creates a shape or splits a face, and later clicks
        /// extend, split or close, followed by an attempt to close the loop indirectly. If nothing
        /// reset the tool, snapping features are rebuilt, and a double click after the second click
        /// closes the polygon.
        /// </summary>
        private bool BeginSimple(int cx, int cy, bool forcePointPosition, ToolOptions options)
        {
            extrudeTool.HandleEnabled = false;
            if (dragLine == 0)
            {
                dragLine = est.CreateLine(StyleUtils.Set(Style.COL_SELECTION));
                dragLineColor = Style.COL_SELECTION;
            }
            if (clickNumber == 0)
            {
                // A double click before any point exists only resets the tool.
                if (options.IsDoubleClick)
                {
                    Reset(options, false);
                    return true;
                }
                extrudeTool.Refresh(options);
                startMousePos = new Vector3Df(cx, cy, 0);
                est.SetUndoMark();

                AddSnapResults();
                moved = false;
                dragged = false;

                drawingPlane.NewPointAdded(true, cx, cy, CurrentSnapResults, currentStartPoint, forcePointPosition);

                // With forcePointPosition and no snap, newPoint keeps the typed value that Execute
                // set.
                if (FirstSnappedPosition != null)
                    newPoint.Set(FirstSnappedPosition);
                else if (!forcePointPosition)
                    newPoint.Set(drawingPlane.GetPositionOnPlane(cx, cy));
                HandleFirstClick(options);
                clickNumber++;
            }
            else
            {
                // StartMoveTool may take over the click, in which case nothing is recorded.
                if (StartMoveTool(cx, cy, options))
                    return true;

                if (snapper.SnapPosition != null)
                    newPoint.Set(snapper.SnapPosition);

                // Without movement since the last click nothing is added, but the snapping
                // features below are still refreshed.
                if (moved || dragged)
                {
                    clickNumber++;
                    AddSnapResults();
                    moved = false;
                    dragged = false;
                    drawingPlane.NewPointAdded(true, cx, cy, CurrentSnapResults, currentStartPoint, forcePointPosition);
                    if (splitCloseEnabled)
                        if (!ShouldCreateSeparateFaces(options))
                            InsertPointOnSnappedEdges(snapper.SnapResults, snapper.SnapPosition, options);
                    bool reset;
                    if (clickNumber == 2)
                        reset = HandleSecondClick(cx, cy, options);
                    else
                        reset = HandleFurtherClicks(cx, cy, options);

                    // Loop closing is tried only when the first-snapped geometry and the newly
                    // snapped one both have fewer than t vertices, counted as VertexAttr[0].Length
                    // / 3. For example, 600 entries give 200 vertices, and the attempt is skipped.
                    int t = 200;

                    ToolShape newGeometry = snapper.SnappedGeometry;
                    bool isSnapOnFace = snapper.SnapFace != null;
                    // Indirect closing needs a click that did not end the drawing, a first click
                    // that snapped a geometry but not a face, and a current snap on a non-face
                    // feature of some geometry.
                    if (splitCloseEnabled && !reset && FirstSnappedGeometry != null && snapper.SnapPosition != null && isSnapOnFace == false && newGeometry != null)
                    {
                        if (FirstSnappedFace == null)
                        {
                            if (FirstSnappedGeometry.VertexAttr[0].Length / 3 < t && newGeometry.VertexAttr[0].Length / 3 < t)
                            {
                                reset = TryCloseLoopIndirectly(cx, cy, newGeometry, options);
                            }
                        }
                    }

                    if (reset == true)
                        return true;
                }
            }

            // Faces of the shape being drawn feed the snapper's snapping features.
            ISet<C3DBufferGeometry.Face> createdFaces = new HashSet<C3DBufferGeometry.Face>();
            if (firstCreatedGeometry != null)
                if (firstCreatedGeometry.FaceCount > 0)
                    createdFaces.AddRange(firstCreatedGeometry.Components.Faces.AsList<C3DBufferGeometry.Face>());

            IList<C3DBufferGeometry.Edge> firstSnappedEdgeComponents = null;
            if (FirstSnapResults != null && FirstSnapResults.Count > 0 && clickNumber > 0)
            {
                // An indirectly snapped face of the first click is added only if it is nearly
                // parallel to the drawing plane. A face tilted 20 degrees gives about 0.94 and is
                // kept; one tilted 30 degrees gives about 0.87 and is not.
                foreach (var F in CESnapper.GetAllIndirectlySnappedFaces(FirstSnapResults))
                    if (Math.Abs(F.Normal.Dot(drawingPlane.PlaneNormal)) > 0.9)
                        createdFaces.Add(F);

                // Collects the edges snapped at the first click plus every edge at its snapped
                // vertices, skipping duplicates.
                IList<C3DBufferGeometry.Edge> edges = Snapper.GetAllSnappedEdgeComponents(FirstSnapResults, false);
                var indirectlySnappedVertices = CESnapper.GetAllSnappedVertexComponents(FirstSnapResults);
                foreach (var v in indirectlySnappedVertices)
                    foreach (var e in CESnapper.FindEdgesFromVertex(v.Geometry, v, false))
                        if (!edges.Contains(e))
                            edges.Add(e);

                firstSnappedEdgeComponents = new List<C3DBufferGeometry.Edge>(edges);
            }
            // Snapping features refer to the first snapped position and to the shape's last
            // vertex, or to newPoint before a shape exists.
            snapper.CreateSnappingFeatures(createdFaces, firstSnappedEdgeComponents, FirstSnappedPosition, CurrentVertex != null ? CurrentVertex.Position : newPoint, drawingPlane.PlaneNormal);

            // A double click after at least three clicks finishes by closing the polygon.
            if (options.IsDoubleClick && clickNumber > 2)
            {
                DeleteOverlapAndClose(options);
                est.ConvertToComposite();
                Reset(options, false);
            }
            ResetForcedLength();
            return true;
        }

        /// <summary>
        /// Position of the first click's first snap result, or null when that click snapped
        /// nothing.
        /// </summary>
        private Vector3Df FirstSnappedPosition
        {
            get
            {
                var snap = FirstSnapResult;
                return snap?.SnapPosition;
            }
        }

        private SnapResult FirstSnapResult
        {
            get
            {
                if (FirstSnapResults != null)
                    if (FirstSnapResults.Count > 0)
                        return FirstSnapResults[0];
                return null;
            }
        }

        /// <summary>
        /// Snap results of the first click, or null before any click was recorded.
        /// </summary>
        private IList<SnapResult> FirstSnapResults
        {
            get
            {
                if (allSnapResults.Count == 0)
                    return null;

                return allSnapResults[0];
            }
        }

        /// <summary>
        /// Copies the snapper's current list, not the results in it, so later snaps do not replace
        /// what this click recorded.
        /// </summary>
        private void AddSnapResults()
        {
            var snapResults = new List<SnapResult>(snapper.SnapResults);
            allSnapResults.Add(snapResults);
        }

        /// <summary>
        /// Snap results of the latest click, or null when none were recorded.
        /// </summary>
        private IList<SnapResult> CurrentSnapResults
        {
            get
            {
                if (allSnapResults.Count > 0)
                    return allSnapResults[allSnapResults.Count - 1];
                return null;
            }
        }
        /// <summary>
        /// Geometry of the first click's first snap result, or null.
        /// </summary>
        private ToolShape FirstSnappedGeometry
        {
            get
            {
                SnapResult snap = FirstSnapResult;
                if (snap != null)
                    return Snapper.GetSnappedGeometry(snap);
                return null;
            }
        }

        #region close polygon
        /// <summary>
        /// Closes the polyline. If any click snapped onto the shape being drawn, the vertices
        /// before that self-snap point are deleted first. The loop is then closed against the first
        /// geometry snapped in any click, material is applied when there is none, and a hole may be
        /// made.
        /// </summary>
        private void DeleteOverlapAndClose(ToolOptions options)
        {
            if (firstCreatedGeometry == null)
                return;
            C3DBufferGeometry.Component selfsnap = FindSelfsnap();
            if (selfsnap != null)
            {
                Vector3Df selfsnapPos = null;
                IList<ISelectable> delVers = new List<ISelectable>();
                if (selfsnap is C3DBufferGeometry.Vertex selfsnapVer)
                {
                    selfsnapPos = selfsnapVer.Position;
                    delVers.Add(selfsnapVer);
                }
                // An edge self-snap uses the edge's first vertex as the cut position.
                if (selfsnap is C3DBufferGeometry.Edge selfsnapEdge)
                {
                    selfsnapPos = selfsnapEdge.GetVertex(0).Position;
                }
                if (selfsnapPos != null)
                {
                    //delete all vertices behind selfsnapPos
                    C3DBufferGeometry.Face selfsnapFace = firstCreatedGeometry.Components.Faces[0];
                    // The walk goes forward from vertex 0 and collects vertices until one lies
                    // within 1e-05 of the self-snap position. For positions p0..p4 with p2 and p4
                    // on that position, it collects p0 and p1, and the backward walk stops at p4
                    // without collecting anything.
                    for (int i = 0; i < selfsnapFace.EdgeCount; i++)
                    { //first go FORWARD till we hit the selfsnap hit in first edge
                        C3DBufferGeometry.Vertex v = firstCreatedGeometry.GetVertex(selfsnapFace.Index, i);
                        Vector3Df vPos = v.Position;
                        if (selfsnapPos.Distance(vPos) < 1e-05f)
                        {
                            break;
                        }
                        delVers.Add(v);
                    }
                    for (int i = selfsnapFace.EdgeCount - 1; i >= 0; i--)
                    { //then go BACK till we hit the selfsnap hit in first edge
                        C3DBufferGeometry.Vertex v = firstCreatedGeometry.GetVertex(selfsnapFace.Index, i);
                        Vector3Df vPos = v.Position;
                        if (selfsnapPos.Distance(vPos) < 1e-05f)
                        {
                            break;
                        }
                        delVers.Add(v);
                    }
                    est.Commit(new DeleteSelectionState(est, delVers));
                }
            }
            // The first geometry found in any click's snap results, searched in click order,
            // becomes the close target.
            var targetGeometry = FirstSnappedGeometryAllsnaps;
            ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry,est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0).c),
                targetGeometry , ShouldCombineShapes(options), false);
            est.Commit(state);
            // Material is applied only when the loop is not merged into an existing target.
            if (targetGeometry == null)
                est.material.ApplyMaterial(state.NewGeometry);
            HandleDonut(firstCreatedGeometry, targetGeometry, state, options);
        }


        /// <summary>
        /// Scans every click's snaps in order and keeps the last one on the shape being drawn,
        /// taking its edge component before its vertex component; returns null when there is none.
        /// </summary>
        private C3DBufferGeometry.Component FindSelfsnap()
        {
            if (firstCreatedGeometry == null)
            {
                return null;
            }
            C3DBufferGeometry.Component selfsnap = null;
            foreach (IList<SnapResult> snapResults in allSnapResults)
            {
                foreach (var snap in snapResults)
                {
                    if (firstCreatedGeometry == Snapper.GetSnappedGeometry(snap))
                    {
                        if (snap.SnapEdgeComponent != null)
                        {
                            selfsnap = snap.SnapEdgeComponent;
                        }
                        else if (snap.SnapVertexComponent != null)
                        {
                            selfsnap = snap.SnapVertexComponent;
                        }
                    }
                }
            }

            return selfsnap;
        }

        /// <summary>
        /// First non-null snapped geometry across all clicks in order, or null.
        /// </summary>
        private ToolShape FirstSnappedGeometryAllsnaps
        {
            get
            {
                foreach (IList<SnapResult> snapResults in allSnapResults)
                {
                    foreach (var snap in snapResults)
                    {
                        var candidateTargetgeometry = Snapper.GetSnappedGeometry(snap);
                        if (candidateTargetgeometry != null)
                        {
                            return candidateTargetgeometry;
                        }
                    }
                }
                return null;
            }
        }

        #endregion
        /// <summary>
        /// Acts only when combining. If the first click snapped a face, every click touched that
        /// face, and the new loop lies inside the original face, the new face is marked as a hole
        /// in the merged geometry. Both face indices are mapped through the close state.
        /// </summary>
        private void HandleDonut(ToolShape newGeometry, ToolShape targetGeometry, ClosePolygonAlignNormalsCombineState state, ToolOptions options)
        {
            if (!ShouldCombineShapes(options))
                return;

            C3DBufferGeometry.Face snappedFace = Snapper.GetFirstSnappedFace(FirstSnapResults);
            if (snappedFace != null && AllSnappedToFace(snappedFace))
            {
                C3DBufferGeometry.Face snappedOrigFace = snappedFace.Geometry.GetFace(snappedFace.Index);
                var newVertices = firstCreatedGeometry.GetFace(0).VerticesList;
                if (IsDonut(snappedOrigFace, newVertices))
                {
                    SetHoleState setholestate = new SetHoleState(state.NewGeometry, state.GetNewFaceIndex(targetGeometry, snappedFace.Index), state.GetNewFaceIndex(newGeometry, 0), true);
                    est.Commit(setholestate);
                }
            }
        }

        //this method checks if all snaprsults where snapped to given face (if true then we can make a hole)
        private bool AllSnappedToFace(C3DBufferGeometry.Face f)
        {
            // Each click needs at least one result in f's container that lies on f or on an edge
            // or vertex belonging to f. One click without such a result gives false, and an empty
            // history gives true.
            foreach (IList<SnapResult> snapResults in allSnapResults)
            {
                bool snappedToFace = false;
                foreach (var snap in snapResults)
                {
                    if (snap.SnappedContainer == f.Container)
                    {
                        if (snap.SnapFaceComponent != null && snap.SnapFaceComponent.Index == f.Index)
                        {
                            snappedToFace = true;
                        }
                        if (CESnapper.GetFaceIdx(snap.SnapEdgeComponent, snap.SnapVertexComponent).Contains(f.Index))
                        {
                            snappedToFace = true;
                        }
                    }
                }
                if (snappedToFace == false)
                {
                    return false;
                }
            }
            return true;
        }

        /**
         * Reason why we use negation of <code>ShouldCreateSeparateFaces</code> method:
         * <code>ShouldCreateSeparateFaces</code> is used for extra faces when drawing
         * new shapes. In case of rings, this will be a face created in the hole.
         * For <code>ShouldCombineShapes</code> we use <code>true</code> everywhere
         * and in case of generating hole, the second options parameter is used 
         * for generating faces. It is possible that extra face was created in these
         * cases and these should be deleted.
         */
        internal static bool ShouldCombineShapes(ToolOptions o)
        {
            // Combining is the default and is turned off by the same alternative flag that
            // requests separate faces.
            return !ShouldCreateSeparateFaces(o);
        }

        /// <summary>
        /// The alternative flag of the options also turns off inserting points into snapped edges,
        /// combining on close, and the segment intersection pass in Begin, and it shows the
        /// EDIT_ADD cursor.
        /// </summary>
        internal static bool ShouldCreateSeparateFaces(ToolOptions options)
        {
            return options.IsAlternative;
        }

        /**
         * The polyline we are drawing now must be closed and fully in middle of the face,
         * it can cross some points, but must have at leas one point in the middle.
         * This is slightly different to the method isPolylineInsideFace used in generation of faces.
         * Also vertices are in different order in faces already.
         */
        internal static bool IsDonut(C3DBufferGeometry.Face snappedFace, IList<Vector3Df> newVertices)
        {
            // Points on the face boundary do not count as inside here, unlike the split checks,
            // which pass true.
            return IsPolylineInsideFaceCapped(newVertices, snappedFace, false);
        }

        private static bool IsPolylineInsideFaceCapped(IList<Vector3Df> polyline, C3DBufferGeometry.Face f, bool allowOnEdge)
        {
            // Uses the face's vertices and normal with a fixed tolerance of 0.001.
            return C3DGeometryContainerUtils.IsPolylineInsideFace(polyline, f.VerticesList, f.Normal, allowOnEdge, 0.001f);
        }

        /// <summary>
        /// Face of the first click's first snap result when it is a buffer-geometry face, otherwise
        /// null.
        /// </summary>
        private C3DBufferGeometry.Face FirstSnappedFace
        {
            get
            {
                SnapResult snap = FirstSnapResult;
                if (snap != null)
                {
                    if (snap.SnapFace is C3DBufferGeometry.Face)
                        return (C3DBufferGeometry.Face)snap.SnapFace;
                }
                return null;
            }
        }

        /// <summary>
        /// Groups the snapped edges by container, keeping only components whose container is a
        /// ToolShape, and commits one vertex insertion of point per container. If anything was
        /// inserted, it resnaps at the first snap's screen position, refreshes the hovered
        /// component and replaces the latest stored snap results. Returns whether anything was
        /// inserted.
        /// </summary>
        private bool InsertPointOnSnappedEdges(IList<SnapResult> snaps, Vector3Df point, ToolOptions options)
        {
            IList<C3DBufferGeometry.Edge> edgeComponents = Snapper.GetAllSnappedEdgeComponents(snaps, true);
            IDictionary<IC3DSuperGeometryContainer, IList<C3DBufferGeometry.Edge>> snappedToContainers = new Dictionary<IC3DSuperGeometryContainer, IList<C3DBufferGeometry.Edge>>();
            foreach (C3DBufferGeometry.Edge comp in edgeComponents)
            {
                if (LayerNotNull(comp))
                {
                    if (snappedToContainers.ContainsKey(comp.Container))
                    {
                        snappedToContainers.GetValueOrNull(comp.Container).Add(comp);
                    }
                    else
                    {
                        IList<C3DBufferGeometry.Edge> list = new List<C3DBufferGeometry.Edge>() { comp };

                        snappedToContainers[comp.Container] = list;
                    }
                }
            }
            foreach (IC3DSuperGeometryContainer cont in snappedToContainers.Keys)
            {
                InsertVerticesState state = CreateInsertVerticesState(snappedToContainers.GetValueOrNull(cont), new Vector3Df(point));
                est.Commit(state);
            }
            bool ret = snappedToContainers.Count > 0;
            if (ret)
            {
                Vector3Df pos = est.TaldaFenViewport(snapper.SnapResults[0].SnapPosition);
                snapper.Snap(pos.c[0], pos.c[1], snapTargets, options);
                extrudeTool.UpdateHoveredComponent(options);
                UpdateCurrentSnapResults();
            }
            return ret;
        }

        private static InsertVerticesState CreateInsertVerticesState(IList<C3DBufferGeometry.Edge> edges, Vector3Df vertex)
        {
            IList<Vector3Df> vertices = CollectionUtilities.SingletonList(vertex);

            return new InsertVerticesState(edges, vertices, null, null);
        }

        private static InsertVerticesState CreateInsertVerticesState(IList<C3DBufferGeometry.Edge> edges, IList<Vector3Df> vertices)
        {
            return new InsertVerticesState(edges, vertices, null, null);
        }

        /// <summary>
        /// True only for buffer-geometry components whose container is a ToolShape; any other
        /// object gives false.
        /// </summary>
        private static bool LayerNotNull(object o)
        {
            C3DBufferGeometry.Component g;
            if (o is C3DBufferGeometry.Component)
            {
                g = (C3DBufferGeometry.Component)o;
            }
            else
            {
                return false;
            }
            return g.Container is ToolShape;
        }

        /// <summary>
        /// Clears the forced length and puts the saved style back on the drag line if one exists.
        /// </summary>
        private void ResetForcedLength()
        {
            forcedLength = float.NaN;
            if (dragLine != 0)
                est.SetStyle(dragLine, dragLineColor);
        }

        /// <summary>
        /// Anchors the polyline at newPoint, inserts that point into snapped edges unless separate
        /// faces are requested, shows a zero-length drag line and reports the begin state.
        /// </summary>
        private bool HandleFirstClick(ToolOptions options)
        {
            currentStartPoint.Set(newPoint);
            if (splitCloseEnabled)
                if (!ShouldCreateSeparateFaces(options))
                    InsertPointOnSnappedEdges(FirstSnapResults, snapper.SnapPosition, options);
            Set(dragLine, currentStartPoint, newPoint);
            est.Add(dragLine, est.RENDER_LINE);
            est.ToolCursorInfo(currentStartPoint, Vector3Df.C_ZERO, 0, ToolState.BEGIN);
            return true;
        }

        private void Set(int handle, Vector3Df p0, Vector3Df p1)
        {
            est.SetPoints(handle, new float[] { p0.c[0], p0.c[1], p0.c[2], p1.c[0], p1.c[1], p1.c[2] });
        }

        /// <summary>
        /// If both clicks snapped one shape and share a face that every click touched, a segment
        /// inside that face splits it and the drawing ends with true. A face with holes gets a
        /// two-point shape closed into the target with combining instead of a split. Otherwise a
        /// new open two-point shape is committed and drawing continues with false.
        /// </summary>
        private bool HandleSecondClick(float x, float y, ToolOptions options)
        {
            ToolShape commonShape = FindCommonGeometry(FirstSnapResults, snapper.SnapResults);
            if (commonShape != null)
            {
                IList<SnapResult> firstsnaps = Snapper.FindSnapObjectsIgnoreFacesnap(FirstSnapResults, commonShape, true);
                IList<SnapResult> secondsnaps = Snapper.FindSnapObjectsIgnoreFacesnap(snapper.SnapResults, commonShape, true);
                if (firstsnaps != null && secondsnaps != null && splitCloseEnabled)
                {
                    foreach (ShapeOperationsUtils.FindCommonFacesResult common in CESnapper.FindSnapresultCommonFaces(firstsnaps, secondsnaps))
                    {
                        SnapResult first = common.s1;
                        SnapResult second = common.s2;
                        IList<Vector3Df> verts = new List<Vector3Df>() { common.s1.SnapPosition, common.s2.SnapPosition };
                        bool isPlane = AllSnappedToFace(commonShape.GetFace(common.faceIdx));

                        if (isPlane && IsPolylineInsideFaceCapped(verts, commonShape.GetFace(common.faceIdx), true))
                        {
                            if (commonShape.HasHoles && commonShape.Geometry.HoleHelper.FaceHasHoles(common.faceIdx))
                            {
                                CreateShapeState create2 = new CreateShapeState(est, first.SnapPosition, second.SnapPosition);
                                est.Commit(create2);
                                create2.Geometry.IsClosedPolygon = false; //laternate geometries have no final edge
                                ClosePolygonAlignNormalsCombineState closestate = new ClosePolygonAlignNormalsCombineState(est, create2.Geometry, est.GetNegatedViewVectorRelative(second.SnapPosition.c), commonShape, true, true);
                                est.Commit(closestate);
                                ResetAndResnap(x, y, options);
                                est.RedrawScene();
                                return true;
                            }
                            // Splits the common face between the two snap points, using each
                            // snap's vertex and edge to locate them.
                            SplitShapeState splitstate = new SplitShapeState(est, (C3DBufferGeometry.Vertex)first.SnapVertex, (C3DBufferGeometry.Edge)first.SnapEdge, first.SnapPosition,
                                    (C3DBufferGeometry.Vertex)second.SnapVertex, (C3DBufferGeometry.Edge)second.SnapEdge, second.SnapPosition, false, commonShape.GetFace(common.faceIdx), ShouldCreateSeparateFaces(options));
                            est.Commit(splitstate);
                            ResetAndResnap(x, y, options);
                            est.RedrawScene();
                            return true;
                        }
                    }
                }

            }
            // Creates the polyline's shape from the two clicked points; from here on each click
            // inserts vertices into it.
            CreateShapeState state = new CreateShapeState(est, currentStartPoint, newPoint);
            est.Commit(state);
            firstCreatedGeometry = state.Geometry;
            firstCreatedVertex = CurrentEdge.GetVertex(1);
            state.Geometry.IsClosedPolygon = false; //laternate geometries have no final edge
            // The next segment starts at the clicked point, so the drag line has zero length until
            // the next move.
            currentStartPoint.Set(newPoint);
            Set(dragLine, currentStartPoint, newPoint);

            est.RedrawScene();
            return false;
        }

        /// <summary>
        /// A click on a non-face feature first tries splitting a shared face along the whole
        /// polyline. It then closes the polygon if the snapped end lies within 0.001 of
        /// firstCreatedVertex. Otherwise newPoint is appended by inserting it into the current
        /// edge, and false continues the drawing.
        /// </summary>
        private bool HandleFurtherClicks(float x, float y, ToolOptions options)
        {
            if (snapper.SnapPosition != null)
            {
                if (snapper.SnapFace == null)
                {
                    if (splitCloseEnabled)
                        if (TryShapeSplitting(x, y, options)) //note that the the shapesplitting is less forgiving then the snappoints endsnapping will be (split happens in the radius)...
                            return true;
                    SnapResult endsnap = Snapper.FindFirstSnapObjectIgnoreFacesnap(snapper.SnapResults, null);
                    if (endsnap != null)
                        if (endsnap.SnapPosition != null)
                            if (endsnap.SnapPosition.Distance(firstCreatedVertex.Position) < 0.001f)
                            {
                                ToolShape target = FirstSnappedGeometryAllsnaps;
                                Vector3Df viewVectorRelative = est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0).c);
                                ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, viewVectorRelative, target, ShouldCombineShapes(options), false);
                                est.Commit(state);
                                if (target == null)
                                    est.material.ApplyMaterial(state.NewGeometry);
                                HandleDonut(firstCreatedGeometry, target, state, options);
                                ResetAndResnap(x, y, options);
                                est.RedrawScene();
                                return true;
                            }
                }
            }
            // The new point is inserted into the current edge, so the open polyline grows by one
            // vertex; IsClosedPolygon is set false again after the insert.
            ToolShape insertedGeometry = (ToolShape)CurrentEdge.Container;
            InsertVerticesState istate = CreateInsertVerticesState(CurrentEdge, newPoint);
            est.Commit(istate);
            insertedGeometry.IsClosedPolygon = false; //laternate geometries have no final edge
            if (firstCreatedVertex == null)
                firstCreatedVertex = CurrentVertex;
            if (firstCreatedGeometry == null)
                firstCreatedGeometry = insertedGeometry;
            currentStartPoint.Set(newPoint);
            Set(dragLine, currentStartPoint, newPoint);

            return false;
        }

        private static InsertVerticesState CreateInsertVerticesState(C3DBufferGeometry.Edge edge, Vector3Df v)
        {
            return new InsertVerticesState(CollectionUtilities.SingletonList(edge), CollectionUtilities.SingletonList(v), CollectionUtilities.SingletonList(false), null);
        }
        /// <summary>
        /// Tries to close the polyline along existing geometry. It builds one graph from the
        /// first-snapped geometry, the current snapped geometry and the drawn shape, with the drawn
        /// edges in nogo, and merges intersecting nodes. A loop through the start edge is then
        /// extracted, and its nodes between start and end are inserted before closing. Returns
        /// false when drawn edges cross or no usable loop exists.
        /// </summary>
        private bool TryCloseLoopIndirectly(float x, float y, ToolShape snappedGeometry, ToolOptions options)
        {
            //store the current start and end of the current create geom
            ToolShape currentGeom = (ToolShape)CurrentEdge.Container;
            int idx = CurrentEdge.FaceIndex;
            // Faces[0][idx] is used as the face's edge count, so with 5 edges this takes edge 3,
            // the edge whose end node starts the loop walk below.
            C3DBufferGeometry.Edge startSnappedCreatedCurrentEdge = currentGeom.GetEdge(idx, currentGeom.Faces[0][idx] - 2);
            C3DBufferGeometry.Edge lastEdgeCurrentGeom = currentGeom.GetEdge(idx, 0);
            // start with a big graph and segment it by intersections...
            GraphModel model = new GraphModel();
            GraphUtilities.AddGeometryToGraph(model, FirstSnappedGeometry, true);
            if (snappedGeometry != FirstSnappedGeometry)
            {
                GraphUtilities.AddGeometryToGraph(model, snappedGeometry, true);
            }
            ISet<C3DBufferGeometry.Edge> nogo = new HashSet<C3DBufferGeometry.Edge>();
            Dictionary<object, GraphEdge> map = new Dictionary<object, GraphEdge>();
            {
                //make it possible to insert any vertex of the current line directly after the first vertex
                //just make any currently created edge unselectable as long as they all create a line
                for (int i = 0; i < currentGeom.Faces[0][idx] - 1; i++)
                {
                    // Every drawn edge except the last goes into nogo so the new line is checked
                    // for crossings as a whole.
                    nogo.Add(currentGeom.GetEdge(idx, i));
                }
                GraphUtilities.AddGeometryToGraph(model, (IC3DGeometryContainer)CurrentEdge.Container, false, nogo, map);
            }
            GraphUtilities.CombineIntersectingNodes(model, map, true);
            IDictionary<GraphEdge, IList<GraphUtilities.IntersectionDescriptionEdge>> temp1 = GraphUtilities.FindSelfIntersectionsSorted(model, true, false);
            foreach (GraphEdge edge0 in temp1.Keys)
            {
                IList<GraphUtilities.IntersectionDescriptionEdge> isd = temp1.GetValueOrNull(edge0);
                foreach (C3DBufferGeometry.Edge e in nogo)
                {
                    if (map.GetValueOrNull(e) == edge0)
                    {
                        if (e == lastEdgeCurrentGeom || e == startSnappedCreatedCurrentEdge)
                        {
                            // The first and last drawn edges may touch the loop only once, at
                            // their shared vertex; more than one intersection, or one that is a
                            // real crossing, rejects the close. Any crossing on another drawn edge
                            // rejects it too.
                            if (isd.Count > 1 || (isd.Count == 1 && isd[0].IntersectionResult.IsIntersectingIgnoreSharedTvert))
                            {//if both current shapes lines intersect only in the the shared vertex its fine
                                return false;
                            }
                        }
                        else
                        {
                            return false;//the new shape edge intersects with an old one
                        }
                    }
                }
            }
            GraphUtilities.SplitOnIntersectionsAdvanced(model, temp1, map);
            Vector3Df planeNormal = drawingPlane.PlaneNormal;
            Matrix4x4f basis = BasisUtilities.CreateBasisYUp(planeNormal);

            // Loops are extracted from the start edge in both orientations; whichever set has the
            // shorter first loop is used, e.g. 4 nodes over 6.
            List<List<GraphNode>> cycles1 = FastLoopExtractor.Extract(model.Edges, CollectionUtilities.Singleton(map.GetValueOrNull(startSnappedCreatedCurrentEdge)), 0, false, basis, planeNormal);
            List<List<GraphNode>> cycles2 = FastLoopExtractor.Extract(model.Edges, CollectionUtilities.Singleton(map.GetValueOrNull(startSnappedCreatedCurrentEdge)), 0, true, basis, planeNormal);
            List<List<GraphNode>> allcycles = cycles1;
            if (cycles1.Count == 0)
                allcycles = cycles2;
            if ((cycles1.Count > 0) && (cycles2.Count > 0))
            {
                if (cycles1[0].Count > cycles2[0].Count)
                {
                    allcycles = cycles2;
                }
                else
                {
                    allcycles = cycles1;
                }
            }
            if (allcycles.Count > 0)
            {
                List<GraphNode> cycle = allcycles[0];
                GraphNode currentStart = map.GetValueOrNull(startSnappedCreatedCurrentEdge).ToNode;
                GraphNode currentEnd = map.GetValueOrNull(lastEdgeCurrentGeom).FromNode;
                int t = cycle.IndexOf(currentStart);
                // A loop that visits any node twice is rejected.
                for (int i = 0; i < cycle.Count - 1; i++)
                {
                    for (int j = i + 1; j < cycle.Count; j++)
                    {
                        if (cycle[i] == cycle[j])
                        {
                            return false;
                        }
                    }
                }
                //if the direction is not correct reverse it!
                IList<Vector3Df> reverse;
                // If the node after currentStart is the start edge's FromNode, the loop runs
                // against the drawn direction, so it is reversed and t is found again.
                if (cycle[(t + 1) % cycle.Count] == map.GetValueOrNull(startSnappedCreatedCurrentEdge).FromNode)
                {//reverse the cycle if it has wrong order
                    cycle.Reverse();
                    t = cycle.IndexOf(currentStart);
                }
                reverse = new List<Vector3Df>();
                // Walks the loop once from the node after currentStart and stops at currentEnd.
                // With 6 nodes and t = 2, indices 3, 4, 5, 0, 1 are visited.
                for (int i = t + 1; i < cycle.Count + (t); i++)
                {
                    GraphNode n = cycle[i % cycle.Count];
                    if (n == currentEnd)
                    {
                        break;
                    }
                    reverse.Add(n.Position);
                }
                if (reverse.Count > 0)
                {
                    InsertVerticesState state = CreateInsertVerticesState(CollectionUtilities.SingletonList(CurrentEdge), reverse);
                    est.Commit(state);
                }
                // Closes the extended polyline against the first-snapped geometry and ends the
                // drawing.
                ClosePolygonAlignNormalsCombineState state3 = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0).c), FirstSnappedGeometry, ShouldCombineShapes(options), false);
                est.Commit(state3);
                ResetAndResnap(x, y, options);
                est.RedrawScene();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Replaces the latest click's stored snaps with the snapper's current results; does
        /// nothing before the first click.
        /// </summary>
        private void UpdateCurrentSnapResults()
        {
            if (allSnapResults.Count > 0)
            {
                allSnapResults.RemoveAt(allSnapResults.Count - 1);
                AddSnapResults();
            }
        }
        /// <summary>
        /// Returns the geometry of the first pair of non-null snap objects, searching the first
        /// list outer and the second list inner, that resolve to the same geometry; otherwise null.
        /// </summary>
        private static ToolShape FindCommonGeometry(IList<SnapResult> snapResults1, IList<SnapResult> snapResults2)
        {
            foreach (SnapResult s1 in snapResults1)
                if (s1.SnapObject != null)
                    foreach (SnapResult s2 in snapResults2)
                        if (s2.SnapObject != null)
                        {
                            if (Snapper.GetSnappedGeometry(s1) == Snapper.GetSnappedGeometry(s2))
                            {
                                return Snapper.GetSnappedGeometry(s1);
                            }
                        }
            return null;
        }

        /// <summary>
        /// Used after each operation that finishes a drawing: composite conversion and reset come
        /// first, so the resnap sees the new geometry.
        /// </summary>
        private void ResetAndResnap(float x, float y, ToolOptions options)
        {
            est.ConvertToComposite();
            Reset(options, false);
            snapper.Snap(x, y, snapTargets, options);
        }

        /// <summary>
        /// Like the second-click split, but for the whole polyline. The drawn vertices plus the new
        /// snap position must lie inside the common face (boundary allowed), and every click must
        /// have touched it. A face with holes gets the point appended and the shape closed into the
        /// target with combining; otherwise the face is split along the polyline. Returns true when
        /// the drawing ended.
        /// </summary>
        private bool TryShapeSplitting(float x, float y, ToolOptions options)
        {
            ToolShape commonShape = FindCommonGeometry(FirstSnapResults, snapper.SnapResults);
            if (commonShape != null)
            {
                IList<SnapResult> firstsnaps = Snapper.FindSnapObjectsIgnoreFacesnap(FirstSnapResults, commonShape, true);
                IList<SnapResult> secondsnaps = Snapper.FindSnapObjectsIgnoreFacesnap(snapper.SnapResults, commonShape, true);
                if (firstsnaps != null && secondsnaps != null && FirstSnappedGeometry != null)
                {
                    foreach (ShapeOperationsUtils.FindCommonFacesResult common in CESnapper.FindSnapresultCommonFaces(firstsnaps, secondsnaps))
                    {
                        SnapResult first = common.s1;
                        SnapResult second = common.s2;
                        IList<Vector3Df> verts = firstCreatedGeometry.GetFace(0).VerticesList;
                        verts.Add(second.SnapPosition);
                        var snapResultGeometry = Snapper.GetSnappedGeometry(common.s1);
                        C3DBufferGeometry.Face targetface = snapResultGeometry.GetFace(common.faceIdx);
                        bool isInsideFace = IsPolylineInsideFaceCapped(verts, targetface, true);
                        bool allSnappedToFace = AllSnappedToFace(targetface);
                        if (isInsideFace && allSnappedToFace)
                        {
                            if (snapResultGeometry.HasHoles && snapResultGeometry.Geometry.HoleHelper.FaceHasHoles(common.faceIdx))
                            {
                                InsertVerticesState istate = new InsertVerticesState(CollectionUtilities.SingletonList(CurrentEdge), CollectionUtilities.SingletonList(newPoint), CollectionUtilities.SingletonList(false), null);
                                est.Commit(istate);
                                ClosePolygonAlignNormalsCombineState closestate = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0).c), snapResultGeometry, true, true);
                                est.Commit(closestate);
                            }
                            else
                            {
                                SplitShapePolylineState splitstate = new SplitShapePolylineState(est, firstCreatedGeometry, verts, (C3DBufferGeometry.Vertex)first.SnapVertex,
                                   (C3DBufferGeometry.Edge)first.SnapEdge, (C3DBufferGeometry.Vertex)second.SnapVertex, (C3DBufferGeometry.Edge)second.SnapEdge,
                                   targetface, ShouldCreateSeparateFaces(options));
                                est.Commit(splitstate);
                            }
                            ResetAndResnap(x, y, options);
                            est.RedrawScene();
                            return true;
                        }
                    }

                }
            }
            return false;
        }
        /// <summary>
        /// Finds where the segment from prevPoint to newPoint crosses a face boundary of a shape
        /// snapped at the previous or current click. For each such shape, a graph of its snapped
        /// faces plus the segment is intersected. The crossing nearest prevPoint that was not
        /// visited becomes a simulated click, and the cursor then returns to (x, y). Returns
        /// whether a crossing was handled.
        /// </summary>
        private bool HandleCurrentlineShapeIntersections(float x, float y, Vector3Df prevPoint, IList<SnapResult> previousSnapResult, IList<Vector3Df> alreadyVisited, ToolOptions options)
        {
            IList<IList<SnapResult>> parms = new List<IList<SnapResult>>() { previousSnapResult, snapper.SnapResults };
            IDictionary<IC3DSuperGeometryContainer, IntList> candidateList = PushPullHandle.FindSnappedFaces(parms);

            //for all faces try if the line starting at prevPoint going to newPoint produces a self-intersection (taking care of choosing the closest ones)
            IC3DSuperGeometryContainer closestShape = null;
            Vector3Df closestPosition = null;
            foreach (IC3DSuperGeometryContainer shape in candidateList.Keys)
            {
                GraphModel m = new GraphModel();
                GraphUtilities.AddGeometryToGraph(m, (IC3DGeometryContainer)shape, true, null, null, candidateList.GetValueOrNull(shape));
                GraphNode n0 = new GraphNode(prevPoint);
                GraphNode n1 = new GraphNode(newPoint);
                m.AddNode(n0);
                m.AddNode(n1);
                GraphEdge newEdge = new GraphEdge(n0, n1);
                m.AddEdges(newEdge);
                IDictionary<GraphEdge, IList<GraphUtilities.IntersectionDescriptionEdge>> intersecings = GraphUtilities.FindSelfIntersectionsSorted(m, true);
                if (intersecings.GetValueOrNull(newEdge) != null)
                {
                    foreach (GraphUtilities.IntersectionDescriptionEdge isd in intersecings.GetValueOrNull(newEdge))
                    {
                        // Only non-parallel crossings whose segment distance is under 0.001 count,
                        // and any within 0.01 of an already visited position are skipped.
                        if (isd.IntersectionResult.type != IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL)
                            continue;
                        if (isd.IntersectionResult.distance >= 0.001f)
                            continue;
                        bool visited = false;
                        foreach (Vector3Df pos in alreadyVisited)
                        {
                            if (isd.intersectionPosition.Distance(pos) < 0.01f)
                            {
                                visited = true;
                                break;
                            }
                        }
                        if (visited)
                            continue;

                        if (closestPosition == null)
                        {
                            closestPosition = isd.intersectionPosition;
                            closestShape = shape;
                        }
                        else
                        {
                            // The crossing nearest prevPoint wins, e.g. one 1.5 away replaces one
                            // 3 away.
                            if (closestPosition.Distance(prevPoint) > isd.intersectionPosition.Distance(prevPoint))
                            {
                                closestPosition = isd.intersectionPosition;
                                closestShape = shape;
                            }
                        }
                    }
                }
            }
            if (closestShape != null)
            {
                alreadyVisited.Add(closestPosition);
                // Feature snapping is off during the simulated clicks so the cursor snaps onto the
                // crossing itself.
                snapTargets.DontSnapTo(SnapTargets.SnapTarget.FEATURES);
                Vector3Df pos2d = est.TaldaFenViewport(closestPosition);
                Move(pos2d.c[0], pos2d.c[1], options); //snap to the first shape where the addition of a new edge produces an intersect with the one being dragged
                BeginSimple((int)pos2d.c[0], (int)pos2d.c[1], false, options);//simulate another click at the same position
                // When no current vertex exists after the simulated click, for instance because it
                // split a face and reset the tool, the move and click are repeated so drawing
                // restarts from the crossing.
                if (CurrentVertex == null)
                {
                    Move(pos2d.c[0], pos2d.c[1], options);
                    BeginSimple((int)pos2d.c[0], (int)pos2d.c[1], false, options);//simulate another click at the same position
                }
                Move(x, y, options);//simulate another move to the originally dragged position
                snapTargets.SnapTo(SnapTargets.SnapTarget.FEATURES);
                return true;
            }
            return false;
        }

        /// <summary>
        /// On an undo while a shape is being drawn, this flags toolUndo so Cancel only clears the
        /// flag. It moves the start point back to the last remaining vertex, removes the undone
        /// operation and decrements clickNumber. Once at most one click remains, the flag is
        /// cleared and the editor resets to the undo mark.
        /// </summary>
        private void History_HistoryChanged(object sender, AbstractShapeOperationState op, AbstractShapeOperationState.OperationHistoryEvent operation)
        {
            if (operation == AbstractShapeOperationState.OperationHistoryEvent.UNDO)
            {
                toolUndo = true;
                if (firstCreatedGeometry != null)
                {
                    currentStartPoint.Set(CurrentVertex.Position);
                    Set(dragLine, currentStartPoint, newPoint);
                    est.Remove(op);
                    clickNumber--;
                    if (clickNumber <= 1)
                    {
                        toolUndo = false;
                        est.UndoResetToMark(false);
                    }
                }
                else
                {
                    toolUndo = false;
                }
            }
        }

        /// <summary>
        /// Deactivating first resets the drawing state before the editor undoes; the tool is
        /// reactivated only if it was active.
        /// </summary>
        public void Undo()
        {
            ToolOptions options = new ToolOptions();
            try
            {
                bool activated = Deactivate(options);
                est.Undo();
                if (activated)
                {
                    Activate(options);
                }
            }
            catch (Exception t)
            {
                PushPullError(options, t);
            }
        }

        public void Redo()
        {
            ToolOptions options = new ToolOptions();
            try
            {
                bool activated = Deactivate(options);
                est.Redo();
                if (activated)
                {
                    Activate(options);
                }
            }
            catch (Exception t)
            {
                PushPullError(options, t);
            }
        }

        /// <summary>
        /// Deactivates unless a deactivation is already running, which keeps a failing Deactivate
        /// from recursing, then logs the exception type, message and text.
        /// </summary>
        private void PushPullError(ToolOptions options, Exception t)
        {
            if (!deactivating)
                Deactivate(options);
            est.Severe("Error in push pull core:" + t.GetType().FullName + "/" + t.Message + TextUtilities.ToString(t));
        }

        /// <summary>
        /// A typed distance goes to a move fallback if there is one. Otherwise it becomes a forced
        /// length through Execute, and a move at the last cursor position with NaN coordinates
        /// refreshes the preview.
        /// </summary>
        public override float Distance
        {
            set
            {
                if (fallback is MoveTool move)
                {
                    move.Distance = value;
                    return;
                }
                ToolOptions options = new ToolOptions();
                Execute(options, true, false, value);
                Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, options.Modifiers);
            }
        }

        /// <summary>
        /// Sets the snapper's angle through Execute's single-value branch, then refreshes with a
        /// move at the last cursor position.
        /// </summary>
        internal override void SetSnapAngle(bool relative, float angleDeg)
        {
            ToolOptions options = new ToolOptions();
            Execute(options, relative, true, angleDeg);
            Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, options.Modifiers);
        }

        /// <summary>
        /// A move fallback takes the position directly; otherwise Execute records a click at it and
        /// a move refreshes the preview.
        /// </summary>
        internal override void ForcePosition(bool relative, float x, float y, float z)
        {
            if (fallback is MoveTool moveTool)
            {
                moveTool.ForcePosition(relative, x, y, z);
                return;
            }

            ToolOptions options = new ToolOptions();
            Execute(options, relative, false, x, y, z);
            Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, options.Modifiers);
        }

        /// <summary>
        /// Snaps at the cursor and deletes the hit component, taking a face before an edge before a
        /// vertex, then refreshes with a move.
        /// </summary>
        internal override void Delete(int cx, int cy, float x, float y, float z, int modifiers)
        {
            ToolOptions options = new ToolOptions(new Vector3Df(x, y, z), modifiers, 0, ToolOptions.Mode.SHIELD_3D);
            snapper.Snap(cx, cy, snapTargets, options);
            ISelectable g = null;
            if (snapper.SnapFace is C3DBufferGeometry.Face)
                g = snapper.SnapFace;
            else if (snapper.SnapEdge is C3DBufferGeometry.Edge)
                g = snapper.SnapEdge;
            else if (snapper.SnapVertex is C3DBufferGeometry.Vertex)
                g = snapper.SnapVertex;
            if (g != null)
            {
                est.DeleteObjects(CollectionUtilities.SingletonList(g));
                Move(cx, cy, options);
            }
        }

        internal override bool EnableVertexPushPull
        {
            get
            {
                return extrudeTool.EnableVertexPushPull;
            }
            set
            {
                extrudeTool.EnableVertexPushPull = value;
            }
        }

        internal override string Name
        {
            get { return "PushPull"; }
        }

        public override int Resolution
        {
            // The value is ignored.
            set { }
        }

        internal override IC3DIntersectableObject SnapObject
        {
            get { return snapper.SnapObject; }
        }

        /// <summary>
        /// The extrude tool is exposed as Tool, so the DidSnapOnMove updates in this class set its
        /// flag.
        /// </summary>
        internal override AbstractUITool Tool
        {
            get { return extrudeTool; }
        }

        public override void CycleHandles(bool forward)
        {
            extrudeTool.CyclePushPullHandles(new ToolOptions(), est.lastCursorX, est.lastCursorY, forward);
        }
        internal override SnapTargets SnapTargets
        {
            get { return snapTargets; }
        }

        internal override int ClickNumber
        {
            get { return clickNumber; }
        }
    	
        /// <summary>
        /// Snap filter bound to the tool. It starts with shape, face and feature targets and
        /// rejects snaps onto the current and previous edges and vertices of the drawn shape, onto
        /// any vertex at the ends of the edge before the current one, and onto the current edge's
        /// face.
        /// </summary>
        internal sealed class SnapTargetsAnonymousInnerClass : SnapTargets
        {
            private readonly PushPullTool tool;

            internal SnapTargetsAnonymousInnerClass(PushPullTool pushPullTool) : base(new SnapTargets.SnapTarget[] { SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES, SnapTargets.SnapTarget.FEATURES })
            {
                this.tool = pushPullTool;
            }
        
            internal override bool IsValidObject(IC3DIntersectableObject obj) //visual snapping
            {
                if (tool.CurrentEdge != null && obj is C3DBufferGeometry.Edge)
                {
                    C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)obj;
                    if (edge.Container == tool.CurrentEdge.Container)
                    {
                        // With a current edge of index 5, edges 5 and 4 of the same container are
                        // rejected.
                        if (edge.Index == tool.CurrentEdge.Index || edge.Index == tool.CurrentEdge.Index - 1)
                        {
                            // not visual snap to the current or previous edge
                            return false;
                        }
                    }
                }
                if (tool.CurrentVertex != null && obj is C3DBufferGeometry.Vertex)
                {
                    C3DBufferGeometry.Vertex vertex = (C3DBufferGeometry.Vertex)obj;
                    if (vertex.Container == tool.CurrentVertex.Container)
                    {
                        if (vertex.Index == tool.CurrentVertex.Index || vertex.Index == tool.CurrentVertex.Index - 1)
                        {
                            // not visual snap to the current or previous vertex
                            return false;
                        }
                    }
                }
                if (obj is C3DBufferGeometry.Vertex && tool.CurrentEdge != null && tool.CurrentEdge.Container is ToolShape)
                {
                    ToolShape shape = (ToolShape)tool.CurrentEdge.Container;
                    // Max keeps the index at 0 when the current edge is edge 0, so the first edge
                    // is checked.
                    C3DBufferGeometry.Edge editable = shape.GetEdge(tool.CurrentEdge.FaceIndex, System.Math.Max(0, tool.CurrentEdge.Index - 1));
                    Vector3Df p = ((C3DBufferGeometry.Vertex)obj).Position;
                    if (p.Distance(editable.GetVertex(0).Position) < 0.001f ||
                        p.Distance(editable.GetVertex(1).Position) < 0.001f)
                    {
                        return false;
                    }
                }
                C3DBufferGeometry.Face f = Snapper.IsFace(obj);
                if (f != null && tool.CurrentEdge != null)
                {
                    if (f == tool.CurrentEdge.Face)
                    {
                        return false;
                    }
                }
                return true;
            }
        
            internal override bool IsValidSnap(IC3DIntersectableObject obj) //force snapping
            {
                // Every object is accepted for forced snapping; only the visual check filters.
                return true;
            }
        }
    }
}
