using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.Events;

namespace ArcGIS.Desktop.MotionImagery
{
  /// <summary>
  /// The pane of a video player: the KLV player pane of a video player, with the timeline's viewport and
  /// range and the handler that takes the input on the video. It tells when the first frame (the player's
  /// frame size) and the first KLV packet have come, so that a new pane can be seeked.
  /// </summary>
  internal class VideoPlayerPaneViewModel : KLVPlayerPaneViewModel, IVideoPlayerPane
  {
    internal const string PaneID = "esri_motionimagery_videoPlayerPane";

    private readonly TaskCompletionSource<bool> _firstFrame = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly TaskCompletionSource<bool> _firstPacket = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private IInputEventHandler _inputEventHandler;
    private TimeSpan _timelineViewportMin;
    private TimeSpan _timelineViewportMax;
    private bool _isTimelineRangeActive;

    public VideoPlayerPaneViewModel(VideoPlayerInternal player) : base(player)
    {
      player.PropertyChanged += OnPlayerPropertyChanged;
      player.KLVReceived += OnKLVReceived;
    }

    public Task WaitForFirstFrame() => _firstFrame.Task;

    public Task WaitForFirstPacket() => _firstPacket.Task;

    public TimeSpan TimelineViewportMin
    {
      get => _timelineViewportMin;
      private set => SetProperty(ref _timelineViewportMin, value);
    }

    public TimeSpan TimelineViewportMax
    {
      get => _timelineViewportMax;
      private set => SetProperty(ref _timelineViewportMax, value);
    }

    public bool IsTimelineRangeActive
    {
      get => _isTimelineRangeActive;
      private set => SetProperty(ref _isTimelineRangeActive, value);
    }

    public void SetTimelineViewport(TimeSpan vMin, TimeSpan vMax)
    {
      TimelineViewportMin = vMin;
      TimelineViewportMax = vMax;
    }

    /// <summary>
    /// Shows or hides the range on the timeline; the range is the timeline's viewport.
    /// </summary>
    public Task<Tuple<TimeSpan, TimeSpan>> ActivateTimelineRange(bool activate)
    {
      IsTimelineRangeActive = activate;
      return Task.FromResult(Tuple.Create(TimelineViewportMin, TimelineViewportMax));
    }

    public IInputEventHandler GetInputEventHandler() => _inputEventHandler;

    /// <summary>
    /// Returns the handler that the new one replaces.
    /// </summary>
    public IInputEventHandler SetInputEventHandler(IInputEventHandler handler, bool init, bool uninit)
    {
      var previous = _inputEventHandler;
      if (uninit)
        previous?.Uninitialize();
      _inputEventHandler = handler;
      if (init)
        handler?.Initialize();
      return previous;
    }

    private void OnPlayerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(VideoPlayerInternal.FrameSize))
        _firstFrame.TrySetResult(true);
    }

    private void OnKLVReceived(object sender, KLVReceivedEventArgs e) => _firstPacket.TrySetResult(true);
  }
}
