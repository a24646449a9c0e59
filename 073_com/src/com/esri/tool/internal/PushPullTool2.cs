/*
 * Adapts a ShapeEditSplitTool to the IPushPullTool interface. The constructor creates the wrapped
 * tool, and most overrides forward to it, often building a fresh Options from gt first. The
 * inherited active flag guards activation and deactivation, so their side effects run only when
 * the state actually changes. Typed values for distance, snap angle and position go through
 * tool.execute and then tool.move at the last cursor position. Distance and position go to the
 * fallback instead when it is a MoveTool. Deletion runs its own snap at the cursor and removes the
 * face, edge or vertex it finds.
 */
using com.procedural.ceshape.mouse;
using java.util;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;
using IKVM.Attributes;
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	[Modifiers(Modifiers.Super, true)]
	internal class PushPullTool2 : IPushPullTool
	{
		/// <summary>
		/// Created once in the constructor. Most overrides forward to it, and getTool exposes it
		/// directly.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private readonly ShapeEditSplitTool tool;

		[LineNumberTable(new byte[]
		{
			159,
			136,
			66,
			106,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PushPullTool2(Editor3DState est)
			: base(est)
		{
			this.tool = new ShapeEditSplitTool(est);
		}

		/// <summary>
		/// Repeat calls while already active do nothing. The selection is emptied before the
		/// wrapped tool is activated. The ACTIVATED notification is sent only after both the flag
		/// and the wrapped tool are set.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			135,
			130,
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
		/// Returns whether the tool was active on entry, so a second call returns false and has no
		/// side effects. Clearing fallback means later forceDistance and forcePosition calls reach
		/// the wrapped tool until a new fallback is assigned.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			132,
			66,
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

		[LineNumberTable(52)]
		public override string getName()
		{
			return "PushPull2";
		}

		[LineNumberTable(new byte[]
		{
			159,
			127,
			162,
			110,
			149,
			109,
			123,
			159,
			5
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void forceDistance(float distance)
		{
			// A MoveTool fallback takes the distance itself. Otherwise the distance is passed to
			// the wrapped tool as a one-element array, with relative set to true.
			if (this.fallback is MoveTool)
			{
				((MoveTool)this.fallback).forceDistance(distance);
			}
			else
			{
				Options options = new Options(this.gt);
				this.tool.execute(options, true, false, new float[] { distance });
				// Replays the last cursor position through move with the same Options used for
				// execute. setSnapAngle and forcePosition repeat this execute-then-move pair.
				this.tool.move(this.gt.lastCursorX, this.gt.lastCursorY, options);
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			122,
			65,
			67,
			109,
			123,
			127,
			5
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void setSnapAngle(bool relative, float angleDeg)
		{
			// Unlike forceDistance, this never consults the fallback, passes true as the third
			// execute argument and takes relative from the caller.
			int num = (relative ? 1 : 0);
			Options options = new Options(this.gt);
			this.tool.execute(options, num != 0, true, new float[] { angleDeg });
			this.tool.move(this.gt.lastCursorX, this.gt.lastCursorY, options);
		}

		[LineNumberTable(new byte[]
		{
			159,
			119,
			161,
			67,
			110,
			155,
			121,
			118,
			159,
			5
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void forcePosition(bool relative, float x, float y, float z)
		{
			int num = (relative ? 1 : 0);
			if (this.fallback is MoveTool)
			{
				((MoveTool)this.fallback).forcePosition(num != 0, x, y, z);
			}
			else
			{
				// The point is given to the Options constructor, and execute receives
				// options.xyz() rather than a new array.
				Options options = new Options(this.gt, new Vector3Df(x, y, z));
				this.tool.execute(options, num != 0, false, options.xyz());
				this.tool.move(this.gt.lastCursorX, this.gt.lastCursorY, options);
			}
		}

		/// <summary>
		/// Snaps at screen position (cx, cy) against the wrapped tool's snap targets and deletes at
		/// most one object. It prefers a face, then an edge, then a vertex. A candidate counts only
		/// if it is the matching C3DBufferGeometry type. If none qualifies, nothing is deleted and
		/// no move follows.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			116,
			130,
			126,
			109,
			152,
			131,
			110,
			106,
			110,
			106,
			110,
			136,
			100,
			114,
			144
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void delete(int cx, int cy, float x, float y, float z, int modifiers)
		{
			Options options = new Options(this.gt, new Vector3Df(x, y, z), modifiers, 0, true);
			Snapper snapper = this.gt.getSnapper();
			snapper.snap((float)cx, (float)cy, this.tool.snapTargets, options);
			IC3DIntersectableObject ic3DIntersectableObject = null;
			if (snapper.getSnapFace() is C3DBufferGeometry.Face)
			{
				ic3DIntersectableObject = snapper.getSnapFace();
			}
			else if (snapper.getSnapEdge() is C3DBufferGeometry.Edge)
			{
				ic3DIntersectableObject = snapper.getSnapEdge();
			}
			else if (snapper.getSnapVertex() is C3DBufferGeometry.Vertex)
			{
				ic3DIntersectableObject = snapper.getSnapVertex();
			}
			if (ic3DIntersectableObject != null)
			{
				this.gt.deleteObjects(Collections.singletonList(ic3DIntersectableObject));
				// Reuses the snap Options to replay the cursor position after the deletion.
				this.tool.move(cx, cy, options);
			}
		}

		/// <summary>
		/// Always returns false and changes nothing, whatever the argument.
		/// </summary>
		[LineNumberTable(127)]
		public override bool setEnableVertexPushPull(bool enabled)
		{
			return false;
		}

		/// <summary>
		/// Every mode is forwarded to the wrapped tool. Only mode 3 is followed by a move at the
		/// last cursor position, with NaN for all three world coordinates.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			109,
			66,
			110,
			101,
			127,
			16
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void toggleMode(int mode, int modifiers)
		{
			this.tool.toggleMode(mode, modifiers);
			if (mode == 3)
			{
				this.move(this.gt.lastCursorX, this.gt.lastCursorY, float.NaN, float.NaN, float.NaN, modifiers);
			}
		}

		[LineNumberTable(139)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool isArcMode()
		{
			return this.tool.isArcMode();
		}

		/// <summary>
		/// Converts a division count into a step of 360 / numDivisions using integer division. For
		/// example, 12 gives 30 and 7 gives 51, while -1 is mapped to -360.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			106,
			98,
			126
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void forceResolution(int numDivisions)
		{
			ShapeEditSplitTool shapeEditSplitTool = this.tool;
			int num = 360;
			int num2 = numDivisions;
			int num3;
			if (numDivisions == -1)
			{
				num3 = -num;
			}
			else
			{
				num3 = num / num2;
			}
			int value = num3;
			shapeEditSplitTool.changeDrawingResolution(value, true);
		}

		/// <summary>
		/// keepDrawingPlane is ignored; only options reach the wrapped tool.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			105,
			130,
			111
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void reset(IToolOptions options, bool keepDrawingPlane)
		{
			this.tool.reset(options);
		}

		[LineNumberTable(155)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override IC3DIntersectableObject getSnapObject()
		{
			return this.tool.getSnapObject();
		}

		[LineNumberTable(160)]
		protected internal override AbstractTool getTool()
		{
			return this.tool;
		}

		/// <summary>
		/// Cycles handles from the last cursor position, using fresh Options.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159,
			101,
			97,
			67,
			127,
			17
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void cyclePushPullHandles(bool forward)
		{
			int num = (forward ? 1 : 0);
			this.tool.cyclePushPullHandles(new Options(this.gt), this.gt.lastCursorX, this.gt.lastCursorY, num != 0);
		}

		[LineNumberTable(170)]
		protected internal override SnapTargets getSnapTargets()
		{
			return this.tool.snapTargets;
		}

		[LineNumberTable(175)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override int getClickNumber()
		{
			return this.tool.getClickNumber();
		}
	}
}
