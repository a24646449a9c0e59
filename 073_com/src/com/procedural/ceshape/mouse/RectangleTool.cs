/*
 * Implements an interactive rectangle-drawing tool that turns two picked corners, or typed
 * coordinates and sizes, into a new shape in the scene. While no corner is placed (clickNumber 0),
 * pointer events go first to a generalized extrude tool, so its push-pull handles can be used. The
 * first begin (or a typed point) runs start, which fixes firstPoint and builds a drawing plane.
 * Later move and drag calls update newPoint and let setRectangle redraw a translucent preview
 * quad. A second click, a drag release past a small threshold, or typed dimensions then run
 * finish, which commits shape states and calls reset to return to idle.
 */
using System;
using IKVM.Attributes;
using IKVM.Runtime;
using ikvm.@internal;
using java.lang;

using Editor3DState = com.esri.tool.@internal.Editor3DState;
using InternalRectangleTool = com.esri.tool.@internal.RectangleTool;
using Cursor = com.procedural.ceui.tools.IToolCallback.Cursor;
using ToolState = org.renleza.lib3d2.ui.tools.IToolCallback.ToolState;
using Style = org.renleza.lib3d2.ui.tools.IToolCallback.Style;
using Vector3D = org.renleza.math.Vector3D;
using CoordinateSystemMode = org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode;

namespace com.procedural.ceshape.mouse {
    [Modifiers(Modifiers.Super, true)]
    internal class RectangleTool : org.renleza.lib3d2.ui.tools.AbstractTool {
        /// <summary>
        /// Becomes true once the preview quad exists and newPoint follows the pointer; finish
        /// commits only when this is set.
        /// </summary>
        private bool moved;

        /// <summary>
        /// Set by drag once the pointer is more than 10 pixels from startMousePos; end commits on
        /// release only when this is true, so a plain click keeps the rectangle open for a second
        /// click.
        /// </summary>
        private bool dragged;

        /// <summary>
        /// Anchor corner of the rectangle, copied from newPoint in start and kept until reset.
        /// </summary>
        private org.renleza.math.Vector3Df firstPoint;

        /// <summary>
        /// Current opposite corner: written by move and execute, and repositioned by setRectangle
        /// when an aspect ratio or forced dimensions apply.
        /// </summary>
        private org.renleza.math.Vector3Df newPoint;

        /// <summary>
        /// Screen position of the first begin while idle; while it is null, drag never sets
        /// dragged.
        /// </summary>
        private org.renleza.math.Vector2Df startMousePos = null;

        /// <summary>
        /// Created anew in each start call; setRectangle and finish read its plane normal, and move
        /// projects onto it when nothing is snapped.
        /// </summary>
        private DrawingPlaneHeuristic drawingPlane;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private org.renleza.lib3d2.snapper.Snapper snapper;

        /// <summary>
        /// Zero means free proportions; any other value makes the unforced branch of setRectangle
        /// derive the second side from the first.
        /// </summary>
        private float aspectRatio;

        /// <summary>
        /// Starts with shape, face and feature targets; move calls snapTo with the center target
        /// before every snap.
        /// </summary>
        [Modifiers(Modifiers.Public | Modifiers.Final)]
        public org.renleza.lib3d2.snapper.SnapTargets snapTargets;

        /// <summary>
        /// Handle of the preview quad; 0 means none exists, setRectangle then does nothing, and
        /// reset removes and disposes any nonzero handle.
        /// </summary>
        private int quad = 0;

        /// <summary>
        /// Object under the first corner, ignoring vertices; setRectangle uses it for orientation
        /// and finish falls back to it as the target face.
        /// </summary>
        private org.renleza.lib3d2.IC3DIntersectableObject firstSnappedObject = null;

        /// <summary>
        /// Basis that calcOrientation gives for firstSnappedObject, or null when it has none.
        /// </summary>
        private org.renleza.math.Matrix4x4f firstSnappedObjBasis = null;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private com.procedural.ceshape.mouse.ShapeExtrudeTool extrudeTool;

        /// <summary>
        /// 0 while idle and 1 after the first corner; most event methods branch on it, and reset
        /// sets it back to 0.
        /// </summary>
        private int clickNumber;

        /// <summary>
        /// World X and Z axes; when no snapped basis exists, setRectangle picks one of them and
        /// projects it into the drawing plane.
        /// </summary>
        internal org.renleza.math.Vector3Df tmpVecX = new org.renleza.math.Vector3Df(1f, 0f, 0f);

        internal org.renleza.math.Vector3Df tmpVecZ = new org.renleza.math.Vector3Df(0f, 0f, 1f);

