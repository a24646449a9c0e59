/*
 * Names the integer codes shared by the tool layer: fields packed into one style word, modifier
 * flags, camera array indices, cursor ids, tool states, toggle modes, log levels, split result
 * bits and operation codes. Each packed field has a mask and a shift, so it is read as (word &
 * MASK) >> SHIFT and written as value << SHIFT.
 */
namespace com.esri.tool
{
    public sealed class ToolConst : java.lang.Object
    {
        /// <summary>
        /// Bits 0-3 hold the color index, and the S_COL_ values 1 to 15 fill this field exactly.
        /// </summary>
        public const int S_COL_MASK = 0xf;
        /// <summary>
        /// Bits 10-11, read with ALPHA_SHIFT: S_ALPHA20, S_ALPHA40 and S_ALPHA100 shift down to 1,
        /// 2 and 3.
        /// </summary>
        public const int S_ALPHA_MASK = 0xc00;

        /// <summary>
        /// Bits 12-13, read with GIZMO_STYLE_SHIFT, where the S_GIZMO_ sizes are 1 to 3.
        /// </summary>
        public const int S_GIZMO_MASK = 0x3000;

        /// <summary>
        /// Bits 14-15, read with HANDLE_SHIFT: hover, drag and normal shift down to 1, 2 and 3.
        /// </summary>
        public const int S_HANDLE_MASK = 0xc000;

        /// <summary>
        /// A single bit, bit 30, that lies outside every masked field, so it combines with any of
        /// them.
        /// </summary>
        public const int S_VIEWPORT = 0x40000000;

        public const int ALPHA_SHIFT = 10;

        /// <summary>
        /// Positions in a twelve-element camera array: the eye at 0-2, the point of interest at
        /// 3-5, field of view, near and far at 6-8, and the up vector at 9-11.
        /// </summary>
        public const int CAM_X = 0;
        public const int CAM_Y = 1;
        public const int CAM_Z = 2;
        public const int CAM_POI_X = 3;
        public const int CAM_POI_Y = 4;
        public const int CAM_POI_Z = 5;
        public const int CAM_FOV = 6;
        public const int CAM_NEAR = 7;
        public const int CAM_FAR = 8;
        public const int CAM_UP_X = 9;
        public const int CAM_UP_Y = 10;
        public const int CAM_UP_Z = 11;

        /// <summary>
        /// As an example, S_COL_WARN | S_ALPHA100 is 0xc0f, whose color field reads 15 and whose
        /// alpha field reads 3.
        /// </summary>
        public const int S_COL_SELECTION = 1;
        public const int S_COL_HIGHLIGHT = 2;
        public const int S_COL_HOVER = 3;
        public const int S_COL_NORMAL_ALIGNED = 4;
        public const int S_COL_AXIS_ALIGNED = 5;
        public const int S_COL_HIGH_THRESH = 6;
        public const int S_COL_FORCED = 7;
        public const int S_COL_AXIS_FREE = 8;
        public const int S_COL_X_AXIS = 9;
        public const int S_COL_Y_AXIS = 10;
        public const int S_COL_Z_AXIS = 11;
        public const int S_COL_CONSTRAINT = 12;
        public const int S_COL_SNAP = 13;
        public const int S_COL_NEUTRAL = 14;
        public const int S_COL_WARN = 15;

        public const int S_ALPHA20 = 0x400;
        public const int S_ALPHA40 = 0x800;
        public const int S_ALPHA100 = 0xc00;

        /// <summary>
        /// Cursor ids run from 0 to 15 without gaps, so C_NUM_CURSORS can size an array indexed by
        /// them.
        /// </summary>
        public const int C_EDIT = 0;
        public const int C_EDIT_ADD = 1;
        public const int C_SELECTION = 2;
        public const int C_HANDLE = 3;
        public const int C_NONE = 4;

        public const int C_EXTRUDE_face_normal = 5;
        public const int C_EXTRUDE_UP = 6;

        public const int C_EXTRUDE_face_smart = 7;
        public const int C_EXTRUDE_HORIZ = 8;

        public const int C_EXTRUDE_edge_up = 9;
        public const int C_EXTRUDE_edge_along_face = 10;
        public const int C_EXTRUDE_edge_avg_normal = 11;

        public const int C_SELECTION_ADD = 12;
        public const int C_SELECTION_SUB = 13;
        public const int C_SELECTION_INV = 14;

        public const int C_APPLY_MATERIAL = 15;

        public const int C_NUM_CURSORS = 16;

