namespace com.esri.lib3d.ui
{
  internal enum Style
  {
    /// <summary>
    /// Zero is reserved for "no style", so a default or unset int carries no style.
    /// </summary>
    NULL = 0,

    // base styles to define color
    COL_SELECTION, // for selection geometry
    COL_HIGHLIGHT, // for highlighted geometry
    COL_HOVER, // for handles when hovered over
    COL_NORMAL_ALIGNED,
    COL_AXIS_ALIGNED,
    COL_HT,
    COL_FORCED,
    COL_X_AXIS,   // legacy
    COL_Y_AXIS,   // legacy
    COL_Z_AXIS,   // legacy
    COL_AXIS_FREE,
    COL_CONSTRAINT,
    COL_SNAP,
    COL_NEUTRAL,
    COL_WARN,

    // modifier styles that don't change color but enable features
    WIDE,       // for lines and points - increase the line width or point size
    DASH,       // for lines
    ARROW,      // for lines - put an arrowhead at the end of the line
    SOLID,      // for faces - draw on top of the terrain rather than depth test

    MOVE_VERTEX,
    MOVE_EDGE,
    MOVE_FACE,
    MOVE_SHAPE,

    ALPHA20,    // for faces and lines
    ALPHA40,    // for faces and lines
    ALPHA100,   // for faces and lines

    GIZMO_SMALL,
    GIZMO_MID,
    GIZMO_LARGE,

    VIEWPORT,
    HANDLE_NORMAL,
    HANDLE_HOVER,
    HANDLE_DRAG,
  };
}
