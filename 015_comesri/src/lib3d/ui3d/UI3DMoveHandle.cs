/*
 * Draggable handle for one move axis. It is drawn as a line along the axis, or as a point for
 * FREE. Begin hit-tests the cursor, renders the handle and echoes BEGIN. Each Drag recomputes the
 * handle ends from the transform, intersects the cursor ray with a plane or takes a snap point,
 * converts the result to local space and moves the shared transform's translation. End echoes the
 * final state. The handle ends and snapDelta persist across calls.
 */
extern alias comlib;

namespace com.esri.lib3d.ui3d;
using C3DCursor = com.esri.tool.C3DCursor;
using Editor3DState = com.esri.tool.Editor3DState;
using IViewportSupport = com.esri.tool.IViewportSupport;
using static com.esri.math.Matrix4x4fExtensions;
using SnapTypes = com.esri.lib3d.snapper.SnapTargets;
using SnapType = com.esri.tool.SnapType;
using ToolState = com.esri.tool.ToolState;
using Style = com.esri.tool.Style;
using Vector3Df = comlib::com.esri.math.Vector3Df;
using AbstractSnapper = com.esri.lib3d.snapper.AbstractSnapper;
using GeometryUtilities = com.esri.math.GeometryUtilities;
using IntersectionUtilities = com.esri.math.IntersectionUtilities;
using MathUtilities = com.esri.math.MathUtilities;

/// <summary>
/// A visually represented, intersectable and draggable handle. </summary>
internal class UI3DMoveHandle : UI3DAbstractHandle, IRenderableHandle
{
    /// <summary>
    /// Static scratch vectors, so every instance shares them.
    /// </summary>
    private static readonly Vector3Df[] tmpVecsIntersects = [new Vector3Df(), new Vector3Df(), new Vector3Df()];

    protected internal UI3DMoveAxis axis;
    private Vector3Df snapDelta;
    private int visibilityNode, renderNode;

    private readonly C3DSize axisLength;

    protected internal readonly Vector3Df handleS = new();
    protected internal readonly Vector3Df handleE = new();
    private readonly Vector3Df handleD = new();

    internal UI3DMoveHandle(Editor3DState est, UI3DAbstractComponent component, UI3DMoveAxis axis) : base(est, component)
    {
        // The axis length is 0 pixels in stereo view, 32 for the OFFSET axis and 128 for any other
        // axis.
        axisLength = new C3DSize(est, est.ViewMode == IViewportSupport.Mode.STEREO ? 0 : (axis == UI3DMoveAxis.OFFSET ? 32 : 128), C3DSize.Unit.PIXEL);
        this.axis = axis;
        this.visibilityNode = est.CreateNode([]);
    }

    internal override bool IsStereoAware => axis == UI3DMoveAxis.FREE;

    internal override float Intersects(C3DCursor cursor, float minIsect)
    {
        // First a cheap screen test: the projected handle end must lie within half the handle
        // size, in pixels, of the cursor. Only then is the 3D ray distance computed. Otherwise
        // float.MaxValue signals a miss.
        if (est.TaldaFenViewport(handleE).Distance(cursor.cursor2D.X, cursor.cursor2D.Y) < est.HANDLE_SIZE.Pixel(cursor) * .5f)
        {
            C3DRay viewRay = est.GetViewRay(cursor);
            var tmp = tmpVecsIntersects;
            // These assignments replace the first two slots with references to the ray's own
            // vectors; they do not copy into them.
            tmp[0] = viewRay.direction;
            tmp[1] = viewRay.origin;
            Vector3Df d = tmp[0];
            Vector3Df p = tmp[1];
            return IntersectionUtilities.PointRayDistance(handleE, d, d.Add(p, tmp[2]));
        }
        return float.MaxValue;
    }

    protected float AlphaWithVisibilityAndThresholdCheck
    {
        get
        {
            if (!Visible)
            {
                return 0.0f;
            }
            float alpha = axis.GetAlpha(est, this);

            // Alpha below 0.1 counts as invisible, so CanBeIntersected is false for faint handles.
            return alpha < 0.1f ? 0.0f : alpha;
        }
    }

    protected bool CanBeIntersected => AlphaWithVisibilityAndThresholdCheck != 0.0f;

