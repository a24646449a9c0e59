/*
 * Defines a disposable video controller contract covering source loading, transport commands such
 * as play, pause, stepping, slow and fast motion, seeking and pan-zoom, plus timing, frame size
 * and playback rate. Metadata arrives separately through the MetadataProducer property rather than
 * through the controller's own events. Callers can watch player function calls, received state,
 * player state changes and received images through four events. ActivePlayerType reports whether
 * the buffer or the primary player is active.
 */
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Events;
using System;

namespace ArcGIS.Desktop.FullMotionVideo.Base
{
  internal interface IVideoController : IDisposable
  {
    ActivePlayerType ActivePlayerType { get; }
    bool IsDVRControlsEnabled { get; set; }
    bool IsReceiveImagesEnabled { get; set; }

    /// <summary>
    /// Returns a bool outcome, and the second argument tells the controller whether to recreate its
    /// player for the new URI.
    /// </summary>
    bool LoadSourceUri(Uri uri, bool recreatePlayer);
    int Height { get; }
    int Width { get; }
    double Rate { get; set; }

    void Snap(string path);

    void BufferLiveVideoStream(bool isEnabled);

    TimeSpan ElapsedTime { get; }
    TimeSpan EndTime { get; }
    TimeSpan StartTime { get; }

    TimeSpan StepForwardTimeIncrement { get; set; }
    TimeSpan StepBackwardTimeIncrement { get; set; }

    IMetadataProducer MetadataProducer { get; }

    VideoPlayerState VideoPlayerState { get; }

    void Play();

    void Pause();

    void Stop();

    void StepForward(bool isPrecise);

    void StepBackward(bool isPrecise);

    void SlowForward();

    void SlowReverse();

    void FastForward();

    void FastReverse();

    void JumpToStart();

    void JumpToEnd();

    void DestroyVideoPlayers();

    /// <summary>
    /// Precise seeking is opt-in because the parameter defaults to false.
    /// </summary>
    void SeekTo(TimeSpan elapsedTime, bool precise = false);

    // percent = [0, 100]
    void SeekToPercent(double percent);

    void PanZoom(System.Drawing.Rectangle regionOfInterest, System.Drawing.Size videoSize);

    /// <summary>
    /// Unlike SeekTo, the range bounds are raw long values rather than TimeSpan.
    /// </summary>
    void Slice(long startTime, long endTime, string filePath);

    void KeyFrameOnly(bool keyFramesOnly);

    event EventHandler<VideoPlayerFunctionEventArgs> OnPlayerFunctionCalled;

    event EventHandler<OnReceivedStateEventsArgs> OnReceivedState;

    event EventHandler<OnReceivedStateEventsArgs> OnVideoPlayerStateChanged;

    event EventHandler OnReceivedImage;
  }
}
