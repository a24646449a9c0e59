/*
 * States a video search moves through: idle, searching and cancelling.
 */
namespace ArcGIS.Desktop.Internal.MotionImagery.VideoSearch;

public enum SearchState
{
  Idle,
  Searching,
  Canceling
}
