/*
 * Provides a move gizmo with one free snap handle and three axis handles, each reading the
 * position kept on the component. Beginning a drag on any handle hides the snap handle through
 * DragVisibility, and ending it shows the handle again. The snap handle follows the snapped world
 * point under the cursor, axis handles move by the change in their own translation, and the snap
 * handle is hit-tested as a sphere 12 pixels in radius.
 */
using System;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.ui3d
{
    sealed internal class MoveSnapComponent : UI3DAbstractComponent
    {
        private Vector3Df position;

        internal readonly SnapTargets snapTargets;
        private bool dragVisibility = true;

        internal MoveSnapComponent(Editor3DState est, SnapTargets snapTargets, bool addHandles)
            : base(est, null)
        {
            this.snapTargets = snapTargets;
            if (addHandles)
                CreateHandles();
        }

        internal void CreateHandles()
        {
            CreateHandle<MoveSnapHandle>(new MoveSnapHandle(est, this, UI3DMoveAxis.SNAP), Style.NULL, false);
            CreateHandle<MoveSnapHandle>(new MoveSnapHandle(est, this, UI3DMoveAxis.X), Style.NULL, false);
            CreateHandle<MoveSnapHandle>(new MoveSnapHandle(est, this, UI3DMoveAxis.Y), Style.NULL, false);
            CreateHandle<MoveSnapHandle>(new MoveSnapHandle(est, this, UI3DMoveAxis.Z), Style.NULL, false);
        }

        internal override UI3DAbstractHandle PickHandle(C3DCursor cursor)
        {
            return IntersectAllHandles(cursor);
        }

        internal Vector3Df Position
        {
            set { position = value; }
            get { return position; }
        }

        internal override bool HandlesVisible { set { base.HandlesVisible = value; } }

        internal bool DragVisibility
        {
            set { dragVisibility = value; }
            get { return dragVisibility; }
        }
    }

    internal class MoveSnapHandle : UI3DMoveHandle
    {
        /// <summary>
        /// Twelve pixels, converted to world units at the handle centre for hit tests.
        /// </summary>
        private readonly C3DSize handleScreenRadius;

        internal MoveSnapHandle(Editor3DState est, MoveSnapComponent component, UI3DMoveAxis axis) : base(est, component, axis)
        {
            this.handleScreenRadius = new C3DSize(est, 12, C3DSize.Unit.PIXEL);
        }

        internal override bool NeedsRendering
        {
            get
            {
                var c = (MoveSnapComponent)component;
                // Nothing renders without a position or while handles are hidden; the snap handle
                // is also hidden during a drag.
                return c.Position != null && c.HandlesVisible && (!ReferenceEquals(axis, UI3DMoveAxis.SNAP) || c.DragVisibility);
            }
        }
        
        internal override bool Begin(C3DCursor cursor)
        {
            var res = base.Begin(cursor);
            ((MoveSnapComponent)component).DragVisibility = false;
            return res;
        }

        internal virtual Vector3Df Drag(C3DCursor cursor, Vector3Df pos)
        {
            var t = component.Transform;
            if (axis.snap)
            {
                Vector3Df snapped;
                {
                    var vs = cursor.vps as ViewportSupportCamera;
                    if (vs != null)
                        snapped = vs.CheckWorldPoint(est.TaldaFenWorld(cursor, ((MoveSnapComponent)component).snapTargets));
                    else
                        snapped = cursor.SnapOrCursor3D;
                }
                // A failed pick keeps the incoming position.
                if (snapped == null) snapped = pos;

                // The offset from the transform origin to the snapped point becomes the
                // translation in local space; the conversion writes into delta in place.
                var delta = snapped.Sub(t.Origin, null);
                component.DirectionToLocalSpace(delta, delta);
                Translation = delta;
                return snapped;
            }
            else
            {
                // Translation is copied before the base drag so the difference measures only this
                // step, which is turned into a world direction and added to pos.
                var o = new Vector3Df(Translation);
                Drag(cursor);
                var delta = Translation.Sub(o, null);
                component.DirectionToWorld(delta, delta);
                return pos.Add(delta);
            }
        }

        internal override void End(C3DCursor cursor)
        {
            base.End(cursor);
            ((MoveSnapComponent)component).DragVisibility = true;
        }

        internal override float Intersects(C3DCursor cursor, float minIsect)
        {
            // MaxValue means no hit.
            if (!((MoveSnapComponent)component).HandlesVisible || component.Root == null) return float.MaxValue;

            if (!axis.snap)
                return base.Intersects(cursor, minIsect);

            var ray = est.GetViewRay(cursor);
            CalcHandle(est, start, end);
            var r = handleScreenRadius.World(start);
            // Projects the centre onto the ray: d is its parameter along the ray, p the nearest
            // ray point and ps the centre's distance from the ray.
            var d = start.Sub(ray.origin, null).Dot(ray.direction);
            var p = ray.origin.Add(ray.direction.Mul(d));
            var ps = p.Distance(start);
            if (ps < r)
            {
                // a is half the chord, sqrt(r² - ps²), so d - a is where the ray enters the
                // sphere; with r 2 and ps 1.2 the sine term is 0.8 and a is 1.6.
                var a = r * MathF.Sin(MathF.Acos(ps / r));
                return d - a;
            }
            else
            {
                return float.MaxValue;
            }
        }

        internal override Vector3Df Position
        {
            get { return ((MoveSnapComponent)component).Position; }
        }

        /// <summary>
        /// enabled tells whether the scene node identified by handle currently exists.
        /// </summary>
        internal bool enabled = false;
        internal int handle = 0;

        /// <summary>
        /// Scratch vectors shared by every MoveSnapHandle; CalcHandle refills them before use.
        /// </summary>
        private static readonly Vector3Df start = new Vector3Df();
        private static readonly Vector3Df end = new Vector3Df();

        public override void Render()
        {
            if (!NeedsRendering)
            {
                if (enabled)
                {
                    est.RemoveSceneNode(handle);
                    enabled = false;
                }
                return;
            }
            if (axis.snap)
            {
                var alpha = axis.GetAlpha(est, this);
                // A nearly transparent handle is skipped but keeps its scene node.
                if (alpha < 0.1f) return;
                var color = UI3DAbstractComponent.CalcColor(axis.color, alpha, true, Selected, axis.planar);
                // The scene node is created once on first snap render and removed when the handle
                // renders as an axis or is hidden. The enabled flag tracks which state it is in.
                if (!enabled)
                {
                    handle = est.CreateHandle(start, handleScreenRadius, false);
                    est.AddSceneNode(handle);
                    enabled = true;
                }

                RenderSnap(color, handleScreenRadius);
            }
            else
            {
                if (enabled)
                {
                    est.RemoveSceneNode(handle);
                    enabled = false;
                }

                base.Render();
            }
        }

        internal virtual void RenderSnap(Style[] color, C3DSize size)
        {
            // Moves and restyles the existing scene node; it does not create one.
            if (Position == null) return;
            CalcHandle(est, start, end);
            est.SetHandle(handle, start, size);
            est.SetStyle(handle, color);
        }
    }
}
