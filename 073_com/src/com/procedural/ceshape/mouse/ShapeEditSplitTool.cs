/*
 * Interactive drawing tool for drawing a polyline of straight segments or arcs on a drawing plane,
 * to create a new shape, close it into a polygon or split a face of an existing shape. Mouse and
 * numeric input (move, drag, begin, end, execute) snap the cursor, keep newPoint and a preview
 * line or arc up to date, and on a click turn the pending piece into polylineToAdd, which
 * beginInternal commits. beginInternal tries, in this order, splitting a snapped face, closing
 * onto the first vertex, extending the shape and closing a loop through neighbouring geometry.
 * Each committed operation is kept in operations so that revertOperations can undo the unfinished
 * drawing on cancel or deactivate, and convertToComposite merges the operations of a finished
 * drawing into one history entry. The tool also listens to the operation history, so that undo and
 * redo step clickNumber and the start point back and forth.
 */
using com.esri.tool.undoredo;
using org.renleza.math;
namespace com.procedural.ceshape.mouse
{
    #region [IKVM]
    
#pragma warning disable 1591

    using System.ComponentModel;
    using java.lang;
    using System.Runtime.CompilerServices;
    using com.esri.tool.@internal;
    using com.procedural.cga;
    using com.procedural.cemodel;
    using com.procedural.ceui;
    using com.procedural.ceui.tools;
    using org.renleza.collections;
    using org.renleza.graph;
    using org.renleza.graph.utilities;
    using org.renleza.lib3d2;
    using org.renleza.lib3d2.buffers;
    using org.renleza.lib3d2.leaf;
    using org.renleza.lib3d2.snapper;
    using org.renleza.lib3d2.ui.tools;
    using org.renleza.lib3d2.ui3d;
    using org.renleza.math;
    using org.renleza.ui.hid;
    using java.util;
    
#pragma warning disable 108
#pragma warning disable 664
#pragma warning disable 162

    /// <summary>
    /// The tool's state runs from clickNumber 0 (nothing placed) to one or more placed points, and
    /// reset returns it to 0; most methods branch on clickNumber, drawingType and isValidArc.
    /// </summary>
    internal sealed class ShapeEditSplitTool : AbstractDrawingTool, IOperationHistoryListener
    {
        /// <summary>
        /// Shape made by the first committed segment (createFirstShapeOperation) or adopted in
        /// placeNextPoint; null until then, and getCurrentEdge, getCurrentVertex and the close and
        /// split steps all read from it.
        /// </summary>
        private IShape firstCreatedGeometry;

        /// <summary>
        /// Taken as vertex 1 of the last edge right after the first shape is created;
        /// tryClosingShape closes the polygon when a later click snaps within 0.001 of this vertex.
        /// </summary>
        private C3DBufferGeometry.Vertex firstCreatedVertex;

        /// <summary>
        /// Number of points placed so far: 0 means no drawing has started, 1 means only the start
        /// point exists, and 2 is the click that creates the shape. beginInternal increments it,
        /// historyNotification moves it on undo and redo, and reset sets it back to 0.
        /// </summary>
        private int clickNumber;

        /// <summary>
        /// Kind of piece the next click adds; handleKeyEvent toggles it with the 'a' key.
        /// </summary>
        internal enum DrawingType
        {
            Segment,
            Arc
        }

        /// <summary>
        /// Reset to Segment by reset, so arc mode does not carry over from one finished drawing to
        /// the next.
        /// </summary>
        private DrawingType drawingType;

        /// <summary>
        /// Start of the pending piece: newPoint on the first click, then the position of the
        /// shape's last vertex after each committed piece. It is changed in place with set and
        /// never replaced.
        /// </summary>
        private Vector3Df currentStartPoint;

        /// <summary>
        /// Current end point under the cursor or from typed values; moveInternal, execute and
        /// beginInternal change it in place.
        /// </summary>
        private Vector3Df newPoint;

        /// <summary>
        /// Degrees of arc per segment, 15 by default; changeDrawingResolution only takes values
        /// from 5 to 120, and computeArc and getPointsForArc divide the span by it.
        /// </summary>
        private int currentArcResolution;

        /// <summary>
        /// Start tangent and plane normal for an arc. updateTangentPlane sets both to null before
        /// it recomputes them, so isValid tells whether any source in its chain supplied a value.
        /// </summary>
        private class TangentPlane : Object
        {
            internal Vector3Df tangent;

            internal Vector3Df normal;

            internal virtual bool isValid()
            {
                return this.tangent != null && this.normal != null;
            }

            /// <summary>
            /// Fallback used when no geometry or snap gives a tangent: DEFAULT_TANGENT in the plane
            /// whose normal is Vector3Df.Y.
            /// </summary>
            internal virtual void reset()
            {
                this.tangent = ShapeEditSplitTool.DEFAULT_TANGENT;
                this.normal = Vector3Df.Y;
            }

            internal TangentPlane()
            {
                this.tangent = ShapeEditSplitTool.DEFAULT_TANGENT;
                this.normal = Vector3Df.Y;
            }
        }

        /// <summary>
        /// Holds only tangentHandle; picking checks every handle under the pixel, so move can tell
        /// whether the cursor is over that handle.
        /// </summary>
        internal class TangentHandleComponent : UI3DAbstractComponent
        {
            internal TangentHandleComponent(org.renleza.lib3d2.ui.tools.IToolCallback est) : base(est)
            {
            }

            public override IUI3DHandle pickHandle(int x, int y)
            {
                return this.intersectAllHandles(x, y);
            }
        }

        /// <summary>
        /// Geometry record of one committed piece, used to build snap guides. Segment data is
        /// [start, end]; Arc data is [startPoint, startTangent, endPoint, endTangent], as filled by
        /// createOperationInfo.
        /// </summary>
        private sealed class OperationInfo : Object
        {
            internal DrawingType type;

            internal List data;

            internal OperationInfo(DrawingType t, params Vector3Df[] v)
            {
                this.type = t;
                // Arrays.asList gives a fixed-size list over the argument array, so data is read
                // with get and never grows.
                this.data = Arrays.asList(v);
            }
        }

        /// <summary>
        /// Shared by updateNewGeometry, setTangentHandle and setupSnapper; updateTangentPlane
        /// recomputes it whenever the start point moves to a new vertex.
        /// </summary>
        private TangentPlane tangentPlane;

        /// <summary>
        /// Set once by the static constructor; used by TangentPlane.reset and as the direction
        /// passed in when the tangent comes from a snapped face.
        /// </summary>
        private static Vector3Df DEFAULT_TANGENT;

        /// <summary>
        /// Points of the piece to commit next: one point on the first click, otherwise the start
        /// point first and the end point last, with arc points between. begin, end and execute
        /// clear it after beginInternal.
        /// </summary>
        private List polylineToAdd;

        /// <summary>
        /// When 0 or more, isValidObjectForSnap rejects vertices and edges of firstCreatedGeometry
        /// from this vertex index on; -1 turns the filter off.
        /// </summary>
        private int snappingFilterIndex;

        /// <summary>
        /// One snapshot list of snapper results per placed point, in click order; index 0 is the
        /// first click, which getFirstSnapResults and the split and close checks depend on.
        /// </summary>
        private List allSnapResults;

        /// <summary>
        /// Render handle of the straight preview; 0 means not created, which initUI checks before
        /// it creates one and disposeUI restores.
        /// </summary>
        private int dragLine;

        /// <summary>
        /// Arc preview; null until initUI, and computeArc writes the geometry of the current arc
        /// into it.
        /// </summary>
        private C3DArc dragArc;

        /// <summary>
        /// Dashed line through the arc's end point along its end tangent; it is shown only while
        /// the arc is valid.
        /// </summary>
        private int endTangentLine;

        /// <summary>
        /// Result of the last computeArc call in updateNewGeometry; it decides whether the arc or
        /// the straight line is previewed and which points get committed.
        /// </summary>
        private bool isValidArc;

        /// <summary>
        /// Handle of the highlight polyline around firstCreatedGeometry; 0 when none exists.
        /// </summary>
        private int outlineHighlight;

        /// <summary>
        /// Set from the last changeDrawingResolution call; while true,
        /// acceptChangeToDrawingResolution accepts changes even outside arc mode.
        /// </summary>
        private bool resolutionAbsolute;

        private UI3DAbstractComponent tangentUI;

        /// <summary>
        /// Direction handle at the start point that lets the user set the arc's start tangent; it
        /// is visible only in arc mode after the first point.
        /// </summary>
        private UI3DDirectionHandle tangentHandle;

        /// <summary>
        /// Tangent the user set with the handle (taken in end); null means tangentPlane.tangent is
        /// used. setTangentHandle(true) clears it.
        /// </summary>
        private Vector3Df currentTangent;

        /// <summary>
        /// Operations committed by the current drawing, in commit order. revertOperations undoes
        /// them from the last to the first, historyNotification removes or re-adds them on undo and
        /// redo, and convertToComposite takes them from the history.
        /// </summary>
        private List operations;

        /// <summary>
        /// Positions in OperationInfo.data: segment start and end, then arc start point, start
        /// tangent, end point and end tangent, in the order createOperationInfo stores them.
        /// </summary>
        private const int SEGMENT_V1 = 0;

        private const int SEGMENT_V2 = 1;

        private const int ARC_V1 = 0;

        private const int ARC_T1 = 1;

        private const int ARC_V2 = 2;

        private const int ARC_T2 = 3;

        /// <summary>
        /// Keyed by object identity (IdentityHashMap), so the lookup finds the exact operation
        /// instance; only operations added through addOperation(op, info) have an entry.
        /// </summary>
        private Map operationInfos;

        /// <summary>
        /// Non-null only during a move call with 3D options; the finally block clears it.
        /// moveInternal then reports the offset to this position in the cursor info instead of to
        /// newPoint.
        /// </summary>
        internal Vector3Df forced3Dpos;

        /// <summary>
        /// Set when an undo or redo arrives during drawing; the next cancel only clears it and
        /// reverts nothing, so that cancel does not discard the state just restored by undo or
        /// redo.
        /// </summary>
        private bool toolUndo;

        static ShapeEditSplitTool()
        {
            ShapeEditSplitTool.DEFAULT_TANGENT = Vector3Df._Z;
        }

        public ShapeEditSplitTool(Editor3DState est) : base(est)
        {
            this.drawingType = ShapeEditSplitTool.DrawingType.Segment;
            this.currentStartPoint = new Vector3Df();
            this.newPoint = new Vector3Df();
            this.currentArcResolution = 15;
            this.tangentPlane = new ShapeEditSplitTool.TangentPlane();
            this.polylineToAdd = new ArrayList();
            this.snappingFilterIndex = -1;
            this.allSnapResults = new ArrayList();
            this.operations = new LinkedList();
            this.operationInfos = new java.util.IdentityHashMap();
            this.toolUndo = false;
            // The tangent handle starts hidden; setTangentHandle shows it once a point exists in
            // arc mode.
            this.tangentUI = new ShapeEditSplitTool.TangentHandleComponent(est);
            this.tangentHandle = new UI3DDirectionHandle(est, false);
            this.tangentUI.addHandle(this.tangentHandle);
            this.tangentUI.setHandlesVisible(false);
            // Turned off so the drawing plane can follow snapped geometry over terrain instead of
            // always being horizontal.
            this.drawingPlane.forceHorizontalPlaneForTerrain(false);
        }

        /// <summary>
        /// Registers for history events so that undo and redo during drawing step clickNumber and
        /// the operations list.
        /// </summary>
        public override void activate(IToolOptions options)
        {
            base.activate(options);
            this.est.addOperationHistoryListener(this);
            this.tangentUI.activate();
        }

        /// <summary>
        /// Order matters: revertOperations undoes the unfinished drawing while the tool is still
        /// registered, and the listener is removed last. Operations already merged by
        /// convertToComposite are no longer in the list, so finished shapes stay.
        /// </summary>
        public override void deactivate(IToolOptions options)
        {
            this.est.getSnapper().unsnap();
            this.revertOperations(this);
            this.tangentUI.deactivate();
            this.est.removeOperationHistoryListener(this);
            base.deactivate(options);
        }

