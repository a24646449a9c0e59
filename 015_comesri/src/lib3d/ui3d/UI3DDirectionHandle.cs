/*
 * Models a draggable direction pointer that lies in a plane through position: one disk (two when
 * bidirectional) sits 84 pixels from the center along direction, with a line running up to the
 * disk edge. RenderNode lazily builds an outer enable node, and Render attaches or detaches the
 * disk-and-line subnode to it according to Visible, then repositions the pieces. Intersects
 * hit-tests the cursor ray against the disks and records the side that was hit in currentSide.
 * Drag then uses currentSide to re-aim direction toward the cursor on that plane.
 */
using com.esri.math;
using com.esri.tool;
using System;
using static com.esri.math.IntersectionUtilities;

namespace com.esri.lib3d.ui3d {
    /// <summary>
    /// Implements a clean 3D directional handle that is drawn along an axis. The handle
    /// starts some distance away from the handle center and connects with a circle as its indicator
    /// </summary>
    internal sealed class UI3DDirectionHandle : UI3DAbstractHandle, IRenderableHandle {
        private const float DIRECTION_LENGTH = 84;
        internal readonly Vector3Df position = new Vector3Df();
        internal readonly Vector3Df planeNormal = new Vector3Df();
        internal readonly Vector3Df direction = new Vector3Df();
        /// <summary>
        /// Remains null until the first ForcePosition, which sets it once; StartPosition and Origin
        /// both return it.
        /// </summary>
        internal Vector3Df positionStart;
        internal readonly bool bidirectional;
        /// <summary>
        /// Either 1 or -1, naming the disk last hit by Intersects; Drag reads it to decide whether
        /// to negate the new direction.
        /// </summary>
        internal float currentSide = 1;

        /// <summary>
        /// Tracks whether directionHandle is currently a child of enable, so AddChild and
        /// RemoveChild are each issued only once per state change.
        /// </summary>
        private bool enabled;

        private readonly Vector3Df tmpPos1 = new Vector3Df();
        private readonly Vector3Df tmpPos2 = new Vector3Df();
        private readonly Vector3Df tmpPos3 = new Vector3Df();
        private readonly Vector3Df tmpPos4 = new Vector3Df();

        private int enable;
        private int directionHandle;
        private int diskHandle0;
        private int diskHandle1;
        private int lineHandle;

        /// <summary>
        /// Static scratch objects shared by all instances; their contents are valid only until the
        /// next call that writes them.
        /// </summary>
        private static readonly RayPlane3DResult tmpIsect = new RayPlane3DResult();
        private static readonly Vector3Df tmpP = new Vector3Df();
        private static readonly Vector3Df tmpPlane = new Vector3Df();

        internal UI3DDirectionHandle(Editor3DState est, bool bidirectional) : base(est, null) {
            this.bidirectional = bidirectional;
        }

        internal override Vector3Df Position => position;

        internal override void ForcePosition(bool relative, Vector3Df newPosition) {
            position.Set(relative ? position.Add(newPosition) : newPosition.Clone());
            if (positionStart == null) {
                positionStart = position.Clone();
            }
        }

        internal Vector3Df Direction {
            get => direction;
            set => direction.Set(value);
        }

        internal Vector3Df PlaneNormal {
            get => planeNormal;
            set => planeNormal.Set(value);
        }

        internal override float Intersects(C3DCursor cursor, float minIsect) {
            // With planar set and fade angle 0, alpha is the angle between the view and the plane
            // divided by 5 degrees, so picking is refused when the view is within 0.5 degrees of
            // edge-on.
            if (Alpha < 0.1f) {
                return float.MaxValue;
            }
            var ray = est.GetViewRay(cursor);
            // Negating position·normal makes the plane pass through position.
            var dist = -position.Dot(planeNormal);
            if (RayPlane(ray, planeNormal, dist, tmpIsect).type != RayPlane3DResult.Type.INTERSECTING) {
                return float.MaxValue;
            }
            var scale = Scale;
            tmpP.Set(direction).MulEq(DIRECTION_LENGTH * scale).AddEq(position);
            // Dividing by scale converts the world distance into pixels, so it can be compared
            // with the pixel radius, and the returned distance is in pixels.
            var disk = tmpP.Distance(tmpIsect.point) / scale;
            // For example, a hit 6 pixels from the positive disk center, with a radius of 10,
            // returns 6 and sets currentSide to 1.
            if (disk < est.HANDLE_RADIUS.Pixel(cursor)) {
                currentSide = 1;
                return disk;
            }
            if (bidirectional) {
                tmpP.Set(direction).MulEq(-DIRECTION_LENGTH * scale).AddEq(position);
                disk = tmpP.Distance(tmpIsect.point) / scale;
                if (disk < est.HANDLE_RADIUS.Pixel(cursor)) {
                    currentSide = -1;
                    return disk;
                }
            }
            return float.MaxValue;
        }

