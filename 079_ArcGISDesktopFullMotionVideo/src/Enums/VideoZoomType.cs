/*
 * Zoom targets with the same names and values as VideoEnvelopeType, Camera 0 through All 3.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum VideoZoomType: int
  {
    Camera = 0,
    FrameCenter,
    FrameOutline,
    All
  }
}
