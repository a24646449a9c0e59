/*
 * Implements a drag handle that moves the manipulator root's translation along one axis, on a
 * plane, or freely. calcHandle places the handle in render space, from the root translation to a
 * point LENGTH units along the axis position, scaled by getUniformScale. intersects tests the view
 * ray against a disc or a box in local space and, on a box hit, records the pixel offset from
 * cursor to handle end; drag adds that offset to every cursor position. drag projects the cursor
 * onto a plane through the handle end, turns the result into a local translation and writes it to
 * the root transform, trying the snapper for free moves only when the root has no extent. end
 * echoes the final transform and calls unsnap.
 */
using System;
using System.Runtime.CompilerServices;

namespace org.renleza.lib3d2.ui3d
{
    using Vector3Df = org.renleza.math.Vector3Df;
    using IToolOptions = org.renleza.ui.hid.IToolOptions;
    using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;
    using OverlapUtilities = org.renleza.math.OverlapUtilities;
    using IntersectionUtilities = org.renleza.math.IntersectionUtilities;

	internal abstract class UI3DMoveHandleX : UI3DAbstractHandle
	{
		private const float LENGTH = 128f;

        static UI3DMoveHandleX()
        {
            S = 16f;
        }

        /// <summary>
        /// Handle box size before the uniform scale is applied; 16 until a constructor overwrites
        /// it.
        /// </summary>
        protected internal static float S;

		/// <summary>
		/// Radius, before uniform scaling, of the disc that a planar handle's hit test accepts.
		/// </summary>
		public const float PLANAR_RAD = 25f;

		internal readonly UI3DMoveAxis axis;

		/// <summary>
		/// Pixel offset from the cursor to the projected handle end, set when intersects reports a
		/// box hit and added to each drag position.
		/// </summary>
		private int offsetX;

		private int offsetY;

		/// <summary>
		/// Start and end of the handle in render space, recomputed by calcHandle at every hit test
		/// and drag.
		/// </summary>
		protected internal Vector3Df handleS = new Vector3Df();

		protected internal Vector3Df handleE = new Vector3Df();

		private Vector3Df handleD = new Vector3Df();

        /// <summary>
        /// Working vectors overwritten on each call; their values carry no meaning from one call to
        /// the next.
        /// </summary>
        private Vector3Df vpTo = new Vector3Df();

        private Vector3Df origin = new Vector3Df();

        private Vector3Df dir = new Vector3Df();

        /// <summary>
        /// Normal of the plane used by the planar hit test; this class never changes it.
        /// </summary>
        private Vector3Df up = new Vector3Df(0, 1, 0);

        private IntersectionUtilities.RayPlane3DResult isect = new IntersectionUtilities.RayPlane3DResult();

        private Vector3Df center = new Vector3Df();

        private float[] halfSizes = new float[3];

		private Vector3Df p2 = new Vector3Df();

	    protected internal IToolCallback tcb;

		/// <summary>
		/// Root translation minus the snap position, taken when a snap run begins; null otherwise.
		/// The next free move that does not snap adds it once and then clears it.
		/// </summary>
		private Vector3Df snapDelta;

		/// <summary>
		/// start gets the root translation in render space; end is the axis position scaled by
		/// LENGTH times the scale at start, plus the translation, then converted, e.g. position
		/// (1,0,0) and scale 0.5 give translation plus (64,0,0) before conversion.
		/// </summary>
		internal virtual void calcHandle(IToolCallback tcb, Vector3Df start, Vector3Df end)
		{
			Vector3Df vector3Df = this.component.getRoot().getTransform().t();
			this.pointToRenderSpace(vector3Df, start);
			this.axis.position.scale((float)(LENGTH * UI3DAbstractHandle.getUniformScale(tcb, start)), end);
			end.add(vector3Df, end);
			this.pointToRenderSpace(end, end);
		}

		public UI3DMoveHandleX(IToolCallback tcb, UI3DAbstractComponent component, UI3DMoveAxis axis)
            : base(component)
		{
			this.axis = axis;
			this.tcb = tcb;
            if (tcb != null)
            {
                // S is static, so each constructor given a callback overwrites it for every handle
                // with the latest getHandleSize value.
                S = tcb.getHandleSize();
            }
		}

        public override float intersects(int x, int y, float minIsect)
		{
			// A handle with alpha below 0.1 cannot be picked; float.MaxValue means no hit.
			if (this.axis.getAlpha(this.tcb, this) < 0.1f)
			{
                return float.MaxValue;
			}
			tcb.getViewRay(x, y, origin, dir);
			// The ray is moved into local space, where the handle geometry below is defined.
			pointToLocalSpace(origin, origin);
			directionToLocalSpace(dir, dir);
            calcHandle(tcb, handleS, handleE);
			float uniformScale = UI3DAbstractHandle.getUniformScale(this.tcb, this.handleS);
			if (this.axis.planar)
			{
				return (IntersectionUtilities.rayPlane(origin, dir, up, 0f, isect).type == IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING && isect.point.length() < (float)((float) PLANAR_RAD * uniformScale)) ? 1f : float.MaxValue;
			}
            this.axis.position.scale((float)LENGTH * uniformScale, center);
            // The box starts as a cube of half-size S/2 times scale; for ordinals below 3 it is
            // doubled along the axis and pushed outward by S times scale, e.g. S=16, scale 1,
            // position (1,0,0): half-sizes (16,8,8), center x 128+16=144.
            this.halfSizes[0] = (this.halfSizes[1] = (this.halfSizes[2] = (float)(0.5f * (float)S * uniformScale)));
			if (this.axis.ordinal() < 3)
			{
                this.halfSizes[this.axis.ordinal()] = (float)this.halfSizes[this.axis.ordinal()] * 2;
                this.center.c[this.axis.ordinal()] = (float)this.center.c[this.axis.ordinal()] + (float)((float)S * uniformScale);
			}

			// p2 is a second point on the ray, so rayBox3D receives the ray as two points.
			this.origin.add(this.dir, this.p2);
            if (OverlapUtilities.rayBox3D(this.center.c, this.halfSizes, this.origin.c, this.p2.c))
            {
                // Projects the handle end into the viewport and keeps its distance from the cursor
                // in whole pixels.
                tcb.taldaFenViewport(handleE, vpTo);
				this.offsetX = IKVM.Runtime.ByteCodeHelper.f2i(this.vpTo.c[0]) - x;
				this.offsetY = IKVM.Runtime.ByteCodeHelper.f2i(this.vpTo.c[1]) - y;
                // A hit returns the box center's dot product with the view vector as its depth.
                return -this.tcb.getNegatedViewVector().dot(this.center);
            }
            return float.MaxValue;
		}

