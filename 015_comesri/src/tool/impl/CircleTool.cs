/*
 * Adapts the mouse-level circle tool to the sketch tool interface: activation, deactivation,
 * deletion, mode toggling, resets, handle cycling and snapping are forwarded to one wrapped tool,
 * and the active flag keeps activation and deactivation from running twice.
 */
namespace com.esri.tool.impl
{
	using Vector3Df = com.esri.math.Vector3Df;
	using IC3DIntersectableObject = com.esri.lib3d.IC3DIntersectableObject;
	using ToolState = com.esri.lib3d.ui.ToolState;
	using AbstractUITool = com.esri.lib3d.ui.AbstractUITool;
	using SnapTargets = com.esri.lib3d.snapper.SnapTargets;
	using com.esri.shape;

	internal sealed class CircleTool : AbstractSketchTool, IForceDistance, IForceResolution
	{
		private readonly com.esri.shape.mouse.CircleTool tool;

		internal CircleTool(Editor3DState est) : base(est)
		{
			this.tool = new com.esri.shape.mouse.CircleTool(est);
		}

		internal override void Activate(ToolOptions options)
		{
			if (!active)
			{
				active = true;
				tool.Activate(options);
				est.ToolCursorInfo(this, ToolState.ACTIVATED);
			}
		}

		/// <summary>
		/// Returns whether the tool was active, and drops any fallback when it deactivates.
		/// </summary>
		internal override bool Deactivate(ToolOptions options)
		{
			bool was = active;
			if (active)
			{
				active = false;
				tool.Deactivate(options);
				est.ToolCursorInfo(this, ToolState.DEACTIVATED);
				fallback = null;
			}
			return was;
		}

		internal override void Delete(int cx, int cy, float x, float y, float z, int modifiers)
		{
			// The world point and modifiers are packed into new options for the wrapped tool.
			tool.Delete(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, 0));
		}

		/// <summary>
		/// A typed distance goes to a MoveTool fallback if one is set; otherwise it is executed on
		/// the circle tool as a relative value and the last cursor move is replayed to update the
		/// preview.
		/// </summary>
		public override float Distance
		{
			set
			{
				if (fallback is MoveTool mt)
				{
					mt.Distance = value;
				}
				else
				{
					ToolOptions to = new ToolOptions();
					tool.Execute(to, true, false, new float[] {value});
					Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, to.Modifiers);
				}
			}
		}

		internal override string Name => "Circle";

		internal override void ToggleMode(int mode, int modifiers)
		{
			tool.ToggleMode(mode, modifiers);
		}

		internal override bool IsArcMode => tool.IsArcMode;

		/// <summary>
		/// Passes 360 divided by the value, e.g. 36 gives 10; integer division truncates, so 7
		/// gives 51, and 0 throws.
		/// </summary>
		public int Resolution
		{
			set { tool.ChangeDrawingResolution(360 / value, true); }
		}

		internal override void Reset(ToolOptions options, bool keepDrawingPlane)
		{
			tool.Reset(options);
		}

		internal override IC3DIntersectableObject SnapObject => tool.SnapObject;

		internal override AbstractUITool Tool => tool;

		public override void CycleHandles(bool forward)
		{
			tool.CyclePushPullHandles(new ToolOptions(), est.lastCursorX, est.lastCursorY, forward);
		}

		internal override SnapTargets SnapTargets => tool.snapTargets;

		internal override int ClickNumber => tool.ClickNumber;
	}

}
