/*
 * Identifies the active player, buffer as 0 or primary as 1.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Enums
{
  internal enum ActivePlayerType
  {
    BufferPlayer = 0,
    PrimaryPlayer = 1,
  };
}
