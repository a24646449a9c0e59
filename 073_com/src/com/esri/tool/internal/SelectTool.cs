/*
 * Passes pointer events on to a wrapped SelectionTool. Each event handler first reports the screen
 * position through cursorPos, then builds an Options from the world point, the modifiers and the
 * click count. activate and deactivate use the active flag, so a repeated call neither forwards to
 * the wrapped tool nor sends the cursor callback a second time. delete does not use the wrapped
 * tool; it deletes the current selection.
 */
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	internal class SelectTool : ISelectTool
	{
		private global::org.renleza.lib3d2.ui.tools.SelectionTool tool;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SelectTool(Editor3DState est, bool hoverSelection)
			: base(est)
		{
			// The filter-less constructor leaves the wrapped tool's type filtering at its default.
			tool = new global::org.renleza.lib3d2.ui.tools.SelectionTool(est, hoverSelection);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SelectTool(Editor3DState est, bool hoverSelection, params global::java.lang.Class[] filter)
			: base(est)
		{
			tool = new global::org.renleza.lib3d2.ui.tools.SelectionTool(est, hoverSelection, filter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void activate(global::org.renleza.ui.hid.IToolOptions options)
		{
			if (!active)
			{
				active = true;
				tool.activate(options);
				gt.toolCursorInfo(this, global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool deactivate(global::org.renleza.ui.hid.IToolOptions options)
		{
			// The value returned is whether the tool was active before the call, so a caller can
			// tell whether anything was switched off.
			bool result = active;
			if (active)
			{
				active = false;
				tool.deactivate(options);
				gt.toolCursorInfo(this, global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			// The wrapped tool's result decides what begin reports back to the caller.
			return tool.begin(cx, cy, new Options(gt, new global::org.renleza.math.Vector3Df(x, y, z), modifiers, clickCount));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void cancel(int modifiers)
		{
			// A cancel has no pointer position, so a NaN vector and a click count of zero are
			// passed.
			tool.cancel(new Options(gt, global::org.renleza.math.Vector3Df.NaN, modifiers, 0));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void delete(int cx, int cy, float x, float y, float z, int modifiers)
		{
			// All coordinates are ignored. The selection is copied into a new list first, so the
			// deletion works on a snapshot rather than on the live selection.
			gt.deleteObjects(new global::java.util.ArrayList(gt.getSelection()));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			tool.end(cx, cy, new Options(gt, new global::org.renleza.math.Vector3Df(x, y, z), modifiers, clickCount));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void move(int cx, int cy, float x, float y, float z, int modifiers)
		{
			gt.cursorPos(cx, cy);
			// Moves always pass a click count of zero.
			tool.move(cx, cy, new Options(gt, new global::org.renleza.math.Vector3Df(x, y, z), modifiers, 0));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			tool.drag(cx, cy, new Options(gt, new global::org.renleza.math.Vector3Df(x, y, z), modifiers, clickCount));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ISelectTool setSelectionToolDragEnable(bool enableDrag)
		{
			tool.setSelectionToolDragEnable(enableDrag);
			// Returns this so calls can be chained.
			return this;
		}

		public override string getName()
		{
			return "Select";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void hoverSelect(int cx, int cy, int modifiers)
		{
			// Hover selection is forced on for this one call and the previous setting is put back
			// afterwards. This works even when the tool was built with hoverSelection false.
			bool andSetHoverSelection = tool.getAndSetHoverSelection(true);
			tool.handleHoverSelection(cx, cy, new Options(gt, global::org.renleza.math.Vector3Df.NaN, modifiers, 0));
			tool.getAndSetHoverSelection(andSetHoverSelection);
		}
	}
}
