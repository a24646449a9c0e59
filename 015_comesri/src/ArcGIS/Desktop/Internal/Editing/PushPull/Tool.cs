using com.esri.tool;

namespace ArcGIS.Desktop.Internal.Editing.PushPull;

/// <summary>
/// The values that tool cursor info and the view cursor carry between the editor and the host:
/// tool phases as Editor3DState numbers them (begin 1, drag 2, move 3, end 4, activated 5,
/// deactivated 6) and the cursor ids of ToolConst.
/// </summary>
internal static class Tool
{
  internal const int TYPE_PUSH_PULL_START = 1;
  internal const int TYPE_PUSH_PULL_HORIZONTAL_SLIDE = 2;
  internal const int TYPE_PUSH_PULL_END = 4;

  /// <summary>
  /// The move tool is deactivated: the typed-location display it started on activation ends.
  /// </summary>
  internal const int TYPE_PUSH_PULL_MOVE_POSFEATURE = 6;

  internal const int CURSOR_PUSH_PULL_MOVE = ToolConst.C_EXTRUDE_face_normal;
  internal const int CURSOR_PUSH_PULL_MOVE_ALONG_AXIS = ToolConst.C_EXTRUDE_HORIZ;
}
