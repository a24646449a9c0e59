/*
 * Holds the string ID used for the video pane's open state.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
  internal static class VideoConstants
  {
    internal const string VideoPane_VideoOpenStateID = "esri_fullmotionvideo_videoPlayerOpenState";
  }
}
