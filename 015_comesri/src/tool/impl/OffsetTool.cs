/*
 * Push/pull editor tool that passes pointer input to a UIOffsetTool. Every handler first passes
 * the modifiers through MaskSelectionMode, then wraps coordinates in ToolOptions. Activation
 * depends on what was hovered when the tool was chosen. A face is selected, the inner tool's next
 * tool is set to the previous tool, and there is no fallback. Otherwise the selection is cleared
 * and the fallback tool handles input. As in the move tool, a successful Begin drops the fallback
 * for the gesture, and End or Cancel restores it.
 */
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.ogl.gl;
using com.esri.collections;
using com.esri.client.local.model3d;
using Geom=com.esri.geom;
using static com.esri.client.local.model3d.Model3DEditor;

namespace com.esri.tool.impl;

/// <summary>
/// The Push/Pull tool.
/// </summary>
internal sealed class OffsetTool : AbstractTool, IExtrudeTool, IForceDistance, IPreserveHover
{
    private readonly UIOffsetTool tool;

    internal OffsetTool(Editor3DState est) : base(est)
    {
        this.tool = new UIOffsetTool(est);
    }

    internal override void Activate(ToolOptions options)
    {
        if (!active)
        {
            // Activating over a face selects that face so the inner tool can act on it at once;
            // NextTool lets it return to the tool used before.
            if (hoverOnActivate is C3DBufferGeometry.Face)
            {
                est.SetSelection(CollectionUtilities.Singleton<ISelectable>(hoverOnActivate), hoverOnActivate);
                tool.NextTool = est.PreviousTool;
                fallback = null;
            }
            else
            {
                est.ClearSelection();
                tool.NextTool = null;
                fallback = fallbackTool;
            }
            tool.Activate(options);
            active = true;
            est.ToolCursorInfo(this, ToolState.ACTIVATED);
        }
    }

    internal override bool Deactivate(ToolOptions options)
    {
        bool result = active;
        if (active)
        {
            tool.Deactivate(options);
            active = false;
            est.ToolCursorInfo(this, ToolState.DEACTIVATED);
            fallback = null;
        }
        return result;
    }

    internal override bool Begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
        modifiers = MaskSelectionMode(modifiers);
        est.CursorPos(cx,cy);
        bool result = tool.Begin(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
        if (result)
        {
            fallback = null;
        }
        return BeginWithFallback(result, cx, cy, x, y, z, modifiers, clickCount);
    }

    internal override void Drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
        modifiers = MaskSelectionMode(modifiers);
        est.CursorPos(cx,cy);
        if (fallback != null)
        {
            fallback.Drag(cx, cy, x, y, z, modifiers, clickCount);
            return;
        }
        tool.Drag(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
    }

    internal override void Cancel(int modifiers)
    {
        modifiers = MaskSelectionMode(modifiers);
        if (fallback != null)
        {
            fallback.Cancel(modifiers);
        }
        else
        {
            tool.Cancel(new ToolOptions(est, Vector3Df.C_NaN, modifiers, 0));
        }
        fallback = fallbackTool;
    }

    internal override void End(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
        modifiers = MaskSelectionMode(modifiers);
        est.CursorPos(cx, cy);
        if (fallback != null)
        {
            fallback.End(cx, cy, x, y, z, modifiers, clickCount);
        }
        else
        {
            tool.End(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
        }
        fallback = fallbackTool;
    }

    internal override void Move(int cx, int cy, float x, float y, float z, int modifiers)
    {
        modifiers = MaskSelectionMode(modifiers);
        est.CursorPos(cx,cy);
        if (active)
        {
            if (tool.Move(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, 0)))
            {
                // The cursor shows a handle when the inner tool takes the move, and a selection
                // cursor otherwise.
                est.Cursor = ToolCursor.HANDLE;
            }
            else
            {
                est.Cursor = ToolCursor.SELECTION;
                if (fallback != null)
                {
                    fallback.Move(cx, cy, x, y, z, modifiers);
                }
            }
        }
    }

    /// <summary>
    /// Getter always returns 0. Setting it runs a relative push/pull of that single value, then
    /// replays Move at the last cursor position with NaN coordinates to refresh the handles and
    /// cursor.
    /// </summary>
    public float Distance
    {
        get => 0.0f;

        set
        {
            ToolOptions opts = new();
            tool.Execute(opts, true, false, [value]);
            Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, opts.Modifiers);
        }
    }
    
    internal override string Name => "Offset";

    /// <summary>
    /// Moves through the push/pull handles at the last cursor position, forward or backward.
    /// </summary>
    public void CycleHandles(bool forward) => tool.CyclePushPullHandles(new(), est.lastCursorX, est.lastCursorY, forward);
}