		public override void drag(int x, int y, IToolOptions options)
		{
			calcHandle(tcb, handleS, handleE);
			this.directionToRenderSpace(this.axis.direction, this.handleD);
			// Adding the grab offset makes the handle end, not the cursor, follow the pointer.
			x += this.offsetX;
			y += this.offsetY;
			if (this.axis != UI3DMoveAxis.FREE)
			{
                // Crossing the view vector with the axis twice gives a normal perpendicular to the
                // axis that lies in the plane of axis and view, so the drag plane contains the
                // axis.
                Vector3Df planeNormal = this.tcb.getNegatedViewVector();
                planeNormal.cross(this.handleD, planeNormal);
                planeNormal.cross(this.handleD, planeNormal);
                // Plane offset chosen so that the plane passes through handleE.
                float num = -planeNormal.dot(this.handleE);
                Vector3Df v = this.tcb.taldaFenRenderCoordinatesPlanar(x, y, planeNormal, num);
                // No cursor hit on the plane (null) leaves the transform unchanged.
                if (v == null)
				{
					return;
				}
				v.sub(this.handleE, v);
				this.directionToLocalSpace(v, v);
                // Only the part of the offset along the axis direction is kept, e.g. a local
                // offset (3,2,0) with direction (1,0,0) becomes (3,0,0).
                float num2 = this.axis.direction.dot(v);
				v.set(this.axis.direction);
                v.scale(num2);
				v.add(this.component.getRoot().getTransform().t(), v);
				this.component.getRoot().getTransform().t(x, y, v, this.axis.direction);
				this.snapDelta = null;
			}
			else
			{
				// Snapping is tried only for free moves, and only when the root has no extent.
				if (!this.component.getRoot().hasNonZeroExtent() && this.getSnapper(tcb).snap(options.isAlternative(), x, y, this.getDefaultSnapTargets()))
				{
					Vector3Df v2 = this.pointToLocalSpace(this.getSnapper(tcb).getSnapPosition(), null);
					if (this.snapDelta == null)
					{
						// Recorded once per snap run, on its first snapped drag.
						this.snapDelta = new Vector3Df(this.component.getRoot().getTransform().t());
						this.snapDelta.sub(v2, this.snapDelta);
					}
					this.component.getRoot().getTransform().t(x, y, v2, Vector3Df.ZERO);
				}
				else
				{
					// Free moves use the plane through handleE whose normal is handleD.
					float num3 = -this.handleD.dot(this.handleE);
					Vector3Df v3 = this.tcb.taldaFenRenderCoordinatesPlanar(x, y, this.handleD, num3);
					if (v3 == null)
					{
						return;
					}
					v3.sub(this.handleE, v3);
					this.directionToLocalSpace(v3, v3);
					v3.add(this.component.getRoot().getTransform().t(), v3);
					if (this.snapDelta != null)
					{
						v3.add(this.snapDelta, v3);
					}
					this.snapDelta = null;
					this.component.getRoot().getTransform().t(x, y, v3, this.handleD);
				}
			}
            // For axis moves the echoed value is the displacement's projection on the axis times
            // its length, e.g. 2 units along (1,0,0) gives 2·2=4; free moves echo 0.
            Vector3Df v4 = this.component.getRoot().getTransform().t().sub(this.component.getRoot().getTransform().getOrigin());
			float num4 = (this.axis != UI3DMoveAxis.FREE) ? this.axis.direction.dot(v4) : 0f;
			this.echo(this.tcb, this.component.getRoot().getTransform().t(), (float)(num4 * v4.length()), this.component.getRoot().getTransform(), IToolCallback.ToolState.DRAG);
        }

		public override void end(int x, int y, IToolOptions options)
		{
			// Echoes the final translation with a value of 0, then releases the snapper.
			this.echo(tcb, this.component.getRoot().getTransform().t(), 0f, this.component.getRoot().getTransform(), IToolCallback.ToolState.END);
			this.getSnapper(tcb).unsnap();
		}

		/// <summary>
		/// Subclasses supply the snapper and default targets that free drags use.
		/// </summary>
		protected internal abstract ISnapper getSnapper(IToolCallback itc);

		protected internal abstract ISnapper.SnapTargets getDefaultSnapTargets();
	}
}
