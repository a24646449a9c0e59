/*
 * Base for editor handles that belong to a UI3DAbstractComponent. Subclasses supply hit testing,
 * render node creation and the begin, drag and end steps of a drag. The base stores selection and
 * visibility flags and converts points and directions between the root's render and local spaces.
 * It also reports cursor feedback and computes a fade alpha from the angle between the view and a
 * handle's axis or plane. The node getters return 0, so the component links nothing unless a
 * subclass overrides them. The alpha code writes into static scratch vectors shared by every
 * handle, so those calls must not overlap.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using com.esri.tool.@internal;
using org.renleza.lib3d2.trans;
using org.renleza.lib3d2;
using org.renleza.ui.hid;
using org.renleza.lib3d2.buffers;
using com.procedural.cemodel;
using java.lang;

namespace org.renleza.lib3d2.ui3d
{
	public abstract class UI3DAbstractHandle : java.lang.Object, IUI3DHandle
	{
		protected internal UI3DAbstractComponent component;

		private bool selected;

		[HideFromJava]
		public abstract float /* distance */ intersects(int x, int y, float nearest);

		[HideFromJava]
		public abstract int createRenderNodeHandle();

		[HideFromJava]
		public abstract void begin(int x, int y, IToolOptions options);

		[HideFromJava]
		public abstract void drag(int x, int y, IToolOptions options);

		[HideFromJava]
		public abstract void end(int x, int y, IToolOptions options);

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 126, 65, 67, 105, 159, 0, 114 })]
		public virtual float getAlpha(IToolCallback tcb, Vector3Df direction, bool planar, float fadeAngle)
		{
			var planar2 = planar;
			// In perspective, the camera position in local space serves as the view direction.
			// Otherwise the negated view vector is turned into local space as a direction. Both
			// paths leave the result in the shared tmpO.
			if (tcb.isCamPerspective())
				return getAlpha(this.pointToLocalSpace(tcb.getCamPosition(), tmpO), direction, planar2, fadeAngle);
			tmpO.set(tcb.getNegatedViewVector());
			return getAlpha(this.directionToLocalSpace(tmpO, tmpO), direction, planar2, fadeAngle);
		}

		[LineNumberTable(29)]
		protected internal virtual Vector3Df pointToLocalSpace(Vector3Df point, Vector3Df result)
		{
			// Needs the component to be active, since getRoot returns null otherwise.
			return this.component.getRoot().getTransform().getRenderToLocalSpaceTransform().multiply3p(point, result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 130, 161, 67, 109, 121, 113 })]
		public static float /* radians */ getAlpha(Vector3Df cameraInLS, Vector3Df direction, bool planar, float fadeAngle)
		{
			var planar2 = planar;
			// The normalized vector is read from the shared dir; cameraInLS is used only as the
			// source.
			cameraInLS.normalize(dir);
			// abs folds both sides into 0 to 90 degrees: 0 when looking along direction and 90
			// when looking across it, taking direction as unit length.
			var angle = (float)Math.acos((double)Math.abs(dir.dot(direction)));
			var deAngle = (!planar2) ? 0f : 1.57079637f /* +/-90 degrees */;
			// Example with the defaults and planar false: an angle of 18 degrees gives (18 - 15) /
			// 5 = 0.6, an angle of 15 or less gives 0, and 20 or more gives 1. Planar handles
			// measure from 90 degrees instead, so they fade out when seen edge-on.
			return MathUtilities.clamp(0f, 1f, (Math.abs(angle - deAngle) - fadeAngle) / BLEND_ANGLE);
		}

		[LineNumberTable(33)]
		protected internal virtual Vector3Df directionToLocalSpace(Vector3Df vector, Vector3Df result)
		{
			return this.component.getRoot().getTransform().getRenderToLocalSpaceTransform().multiply3v(vector, result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 138, 66, 9, 168, 104 })]
		protected internal UI3DAbstractHandle(UI3DAbstractComponent component)
			: base()
		{
			
			this.selected = false;
			this.component = component;
		}

		[LineNumberTable(21)]
		protected internal virtual Vector3Df pointToRenderSpace(Vector3Df point, Vector3Df result)
		{
			return this.component.getRoot().getTransform().getLocalToRenderSpaceTransform().multiply3p(point, result);
		}

		[LineNumberTable(25)]
		protected internal virtual Vector3Df directionToRenderSpace(Vector3Df vector, Vector3Df result)
		{
			return this.component.getRoot().getTransform().getLocalToRenderSpaceTransform().multiply3v(vector, result);
		}

		[LineNumberTable(37)]
		public static float getUniformScale(IToolCallback tcb, Vector3Df position)
		{
			return tcb.mapViewportToRenderScale(position, 1f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 132, 98, 127, 6 })]
		protected internal virtual void echo(IToolCallback tcb, Vector3Df change, float distance, C3DUI3DTransform t, IToolCallback.ToolState state)
		{
			var distance2 = distance;
			// Without a transform, the origin is reported as Vector3Df.ZERO. Only the sign of
			// distance (-1, 0 or 1) is passed on.
			tcb.toolCursorInfo((t != null) ? t.getOrigin() : Vector3Df.ZERO, change, Math.signum(distance2), state);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 127, 65, 67 })]
		public virtual float getAlpha(IToolCallback tcb, Vector3Df direction, bool planar)
		{
			var planar2 = planar;
			return this.getAlpha(tcb, direction, planar2, FADE_ANGLE);
		}

		[LineNumberTable(new byte[] { 159, 124, 97, 67, 104 })]
		public virtual void setSelected(bool selected, IToolOptions options)
		{
			var selected2 = selected;
			this.selected = selected2;
		}

		[LineNumberTable(78)]
		public virtual bool isSelected()
		{
			return this.selected;
		}

		[LineNumberTable(84)]
		public virtual bool isVisible()
		{
			return this.visible;
		}

		[LineNumberTable(new byte[] { 159, 120, 97, 67, 104 })]
		public virtual void setVisible(bool visible)
		{
			var visible2 = visible;
			this.visible = visible2;
		}

		[LineNumberTable(93)]
		public virtual int getPreRenderNode()
		{
			// 0 means no node, and UI3DAbstractComponent skips it when linking.
			return 0;
		}

		[LineNumberTable(96)]
		public virtual int getRenderNode()
		{
			return 0;
		}

		[LineNumberTable(99)]
		public virtual int getViewportNode()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		protected internal static void ry()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 131, 66, 149, 149, 235, 73 })]
		static UI3DAbstractHandle()
		{
			// The fade starts 15 degrees from the reference angle and completes over a further 5
			// degrees.
			BLEND_ANGLE = (float /* radians */)Math.toRadians(5d);
			FADE_ANGLE = (float /* radians */)Math.toRadians(15d);
			UI3DAbstractHandle.dir = new Vector3Df();
			UI3DAbstractHandle.tmpO = new Vector3Df();
		}

		protected internal static float BLEND_ANGLE;

		protected internal static float FADE_ANGLE;
		
		private static Vector3Df dir;

		private static Vector3Df tmpO;

		/// <summary>
		/// Starts false; the component sets it in addHandle and setHandlesVisible.
		/// </summary>
		private bool visible;
	}
}