    /// <summary>
    /// {@inheritDoc} </summary>
    internal override void Drag(C3DCursor cursor)
    {
        // The handle ends are recomputed before use, so the plane passes through the current
        // handle end.
        CalcHandle(est, handleS, handleE);
        DirectionToWorld(axis.direction, handleD);
        var cursor2D = est.NewCursor2D(false, cursor, cursor.cursor2D);
        Vector3Df intersection;
        if (axis != UI3DMoveAxis.FREE)
        {
            // construct a plane with normal in axis direction and through handle end.
            var tmpVec = est.NegatedViewVector;
            // The double cross product gives a vector perpendicular to the axis, built from the
            // view direction. The plane therefore contains the axis line, and its offset puts it
            // through handleE.
            tmpVec.Cross(handleD, tmpVec);
            tmpVec.Cross(handleD, tmpVec);
            float distance = -tmpVec.Dot(handleE);
            if (cursor.DidSnapTo(SnapType.GRID))
            {
                // The grid-snapped point is projected onto the axis through handleS. Adding the
                // handle offset makes it comparable with handleE.
                intersection = GeometryUtilities.ClosestPointOnLine(handleS, axis.direction, cursor.SnapOrCursor3D).Add(handleE.Sub(handleS, null));
            }
            else
            {
                // intersect cursor ray with plane.
                intersection = est.IntersectCursorRayWithPlane(cursor2D, tmpVec, distance);
            }
            // A null result, for example a ray that does not meet the plane, skips this drag step.
            if (intersection == null)
            {
                return;
            }
            // The movement relative to the handle end is projected onto the axis and added to the
            // current translation. Example: axis (1,0,0) and local movement (3,2,0) give dist 3,
            // so T grows by (3,0,0).
            _ = intersection.Sub(handleE, intersection);
            DirectionToLocalSpace(intersection, intersection);
            float dist = axis.direction.Dot(intersection);
            _ = intersection.Set(axis.direction);
            _ = intersection.Scale(dist);
            _ = intersection.Add(Transform.T, intersection);

            Transform.Translate(intersection, axis.direction);
            snapDelta = null;
        }
        else if (!component.Root.HasNonZeroExtent && cursor2D.DidSnap)
        {
            // This branch applies only for a FREE handle, when the root has zero radius and the
            // cursor snapped. The handle then jumps to the snapped position in local space.
            Vector3Df tmp = PointToLocalSpace(AbstractSnapper.SnapPosition(est.Snap(cursor2D.SnapOrCursor3D, C3DCursor.SnapTypesForSnapTargets(DefaultSnapTargets))),
                    null);
            // The offset between the old translation and the first snapped point is stored once.
            // The next unsnapped drag step adds it back and clears it.
            if (snapDelta == null)
            {
                snapDelta = new Vector3Df(Transform.T);
                _ = snapDelta.Sub(tmp, snapDelta);
            }
            Transform.Translate(tmp, Vector3Df.C_ZERO);
        }
        else
        {
            // A free drag uses the plane through handleE whose normal is the handle direction.
            float distance = -handleD.Dot(handleE);
            intersection = cursor.DidSnapTo(SnapType.GRID) ? cursor.SnapOrCursor3D : est.IntersectCursorRayWithPlane(cursor2D, handleD, distance);
            if (intersection == null)
            {
                return;
            }
            _ = intersection.Sub(handleE, intersection);
            DirectionToLocalSpace(intersection, intersection);
            _ = intersection.Add(Transform.T, intersection);
            if (snapDelta != null)
            {
                _ = intersection.Add(snapDelta, intersection);
            }
            snapDelta = null;
            Transform.Translate(intersection, handleD);
        }
        var diff = Transform.T.Sub(Transform.Origin, null);
        // Example: axis (1,0,0) and diff (3,4,0) give 3*5 = 15. FREE always echoes 0.
        float axisdist = axis == UI3DMoveAxis.FREE ? 0 : axis.direction.Dot(diff);
        Echo(est, Transform.T, axisdist * diff.Length, Transform, ToolState.DRAG);
        est.HideSnapOverlay();
    }

    /// <summary>
    /// {@inheritDoc} </summary>
    internal override void End(C3DCursor cursor)
    {
        // Without a root, END is echoed with a zero translation and no transform.
        if (component.Root != null)
        {
            Echo(est, Transform.T, 0.0f, Transform, ToolState.END);
        }
        else
        {
            Echo(est, Vector3Df.C_ZERO, 0.0f, null, ToolState.END);
        }
    }

    /// <summary>
    /// start becomes the translation in world space. end is the axis position scaled by the world
    /// size of the axis length, rotated by R about x, y and z in that order, offset by the
    /// translation and then taken to world space.
    /// </summary>
    internal virtual void CalcHandle(Editor3DState tcb, Vector3Df start, Vector3Df end)
    {
        var trn = Translation;
        _ = PointToWorld(trn, start);
        _ = axis.position.Mul(axisLength.World(start), end);

        Matrix4x4f tmpMatrix = new();
        Matrix4x4f operatorTransform = Matrix4x4f.Identity();
        var rxyz = Transform.R;
        _ = operatorTransform.Rotate(MathUtilities.ToRadians(rxyz.c[0]), 1.0d, 0.0d, 0.0d, tmpMatrix);
        _ = operatorTransform.Rotate(MathUtilities.ToRadians(rxyz.c[1]), 0.0d, 1.0d, 0.0d, tmpMatrix);
        _ = operatorTransform.Rotate(MathUtilities.ToRadians(rxyz.c[2]), 0.0d, 0.0d, 1.0d, tmpMatrix);
        _ = operatorTransform.Multiply3v(end, end);
        _ = end.Add(trn, end);
        _ = PointToWorld(end, end);
    }

