namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
  /// <summary>
  /// The status of a tracked target: the states the dock pane shows (an icon each) and the states the tracker
  /// gives its targets (TARGET_ADD when one is added, TARGET_LOST when a frame no longer finds it). Ready is a
  /// tracker state with no target yet; the dock pane lists no entry for it.
  /// </summary>
  internal enum VideoObjectTrackerStatus
  {
    Ready,
    Tracking,
    Searching,
    Lost,
    Removed,
    Deleted,
    TARGET_ADD,
    TARGET_LOST
  }
}