        public const int S_HANDLE_HOVER = 0x4000;
        public const int S_HANDLE_DRAG = 0x8000;
        public const int S_HANDLE_NORMAL = 0xc000;

        public const int S_GIZMO_SMALL = 0x1000;
        public const int S_GIZMO_MID = 0x2000;
        public const int S_GIZMO_LARGE = 0x3000;

        public const int GIZMO_STYLE_SHIFT = 12;

        public const int HANDLE_SHIFT = 14;

        /// <summary>
        /// Bits 4-6, read with POLYLINE_SHIFT; S_WIDE, S_DASH and S_SOLID are the single bits 4, 5
        /// and 6 of this field, so they can be combined.
        /// </summary>
        public const int S_POLYLINE_STYLE_MASK = 0x70;
        /// <summary>
        /// These share bits 7-9 under S_LINE_END_MASK and LINE_END_SHIFT, and shift down to the
        /// values 1 to 5, so they are alternatives rather than flags. S_MOVE_FACE is 0x80 | 0x100,
        /// so testing one bit alone would mistake it for vertex or edge.
        /// </summary>
        public const int S_MOVE_VERTEX = 0x80;
        public const int S_MOVE_EDGE = 0x100;
        public const int S_MOVE_FACE = 0x180;
        public const int S_MOVE_SHAPE = 0x200;
        public const int S_ARROW = 0x280;
        public const int S_LINE_END_MASK = 0x380;

        public const int LINE_END_SHIFT = 7;

        public const int LOG_SEVERE = 0;
        public const int LOG_WARNING = 1;
        public const int LOG_INFO = 2;

        /// <summary>
        /// Modifier flags use bits 0-5, which leaves bits 6 and 7 for the selection mode.
        /// </summary>
        public const int M_ALT1 = 1;
        public const int M_ALT2 = 2;
        public const int M_CANCEL = 4;
        public const int M_DEBUG = 8;
        public const int M_3D = 0x10;
        public const int M_FORCE_HANDLE = 0x20;

        public const int S_WIDE = 0x10;
        public const int S_DASH = 0x20;
        public const int S_SOLID = 0x40;

        public const int POLYLINE_SHIFT = 4;

        // Selection mode flags. Only two bits are available for this
        public const int M_SELECTION_ADD = 1 << 6;
        public const int M_SELECTION_SUB = 1 << 7;
        /// <summary>
        /// Inversion sets both bits and therefore equals the mask. Compare (m &amp;
        /// M_SELECTION_MASK) against each value instead of testing single bits, because INV also
        /// contains ADD and SUB.
        /// </summary>
        public const int M_SELECTION_INV = M_SELECTION_ADD | M_SELECTION_SUB;
        public const int M_SELECTION_MASK = M_SELECTION_ADD | M_SELECTION_SUB;

        // Split result bits 
        public const int SPLIT_FRONT_VALID = 1;
        /// <summary>
        /// These are independent bits: 3 means both halves are valid and 0 means neither is.
        /// </summary>
        public const int SPLIT_BACK_VALID = 2;

        /// <summary>
        /// Tool state codes start at 1, and TS_ACTIVATED and TS_DEACTIVATED follow the interaction
        /// phases 1 to 4.
        /// </summary>
        public const int TS_BEGIN = 1;
        public const int TS_DRAG = 2;
        public const int TS_MOVE = 3;
        public const int TS_END = 4;

        public const int TS_ACTIVATED = 5;
        public const int TS_DEACTIVATED = 6;

        public const int TOGGLE_ADHOC_GUIDES = 1;
        public const int TOGGLE_FORCE_HORIZONTAL_PLANE = 2;
        public const int TOGGLE_ARC_MODE = 3;

        /// <summary>
        /// Operation codes run from 0 to 14, with 0 meaning an unknown operation.
        /// </summary>
        public const int OP_Unknown = 0;
        public const int OP_GeometryCleanup = 1;
        public const int OP_CompositeOperation = 2;
        public const int OP_CreateShape = 3;
        public const int OP_Delete = 4;
        public const int OP_ExtrudeFace = 5;
        public const int OP_InsertVertices = 6;
        public const int OP_PushPull = 7;
        public const int OP_ReverseNormal = 8;
        public const int OP_SetHole = 9;
        public const int OP_SplitShape = 10;
        public const int OP_CombineFaces = 11;
        public const int OP_SetMaterial = 12;
        public const int OP_MutableObjects = 13;
        public const int OP_ReplaceShapeGeometry = 14;
    }
}
