using ArcGIS.Desktop.Mapping;
using com.esri.lib3d;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui3d;
using com.esri.shape;
using static com.esri.lib3d.snapper.AbstractSnapper;

namespace com.esri.tool
{
  /// <summary>
  /// Push/pull sketch tool; typed distances and positions go to the fallback MoveTool when one is
  /// set, otherwise to the split UI tool.
  /// </summary>
  internal sealed class PushPullTool : AbstractSketchTool, IForceDistance, IForceResolution, IForcePosition, System.IDisposable, ICustomUndo
  {
    internal readonly ShapeEditSplitUITool uiTool;

    internal PushPullTool(Editor3DState est) : base(est)
    {
      uiTool = new ShapeEditSplitUITool(est);
    }

    internal override void ToolActivate(C3DCursor cursor)
    {
      // Activating twice is a no-op, so the selection is cleared and the cursor info sent only
      // once.
      if (!active)
      {
        est.ClearSelection();
        active = true;
        uiTool.Activate(cursor);
        est.ToolCursorInfo(this, ToolState.ACTIVATED);
      }
    }

    internal override bool ToolDeactivate(C3DCursor cursor)
    {
      bool wasActive = active;
      if (active)
      {
        active = false;
        uiTool.Deactivate(cursor);
        est.ToolCursorInfo(this, ToolState.DEACTIVATED);
        // Dropping the fallback makes the next activation start in push/pull mode, not move mode.
        fallback = null;
      }
      // Reports whether the tool was active, so callers can tell whether deactivation did
      // anything.
      return wasActive;
    }

    internal override string Name
    {
      get { return "PushPull"; }
    }

    /// <summary>
    /// Executes the PushPull tool with a specific extrude distance.
    /// If no shape is selected or the shape cannot be pushed/pulled, a DirectMove is done with that distance.
    /// </summary>
    /// <param name="distance">the distance to move/extrude</param>
    public override float ForceDistance
    {
      set
      {
        if (fallback is MoveTool mt)
        {
          mt.ForceDistance = value;
          return;
        }

        C3DCursor cursor = ExecuteCursor;
        uiTool.Execute(cursor, true, false, new float[] { value });
        // Move after Execute refreshes the preview at the cursor with the applied distance.
        uiTool.Move(cursor);
      }
    }

    internal void SetSnapAngle(bool relative, float angleDeg)
    {
      // Builds a fresh 2D cursor from the last cursor, since no live cursor is passed in.
      C3DCursor cursor = est.NewCursor2D(false, est.lastCursor);
      uiTool.Execute(cursor, relative, true, new float[] { angleDeg });
      uiTool.Move(cursor);
    }

    /// <summary>
    /// Executes the PushPull tool with specific x, y and z values.
    /// If no shape is selected or the shape cannot be pushed/pulled, a DirectMove is done with that position.
    /// </summary>
    /// <param name="relative">true if the given values are relative to the actual cursor location, false if they are absolute</param>
    /// <param name="x">the new x value</param>
    /// <param name="y">the new y value</param>
    /// <param name="z">the new z value</param>
    public bool ForcePosition(bool relative, float x, float y, float z)
    {
      bool val;
      if (fallback is MoveTool mt)
      {
        val = mt.ForcePosition(relative, x, y, z);
      }
      else
      {
        C3DCursor cursor = ExecuteCursor;
        val = uiTool.Execute(cursor, relative, false, new float[] { x, y, z });
        uiTool.Move(cursor);
      }
      return val;
    }

    internal override void Delete(C3DCursor cursor)
    {
      est.Delete(cursor, uiTool.SnapTargets(cursor), (C3DCursor a) => {
        uiTool.Move(a);
      });
    }

    internal override void ToggleMode(C3DCursor cursor, int mode)
    {
      uiTool.ToggleMode(cursor, mode);
      // Mode 3 also re-runs the tool move so the preview reflects the new mode straight away.
      if (mode == 3)
      {
        ToolMove(cursor);
      }
    }

    internal override bool IsArcMode
    {
      get { return uiTool.IsArcMode; }
    }

    /// <summary>
    /// Converts a segment count into an angle step: 36 gives 10 degrees; integer division
    /// truncates, so 7 gives 51, and 0 throws.
    /// </summary>
    public int Resolution { set => uiTool.ChangeDrawingResolution(360 / value, true); }

    internal override void Reset(C3DCursor cursor, bool keepDrawingPlane)
    {
      uiTool.Reset(cursor);
    }

    internal override IC3DIntersectableObject SnapObject(C3DCursor cursor)
    {
      // Falls back to whatever the cursor snaps to when the UI tool holds no snap object.
      return uiTool.SnapObject ?? AbstractSnapper.SnapObject(cursor.Snap(est));
    }

    internal override AbstractUITool UITool
    {
      get { return uiTool; }
    }

    /// <summary>
    /// cycles the current handle forwards or backwards
    /// </summary>
    /// <param name="cycleForward">true if to cycle the handle forward, false if to cycle it backward</param>
    public override void CycleHandles(bool cycleForward)
    {
      uiTool.CyclePushPullHandles(est.lastCursor, cycleForward);
    }

    public void Dispose()
    {
      uiTool.Dispose();
    }

    public void CustomUndo(ref ISelectable[] a)
    {
      // Undoing shape creation restarts the tool instead of touching history; any other operation
      // is undone in history.
      if (est.history.LastOperation is CreateShapeState)
      {
        if (Deactivate())
        {
          Activate();
          return;
        }
      }
      else
      {
        est.history.Undo(false);
      }
    }

    internal override void Finish(C3DCursor cursor)
    {
      uiTool.Finish(cursor);
      // NaN clears the forced distance after finishing.
      uiTool.ForceDistance(cursor, float.NaN);
    }


    internal override SnapTargets SnapTargets(C3DCursor cursor)
    {
      return uiTool.SnapTargets(cursor);
    }

    internal override int ClickNumber
    {
      get
      {
        return uiTool.ClickNumber;
      }
    }

    internal override UI3DAbstractHandle CurrentHandle
    {
      get
      {
        // Null when no extrude tool exists.
        return uiTool.ShapeExtrudeTool?.currentHandle;
      }
    }
  }
}
