/*
 * Integer constants shared by the tool layer. They cover a 16-bit style word split into
 * non-overlapping fields, positions in a 12-value camera layout, sequential cursor ids, single-bit
 * modifier flags plus a 3-bit tool-phase code, and tool-state, toggle and operation codes. Cursor
 * maps the ToolCursor enum onto the cursor ids and sends any unmapped value to C_NONE.
 */
using ArcGIS.Core.Internal.CIM;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace com.esri.tool
{
    internal sealed class ToolConst
    {
        /// <summary>
        /// Style-word fields from low to high: colour bits 0–3 (0xf), polyline 4–6 (0x70), line end
        /// 7–9 (0x380), alpha 10–11 (0xc00), gizmo 12–13 (0x3000) and handle 14–15 (0xc000). They
        /// don't overlap, so values from different fields can be ORed and recovered by masking.
        /// </summary>
        internal const int S_COL_MASK = 0xf;
        internal const int S_ALPHA_MASK = 0xc00;
        internal const int S_GIZMO_MASK = 0x3000;
        internal const int S_HANDLE_MASK = 0xc000;
        internal const int ALPHA_SHIFT = 10;

        /// <summary>
        /// Positions 0 to 11: three CAM values, three CAM_POI values, FOV, NEAR, FAR and three
        /// CAM_UP values, so a full set needs 12 entries.
        /// </summary>
        internal const int CAM_X = 0;
        internal const int CAM_Y = 1;
        internal const int CAM_Z = 2;
        internal const int CAM_POI_X = 3;
        internal const int CAM_POI_Y = 4;
        internal const int CAM_POI_Z = 5;
        internal const int CAM_FOV = 6;
        internal const int CAM_NEAR = 7;
        internal const int CAM_FAR = 8;
        internal const int CAM_UP_X = 9;
        internal const int CAM_UP_Y = 10;
        internal const int CAM_UP_Z = 11;

        internal const int S_COL_SELECTION = 1;
        internal const int S_COL_HIGHLIGHT = 2;
        internal const int S_COL_HOVER = 3;
        internal const int S_COL_NORMAL_ALIGNED = 4;
        internal const int S_COL_AXIS_ALIGNED = 5;
        internal const int S_COL_HIGH_THRESH = 6;
        internal const int S_COL_FORCED = 7;
        internal const int S_COL_AXIS_FREE = 8;
        internal const int S_COL_X_AXIS = 9;
        internal const int S_COL_Y_AXIS = 10;
        internal const int S_COL_Z_AXIS = 11;
        internal const int S_COL_CONSTRAINT = 12;
        internal const int S_COL_SNAP = 13;
        internal const int S_COL_NEUTRAL = 14;
        internal const int S_COL_WARN = 15;
        /// <summary>
        /// Alpha codes 1 to 3 shifted by ALPHA_SHIFT give 1024, 2048 and 3072.
        /// </summary>
        internal const int S_ALPHA20 = 1 << ALPHA_SHIFT;
        internal const int S_ALPHA40 = 2 << ALPHA_SHIFT;
        internal const int S_ALPHA100 = 3 << ALPHA_SHIFT;

        /// <summary>
        /// Cursor ids run from 0 to 15 in declaration order, each one more than the previous, so
        /// C_NUM_CURSORS = 16 is their count.
        /// </summary>
        internal const int C_EDIT = 0;
        internal const int C_EDIT_ADD = C_EDIT + 1;
        internal const int C_SELECTION = C_EDIT_ADD + 1;
        internal const int C_HANDLE = C_SELECTION + 1;
        internal const int C_NONE = C_HANDLE + 1;
        internal const int C_EXTRUDE_face_normal = C_NONE + 1;
        internal const int C_EXTRUDE_UP = C_EXTRUDE_face_normal + 1;
        internal const int C_EXTRUDE_face_smart = C_EXTRUDE_UP + 1;
        internal const int C_EXTRUDE_HORIZ = C_EXTRUDE_face_smart + 1;
        internal const int C_EXTRUDE_edge_up = C_EXTRUDE_HORIZ + 1;
        internal const int C_EXTRUDE_edge_along_face = C_EXTRUDE_edge_up + 1;
        internal const int C_EXTRUDE_edge_avg_normal = C_EXTRUDE_edge_along_face + 1;
        internal const int C_SELECTION_ADD = C_EXTRUDE_edge_avg_normal + 1;
        internal const int C_SELECTION_SUB = C_SELECTION_ADD + 1;
        internal const int C_SELECTION_INV = C_SELECTION_SUB + 1;
        internal const int C_APPLY_MATERIAL = C_SELECTION_INV + 1;
        internal const int C_NUM_CURSORS = C_APPLY_MATERIAL + 1;

        /// <summary>
        /// Handle and gizmo codes 1 to 3 sit at HANDLE_SHIFT 14 and GIZMO_STYLE_SHIFT 12; the
        /// literals here repeat those shifts.
        /// </summary>
        internal const int S_HANDLE_HOVER = 1 << 14;
        internal const int S_HANDLE_DRAG = 2 << 14;
        internal const int S_HANDLE_NORMAL = 3 << 14;

        internal const int S_GIZMO_SMALL = 1 << 12;
        internal const int S_GIZMO_MID = 2 << 12;
        internal const int S_GIZMO_LARGE = 3 << 12;

        internal const int GIZMO_STYLE_SHIFT = 12;

        internal const int HANDLE_SHIFT = 14;

        internal const int S_POLYLINE_STYLE_MASK = 0x70;

        /// <summary>
        /// Line-end codes 1 to 5 at LINE_END_SHIFT 7 give 128, 256, 384, 512 and 640.
        /// </summary>
        internal const int S_MOVE_VERTEX = 1 << 7;
        internal const int S_MOVE_EDGE = 2 << 7;
        internal const int S_MOVE_FACE = 3 << 7;
        internal const int S_MOVE_SHAPE = 4 << 7;
        internal const int S_ARROW = 5 << 7;
        internal const int S_LINE_END_MASK = 0x380;
        internal const int LINE_END_SHIFT = 7;

        /// <summary>
        /// Modifier flags from M_ALT2 to M_RAY_SNAP each set one bit, so they combine with | and
        /// are tested with &amp;.
        /// </summary>
        internal const int M_ALT2 = 1 << 1;
        internal const int M_ALT3 = 1 << 2;
        internal const int M_ALT4 = 1 << 3;
        internal const int M_CANCEL = 1 << 4;
        internal const int M_DEBUG = 1 << 5;
        internal const int M_FORCE_HANDLE = 1 << 7;
        internal const int M_IGNORE_3D = 1 << 8;
        internal const int M_INVALID_CURSOR = 1 << 11;
        internal const int M_RAY_SNAP = 1 << 12;
        /// <summary>
        /// Tool phases are a 3-bit code in bits 16 to 18, not independent flags: ACTIVATE 1, BEGIN
        /// 2, DRAG 3, END 4, MOVE 5, DEACTIVATE 6, EXECUTE 7, read as (modifiers &amp; M_TOOL_MASK)
        /// &gt;&gt; 16. A single-bit test would confuse DRAG (3) with ACTIVATE and BEGIN.
        /// </summary>
        internal const int M_TOOL_ACTIVATE = 1 << 16;
        internal const int M_TOOL_BEGIN = 1 << 17;
        internal const int M_TOOL_DRAG = 3 << 16;
        internal const int M_TOOL_END = 1 << 18;
        internal const int M_TOOL_MOVE = 5 << 16;
        internal const int M_TOOL_DEACTIVATE = 3 << 17;
        internal const int M_TOOL_EXECUTE = 7 << 16;
        internal const int M_TOOL_MASK = 7 << 16;

        /// <summary>
        /// Polyline codes 1 to 3 at POLYLINE_SHIFT 4 give 16, 32 and 48.
        /// </summary>
        internal const int S_WIDE = 1 << 4;
        internal const int S_DASH = 2 << 4;
        internal const int S_SOLID = 3 << 4;

        internal const int POLYLINE_SHIFT = 4;

        /// <summary>
        /// Selection mode is a 2-bit code in bits 6 and 7 under M_SELECTION_MASK, and INV (3)
        /// equals the whole mask.
        /// </summary>
        internal const int M_SELECTION_ADD = 1 << 6;
        internal const int M_SELECTION_SUB = 2 << 6;
        internal const int M_SELECTION_INV = 3 << 6;
        internal const int M_SELECTION_MASK = 3 << 6;

        /// <summary>
        /// Distinct bits, so both can be set at once, giving 3.
        /// </summary>
        internal const int SPLIT_FRONT_VALID = 1;
        internal const int SPLIT_BACK_VALID = 2;

        /// <summary>
        /// TS, TOGGLE and OP values are sequential codes, not distinct bits; e.g. TS_MOVE (3)
        /// equals TS_BEGIN | TS_DRAG, so they can't be combined.
        /// </summary>
        internal const int TS_BEGIN = 1;
        internal const int TS_DRAG = 2;
        internal const int TS_MOVE = 3;
        internal const int TS_END = 4;
        internal const int TS_ACTIVATED = 5;
        internal const int TS_DEACTIVATED = 6;

        internal const int TOGGLE_ADHOC_GUIDES = 1;
        internal const int TOGGLE_FORCE_HORIZONTAL_PLANE = 2;
        internal const int TOGGLE_ARC_MODE = 3;

        internal const int OP_Unknown = 0;
        internal const int OP_GeometryCleanup = 1;
        internal const int OP_CompositeOperation = 2;
        internal const int OP_CreateShape = 3;
        internal const int OP_Delete = 4;
        internal const int OP_ExtrudeFace = 5;
        internal const int OP_InsertVertices = 6;
        internal const int OP_PushPull = 7;
        internal const int OP_ReverseNormal = 8;
        internal const int OP_SetHole = 9;
        internal const int OP_SplitShape = 10;
        internal const int OP_CombineFaces = 11;
        internal const int OP_SetMaterial = 12;
        internal const int OP_MutableObjects = 13;
        internal const int OP_ReplaceShapeGeometry = 14;

        /// <summary>
        /// Unlisted enum values fall through to C_NONE rather than failing.
        /// </summary>
        internal static int Cursor(ToolCursor cursor) =>
            cursor switch
            {
                ToolCursor.EDIT => C_EDIT,
                ToolCursor.EDIT_ADD => C_EDIT_ADD,
                ToolCursor.EXTRUDE_HORIZ => C_EXTRUDE_HORIZ,
                ToolCursor.EXTRUDE_UP => C_EXTRUDE_UP,
                ToolCursor.EXTRUDE_edge_along_face => C_EXTRUDE_edge_along_face,
                ToolCursor.EXTRUDE_edge_avg_normal => C_EXTRUDE_edge_avg_normal,
                ToolCursor.EXTRUDE_edge_up => C_EXTRUDE_edge_up,
                ToolCursor.EXTRUDE_face_normal => C_EXTRUDE_face_normal,
                ToolCursor.EXTRUDE_face_smart => C_EXTRUDE_face_smart,
                ToolCursor.HANDLE => C_HANDLE,
                ToolCursor.NONE => C_NONE,
                ToolCursor.SELECTION => C_SELECTION,
                ToolCursor.SELECTION_SUB => C_SELECTION_SUB,
                ToolCursor.SELECTION_ADD => C_SELECTION_ADD,
                ToolCursor.SELECTION_INV => C_SELECTION_INV,
                ToolCursor.APPLY_MATERIAL => C_APPLY_MATERIAL,
                _ => C_NONE,
            };
    }
}