        /// <summary>
        /// Numeric input. One value is a length along the current direction, and this only moves
        /// the preview. Three values are a point, and this places it as if clicked. NaN entries are
        /// skipped. If the extrude handle is selected, the input goes to it instead.
        /// </summary>
        public override bool execute(IToolOptions options, bool relative, bool angle, float[] args)
        {
            if (this.extrudeTool.isHandleSelected())
            {
                ((MultiHandleTool)this.extrudeTool).execute(options, relative, angle, args);
                return true;
            }
            bool positionChanged = false;
            // Clears any earlier length constraint first; the single-value branch sets the new one
            // after it has moved the point.
            this.setLengthConstraint(Float.NaN, options);
            // Example: start (0,0,0), newPoint (3,4,0), args[0] = 10: the unit direction
            // (0.6,0.8,0) times 10 moves newPoint to (6,8,0). No click is placed, so the next move
            // keeps this length through the constraint.
            if (args.Length == 1 && !Float.isNaN(args[0]) && this.clickNumber > 0 && this.currentStartPoint != null)
            {
                this.moved = true;
                Vector3Df direction = this.newPoint.sub(this.currentStartPoint).normalize();
                direction.mulEq(args[0]);
                this.newPoint.set(this.currentStartPoint.add(direction));
                this.setLengthConstraint(args[0], options);
                return true;
            }
            // Each non-NaN coordinate replaces, or when relative adds to, that coordinate of
            // newPoint. Example: relative (1, NaN, 2) on (5,0,5) gives (6,0,7); all NaN leaves
            // positionChanged false and the method returns false.
            if (args.Length == 3)
            {
                bool anyValue = false;
                for (int i = 0; i < 3; i++)
                {
                    if (Float.isNaN(args[i]))
                    {
                        continue;
                    }
                    anyValue = true;
                    if (relative)
                    {
                        this.newPoint.c[i] += args[i];
                    }
                    else
                    {
                        this.newPoint.c[i] = args[i];
                    }
                }
                positionChanged = anyValue;
            }
            if (positionChanged)
            {
                // The typed point, converted with taldaFenViewport, gives the x and y used to
                // snap, so the snap results refer to the geometry at that spot.
                Vector3Df screenPosition = this.est.taldaFenViewport(this.newPoint);
                Snapper snapper = this.est.getSnapper();
                snapper.snap(screenPosition.c[0], screenPosition.c[1], this.newPoint, (Vector3Df)null, Float.NaN, this.snapTargets, options);
                // Each snap result's position is overwritten with the typed point, so that the
                // typed coordinates win while the snapped edges and faces are kept for the split
                // and close checks.
                Iterator iterator = snapper.getSnapResults().iterator();
                while (iterator.hasNext())
                {
                    SnapResult snapResult = (SnapResult)iterator.next();
                    snapResult.setSnapPosition(new Vector3Df(this.newPoint));
                }
                this.moved = true;
                this.updateNewGeometry();
                this.computePolylineToAdd();
                // forcePointPosition true keeps the typed point on the first click instead of
                // projecting the screen position onto the drawing plane.
                this.beginInternal(screenPosition.c[0], screenPosition.c[1], true, options);
                this.polylineToAdd.clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order of handling: the extrude handle gets the move first, then hovering the tangent
        /// handle, and only then the normal rubber-band move in moveInternal.
        /// </summary>
        public override bool move(int cx, int cy, IToolOptions options)
        {
            this.forced3Dpos = options.is3D() ? new Vector3Df(options.xyz()) : null;
            try
            {
                // The extrude handle is only enabled before the first click, so it cannot take
                // over while a line is being drawn.
                this.extrudeTool.setHandleEnabled(this.clickNumber == 0);
                Snapper snapper = this.est.getSnapper();
                this.extrudeTool.setHandlePosition(snapper.getSnapPosition());
                if (this.extrudeTool.move(cx, cy, options))
                {
                    snapper.unsnap();
                    return true;
                }
                if (this.tangentHandle.isVisible())
                {
                    // While the tangent handle is hovered, the preview lines are hidden and the
                    // snapper is cleared, so that a following drag turns the handle instead of
                    // moving the end point.
                    IUI3DHandle handle = this.tangentUI.pickHandle(cx, cy);
                    if (handle == this.tangentHandle)
                    {
                        this.tangentHandle.setSelected(true, options);
                        this.est.getUIRoot().removeLineRenderNode(this.dragLine);
                        this.est.getUIRoot().removeLineRenderNode(this.endTangentLine);
                        this.est.getUIRoot().removeLineRenderNode(this.dragArc.handle);
                        this.est.getSnapper().unsnap();
                        this.est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.HANDLE);
                        return true;
                    }
                    // Once the cursor has left the handle, the selection is dropped and the snap
                    // features are rebuilt, because setupSnapper adds the local handle axes only
                    // while the handle is selected.
                    if (this.tangentHandle.isSelected())
                    {
                        this.tangentHandle.setSelected(false, options);
                        this.setupSnapper();
                    }
                }
                return this.moveInternal(cx, cy, options);
            }
            finally
            {
                // forced3Dpos is valid only for the length of this call.
                this.forced3Dpos = null;
            }
        }

        public override bool isArcMode()
        {
            return this.drawingType == ShapeEditSplitTool.DrawingType.Arc;
        }

        /// <summary>
        /// Absolute mode takes angleValue as the degrees per segment. Relative mode steps the
        /// resolution by angleValue until the arc's segment count changes, so every keystroke has a
        /// visible effect. Values outside 5 to 120 change nothing. dragArc must exist (initUI).
        /// </summary>
        protected internal override void changeDrawingResolution(int angleValue, bool absolute)
        {
            this.resolutionAbsolute = absolute;
            // In absolute mode numSegments is only computed; the '|| absolute' test accepts the
            // first resolution inside the range anyway.
            int numSegments = absolute ? (360 / angleValue) : this.dragArc.getNumSegments();
            float spanDegrees = (float)(this.dragArc.getSpanAngle() * 180.0 / 3.1415926535897931);
            int resolution = absolute ? angleValue : (this.currentArcResolution + angleValue);
            // Relative example: span 90°, resolution 15 (6 segments), angleValue -1: 14 and 13
            // still give floor(90/r) = 6, 12 gives 7 and is taken. With +1, 16 gives 5 and is
            // taken at once.
            while (resolution <= 120 && resolution >= 5)
            {
                int segments = Math.max(1, (int)Math.floor((double)(spanDegrees / (float)resolution)));
                if (segments != numSegments || absolute)
                {
                    this.currentArcResolution = resolution;
                    this.updateNewGeometry();
                    this.est.redrawScene();
                    return;
                }
                resolution += angleValue;
            }
        }

        /// <summary>
        /// Forgets the drawing without undoing it: committed operations stay in the history, and
        /// clearOperations only drops the tool's list. Callers that need to discard the work call
        /// revertOperations first.
        /// </summary>
        protected internal override void reset(IToolOptions options)
        {
            this.est.getSnapper().unsnap();
            this.firstCreatedGeometry = null;
            this.firstCreatedVertex = null;
            this.tangentPlane.reset();
            this.clickNumber = 0;
            this.moved = false;
            this.dragged = false;
            // toolUndo is cleared so that a cancel after a reset is handled normally.
            this.toolUndo = false;
            this.drawingPlane.reset();
            this.allSnapResults.clear();
            this.drawingType = ShapeEditSplitTool.DrawingType.Segment;
            this.est.getUIRoot().removeLineRenderNode(this.dragArc.handle);
            this.est.getUIRoot().removeLineRenderNode(this.endTangentLine);
            this.est.getUIRoot().removeLineRenderNode(this.dragLine);
            this.est.getUIRoot().removeLineRenderNode(this.outlineHighlight);
            this.setLengthConstraint(Float.NaN, options);
            this.setTangentHandle(true);
            // Sets a new undo mark, so the next drawing's operations are counted from here.
            this.clearOperations();
            this.setupSnapper();
            this.extrudeTool.setHandleEnabled(true);
            this.extrudeTool.setHoveredObject(this.est.getSnapper(), options);
            // The dynamic preview buffers become static, so the finished geometry remains after
            // the dynamic ones are cleared.
            this.est.moveAllDynamicBufferObjectsToStatic();
            base.reset(options);
        }

        /// <summary>
        /// After cycling the extrude handles, drag is called again so the hover and preview match
        /// the handle now selected.
        /// </summary>
        public void cyclePushPullHandles(IToolOptions options, int cx, int cy, bool forward)
        {
            this.extrudeTool.cyclePushPullHandles(options, cx, cy, forward);
            this.drag(cx, cy, options);
        }

        protected internal override int getClickNumber()
        {
            return this.clickNumber;
        }

        private bool drawingArc()
        {
            return this.drawingType == ShapeEditSplitTool.DrawingType.Arc;
        }

        /// <summary>
        /// Rebuilds the preview from currentStartPoint to newPoint: an arc in arc mode when
        /// computeArc finds a centre, otherwise a straight line. The previews are removed and
        /// re-added, so only the one in use is rendered.
        /// </summary>
        private void updateNewGeometry()
        {
            Vector3Df startPoint = this.currentStartPoint;
            Vector3Df endPoint = this.newPoint;
            this.isValidArc = false;
            if (this.drawingArc())
            {
                // A tangent set through the handle takes precedence over the computed tangent
                // plane.
                Vector3Df tangent = (this.currentTangent == null) ? this.tangentPlane.tangent : this.currentTangent;
                this.isValidArc = this.computeArc(startPoint, endPoint, tangent, this.tangentPlane.normal, this.currentArcResolution, this.dragArc, this.endTangentLine);
            }
            // A failed arc, for example an end point straight ahead along the tangent, falls back
            // to the straight preview.
            if (!this.isValidArc)
            {
                this.est.setPoints(this.dragLine, new Vector3Df[]
                {
                    startPoint,
                    endPoint
                });
            }
            this.est.getUIRoot().removeLineRenderNode(this.dragArc.handle);
            this.est.getUIRoot().removeLineRenderNode(this.endTangentLine);
            this.est.getUIRoot().removeLineRenderNode(this.dragLine);
            if (this.isValidArc)
            {
                this.est.getUIRoot().addLineRenderNode(this.dragArc.handle);
                this.est.getUIRoot().addLineRenderNode(this.endTangentLine);
                return;
            }
            this.est.getUIRoot().addLineRenderNode(this.dragLine);
        }

        /// <summary>
        /// The undo mark is set before the lists are emptied; convertToComposite later moves the
        /// mark to the first operation of the drawing.
        /// </summary>
        private void clearOperations()
        {
            this.est.setUndoMark();
            this.operations.clear();
            this.operationInfos.clear();
        }

        /// <summary>
        /// The last edge of the created shape is the edge drawn last; null before any shape exists.
        /// </summary>
        private C3DBufferGeometry.Edge getCurrentEdge()
        {
            return (this.firstCreatedGeometry == null) ? null : this.firstCreatedGeometry.getEdge(this.firstCreatedGeometry.getEdgeCount() - 1);
        }

        /// <summary>
        /// The last vertex of the created shape, which becomes the start point of the next piece.
        /// </summary>
        private C3DBufferGeometry.Vertex getCurrentVertex()
        {
            return (this.firstCreatedGeometry == null) ? null : this.firstCreatedGeometry.getVertex(this.firstCreatedGeometry.getVertexCount() - 1);
        }

        /// <summary>
        /// When the base class accepts the constraint, each existing preview is restyled to show
        /// whether a length is locked. Handles still 0, or a dragArc still null, are skipped,
        /// because initUI may not have run.
        /// </summary>
        protected internal override bool setLengthConstraint(float l, IToolOptions options)
        {
            if (!base.setLengthConstraint(l, options))
            {
                return false;
            }
            org.renleza.lib3d2.ui.tools.IToolCallback.Style style = this.hasLengthConstraint() ? org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_CONSTRAINT : org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION;
            if (this.dragLine != 0)
            {
                this.est.setStyle(this.dragLine, style);
            }
            if (this.endTangentLine != 0)
            {
                this.est.setStyle(this.endTangentLine, style);
            }
            if (this.dragArc != null)
            {
                this.dragArc.setColor(style);
            }
            return true;
        }

        /// <summary>
        /// Fills polylineToAdd from the current preview. It must run after the last
        /// updateNewGeometry, because it reads isValidArc and dragArc.
        /// </summary>
        private void computePolylineToAdd()
        {
            this.polylineToAdd.clear();
            // On the first click only the point itself is needed.
            if (this.clickNumber == 0)
            {
                this.polylineToAdd.add(this.newPoint.vec());
                return;
            }
            // A valid arc gives all of its points, both ends included, so the list starts at
            // currentStartPoint and ends at the arc's end.
            if (this.drawingArc() && this.isValidArc)
            {
                this.polylineToAdd.addAll(this.getPointsForArc(true, true));
                return;
            }
            this.polylineToAdd.add(this.currentStartPoint.vec());
            this.polylineToAdd.add(this.newPoint.vec());
        }

        /// <summary>
        /// Handles one click. The first click starts a drawing; later clicks commit the pending
        /// piece and then try, in order, to split a face, to close the polygon or extend it, and to
        /// close a loop through neighbouring geometry. When one succeeds, the drawing is merged and
        /// reset.
        /// </summary>
        private void beginInternal(float x, float y, bool forcePointPosition, IToolOptions options)
        {
            Snapper snapper = this.est.getSnapper();
            this.extrudeTool.setHandleEnabled(false);
            // A double click with nothing placed only resets.
            if (this.clickNumber == 0 && options.isDoubleClick())
            {
                this.reset(options);
                return;
            }
            // For later clicks the snapped position wins over the projected cursor position.
            if (this.clickNumber > 0 && snapper.getSnapPosition() != null)
            {
                this.newPoint.set(snapper.getSnapPosition());
            }
            if (this.clickNumber == 0)
            {
                // Press position for drag detection: drag sets dragged only after the mouse moves
                // more than 10 pixels from here.
                this.dragMousePos = new Vector2Df(x, y);
                this.clearOperations();
                // Snapshot 0 of allSnapResults; split, close and snap-feature logic read the first
                // click from it.
                this.addSnapResults();
                this.moved = false;
                this.dragged = false;
                // With forcePointPosition false, the point is the cursor projected onto the
                // drawing plane, with the snap position as a hint.
                if (!forcePointPosition)
                {
                    this.newPoint.set(this.drawingPlane.getPosition(x, y, this.est.getSnapper().getSnapPosition()).positionOnPlane);
                }
                this.drawingPlane.addNewPoint(this.clickNumber, this.newPoint, this.getCurrentSnapResults());
                this.placeFirstPoint(options);
                // clickNumber becomes 1, so later code treats the start point as placed.
                this.clickNumber++;
                this.setTangentHandle(true);
            }
            else if (this.moved || this.dragged)
            {
                // Clicks without movement since the last one are ignored, so a double click does
                // not add a second point at the same spot.
                this.addSnapResults();
                this.moved = false;
                this.dragged = false;
                // The snapshot for this click is recorded before clickNumber is incremented;
                // drawingPlane receives the current start point here.
                this.drawingPlane.addNewPoint(this.clickNumber, this.currentStartPoint, this.getCurrentSnapResults());
                this.clickNumber++;
                // Vertices are inserted first where the click snapped onto edges, so that the
                // split and close steps find a vertex at the click point.
                this.insertPointOnSnappedEdges(snapper.getSnapResults(), snapper.getSnapPosition(), options);
                bool done = this.trySplittingShape();
                // The second click creates the shape (placeSecondPoint); later clicks extend it
                // (placeNextPoint), and only these can close onto the first vertex.
                if (this.clickNumber == 2)
                {
                    if (!done)
                    {
                        this.placeSecondPoint();
                    }
                }
                else
                {
                    if (!done)
                    {
                        done = this.tryClosingShape();
                    }
                    if (!done)
                    {
                        this.placeNextPoint();
                    }
                }
                if (!done)
                {
                    // Closing through neighbouring geometry is tried only when nothing else
                    // finished the drawing.
                    done = this.tryCloseLoopIndirectly();
                }
                // A finished drawing is merged into one history entry and the tool is reset, then
                // snapped again at the click so the hover state stays right.
                if (done)
                {
                    this.resetAndResnap(x, y, options);
                    this.est.redrawScene();
                }
                // Runs for every counted click, so the highlight follows the shape even when the
                // drawing has just finished.
                this.updateOutlineHighlight();
                if (done)
                {
                    return;
                }
            }
            // Snap features depend on the new start point and on the first snap, so they are
            // rebuilt after each click.
            this.setupSnapper();
            // A double click after at least two committed pieces ends an open drawing by trimming
            // overlaps and closing it.
            if (options.isDoubleClick() && this.clickNumber > 2)
            {
                this.deleteOverlapAndClose();
                this.convertToComposite();
                this.reset(options);
            }
            this.setLengthConstraint(Float.NaN, options);
        }

        /// <summary>
        /// Undoes every operation of the unfinished drawing, from the last to the first, because
        /// later operations work on geometry made by earlier ones. The listener is removed
        /// meanwhile, so that these undos do not reach historyNotification, which would change
        /// operations and clickNumber during the loop.
        /// </summary>
        private void revertOperations(IOperationHistoryListener listener)
        {
            // Dynamic preview buffers are cleared even when there is nothing to undo.
            this.est.clearAllDynamicBufferObjects();
            if (this.operations.isEmpty())
            {
                return;
            }
            this.est.removeOperationHistoryListener(listener);
            for (int i = this.operations.size() - 1; i >= 0; i--)
            {
                try
                {
                    this.est.undo((IShapeOperationState)this.operations.get(i));
                    this.est.deleteOperation((IShapeOperationState)this.operations.get(i));
                }
                catch (global::System.Exception exception)
                {
                    // A failing undo is logged and the loop goes on with the earlier operations.
                    this.est.severe(exception);
                }
            }
            this.est.addOperationHistoryListener(listener);
        }

        /// <summary>
        /// Double-click finish. If a click snapped onto the drawn shape itself, the loose ends
        /// outside that overlap point are deleted; the polygon is then closed, against the first
        /// geometry any click snapped to when there is one.
        /// </summary>
        private void deleteOverlapAndClose()
        {
            if (this.firstCreatedGeometry == null)
            {
                return;
            }
            // Among all clicks the last snap onto the created shape is used; within one result an
            // edge is preferred to a vertex.
            C3DBufferGeometry.Component selfSnap = this.findSelfsnap();
            if (selfSnap != null)
            {
                Vector3Df overlapPosition = null;
                ArrayList toDelete = new ArrayList();
                // A snapped vertex is deleted too, along with the vertices found by the walks
                // below.
                if (selfSnap is C3DBufferGeometry.Vertex)
                {
                    overlapPosition = ((C3DBufferGeometry.Vertex)selfSnap).getPosition(null);
                    toDelete.add(selfSnap);
                }
                // For a snapped edge the overlap is at its vertex 0, and the edge itself is not
                // deleted.
                if (selfSnap is C3DBufferGeometry.Edge)
                {
                    overlapPosition = ((C3DBufferGeometry.Edge)selfSnap).getVertex(0).getPosition(null);
                }
                if (overlapPosition != null)
                {
                    // Example, face order A,B,C,D,E,F with F placed on C and C snapped: the
                    // forward walk collects A and B and stops at C, the backward walk stops at
                    // once at F, so A, B and C are deleted and the loop C(F),D,E remains.
                    C3DBufferGeometry.Face face = this.firstCreatedGeometry.getComponents().getFaces()[0];
                    for (int i = 0; i < face.getEdgeCount(); i++)
                    {
                        C3DBufferGeometry.Vertex vertex = this.firstCreatedGeometry.getVertex(face.getIndex(), i);
                        Vector3Df position = vertex.getPosition(null);
                        if (overlapPosition.distance(position) < 1E-05f)
                        {
                            break;
                        }
                        toDelete.add(vertex);
                    }
                    for (int j = face.getEdgeCount() - 1; j >= 0; j--)
                    {
                        C3DBufferGeometry.Vertex vertex = this.firstCreatedGeometry.getVertex(face.getIndex(), j);
                        Vector3Df position = vertex.getPosition(null);
                        if (overlapPosition.distance(position) < 1E-05f)
                        {
                            break;
                        }
                        toDelete.add(vertex);
                    }
                    DeleteSelectionState op = new DeleteSelectionState(this.est, toDelete);
                    this.addOperation(op, true);
                }
            }
            // A null target means the closed shape stands alone; material is then applied to the
            // new geometry.
            IShape targetGeometry = this.getFirstSnappedGeometryAllsnaps();
            // The negated view vector at the shape's first vertex is passed to the close operation
            // along with the target geometry.
            ClosePolygonAlignNormalsCombineState closeState = new ClosePolygonAlignNormalsCombineState(this.est, this.firstCreatedGeometry, this.est.getNegatedViewVectorRelative(this.firstCreatedGeometry.getVertexPosition(0, null).c), targetGeometry, true, false);
            this.addOperation(closeState, true);
            // handleDonut may then turn the closed face into a hole of the face first snapped to.
            this.handleDonut(this.firstCreatedGeometry, targetGeometry, closeState);
            if (targetGeometry == null)
            {
                this.est.material.applyMaterial(closeState.getNewGeometry());
            }
        }

        /// <summary>
        /// Merges the drawing's operations into one undoable entry: the lowest history index of any
        /// tracked operation becomes the undo mark, and the editor merges from there. Operations
        /// nested inside an existing composite count at that composite's index.
        /// </summary>
        private void convertToComposite()
        {
            IShapeOperationState[] operationHistory = this.est.getOperationHistory();
            // The start is the history length, so if no operation is found the mark is at the end.
            int firstIndex = operationHistory.Length;
            Iterator iterator = this.operations.iterator();
            while (iterator.hasNext())
            {
                IShapeOperationState operation = (IShapeOperationState)iterator.next();
                // Found operations are removed from the list, so revertOperations cannot undo them
                // once they are merged.
                for (int i = 0; i < operationHistory.Length; i++)
                {
                    if (operation == operationHistory[i])
                    {
                        firstIndex = Math.min(firstIndex, i);
                        iterator.remove();
                        break;
                    }
                    // createLastShapeOperation can leave a tracked operation inside a composite,
                    // so composite children are searched as well.
                    if (operationHistory[i] is OperationHistory.CompositeOperation)
                    {
                        OperationHistory.CompositeOperation compositeOperation = (OperationHistory.CompositeOperation)operationHistory[i];
                        IShapeOperationState[] children = compositeOperation.getOperations();
                        int count = children.Length;
                        for (int j = 0; j < count; j++)
                        {
                            IShapeOperationState child = children[j];
                            if (operation == child)
                            {
                                firstIndex = Math.min(firstIndex, i);
                                iterator.remove();
                            }
                        }
                    }
                }
            }
            this.est.setUndoMark(firstIndex);
            this.est.convertToComposite();
            // The merged entry now belongs to the history alone; the tool's lists are emptied.
            this.clearOperations();
        }

        /// <summary>
        /// Rebuilds every snap feature for the next position from the first snap, the created shape
        /// and the current vertex, and hands them to the snapper in one setSnapFeatures call.
        /// </summary>
        protected internal override void setupSnapper()
        {
            Snapper snapper = this.est.getSnapper();
            Vector3Df planeNormal = this.drawingPlane.getPlaneNormal();
            List firstSnapResults = this.getFirstSnapResults();
            // Faces and edges come from the first click's snaps, so later points can snap to
            // features of the shape the drawing started on.
            Set faces = DrawingToolsUtils.getFacesForSnapFeatures(this.firstCreatedGeometry, firstSnapResults, planeNormal);
            List edges = DrawingToolsUtils.getEdgesForSnapFeatures(firstSnapResults);
            // Before the shape exists the current position is currentStartPoint; after that it is
            // the last vertex.
            Vector3Df currentPosition = (this.getCurrentVertex() == null) ? this.currentStartPoint : this.getCurrentVertex().getPosition(null);
            LinkedList features = new LinkedList();
            // Global axes from the start point are offered only for the first segment and only
            // when no faces are involved.
            if (faces.isEmpty() && this.clickNumber == 1)
            {
                Snapper.addGlobalAxes(features, currentPosition, this.est);
            }
            // Face 0 of the drawn shape is taken out of the face features and handled by
            // createFeaturesOfCurrentFaceForSnapper.
            C3DBufferGeometry.Face face = null;
            if (this.firstCreatedGeometry != null)
            {
                face = this.firstCreatedGeometry.getFace(0);
                faces.remove(face);
            }
            DrawingToolsUtils.createFeaturesForSnapper(this.est, features, faces, edges, planeNormal, this.getFirstSnappedPosition(), (this.clickNumber >= 1) ? currentPosition : null, 0f);
            this.createFeaturesOfCurrentFaceForSnapper(features, face, planeNormal, currentPosition);
            snapper.createFeaturesOfAdHocGuides(features, (this.clickNumber >= 1) ? currentPosition : null);
            // While the handle is being turned, axes along the tangent and along normal × tangent
            // are offered at the handle.
            if (this.tangentHandle.isSelected())
            {
                Vector3Df normal = this.tangentPlane.normal;
                Vector3Df tangent = this.tangentPlane.tangent;
                Snapper.addLocalAxes(this.est, features, this.tangentHandle.getPosition(), tangent.vec());
                Snapper.addLocalAxes(this.est, features, this.tangentHandle.getPosition(), normal.cross(tangent));
            }
            snapper.setSnapFeatures(features);
        }

        /// <summary>
        /// Finds where the pending polyline first crosses an edge of a face snapped by the previous
        /// or the current click, places a click there, and cuts polylineToAdd so it starts at that
        /// crossing. Returns true when a crossing was used, so that begin calls it again.
        /// </summary>
        private bool handleCurrentlineShapeIntersections(float x, float y, Vector3Df prevPoint, List previousSnapResult, List alreadyVisited, IToolOptions options)
        {
            // Both the previous click's snaps and the current ones are used, so faces at either
            // end of the piece are tested.
            ArrayList snapResultLists = new ArrayList();
            snapResultLists.add(previousSnapResult);
            snapResultLists.add(this.est.getSnapper().getSnapResults());
            HashMap snappedFaces = ShapeEditSplitTool.findSnappedFaces(snapResultLists);
            IC3DSuperGeometryContainer closestContainer = null;
            Vector3Df closestIntersection = null;
            int index = -1;
            Iterator containerIterator = snappedFaces.keySet().iterator();
            while (containerIterator.hasNext())
            {
                IC3DSuperGeometryContainer container = (IC3DSuperGeometryContainer)containerIterator.next();
                // A separate graph per container holds that container's snapped faces plus the
                // polyline as a chain of edges, so crossings are found only against that geometry.
                GraphFactory graphFactory = new GraphFactory();
                GraphModel graphModel = new GraphModel();
                FastLoopExtractor.INodePositionDelegate positionDelegate = GraphUtilities.graphNodePositionDelegate;
                GraphUtilities.addGeometryToGraph(graphModel, (IC3DGeometryContainer)container, true, positionDelegate, graphFactory, (Set)null, (Map)null, (IntList)snappedFaces.get(container));
                LinkedList lineEdges = new LinkedList();
                GraphNodeSpatial previousNode = null;
                Iterator pointIterator = this.polylineToAdd.iterator();
                while (pointIterator.hasNext())
                {
                    Vector3Df point = (Vector3Df)pointIterator.next();
                    GraphNodeSpatial node = new GraphNodeSpatial(point);
                    graphModel.addNode(node);
                    if (previousNode != null)
                    {
                        GraphEdge graphEdge = new GraphEdge(previousNode, node);
                        graphModel.addEdges(new IGMEdge[]
                        {
                            graphEdge
                        });
                        lineEdges.add(graphEdge);
                    }
                    previousNode = node;
                }
                // Sorted intersections per graph edge; only the edges in lineEdges are checked.
                Map intersections = GraphUtilities.findSelfIntersectionsSorted(graphModel, GraphUtilities.graphNodePositionDelegate, true);
                Iterator edgeIterator = lineEdges.iterator();
                while (edgeIterator.hasNext())
                {
                    GraphEdge lineEdge = (GraphEdge)edgeIterator.next();
                    if (intersections.get(lineEdge) != null)
                    {
                        Iterator intersectionIterator = ((List)intersections.get(lineEdge)).iterator();
                        while (intersectionIterator.hasNext())
                        {
                            GraphUtilities.IntersectionDescriptionEdge intersection = (GraphUtilities.IntersectionDescriptionEdge)intersectionIterator.next();
                            // Only non-parallel crossings closer than 0.001 count; touching or
                            // overlapping edges are ignored.
                            if (intersection.getIntersectionResult().type == IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL && intersection.getIntersectionResult().distance < 0.001f)
                            {
                                // Points within 0.01 of a crossing already used are skipped, so a
                                // point placed in an earlier call is not found again.
                                bool visited = false;
                                Iterator visitedIterator = alreadyVisited.iterator();
                                while (visitedIterator.hasNext())
                                {
                                    Vector3Df visitedPoint = (Vector3Df)visitedIterator.next();
                                    if (intersection.intersectionPosition.distance(visitedPoint) < 0.01f)
                                    {
                                        visited = true;
                                        break;
                                    }
                                }
                                if (visited)
                                {
                                    continue;
                                }
                                // The crossing nearest prevPoint wins, across all containers, and
                                // index records the polyline edge it lies on.
                                if (closestIntersection == null || closestIntersection.distance(prevPoint) > intersection.intersectionPosition.distance(prevPoint))
                                {
                                    closestIntersection = intersection.intersectionPosition;
                                    closestContainer = container;
                                    index = lineEdges.indexOf(lineEdge);
                                }
                            }
                        }
                    }
                }
            }
            if (closestContainer != null)
            {
                ArrayList originalPolyline = new ArrayList();
                originalPolyline.addAll(this.polylineToAdd);
                this.polylineToAdd.clear();
                // Keeps the points up to the start of the crossed edge and ends the polyline at
                // the crossing. Example: points P0..P4 crossing on edge P2-P3 gives P0,P1,P2,X.
                for (int i = 0; i <= index; i++)
                {
                    this.polylineToAdd.add(originalPolyline.get(i));
                }
                this.polylineToAdd.add(closestIntersection.vec());
                alreadyVisited.add(closestIntersection);
                // Feature snapping is paused so the click at the crossing lands on the edge, not
                // on a guide; it is turned back on below only if it was on before.
                bool wasSnappingToFeatures = this.snapTargets.pauseSnappingTo(SnapTargets.SnapTarget.FEATURES);
                Vector3Df screenPosition = new Vector3Df();
                this.est.taldaFenViewport(closestIntersection, screenPosition);
                // beginInternal may finish and reset the drawing, which sets drawingType back to
                // Segment; the saved type is restored afterwards.
                ShapeEditSplitTool.DrawingType savedDrawingType = this.drawingType;
                this.moveInternal(screenPosition.c[0], screenPosition.c[1], options);
                this.beginInternal(screenPosition.c[0], screenPosition.c[1], false, options);
                this.drawingType = savedDrawingType;
                // With no current vertex the drawing was finished at the crossing, so a second
                // move and click start a new drawing there.
                if (this.getCurrentVertex() == null)
                {
                    this.moveInternal(screenPosition.c[0], screenPosition.c[1], options);
                    this.beginInternal(screenPosition.c[0], screenPosition.c[1], false, options);
                }
                // Moves back to the real cursor, so newPoint and the preview belong to the rest of
                // the piece.
                this.moveInternal(x, y, options);
                this.polylineToAdd.clear();
                // The rest of the piece starts at the new start point and goes on with the points
                // after the crossed edge.
                this.polylineToAdd.add(this.currentStartPoint.vec());
                for (int j = index + 1; j < originalPolyline.size(); j++)
                {
                    this.polylineToAdd.add(originalPolyline.get(j));
                }
                if (wasSnappingToFeatures)
                {
                    this.snapTargets.snapTo(new SnapTargets.SnapTarget[]
                    {
                        SnapTargets.SnapTarget.FEATURES
                    });
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rubber-band update: snap, project onto the drawing plane, apply any length constraint
        /// and refresh the preview and cursor info. moved becomes true only when the end point
        /// really differs from the start.
        /// </summary>
        private bool moveInternal(float x, float y, IToolOptions options)
        {
            Snapper snapper = this.est.getSnapper();
            // Ad hoc guide candidates are collected before snapping, so the snap can already use
            // them.
            snapper.findAdHocGuideCandidate(x, y, this.snapTargets, options);
            base.didSnapOnMove(snapper.snap(x, y, this.snapTargets, options));
            this.extrudeTool.setHoveredObject(snapper, options);
            DrawingPlaneHeuristic.PositionAndOffset position = this.drawingPlane.getPosition(x, y, snapper.getSnapPosition());
            this.newPoint.set(position.positionOnPlane);
            if (this.clickNumber > 0)
            {
                this.moved = true;
                // With a length constraint the end point is put at that distance along the cursor
                // direction; snapping again with the start point and that length keeps it on the
                // circle. Example: start (0,0,0), cursor (2,0,0), length 5 gives (5,0,0).
                if (this.hasLengthConstraint())
                {
                    Vector3Df offset = this.newPoint.sub(this.currentStartPoint).toLength(this.lengthConstraint);
                    this.newPoint.set(this.currentStartPoint.add(offset));
                    Vector3Df screenPosition = this.est.taldaFenViewport(this.newPoint);
                    snapper.snap(screenPosition.c[0], screenPosition.c[1], (Vector3Df)null, this.currentStartPoint, this.lengthConstraint, this.snapTargets, options);
                    if (snapper.getSnapPosition() != null)
                    {
                        this.newPoint.set(snapper.getSnapPosition());
                    }
                    // The terrain projection is recomputed for the constrained point only when the
                    // original position had one.
                    if (position.positionOnTerrain != null)
                    {
                        Vector3Df terrainPosition = DrawingPlaneHeuristic.calcTerrainProjectionFromRendercoords(this.est, this.newPoint);
                        position = new DrawingPlaneHeuristic.PositionAndOffset(this.newPoint.vec(), terrainPosition);
                    }
                    else
                    {
                        position = new DrawingPlaneHeuristic.PositionAndOffset(this.newPoint.vec(), null);
                    }
                }
                // The angle shown is measured to the previous edge, or, before any edge exists,
                // from minGridAngle; it is converted to degrees.
                C3DBufferGeometry.Edge previousEdge = this.getPreviousEdge();
                Vector3Df direction = this.newPoint.sub(this.currentStartPoint).normalize();
                this.est.toolCursorInfo(this.currentStartPoint, (this.forced3Dpos != null) ? this.forced3Dpos.sub(this.currentStartPoint) : this.newPoint.sub(this.currentStartPoint), ((previousEdge != null) ? direction.angle(previousEdge.getDirection(null)) : this.est.minGridAngle(direction)) * 57.29578f, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE);
                this.updateNewGeometry();
                this.est.redrawScene();
            }
            // Less than 0.0001 from the start counts as no move, so beginInternal will not commit
            // a zero-length piece.
            if (this.currentStartPoint != null && this.currentStartPoint.distance(this.newPoint) < 0.0001f)
            {
                this.moved = false;
            }
            this.est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.EDIT);
            // The projection line uses the position as corrected by the length constraint.
            base.updateProjectionLine(position);
            return true;
        }

        /// <summary>
        /// Edge before the current one, for the angle in the cursor info; a shape with one edge
        /// returns that edge.
        /// </summary>
        private C3DBufferGeometry.Edge getPreviousEdge()
        {
            if (this.firstCreatedGeometry == null)
            {
                return null;
            }
            int edgeCount = this.firstCreatedGeometry.getEdgeCount();
            if (edgeCount == 1)
            {
                return this.firstCreatedGeometry.getEdge(0);
            }
            return this.firstCreatedGeometry.getEdge(edgeCount - 2);
        }

        /// <summary>
        /// Stores a copy of the snapper's results, so later snaps do not change the snapshot of
        /// this click.
        /// </summary>
        private void addSnapResults()
        {
            ArrayList snapResults = new ArrayList(this.est.getSnapper().getSnapResults());
            this.allSnapResults.add(snapResults);
        }

        /// <summary>
        /// Snapshot of the latest click, or null when nothing is placed.
        /// </summary>
        private ArrayList getCurrentSnapResults()
        {
            if (this.allSnapResults.size() > 0)
            {
                return (ArrayList)this.allSnapResults.get(this.allSnapResults.size() - 1);
            }
            return null;
        }

        /// <summary>
        /// Snapped edges are split at the first point before the start is set, so that the drawing
        /// begins on a real vertex of the snapped shape.
        /// </summary>
        private void placeFirstPoint(IToolOptions options)
        {
            Snapper snapper = this.est.getSnapper();
            this.insertPointOnSnappedEdges(this.getFirstSnapResults(), snapper.getSnapPosition(), options);
            this.currentStartPoint.set(this.newPoint);
            // considerSnappingOptions true lets the snapped edge, vertex or face set the initial
            // arc tangent.
            this.updateTangentPlane(true);
            this.updateNewGeometry();
        }

        /// <summary>
        /// Places and shows the tangent handle only in arc mode after the first point; resetTangent
        /// drops a tangent the user set.
        /// </summary>
        private void setTangentHandle(bool resetTangent)
        {
            if (resetTangent)
            {
                this.currentTangent = null;
            }
            if (this.clickNumber > 0 && this.drawingArc())
            {
                this.tangentHandle.setPosition(this.currentStartPoint);
                this.tangentHandle.setDirection((this.currentTangent == null) ? this.tangentPlane.tangent : this.currentTangent);
                this.tangentHandle.setPlaneNormal(this.tangentPlane.normal);
            }
            this.tangentUI.setHandlesVisible(this.clickNumber > 0 && this.drawingArc());
        }

        /// <summary>
        /// Inserts a vertex at point into every edge snapped in snaps, with one InsertVerticesState
        /// per container. Returns whether anything was inserted, and if so snaps again so the
        /// stored results point to the new vertices.
        /// </summary>
        private bool insertPointOnSnappedEdges(List snaps, Vector3Df point, IToolOptions options)
        {
            // Edges are grouped by their container, so each shape gets one operation for all of
            // its snapped edges.
            List snappedEdges = Snapper.getAllSnappedEdgeComponents(snaps, true);
            HashMap edgesByContainer = new HashMap();
            Iterator edgeIterator = snappedEdges.iterator();
            while (edgeIterator.hasNext())
            {
                C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)edgeIterator.next();
                if (edgesByContainer.containsKey(edge.getContainer()))
                {
                    ((List)edgesByContainer.get(edge.getContainer())).add(edge);
                }
                else
                {
                    ArrayList edges = new ArrayList();
                    edges.add(edge);
                    edgesByContainer.put(edge.getContainer(), edges);
                }
            }
            Iterator containerIterator = edgesByContainer.keySet().iterator();
            while (containerIterator.hasNext())
            {
                IC3DSuperGeometryContainer container = (IC3DSuperGeometryContainer)containerIterator.next();
                InsertVerticesState op = new InsertVerticesState((IShapeOperationsUtils)this.est, (List)edgesByContainer.get(container), new Vector3Df(point));
                this.addOperation(op, true);
            }
            bool inserted = edgesByContainer.size() > 0;
            if (inserted)
            {
                Snapper snapper = this.est.getSnapper();
                // The first current snap result's position is converted with taldaFenViewport for
                // the new snap.
                Vector3Df screenPosition = this.est.taldaFenViewport(((SnapResult)snapper.getSnapResults().get(0)).getSnapPosition());
                snapper.snap(screenPosition.c[0], screenPosition.c[1], this.snapTargets, options);
                this.extrudeTool.updateHoveredComponent(options);
                // The last click's snapshot is replaced, so allSnapResults refers to the vertices
                // just inserted and not to the split edges.
                this.updateCurrentSnapResults();
            }
            return inserted;
        }

        /// <summary>
        /// Splits a face when the drawing runs from a snap on its boundary to another snap on the
        /// same face. For a new shape this is the second click; otherwise the existing open shape's
        /// outline is joined onto the face. Returns true when a split happened or the target is
        /// generated, and the caller then ends the drawing.
        /// </summary>
        private bool trySplittingShape()
        {
            bool isNewShape = this.firstCreatedGeometry == null;
            Snapper snapper = this.est.getSnapper();
            // An existing shape can split only when this click snapped to something other than a
            // face interior and the first click snapped to a geometry.
            if (!isNewShape && (snapper.getSnapPosition() == null || snapper.getSnapFace() != null || this.getFirstSnappedGeometry() == null))
            {
                return false;
            }
            // The first geometry found in both the first and the current snaps; without one there
            // is nothing to split.
            IShape commonGeometry = ShapeEditSplitTool.findCommonGeometry(this.getFirstSnapResults(), snapper.getSnapResults());
            if (commonGeometry != null)
            {
                List firstSnaps = Snapper.findSnapObjectsIgnoreFacesnap(this.getFirstSnapResults(), commonGeometry, true);
                List lastSnaps = Snapper.findSnapObjectsIgnoreFacesnap(snapper.getSnapResults(), commonGeometry, true);
                if (firstSnaps != null && lastSnaps != null)
                {
                    List commonFaces = ShapeOperationsUtils.findSnapResultCommonFaces(firstSnaps, lastSnaps);
                    Iterator iterator = commonFaces.iterator();
                    while (iterator.hasNext())
                    {
                        ShapeOperationsUtils.FindCommonFacesResult commonFace = (ShapeOperationsUtils.FindCommonFacesResult)iterator.next();
                        SnapResult s = commonFace.s1;
                        SnapResult s2 = commonFace.s2;
                        // New shape: first snap position, inner points, last snap. Existing shape:
                        // the open face's vertices, inner points, last snap.
                        ArrayList polyline = null;
                        if (isNewShape)
                        {
                            polyline = new ArrayList();
                            polyline.add(s.getSnapPosition());
                        }
                        else
                        {
                            polyline = this.firstCreatedGeometry.getFace(0).getVerticesList();
                        }
                        // subList(1, size-1) drops polylineToAdd's own first and last points,
                        // because the snap positions stand in for them. Example: an arc of 7
                        // points adds its 5 inner ones.
                        polyline.addAll(this.polylineToAdd.subList(1, this.polylineToAdd.size() - 1));
                        polyline.add(s2.getSnapPosition());
                        // For an existing shape the face comes from the geometry of s1, not from
                        // commonGeometry.
                        IShape shape = !isNewShape ? Snapper.getSnappedGeometry(commonFace.s1) : commonGeometry;
                        C3DBufferGeometry.Face face = shape.getFace(commonFace.faceIdx);
                        // Every click of the drawing must touch this face, and the polyline must
                        // lie inside it; otherwise the next common face is tried.
                        if (!this.allSnappedToFace(face))
                        {
                            continue;
                        }
                        if (!DrawingToolsUtils.isPolylineInsideFaceCapped(polyline, face, true))
                        {
                            continue;
                        }
                        // A click from a generated shape to itself ends the drawing but does not
                        // change that shape.
                        if (isNewShape && ShapeOperationsUtils.isGenerated(commonGeometry))
                        {
                            return true;
                        }
                        // Faces with holes are handled by the create-and-close operations, faces
                        // without holes by a direct split.
                        if (shape.hasHoles() && shape.getGeometry().getHoleHelper().hasHoles(commonFace.faceIdx))
                        {
                            if (isNewShape)
                            {
                                this.splitNewShapeWithHoles(shape, polyline);
                            }
                            else
                            {
                                this.splitShapeWithHoles(shape, polyline);
                            }
                        }
                        else
                        {
                            this.splitShapeWithoutHoles(s, s2, face, polyline);
                        }
                        // Only the first face that passes all checks is split.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Second click without a split: the first segment or arc becomes a new open shape, and its
        /// last vertex becomes the next start.
        /// </summary>
        private void placeSecondPoint()
        {
            this.createFirstShapeOperation();
            this.currentStartPoint.set(this.getCurrentVertex().getPosition(null));
            // updateTangentPlane runs before updateNewGeometry, so the tangent comes from the
            // piece just committed, still held in the preview, and a following arc continues it
            // smoothly.
            this.updateTangentPlane(false);
            this.updateNewGeometry();
            this.setTangentHandle(true);
            this.est.redrawScene();
        }

        /// <summary>
        /// Closes the polygon when this click snapped within 0.001 of firstCreatedVertex and not
        /// onto a face interior; the click must snap to a vertex or edge.
        /// </summary>
        private bool tryClosingShape()
        {
            Snapper snapper = this.est.getSnapper();
            bool hasSnapPosition = snapper.getSnapPosition() != null;
            if (hasSnapPosition && snapper.getSnapFace() == null)
            {
                SnapResult snapResult = Snapper.findFirstSnapObjectIgnoreFacesnap(snapper.getSnapResults(), null);
                if (snapResult != null && snapResult.getSnapPosition() != null)
                {
                    // firstCreatedVertex is set once the shape exists, which is always so here
                    // because this runs only from the third click on.
                    float distance = snapResult.getSnapPosition().distance(this.firstCreatedVertex.getPosition(null));
                    if (distance < 0.001f)
                    {
                        IShape targetGeometry = this.getFirstSnappedGeometryAllsnaps();
                        ClosePolygonAlignNormalsCombineState op = this.createLastShapeOperation(targetGeometry);
                        this.handleDonut(this.firstCreatedGeometry, targetGeometry, op);
                        // Material is applied when the polygon closed against nothing or against
                        // itself.
                        if (targetGeometry == null || targetGeometry == this.firstCreatedGeometry)
                        {
                            this.est.material.applyMaterial(op.getNewGeometry());
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the pending piece to the open shape and moves the start point to its new last
        /// vertex.
        /// </summary>
        private void placeNextPoint()
        {
            IShape shape = (IShape)this.getCurrentEdge().getContainer();
            this.createFurtherShapeOperation();
            // The shape is kept open, so the next piece can still extend it.
            shape.setIsClosedPolygon(false);
            // Both are filled only when still null, so the first values set in
            // createFirstShapeOperation stay.
            if (this.firstCreatedVertex == null)
            {
                this.firstCreatedVertex = this.getCurrentVertex();
            }
            if (this.firstCreatedGeometry == null)
            {
                this.firstCreatedGeometry = shape;
            }
            this.currentStartPoint.set(this.getCurrentVertex().getPosition(null));
            this.updateTangentPlane(false);
            this.updateNewGeometry();
            this.setTangentHandle(true);
            this.est.updateAll(Collections.singleton(shape));
        }

        /// <summary>
        /// Closes the drawing through existing outlines: when the first and the current click rest
        /// on geometry, it builds a graph of the involved and neighbouring shapes plus the drawn
        /// path, finds the smallest loop that contains the path's last edge, and closes the shape
        /// along the loop's path back to the start. Returns false when any check fails.
        /// </summary>
        private bool tryCloseLoopIndirectly()
        {
            Snapper snapper = this.est.getSnapper();
            // Caps graph size: shapes with more than this many vertices (vertexAttr[0].Length / 3)
            // end the attempt, and addNeighborsToGraph stops at three times this many nodes.
            int maxVertexCount = 200;
            IShape snappedShape = Snapper.getSnappedGeometry(snapper.getFirstSnapResult());
            // Requires a first click that snapped to a geometry but not to a face, and a current
            // click snapped to a shape but not to a face interior.
            if (this.getFirstSnappedGeometry() == null || snapper.getSnapPosition() == null || snapper.getSnapFace() != null || snappedShape == null || this.getFirstSnappedFace() != null || this.getFirstSnappedGeometry().getVertexAttr()[0].Length / 3 > 200 || snappedShape.getVertexAttr()[0].Length / 3 > 200)
            {
                return false;
            }
            IShape currentShape = (IShape)this.getCurrentEdge().getContainer();
            int faceIndex = this.getCurrentEdge().getFaceIndex();
            // count = getFaces()[0][faceIndex]; lastEdge is the edge at count-2, the last one the
            // loop at 1082 adds, and firstEdge is edge 0.
            C3DBufferGeometry.Edge lastEdge = currentShape.getEdge(faceIndex, currentShape.getFaces()[0][faceIndex] - 2);
            C3DBufferGeometry.Edge firstEdge = currentShape.getEdge(faceIndex, 0);
            GraphFactory graphFactory = new GraphFactory();
            GraphModel graphModel = new GraphModel();
            // Shapes go in with their full geometry; the drawn shape follows with only its path
            // edges, and edgeMap links each of them to its graph edge.
            GraphUtilities.addGeometryToGraph(graphModel, (IC3DGeometryContainer)this.getFirstSnappedGeometry(), true, GraphUtilities.graphNodePositionDelegate, graphFactory, (Set)null, (Map)null);
            if (snappedShape != this.getFirstSnappedGeometry())
            {
                GraphUtilities.addGeometryToGraph(graphModel, (IC3DGeometryContainer)snappedShape, true, GraphUtilities.graphNodePositionDelegate, graphFactory, (Set)null, (Map)null);
            }
            HashSet currentEdges = new HashSet();
            HashMap edgeMap = new HashMap();
            // Edge indices 0 to count-2 of the drawn face make up the path that is checked.
            for (int i = 0; i < currentShape.getFaces()[0][faceIndex] - 1; i++)
            {
                currentEdges.add(currentShape.getEdge(faceIndex, i));
            }
            GraphUtilities.addGeometryToGraph(graphModel, (IC3DGeometryContainer)this.getCurrentEdge().getContainer(), false, GraphUtilities.graphNodePositionDelegate, graphFactory, currentEdges, edgeMap);
            C3DBoundingBox boundingBox = this.getFirstSnappedGeometry().getBoundingBox();
            boundingBox.add(snappedShape.getBoundingBox());
            boundingBox.add(this.getCurrentEdge().getContainer().getBoundingBox());
            HashSet involvedShapes = new HashSet();
            involvedShapes.add(this.getFirstSnappedGeometry());
            involvedShapes.add(snappedShape);
            involvedShapes.add((IShape)this.getCurrentEdge().getContainer());
            // Shapes inside the joint bounding box are added as neighbours.
            Set neighbors = CGAUtilities.findDerivablesInBoundingbox(this.est, boundingBox, 0f);
            ShapeEditSplitTool.addNeighborsToGraph(maxVertexCount, graphFactory, graphModel, involvedShapes, neighbors);
            // This loop runs once and adds a single further ring of neighbours found around each
            // neighbour's bounding box.
            for (int j = 0; j < 1; j++)
            {
                HashSet furtherNeighbors = new HashSet();
                Iterator neighborIterator = neighbors.iterator();
                while (neighborIterator.hasNext())
                {
                    IShape neighbor = (IShape)neighborIterator.next();
                    if (involvedShapes.contains(neighbor))
                    {
                        continue;
                    }
                    boundingBox = neighbor.getBoundingBox();
                    furtherNeighbors.addAll(CGAUtilities.findDerivablesInBoundingbox(this.est, boundingBox, 0f));
                }
                ShapeEditSplitTool.addNeighborsToGraph(maxVertexCount, graphFactory, graphModel, involvedShapes, furtherNeighbors);
                neighbors.addAll(furtherNeighbors);
            }
            // Coincident nodes are merged first, so that touching outlines share nodes and form
            // closed loops.
            GraphUtilities.combineIntersectingNodes(graphModel, GraphUtilities.graphNodePositionDelegate, graphFactory, edgeMap, true);
            Map intersections = GraphUtilities.findSelfIntersectionsSorted(graphModel, GraphUtilities.graphNodePositionDelegate, true, false);
            Iterator intersectionIterator = intersections.keySet().iterator();
            while (intersectionIterator.hasNext())
            {
                IGMEdge graphEdge = (IGMEdge)intersectionIterator.next();
                List edgeIntersections = (List)intersections.get(graphEdge);
                Iterator edgeIterator = currentEdges.iterator();
                while (edgeIterator.hasNext())
                {
                    C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)edgeIterator.next();
                    if (edgeMap.get(edge) != graphEdge)
                    {
                        continue;
                    }
                    // Any crossing on a middle edge of the path stops the attempt; only the two
                    // end edges may meet other geometry.
                    if (edge != firstEdge && edge != lastEdge)
                    {
                        return false;
                    }
                    // An end edge may have at most one intersection, and that one must be a shared
                    // T-vertex, not a real crossing.
                    if (edgeIntersections.size() > 1 || (edgeIntersections.size() == 1 && ((GraphUtilities.IntersectionDescriptionEdge)edgeIntersections.get(0)).getIntersectionResult().isIntersectingIgnoreSharedTvert()))
                    {
                        return false;
                    }
                }
            }
            GraphUtilities.splitOnIntersectionsAdvanced(GraphUtilities.graphNodePositionDelegate, graphModel, intersections, graphFactory, edgeMap);
            Vector3Df planeNormal = this.drawingPlane.getPlaneNormal();
            Matrix4x4f basis = BasisUtilities.createBasisYUp(planeNormal);
            // Loops through the last path edge are extracted on both sides of it in the drawing
            // plane's basis.
            ArrayList loops = FastLoopExtractor.extract((Collection)graphModel.edges(), Collections.singleton(edgeMap.get(lastEdge)), 0f, false, GraphUtilities.graphNodePositionDelegate, basis, planeNormal);
            ArrayList loopsOtherSide = FastLoopExtractor.extract((Collection)graphModel.edges(), Collections.singleton(edgeMap.get(lastEdge)), 0f, true, GraphUtilities.graphNodePositionDelegate, basis, planeNormal);
            ArrayList chosenLoops = loops;
            if (loops.size() == 0)
            {
                chosenLoops = loopsOtherSide;
            }
            // With loops on both sides, the one whose first loop has fewer nodes is chosen, so the
            // drawing closes along the tighter outline.
            if (loops.size() > 0 && loopsOtherSide.size() > 0)
            {
                chosenLoops = ((((ArrayList)loops.get(0)).size() <= ((ArrayList)loopsOtherSide.get(0)).size()) ? loops : loopsOtherSide);
            }
            if (chosenLoops.size() > 0)
            {
                // startNode is where the path ends and endNode where it starts, so the loop's
                // other nodes between them are the outline back to the start.
                List loop = (List)chosenLoops.get(0);
                IGMNode startNode = ((IGMEdge)edgeMap.get(lastEdge)).getToGMNode();
                IGMNode endNode = ((IGMEdge)edgeMap.get(firstEdge)).getFromGMNode();
                int startIndex = loop.indexOf(startNode);
                // A loop that visits a node twice is not simple and is rejected.
                for (int k = 0; k < loop.size() - 1; k++)
                {
                    for (int l = k + 1; l < loop.size(); l++)
                    {
                        if (loop.get(k) == loop.get(l))
                        {
                            return false;
                        }
                    }
                }
                // The loop is reversed when the next node after startNode goes back along
                // lastEdge, so the walk below leaves the drawn path.
                if (loop.get((startIndex + 1) % loop.size()) == ((IGMEdge)edgeMap.get(lastEdge)).getFromGMNode())
                {
                    Collections.reverse(loop);
                    startIndex = loop.indexOf(startNode);
                }
                ArrayList polyline = new ArrayList();
                // Collects the nodes after startNode, wrapping around, up to endNode exclusive.
                // Example: loop S,a,b,E,path… with startIndex 0 gives [a, b].
                for (int m = startIndex + 1; m < loop.size() + startIndex; m++)
                {
                    IGMNode node = (IGMNode)loop.get(m % loop.size());
                    if (node == endNode)
                    {
                        break;
                    }
                    polyline.add(GraphUtilities.graphNodePositionDelegate.getPosition(node));
                }
                // The collected points are added as vertices and the shape is closed.
                this.closeShapeAfterIndirectLoop(polyline);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges first and resets afterwards, because reset clears the operations list that
        /// convertToComposite reads.
        /// </summary>
        private void resetAndResnap(float x, float y, IToolOptions options)
        {
            this.convertToComposite();
            this.reset(options);
            this.est.getSnapper().snap(x, y, this.snapTargets, options);
        }

        /// <summary>
        /// Rebuilds the highlight around the created shape from vertex 0 of each edge, disposing of
        /// the old one first; with no shape it does nothing.
        /// </summary>
        private void updateOutlineHighlight()
        {
            if (this.firstCreatedGeometry != null)
            {
                if (this.outlineHighlight != 0)
                {
                    this.est.getUIRoot().removeLineRenderNode(this.outlineHighlight);
                    this.est.dispose(this.outlineHighlight, false);
                }
                ArrayList outline = new ArrayList();
                for (int i = 0; i < this.firstCreatedGeometry.getEdgeCount(); i++)
                {
                    C3DBufferGeometry.Edge edge = this.firstCreatedGeometry.getEdge(i);
                    outline.add(edge.getVertex(0).getPosition(null));
                }
                this.outlineHighlight = this.est.createPolyline(EnumSet.of(org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT), (Vector3Df[])outline.toArray(new Vector3Df[outline.size()]));
                this.est.getUIRoot().addLineRenderNode(this.outlineHighlight);
            }
        }

        /// <summary>
        /// Points of the pending arc, with or without its end points. If no arc is valid, the
        /// straight preview line is split instead into floor(180 / resolution) equal parts.
        /// </summary>
        private List getPointsForArc(bool withFirst, bool withLast)
        {
            ArrayList points = null;
            if (this.isValidArc)
            {
                Vector3Df[] arcPoints = this.dragArc.getPoints();
                // Example: 7 arc points, withFirst false and withLast true, copies indices 1 to 6.
                int lastIndex = arcPoints.Length - 1;
                points = new ArrayList(lastIndex - 1 + (withFirst ? 1 : 0) + (withLast ? 1 : 0));
                for (int i = withFirst ? 0 : 1; i <= lastIndex - (withLast ? 0 : 1); i++)
                {
                    points.add(new Vector3Df(arcPoints[i]));
                }
            }
            else
            {
                // Example: resolution 15 gives 12 segments, so with both ends 13 points at j/12
                // along the line; a resolution above 180 still gives 1 segment.
                int segments = Math.max(1, (int)Math.floor(180.0 / this.currentArcResolution));
                points = new ArrayList(segments - 1 + (withFirst ? 1 : 0) + (withLast ? 1 : 0));
                for (int j = withFirst ? 0 : 1; j <= segments - (withLast ? 0 : 1); j++)
                {
                    points.add(LinearInterpolation.interpolate(this.est.getPoint(this.dragLine, 0), this.est.getPoint(this.dragLine, 1), (float)j / segments, (Vector3Df)null));
                }
            }
            return points;
        }

        /// <summary>
        /// Snapshot of the first click, or null before any click.
        /// </summary>
        private List getFirstSnapResults()
        {
            if (this.allSnapResults.size() == 0)
            {
                return null;
            }
            return (List)this.allSnapResults.get(0);
        }

        /// <summary>
        /// Position of the first result of the first click, used as an anchor for snap features.
        /// </summary>
        private Vector3Df getFirstSnappedPosition()
        {
            SnapResult firstSnapResult = this.getFirstSnapResult();
            if (firstSnapResult != null)
            {
                return firstSnapResult.getSnapPosition();
            }
            return null;
        }

        /// <summary>
        /// Adds snap guides from the shape being drawn: a 90° guide at the drawing's start and end,
        /// tangent guides from the last direction in arc mode, and extension and parallel guides
        /// for every committed piece.
        /// </summary>
        public void createFeaturesOfCurrentFaceForSnapper(Collection features, C3DBufferGeometry.Face f, Vector3Df planeNormal, Vector3Df currentPos)
        {
            // The reference normal falls back to Y; a face of exactly two vertices has no usable
            // normal and uses the drawing plane's normal instead.
            Vector3Df normal = new Vector3Df(0f, 1f, 0f);
            if (f != null)
            {
                ArrayList verticesList = f.getVerticesList();
                if (verticesList.size() >= 2)
                {
                    normal = f.getNormal();
                    if (verticesList.size() <= 2)
                    {
                        normal = planeNormal;
                    }
                    if (normal.length() < 0.01)
                    {
                        normal = new Vector3Df(0f, 1f, 0f);
                    }
                }
            }
            // First and last operations that have geometry records; operations without an
            // OperationInfo are skipped.
            ShapeEditSplitTool.OperationInfo firstInfo = null;
            ShapeEditSplitTool.OperationInfo lastInfo = null;
            Iterator operationIterator = this.operations.iterator();
            while (operationIterator.hasNext())
            {
                IShapeOperationState operation = (IShapeOperationState)operationIterator.next();
                ShapeEditSplitTool.OperationInfo info = (ShapeEditSplitTool.OperationInfo)this.operationInfos.get(operation);
                if (info != null)
                {
                    if (firstInfo == null)
                    {
                        firstInfo = info;
                    }
                    lastInfo = info;
                }
            }
            // The 90° guide at the drawing's start uses the first segment's end or the arc's start
            // tangent.
            if (firstInfo != null)
            {
                if (firstInfo.type == ShapeEditSplitTool.DrawingType.Segment)
                {
                    Vector3Df start = (Vector3Df)firstInfo.data.get(0);
                    Vector3Df end = (Vector3Df)firstInfo.data.get(1);
                    Snapper.addNinetyDegree(features, start, start, end, normal, this.est);
                }
                else if (firstInfo.type == ShapeEditSplitTool.DrawingType.Arc)
                {
                    Vector3Df start = (Vector3Df)firstInfo.data.get(0);
                    Vector3Df startTangent = (Vector3Df)firstInfo.data.get(1);
                    Snapper.addNinetyDegree(features, start, start, start.add(startTangent), normal, this.est);
                }
            }
            Vector3Df lastDirection = null;
            Vector3Df lastPoint = null;
            // The last piece gives the end point and direction for the tangent guides below: a
            // segment's direction from start to end, or an arc's end tangent.
            if (lastInfo != null && lastInfo.type == ShapeEditSplitTool.DrawingType.Segment)
            {
                Vector3Df start = (Vector3Df)lastInfo.data.get(0);
                Vector3Df end = (Vector3Df)lastInfo.data.get(1);
                Snapper.addNinetyDegree(features, end, end, start, normal, this.est);
                lastDirection = end.sub(start).normalize();
                lastPoint = end;
            }
            else if (lastInfo != null && lastInfo.type == ShapeEditSplitTool.DrawingType.Arc)
            {
                Vector3Df end = (Vector3Df)lastInfo.data.get(2);
                Vector3Df endTangent = (Vector3Df)lastInfo.data.get(3);
                Snapper.addNinetyDegree(features, end, end, end.add(endTangent), normal, this.est);
                lastDirection = endTangent;
                lastPoint = end;
            }
            else
            {
                // Without a recorded piece, the start point and the handle's direction are used.
                lastPoint = this.currentStartPoint;
                lastDirection = this.tangentHandle.getDirection();
            }
            // In arc mode, guides parallel to and at 90° from the tangent help to choose an arc
            // end; the tangent line is 200 viewport units long at the start.
            if (this.drawingArc())
            {
                Vector3Df tangentOrigin = lastPoint;
                Vector3Df v = (this.currentTangent == null) ? lastDirection : this.currentTangent;
                Vector3Df lineStart = lastPoint;
                float scale = this.est.mapViewportToRenderScale(lineStart, 200f);
                Vector3Df lineEnd = lastPoint.add(v.mul(scale));
                Snapper.addTangentParallelAndNinetyDegree(features, tangentOrigin, v, lineStart, lineEnd, normal, this.est);
                List adhocGuides = this.est.getSnapper().getAdhocGuides();
                Iterator guideIterator = adhocGuides.iterator();
                while (guideIterator.hasNext())
                {
                    Line3Df guide = (Line3Df)guideIterator.next();
                    // Ad hoc guides are projected onto the drawing plane before they are matched
                    // against the tangent.
                    Vector3Df guideStart = this.drawingPlane.calcDrawingPlaneProjectionFromRendercoords(guide.getV0());
                    Vector3Df guideEnd = this.drawingPlane.calcDrawingPlaneProjectionFromRendercoords(guide.getV1());
                    Snapper.addTangentParallelAndNinetyDegree(features, tangentOrigin, v, guideStart, guideEnd, normal, this.est);
                }
            }
            // Extension and parallel guides relative to currentPos: a segment passes its two
            // points, an arc passes each end point with its tangent.
            Iterator infoIterator = this.operations.iterator();
            while (infoIterator.hasNext())
            {
                IShapeOperationState operation = (IShapeOperationState)infoIterator.next();
                ShapeEditSplitTool.OperationInfo info = (ShapeEditSplitTool.OperationInfo)this.operationInfos.get(operation);
                if (info != null)
                {
                    if (info.type == ShapeEditSplitTool.DrawingType.Segment)
                    {
                        Vector3Df p = (Vector3Df)info.data.get(0);
                        Vector3Df v2 = (Vector3Df)info.data.get(1);
                        Snapper.addExtensionLineAndParallel(features, currentPos, p, v2, this.est);
                    }
                    else if (info.type == ShapeEditSplitTool.DrawingType.Arc)
                    {
                        Vector3Df p2 = (Vector3Df)info.data.get(0);
                        Vector3Df v3 = (Vector3Df)info.data.get(1);
                        Snapper.addExtensionLineAndParallelPoint(features, currentPos, p2, v3, this.est);
                        Vector3Df p3 = (Vector3Df)info.data.get(2);
                        Vector3Df v4 = (Vector3Df)info.data.get(3);
                        Snapper.addExtensionLineAndParallelPoint(features, currentPos, p3, v4, this.est);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the face with the largest absolute normal y, the most nearly horizontal one; the
        /// first face wins ties, and an empty collection gives null.
        /// </summary>
        private static C3DBufferGeometry.Face pickFaceForTangent(Collection faces)
        {
            C3DBufferGeometry.Face bestFace = null;
            Iterator iterator = faces.iterator();
            while (iterator.hasNext())
            {
                C3DBufferGeometry.Face face = (C3DBufferGeometry.Face)iterator.next();
                if (bestFace == null || Math.abs(face.getNormal().y()) > Math.abs(bestFace.getNormal().y()))
                {
                    bestFace = face;
                }
            }
            return bestFace;
        }

        /// <summary>
        /// Projects dir into the face's plane to get the tangent and takes the face normal as the
        /// normal. Example: normal (0,1,0) and dir (0.707,0.707,0) give (n × dir) × n =
        /// (0.707,0,0), normalised (1,0,0).
        /// </summary>
        private void computeTangentPlaneFromFace(C3DBufferGeometry.Face f, Vector3Df dir)
        {
            if (f != null)
            {
                Vector3Df normal = f.getNormal();
                // When dir is almost along the normal the projection is too short, so any
                // direction orthogonal to the normal is used instead.
                if (Math.abs(normal.dot(dir)) < 0.9f)
                {
                    this.tangentPlane.tangent = normal.cross(dir).cross(normal).normalize();
                }
                else
                {
                    this.tangentPlane.tangent = normal.getOrthogonal().normalize();
                    if (this.tangentPlane.tangent.length() < 0.1f)
                    {
                        // Last fallback when the orthogonal vector is too short: dir's components
                        // rotated into (y, z, -x).
                        this.tangentPlane.tangent = new Vector3Df(dir.c[1], dir.c[2], -dir.c[0]);
                    }
                }
                this.tangentPlane.normal = normal;
            }
        }

        /// <summary>
        /// After the first piece, the tangent continues the last piece: the arc's end tangent or
        /// the line's direction. The normal is the drawing plane's normal, or Y, made perpendicular
        /// to the tangent when their dot product exceeds 0.1.
        /// </summary>
        private void computeTangentPlaneFromGeometry()
        {
            if (this.firstCreatedGeometry != null)
            {
                if (this.isValidArc)
                {
                    this.tangentPlane.tangent = this.dragArc.getEndTangent();
                }
                else
                {
                    // Reads the preview line's two points, so it must run before updateNewGeometry
                    // overwrites them.
                    this.tangentPlane.tangent = this.est.getPoint(this.dragLine, 1).sub(this.est.getPoint(this.dragLine, 0)).normalize();
                }
                Vector3Df tangent = this.tangentPlane.tangent;
                Vector3Df planeNormal = this.drawingPlane.getPlaneNormal();
                if (planeNormal == null)
                {
                    planeNormal = Vector3Df.Y;
                }
                // (t × n) × t removes the part of n along t, so the normal lies perpendicular to
                // the tangent.
                if (Math.abs(tangent.dot(planeNormal)) > 0.1f)
                {
                    planeNormal = tangent.cross(planeNormal).cross(tangent).normalize();
                }
                this.tangentPlane.normal = planeNormal;
            }
        }

        /// <summary>
        /// The first result of the first click, or null.
        /// </summary>
        private SnapResult getFirstSnapResult()
        {
            if (this.getFirstSnapResults() != null && this.getFirstSnapResults().size() > 0)
            {
                return (SnapResult)this.getFirstSnapResults().get(0);
            }
            return null;
        }

        /// <summary>
        /// Uses the most horizontal face next to the snapped edge, with the edge direction crossed
        /// with the face normal, so an arc starts at right angles to the edge within that face.
        /// </summary>
        private void computeTangentPlaneFromEdge(C3DBufferGeometry.Edge e)
        {
            if (e != null)
            {
                List faces = C3DBufferGeometry.findFacesFromEdge(e.getGeometry(), e);
                C3DBufferGeometry.Face face = ShapeEditSplitTool.pickFaceForTangent(faces);
                if (face != null)
                {
                    this.computeTangentPlaneFromFace(face, e.getDirection(null).cross(face.getNormal()));
                }
            }
        }

        /// <summary>
        /// Each edge of the most horizontal face that touches the vertex sets the tangent plane in
        /// turn, so the last such edge in face order decides.
        /// </summary>
        private void computeTangentPlaneFromVertex(C3DBufferGeometry.Vertex v)
        {
            if (v != null)
            {
                Set faces = C3DBufferGeometry.findFacesFromVertex(v.getGeometry(), v);
                C3DBufferGeometry.Face face = ShapeEditSplitTool.pickFaceForTangent(faces);
                if (face == null)
                {
                    return;
                }
                for (int i = 0; i < face.getEdgeCount(); i++)
                {
                    C3DBufferGeometry.Edge edge = face.getEdge(i);
                    if (edge.getVertexIndex(0) == v.getIndex() || edge.getVertexIndex(1) == v.getIndex())
                    {
                        this.computeTangentPlaneFromFace(face, edge.getDirection(null).cross(face.getNormal()));
                    }
                }
            }
        }

        /// <summary>
        /// Fits a circle through p0 and p1 that is tangent to t0 at p0. Its centre is where the
        /// line from p0 along t0 × planeNormal meets the chord's perpendicular bisector. Returns
        /// false when the two lines are parallel, which happens when p1 lies along t0.
        /// </summary>
        private bool computeArc(Vector3Df p0, Vector3Df p1, Vector3Df t0, Vector3Df planeNormal, int resolution, C3DArc arc, int endTangentLine)
        {
            Vector3Df radiusDirection = t0.cross(planeNormal).normalize();
            Vector3Df midChord = p0.add(p1).mul(0.5f);
            // The perpendicular bisector runs from the chord midpoint along chord × planeNormal.
            Vector3Df bisectorDirection = p1.sub(p0).cross(planeNormal).normalize();
            // getMidPoint gives the midpoint of the closest points, so nearly coplanar lines still
            // give a centre.
            IntersectionUtilities.LineLine3DResult lineLine3D = IntersectionUtilities.lineLine3D(p0, radiusDirection, midChord, bisectorDirection, null);
            if (lineLine3D.type != IntersectionUtilities.LineLine3DResult.Type.PARALLEL)
            {
                Vector3Df center = lineLine3D.getMidPoint(null);
                Vector3Df startDirection = p0.sub(center).normalize();
                Vector3Df endDirection = p1.sub(center).normalize();
                // The sign of (start radius × t0)·n chooses the arc normal, so the arc leaves p0
                // in the direction of t0 and not against it.
                float orientation = startDirection.cross(t0).dot(planeNormal);
                Vector3Df arcNormal = (orientation >= 0f) ? new Vector3Df(planeNormal) : planeNormal.negate(null);
                double angleDegrees = (double)(startDirection.angleRefplane(endDirection, arcNormal) * 180.0 / 3.1415926535897931);
                // Example: a 90° sweep at resolution 15 gives 6 segments; a 10° sweep gives 1, the
                // minimum.
                int numSegments = Math.max(1, (int)Math.floor(angleDegrees / resolution));
                arc.setNumSegments(numSegments);
                arc.setArc(p0.distance(center), center, startDirection, endDirection, arcNormal);
                Vector3Df endTangent = arc.getEndTangent();
                Vector3Df endPoint = arc.getEndPoint();
                // The dashed end tangent line reaches 100 viewport units on each side of the end
                // point.
                float scale = this.est.mapViewportToRenderScale(endPoint, 100f);
                this.est.setPoints(endTangentLine, new Vector3Df[]
                {
                    endPoint.add(endTangent.mul(scale)),
                    endPoint.sub(endTangent.mul(scale))
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order of sources: the drawn geometry, then the first click's snapped edge, vertex and
        /// face (only when considerSnappingOptions), then the default. Each source is tried only
        /// while the earlier ones left the plane invalid.
        /// </summary>
        private void updateTangentPlane(bool considerSnappingOptions)
        {
            // Both are nulled first, so isValid shows whether this call found a value.
            this.tangentPlane.tangent = null;
            this.tangentPlane.normal = null;
            this.computeTangentPlaneFromGeometry();
            if (considerSnappingOptions && this.getFirstSnapResult() != null)
            {
                if (!this.tangentPlane.isValid())
                {
                    this.computeTangentPlaneFromEdge(this.getFirstSnapResult().getSnapEdgeComponent());
                }
                if (!this.tangentPlane.isValid())
                {
                    this.computeTangentPlaneFromVertex(this.getFirstSnapResult().getSnapVertexComponent());
                }
                if (!this.tangentPlane.isValid())
                {
                    this.computeTangentPlaneFromFace(this.getFirstSnapResult().getSnapFaceComponent(), ShapeEditSplitTool.DEFAULT_TANGENT);
                }
            }
            if (!this.tangentPlane.isValid())
            {
                this.tangentPlane.reset();
            }
        }

        /// <summary>
        /// Shape of the first click's first snap, or null.
        /// </summary>
        private IShape getFirstSnappedGeometry()
        {
            return Snapper.getSnappedGeometry(this.getFirstSnapResult());
        }

        /// <summary>
        /// Returns the first geometry that both lists snapped to, looking at snapResults1 in its
        /// order; results without a snap object are skipped, and null means none is shared.
        /// </summary>
        private static IShape findCommonGeometry(List snapResults1, List snapResults2)
        {
            Iterator firstIterator = snapResults1.iterator();
            while (firstIterator.hasNext())
            {
                SnapResult snapResult = (SnapResult)firstIterator.next();
                if (snapResult.getSnapObject() == null)
                {
                    continue;
                }
                Iterator secondIterator = snapResults2.iterator();
                while (secondIterator.hasNext())
                {
                    SnapResult snapResult2 = (SnapResult)secondIterator.next();
                    if (snapResult2.getSnapObject() == null)
                    {
                        continue;
                    }
                    IShape snappedGeometry = Snapper.getSnappedGeometry(snapResult);
                    if (snappedGeometry != null && snappedGeometry == Snapper.getSnappedGeometry(snapResult2))
                    {
                        return snappedGeometry;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when every click's snapshot touches face f: the snapped face is f, or the snapped
        /// edge or vertex belongs to f. An empty allSnapResults gives true.
        /// </summary>
        private bool allSnappedToFace(C3DBufferGeometry.Face f)
        {
            Iterator listIterator = this.allSnapResults.iterator();
            while (listIterator.hasNext())
            {
                List snapResults = (List)listIterator.next();
                bool snappedToFace = false;
                Iterator resultIterator = snapResults.iterator();
                while (resultIterator.hasNext())
                {
                    SnapResult snapResult = (SnapResult)resultIterator.next();
                    // Only results on f's container count.
                    if (snapResult.getSnappedContainer() == f.getContainer())
                    {
                        if (snapResult.getSnapFaceComponent() != null && snapResult.getSnapFaceComponent().getIndex() == f.getIndex())
                        {
                            snappedToFace = true;
                        }
                        IntList faceIdx = ShapeOperationsUtils.getFaceIdx(snapResult.getSnapEdgeComponent(), snapResult.getSnapVertexComponent());
                        if (faceIdx.contains(f.getIndex()))
                        {
                            snappedToFace = true;
                        }
                    }
                }
                if (!snappedToFace)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// New shape across a face with holes: a shape is created from the polyline, opened again
        /// and closed against geom, and the resulting shapes are returned.
        /// </summary>
        private Set splitNewShapeWithHoles(IShape geom, List polyline)
        {
            CreateShapeState createShapeState = new CreateShapeState(this.est, polyline, true);
            this.addOperation(createShapeState, true);
            createShapeState.getGeometry().setIsClosedPolygon(false);
            ClosePolygonAlignNormalsCombineState closeState = new ClosePolygonAlignNormalsCombineState(this.est, createShapeState.getGeometry(), this.est.getNegatedViewVectorRelative(((Vector3Df)polyline.get(polyline.size() - 1)).c), geom, true, true);
            this.addOperation(closeState, true);
            return closeState.getNewShapes();
        }

        /// <summary>
        /// Existing shape across a face with holes: the polyline is inserted after the current edge
        /// and the shape is closed against geom.
        /// </summary>
        private Set splitShapeWithHoles(IShape geom, List polyline)
        {
            InsertVerticesState insertVerticesState = new InsertVerticesState((IShapeOperationsUtils)this.est, this.getCurrentEdge(), polyline);
            this.addOperation(insertVerticesState, true);
            ClosePolygonAlignNormalsCombineState closeState = new ClosePolygonAlignNormalsCombineState(this.est, this.firstCreatedGeometry, this.est.getNegatedViewVectorRelative(((Vector3Df)polyline.get(polyline.size() - 1)).c), geom, true, true);
            this.addOperation(closeState, true);
            return closeState.getNewShapes();
        }

        /// <summary>
        /// Polylines of more than two points are split along the polyline; exactly two points give
        /// a straight split between the two snaps. Each snap passes its vertex and its edge, cast
        /// to component types.
        /// </summary>
        private Set splitShapeWithoutHoles(SnapResult s1, SnapResult s2, C3DBufferGeometry.Face f, List polyline)
        {
            if (polyline.size() > 2)
            {
                SplitShapePolylineState op = new SplitShapePolylineState(this.est, this.firstCreatedGeometry, polyline, (C3DBufferGeometry.Vertex)s1.getSnapVertex(), (C3DBufferGeometry.Edge)s1.getSnapEdge(), (C3DBufferGeometry.Vertex)s2.getSnapVertex(), (C3DBufferGeometry.Edge)s2.getSnapEdge(), f, false);
                this.addOperation(op, true);
                return op.getIC3DObjectsToAdd();
            }
            SplitShapeState splitShapeState = new SplitShapeState(this.est, (C3DBufferGeometry.Vertex)s1.getSnapVertex(), (C3DBufferGeometry.Edge)s1.getSnapEdge(), (Vector3Df)polyline.get(0), (C3DBufferGeometry.Vertex)s2.getSnapVertex(), (C3DBufferGeometry.Edge)s2.getSnapEdge(), (Vector3Df)polyline.get(1), false, f, false);
            this.addOperation(splitShapeState, true);
            return new HashSet(splitShapeState.getNewShapes());
        }

        /// <summary>
        /// commit false is for operations that are already committed, as in
        /// createLastShapeOperation; either way the operation is tracked for revert and merge.
        /// </summary>
        private void addOperation(IShapeOperationState op, bool commit)
        {
            if (commit)
            {
                this.est.commit(op);
            }
            this.operations.add(op);
        }

        /// <summary>
        /// Commits the first piece as a new shape with its geometry record, then keeps the shape
        /// open so further pieces can extend it.
        /// </summary>
        private void createFirstShapeOperation()
        {
            ArrayList polyline = new ArrayList(this.polylineToAdd);
            CreateShapeState createShapeState = new CreateShapeState(this.est, polyline, true);
            ShapeEditSplitTool.OperationInfo info = this.createOperationInfo();
            this.addOperation(createShapeState, info);
            this.firstCreatedGeometry = createShapeState.getGeometry();
            // Taken from the new shape's last edge, so tryClosingShape can find the drawing's
            // first vertex later.
            this.firstCreatedVertex = this.getCurrentEdge().getVertex(1);
            this.firstCreatedGeometry.setIsClosedPolygon(false);
        }

        /// <summary>
        /// Arc data needs a valid arc; otherwise the first two points of polylineToAdd are stored
        /// as a segment, so polylineToAdd must be filled first.
        /// </summary>
        private ShapeEditSplitTool.OperationInfo createOperationInfo()
        {
            if (this.drawingArc() && this.isValidArc)
            {
                return new ShapeEditSplitTool.OperationInfo(ShapeEditSplitTool.DrawingType.Arc, new Vector3Df[]
                {
                    this.dragArc.getStartPoint(),
                    this.dragArc.getStartTangent(),
                    this.dragArc.getEndPoint(),
                    this.dragArc.getEndTangent()
                });
            }
            return new ShapeEditSplitTool.OperationInfo(ShapeEditSplitTool.DrawingType.Segment, new Vector3Df[]
            {
                ((Vector3Df)this.polylineToAdd.get(0)).vec(),
                ((Vector3Df)this.polylineToAdd.get(1)).vec()
            });
        }

        /// <summary>
        /// Commits the operation and records its geometry for the snap guides.
        /// </summary>
        private void addOperation(IShapeOperationState op, ShapeEditSplitTool.OperationInfo info)
        {
            this.est.commit(op);
            this.operations.add(op);
            this.operationInfos.put(op, info);
        }

        /// <summary>
        /// Geometry of the earliest snap result of any click, or null; it is the target a closed
        /// polygon is combined with.
        /// </summary>
        private IShape getFirstSnappedGeometryAllsnaps()
        {
            Iterator listIterator = this.allSnapResults.iterator();
            while (listIterator.hasNext())
            {
                List snapResults = (List)listIterator.next();
                Iterator resultIterator = snapResults.iterator();
                while (resultIterator.hasNext())
                {
                    SnapResult snapResult = (SnapResult)resultIterator.next();
                    IShape snappedGeometry = Snapper.getSnappedGeometry(snapResult);
                    if (snappedGeometry != null)
                    {
                        return snappedGeometry;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the open shape. In arc mode the arc's inner points are inserted first, and the
        /// insert and the close are merged into one composite; otherwise only the close is
        /// committed. One operation is tracked either way.
        /// </summary>
        private ClosePolygonAlignNormalsCombineState createLastShapeOperation(IShape targetGeometry)
        {
            int size = this.polylineToAdd.size();
            ArrayList innerPoints = new ArrayList();
            // Inner points exclude polylineToAdd's ends, because the start is already a vertex and
            // the end is the first vertex being closed onto.
            for (int i = 1; i < size - 1; i++)
            {
                innerPoints.add(this.polylineToAdd.get(i));
            }
            this.est.moveAllDynamicBufferObjectsToStatic();
            IShapeOperationState operation = null;
            // The undo mark set before the insert makes est.convertToComposite merge the insert
            // and the close into one entry.
            if (this.drawingArc() && innerPoints.size() > 0)
            {
                this.est.setUndoMark();
                InsertVerticesState insertVerticesState = new InsertVerticesState((IShapeOperationsUtils)this.est, this.getCurrentEdge(), innerPoints);
                operation = insertVerticesState;
                this.est.commit(insertVerticesState);
            }
            ClosePolygonAlignNormalsCombineState closeState = new ClosePolygonAlignNormalsCombineState(this.est, this.firstCreatedGeometry, this.est.getNegatedViewVectorRelative(this.firstCreatedGeometry.getVertexPosition(0, null).c), targetGeometry, true, false);
            // In the composite case the tracked operation is the insert, now inside a composite;
            // convertToComposite reaches it through the children search.
            if (operation != null)
            {
                this.est.commit(closeState);
                if (targetGeometry == null)
                {
                    this.est.material.applyMaterial(closeState.getNewGeometry());
                }
                this.est.convertToComposite();
            }
            else
            {
                // The value returned by commit is what gets tracked here.
                operation = this.est.commit(closeState);
            }
            this.addOperation(operation, false);
            return closeState;
        }

        /// <summary>
        /// Turns the closed polygon into a hole when the first click snapped a face, every click
        /// touched it, and the drawn outline lies inside it. Face indices are mapped through the
        /// close state, because closing may renumber faces.
        /// </summary>
        private void handleDonut(IShape newGeometry, IShape targetGeometry, ClosePolygonAlignNormalsCombineState state)
        {
            C3DBufferGeometry.Face snappedFace = Snapper.getFirstSnappedFace(this.getFirstSnapResults());
            if (snappedFace != null && this.allSnappedToFace(snappedFace))
            {
                C3DBufferGeometry.Face face = snappedFace.getGeometry().getFace(snappedFace.getIndex());
                ArrayList verticesList = this.firstCreatedGeometry.getFace(0).getVerticesList();
                if (DrawingToolsUtils.isPolylineInsideFaceCapped(verticesList, face, false))
                {
                    SetHoleState op = new SetHoleState(state.getNewGeometry(), state.getNewFaceIndex(targetGeometry, snappedFace.getIndex()), state.getNewFaceIndex(newGeometry, 0), true);
                    this.addOperation(op, true);
                }
            }
        }

        /// <summary>
        /// Adds the pending piece to the current edge with its geometry record.
        /// </summary>
        private void createFurtherShapeOperation()
        {
            ArrayList polyline = new ArrayList(this.polylineToAdd);
            // remove(0) drops the start point, which is already the shape's last vertex.
            polyline.remove(0);
            InsertVerticesState insertVerticesState = new InsertVerticesState((IShapeOperationsUtils)this.est, this.getCurrentEdge(), polyline);
            ShapeEditSplitTool.OperationInfo info = this.createOperationInfo();
            this.addOperation(insertVerticesState, info);
        }

        /// <summary>
        /// Replaces the latest click's snapshot with the current snapper results; with no snapshot
        /// it does nothing.
        /// </summary>
        private void updateCurrentSnapResults()
        {
            if (this.allSnapResults.size() > 0)
            {
                this.allSnapResults.remove(this.allSnapResults.size() - 1);
                this.addSnapResults();
            }
        }

        /// <summary>
        /// Maps each snapped container to the indices of the faces snapped in it: the face itself,
        /// or the faces next to a snapped edge or vertex, without duplicates.
        /// </summary>
        private static HashMap findSnappedFaces(List multiSnapResults)
        {
            HashMap snappedFaces = new HashMap();
            Iterator listIterator = multiSnapResults.iterator();
            while (listIterator.hasNext())
            {
                List snapResults = (List)listIterator.next();
                Iterator resultIterator = snapResults.iterator();
                while (resultIterator.hasNext())
                {
                    SnapResult snapResult = (SnapResult)resultIterator.next();
                    IC3DSuperGeometryContainer snappedContainer = snapResult.getSnappedContainer();
                    if (snappedContainer == null)
                    {
                        continue;
                    }
                    IntList faceIndices = new IntList();
                    if (snapResult.getSnapFaceComponent() != null)
                    {
                        faceIndices.addIfUnique(snapResult.getSnapFaceComponent().getIndex());
                    }
                    else
                    {
                        faceIndices.addAllIfUnique(ShapeOperationsUtils.getFaceIdx(snapResult.getSnapEdgeComponent(), snapResult.getSnapVertexComponent()));
                    }
                    if (faceIndices.size() > 0)
                    {
                        if (snappedFaces.containsKey(snappedContainer))
                        {
                            ((IntList)snappedFaces.get(snappedContainer)).addAllIfUnique(faceIndices);
                        }
                        else
                        {
                            snappedFaces.put(snappedContainer, faceIndices);
                        }
                    }
                }
            }
            return snappedFaces;
        }

        /// <summary>
        /// The first snap's face, when it is a buffer-geometry face; tryCloseLoopIndirectly needs
        /// it null.
        /// </summary>
        private C3DBufferGeometry.Face getFirstSnappedFace()
        {
            SnapResult firstSnapResult = this.getFirstSnapResult();
            if (firstSnapResult != null && firstSnapResult.getSnapFace() is C3DBufferGeometry.Face)
            {
                return (C3DBufferGeometry.Face)firstSnapResult.getSnapFace();
            }
            return null;
        }

        /// <summary>
        /// Adds the neighbour shapes that are not ignored and have fewer than maxVertexCount
        /// vertices. It stops once the graph has more than maxVertexCount × 3 nodes, 600 for the
        /// value passed in.
        /// </summary>
        private static void addNeighborsToGraph(int maxVertexCount, GraphFactory f, GraphModel m, Set neighborsToIgnore, Set neighbors)
        {
            Iterator iterator = neighbors.iterator();
            while (iterator.hasNext())
            {
                IShape shape = (IShape)iterator.next();
                if (neighborsToIgnore.contains(shape))
                {
                    continue;
                }
                if (m.nodes().size() > maxVertexCount * 3)
                {
                    return;
                }
                if (shape.getVertexAttr()[0].Length / 3 < maxVertexCount)
                {
                    GraphUtilities.addGeometryToGraph(m, (IC3DGeometryContainer)shape, true, GraphUtilities.graphNodePositionDelegate, f, (Set)null, (Map)null);
                }
            }
        }

        /// <summary>
        /// Adds the loop path as vertices after the current edge, then closes the shape against the
        /// first snapped geometry and applies material. An empty path only closes.
        /// </summary>
        private Set closeShapeAfterIndirectLoop(List polyline)
        {
            if (polyline.size() > 0)
            {
                InsertVerticesState op = new InsertVerticesState((IShapeOperationsUtils)this.est, this.getCurrentEdge(), polyline);
                this.addOperation(op, true);
            }
            ClosePolygonAlignNormalsCombineState closeState = new ClosePolygonAlignNormalsCombineState(this.est, this.firstCreatedGeometry, this.est.getNegatedViewVectorRelative(this.firstCreatedGeometry.getVertexPosition(0, null).c), this.getFirstSnappedGeometry(), true, false);
            this.addOperation(closeState, true);
            this.est.material.applyMaterial(closeState.getNewGeometry());
            return closeState.getNewShapes();
        }

        /// <summary>
        /// Deletes every redoable operation, so undone pieces of a drawing the tool has dropped
        /// cannot be redone onto it.
        /// </summary>
        private void clearRedoHistory()
        {
            IShapeOperationState[] redoHistory = this.est.getRedoHistory();
            for (int i = 0; i < redoHistory.Length; i++)
            {
                IShapeOperationState op = redoHistory[i];
                this.est.deleteOperation(op);
            }
        }

        /// <summary>
        /// Last snap onto the created shape among all clicks; a result's edge is taken before its
        /// vertex, and later results replace earlier ones.
        /// </summary>
        private C3DBufferGeometry.Component findSelfsnap()
        {
            if (this.firstCreatedGeometry == null)
            {
                return null;
            }
            C3DBufferGeometry.Component result = null;
            Iterator listIterator = this.allSnapResults.iterator();
            while (listIterator.hasNext())
            {
                ArrayList snapResults = (ArrayList)listIterator.next();
                Iterator resultIterator = snapResults.iterator();
                while (resultIterator.hasNext())
                {
                    SnapResult snapResult = (SnapResult)resultIterator.next();
                    if (Snapper.getSnappedGeometry(snapResult) == this.firstCreatedGeometry)
                    {
                        if (snapResult.getSnapEdgeComponent() != null)
                        {
                            result = snapResult.getSnapEdgeComponent();
                        }
                        else if (snapResult.getSnapVertexComponent() != null)
                        {
                            result = snapResult.getSnapVertexComponent();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Dragging goes to the extrude handle, to the tangent handle or to a normal move. A drag
        /// during the first segment marks dragged, so that end places the point.
        /// </summary>
        public override void drag(int cx, int cy, IToolOptions options)
        {
            if (this.extrudeTool.isHandleSelected())
            {
                this.extrudeTool.drag(cx, cy, options);
                return;
            }
            // Turning the tangent handle: a snap that lies in the handle's plane (normal part
            // under 0.01) and at least 10 viewport units away sets the direction directly;
            // otherwise the handle follows the mouse.
            if (this.tangentHandle.isSelected())
            {
                Snapper snapper = this.est.getSnapper();
                snapper.snap(cx, cy, this.snapTargets, options);
                Vector3Df snapPosition = snapper.getSnapPosition();
                bool directionSet = false;
                if (snapPosition != null)
                {
                    Vector3Df position = this.tangentHandle.getPosition();
                    Vector3Df planeNormal = this.tangentHandle.getPlaneNormal();
                    float minLength = this.est.mapViewportToRenderScale(position, 10f);
                    Vector3Df direction = snapPosition.sub(position);
                    float normalComponent = direction.dot(planeNormal);
                    // The small normal part is subtracted, so the direction lies exactly in the
                    // plane.
                    if (Math.abs(normalComponent) < 0.01f && direction.length() > minLength)
                    {
                        direction.subEq(planeNormal.mul(normalComponent)).normalize();
                        this.tangentHandle.setDirection(direction);
                        directionSet = true;
                    }
                    else
                    {
                        snapper.unsnap();
                        this.setupSnapper();
                    }
                }
                if (!directionSet)
                {
                    this.tangentHandle.drag(cx, cy, options);
                    this.setupSnapper();
                    return;
                }
            }
            else
            {
                Vector2Df mousePosition = new Vector2Df(cx, cy);
                // dragged is set only while at most one point is placed and the mouse is more than
                // 10 pixels from the press position.
                this.dragged = this.dragMousePos != null && this.clickNumber <= 1 && mousePosition.distance(this.dragMousePos) > 10f;
                this.move(cx, cy, options);
            }
        }

        /// <summary>
        /// Resolution changes are accepted while an arc is being drawn, or whenever the last change
        /// was absolute.
        /// </summary>
        protected internal override bool acceptChangeToDrawingResolution()
        {
            return (this.clickNumber > 0 && this.drawingArc()) || this.resolutionAbsolute;
        }

        /// <summary>
        /// Removes objects of the drawing itself from snapping, so the cursor does not stick to the
        /// piece just drawn.
        /// </summary>
        protected internal override bool isValidObjectForSnap(IC3DIntersectableObject @object)
        {
            // The current and previous edge of the drawn shape are skipped.
            if (this.getCurrentEdge() != null && @object is C3DBufferGeometry.Edge && ((C3DBufferGeometry.Edge)@object).getContainer() == this.getCurrentEdge().getContainer() && (((C3DBufferGeometry.Edge)@object).getIndex() == this.getCurrentEdge().getIndex() || ((C3DBufferGeometry.Edge)@object).getIndex() == this.getCurrentEdge().getIndex() - 1))
            {
                return false;
            }
            // The current and previous vertex are skipped too.
            if (this.getCurrentVertex() != null && @object is C3DBufferGeometry.Vertex && ((C3DBufferGeometry.Vertex)@object).getContainer() == this.getCurrentVertex().getContainer() && (((C3DBufferGeometry.Vertex)@object).getIndex() == this.getCurrentVertex().getIndex() || ((C3DBufferGeometry.Vertex)@object).getIndex() == this.getCurrentVertex().getIndex() - 1))
            {
                return false;
            }
            // Any vertex at the ends of the edge before the current one (within 0.001) is also
            // rejected, even on another shape.
            if (@object is C3DBufferGeometry.Vertex && this.getCurrentEdge() != null && this.getCurrentEdge().getContainer() is IShape)
            {
                C3DBufferGeometry.Edge edge = ((IShape)this.getCurrentEdge().getContainer()).getEdge(this.getCurrentEdge().getFaceIndex(), Math.max(0, this.getCurrentEdge().getIndex() - 1));
                C3DBufferGeometry.Vertex vertex = (C3DBufferGeometry.Vertex)@object;
                Vector3Df position = vertex.getPosition(null);
                if (position.distance(edge.getVertex(0).getPosition(null)) < 0.001f || position.distance(edge.getVertex(1).getPosition(null)) < 0.001f)
                {
                    return false;
                }
            }
            // The face of the drawn shape is not a snap target.
            C3DBufferGeometry.Face face = Snapper.isFace(@object);
            if (face != null && this.getCurrentEdge() != null && face == this.getCurrentEdge().getFace())
            {
                return false;
            }
            if (this.snappingFilterIndex >= 0 && this.firstCreatedGeometry != null && @object is C3DBufferGeometry.Component && ((C3DBufferGeometry.Component)@object).getContainer() == this.firstCreatedGeometry)
            {
                if (@object is C3DBufferGeometry.Vertex && ((C3DBufferGeometry.Vertex)@object).getIndex() >= this.snappingFilterIndex)
                {
                    return false;
                }
                if (@object is C3DBufferGeometry.Edge && ((C3DBufferGeometry.Edge)@object).getVertexIndex(0) >= this.snappingFilterIndex)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Press handling: the extrude handle first, then 3D input given as a position, then the
        /// tangent handle, and otherwise a normal click with crossing detection.
        /// </summary>
        public override bool begin(int cx, int cy, IToolOptions options)
        {
            bool result;
            if (this.extrudeTool.begin(cx, cy, options))
            {
                this.est.getSnapper().unsnap();
                result = true;
            }
            else if (options.is3D())
            {
                // In 3D a double click finishes the drawing as a double click on screen does.
                if (options.isDoubleClick())
                {
                    this.deleteOverlapAndClose();
                    this.convertToComposite();
                    this.reset(options);
                }
                else
                {
                    // A 3D position is put at the locked length along its direction from the
                    // start, then placed through execute as an absolute point.
                    Vector3Df position = new Vector3Df(options.xyz());
                    if (!Float.isNaN(this.lengthConstraint))
                    {
                        Vector3Df direction = position.sub(this.currentStartPoint).normalize();
                        position = this.currentStartPoint.add(direction.mul(this.lengthConstraint));
                    }
                    this.execute(options, false, false, position.c);
                }
                result = true;
            }
            else
            {
                // Pressing on the selected tangent handle starts turning it; the projection line
                // is hidden.
                if (this.tangentHandle.isSelected())
                {
                    this.updateProjectionLine(null);
                    this.setupSnapper();
                    this.tangentHandle.begin(cx, cy, options);
                    result = true;
                }
                else
                {
                    this.computePolylineToAdd();
                    // Crossings are only looked for once the piece has a start and the cursor has
                    // moved.
                    if (this.moved && this.clickNumber != 0)
                    {
                        int iterations = 0;
                        ArrayList visited = new ArrayList();
                        // Empty body: the condition does the work and calls
                        // handleCurrentlineShapeIntersections up to 10 times while each call finds
                        // a new crossing.
                        do
                        {
                        }
                        while (iterations++ < 10 && this.handleCurrentlineShapeIntersections(cx, cy, this.currentStartPoint, (List)this.allSnapResults.get(this.allSnapResults.size() - 1), visited, options));
                    }

                    // The remaining piece, from the last crossing, is placed as the click itself.
                    this.beginInternal(cx, cy, false, options);
                    this.polylineToAdd.clear();
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Release finishes a handle drag, applies a turned tangent with a move that refreshes the
        /// preview, and turns a click-drag-release into a placed point.
        /// </summary>
        public override void end(int cx, int cy, IToolOptions options)
        {
            if (this.extrudeTool.isHandleSelected())
            {
                this.extrudeTool.end(cx, cy, options);
                this.setupSnapper();
            }
            // The handle's direction becomes currentTangent, which then takes precedence over the
            // computed tangent.
            if (this.tangentHandle.isSelected())
            {
                this.tangentHandle.end(cx, cy, options);
                this.currentTangent = this.tangentHandle.getDirection();
                this.setupSnapper();
                this.move(cx, cy, options);
            }
            if (this.dragged)
            {
                this.computePolylineToAdd();
                this.beginInternal(cx, cy, false, options);
                this.polylineToAdd.clear();
            }
        }

        /// <summary>
        /// Creates the preview line, the dashed tangent line and the arc only when missing, in the
        /// style for the current constraint.
        /// </summary>
        protected internal override void initUI()
        {
            base.initUI();
            org.renleza.lib3d2.ui.tools.IToolCallback.Style style = this.hasLengthConstraint() ? org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_CONSTRAINT : org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION;
            if (this.dragLine == 0)
            {
                this.dragLine = this.est.createLine(EnumSet.of(style));
            }
            if (this.endTangentLine == 0)
            {
                this.endTangentLine = this.est.createLine(EnumSet.of(style, org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH));
            }
            if (this.dragArc == null)
            {
                this.dragArc = new C3DArc(this.est, EnumSet.of(style), 73, false);
                this.isValidArc = false;
            }
        }

        /// <summary>
        /// Undo or redo while drawing: the start point, tangent and preview follow the shape's last
        /// vertex, and operations and clickNumber step with the event. Back at one click or fewer,
        /// the redo history and the tracked operations are dropped.
        /// </summary>
        public void historyNotification(IShapeOperationState @event, IShapeOperationState.OperationHistoryEvent operation)
        {
            // toolUndo is set so that the cancel that may follow an undo does not revert the
            // restored state.
            if (operation == IShapeOperationState.OperationHistoryEvent.UNDONE || operation == IShapeOperationState.OperationHistoryEvent.REDONE)
            {
                this.est.setHoverObject(null, -1, -1);
                this.toolUndo = true;
                if (this.firstCreatedGeometry != null)
                {
                    this.currentStartPoint.set(this.getCurrentVertex().getPosition(null));
                    this.updateTangentPlane(false);
                    this.updateNewGeometry();
                    this.setTangentHandle(true);
                    // Undo removes the operation and one click; redo adds them back.
                    if (@event.getEventType() == IShapeOperationState.OperationHistoryEvent.UNDONE)
                    {
                        this.operations.remove(@event);
                        this.clickNumber--;
                    }
                    else
                    {
                        if (@event.getEventType() == IShapeOperationState.OperationHistoryEvent.REDONE)
                        {
                            this.operations.add(@event);
                            this.clickNumber++;
                        }
                    }
                    this.updateOutlineHighlight();
                    // With at most one point left the shape's piece is gone, so redo entries and
                    // tracked operations would refer to a drawing the tool no longer follows.
                    if (this.clickNumber <= 1)
                    {
                        this.toolUndo = false;
                        this.clearRedoHistory();
                        this.clearOperations();
                    }
                    this.setupSnapper();
                    return;
                }
                // With no drawn shape, nothing is followed and the flag is not kept.
                this.toolUndo = false;
            }
        }

        /// <summary>
        /// Cancel discards the unfinished drawing by undoing its operations, unless it directly
        /// follows an undo or redo.
        /// </summary>
        public override void cancel(IToolOptions options)
        {
            if (this.toolUndo)
            {
                this.toolUndo = false;
                return;
            }
            this.revertOperations(this);
            base.cancel(options);
        }

        /// <summary>
        /// Resets each handle to 0 or null after disposing of it, so that initUI creates new ones.
        /// </summary>
        protected internal override void disposeUI()
        {
            base.disposeUI();
            this.removeAndDispose(this.dragLine);
            this.dragLine = 0;
            this.removeAndDispose((IC3DDisposable)this.dragArc);
            this.dragArc = null;
            this.removeAndDispose(this.endTangentLine);
            this.endTangentLine = 0;
            this.removeAndDispose(this.outlineHighlight);
            this.outlineHighlight = 0;
        }

        /// <summary>
        /// 'a' toggles between segment and arc; other keys go to the base class.
        /// </summary>
        protected internal override bool handleKeyEvent(com.esri.tool.@internal.KeyEvent e, IToolOptions options)
        {
            if (e.character == 'a')
            {
                this.drawingType = ((this.drawingType != ShapeEditSplitTool.DrawingType.Segment) ? ShapeEditSplitTool.DrawingType.Segment : ShapeEditSplitTool.DrawingType.Arc);
                // false keeps a tangent the user set, so switching modes does not lose it.
                this.setTangentHandle(false);
                this.setupSnapper();
                return true;
            }
            return base.handleKeyEvent(e, options);
        }
    }
    #pragma warning restore 1591
#pragma warning restore 108
#pragma warning restore 664
#pragma warning restore 162
    #endregion
}
