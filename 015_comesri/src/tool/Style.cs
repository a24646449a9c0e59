/*
 * Drawing styles for gizmos and handles: colors by role and axis, line kinds, move modes, alpha
 * levels, gizmo sizes and handle states.
 */
namespace com.esri.tool
{
    internal enum Style
    {
        /// <summary>
        /// NULL is 0, so a default Style is NULL. The values are positional, so inserting a member
        /// renumbers all the members after it, which matters if styles are passed as int, as
        /// SetStyle and CreateLine accept.
        /// </summary>
        NULL,
        COL_SELECTION,
        COL_HIGHLIGHT,
        COL_HOVER,
        COL_NORMAL_ALIGNED,
        COL_AXIS_ALIGNED,
        COL_HT,
        COL_FORCED,
        COL_X_AXIS,
        COL_Y_AXIS,
        COL_Z_AXIS,
        COL_AXIS_FREE,
        COL_CONSTRAINT,
        COL_SNAP,
        COL_NEUTRAL,
        COL_WARN,
        WIDE,
        DASH,
        ARROW,
        SOLID,
        MOVE_VERTEX,
        MOVE_EDGE,
        MOVE_FACE,
        MOVE_SHAPE,
        ALPHA20,
        ALPHA40,
        ALPHA100,
        GIZMO_SMALL,
        GIZMO_MID,
        GIZMO_LARGE,
        HANDLE_NORMAL,
        HANDLE_HOVER,
        HANDLE_DRAG
    }
}
