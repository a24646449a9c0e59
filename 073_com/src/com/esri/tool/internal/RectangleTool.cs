/*
 * Adapts the same-named RectangleTool from the mouse namespace to the IRectangleTool interface by
 * holding one instance and forwarding calls to it. The wrapped tool is built with est and with a
 * reference to this adapter. The inherited active flag makes repeated activate or deactivate calls
 * no-ops, and deactivation clears fallback. Typed distances go to a MoveTool fallback when one is
 * set. Otherwise they go to the wrapped tool's execute, followed by this adapter's own move.
 */
using com.procedural.ceshape.mouse;
using java.util;
using org.renleza.lib3d2;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;
using IKVM.Attributes;
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	[Modifiers(Modifiers.Super, true)]
	internal class RectangleTool : IRectangleTool
	{
		/// <summary>
		/// Fully qualified because this class shares its simple name. The constructor hands the
		/// wrapped tool a reference to this adapter.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private readonly global::com.procedural.ceshape.mouse.RectangleTool tool;

		[LineNumberTable(new byte[]
		{
			159,
			138,
			130,
			106,
			110
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RectangleTool(Editor3DState est)
			: base(est)
		{
			this.tool = new global::com.procedural.ceshape.mouse.RectangleTool(est, this);
		}

		/// <summary>
		/// Only a change of the active flag clears the selection, activates the wrapped tool and
		/// sends ACTIVATED.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			136,
			66,
			105,
			114,
			104,
			109,
			148
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void activate(IToolOptions options)
		{
			if (!this.active)
			{
				this.gt.setSelection(Collections.emptySet(), null);
				this.active = true;
				this.tool.activate(options);
				this.gt.toolCursorInfo(this, IToolCallback.ToolState.ACTIVATED);
			}
		}

		/// <summary>
		/// Returns the previous active state. fallback is cleared only if the tool was active.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			134,
			130,
			104,
			105,
			104,
			109,
			114,
			136
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool deactivate(IToolOptions options)
		{
			int num = (this.active ? 1 : 0);
			if (this.active)
			{
				this.active = false;
				this.tool.deactivate(options);
				this.gt.toolCursorInfo(this, IToolCallback.ToolState.DEACTIVATED);
				this.fallback = null;
			}
			return num != 0;
		}

		/// <summary>
		/// Forwards both the screen and world coordinates, and also packs the world point and
		/// modifiers into the Options.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			131,
			130,
			127,
			20
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void delete(int mx, int my, float x, float y, float z, int modifiers)
		{
			this.tool.delete(mx, my, x, y, z, new Options(this.gt, new Vector3Df(x, y, z), modifiers, 0));
		}

		[LineNumberTable(new byte[]
		{
			159,
			128,
			98,
			110,
			149,
			109,
			123,
			159,
			21
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void forceDistance(float distance)
		{
			// Unlike PushPullTool2, the follow-up goes through this adapter's move. That call
			// passes NaN world coordinates and the modifiers read back from the fresh Options.
			if (this.fallback is MoveTool)
			{
				((MoveTool)this.fallback).forceDistance(distance);
			}
			else
			{
				Options options = new Options(this.gt);
				this.tool.execute(options, true, false, new float[] { distance });
				this.move(this.gt.lastCursorX, this.gt.lastCursorY, float.NaN, float.NaN, float.NaN, options.getModifiers());
			}
		}

		[LineNumberTable(68)]
		public override string getName()
		{
			return "Rectangle";
		}

		[LineNumberTable(new byte[]
		{
			159,
			124,
			98,
			112
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void forceAspectRatio(float aspectRatio)
		{
			// Forwarded unchanged, whereas RectangleTool2 ignores the ratio.
			this.tool.forceAspectRatio(aspectRatio);
		}

		/// <summary>
		/// Both arguments are ignored, and the wrapped tool is reset without options.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			123,
			130,
			110
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void reset(IToolOptions options, bool keepDrawingPlane)
		{
			this.tool.reset();
		}

		[LineNumberTable(83)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override IC3DIntersectableObject getSnapObject()
		{
			return this.tool.getSnapObject();
		}

		[LineNumberTable(88)]
		protected internal override AbstractTool getTool()
		{
			return this.tool;
		}

		[LineNumberTable(new byte[]
		{
			159,
			119,
			97,
			67,
			127,
			17
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void cyclePushPullHandles(bool forward)
		{
			int num = (forward ? 1 : 0);
			// Cycles handles from the last cursor position, using fresh Options.
			this.tool.cyclePushPullHandles(new Options(this.gt), this.gt.lastCursorX, this.gt.lastCursorY, num != 0);
		}

		[LineNumberTable(98)]
		protected internal override SnapTargets getSnapTargets()
		{
			return this.tool.snapTargets;
		}

		[LineNumberTable(103)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override int getClickNumber()
		{
			return this.tool.getClickNumber();
		}
	}
}
