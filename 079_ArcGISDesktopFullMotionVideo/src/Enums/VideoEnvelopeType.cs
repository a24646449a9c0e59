/*
 * Envelope targets with implicit numbering from Camera at 0 to All at 3.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum VideoEnvelopeType : int
  {
    Camera = 0,
    FrameCenter,
    FrameOutline,
    All
  }
}