        /// <summary>
        /// Scratch vectors for setRectangle: index 0 receives the corner difference, index 1 the
        /// helper cross product and index 2 the derived axis.
        /// </summary>
        internal org.renleza.math.Vector3Df[] tmpVecs = new org.renleza.math.Vector3Df[]
        {
            new org.renleza.math.Vector3Df(),
            new org.renleza.math.Vector3Df(),
            new org.renleza.math.Vector3Df()
        };

        [Modifiers(Modifiers.Final | Modifiers.Static | Modifiers.Synthetic)]
        internal const bool mh = true;

        /// <summary>
        /// Leaves the tool idle with no preview quad; the snap target list and the extrude tool are
        /// created here and kept for the tool's lifetime.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 127, 66, 234,
            45, 104, 136, 108, 108, 232, 69, 127, 11, 232,
            161, 19, 123, 123, byte.MaxValue, 6, 158, 244,
            109, 109 })]
        public RectangleTool(Editor3DState est, InternalRectangleTool tool)
            : base(est) {
            this.moved = false;
            this.dragged = false;
            this.firstPoint = new org.renleza.math.Vector3Df();
            this.newPoint = new org.renleza.math.Vector3Df();
            this.snapTargets = new org.renleza.lib3d2.snapper.SnapTargets(
                new org.renleza.lib3d2.snapper.SnapTargets.SnapTarget[3] {
                    org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE,
                    org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FACES,
                    org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FEATURES
                });
            this.extrudeTool = new ShapeExtrudeToolGeneralized(est);
            this.snapper = new org.renleza.lib3d2.snapper.PushPullSnapper(est);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 114, 162, 113,
            111 })]
        public override void activate(org.renleza.ui.hid.IToolOptions options) {
            // Shows the edit cursor and activates the extrude tool, whose handles serve while
            // clickNumber is 0.
            est.setCursor(Cursor.EDIT);
            this.extrudeTool.activate(options);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 112, 98, 108,
            109, 105 })]
        public override void deactivate(org.renleza.ui.hid.IToolOptions options) {
            // Releases the snap, shuts down the extrude tool, then resets so an unfinished preview
            // rectangle does not outlive the tool.
            this.snapper.unsnap();
            this.extrudeTool.deactivate(options);
            this.reset();
        }

        /// <summary>
        /// Deletes the geometry under the pointer: after snapping, a buffer-geometry face wins over
        /// an edge, and an edge over a vertex; other snap kinds are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 14, 66, 153,
            131, 115, 111, 115, 111, 115, 141, 100, 114, 140 })]
        public virtual void delete(int cx, int cy, float x, float y, float z, org.renleza.ui.hid.IToolOptions options) {
            this.snapper.snap((float)cx, (float)cy, this.snapTargets, options);
            org.renleza.lib3d2.IC3DIntersectableObject obj = null;
            if (this.snapper.getSnapFace() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) {
                obj = this.snapper.getSnapFace();
            }
            else if (this.snapper.getSnapEdge() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) {
                obj = this.snapper.getSnapEdge();
            }
            else if (this.snapper.getSnapVertex() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) {
                obj = this.snapper.getSnapVertex();
            }
            if (obj != null) {
                this.est.deleteObjects(java.util.Collections.singletonList(obj));
                // Runs move again at the same pointer position so the snap, handle and preview
                // reflect the scene after the deletion.
                move(cx, cy, options);
            }
        }

        /// <summary>
        /// Handles typed input. A selected extrude handle receives the values itself. Three values
        /// give an absolute point: first as the anchor, then as the opposite corner. After the
        /// anchor, two values give width and height, and one value gives a square.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 126, 161, 69,
            110, 114, 163, 106, 114, 114, 146, 109, 141, 137,
            109, 107, 114, 125, 202, 114, 136, 140, 99, 112,
            112, 104, 140, 99, 112, 112, 104, 140, 163 })]
        public override bool execute(org.renleza.ui.hid.IToolOptions options, bool relative, bool angle, float[] args) {
            int relativeFlag = relative ? 1 : 0;
            int angleFlag = angle ? 1 : 0;
            if (this.extrudeTool.isHandleSelected()) {
                ((org.renleza.lib3d2.ui.tools.MultiHandleTool)this.extrudeTool)
                    .execute(options, relativeFlag != 0, angleFlag != 0, args);
                return true;
            }

            // Loads the typed x, y and z into newPoint, which start and setRectangle read as the
            // current point.
            if (args.Length == 3) {
                this.newPoint.c[0] = args[0];
                this.newPoint.c[1] = args[1];
                this.newPoint.c[2] = args[2];

                {
                    Vector3D doublePoint = new Vector3D(newPoint);
                    this.newPoint.set(doublePoint);
                }
                if (this.clickNumber == 0) {
                    this.extrudeTool.setHandleEnabled(false);
                    ++this.clickNumber;
                    // With forcePoint true, start snaps at the screen projection of newPoint, so
                    // the 0, 0 pixel arguments are not used.
                    this.start(options, 0, 0, true);
                    // The quad must exist before setRectangle, which returns at once while quad is
                    // 0.
                    this.quad = this.est.createQuad(java.util.EnumSet.of(
                                                        Style.COL_SELECTION,
                                                        Style.SOLID,
                                                        Style.ALPHA40));
                    // moved is still false here, so setRectangle first puts newPoint at firstPoint
                    // plus (1, 0, 1) and then forces an 8 by 8 starting rectangle in that
                    // direction.
                    this.setRectangle(8.0f, 8.0f, true);
                    this.est.add(this.quad, this.est.RENDER_LINE);
                    // Marks the preview as live so the next typed point or click commits through
                    // finish instead of being ignored.
                    this.moved = true;
                }
                else {
                    // Unforced sizing takes the dimensions from the typed second point, and finish
                    // then commits and resets.
                    this.setRectangle(0.0f, 0.0f, false);
                    this.finish(options);
                }

                this.est.redrawScene();
                return true;
            }

            // Width and height, for example 3 and 5, lay out a 3 by 5 rectangle from firstPoint
            // toward the current pointer direction.
            if (this.clickNumber > 0 && args.Length == 2) {
                this.setRectangle(args[0], args[1], true);
                this.finish(options);
                this.est.redrawScene();
                return true;
            }

            // Anything else, such as two values while idle or four values, is rejected. One value,
            // for example 5, becomes a 5 by 5 square.
            if (this.clickNumber <= 0 || args.Length != 1) return false;
            this.setRectangle(args[0], args[0], true);
            this.finish(options);
            this.est.redrawScene();
            return true;
        }

        [LineNumberTable(new byte[] { 159, 8, 98, 105 })]
        public virtual void forceAspectRatio(float aspectRatio) {
            this.aspectRatio = aspectRatio;
        }

        /// <summary>
        /// Returns to idle: extrude handles back on, all flags and the click counter cleared, the
        /// drawing plane reset when one exists, and the preview removed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 21, 162, 141,
            104, 104, 136, 105, 140, 105, 125, 116, 168, 113 })]
        public virtual void reset() {
            this.extrudeTool.setHandleEnabled(true);
            this.moved = false;
            this.dragged = false;
            this.clickNumber = 0;
            if (this.drawingPlane != null)
                this.drawingPlane.reset();
            // The quad is removed from line rendering before it is disposed, and the handle is
            // zeroed so a later reset or setRectangle treats it as absent.
            if (this.quad != 0) {
                this.est.remove(this.quad, this.est.RENDER_LINE);
                this.est.dispose(this.quad, true);
                this.quad = 0;
            }
            // Clears any hover highlight, using -1 as the index arguments.
            this.est.setHoverObject(null, -1, -1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(541)]
        public virtual org.renleza.lib3d2.IC3DIntersectableObject getSnapObject() {
            return this.snapper.getSnapObject();
        }

        /// <summary>
        /// Lets the extrude tool switch handles, then runs drag at the same pointer position so the
        /// preview or handle updates at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 6, 97, 68,
            112, 108 })]
        public virtual void cyclePushPullHandles(org.renleza.ui.hid.IToolOptions options, int cx, int cy, bool forward) {
            int forwardFlag = forward ? 1 : 0;
            this.extrudeTool.cyclePushPullHandles(options, cx, cy, forwardFlag != 0);
            this.drag(cx, cy, options);
        }

        [LineNumberTable(550)]
        public virtual int getClickNumber() {
            return this.clickNumber;
        }

        /// <summary>
        /// Fixes the anchor corner and the drawing plane. With forcePoint false, the plane comes
        /// from the pixel position and the current snap results. With forcePoint true, the typed
        /// newPoint is projected to the screen and re-snapped there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 103, 97, 68,
            151, 104, 136, 147, 100, 191, 9, 103, 116, 127,
            17, 127, 7, 121, 191, 16, 114, 147, 127, 4 })]
        private void start(org.renleza.ui.hid.IToolOptions options, int x, int y, bool forcePoint) {
            int forcePointFlag = forcePoint ? 1 : 0;
            com.procedural.ceshape.mouse.RectangleTool rectangleTool = this;
            DrawingPlaneHeuristic.md();
            // A new heuristic for each rectangle, so plane choices from an earlier rectangle do
            // not carry over.
            rectangleTool.drawingPlane = new DrawingPlaneHeuristic(this.est);
            this.moved = false;
            this.dragged = false;
            // newPoint must already hold the picked point, set by move or execute before start
            // runs.
            this.firstPoint.set(this.newPoint);
            if (forcePointFlag == 0) {
                this.drawingPlane.newPointAdded(true, (float)x, (float)y, this.snapper.getSnapResults(), this.newPoint, forcePointFlag != 0);
            }
            else {
                org.renleza.math.Vector3Df screenPos = new org.renleza.math.Vector3Df();
                this.est.taldaFenViewport(this.newPoint, screenPos);
                // Snaps at the typed point's screen position, passing newPoint as the known
                // position and NaN for the float argument.
                this.snapper.snap((float)screenPos.c[0], (float)screenPos.c[1],
                    this.newPoint, (org.renleza.math.Vector3Df)null,
                    float.NaN, this.snapTargets, options);
                // Replaces every snap result's position with its own vector built from newPoint,
                // so the drawing plane is built from the typed point rather than a nearby snapped
                // feature.
                java.util.Iterator iterator = this.snapper.getSnapResults().iterator();
                while (iterator.hasNext()) {
                    org.renleza.lib3d2.snapper.SnapResult snapResult =
                        (org.renleza.lib3d2.snapper.SnapResult)iterator.next();
                    org.renleza.math.Vector3Df.uk();
                    org.renleza.math.Vector3Df snapPosition = new org.renleza.math.Vector3Df(this.newPoint);
                    snapResult.setSnapPosition(snapPosition);
                }
                this.drawingPlane.newPointAdded(true, (float)screenPos.c[0], (float)screenPos.c[1],
                    this.snapper.getSnapResults(), this.newPoint, forcePointFlag != 0);
            }
            // Vertices are skipped here; the orientation is taken from the first snapped edge,
            // face or other component.
            this.firstSnappedObject = this.snapper.getFirstSnapObjectIgnoreVertex();
            this.firstSnappedObjBasis = this.calcOrientation(this.firstSnappedObject);
            // Reports the start of the tool action with the anchor and a zero offset.
            this.est.toolCursorInfo(this.firstPoint, org.renleza.math.Vector3Df.ZERO, 0.0f, ToolState.BEGIN);
        }

        /// <summary>
        /// Rebuilds the four preview corners in the order firstPoint, corner, newPoint, point2. The
        /// in-plane X axis comes from the first snapped edge, then the current snapped edge, then
        /// any first snapped basis, then the current basis. Without any of these, it is derived
        /// from the plane normal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 44, 97, 67,
            105, 130, 105, 159, 7, 109, 169, 99, 110, 104,
            108, 99, 100, 104, 100, 163, 124, 174, 103, 127,
            0, 139, 137, 116, 116, 105, 131, 234, 69, 103,
            140, 113, 107, 126, 153, 141, 113, 139, 113, 139,
            119, 127, 0, 119, 127, 21, 102, 119, 119, 127,
            21, 134, 113, 139, 141, 113, 139, 119, 119, 151,
            223, 23 })]
        private void setRectangle(float xDim, float yDim, bool forceDimensions) {
            int forceFlag = forceDimensions ? 1 : 0;
            // Returns while no preview exists; drawingPlane is set by then because every path that
            // creates a quad runs start first.
            if (this.quad == 0)
                return;
            // Before the pointer has moved, the (1, 0, 1) offset keeps diff nonzero so the forced
            // branch still has a direction to lay the rectangle toward.
            if (!this.moved)
                this.newPoint = this.firstPoint
                    .add(new org.renleza.math.Vector3Df(1f, 0.0f, 1f));
            org.renleza.lib3d2.IC3DIntersectableObject intersectableObject =
                this.snapper.getFirstSnapObjectIgnoreVertex();
            org.renleza.math.Matrix4x4f basis = this.calcOrientation(intersectableObject);
            org.renleza.math.Matrix4x4f orientation = (org.renleza.math.Matrix4x4f)null;
            if (this.firstSnappedObject is
                org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
                orientation = this.firstSnappedObjBasis;
            if (orientation == null &&
                intersectableObject is
                org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
                orientation = basis;
            if (orientation == null)
                orientation = this.firstSnappedObjBasis;
            if (orientation == null)
                orientation = basis;
            org.renleza.math.Vector3Df diff =
                this.newPoint.sub(this.firstPoint, this.tmpVecs[0]);
            org.renleza.math.Vector3Df planeNormal = this.drawingPlane.getPlaneNormal();
            org.renleza.math.Vector3Df axisX;
            // Takes whichever world axis is less aligned with the normal, then removes its normal
            // part with two cross products. For a normal of (0, 1, 0) the Z axis is chosen: Z
            // cross the normal gives (-1, 0, 0), and the normal crossed with that gives (0, 0, 1).
            if (orientation == null) {
                axisX = (double)java.lang.Math.abs(planeNormal.c[0]) <
                    (double)java.lang.Math.abs(planeNormal.c[2]) ?
                    this.tmpVecX : this.tmpVecZ;
                org.renleza.math.Vector3Df helper =
                    axisX.cross(planeNormal, this.tmpVecs[1]);
                axisX = planeNormal.cross(helper, this.tmpVecs[2]);
                axisX.normalize();
            }
            else
                axisX = orientation.getRowVec(0);
            // The unforced branch derives sizes from the pointer. With firstPoint (0,0,0),
            // newPoint (3,0,4) and axis (0,0,1), xDim is 4, corner is (0,0,4) and point2 is
            // (3,0,0).
            if (forceFlag == 0) {
                xDim = diff.dot(axisX);
                if ((double)this.aspectRatio != 0.0) {
                    double diffLength = diff.length();
                    // The side across the axis is the part of diff not along axisX, scaled by
                    // aspectRatio. With diff (3,0,4) and ratio 1, that is sqrt(25 - 16) = 3.
                    yDim = (float)(java.lang.Math.sqrt(
                        diffLength * diffLength - (float)((float)xDim * (float)xDim)) *
                        (double)this.aspectRatio);
                    // When the derived side is longer than xDim, xDim takes its length, keeping
                    // its own sign, so the larger extent is used.
                    if ((float)yDim > java.lang.Math.abs((float)xDim))
                        xDim = java.lang.Math.signum((float)xDim) * (float)yDim;
                    // The perpendicular in-plane direction is turned toward diff. In the (3,0,4)
                    // example it starts as (-1,0,0), is flipped to (1,0,0), and newPoint becomes
                    // (4,0,4), a 4 by 4 square.
                    org.renleza.math.Vector3Df vector = axisX.cross(planeNormal, (org.renleza.math.Vector3Df)null);
                    if ((double)diff.dot(vector) < 0.0)
                        vector.negate(vector);
                    if ((double)diff.dot(axisX) < 0.0)
                        vector.negate(vector);
                    org.renleza.math.Vector3Df corner =
                        this.firstPoint.add(axisX.mul((float)xDim));
                    this.newPoint =
                        corner.add(vector.mul((float)((float)xDim / this.aspectRatio)));
                    org.renleza.math.Vector3Df point2 =
                        this.newPoint.sub(axisX.mul((float)xDim));
                    this.est.setPoints(this.quad,
                        new org.renleza.math.Vector3Df[4] {
                            this.firstPoint,
                            corner,
                            this.newPoint,
                            point2
                        });
                }
                else {
                    org.renleza.math.Vector3Df corner =
                        this.firstPoint.add(axisX.mul((float)xDim));
                    org.renleza.math.Vector3Df point2 =
                        this.newPoint.sub(axisX.mul((float)xDim));
                    this.est.setPoints(this.quad,
                        new org.renleza.math.Vector3Df[4] {
                            this.firstPoint,
                            corner,
                            this.newPoint,
                            point2
                        });
                }
            }
            else {
                // In the forced branch, both axes are turned toward diff so typed sizes extend
                // toward the pointer side. For an 8 by 8 request with diff (1,0,1), corner is
                // (0,0,8) and newPoint is (8,0,8).
                if ((double)diff.dot(axisX) < 0.0)
                    axisX.negate(axisX);
                org.renleza.math.Vector3Df vector = axisX.cross(planeNormal, (org.renleza.math.Vector3Df)null);
                if ((double)diff.dot(vector) < 0.0)
                    vector.negate(vector);
                org.renleza.math.Vector3Df corner =
                    this.firstPoint.add(axisX.mul((float)xDim));
                this.newPoint = corner.add(vector.mul(yDim));
                org.renleza.math.Vector3Df point2 =
                    this.newPoint.sub(axisX.mul((float)xDim));
                this.est.setPoints(this.quad,
                    new org.renleza.math.Vector3Df[4] {
                        this.firstPoint,
                        corner,
                        this.newPoint,
                        point2
                    });
            }
        }

        /// <summary>
        /// Commits the preview as shape geometry when a first corner exists and the preview is
        /// live; every path ends in reset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 89, 66, 120,
            118, 118, 118, 118, 168, 114, 113, 141, 99, 131,
            110, 142, 147, 105, 162, 100, 106, 100, 104, 104,
            104, 100, 99, 106, 100, 104, 104, 104, 164, 153,
            104, 137, 109, 114, 242, 60, 233, 71, 186, 108,
            106, 117, 117, 245, 61, 233, 70, 137, 100, 108,
            104, 111, 106, 38, 232, 70, 140, 132, 118, 99,
            111, 153, 146, 143, 101, 174, 137, 117, 43, 108,
            187, 143, 104, 118, 117, 18, 231, 69, 100, 127,
            13, 172, 105 })]
        private void finish(org.renleza.ui.hid.IToolOptions options) {
            // Reads the corners back from the quad, so finish uses exactly what setRectangle last
            // placed.
            if (this.clickNumber > 0 && this.moved) {
                org.renleza.math.Vector3Df[] vertices = new org.renleza.math.Vector3Df[]
                {
                    this.est.getPoint(this.quad, 0),
                    this.est.getPoint(this.quad, 1),
                    this.est.getPoint(this.quad, 2),
                    this.est.getPoint(this.quad, 3)
                };
                // The target face comes from the current snap results, or else from the object
                // under the first corner.
                org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face =
                    org.renleza.lib3d2.snapper.Snapper.getFirstSnappedFace(
                        this.snapper.getSnapResults());
                if (face == null &&
                    this.firstSnappedObject is
                    org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
                    face = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) this.firstSnappedObject;
                int materialIndex = -1;
                float[] texcoords = (float[])null;
                float firstEdgeLength = vertices[0].distance(vertices[1]);
                float secondEdgeLength = vertices[1].distance(vertices[2]);
                // When both edges are under 0.001, for example 0.0005 and 0.0008, nothing is
                // created and the tool resets.
                if ((double)firstEdgeLength < 1.0 / 1000.0 &&
                    (double)secondEdgeLength < 1.0 / 1000.0) {
                    this.reset();
                    return;
                }
                else {
                    int isOpen = 0;
                    // When only one edge is degenerate, the rectangle collapses to a two-point
                    // open polyline along its diagonal: corners 0 and 2 when the first edge is
                    // short, or corners 1 and 3 when the second is.
                    if ((double)firstEdgeLength < 1.0 / 1000.0) {
                        org.renleza.math.Vector3Df[] corners = vertices;
                        vertices = new org.renleza.math.Vector3Df[2];
                        vertices[0] = corners[0];
                        vertices[1] = corners[2];
                        isOpen = 1;
                    }
                    else if ((double)secondEdgeLength < 1.0 / 1000.0) {
                        org.renleza.math.Vector3Df[] corners = vertices;
                        vertices = new org.renleza.math.Vector3Df[2];
                        vertices[0] = corners[1];
                        vertices[1] = corners[3];
                        isOpen = 1;
                    }
                    // With a target face whose container has more than one vertex attribute, each
                    // new vertex gets texture coordinates interpolated from that face, and the
                    // face's material index is looked up.
                    if (face != null &&
                        face.getContainer().getVertexAttr().Length > 1) {
                        texcoords = new float[2 * vertices.Length];
                        for (int index = 0; index < vertices.Length; ++index) {
                            org.renleza.math.Vector3Df texcoord = face.interpolateTexcoord(vertices[index]);
                            texcoords[index * 2 + 0] = texcoord.c[0];
                            texcoords[index * 2 + 1] = texcoord.c[1];
                        }
                        materialIndex = org.renleza.lib3d2.buffers.C3DMaterialUtilities.getMaterialIndex(face.getContainer().getFaces()[1], face.getIndex());
                    }
                    // Positions are flattened as x, y, z per vertex: four vertices give 12 floats,
                    // a line gives 6.
                    float[] positions = new float[3 * vertices.Length];
                    for (int index = 0; index < vertices.Length; ++index) {
                        positions[index * 3 + 0] = vertices[index].c[0];
                        positions[index * 3 + 1] = vertices[index].c[1];
                        positions[index * 3 + 2] = vertices[index].c[2];
                    }
                    bool combineShapes =
                        com.esri.tool.@internal.PushPullTool.shouldCombineShapes(options);
                    // Only a closed rectangle on a face, with shape combining turned on, is tested
                    // as a possible hole inside that face.
                    int isDonut = 0;
                    if (face != null && combineShapes && isOpen == 0) {
                        java.util.ArrayList donutVertices = new java.util.ArrayList();
                        donutVertices.addAll(java.util.Arrays.asList(vertices));
                        isDonut = com.esri.tool.@internal.PushPullTool.isDonut(face, donutVertices, this.drawingPlane.getPlaneNormal()) ? 1 : 0;
                    }
                    // The undo mark comes before the first commit, so all the states committed
                    // below are grouped into one undo step.
                    this.est.setUndoMark();
                    com.procedural.ceshape.CreateShapeState command;
                    // Face texture and material are inherited only when texcoords were computed
                    // and est.material.hasMaterial() is false; otherwise the shape is created
                    // without them.
                    if (texcoords != null && !this.est.material.hasMaterial()) {
                        org.renleza.lib3d2.buffers.IC3DMaterial material;
                        if (materialIndex < 0)
                            material = (org.renleza.lib3d2.buffers.IC3DMaterial)null;
                        else
                            material = face.getContainer()
                                .getMaterials()[materialIndex];
                        command = new CreateShapeState(this.est, positions, texcoords, material);
                    }
                    else
                        command = new CreateShapeState(this.est, positions, (float[])null, (org.renleza.lib3d2.buffers.IC3DMaterial)null);
                    this.est.commit((org.renleza.lib3d2.IShapeOperationState)command);
                    // The open flag is applied after the create state is committed, because it is
                    // set on that state's geometry.
                    if (isOpen != 0)
                        command.getGeometry().setIsClosedPolygon(false);
                    // Closes the polygon and aligns its normals against the view direction at the
                    // first vertex. The last argument is true only when combining without a hole.
                    ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(
                        this.est, command.getGeometry(),
                        this.est.getNegatedViewVectorRelative(
                            command.getGeometry().getVertexPosition(0,
                                (org.renleza.math.Vector3Df)null).c),
                        this.snapper.getSnappedGeometry(), combineShapes,
                        combineShapes && isDonut == 0);
                    this.est.commit((org.renleza.lib3d2.IShapeOperationState)state);
                    // For a hole, the new face is marked as a hole in the face it was drawn on,
                    // both looked up by their new indices in the combined geometry.
                    if (isDonut != 0 && face != null)
                        this.est.commit(
                            (org.renleza.lib3d2.IShapeOperationState)new SetHoleState(
                                state.getNewGeometry(),
                                state.getNewFaceIndex(
                                    this.snapper.getSnappedGeometry(),
                                    face.getIndex()),
                                state.getNewFaceIndex(command.getGeometry(), 0),
                                true));
                    // A shape not drawn on any face receives the material from
                    // est.material.applyMaterial instead.
                    if (face == null)
                        this.est.material.applyMaterial((org.renleza.lib3d2.IC3DIntersectableObject) state
                            .getNewGeometry().getFace(
                                state.getNewFaceIndex(
                                    command.getGeometry(), 0)));

                    this.est.convertToComposite();
                }
            }

            this.reset();
        }

        /// <summary>
        /// Returns an object-space basis for snapped geometry. Edges and faces give their own
        /// basis, a vertex gives the basis of its longest connected edge, and anything else gives
        /// null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 97, 162, 108,
            146, 113, 131, 108, 104, 147, 103, 100, 127, 1,
            112, 102, 100, 133, 131, 101, 176 })]
        internal virtual org.renleza.math.Matrix4x4f calcOrientation(org.renleza.lib3d2.IC3DIntersectableObject obj) {
            if (obj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Component) {
                org.renleza.math.Matrix4x4f basisTransformation = ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)obj)
                    .getBasisTransformation(CoordinateSystemMode.OBJECT);
                if (obj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge ||
                    obj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
                    return basisTransformation;
                if (obj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) {
                    org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex vertex = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)obj;
                    java.util.Set edgesFromVertex =
                        org.renleza.lib3d2.buffers.C3DBufferGeometry.findEdgesFromVertex(vertex.getGeometry().getComponents(), vertex);
                    // Starting at the most negative float means the first connected edge is always
                    // taken, since lengths are never negative; only a vertex with no edges yields
                    // null.
                    float maxLength = float.MinValue;
                    org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge longestEdge = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) null;
                    java.util.Iterator iterator = edgesFromVertex.iterator();
                    while (iterator.hasNext()) {
                        org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge =
                            (org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)iterator.next();
                        float length = edge.getDirection((org.renleza.math.Vector3Df)null).length();
                        if ((double)length > (double)maxLength) {
                            maxLength = length;
                            longestEdge = edge;
                        }
                    }
                    if (longestEdge != null)
                        return longestEdge.getBasisTransformation(CoordinateSystemMode.OBJECT);
                }
            }
            return (org.renleza.math.Matrix4x4f)null;
        }

        /// <summary>
        /// Snaps at the pointer and moves the extrude handle to the snap position. While idle, the
        /// extrude tool may take the event. Otherwise newPoint is updated and, after the first
        /// corner, the preview is redrawn.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 56, 130, 123,
            120, 151, 121, 163, 152, 110, 154, 105, 157, 188,
            109, 105, 159, 7, 125, 138, 191, 29, 114, 174,
            115, 176, 105, 147, 145 })]
        public override bool move(int cx, int cy, org.renleza.ui.hid.IToolOptions options) {
            // Snap targets are reset to the center target before each snap.
            this.snapTargets.snapTo(new org.renleza.lib3d2.snapper.SnapTargets.SnapTarget[1] {
                org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.CENTER
            });
            this.snapper.snap((float)cx, (float)cy, this.snapTargets, options);
            this.extrudeTool.setHandlePosition(this.snapper.getSnapPosition());
            // While idle, an extrude tool that reports it handled the move ends the call here, so
            // no rectangle logic runs.
            if (this.clickNumber == 0 &&
                this.extrudeTool.move(cx, cy, options))
                return true;

            this.extrudeTool.setHandleEnabled(this.clickNumber == 0);
            // Point source: a snapped position first; otherwise est.taldaFenTerrain while idle;
            // otherwise a projection onto the drawing plane built in start.
            if (this.snapper.getSnapPosition() != null) {
                this.newPoint.set(this.snapper.getSnapPosition());
            }
            else if (this.clickNumber == 0) {
                this.newPoint.set(this.est.taldaFenTerrain((int)cx, (int)cy, false));
            }
            else {
                this.newPoint.set(this.drawingPlane.getPositionOnPlane((float)cx, (float)cy));
            }
            if (this.clickNumber > 0) {
                // The first move after start creates the preview quad; later moves report the
                // offset from the anchor as a move or a drag.
                if (!this.moved) {
                    this.quad = this.est.createQuad(java.util.EnumSet.of(
                                                        Style.COL_SELECTION,
                                                        Style.SOLID,
                                                        Style.ALPHA40));
                    this.est.add(this.quad, this.est.RENDER_LINE);
                    this.moved = true;
                }
                else {
                    this.est.toolCursorInfo(
                        this.firstPoint,
                        this.newPoint.sub(this.firstPoint), 0.0f,
                        !this.dragged
                            ? ToolState.MOVE
                            : ToolState.DRAG);
                }
                this.setRectangle(0.0f, 0.0f, false);
                this.est.redrawScene();
            }
            else {
                // While idle, hover and handle feedback belong to the extrude tool.
                this.extrudeTool.setHoveredObject(this.snapper, options);
                this.extrudeTool.move(cx, cy, options);
            }
            // The cursor shows whether the options ask for separate faces, using the add cursor,
            // or the plain edit cursor.
            if (!com.esri.tool.@internal.PushPullTool.shouldCreateSeparateFaces(
                   options))
                this.est.setCursor(Cursor.EDIT);
            else
                this.est.setCursor(Cursor.EDIT_ADD);
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 59, 98, 111,
            110, 130, 107, 124, 136, 107 })]
        public override void drag(int cx, int cy, org.renleza.ui.hid.IToolOptions options) {
            // The extrude tool sees the drag first, and a selected handle keeps the drag for
            // itself.
            this.extrudeTool.drag(cx, cy, options);
            if (this.extrudeTool.isHandleSelected())
                return;
            org.renleza.math.Vector2Df mousePos = new org.renleza.math.Vector2Df((float)cx, (float)cy);
            // For example, pressing at (100, 100) and dragging to (106, 108) is exactly 10 pixels
            // and does not count; (107, 108) is about 10.6 pixels and does.
            if (this.startMousePos != null &&
                (double)mousePos.distance(this.startMousePos) > 10.0)
                this.dragged = true;
            this.move(cx, cy, options);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 110, 66, 140,
            144, 113, 108, 131, 105, 147, 141, 111, 141, 105,
            105, 147, 138, 168 })]
        public override bool begin(int cx, int cy, org.renleza.ui.hid.IToolOptions options) {
            // While idle, a press records the pointer position and offers the event to the extrude
            // tool. Next comes a typed 3D point if the options have one. Otherwise the first
            // corner is fixed at the point from the latest move.
            if (this.clickNumber == 0) {
                this.startMousePos = new org.renleza.math.Vector2Df((float)cx, (float)cy);
                if (this.extrudeTool.begin(cx, cy, options)) {
                    // An extrude handle took the press, so the rectangle snap is released and no
                    // corner is placed.
                    this.snapper.unsnap();
                    return true;
                }
                if (options.is3D())
                    return this.execute(options, false, false, options.xyz());
                
                this.extrudeTool.setHandleEnabled(false);
                ++this.clickNumber;
                this.start(options, cx, cy, false);
            }
            else if (options.isDoubleClick()) {
                if (options.is3D())
                    return this.execute(options, false, false, options.xyz());
                
                this.finish(options);
            }
            else
                this.finish(options);
            
            return true;
        }

        [LineNumberTable(324)]
        internal virtual bool getDragged() {
            return this.moved;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 22, 66, 143,
            122,
            106 })]
        public override void end(int cx, int cy, org.renleza.ui.hid.IToolOptions options) {
            // A release commits only after a real drag, so press-drag-release draws in one
            // gesture, while click-release waits for a second begin.
            this.extrudeTool.end(cx, cy, options);
            if (this.clickNumber > 0 && this.moved && this.dragged)
                this.finish(options);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 16, 162, 109,
            105 })]
        public override void cancel(org.renleza.ui.hid.IToolOptions options) {
            // Cancels any extrude action and discards the preview and all progress.
            this.extrudeTool.cancel(options);
            this.reset();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 10, 162, 104,
            143 })]
        public override void refresh(org.renleza.ui.hid.IToolOptions options) {
            // The base refresh runs before the extrude tool is refreshed.
            base.refresh(options);
            this.extrudeTool.refresh(options);
        }
    }
}
