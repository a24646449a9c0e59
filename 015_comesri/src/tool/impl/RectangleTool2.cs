/*
 * Adapts the mouse-level RectangleTool2 to the editor's rectangle-tool interface, in the same way
 * as RectangleTool. Aspect ratio input is discarded here. Mode toggles and arc mode are forwarded
 * to the inner tool, and Reset passes its options through. Typed distances go to a fallback
 * MoveTool if one is set. Otherwise they are executed on the inner tool and refreshed through this
 * class's Move at the last cursor position.
 */
namespace com.esri.tool.impl {

	using IC3DIntersectableObject = com.esri.lib3d.IC3DIntersectableObject;
	using SnapTargets = com.esri.lib3d.snapper.SnapTargets;
	using AbstractUITool = com.esri.lib3d.ui.AbstractUITool;
	using ToolState = com.esri.lib3d.ui.ToolState;
	using Vector3Df = com.esri.math.Vector3Df;

	internal sealed class RectangleTool2 : AbstractRectangleTool {

		/// <summary>
		/// Fully qualified because it shares this class's name.
		/// </summary>
		private readonly com.esri.shape.mouse.RectangleTool2 tool;

		internal RectangleTool2(Editor3DState est) : base(est) {
			this.tool = new com.esri.shape.mouse.RectangleTool2(est);
		}

		internal override void Activate(ToolOptions options) {
			if (!active) {
				est.ClearSelection();
				active = true;
				tool.Activate(options);
				est.ToolCursorInfo(this, ToolState.ACTIVATED);
			}
		}

		/// <summary>
		/// Returns the previous active state; a repeated call does nothing and returns false.
		/// </summary>
		internal override bool Deactivate(ToolOptions options) {
			bool r = active;
			if (active) {
				active = false;
				tool.Deactivate(options);
				est.ToolCursorInfo(this, ToolState.DEACTIVATED);
				fallback = null;
			}
			return r;
		}

		internal override void Delete(int cx, int cy, float x, float y, float z, int modifiers) {
			tool.Delete(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, 0));
		}

		public override float Distance {
			set {
				if (fallback is MoveTool move) {
					move.Distance = value;
					return;
				}
				ToolOptions toolOptions = new ToolOptions();
				tool.Execute(toolOptions, true, false, value);
				// NaN stands in for the world point, so only the last cursor position and the
				// fresh options' modifiers are passed.
				Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, toolOptions.Modifiers);
			}
		}

		internal override string Name => "Rectangle2";

		internal override float AspectRatio {
			// Any aspect ratio assigned to this tool is discarded.
			set {
			}
		}

		internal override void ToggleMode(int mode, int modifiers) {
			// Unlike PushPullTool2, no Move follows a toggle, for any mode.
			tool.ToggleMode(mode, modifiers);
		}

		internal override bool IsArcMode => tool.IsArcMode;

		internal override void Reset(ToolOptions options, bool keepDrawingPlane) {
			tool.Reset(options);
		}

		internal override IC3DIntersectableObject SnapObject => tool.SnapObject;

		internal override AbstractUITool Tool => tool;

		public override void CycleHandles(bool forward) {
			// Uses empty options and the last cursor position, since no pointer event accompanies
			// this call.
			this.tool.CyclePushPullHandles(new ToolOptions(), est.lastCursorX, est.lastCursorY, forward);
		}

		internal override SnapTargets SnapTargets => tool.snapTargets;

		internal override int ClickNumber => tool.ClickNumber;
	}
}
