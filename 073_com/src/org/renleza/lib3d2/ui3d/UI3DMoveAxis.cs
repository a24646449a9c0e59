/*
 * Defines nine fixed move-axis constants in Java enum style. Each constant carries an offset
 * position, a move direction, an optional rotateFromX vector with an angle, a colour style and
 * three flags. The positive and negative X, Y and Z axes, FREE and OFFSET fade with the view; SNAP
 * does not. values and valueOf give the usual enum lookup, and getAlpha asks a handle for the fade
 * of the axis direction.
 */
using System;
using C3DPickRay = org.renleza.lib3d2.C3DPickRay;

namespace org.renleza.lib3d2.ui3d
{
	using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;
	using Vector3Df = org.renleza.math.Vector3Df;

	[Serializable]
	public sealed partial class UI3DMoveAxis : java.lang.Enum
	{

		public static readonly UI3DMoveAxis X = new UI3DMoveAxis("X", 0, Vector3Df.X, Vector3Df.X, null, IToolCallback.Style.COL_X_AXIS, true, false, false);
		public static readonly UI3DMoveAxis Y = new UI3DMoveAxis("Y", 1, Vector3Df.Y, Vector3Df.Y, Vector3Df.Z, IToolCallback.Style.COL_Y_AXIS, true, false, false);
		public static readonly UI3DMoveAxis Z = new UI3DMoveAxis("Z", 2, Vector3Df.Z, Vector3Df.Z, Vector3Df._Y, IToolCallback.Style.COL_Z_AXIS, true, false, false);
		/// <summary>
		/// _X is the only constant with a non-zero rotateFromXAngle (180); the others use the
		/// default of 0.
		/// </summary>
		public static readonly UI3DMoveAxis _X = new UI3DMoveAxis("_X", 3, Vector3Df._X, Vector3Df._X, Vector3Df.Y, IToolCallback.Style.COL_X_AXIS, true, false, false, 180);
		public static readonly UI3DMoveAxis _Y = new UI3DMoveAxis("_Y", 4, Vector3Df._Y, Vector3Df._Y, Vector3Df._Z, IToolCallback.Style.COL_Y_AXIS, true, false, false);
		public static readonly UI3DMoveAxis _Z = new UI3DMoveAxis("_Z", 5, Vector3Df._Z, Vector3Df._Z, Vector3Df.Y, IToolCallback.Style.COL_Z_AXIS, true, false, false);
		/// <summary>
		/// FREE has no position offset and uses Y as its direction with planar set, so getAlpha
		/// passes Y with planar true.
		/// </summary>
		public static readonly UI3DMoveAxis FREE = new UI3DMoveAxis("FREE", 6, Vector3Df.ZERO, Vector3Df.Y, null, IToolCallback.Style.COL_AXIS_FREE, true, true, false);
		public static readonly UI3DMoveAxis SNAP = new UI3DMoveAxis("SNAP", 7, Vector3Df.ZERO, Vector3Df.ZERO, null, IToolCallback.Style.COL_SNAP, false, false, true);
		public static readonly UI3DMoveAxis OFFSET = new UI3DMoveAxis("OFFSET", 8, Vector3Df._Z, Vector3Df._Z, Vector3Df.Y, IToolCallback.Style.COL_SNAP, true, false, false);

		public Vector3Df position;
		public Vector3Df direction;
		public Vector3Df rotateFromX;
		public IToolCallback.Style color;
		public bool fade;
		public bool planar;
		public bool snap;
		public float rotateFromXAngle;

		/// <summary>
		/// Must list the constants in ordinal order, 0 to 8, matching the numbers passed to each
		/// constructor.
		/// </summary>
		private static readonly UI3DMoveAxis[] sa =
		{
			UI3DMoveAxis.X, UI3DMoveAxis.Y, UI3DMoveAxis.Z, UI3DMoveAxis._X, UI3DMoveAxis._Y, UI3DMoveAxis._Z, UI3DMoveAxis.FREE, UI3DMoveAxis.SNAP, UI3DMoveAxis.OFFSET
		};

		public static UI3DMoveAxis[] values()
		{
			// Returns a copy so that callers cannot reorder or replace entries in the shared
			// array.
			return ((UI3DMoveAxis[]) sa.Clone());
		}

		public static UI3DMoveAxis valueOf(string name)
		{
			return (UI3DMoveAxis)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<UI3DMoveAxis>.Value, name);
		}

		public float getAlpha(IToolCallback tcb, UI3DAbstractHandle handle)
		{
			if (!fade)
			{
				// Only SNAP has fade false, so its alpha is always 1.
				return 1;
			}
			return handle.getAlpha(tcb, direction, planar);
		}

		private UI3DMoveAxis(string str, int i, Vector3Df position, Vector3Df direction, Vector3Df rotateFromX, IToolCallback.Style color, bool fade, bool planar, bool snap, float rotateFromXAngle = 0f) : base(str, i)
		{
			this.position = position;
			this.direction = direction;
			this.rotateFromX = rotateFromX;
			this.color = color;
			this.fade = fade;
			this.planar = planar;
			this.snap = snap;
			this.rotateFromXAngle = rotateFromXAngle;
		}
	}

}