    internal virtual void SetStyle(Style style)
    {
        if (axis != UI3DMoveAxis.FREE)
        {
            est.SetStyle(renderNode, style);
        }
    }

    /// <summary>
    /// {@inheritDoc} </summary>
    internal override bool Begin(C3DCursor cursor)
    {
        // The handle is rendered and BEGIN is echoed even on a miss. Only the return value reports
        // whether the cursor hit.
        float dist = Intersects(cursor, float.MaxValue);
        Render();
        // for any moved handle, send BEGIN.
        Echo(est, Transform.T, 0.0f, Transform, ToolState.BEGIN);
        est.HideSnapOverlay();
        return dist < float.MaxValue;
    }

    internal override int CreateRenderNodeHandle()
    {
        // FREE gets a point handle, OFFSET a large gizmo line and any other axis a plain line, all
        // coloured from the axis.
        _ = renderNode = axis == UI3DMoveAxis.FREE ? est.CreateHandle(new Vector3Df(), est.ONE_PIXEL, true) : (axis == UI3DMoveAxis.OFFSET ? est.CreateLine(Style.GIZMO_LARGE)
                : est.CreateLine([]));
        est.SetStyle(renderNode, axis.color);
        return renderNode;
    }

    internal virtual SnapTypes DefaultSnapTargets => new DefSnapTargets(est);

    internal sealed class DefSnapTargets : SnapTypes
    {
        private readonly Editor3DState est;
        /// <summary>
        /// Snaps to shapes, rejecting objects that the root reports as self-intersecting.
        /// </summary>
        internal DefSnapTargets(Editor3DState est) : base(null, [SnapTypes.SnapTarget.SHAPE, SnapTypes.SnapTarget.ALLOW_DISABLE]) => this.est = est;

        internal override bool IsValidObject(IC3DIntersectableObject obj) => !est.UIRoot.IsSelfIntersecting(obj);
    }

    /// <summary>
    /// Exposes the parent node that the render node is attached to and detached from, not the line
    /// or handle node itself.
    /// </summary>
    internal sealed override int RenderNode => visibilityNode;

    internal virtual bool NeedsRendering => component.Root.HasSelection;

    /// <summary>
    /// {@inheritDoc} </summary>
    public virtual void Render()
    {
        if (!NeedsRendering)
        {
            return;
        }
        CalcHandle(est, handleS, handleE);
        if (axis == UI3DMoveAxis.FREE)
        {
            est.SetHandle(renderNode, handleE, est.HANDLE_SIZE);
        }
        else
        {
            est.SetPoints(renderNode, [handleE, handleS]);
        }
    }

    /// <summary>
    /// {@inheritDoc} </summary>
    internal override bool Visible
    {
        set
        {
            // Acts only on an actual change. The render node is created lazily on the first show
            // and then reused.
            if (Visible != value)
            {
                base.Visible = value;
                if (value)
                {
                    if (renderNode == 0)
                    {
                        renderNode = CreateRenderNodeHandle();
                    }
                    est.AddChild(visibilityNode, renderNode);
                    est.HideSnapOverlay();
                }
                else
                {
                    est.SetStyle(renderNode, -49153, 49152); // clear hover flag and "don't mask" flag.
                    est.RemoveChild(visibilityNode, renderNode);
                }
            }
        }
    }

    public override void Dispose()
    {
        // visibilityNode is passed by reference so the state can release and reset it.
        est.Dispose(ref visibilityNode, true);
        base.Dispose();
    }

    internal virtual UI3DMoveAxis Axis => axis;

    internal virtual Vector3Df Translation
    {
        get
        {
            return Transform.T;
        }
        set
        {
            Transform.T = value;
        }
    }

    internal override Vector3Df Position => handleS;

    internal override void ForcePosition(bool relative, Vector3Df newPosition)
    {
        // Only handleE moves, and the next CalcHandle overwrites it.
        _ = handleE.Set(relative ? newPosition.Add(handleE) : newPosition);
    }

    internal override Vector3Df StartPosition => handleS;

    internal override Vector3Df Origin => component.Transform.Origin;

    /// <summary>
    /// {@inheritDoc} </summary>
    public override string ToString()
    {
        return $"{axis} {handleE.ToString("F2")} {est.ToNode(RenderNode)}";
    }
}
