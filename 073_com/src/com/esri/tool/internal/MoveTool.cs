/*
 * Adapts a move tool from com.procedural.ceui.tools to the IMoveTool interface. Each pointer
 * callback's screen coordinates, 3D position, modifier bits and click count become an Options
 * object for the wrapped tool. A gesture normally runs begin, then drag calls, then end or cancel.
 * begin decides which tool owns the gesture: a true result from the wrapped tool clears fallback,
 * and while fallback is null, drag, end and cancel go to the wrapped tool. end and cancel restore
 * fallback from fallbackTool, so each new gesture starts with the fallback available again.
 */
using System.Runtime.CompilerServices;
using com.procedural.ceui.tools;
using org.renleza.ui.hid;

namespace com.esri.tool.@internal
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class MoveTool : com.esri.tool.IMoveTool
	{
		/// <summary>
		/// Created once in the constructor and never replaced; every forwarded event below goes to
		/// this instance.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private com.procedural.ceui.tools.MoveTool tool;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 139, 130, 106, 109 })]
		public MoveTool(Editor3DState est) : base(est)
		{
			tool = new com.procedural.ceui.tools.MoveTool(est);
		}

		/// <summary>
		/// Does nothing when already active, so repeated calls neither reactivate the wrapped tool
		/// nor send a second ACTIVATED notice. The fallback is armed only after the wrapped tool is
		/// active.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 137, 66, 105, 109, 104, 114, 141 })]
		protected internal override void activate(org.renleza.ui.hid.IToolOptions options)
		{
			if (active)
				return;
			tool.activate(options);
			active = true;
			gt.toolCursorInfo(this, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED);
			fallback = fallbackTool;
		}

		/// <summary>
		/// Returns whether the tool was active before the call. A second call returns false and
		/// does not touch the wrapped tool.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 135, 130, 104, 105, 109, 104, 114, 136 })]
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

		/// <summary>
		/// Applies a typed distance as a one-element value array with the relative flag set. It
		/// then replays a move at gt.lastCursorX and gt.lastCursorY with NaN coordinates, so the
		/// cursor shape is recomputed after the change. Options built from the state alone always
		/// carry modifiers 0, so the replayed move also gets 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 116, 130, 109, 123, 127, 21 })]
		public override void forceDistance(float distance)
		{
			Options options = new Options(gt);
			tool.execute(options, true, false, new float[1] { distance });
			float x = float.NaN;
			float y = float.NaN;
			float z = float.NaN;
			int modifiers = options.getModifiers();
			move(gt.lastCursorX, gt.lastCursorY, x, y, z, modifiers);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 124, 66, 110, 108, 127, 11, 100, 147, 113, 191, 3 })]
		public override void move(int cx, int cy, float x, float y, float z, int modifiers)
		{
			gt.cursorPos(cx, cy);
			// While inactive, only the cursor position is passed on and nothing reaches the
			// wrapped tool or the fallback.
			if (active)
			{
				Editor3DState state = gt;
				org.renleza.math.Vector3Df pos3D = new org.renleza.math.Vector3Df((float)x, (float)y, (float)z);
				int num = ((org.renleza.lib3d2.ui.tools.AbstractTransformTool)(object)tool).move(cx, cy, new Options(state, pos3D, modifiers, 0)) ? 1 : 0;
				// A true result from the wrapped tool shows the handle cursor and stops there.
				// Otherwise the selection cursor is set and the fallback, if any, receives the
				// same move.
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 132, 130, 110, 127, 12, 107 })]
		public override bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			Editor3DState state = gt;
			org.renleza.math.Vector3Df pos3D = new org.renleza.math.Vector3Df((float)x, (float)y, (float)z);
			int num = ((org.renleza.lib3d2.ui.tools.AbstractTransformTool)(object)tool).begin(cx, cy, new Options(state, pos3D, modifiers, clickCount)) ? 1 : 0;
			// Clearing fallback here is what routes the following drag and end calls to the
			// wrapped tool.
			if (num != 0)
				fallback = null;
			return beginWithFallback(num != 0, cx, cy, x, y, z, modifiers, clickCount);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 130, 130, 110, 127, 5, 127, 13 })]
		public override void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			// A gesture the wrapped tool did not claim in begin keeps going to the fallback until
			// end or cancel.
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
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 128, 98, 119, 126, 109 })]
		public override void cancel(int modifiers)
		{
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
			// Re-armed after every cancel, whichever tool handled it.
			fallback = fallbackTool;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 126, 66, 110, 127, 5, 127, 11, 109 })]
		public override void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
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
			fallback = fallbackTool;
		}

		/// <summary>
		/// Builds Options whose position is the typed x, y, z and passes that position's components
		/// as the values, with the relative flag passed through. Like forceDistance, it then
		/// replays a move at the last cursor position with NaN coordinates and modifiers 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 119, 129, 67, 121, 118, 127, 21 })]
		public override void forcePosition(bool relative, float x, float y, float z)
		{
			int relativeFlag = relative ? 1 : 0;
			Options options = new Options(gt, new org.renleza.math.Vector3Df(x, y, z));
			((org.renleza.lib3d2.ui.tools.AbstractTransformTool)(object)tool).execute(options, relativeFlag != 0, false, options.xyz());
			float x2 = float.NaN;
			float y2 = float.NaN;
			float z2 = float.NaN;
			int modifiers = options.getModifiers();
			move(gt.lastCursorX, gt.lastCursorY, x2, y2, z2, modifiers);
		}

		[global::IKVM.Attributes.LineNumberTable(113)]
		public override string getName()
		{
			return "Move";
		}
	}
}
