/*
 * Lists pan interaction states; implicit numbering makes Pan 0 and None 2.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum PanDragState : int
  {
    Pan,
    PanDrag,
    None
  }
}
