namespace ArcGIS.Desktop.FullMotionVideo
{
  /// <summary>
  /// Invalid marks a source that is neither an archive file nor a stream; Local (a file) is an archive.
  /// </summary>
  internal enum VideoType { Archive, Stream, Invalid, Local = Archive }
  /// <summary>
  /// The video tree names the camera's envelope SensorPosition, the frame outline's Frame and the
  /// whole video's (all three) Video.
  /// </summary>
  internal enum VideoEnvelopeType { Camera, FrameCenter, FrameOutline, All, SensorPosition = Camera, Frame = FrameOutline, Video = All }
  internal enum MeasureType { Distance, Area, Height }

  /// <summary>
  /// Discrete states that the video player can be in.
  /// </summary>
  internal enum PlaybackState
  {
    /// <summary>
    /// The FMV engine is attempting to open a video.
    /// </summary>
    Initializing,

    /// <summary>
    /// Video player is stopped.
    /// </summary>
    Stopped,

    /// <summary>
    /// Video player is paused.
    /// </summary>
    Paused,

    /// <summary>
    /// Video player is actively playing.
    /// </summary>
    Playing,

    /// <summary>
    /// The video source is disconnected.
    /// </summary>
    Disconnected,
  }

  /// <summary>
  /// Container of the cached data.
  /// </summary>
  internal struct SyncedPlaybackInfo
  {
    /// <summary>
    /// The controlling video.
    /// </summary>
    public Video ControlVideo;

    /// <summary>
    /// The amount of time from the start of the video.
    /// </summary>
    public System.TimeSpan StartPosition;

    /// <summary>
    /// The amount of time from the end of the video.
    /// </summary>
    public System.TimeSpan EndPosition;
  }

  /// <summary>
  /// The status of the VMTI tracker
  /// </summary>
  [System.Flags]
  internal enum VideoObjectTrackerStatus
  {
    /// <summary>
    /// Flag values are powers of two, so states can be combined. No member is zero, so an unset
    /// value matches none of the names.
    /// </summary>
    Deleted         = 32,
    StronglyTracking= 16,
    WeaklyTracking  = 8,
    Searching       = 4,
    Lost            = 2,
  }
}
