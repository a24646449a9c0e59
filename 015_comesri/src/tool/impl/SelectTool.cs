/*
 * Every input call is forwarded to a SelectionUITool; where screen coordinates are given they go
 * to est.CursorPos first, and the world position, modifiers and click count are packed into
 * ToolOptions. The active flag guards activation, so repeated Activate or Deactivate calls reach
 * the inner tool and the cursor notification only once.
 */
using System.Collections.Generic;
using com.esri.lib3d.ui;
using com.esri.math;

namespace com.esri.tool.impl
{

    /// <summary>
	/// This tool is implemented to provide selection ability. It offers operations on the selection.
	/// </summary>
    internal sealed class SelectTool : AbstractSelectTool
    {
        private readonly SelectionUITool tool;

        internal SelectTool(Editor3DState est, bool hoverSelection)
            : base(est)
        {
            tool = new SelectionUITool(est, hoverSelection);
        }

        internal SelectTool(Editor3DState est, bool hoverSelection, params System.Type[] filter)
            : base(est)
        {
            tool = new SelectionUITool(est, hoverSelection, filter);
        }

        internal override void Activate(ToolOptions options)
        {
            if (!active)
            {
                active = true;
                this.tool.Activate(options);
                est.ToolCursorInfo(this, ToolState.ACTIVATED);
            }
        }

        internal override bool Deactivate(ToolOptions options)
        {
            // Returns whether the tool was active before the call, so false means nothing changed.
            bool wasActive = active;
            if (active)
            {
                active = false;
                this.tool.Deactivate(options);
                est.ToolCursorInfo(this, ToolState.DEACTIVATED);
            }
            return wasActive;
        }

        internal override bool Begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);
            return tool.Begin(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
        }

        internal override void Cancel(int modifiers)
        {
            // Cancel has no position, so a NaN vector and click count 0 are passed.
            tool.Cancel(new ToolOptions(est, Vector3Df.C_NaN, modifiers, 0));
        }

        internal override void Delete(int cx, int cy, float x, float y, float z, int modifiers)
        {
            // The selection is copied into a new list first, so DeleteObjects receives a snapshot
            // that later selection changes do not alter.
            est.DeleteObjects(new List<ISelectable>(est.Selection));
        }

        internal override void End(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);
            tool.End(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
        }

        internal override void Move(int cx, int cy, float x, float y, float z, int modifiers)
        {
            est.CursorPos(cx, cy);
            // Move carries no click count, so 0 is passed.
            tool.Move(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, 0));
        }

        internal override void Drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);
            tool.Drag(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
        }

        internal override AbstractSelectTool SetSelectionToolDragEnable(bool enableDrag)
        {
            tool.SelectionToolDragEnable = enableDrag;
            // Returns this so calls can be chained.
            return this;
        }

        internal override string Name
        {
            get { return "Select"; }
        }

        internal override void HoverSelect(int cx, int cy, int modifiers)
        {
            // Hover selection is forced on for this one call and then set back to the value the
            // first call returned, so the inner tool's own hover setting survives.
            bool never = tool.GetAndSetHoverSelection(true);
            tool.HandleHoverSelection(cx, cy);
            tool.GetAndSetHoverSelection(never);
        }
    }
}
