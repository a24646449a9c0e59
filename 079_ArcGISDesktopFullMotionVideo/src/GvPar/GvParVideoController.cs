/*
 * Wraps the AvDLL player library behind IVideoController so that one Uri can be played either as
 * an archive file or as a live stream. A primary player loads the source. For streams, an optional
 * buffer player can read the primary's replay-buffer file, and CurrentPlayer sends most commands
 * to that buffer player while it exists. Transport commands act on the current player, then record
 * VideoPlayerState and raise OnPlayerFunctionCalled and OnVideoPlayerStateChanged. The library
 * calls back into this object through FrameReady and IStateReceiver.Receive: frames are re-raised
 * as OnReceivedImage on the WPF dispatcher, and states are mapped to VideoPlayerState and raised
 * as OnReceivedState. Dispose pauses playback, stops image delivery and destroys both players.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.ExceptionServices;
using ArcGIS.Desktop.FullMotionVideo.Base;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using System.Drawing;

namespace ArcGIS.Desktop.FullMotionVideo.GvPar
{
  // Inside the namespace, so it wins over the part's own PlaybackState in the enclosing namespace.
  using PlaybackState = AvDLL.PlaybackState;

  class GvParVideoController : PropertyChangedBase, IVideoController, IDisposable, AvDLL.IVideoReceiver2, AvDLL.IStateReceiver
  {
    #region Private Members
    // Players
    private AvDLL.Player _bufferPlayer;
    /// <summary>
    /// Primary player that loads _sourceUri. RecreatePlayerObject replaces it and
    /// DestroyVideoPlayers nulls it. The buffer player above is non-null only while live-stream
    /// buffering is on, and its presence alone decides what CurrentPlayer returns.
    /// </summary>
    private AvDLL.Player _player;

    // Video StepForward/StepBackwardIncrement 
    private TimeSpan _stepBackwardTimeIncrement;
    /// <summary>
    /// Both increments stay TimeSpan.Zero until set, so stepping before they are set seeks to the
    /// current time truncated to the whole second.
    /// </summary>
    private TimeSpan _stepForwardTimeIncrement;


    private Uri _sourceUri;
    /// <summary>
    /// Changing this through the property also switches IsDVRControlsEnabled, as the setter below
    /// shows.
    /// </summary>
    private ActivePlayerType _activePlayerType;
    private IMetadataProducer _metadataProducer;

    // Video player controls
    
    private VideoPlayerState _videoplayerState;
    private bool _isDVRControlsEnabled;
    /// <summary>
    /// True only while RefreshFrame is raising OnReceivedImage on the dispatcher; FrameReady drops
    /// incoming frames while it is set.
    /// </summary>
    private bool _isImagePaintInProgress;
    /// <summary>
    /// Set by the first paused-and-seeking report for an archive; only later reports of that kind
    /// trigger the seek-and-play in ReceiveState.
    /// </summary>
    private bool isInitialStateReceived;
    /// <summary>
    /// Replay-buffer path obtained from the primary player; BufferLiveVideoStream deletes this file
    /// when it tears the buffer player down.
    /// </summary>
    private string _bufferPlayerFilePath;

    #endregion Private Members

    #region Constructor

    /// <summary>
    /// The order of steps matters here. Setting ActivePlayerType first turns DVR controls on, then
    /// the player is built, trickplay is configured and the source is loaded. The final line
    /// overrides the DVR flag, so streams start with DVR controls off. isPlayerLoadedSuccessfully
    /// is the result of LoadSourceUri, which also starts streams playing.
    /// </summary>
    public GvParVideoController(Uri uri, out bool isPlayerLoadedSuccessfully)
    {
      _sourceUri = uri;
      ActivePlayerType = ActivePlayerType.PrimaryPlayer;

      // load GV license
      var license = GetLicense("ESRI1_GV2F.lic");
      _metadataProducer = new GvParMetadataProducer();

      // The metadata producer serves as both data receiver and metadata receiver; the "as" casts
      // pass null for any interface it does not implement. This controller is the video and state
      // receiver.
      _player = new AvDLL.Player(
        license, this, _metadataProducer as AvDLL.IDataReceiver, null, _metadataProducer as AvDLL.IMetadataReceiver, null, this);

      ConfigureTrickPlay(false);

      isPlayerLoadedSuccessfully = LoadSourceUri(_sourceUri);

      // This runs after the ActivePlayerType setter, so a file Uri keeps DVR controls on and any
      // other Uri turns them off.
      IsDVRControlsEnabled = _sourceUri.IsFile;


    }
    #endregion Constructors

    #region Public Properties
    public ActivePlayerType ActivePlayerType
    {
      get
      {
        return _activePlayerType;
      }
      private set
      {
        // After raising the change, DVR controls follow the player: primary enables them and
        // buffer disables them. Switching back to the primary therefore re-enables them even for a
        // stream.
        SetProperty(ref _activePlayerType, value, () => ActivePlayerType);
        if (ActivePlayerType == ActivePlayerType.PrimaryPlayer)
        {
          IsDVRControlsEnabled = true;
        }
        else
        {
          IsDVRControlsEnabled = false;
        }
      }
    }

    public bool IsDVRControlsEnabled
    {
      get
      {
        return _isDVRControlsEnabled;
      }
      set
      {
        SetProperty(ref _isDVRControlsEnabled, value, () => IsDVRControlsEnabled);
      }
    }

    internal AvDLL.Player PrimaryPlayer
    {
      get
      {
        return _player;
      }
    }

    /// <summary>
    /// Returns the buffer player whenever one exists, otherwise the primary. After
    /// DestroyVideoPlayers both are null and this returns null.
    /// </summary>
    internal AvDLL.Player CurrentPlayer
    {
      get
      {
        AvDLL.Player player;
        if (_bufferPlayer != null)
        {
          player = _bufferPlayer;
        }
        else
        {
          player = _player;
        }
        return player;
      }
    }
    #endregion Public Properties

    #region Public Methods
    #region Methods that require immediate implementation
    /// <summary>
    /// Trickplay is first switched off on the primary. The buffer size is set only when enabling,
    /// and then the flag is applied to CurrentPlayer, which is the buffer player while one exists.
    /// </summary>
    public void ConfigureTrickPlay(bool isTrickPlayEnabled)
    {
      PrimaryPlayer.SetTrickplayEnabled(false);     // Don't ever trickplay primary. Only on buffer player

      if (isTrickPlayEnabled)
      {
        CurrentPlayer.SetTrickplayBufferSize(350000000);    // Size of Trickplay buffer in memory
      }

      CurrentPlayer.SetTrickplayEnabled(isTrickPlayEnabled);
    }

    /// <summary>
    /// Turning buffering off, or calling this for an archive, tears down any buffer player, deletes
    /// its file, returns to the primary and plays. Turning it on for a stream builds a buffer
    /// player over the primary's replay-buffer file and plays it. Any exception tears the buffer
    /// player down and falls back to the primary without calling Play.
    /// </summary>
    public void BufferLiveVideoStream(bool isEnabled)
    {
      try
      {
        if (!isEnabled || VideoType != VideoType.Stream)
        {
          if (_bufferPlayer != null)
          {
            _bufferPlayer.Stop();
            _bufferPlayer.Destroy();
            _bufferPlayer = null;
            try
            {
              // IO and security errors are ignored so that teardown still reaches the primary
              // switch and Play; the stale path is kept in the field.
              File.Delete(_bufferPlayerFilePath);
            }
            catch (IOException) { }
            catch (System.Security.SecurityException) { }
          }
          ActivePlayerType = Enums.ActivePlayerType.PrimaryPlayer;
          Play();
          return;
        }
        if (isEnabled && VideoType == VideoType.Stream)
        {
        
          // Get replay buffer file path
          try
          {
            // If no replay-buffer file exists, the command that matches the current state is
            // issued again and buffering stays off.
            _bufferPlayerFilePath = _player.GetReplayBuffer();
          }
          catch (FileNotFoundException)
          {
            if (VideoPlayerState == VideoPlayerState.Playing)
            {
              Play();
            }
            else if (VideoPlayerState == VideoPlayerState.FastForward)
            {
              FastForward();
            }
            else if (VideoPlayerState == VideoPlayerState.FastReverse)
            {
              FastReverse();
            }
            else
            {
              Pause();
            }
            return;
          }
          // With no usable path, the user gets an information message and the primary keeps
          // running unchanged.
          if (String.IsNullOrWhiteSpace(_bufferPlayerFilePath))
          {
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(LocalResources.FMVResources.VideoStreamRequiresUDP, LocalResources.FMVResources.RealTimeVideoStream, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
          }

          // While no buffer player exists, CurrentPlayer is the primary, so this pauses the
          // primary before the buffer player takes over.
          Pause();

          AvDLL.Player.License license = GetLicense("ESRI1_GV2F.lic");

          // create the buffer player which reads from the replay buffer
          _bufferPlayer = new AvDLL.Player(
            license, this, MetadataProducer as AvDLL.IDataReceiver, null, MetadataProducer as AvDLL.IMetadataReceiver, null, this);

          // buffer player uses the replay buffer file
          _bufferPlayer.Load(_bufferPlayerFilePath, false, false);

          // setup the buffer player
          _bufferPlayer.SetTrickplayBufferSize(350000000);
          _bufferPlayer.SetTrickplayEnabled(false);
          _bufferPlayer.BufferCapacity.Time = 0L;
          _bufferPlayer.BufferCapacity.Size = 0;

          // point to the buffer player 
          ActivePlayerType = ActivePlayerType.BufferPlayer;

          // Play now reaches the buffer player, because CurrentPlayer returns _bufferPlayer
          // whenever it is set.
          Play();
        }
      }
      catch (Exception)
      {
        // Failure cleanup destroys the buffer player but leaves its file in place and does not
        // resume playback.
        if (_bufferPlayer != null)
        {
          _bufferPlayer.Stop();
          _bufferPlayer.Destroy();
          _bufferPlayer = null;
        }
        ActivePlayerType = Enums.ActivePlayerType.PrimaryPlayer;
      }
    }

    // Get the current frame being displayed in the video player
    public bool GetFrame(WriteableBitmap writeableBitmap, ref WriteableBitmap bmp)
    {
      // Returns false only when a player exists and its GetFrame fails; with no current player it
      // returns true and leaves bmp unchanged.
      if (CurrentPlayer != null)
      {
        if (!CurrentPlayer.GetFrame(writeableBitmap, out bmp))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Both outputs default to an empty rectangle and size when there is no current player.
    /// </summary>
    public void GetFrameWindow(out System.Drawing.Rectangle region, out System.Drawing.Size bitmapSize)
    {
      region = new System.Drawing.Rectangle();
      bitmapSize = new System.Drawing.Size();
      if (CurrentPlayer != null)
      {
        CurrentPlayer.GetFrameWindow(out region, out bitmapSize);
      }
    }


    /// <summary>
    /// Builds a fresh primary with the same license and receivers, destroying the old one first if
    /// it is still alive, then reapplies trickplay-off. Any buffer player is left untouched.
    /// </summary>
    private void RecreatePlayerObject()
    {
      var license = GetLicense("ESRI1_GV2F.lic");
      if (!_player.Destroyed)
      {
        _player.Destroy();
      }
      _player = null;
      _player = new AvDLL.Player(license, this, _metadataProducer as AvDLL.IDataReceiver, null, _metadataProducer as AvDLL.IMetadataReceiver, null, this);
      ConfigureTrickPlay(false);
    }

    /// <summary>
    /// The flag is cleared in finally, so a throwing handler cannot leave FrameReady permanently
    /// blocked; the exception still propagates to the dispatcher.
    /// </summary>
    protected void RefreshFrame()
    {
      try
      {
        _isImagePaintInProgress = true;
        ReceivedImage();
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        _isImagePaintInProgress = false;
      }
    }

    // Prevent egregious crash when switching active tabs rapidly
    public bool IsReceiveImagesEnabled
    {
      get
      {
        return _isReceiveImagesEnabled;
      }
      set
      {
        _isReceiveImagesEnabled = value;
      }
    }
    /// <summary>
    /// Starts true. FrameReady checks it before posting a frame, and Dispose clears it before
    /// destroying the players.
    /// </summary>
    private bool _isReceiveImagesEnabled = true;


    /// <summary>
    /// This attribute lets the catch below also catch corrupted-state exceptions, so those failures
    /// from Load also come back as false.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool LoadSourceUri(Uri uri, bool recreatePlayer = false)
    {
      if (_player == null)
      {
        return false;
      }
      try
      {
        bool loaded = false;


        // The branch depends on the kind of the stored _sourceUri, not on the uri argument.
        if (VideoType == VideoType.Stream)
        {
          if (recreatePlayer)
          {
            RecreatePlayerObject();
          }

          _player.BufferCapacity.Time = 0L;
          _player.BufferCapacity.Size = 0;
          _player.ReplayBufferLength = 90000;

          // Streams load from the Uri's original text and start playing at once. Archives, below,
          // load from the local path and stay unplayed until Play is called.
          loaded = _player.Load(uri.OriginalString);

          if (loaded)
          {
            _player.Play();
          }
        }
        else if (VideoType == VideoType.Archive)
        {
          loaded = _player.Load(uri.LocalPath);
        }
        return loaded;
      }
      catch (Exception)
      {
        return false;
      }
    }
    #endregion Methods that require immediate implementation

    #region Video Player Variables

    // Window Properties

    /// <summary>
    /// Height of media
    /// </summary>
    public int Height
    {
      get
      {
        if (!CurrentPlayer.Loaded)
        {
          return 0;
        }
        return PrimaryPlayer.VideoInfo.Height;
      }
    }

    /// <summary>
    /// Width of media
    /// </summary>
    public int Width
    {
      get
      {
        if (!PrimaryPlayer.Loaded)
        {
          return 0;
        }
        return PrimaryPlayer.VideoInfo.Width;
      }
    }

    /// <summary>
    /// Current forward/backwards speed of the video file 
    /// in ratio of 1/1 normal speed. A negative value indicates a backwards
    /// speed, while a 0 indicates a paused state.
    /// </summary>
    public double Rate
    {
      get
      {
        return this.CurrentPlayer.Rate;
      }

      // Notifies only when set through this property; FastForward and the other speed commands
      // write player.Rate directly and raise no notification.
      set
      {
        this.CurrentPlayer.Rate = value;
        this.NotifyPropertyChanged(() => Rate);
      }
    }

    /// <summary>
    /// Gets the current time statistics for the playing video
    /// </summary>
    public TimeSpan ElapsedTime
    {
      get
      {
        // ElapsedTime, EndTime and StartTime all return TimeSpan.MinValue when no current player
        // exists.
        if (CurrentPlayer == null)
        {
          return TimeSpan.MinValue;
        }
        return CurrentPlayer.PositionInfo.CurrentTimeSpan();
      }
    }

    public TimeSpan EndTime
    {
      get
      {
        if (CurrentPlayer == null)
        {
          return TimeSpan.MinValue;
        }
        return CurrentPlayer.PositionInfo.EndTimeSpan();
      }
    }

    public TimeSpan StartTime
    {
      get
      {
        if (CurrentPlayer == null)
        {
          return TimeSpan.MinValue;
        }
        return CurrentPlayer.PositionInfo.StartTimeSpan();
      }
    }

    public TimeSpan StepForwardTimeIncrement
    {
      get { return _stepForwardTimeIncrement; }
      set { SetProperty(ref _stepForwardTimeIncrement, value, () => StepForwardTimeIncrement); }
    }

    public TimeSpan StepBackwardTimeIncrement
    {
      get { return _stepBackwardTimeIncrement; }
      set { SetProperty(ref _stepBackwardTimeIncrement, value, () => StepBackwardTimeIncrement); }
    }

    public VideoType VideoType
    {
      get
      {
        // Any file Uri counts as an archive, and every other scheme is treated as a stream.
        if (_sourceUri.IsFile)
        {
          return VideoType.Archive;
        }
        return VideoType.Stream;
      }
    }
    #endregion Video Player Variables

    #region Video Player Methods
    /// <summary>
    /// The play command tells the player to begin playing the media from the
    /// current position and only returns once a de-fined state is achieved.
    /// E.g. The video is playing or error condition occurs.
    /// </summary>
    public void Play()
    {
      // The player is captured before acting, and its state flags are read after Play. Playing
      // raises the events. Connecting or Loading on a stream reloads with a recreated player, and
      // if that reload fails it pauses and shows an invalid-address message. An archive that is
      // connecting or loading gets no further action. Any other state pauses.
      var player = CurrentPlayer;
      player.Play();

      if (player.State.HasFlag(PlaybackState.Playing))
      {
        // Handle Notification event
        PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.Play });
        VideoPlayerState = VideoPlayerState.Playing;
        VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.Playing });


      }
      else if (player.State.HasFlag(AvDLL.PlaybackState.Connecting) ||
      player.State.HasFlag(AvDLL.PlaybackState.Loading))
      {
        // the play command may have been issued before the stream is completely established
        if (VideoType == VideoType.Stream)
        {
          if (LoadSourceUri(_sourceUri, true))
          {
            player.Play();
          }
          // player not in a playable state, so pause player and show error message that will notify user of invalid address
          else
          {
            Pause();
            GeneralUtil.UDPAddressIsInvalidMessage(VideoType == VideoType.Stream ? _sourceUri.AbsoluteUri.ToString() :
              Path.GetFileNameWithoutExtension(_sourceUri.LocalPath));
          }
        }
      }
      else
      {
        Pause();
      }
    }

    
    // Pause the video
    public void Pause()
    {
      // Pauses unconditionally and raises both events even if the player was already paused.
      var player = CurrentPlayer;
      player.Pause();

      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.Pause });
      VideoPlayerState = VideoPlayerState.Paused;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.Paused });
    }

    // stop the video
    
    public void Stop()
    {
      CurrentPlayer.Stop();
      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.Stop });
      VideoPlayerState = VideoPlayerState.Stopped;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.Stopped });
    }

    // Step forward one frame or skip predetermined increment
    public void StepForward(bool isPrecise = false)
    {
      var player = CurrentPlayer;

      // ensure video is paused before issuing the step
      if (!player.Paused)
      {
        player.Pause();
      }

      // Days and fractional seconds are dropped before adding the increment. For example, elapsed
      // 00:01:05.750 with a 5 s increment gives 00:01:10.
      TimeSpan newTime = new TimeSpan(this.ElapsedTime.Hours, this.ElapsedTime.Minutes, this.ElapsedTime.Seconds).Add(this.StepForwardTimeIncrement);

      SeekTo(newTime, isPrecise);

      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.StepForward });
      VideoPlayerState = VideoPlayerState.Paused;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.Paused });
    }

    // Step backward one frame or predetermined increment
    public void StepBackward(bool isPrecise = false)
    {
      var player = CurrentPlayer;

      // ensure video is paused before issuing the step
      if (!player.Paused)
      {
        player.Pause();
      }

      // With the same truncation, elapsed 00:01:05.750 minus 5 s gives 00:01:00.
      TimeSpan newTime = new TimeSpan(this.ElapsedTime.Hours, this.ElapsedTime.Minutes, this.ElapsedTime.Seconds).Subtract(this.StepBackwardTimeIncrement);


      SeekTo(newTime, isPrecise);

      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.StepBackward });
      VideoPlayerState = VideoPlayerState.Paused;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.Paused });
    }

    // Move forward in the video slowly
    public void SlowForward()
    {
      // Rates outside 0..1 are reset to 1 before SlowFwd. For example, a rate of 3 becomes 1,
      // while 0.5 is kept.
      var player = CurrentPlayer;

      // reset Rate as forward slow assumes rate of 1
      if (player.Rate < 0 || player.Rate > 1)
      {
        player.Rate = 1;
      }

      player.SlowFwd();
      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.SlowForward });
      VideoPlayerState = VideoPlayerState.SlowForward;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.SlowForward });
    }

    // Move backwards in the vidoe slowly
    public void SlowReverse()
    {
      // Issues SlowRev on the current player and records SlowReverse, the same way the forward
      // case does.
      var player = CurrentPlayer;

      // Reset Rate before slowing in reverse
      if (player.Rate > 0 || player.Rate < -1)
      {
        player.Rate = 1;
      }

      player.SlowRev();
      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.SlowReverse });
      VideoPlayerState = VideoPlayerState.SlowReverse;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.SlowReverse });
    }

    // Move forwards in the video quickly with acceleration
    public void FastForward()
    {
      var player = CurrentPlayer;

      if (player.Rate < 0)
      {
        player.Rate = 1;
      }
      else
      {
        // Each call truncates the rate and adds one, so 1 becomes 2 and 2.5 becomes 3. Any reverse
        // rate jumps straight to 1 instead.
        player.Rate = (Convert.ToDouble(Math.Truncate(Convert.ToDecimal(player.Rate))) + 1);
      }
      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.FastForward });
      VideoPlayerState = VideoPlayerState.FastForward;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.FastForward });
    }

    //Move backwards in the video quickly with acceleration
    public void FastReverse()
    {
      // The reverse speed cycles with each call: any forward rate becomes -1, then -2, -3 and -4,
      // and -4 wraps back to -1. A rate of 0 also becomes -1.
      var player = CurrentPlayer;
      if (player.Rate > 0)
      {
        player.Rate = -1;

      }
      else if (player.Rate == -4)
      {
        player.Rate = -1;

      }
      else
      {
        player.Rate -= 1;
      }

      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.FastReverse });
      VideoPlayerState = VideoPlayerState.FastReverse;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.FastReverse });
    }

    // Go to the beginning of the video and stops playing
    public void JumpToStart()
    {
      // "Start" is reached by stopping the player, and the recorded state is Stopped, not Paused.
      CurrentPlayer.Stop();
      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.JumpToStart });
      VideoPlayerState = VideoPlayerState.Stopped;
      VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = VideoPlayerState.Stopped });
    }

    // Go to the end of the video; streams resume playing, archives pause near the end
    public void JumpToEnd()
    {
      if (VideoType == VideoType.Stream)
      {
        CurrentPlayer.Play();
        var playerState = VideoPlayerState.Playing;
        VideoPlayerState = playerState;
        VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = playerState });

      }
      else
      {
        CurrentPlayer.Pause();
        // Seeks a fixed offset in PositionInfo units before End, so an archive lands short of its
        // final position.
        CurrentPlayer.Seek(CurrentPlayer.PositionInfo.End - 1000000000);
        var playerState = VideoPlayerState.Paused;
        VideoPlayerState = playerState;
        VideoPlayerStateChanged(new OnReceivedStateEventsArgs { VideoState = playerState });
      }
      PlayerFunctionCalled(new VideoPlayerFunctionEventArgs { PlayerFunction = PlayerFunctions.JumpToEnd });
    }





    /// <summary>
    /// Each existing player is stopped, destroyed unless already destroyed, and nulled. A second
    /// call finds both null and does nothing.
    /// </summary>
    public void DestroyVideoPlayers()
    {
      if (_bufferPlayer != null)
      {
        _bufferPlayer.Stop();
        if (!_bufferPlayer.Destroyed)
        {
          _bufferPlayer.Destroy();
        }
        _bufferPlayer = null;
      }
      if (_player != null)
      {
        _player.Stop();
        if (!_player.Destroyed)
        {
          _player.Destroy();
        }
        _player = null;
      }
    }

    #endregion Video Player Methods

    #region Access Directly to Players

    // Directly sets position of video
    public void SeekTo(TimeSpan elapsedTime, bool precise = false)
    {
      // Only archives seek. For streams this does nothing, so StepForward and StepBackward on a
      // stream just pause and raise events.
      if (VideoType == VideoType.Archive)
      {
        //GV Function to get player time for CurrentTimeSpan (requires ticks)
        Int64 elapsedTimeInTicks = elapsedTime.Ticks.TicksToPosition();


        // Set CurrentPlayer to the calculated position
        CurrentPlayer.Seek(elapsedTimeInTicks, precise);
      }
    }

    public void SeekToPercent(double percent)
    {
      AvDLL.IPositionInfo positionInfo = CurrentPlayer.PositionInfo;
      // Maps a percentage onto the player's position range. For example, Start 100 and End 1100 at
      // 25 percent give a duration of 1000 and a position of 350.
      long duration = positionInfo.End - positionInfo.Start;
      long position = (long)((percent / 100) * duration) + positionInfo.Start;
      CurrentPlayer.Seek(position);
    }

    // Take a screenshot of the video
    public void Snap(string path)
    {
      CurrentPlayer.Snap(path);
    }

    // Create a sub video
    public void Slice(long startTime, long endTime, string filePath)
    {
      // Slicing and frame-skip settings always use the primary player, even while a buffer player
      // is active.
      _player.Slice(filePath, startTime, endTime);
    }

    public void KeyFrameOnly(bool keyFramesOnly)
    {
      if (keyFramesOnly)
      {
        _player.FrameSkip = AvDLL.FrameSkip.KeyFrameOnly;
      }
      else
      {
        _player.FrameSkip = AvDLL.FrameSkip.None;
      }
    }

    public void PanZoom(System.Drawing.Rectangle regionOfInterest, System.Drawing.Size videoSize)
    {
      // Region and size go to CurrentPlayer, so pan and zoom follow whichever player is active.
      CurrentPlayer.SetFrameWindow(regionOfInterest, videoSize);
    }

    public IMetadataProducer MetadataProducer
    {
      get
      {
        return _metadataProducer;
      }
    }

    public VideoPlayerState VideoPlayerState
    {
      get
      {
        return _videoplayerState;
      }
      // Raises PropertyChanged. ReceiveState instead writes the backing field directly, so
      // library-reported states raise no property notification.
      set
      {
        SetProperty(ref _videoplayerState, value, () => VideoPlayerState);
      }
    }
    #endregion Direct Access to AvDll Players

    #endregion Public Methods

    #region Events
    /// <summary>
    /// OnReceivedState carries states reported by the library through ReceiveState, and
    /// OnVideoPlayerStateChanged carries states set by this class's own commands.
    /// </summary>
    public event EventHandler<OnReceivedStateEventsArgs> OnReceivedState;
    public event EventHandler OnReceivedImage;
    public event EventHandler<VideoPlayerFunctionEventArgs> OnPlayerFunctionCalled;
    public event EventHandler<OnReceivedStateEventsArgs> OnVideoPlayerStateChanged;

    protected virtual void ReceivedImage()
    {
      // Raised with null EventArgs, so handlers must not read the args.
      OnReceivedImage?.Invoke(this, null);
    }

    protected virtual void PlayerFunctionCalled(VideoPlayerFunctionEventArgs videoPlayerFunctionEventArgs)
    {
      if (OnPlayerFunctionCalled != null)
      {
        OnPlayerFunctionCalled?.Invoke(this, videoPlayerFunctionEventArgs);
      }
    }


    public virtual void ReceivedState(OnReceivedStateEventsArgs args)
    {
      OnReceivedState?.Invoke(this, args);
    }

    protected virtual void VideoPlayerStateChanged(OnReceivedStateEventsArgs args)
    {
      if (OnVideoPlayerStateChanged != null)
      {
        VideoPlayerState = args.VideoState;
        OnVideoPlayerStateChanged?.Invoke(this, args);
      }
    }

    /// <summary>
    /// Support for the avDLL.IVideoReceiver2 interface
    /// </summary>
    public void FrameReady()
    {
      // Posts RefreshFrame asynchronously to the WPF dispatcher rather than painting on the
      // calling thread. Any exception here is dropped, so frame delivery cannot throw back into
      // the player.
      try
      {
        // If video screen is off, do not draw images or if we are still painting previous image
        if (!_isReceiveImagesEnabled || _isImagePaintInProgress)
        {
          return;
        }

        Action callFrameReady = RefreshFrame;
        Application.Current.Dispatcher.BeginInvoke(callFrameReady);

      } catch (Exception)
      {

      }     
    }

    // converts underlying player's state to FMV's base state. 

    void AvDLL.IStateReceiver.Receive(PlaybackState state)
    {
      // Wraps ReceiveState so that no exception from state handling reaches the caller.
      try
      {
        ReceiveState(state);
      } catch (Exception)
      {

      }
    }

    public void ReceiveState(PlaybackState state)
    {
      try
      {
        // For archives, the player reports a paused and seeking state while it loads.
        // The first such report is only recorded; on later ones, seek near the beginning and play.
        if (VideoType == VideoType.Archive &&
          state.HasFlag(PlaybackState.Paused) && state.HasFlag(PlaybackState.Seeking))
        {
          // The first report only sets the flag. Later reports, once the primary is loaded, seek
          // precisely to 500 ms and play the primary.
          if ( PrimaryPlayer != null && PrimaryPlayer.Loaded && isInitialStateReceived )
          {
            SeekTo(TimeSpan.FromMilliseconds(500), true);
            PrimaryPlayer.Play();
          }
          else
          {
            isInitialStateReceived = true;
          }
        }

        // The first matching flag wins, so combined flags containing Playing or Recording map to
        // Playing. If no listed flag matches, the previous state is kept and reported again.
        if (state.HasFlag(PlaybackState.Playing))
        {
          _videoplayerState = VideoPlayerState.Playing;
        }
        else if (state.HasFlag(PlaybackState.Recording))
        {
          _videoplayerState = VideoPlayerState.Playing;
        }
        else if (state.HasFlag(AvDLL.PlaybackState.Paused))
        {
          _videoplayerState = VideoPlayerState.Paused;
        }
        else if (state.HasFlag(AvDLL.PlaybackState.Connecting))
        {
          _videoplayerState = VideoPlayerState.StreamDisconnected;
        }
        else if (state.HasFlag(AvDLL.PlaybackState.Stopped))
        {
          _videoplayerState = VideoPlayerState.Stopped;
        }
        else if (state.HasFlag(AvDLL.PlaybackState.Null))
        {
          _videoplayerState = VideoPlayerState.Other;
        }
        else if (state.HasFlag(AvDLL.PlaybackState.Loading))
        {
          _videoplayerState = VideoPlayerState.Other;
        }
        // Every received state is raised, including repeats of the current one.
        ReceivedState(new OnReceivedStateEventsArgs
        {
          VideoState = _videoplayerState
        });
      }
      catch (Exception)
      {
        // Not yet mapped/supported state
        
      }

    }

    #endregion Events

    #region Dispose
    private bool disposed = false;

    public void Dispose()
    {
      
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed guard makes repeat calls do nothing. The managed path pauses and stops image
    /// delivery before the players are destroyed, while the finalizer path skips both and only
    /// destroys the players.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposed)
      {
        return;
      }
      if (disposing)
      {
        Pause();
        IsReceiveImagesEnabled = false;
      }

      DestroyVideoPlayers();

      disposed = true;
    }

    ~GvParVideoController()
    {
      Dispose(false);
    }

    /// <summary>
    /// Reads the named manifest resource under the assembly's license namespace prefix in a single
    /// Read call into a buffer of the stream's length, then wraps the bytes in a player license.
    /// </summary>
    private static AvDLL.Player.License GetLicense(string filename)
    {
      filename = "ArcGIS.Desktop.FullMotionVideo.GvPar.Licenses." + filename;
      var assembly = System.Reflection.Assembly.GetExecutingAssembly();
      Stream stream = assembly.GetManifestResourceStream(filename);
      byte[] licenseBytes = new byte[stream.Length];
      stream.Read(licenseBytes, 0, (int)stream.Length);
      return new AvDLL.Player.License(licenseBytes);
    }
    #endregion Dispose
  }
}
