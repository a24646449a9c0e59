using System;

namespace ArcGIS.Desktop.FullMotionVideo
{
  /// <summary>
  /// Provides a way for FMV to receive video frames.
  /// </summary>
  public interface IFrameProvider
  {
    /// <summary>
    /// Raised when a new frame data is available.
    /// </summary>
    event EventHandler FrameUpdated;

    /// <summary>
    /// The current frame
    /// </summary>
    FrameInfo FrameInfo { get; }

    /// <summary>
    /// The URI of the source of frames, e.g. a Live Video Stream.
    /// </summary>
    string FrameSourceUri { get; }

    /// <summary>
    /// A unique short name for the source of frames, e.g. "LIVE"
    /// </summary>
    string FrameSourceName { get; }
  }

  /// <summary>
  /// A video frame provided by an <see cref="IFrameProvider"/> instance.
  /// Each sequential frame will have the same source URI, but will have increasing frame
  /// number and times.
  /// </summary>
  public struct FrameInfo
  {
    /// <summary>
    /// The elapsed time in milliseconds since the mission's Frame 0.
    /// </summary>
    public long Epoch;

    /// <summary>
    /// The width of this frame.
    /// </summary>
    public int Width;

    /// <summary>
    /// The height of this frame.
    /// </summary>
    public int Height;

    /// <summary>
    /// The frame number.
    /// </summary>
    public long Number;

    /// <summary>
    /// The frame time.
    /// </summary>
    public long Time;

    /// <summary>
    /// The raw image data in RGB24 format.
    /// </summary>
    public byte[] Data;

    /// <summary>
    /// The area of the original frame.
    /// </summary>
    public double Area;
  }
}
