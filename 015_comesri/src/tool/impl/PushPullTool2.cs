/*
 * Adapts a ShapeEditSplitTool to serve as the editor's push-pull tool. Activation, mode toggles,
 * resolution and handle cycling are all forwarded to that inner tool. Typed input for distance,
 * snap angle and forced position builds fresh ToolOptions, passes the value to tool.Execute, and
 * then replays a Move at the editor's last cursor position. If a MoveTool is set as fallback,
 * distance and forced position go to it instead. Delete snaps under the cursor and removes one
 * buffer-geometry face, edge or vertex.
 */
namespace com.esri.tool.impl {

	using IC3DIntersectableObject = com.esri.lib3d.IC3DIntersectableObject;
	using C3DBufferGeometry = com.esri.lib3d.buffers.C3DBufferGeometry;
	using Snapper = com.esri.lib3d.snapper.Snapper;
	using SnapTargets = com.esri.lib3d.snapper.SnapTargets;
	using AbstractUITool = com.esri.lib3d.ui.AbstractUITool;
	using ToolState = com.esri.lib3d.ui.ToolState;
	using Vector3Df = com.esri.math.Vector3Df;
	using CollectionUtilities = com.esri.collections.CollectionUtilities;
	using ShapeEditSplitTool = com.esri.shape.mouse.ShapeEditSplitTool;

	internal sealed class PushPullTool2 : AbstractPushPullTool {

		private readonly ShapeEditSplitTool tool;

		internal PushPullTool2(Editor3DState est) : base(est) {
			this.tool = new ShapeEditSplitTool(est);
		}

		/// <summary>
		/// The active flag makes a repeated Activate do nothing, so the selection is cleared only
		/// on the first call.
		/// </summary>
		internal override void Activate(ToolOptions options) {
			if (!active) {
				est.ClearSelection();
				active = true;
				tool.Activate(options);
				est.ToolCursorInfo(this, ToolState.ACTIVATED);
			}
		}

		/// <summary>
		/// Returns whether the tool was active before the call, so a second Deactivate returns
		/// false and skips the inner tool; it also drops any fallback.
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

		internal override string Name => "PushPull2";
		public override float Distance {
			set {
				if (fallback is MoveTool move) {
					move.Distance = value;
					return;
				}
				ToolOptions toolOptions = new ToolOptions();
				// The value is passed as relative with the third argument false; SetSnapAngle
				// makes the same call with it set to true.
				tool.Execute(toolOptions, true, false, value);
				// Replays the last known cursor position so the entered value takes effect without
				// waiting for pointer motion.
				tool.Move(est.lastCursorX, est.lastCursorY, toolOptions);
			}
		}

		internal override void SetSnapAngle(bool relative, float angleDeg) {
			ToolOptions toolOptions = new ToolOptions();
			tool.Execute(toolOptions, relative, true, angleDeg);
			tool.Move(est.lastCursorX, est.lastCursorY, toolOptions);
		}

		internal override void ForcePosition(bool relative, float x, float y, float z) {
			if (fallback is MoveTool move) {
				move.ForcePosition(relative, x, y, z);
				return;
			}
			ToolOptions toolOptions = new ToolOptions(new Vector3Df(x, y, z));
			// The forced point goes in twice, inside the options and as the value argument.
			tool.Execute(toolOptions, relative, false, toolOptions.XYZ);
			tool.Move(est.lastCursorX, est.lastCursorY, toolOptions);
		}

		internal override void Delete(int cx, int cy, float x, float y, float z, int modifiers) {
			ToolOptions t = new ToolOptions(new Vector3Df(x, y, z), modifiers, 0, ToolOptions.Mode.SHIELD_3D);
			Snapper snap = est.Snapper;
			snap.Snap(cx, cy, tool.snapTargets, t);
			ISelectable s = null;
			// Faces win over edges and edges over vertices; a snap hit that is not a
			// C3DBufferGeometry type is ignored, and with no match nothing is deleted and no Move
			// follows.
			if (snap.SnapFace is C3DBufferGeometry.Face) s = snap.SnapFace;
			else if (snap.SnapEdge is C3DBufferGeometry.Edge) s = snap.SnapEdge;
			else if (snap.SnapVertex is C3DBufferGeometry.Vertex) s = snap.SnapVertex;
			if (s is not null) {
				est.DeleteObjects(CollectionUtilities.SingletonList<ISelectable>(s));
				tool.Move(cx, cy, t);
			}
		}
		internal override bool EnableVertexPushPull {
			get => false;
			set { }
		}

		internal override void ToggleMode(int mode, int modifiers) {
			tool.ToggleMode(mode, modifiers);
			// Only mode 3 replays a Move at the last cursor, with NaN in place of a world point.
			if (mode == 3)
				Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, modifiers);
		}
		internal override bool IsArcMode => tool.IsArcMode;

		public override int Resolution {
			// Integer division turns a count into a step, e.g. 24 gives 15 and 7 gives 51; a value
			// of 0 throws DivideByZeroException.
			set => tool.ChangeDrawingResolution(360 / value, true);
		}

		internal override void Reset(ToolOptions options, bool keepDrawingPlane) {
			tool.Reset(options);
		}

		internal override IC3DIntersectableObject SnapObject => tool.SnapObject;

		internal override AbstractUITool Tool => tool;

		/// <summary>
		/// Uses empty options and the last cursor position, since no pointer event accompanies this
		/// call.
		/// </summary>
		public override void CycleHandles(bool forward) {
			this.tool.CyclePushPullHandles(new ToolOptions(), est.lastCursorX, est.lastCursorY, forward);
		}

		internal override SnapTargets SnapTargets => tool.snapTargets;

		internal override int ClickNumber => tool.ClickNumber;

	}
}
