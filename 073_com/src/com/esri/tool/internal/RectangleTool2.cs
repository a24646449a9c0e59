/*
 * Adapts the same-named RectangleTool2 from the mouse namespace to IRectangleTool. It holds one
 * instance, created from est alone, and forwards most calls to it. The inherited active flag lets
 * activate and deactivate run their side effects only on a real state change, and deactivation
 * also clears fallback. Typed distances go to a MoveTool fallback when one is set. Otherwise they
 * go to execute on the wrapped tool, followed by a move at the last cursor position.
 * forceAspectRatio is the only override with an empty body.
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
	internal class RectangleTool2 : IRectangleTool
	{
		/// <summary>
		/// Unlike RectangleTool, the wrapped tool is not given a reference to this adapter.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private readonly global::com.procedural.ceshape.mouse.RectangleTool2 tool;

		[LineNumberTable(new byte[]
		{
			159,
			138,
			130,
			106,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RectangleTool2(Editor3DState est)
			: base(est)
		{
			this.tool = new global::com.procedural.ceshape.mouse.RectangleTool2(est);
		}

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
			// Repeat calls while active do nothing. The selection is emptied before the wrapped
			// tool is activated.
			if (!this.active)
			{
				this.gt.setSelection(Collections.emptySet(), null);
				this.active = true;
				this.tool.activate(options);
				this.gt.toolCursorInfo(this, IToolCallback.ToolState.ACTIVATED);
			}
		}

		/// <summary>
		/// Returns the previous active state. The wrapped tool is deactivated through the
		/// AbstractDrawingTool type. A virtual override still dispatches to RectangleTool2, but a
		/// method that hides it with new would be bypassed.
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
				((AbstractDrawingTool)this.tool).deactivate(options);
				this.gt.toolCursorInfo(this, IToolCallback.ToolState.DEACTIVATED);
				this.fallback = null;
			}
			return num != 0;
		}

		/// <summary>
		/// Only the screen coordinates are passed as arguments; the world point and modifiers
		/// travel inside the Options.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			131,
			130,
			127,
			12
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void delete(int cx, int cy, float x, float y, float z, int modifiers)
		{
			this.tool.delete(cx, cy, new Options(this.gt, new Vector3Df(x, y, z), modifiers, 0));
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
			// A MoveTool fallback takes the distance itself. Otherwise execute receives it with
			// relative set to true, and then this adapter's move replays the last cursor position
			// with NaN world coordinates.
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
			return "Rectangle2";
		}

		/// <summary>
		/// The ratio is ignored, so the call has no effect.
		/// </summary>
		[LineNumberTable(74)]
		public override void forceAspectRatio(float aspectRatio)
		{
		}

		/// <summary>
		/// Forwards without the follow-up move that PushPullTool2 performs for mode 3.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			123,
			130,
			112
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void toggleMode(int mode, int modifiers)
		{
			this.tool.toggleMode(mode, modifiers);
		}

		[LineNumberTable(83)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool isArcMode()
		{
			return this.tool.isArcMode();
		}

		/// <summary>
		/// keepDrawingPlane is ignored; options are passed through to the wrapped tool.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			120,
			66,
			111
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void reset(IToolOptions options, bool keepDrawingPlane)
		{
			this.tool.reset(options);
		}

		[LineNumberTable(93)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override IC3DIntersectableObject getSnapObject()
		{
			return this.tool.getSnapObject();
		}

		[LineNumberTable(98)]
		protected internal override AbstractTool getTool()
		{
			return this.tool;
		}

		[LineNumberTable(new byte[]
		{
			159,
			117,
			161,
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

		[LineNumberTable(108)]
		protected internal override SnapTargets getSnapTargets()
		{
			return this.tool.snapTargets;
		}

		[LineNumberTable(113)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override int getClickNumber()
		{
			return this.tool.getClickNumber();
		}
	}
}