        internal override bool Begin(C3DCursor cursor) {
            return true;
        }

        internal override void Drag(C3DCursor cursor) {
            var ray = est.GetViewRay(cursor);
            var dist = -position.Dot(planeNormal);
            if (RayPlane(ray, planeNormal, dist, tmpIsect).type != RayPlane3DResult.Type.INTERSECTING) {
                return;
            }
            // Leaves the in-plane offset from the center to the cursor hit.
            tmpIsect.point.SubEq(position);
            // An offset shorter than 0.01 gives no usable direction, so the previous direction is
            // kept rather than normalizing a near-zero vector.
            if (tmpIsect.point.LengthSquared < 0.0001f) {
                return;
            }
            direction.Set(tmpIsect.point).Normalize();
            // When the negative disk is dragged, it should follow the cursor, so the stored
            // direction must point away from it.
            if (bidirectional && currentSide < 0) {
                direction.NegateEq();
            }
            Render();
        }

        internal override void End(C3DCursor cursor) {
        }

        /// <summary>
        /// World length of one pixel at the center, so that handle geometry keeps a constant
        /// on-screen size.
        /// </summary>
        private float Scale => est.ONE_PIXEL.World(position);

        private float Alpha {
            get {
                tmpPlane.Set(planeNormal);
                tmpPlane.Normalize();
                return GetAlpha(est.GetNegatedViewVectorRelative(position), tmpPlane, true, 0);
            }
        }

        internal override int CreateRenderNodeHandle() {
            return est.CreateHandle(position, est.ONE_PIXEL);
        }

        internal override int RenderNode {
            get {
                // The nodes are built only on the first access; the returned enable node starts
                // empty, and Render attaches directionHandle once the handle is visible.
                if (enable == 0) {
                    diskHandle0 = est.CreateHandle(Vector3Df.C_ZERO, est.ONE_PIXEL);
                    diskHandle1 = bidirectional ? est.CreateHandle(Vector3Df.C_ZERO, est.ONE_PIXEL) : 0;
                    lineHandle = est.CreateLine(new[] { Style.COL_AXIS_FREE });
                    // The second disk is only created and attached for bidirectional handles.
                    if (bidirectional) {
                        directionHandle = est.CreateNode(diskHandle0, diskHandle1, lineHandle);
                    } else {
                        directionHandle = est.CreateNode(diskHandle0, lineHandle);
                    }
                    enable = est.CreateNode();
                }
                return enable;
            }
        }

        internal override bool Visible {
            set {
                base.Visible = value;
                Render();
            }
        }

        internal override bool Selected {
            get {
                Render();
                return base.Selected;
            }
        }

        /// <inheritdoc />
        public void Render() {
            if (!Visible) {
                if (enabled) {
                    est.RemoveChild(enable, directionHandle);
                    enabled = false;
                }
                return;
            }
            if (!enabled) {
                est.AddChild(enable, directionHandle);
                enabled = true;
            }
            var alpha = Alpha;
            // Below 0.1 alpha the plane is nearly edge-on, so the geometry is left where it was.
            if (alpha < 0.1f) {
                return;
            }
            var scale = Scale;
            tmpPos1.Set(direction).MulEq(DIRECTION_LENGTH * scale).AddEq(position);
            // The line stops one handle radius short of the disk center, so it ends at the rim;
            // for example, with a 10 pixel radius it reaches 74 pixels out.
            tmpPos2.Set(direction).MulEq((DIRECTION_LENGTH - est.HANDLE_RADIUS.Pixel(position)) * scale)
                    .AddEq(position);
            if (bidirectional) {
                tmpPos3.Set(direction).MulEq(-DIRECTION_LENGTH * scale).AddEq(position);
                tmpPos4.Set(direction).MulEq(-(DIRECTION_LENGTH - est.HANDLE_RADIUS.Pixel(position)) * scale)
                        .AddEq(position);
            }
            est.SetHandle(diskHandle0, tmpPos1, est.HANDLE_RADIUS);
            if (bidirectional) {
                est.SetHandle(diskHandle1, tmpPos3, est.HANDLE_RADIUS);
            }
            // A bidirectional line spans from rim to rim through the center, while a one-sided
            // line starts at position.
            est.SetPoints(lineHandle, new[] { bidirectional ? tmpPos4 : position, tmpPos2 });
        }

        public override void Dispose() {
            // directionHandle is disposed on its own only while it is detached from enable; when
            // it is attached, only enable is passed to est.Dispose.
            if (enable != 0 && !enabled) {
                est.Dispose(ref directionHandle, true);
            }
            est.Dispose(ref enable, true);
            base.Dispose();
        }

        internal override Vector3Df StartPosition => positionStart;

        internal override Vector3Df Origin => positionStart;
    }
}
