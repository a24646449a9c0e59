/*
 * Editor tool for moving geometry, which passes pointer input to a UIMoveTool and wraps raw
 * coordinates in ToolOptions. The fallback field decides who gets events. It is set to
 * fallbackTool on activation and after every End or Cancel. It is cleared when the inner tool
 * accepts Begin, so the drag and end of that gesture go to the inner tool. ForcePosition and the
 * Distance setter run a move directly, then replay Move at the last cursor position to refresh the
 * hover state.
 */
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.ogl.gl;
using com.esri.client.local.model3d;
using Geom=com.esri.geom;

namespace com.esri.tool.impl;

/// <summary>
/// The Move tool.
/// </summary>
internal sealed class MoveTool : AbstractMoveTool
{
    private readonly UIMoveTool tool;

    internal MoveTool(Editor3DState est) : base(est)
    {
        tool = new UIMoveTool(est);
    }

    internal override void Activate(ToolOptions options)
    {
        if (!active)
        {
            tool.Activate(options);
            active = true;
            est.ToolCursorInfo(this, ToolState.ACTIVATED);
            fallback = fallbackTool;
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

    /// <summary>
    /// If the inner tool accepts the press, the fallback is dropped before BeginWithFallback runs,
    /// so the inner tool owns this gesture.
    /// </summary>
    internal override bool Begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
        est.CursorPos(cx, cy);
        bool result = tool.Begin(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount));
        if (result)
        {
            fallback = null;
        }
        return BeginWithFallback(result, cx, cy, x, y, z, modifiers, clickCount);
    }

    internal override void Drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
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
        if (fallback != null)
        {
            fallback.Cancel(modifiers);
        }
        else
        {
            // A cancel has no pointer position, so the options carry a NaN vector and a click
            // count of 0.
            tool.Cancel(new ToolOptions(est, Vector3Df.C_NaN, modifiers, 0));
        }
        // Restoring the fallback here makes the next gesture go to the fallback first unless the
        // inner tool claims it in Begin.
        fallback = fallbackTool;
    }

    internal override void End(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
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
        est.CursorPos(cx, cy);
        // The inner tool sees the move first; the fallback gets it only if the inner tool returns
        // false.
        if (active && !tool.Move(cx, cy, new ToolOptions(est, new Vector3Df(x, y, z), modifiers, 0)) &&
            fallback != null)
        {
            fallback.Move(cx, cy, x, y, z, modifiers);
        }
    }
    
    internal override void ForcePosition(bool relative, float x, float y, float z)
    {
        ToolOptions opts = new ToolOptions(new Vector3Df(x, y, z));
        tool.Execute(opts, relative, false, opts.XYZ!);
        // NaN coordinates replay the move at the last cursor position with no 3D point.
        Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, opts.Modifiers);
    }

    /// <summary>
    /// The getter always returns 0. The setter runs a relative move of the given single value, then
    /// refreshes hover as ForcePosition does.
    /// </summary>
    public override float Distance
    {
        get => 0.0f;

        set
        {
            ToolOptions opts = new();
            tool.Execute(opts, true, false, [value]);
            Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, opts.Modifiers);
        }
    }
    
    internal override string Name => "Move";
}
