/*
 * Enumerates graphic kinds: camera and frame graphics 0–4, map graphic 5.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum GraphicInfoType : int
  {
    CameraPoint = 0,
    CameraPointTrail = 1,
    FrameOutline = 2,
    FrameCenter = 3,
    FieldOfView = 4,

    MapGraphic = 5
  }
}
