/*
 * Adapts a CircleUITool to the editor's tool interface: activation, snapping, mode toggling,
 * resolution and handle cycling are forwarded to it. Forced distance input goes to a fallback
 * MoveTool when one is set; otherwise the circle tool is executed with that single value.
 */
using System;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui3d;

namespace com.esri.tool
{
    internal sealed class CircleTool : AbstractSketchTool, IForceDistance, IForceResolution, IDisposable
    {
        private readonly CircleUITool uiTool;

        internal CircleTool(Editor3DState est) : base(est)
        {
            uiTool = new CircleUITool(est);
        }

        internal override void ToolActivate(C3DCursor cursor)
        {
            // Only the first activation acts. The UI tool is activated before the cursor info is
            // reported.
            if (!active)
            {
                active = true;

                uiTool.Activate(cursor);

                est.ToolCursorInfo(this, ToolState.ACTIVATED);
            }
        }

        internal override bool ToolDeactivate(C3DCursor cursor)
        {
            // Returns whether the tool was active, and clears the fallback on deactivation.
            bool before = active;

            if (active)
            {
                active = false;

                uiTool.Deactivate(cursor);

                est.ToolCursorInfo(this, ToolState.DEACTIVATED);
                fallback = null;
            }

            return before;
        }

        internal override void Delete(C3DCursor cursor)
        {
            // Adds modifier bit 0x100 when the hover object is a face, the same cursor adjustment
            // that CGARuleTool.ToolBegin makes.
            uiTool.Delete(est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 0x100 : 0)));
        }

        public override float ForceDistance
        {
            set
            {
                MoveTool tool = fallback as MoveTool;
                if (tool != null)
                {
                    tool.ForceDistance = value;
                }
                else
                {
                    C3DCursor execute = ExecuteCursor;
                    uiTool.Execute(execute, true, false, new float[] { value });
                    // Calling ToolMove with the same cursor after executing refreshes the tool.
                    ToolMove(execute);
                }
            }
        }

        internal override string Name
        {
            get
            {
                return "Circle";
            }
        }

        internal override void ToggleMode(C3DCursor cursor, int mode)
        {
            uiTool.ToggleMode(cursor, mode);
        }

        internal override bool IsArcMode
        {
            get
            {
                return uiTool.IsArcMode;
            }
        }

        public int Resolution
        {
            set
            {
                // Converts a segment count into degrees per segment by integer division: 36 gives
                // 10, 7 gives 51 with the remainder dropped, and 0 throws DivideByZeroException.
                uiTool.ChangeDrawingResolution(360 / value, true);
            }
        }

        internal override void Reset(C3DCursor cursor, bool keepDrawingPlane)
        {
            uiTool.Reset(cursor);
        }

        internal override IC3DIntersectableObject SnapObject(C3DCursor cursor)
        {
            // Prefers the UI tool's own snap object and falls back to snapping the cursor.
            return uiTool.SnapObject ?? AbstractSnapper.SnapObject(cursor.Snap(est));
        }

        internal override AbstractUITool UITool
        {
            get
            {
                return uiTool;
            }
        }

        public override void CycleHandles(bool forward)
        {
            uiTool.CyclePushPullHandles(est.lastCursor, forward);
        }

        public void Dispose()
        {
            uiTool.Dispose();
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
                // Only the extrude sub-tool's handle is exposed; without that sub-tool there is no
                // current handle.
                if (uiTool.ShapeExtrudeTool != null)
                {
                    return uiTool.ShapeExtrudeTool.currentHandle;
                }
                return null;
            }
        }
    }
}
