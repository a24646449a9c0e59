/*
 * Adapts the mouse-level RectangleTool to the editor's rectangle-tool interface. Activation,
 * deletion, aspect ratio, reset and handle cycling are forwarded to the inner tool. Typed
 * distances go to a fallback MoveTool when one is set. Otherwise they are executed on the inner
 * tool and refreshed through this class's own Move.
 */
namespace com.esri.tool.impl {

	using IC3DIntersectableObject = com.esri.lib3d.IC3DIntersectableObject;
	using SnapTargets = com.esri.lib3d.snapper.SnapTargets;
	using AbstractUITool = com.esri.lib3d.ui.AbstractUITool;
	using ToolState = com.esri.lib3d.ui.ToolState;
	using Vector3Df = com.esri.math.Vector3Df;

	internal sealed class RectangleTool : AbstractRectangleTool {

		/// <summary>
		/// Fully qualified because it shares this class's name.
		/// </summary>
		private readonly com.esri.shape.mouse.RectangleTool tool;
		internal RectangleTool(Editor3DState est) : base(est) {
			this.tool = new com.esri.shape.mouse.RectangleTool(est);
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

		internal override void Delete(int mx, int my, float x, float y, float z, int modifiers) {
			// Unlike the push-pull tool, these options also carry the editor state.
			tool.delete(mx, my, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, 0));
		}

		public override float Distance {
			set {
				if (fallback is MoveTool move) {
					move.Distance = value;
					return;
				}
				ToolOptions toolOptions = new ToolOptions();
				tool.Execute(toolOptions, true, false, value);
				// Goes through this class's Move rather than the inner tool's, passing NaN in
				// place of a world point along with the modifiers of the fresh options.
				Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, toolOptions.Modifiers);
			}
		}

		internal override string Name => "Rectangle";

		internal override float AspectRatio {
			set => tool.AspectRatio = value;
		}

		internal override void Reset(ToolOptions options, bool keepDrawingPlane) {
			// The inner tool's Reset takes no options here.
			tool.Reset();
		}

		internal override IC3DIntersectableObject SnapObject => tool.SnapObject;

		internal override AbstractUITool Tool => tool;

		public override void CycleHandles(bool forward) {
			this.tool.CyclePushPullHandles(new ToolOptions(), est.lastCursorX, est.lastCursorY, forward);
		}

		internal override SnapTargets SnapTargets => tool.snapTargets;

		internal override int ClickNumber => tool.ClickNumber;
	}
}
