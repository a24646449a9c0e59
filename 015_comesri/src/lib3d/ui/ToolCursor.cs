/*
 * Lists the cursor kinds a tool can show, with implicit values counted up from zero in declaration
 * order.
 */
namespace com.esri.tool
{
  internal enum ToolCursor
  {
    /// <summary>
    /// Inserting or reordering members shifts the numeric value of every later member.
    /// </summary>
    EDIT,
    EDIT_ADD,
    SELECTION,
    HANDLE,
    NONE,
    EXTRUDE_face_normal,
    EXTRUDE_UP,
    EXTRUDE_face_smart,
    EXTRUDE_HORIZ,
    EXTRUDE_edge_up,
    EXTRUDE_edge_along_face,
    EXTRUDE_edge_avg_normal,
    SELECTION_ADD,
    SELECTION_SUB,
    SELECTION_INV,
    APPLY_MATERIAL,
    AXIS_X,
    AXIS_Y,
    AXIS_Z,
    PLANE_XY,
    PLANE_XZ,
    PLANE_YZ,
    ROTATE,
  };
}
