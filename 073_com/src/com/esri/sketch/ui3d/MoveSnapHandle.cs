/*
 * Provides a 3D move handle that, on a snapping axis, moves its component to a world point picked
 * against the component's current snap targets, and otherwise falls back to the base handle's axis
 * drag. During a gesture, begin hides the component's drag marker, drag turns the screen point
 * into a new local translation and returns the resulting world position, and end restores the
 * marker and clears editor snapping. Snapping handles are drawn as a sphere created lazily in
 * render and removed once the axis stops snapping. The four static vectors are scratch space
 * shared by all instances, so their contents hold only for the duration of one call.
 */
using com.esri.tool.@internal;
using com.procedural.ceui.tools;
using IKVM.Attributes;
using java.util;
using org.renleza.lib3d2.trans;
using org.renleza.lib3d2.ui.tools;
using org.renleza.lib3d2.ui3d;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.esri.sketch.ui3d
{
	public class MoveSnapHandle : UI3DMoveHandle
	{
		[LineNumberTable(new byte[]
		{
			159,
			135,
			66,
			109,
			127,
			0,
			44
		})]
		protected internal override bool needsRendering()
		{
			MoveSnapComponent moveSnapComponent = (MoveSnapComponent)component;
			// Besides a position and a visible handle, the SNAP axis also needs the component's
			// drag visibility, which begin clears and end sets again, so that axis is hidden while
			// a drag is in progress.
			return moveSnapComponent.getPosition() != null && moveSnapComponent.isAnyHandleVisible() && (axis != UI3DMoveAxis.SNAP || moveSnapComponent.isDragVisibile());
		}

		[Signature("(Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;F)V")]
		[LineNumberTable(new byte[]
		{
			159,
			113,
			130,
			105,
			98,
			151,
			127,
			25,
			124,
			117
		})]
		protected internal virtual void renderSnap(EnumSet color, float scale)
		{
			if (getPosition() == null)
			{
				return;
			}

			// calcHandle fills the shared start and endPoint vectors, and the sphere is then
			// placed at start; each style in the set is applied to the same handle in turn.
			calcHandle(est, start, endPoint);
			est.setHandle(handle, start.c[0], start.c[1], start.c[2], scale);
			Iterator iterator = color.iterator();
			while (true)
			{
				if (!iterator.hasNext())
				{
					break;
				}
				org.renleza.lib3d2.ui.tools.IToolCallback.Style style = (org.renleza.lib3d2.ui.tools.IToolCallback.Style)iterator.next();
				est.setStyle(handle, style);
			}
		}

		[LineNumberTable((ushort)128)]
		public virtual Vector3Df getPosition()
		{
			return ((MoveSnapComponent)component).getPosition();
		}

		[LineNumberTable(new byte[]
		{
			159,
			137,
			162,
			236,
			59,
			236,
			70
		})]
		public MoveSnapHandle(Editor3DState est, MoveSnapComponent component, UI3DMoveAxis axis) : base(est, component, axis)
		{
			handleScreenRadius = DEFAULT_SPHERE_SIZE;
		}

		[LineNumberTable(new byte[]
		{
			159,
			134,
			162,
			106,
			116
		})]
		public override void begin(int x, int y, IToolOptions options)
		{
			base.begin(x, y, options);
			((MoveSnapComponent)component).setDragVisibility(false);
		}

		[LineNumberTable(new byte[]
		{
			159,
			132,
			66,
			146,
			110,
			127,
			2,
			105,
			110,
			111,
			104,
			163,
			114,
			107,
			111,
			113
		})]
		public virtual Vector3Df drag(int x, int y, Vector3Df pos, IToolOptions options)
		{
			C3DUI3DTransform root = component.getRoot().getTransform();
			Vector3Df vector3Df;
			if (axis.snap)
			{
				// If the pick finds no point, the caller's pos is used, so a snap drag never
				// returns null.
				vector3Df = ToolUtilities.checkedScreenToWorldPoint(est, x, y, ((MoveSnapComponent)component).currentSnapTargets, options);
				if (vector3Df == null)
				{
					vector3Df = pos;
				}
				// The point is made relative to the root origin and rotated into local space
				// before it is stored as the translation.
				Vector3Df vector3Df2 = vector3Df.sub(root.getOrigin());
				component.directionToLocalSpace(vector3Df2, vector3Df2);
				setTranslation(vector3Df2);
			}
			else
			{
				// The translation is copied before the base drag changes it; for example, old
				// (1,0,0) and new (3,0,0) give a local delta of (2,0,0), which is rotated into
				// render space and added to pos.
				Vector3Df vector3Df3 = new Vector3Df(getTranslation());
				drag(x, y, options);
				Vector3Df vector3Df4 = getTranslation().sub(vector3Df3);
				component.directionToRenderSpace(vector3Df4, vector3Df4);
				vector3Df = pos.add(vector3Df4);
			}
			return vector3Df;
		}

		[LineNumberTable(new byte[]
		{
			159,
			127,
			66,
			106,
			114,
			110
		})]
		public override void end(int x, int y, IToolOptions options)
		{
			base.end(x, y, options);
			((MoveSnapComponent)component).setDragVisibility(true);
			// Clears any snap state left in the editor once the gesture ends.
			ToolUtilities.unsnap(est);
		}

		[LineNumberTable(new byte[]
		{
			159,
			125,
			66,
			127,
			1,
			103,
			110,
			142,
			122,
			119,
			146,
			107,
			123,
			119,
			110,
			102,
			111,
			107,
			135
		})]
		public override float intersects(int x, int y, float minIsect)
		{
			if (!((UI3DAbstractComponent)(MoveSnapComponent)component).isAnyHandleVisible() || component.getRoot() == null)
			{
				// Float max means no hit, so any real hit distance compares smaller.
				return 3.40282347E+38f;
			}
			if (!axis.snap)
			{
				return base.intersects(x, y, (float)minIsect);
			}
			est.getViewRay((float)x, (float)y, origin, dir);
			calcHandle(est, start, endPoint);
			float uniformScale = UI3DAbstractHandle.getUniformScale(est, start);
			// The screen radius is turned into a world radius at start; num2 is the distance along
			// the ray to its closest pass by the centre, and num3 is the distance between that
			// pass and the centre.
			float num = (float)(((float)handleScreenRadius) * uniformScale);
			float num2 = start.sub(origin).dot(dir);
			Vector3Df vector3Df = origin.add(dir.mul(num2));
			float num3 = vector3Df.distance(start);
			// The ray hits only when its closest pass is inside the radius. The result drops by
			// r * sin(acos(d/r)), at most r when the ray passes through the centre.
			if (num3 < num)
			{
				// For example, with num3 = 0.6r, acos gives the angle whose sine is 0.8, so the
				// result is num2 - 0.8r.
				double num4 = System.Math.Acos((float)(num3 / num));
				float num5 = (float)System.Math.Sin(num4);
				return num2 - num * num5;
			}
			return 3.40282347E+38f;
		}

		[LineNumberTable(new byte[]
		{
			159,
			120,
			162,
			105,
			130,
			113,
			116,
			105,
			130,
			159,
			6,
			105,
			99,
			125,
			125,
			136,
			110,
			99,
			105,
			125,
			136,
			137
		})]
		public override void render()
		{
			if (!needsRendering())
			{
				return;
			}
			if (axis.snap)
			{
				float alpha = ((UI3DMoveAxis)axis).getAlpha(est, this);
				// A nearly transparent sphere is not drawn, but it stays registered.
				if (alpha < 0.1f)
				{
					return;
				}
				EnumSet enumSet = UI3DAbstractComponent.calcColor(((UI3DMoveAxis)axis).color, alpha, true, isSelected(), ((UI3DMoveAxis)axis).planar);
				// The sphere is created and added to the RENDER set only once; enabled records
				// that it is there.
				if (!enabled)
				{
					handle = est.createHandle(start, (float)handleScreenRadius);
					est.add(handle, est.RENDER);
					enabled = true;
				}
				renderSnap(enumSet, handleScreenRadius);
				return;
			}
			// When the axis no longer snaps, the sphere is taken out before the base rendering is
			// used.
			if (enabled)
			{
				est.remove(handle, est.RENDER);
				enabled = false;
			}
			base.render();
		}

		[LineNumberTable(new byte[]
		{
			159,
			109,
			66,
			105
		})]
		public virtual void setHandleScreenRadius(float r)
		{
			handleScreenRadius = (float)r;
		}

		[LineNumberTable((ushort)136)]
		public virtual float getHandleScreenRadius()
		{
			return handleScreenRadius;
		}

		[LineNumberTable((ushort)140)]
		public virtual bool isSnapping()
		{
			return axis.snap;
		}

		[LineNumberTable(new byte[]
		{
			159,
			138,
			71,
			99,
			235,
			112
		})]
		static MoveSnapHandle()
		{
			DEFAULT_SPHERE_SIZE = 12f;
			origin = new Vector3Df();
			dir = new Vector3Df();
			start = new Vector3Df();
			endPoint = new Vector3Df();
		}

		public static float DEFAULT_SPHERE_SIZE;

		private float handleScreenRadius;

		/// <summary>
		/// Id from createHandle; it is meaningful only while enabled is true.
		/// </summary>
		internal int handle;

		internal bool enabled;

		private static Vector3Df origin;

		private static Vector3Df dir;

		private static Vector3Df start;

		private static Vector3Df endPoint;
	}
}
