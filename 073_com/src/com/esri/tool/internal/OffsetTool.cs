/*
 * Adapts an OffsetTool from com.esri.sketch.tools to IOffsetTool, building Options from each
 * pointer event the same way the move adapter does. In move, begin, drag, cancel and end,
 * modifiers are first passed through maskSelectionMode. activate chooses the mode from gu: when gu
 * is a C3DBufferGeometry.Face, that face becomes the sole selection and fallback is cleared;
 * otherwise the selection is emptied and fallback is armed. begin clears fallback when the wrapped
 * tool claims the gesture, and end and cancel re-arm it from fallbackTool.
 */
using System.Runtime.CompilerServices;
using com.procedural.ceui.tools;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.esri.tool.@internal
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class OffsetTool : com.esri.tool.IOffsetTool
	{
		/// <summary>
		/// Created in the constructor and never replaced.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private com.esri.sketch.tools.OffsetTool tool;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 138, 98, 106, 109 })]
		public OffsetTool(Editor3DState est) : base(est)
		{
			tool = new com.esri.sketch.tools.OffsetTool(est);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 121, 162, 107, 110, 108, 127, 11, 100, 147, 113, 191, 3 })]
		public override void move(int cx, int cy, float x, float y, float z, int modifiers)
		{
			// The masked value is what both the wrapped tool and the fallback receive below.
			modifiers = maskSelectionMode(modifiers);
			gt.cursorPos(cx, cy);
			if (active)
			{
				Editor3DState state = gt;
				org.renleza.math.Vector3Df pos3D = new org.renleza.math.Vector3Df((float)x, (float)y, (float)z);
				int num = tool.move(cx, cy, new Options(state, pos3D, modifiers, 0)) ? 1 : 0;
				// A true result shows the handle cursor and skips the fallback entirely.
				if (num != 0)
				{
					gt.setCursor(IToolCallback.Cursor.HANDLE);
					return;
				}
				gt.setCursor(IToolCallback.Cursor.SELECTION);
				if (fallback != null)
					fallback.move(cx, cy, x, y, z, modifiers);
			}
		}

		/// <summary>
		/// Returns at once when already active. The selection and next tool are set before the
		/// wrapped tool is activated, so activation runs with them already in place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 137, 162, 108, 110, 125, 119, 138, 114, 109, 141, 109, 104, 148 })]
		protected internal override void activate(org.renleza.ui.hid.IToolOptions options)
		{
			if (active)
				return;
			C3DBufferGeometry.Face face = gu as C3DBufferGeometry.Face;
			// With a face, the wrapped tool gets the previous tool as its next tool and no
			// fallback is used, so unclaimed events are not passed on.
			if (face != null)
			{
				gt.setSelection(java.util.Collections.singleton(gu), gu);
				tool.setNextTool(gt.getPreviousTool());
				fallback = null;
			}
			else
			{
				// Without a face, the selection is cleared, there is no next tool, and events the
				// wrapped tool does not claim go to the fallback.
				gt.setSelection(java.util.Collections.emptySet(), null);
				tool.setNextTool(null);
				fallback = fallbackTool;
			}
			tool.activate(options);
			active = true;
			gt.toolCursorInfo(this, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED);
		}

		/// <summary>
		/// Returns whether it was active; later calls return false without touching the wrapped
		/// tool. Clearing fallback here means nothing is routed to it while inactive.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 132, 98, 104, 105, 109, 104, 114, 136 })]
		protected internal override bool deactivate(org.renleza.ui.hid.IToolOptions options)
		{
			int num = active ? 1 : 0;
			if (active)
			{
				tool.deactivate(options);
				active = false;
				gt.toolCursorInfo(this, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED);
				fallback = null;
			}
			return num != 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 129, 98, 107, 110, 127, 12, 107 })]
		public override bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			modifiers = maskSelectionMode(modifiers);
			gt.cursorPos(cx, cy);
			Editor3DState state = gt;
			org.renleza.math.Vector3Df pos3D = new org.renleza.math.Vector3Df((float)x, (float)y, (float)z);
			int num = tool.begin(cx, cy, new Options(state, pos3D, modifiers, clickCount)) ? 1 : 0;
			// Claiming the press clears fallback, so the following drag and end calls reach the
			// wrapped tool.
			if (num != 0)
				fallback = null;
			return beginWithFallback(num != 0, cx, cy, x, y, z, modifiers, clickCount);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 127, 130, 107, 110, 127, 5, 127, 13 })]
		public override void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			modifiers = maskSelectionMode(modifiers);
			gt.cursorPos(cx, cy);
			// Once fallback owns the gesture, the wrapped tool sees none of its drags.
			if (fallback != null)
			{
				fallback.drag(cx, cy, x, y, z, modifiers, clickCount);
				return;
			}
			Editor3DState state = gt;
			org.renleza.math.Vector3Df pos3D = new org.renleza.math.Vector3Df((float)x, (float)y, (float)z);
			tool.drag(cx, cy, new Options(state, pos3D, modifiers, clickCount));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 125, 130, 106, 119, 126, 109 })]
		public override void cancel(int modifiers)
		{
			modifiers = maskSelectionMode(modifiers);
			if (fallback != null)
			{
				fallback.cancel(modifiers);
			}
			else
			{
				Editor3DState state = gt;
				org.renleza.math.Vector3Df nan = org.renleza.math.Vector3Df.NaN;
				tool.cancel(new Options(state, nan, modifiers, 0));
			}
			// Re-armed after every cancel, even when activate had cleared it for a face, so a
			// later unclaimed gesture can fall back.
			fallback = fallbackTool;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 123, 130, 107, 110, 127, 5, 127, 11, 109 })]
		public override void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			modifiers = maskSelectionMode(modifiers);
			gt.cursorPos(cx, cy);
			if (fallback != null)
			{
				fallback.end(cx, cy, x, y, z, modifiers, clickCount);
			}
			else
			{
				Editor3DState state = gt;
				org.renleza.math.Vector3Df pos3D = new org.renleza.math.Vector3Df((float)x, (float)y, (float)z);
				tool.end(cx, cy, new Options(state, pos3D, modifiers, clickCount));
			}
			// Same re-arming as in cancel, done after either branch.
			fallback = fallbackTool;
		}

		/// <summary>
		/// Applies a typed offset as a one-element value array with the relative flag set. It then
		/// replays a move at the last cursor position with NaN coordinates and modifiers 0, the
		/// value Options built from the state alone always carries.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 116, 162, 109, 123, 127, 21 })]
		public override void forceDistance(float offset)
		{
			Options options = new Options(gt);
			tool.execute(options, true, false, new float[1] { offset });
			float x = float.NaN;
			float y = float.NaN;
			float z = float.NaN;
			int modifiers = options.getModifiers();
			move(gt.lastCursorX, gt.lastCursorY, x, y, z, modifiers);
		}

		[global::IKVM.Attributes.LineNumberTable(114)]
		public override string getName()
		{
			return "Offset";
		}

		/// <summary>
		/// Passes gt.lastCursorX and gt.lastCursorY with the direction. The Options here have no
		/// position and modifiers 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 113, 161, 67, 127, 17 })]
		public override void cyclePushPullHandles(bool forward)
		{
			int forwardFlag = forward ? 1 : 0;
			tool.cyclePushPullHandles(new Options(gt), gt.lastCursorX, gt.lastCursorY, forwardFlag != 0);
		}
	}
}
