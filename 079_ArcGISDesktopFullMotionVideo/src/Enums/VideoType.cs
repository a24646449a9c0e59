/*
 * Distinguishes archive video as 0 from stream video as 1.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum VideoType : int
  {
    Archive = 0,
    Stream,
  }
}
