using ArcGIS.Desktop.Mapping;
using com.esri.lib3d;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui3d;
using static com.esri.lib3d.snapper.AbstractSnapper;

namespace com.esri.tool
{
  /// <summary>
  /// Rectangle sketch tool; typed distances go to the fallback MoveTool when one is set.
  /// </summary>
  internal sealed class RectangleTool : AbstractSketchTool, IForceDistance
  {
    private readonly RectangleUITool uiTool;

    internal RectangleTool(Editor3DState est) : base(est)
    {
      uiTool = new RectangleUITool(est);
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
        // Dropping the fallback makes the next activation start in rectangle mode, not move mode.
        fallback = null;
      }
      // Reports whether the tool was active, so callers can tell whether deactivation did
      // anything.
      return wasActive;
    }

    internal override void Delete(C3DCursor cursor)
    {
      uiTool.Delete(cursor);
    }

    /// <summary>
    /// Executes the Rectangle tool with a specific extrude distance.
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
        // Unlike push/pull, the preview refresh goes through ToolMove rather than the UI tool
        // directly.
        ToolMove(cursor);
      }
    }

    internal override string Name
    {
      get { return "Rectangle"; }
    }

    internal override void ToggleMode(C3DCursor cursor, int mode)
    {
      uiTool.ToggleMode(cursor, mode);
    }

    internal override bool IsArcMode
    {
      get { return uiTool.IsArcMode; }
    }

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
    /// <param name="forward">true if to cycle the handle forward, false if to cycle it backward</param>
    public override void CycleHandles(bool forward)
    {
      uiTool.CyclePushPullHandles(est.lastCursor, forward);
    }

    internal override SnapTargets SnapTargets(C3DCursor cursor)
    {
      return uiTool.SnapTargets(cursor);
    }

    internal override int ClickNumber
    {
      get
      {
        int ret = uiTool.ClickNumber;
        return ret;
      }
    }

    internal override UI3DAbstractHandle CurrentHandle
    {
      get
      {
        // Null when the UI tool has no extrude tool.
        return uiTool.ShapeExtrudeTool?.currentHandle;
      }
    }
  }
}
