/*
 * Moves the selection in the 3D editor by forwarding cursor events to a UIMoveTool, or to a
 * fallback tool when the move tool did not take the gesture. A successful Begin clears fallback so
 * that Drag and End go to uiTool, and End and Cancel then restore fallback to fallbackTool. Typed
 * input arrives through ForcePosition and the ForceDistance setter, which call uiTool.Execute and
 * then rerun ToolMove so the hover state follows the result.
 */
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.lib3d.ui3d;

namespace com.esri.tool
{
	/// <summary>
	/// <b>MoveTool</b>
	/// </summary>
	sealed class MoveTool : AbstractTool, IForceDistance, IForcePosition
	{
		internal readonly UIMoveTool uiTool;

		internal MoveTool(Editor3DState est)
			: base(est)
		{
			uiTool = new UIMoveTool(est);
		}

		internal override void ToolActivate(C3DCursor cursor)
		{
			if (!active)
			{
				uiTool.Activate(cursor);
				active = true;
				est.ToolCursorInfo(this, ToolState.ACTIVATED);
				// From activation on, events go to fallbackTool until a Begin succeeds.
				fallback = fallbackTool;
			}
		}

		internal override bool ToolDeactivate(C3DCursor cursor)
		{
			bool wasActive = active;
			if (active)
			{
				uiTool.Deactivate(cursor);
				active = false;
				est.ToolCursorInfo(this, ToolState.DEACTIVATED);
				fallback = null;
			}
			return wasActive;
		}

		protected override bool ToolBegin(C3DCursor cursor)
		{
			// In stereo mode with a non-empty selection, the gesture starts as an absolute
			// ForcePosition at the snapped or raw 3D cursor. Otherwise uiTool.Begin gets the
			// modifiers with bit 256 added when the hovered object is a face.
			bool toolBeginRes = (cursor.IsStereo && est.Selection.Length > 0) ?
				// in stereo mode on selected objects just use the actual 3d cursor location
				ForcePosition(false, cursor.SnapOrCursor3D.X, cursor.SnapOrCursor3D.Y, cursor.SnapOrCursor3D.Z)
				: uiTool.Begin(est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 256 : 0)));
			if (toolBeginRes)
				fallback = null;

			return BeginWithFallback(cursor, toolBeginRes);
		}

		protected override void ToolDrag(C3DCursor cursor)
		{
			if (fallback != null)
				fallback.Drag(cursor);
			else
				uiTool.Drag(est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 256 : 0)));
		}

		internal override void ToolCancel(int modifiers)
		{
			if (fallback != null)
				fallback.Cancel(modifiers);
			else
				uiTool.Cancel(est.NewCursorModifiers(false, est.NewCursor(modifiers, 0), modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 256 : 0)));
			// After a cancel, the next gesture can go to the fallback again.
			fallback = fallbackTool;
		}

		protected override void ToolEnd(C3DCursor cursor)
		{
			if (fallback != null)
				fallback.End(cursor);
			else
				uiTool.End(est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 256 : 0)));
			fallback = fallbackTool;
		}

		protected override void ToolMove(C3DCursor cursor)
		{
			if (active)
			{
				// The stereo path gets the first chance, and the fallback only gets the move if
				// neither uiTool path handled it.
				bool handleCursor = uiTool.TryMoveStereo(cursor);
				if (!handleCursor)
					handleCursor = uiTool.Move(est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 256 : 0)));

				if (!handleCursor && fallback != null)
					fallback.Move(cursor);
			}
		}
		public bool ForcePosition(bool relative, float x, float y, float z)
		{
			C3DCursor cursor = ExecuteCursor;
			// Passes the three coordinates, as relative offsets or an absolute position depending
			// on relative, with the angle flag off.
			bool res = uiTool.Execute(cursor, relative, false, new float[] { x, y, z });
			ToolMove(cursor);
			return res;
		}

		public float ForceDistance
		{
			// Always reads as 0, because the setter applies the value at once as a relative move.
			get { return 0; }
			set
			{
				C3DCursor cursor = ExecuteCursor;
				uiTool.Execute(cursor, true /* relative */, false /* not angle */, new float[] { value });
				ToolMove(cursor);
			}
		}

		internal override string Name
		{
			get
			{
				return "Move";
			}
		}

		internal override com.esri.lib3d.ui3d.UI3DAbstractHandle CurrentHandle
		{
			// Exposes the handle that uiTool currently reports.
			get { return uiTool.CurrentHandle; }
		}
	}
}
