/*
 * Wraps a standalone video in a player that decodes frames, metadata and playback state, and
 * drives the video pane's playback, recording, export and map-zoom actions. LoadAsync swaps an
 * unloaded Video for this type by running InitializeAsync, which blocks a background thread on an
 * AutoResetEvent while player callbacks move _initializationState from Configuring through
 * Preprocessing and Seeking to Complete. Before Complete, frame and metadata callbacks mostly
 * serve to release those waits; afterwards they forward frames, parsed metadata and state changes
 * to the base class events. Metadata updates the camera transform and a throttled terrain
 * preparation, and a self-tuning timer clears VMTI data when it stops arriving. Stream and archive
 * recording share the _rs* fields, which the disable methods reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AvDLL;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using MetadataInfo = ArcGIS.Desktop.FullMotionVideo.Metadata.MetadataInfo;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.FullMotionVideo.Utilities;

namespace ArcGIS.Desktop.FullMotionVideo
{
  internal class LoadedVideo
    : Video,
      IVideoReceiver2,
      IMetadataReceiver,
      IStateReceiver,
      ServiceContracts.IFullMotionVideoSync
  {
    /// <summary>
    /// Stages of InitializeAsync. The default value Configuring holds until the player reports
    /// Stopped, and the callbacks compare against these values to decide whether to release the
    /// waiting initializer or forward data to listeners.
    /// </summary>
    protected enum InitializationState
    {
      Configuring,
      Preprocessing,
      Seeking,
      Complete,
    }

    protected InitializationState _initializationState;
    /// <summary>
    /// Released by player callbacks so InitializeAsync can move past each WaitForInitialization. As
    /// an AutoResetEvent, one Set releases one wait, and a Set made before the wait is kept until
    /// it is consumed.
    /// </summary>
    private readonly AutoResetEvent _continueInitialization;

    /// <summary>
    /// _isInitialFrameLoaded and _isInitialMetadataLoaded form a two-flag handshake during Seeking.
    /// FrameReady and the metadata Receive each set their own flag, and whichever finds the other
    /// already set signals _continueInitialization. InitializeAsync pre-sets a flag when its track
    /// is absent, so only the other callback is needed.
    /// </summary>
    private bool _isInitialFrameLoaded;

    private bool _isInitialMetadataLoaded;
    /// <summary>
    /// A 0/1 flag swapped with Interlocked so that only one terrain preparation runs at a time.
    /// </summary>
    private int _updatingTransformTerrain;
    /// <summary>
    /// Tick value of when terrain preparation last started. Starting at DateTime.MinValue lets the
    /// first call pass the one-second throttle.
    /// </summary>
    private long _lastTerrainOperation;

    /// <summary>
    /// One-shot watchdog that fires when VMTI data stops arriving. Each Reset while playing moves a
    /// smoothed gap estimate a fifth of the way toward the latest measured gap and sets Interval to
    /// twice that, restarting the countdown. If no data set arrives before it elapses,
    /// OnVMTIRefreshTimerElapsed clears the VMTI data.
    /// </summary>
    private class RefreshTimer : System.Timers.Timer
    {
      /// <summary>
      /// Marks a start made by a seek. The next Reset then stops the timer instead of retuning it,
      /// so a data set arriving after the seek cancels the pending clear.
      /// </summary>
      private bool _once;

      /// <summary>
      /// Smoothing divisor: each new gap moves the estimate by 1/Period of the difference.
      /// </summary>
      private const double Period = 5.0;
      /// <summary>
      /// Timestamp in ms of the previous Reset, or -1 when no gap can be measured yet (after
      /// construction or Pause).
      /// </summary>
      private double _previous = -1.0;
      /// <summary>
      /// Smoothed gap estimate in ms, starting at 1000.
      /// </summary>
      private double _interval = 1000.0;

      public RefreshTimer()
          : base(1000.0)
      {
        // Fires once per start; Reset keeps it alive by changing Interval.
        AutoReset = false;
      }

      /// <summary>
      /// When enabled is false (KLV parsing off), this does nothing and the timer keeps its current
      /// state.
      /// </summary>
      internal void Start(bool enabled, bool once)
      {
        if (!enabled)
        {
          return;
        }

        _once = once;
        Start();
      }

      internal void Reset(bool enabled)
      {
        // After a seek-start, the first data set only stops the timer. Otherwise the estimate is
        // tuned only when the caller says playback is on and the timer is running.
        if (_once)
        {
          Pause();
        }
        else if (enabled && Enabled)
        {
          // The first Reset after construction or a Pause just records a timestamp, since there is
          // no previous arrival to measure against.
          if (_previous < 0)
          {
            _previous = (DateTime.Now - DateTime.MinValue).TotalMilliseconds;
          }
          else
          {
            var interval = (DateTime.Now - DateTime.MinValue).TotalMilliseconds;
            // Example: estimate 1000 ms, gap since the previous data set 1500 ms, gives 1000 +
            // (1500 − 1000) / 5 = 1100 ms.
            _interval = _interval + ((interval - _previous - _interval) / Period);
            _previous = interval;
          }

          // Allows twice the expected gap before elapsing, e.g. 2200 ms for the example above.
          // Setting Interval on a running System.Timers.Timer restarts its countdown.
          Interval = _interval * 2;
        }
      }

      /// <summary>
      /// Stops the timer and forgets the last arrival, so the next measured gap does not span the
      /// paused period.
      /// </summary>
      internal void Pause()
      {
        Stop();
        _previous = -1.0;
      }
    }

    /// <summary>
    /// Started by seeks and Play, paused by Pause and Stop, and reset by both metadata paths.
    /// </summary>
    private readonly RefreshTimer _vmtiRefreshTimer;

    /// <summary>
    /// Recording state: _rsCount is the file counter, _rsBasePath and _rsBaseName are the output
    /// folder and base name, and _rsStart is the position where the current file began. _rsLength
    /// is the length after which FrameReady starts a new file; it is TimeSpan.MaxValue for
    /// single-file video recording and null when not recording.
    /// </summary>
    private int _rsCount;
    private string _rsBasePath;
    private string _rsBaseName;
    private TimeSpan? _rsStart;
    private TimeSpan? _rsLength;

    // IVideoReceiver
    private int _processingKLV;
    /// <summary>
    /// _processingKLV and _processingMISB are 0/1 gates set with Interlocked.CompareExchange. While
    /// one is 1, a new call to the matching Process method returns a completed task and its
    /// metadata is dropped.
    /// </summary>
    private int _processingMISB;

    // IParsedReceiver
    protected byte[] _receivedKLV;
    /// <summary>
    /// _receivedKLV and _receivedMISB hold only the newest payload from the player. Each metadata
    /// Receive overwrites them, and the VMTI timer clears _receivedKLV.
    /// </summary>
    protected MetaData[] _receivedMISB;
    /// <summary>
    /// A 0/1 gate that keeps Reconnect from running twice at once.
    /// </summary>
    private int _reconnecting;

    /// <summary>
    /// The player is not created here but later, in InitializeAsync.
    /// </summary>
    protected LoadedVideo(ArcGIS.Desktop.Internal.Mapping.StandaloneVideo standaloneVideo)
      : base(standaloneVideo)
    {
      _continueInitialization = new AutoResetEvent(false);
      _lastTerrainOperation = DateTime.MinValue.Ticks;

      _vmtiRefreshTimer = new RefreshTimer();
      _rsBasePath = "";
      _rsBaseName = "";

      ImageEnhancement = new ImageEnhancementShaderEffect();
      // The handler runs on a timer thread and is removed again in Dispose.
      _vmtiRefreshTimer.Elapsed += OnVMTIRefreshTimerElapsed;
    }

    /// <summary>
    /// Runs Dispose(false) when the object is collected without having been disposed.
    /// </summary>
    ~LoadedVideo()
    {
      Dispose(false);
    }


    /// <summary>
    /// Converts a video that is merely reprenting FMV to an FMV that has been initialized
    /// </summary>
    /// <param name="video"></param>
    /// <returns></returns>
    internal static async Task<Video> LoadAsync(Video video, CancellationTokenSource cts)
    {
      // An already loaded video is returned as it is. A stream is first passed to Reconnect, which
      // reloads only if the player reports Disconnected and otherwise just resumes play.
      if (video is LoadedVideo lv)
      {
        if (video.VideoType == VideoType.Stream)
        {
          await lv.Reconnect();
        }
        return lv;
      }

      // On success, the old wrapper is disposed and replaced; on failure, the new instance is
      // disposed and the caller keeps the original. Exceptions from InitializeAsync propagate with
      // the new instance already disposed and the original left untouched.
      var loaded = new LoadedVideo(video.StandaloneVideo);
      if (await loaded.InitializeAsync(cts))
      {
        video.Dispose();
        return loaded;
      }
      else
      {
        loaded.Dispose();
        return video;
      }
    }

    protected virtual async Task<bool> InitializeAsync(CancellationTokenSource cts)
    {
      // Blocks until a callback signals or the timeout passes (ms; -1 waits forever). The WaitOne
      // result is ignored, so a timeout proceeds as if signalled. Cancellation is checked only
      // after waking; it then stops the player, disposes this instance and returns false.
      bool WaitForInitialization(int timeout)
      {
        _continueInitialization.WaitOne(timeout);
        if (cts?.IsCancellationRequested ?? false)
        {
          Player?.Stop();
          Dispose(true);
          return false;
        }
        return true;
      }

      // Shows the message with the video name in place of {0}. It then installs an empty
      // MetadataInfo, so later readers of MISBMetadata find a non-null object.
      void NotifyNoMetadata(string title, string message)
      {
        DialogManager.ShowMessageBox(
          string.Format(message, Name),
          title,
          System.Windows.MessageBoxButton.OK,
          System.Windows.MessageBoxImage.Asterisk);

        MISBMetadata = new MetadataInfo();
      }

      try
      {
        // Throwing here lands in the outer catch, which disposes this instance before rethrowing.
        if (!FullMotionVideoModule.HasImageAnalystLicense)
        {
          throw new VideoConnectionException(
            $"{nameof(FullMotionVideoModule.HasImageAnalystLicense)} == FALSE",
            null,
            LocalResources.FMVNotificationResources.NoIAELicenseShort,
            LocalResources.FMVNotificationResources.NoIAELicenseLong
          );
        }

        WGS84 = await VideoUtil.GetWGS84SpatialReferenceAsync();

        // The URI is read from the data connection on the QueuedTask thread only when SourceURI is
        // not already set.
        System.Uri sourceURI = SourceURI ?? await QueuedTask.Run(() => new System.Uri(((CIMVideoDataConnection)StandaloneVideo.GetDataConnection()).URI));

        SourceURI = sourceURI;

        // The rest runs on a background task because it blocks in WaitForInitialization. Unwrap
        // lets the outer await see the inner result and exceptions, so the catch below still
        // disposes on failure.
        return await BackgroundTask.Run(async () =>
        {
          try
          {
            // Uses the first map pane view of the associated map. First throws when there is none,
            // which is reported as a load error.
            AssociatedMapView =
              FullMotionVideoModule
                .InternalMappingModule.GetMapViews(AssociatedMap)
                .First(v => v.IsMapPaneView);
          }
          catch (Exception e)
          {
            throw new VideoConnectionException(
              "AssociateMapView not found",
              e,
              null,
              LocalResources.FMVNotificationResources.LoadingErrorMessageMap);
          }

          // This instance is handed to the player in three of its slots, so the receiver callbacks
          // can start arriving from here on.
          Player = new Player(
            License,
            this,
            null,
            null,
            this,
            null,
            this
          );

          ConfigureTrickplay(false);

          Rate = 1.0;

          // A failed load aborts initialization through the outer catch.
          if (!Player.Load(SourceURI.OriginalString))
          {
            throw new VideoConnectionException($"{nameof(SourceURI)} invalid", null);
          }

          // These flags decide below whether archive preprocessing runs and which half of the
          // Seeking handshake is awaited.
          foreach (var track in Player.TrackInfo)
          {
            switch (track.Type)
            {
              case TrackType.Video:
                HasVideo = true;
                break;
              case TrackType.KLV:
                HasMetadata = true;
                break;
            }
          }

          // A map-level setting that defaults to false when it is unset.
          SetFrameDrop(Convert.ToBoolean(FMVWorkspace.GetProperty(AssociatedMap.URI, Constants.Key_IsFrameDroppingEnabled) ?? false));

          // Player positions are converted with NanoToTick into TimeSpan ticks.
          EndTime = new TimeSpan(Player.PositionInfo.End.NanoToTick());
          StartTime = new TimeSpan(Player.PositionInfo.Start.NanoToTick());

          // Configuring: waits with no timeout until Receive(PlaybackState) sees Stopped.
          if (!WaitForInitialization(-1))
          {
            return false;
          }

          if (VideoType == VideoType.Stream)
          {
            // Streams take the replay buffer length from the map setting (seconds, default 90) and
            // start playing at once, with no preprocessing or seek handshake.
            SetBufferLength(Convert.ToInt32(FMVWorkspace.GetProperty(AssociatedMap.URI, Constants.Key_BufferLength) ?? 90));
            Play();
          }
          else if (VideoType == VideoType.Archive && HasVideo)
          {
            string searchGDB = "";

            try
            {
              searchGDB = PropertyPages.Options.Utilities.GetVideoSearchGDB();
            }
            catch (InvalidDataException ide)
            {
              throw new VideoConnectionException("Cannot find VideoSearchGDB", ide);
            }

            // Preprocessing: the frame list is requested on a background task that is not awaited,
            // with this instance passed to the service. OnInitialDataFound sets StartTime and
            // releases the next wait. OnPreprocessingComplete may arrive only after initialization
            // has finished.
            _initializationState = InitializationState.Preprocessing;
            BackgroundTask.Run(() => FullMotionVideoModule.Current.FMVService.GetFrameList(SourceURI.OriginalString, searchGDB, this, this is BufferedVideo));

            if (!WaitForInitialization(-1))
            {
              return false;
            }

            // A missing track counts as already loaded, so a video without KLV waits only for a
            // frame. The precise seek to StartTime produces the first frame and metadata.
            _isInitialFrameLoaded = !HasVideo;
            _isInitialMetadataLoaded = !HasMetadata;
            _initializationState = InitializationState.Seeking;
            SeekTo(StartTime, true);

            // Seeking waits at most 10 s. On timeout, initialization continues with whatever
            // metadata has been received.
            if (!WaitForInitialization(10000))
            {
              return false;
            }

            // With no KLV track, or no parsed entries, the user is told and an empty MetadataInfo
            // is installed. Otherwise the newest entries are processed here, because Receive
            // ignores them until the state is Complete.
            if (!HasMetadata)
            {
              NotifyNoMetadata(
                LocalResources.FMVNotificationResources.NoMetadataTitle,
                LocalResources.FMVNotificationResources.NoMetadataMessage);
            }
            else if (_receivedMISB?.Length > 0)
            {
              await ProcessMISB(
                _receivedMISB.Select(m => new MetadataAttribute(m)));
            }
            else
            {
              NotifyNoMetadata(
                LocalResources.FMVNotificationResources.MissingMetadataTitle,
                LocalResources.FMVNotificationResources.MissingMetadataMessage);
            }

            // Restores a saved position when it lies past the start; ElapsedTime is compared as
            // ticks.
            if (StandaloneVideo.ElapsedTime > StartTime.Ticks)
            {
              SeekTo(new TimeSpan(Convert.ToInt64(StandaloneVideo.ElapsedTime)), true);
            }
          }

          // PropertyChanged is subscribed only after a successful load. Complete is set last, so
          // callbacks forward data only once everything above is in place.
          StandaloneVideo.PropertyChanged += StandaloneVideo_PropertyChanged;
          _initializationState = InitializationState.Complete;

          return true;
        }).Unwrap();
      }
      catch
      {
        // Any failure, including one in the background part, disposes this instance before
        // rethrowing to LoadAsync.
        Dispose();
        throw;
      }
    }

    void IFullMotionVideoSync.OnInitialDataFound(int time)
    {
      // time is in milliseconds, so e.g. 2500 gives a StartTime of 2.5 s; the Set releases the
      // Preprocessing wait.
      StartTime = new TimeSpan(0, 0, 0, 0, time);
      _continueInitialization.Set();
    }

    void IFullMotionVideoSync.OnPreprocessingComplete(int[] iFrames, int[] pFrames)
    {
      // A two-way merge of two ascending arrays into one ascending array, scaling each value by
      // 10000 (the milliseconds-to-ticks factor). Example: a = {0, 400} and b = {200} give {0,
      // 2000000, 4000000}. On equal values b's element is taken first, and the result is sorted
      // only if both inputs are.
      long[] Merge(int[] a, int[] b)
      {
        var numA = a.Length;
        var numB = b.Length;
        var idxA = 0;
        var idxB = 0;
        var idx = 0;
        var result = new long[numA + numB];
        while (idxA < numA && idxB < numB)
        {
          if (a[idxA] < b[idxB])
          {
            result[idx++] = a[idxA++] * 10000L;
          }
          else
          {
            result[idx++] = b[idxB++] * 10000L;
          }
        }
        while (idxA < numA)
        {
          result[idx++] = a[idxA++] * 10000L;
        }
        while (idxB < numB)
        {
          result[idx++] = b[idxB++] * 10000L;
        }

        return result;
      }

      Frames = Merge(iFrames, pFrames);
      IsPreprocessingComplete = true;

      // The frame arrays are stored even after disposal, but the notification is shown only for a
      // live video.
      if (!_disposed)
      {
        FrameworkApplication.AddNotification(new Notification
        {
          Title = FMVNotificationResources.VideoIndexingComplete,
          Message = FMVNotificationResources.VideoIndexingCompleteDesc
        });
      }
    }

    #region Properties

    /// <summary>
    /// The rate is kept by the player, and setting it also raises PropertyChanged. FastReverse uses
    /// negative values.
    /// </summary>
    public override double Rate
    {
      get => Player.Rate;
      protected set
      {
        Player.Rate = value;
        NotifyPropertyChanged(nameof(Rate));
      }
    }
    public override int Height => Player.VideoInfo.Height;
    public override int Width => Player.VideoInfo.Width;
    public override TimeSpan ElapsedTime => new TimeSpan(Player.PositionInfo.Current.NanoToTick());
    public override bool IsSliceSupported
    {
      get
      {
        try
        {
          // Slicing needs an archive with video and a .ts extension; ToLower lets ".TS" match too.
          // Any error is reported and counts as unsupported.
          return VideoType == VideoType.Archive && HasVideo && Path.GetExtension(SourceURI.AbsoluteUri)?.ToLower() == ".ts";
        }
        catch (Exception e)
        {
          e.NotifyOnException();
          return false;
        }
      }
    }
    public byte[] RawFrame => Player.RGB;
    public override VideoType VideoType
    {
      get
      {
        // File URIs are archives; every other URI is treated as a live stream.
        return SourceURI.IsFile
          ? VideoType.Archive
          : VideoType.Stream;
      }
    }

    public override ImageEnhancementShaderEffect ImageEnhancement { get; }

    #endregion

    /// <summary>
    /// Prepares terrain for the camera transform at most once per second and never concurrently. It
    /// does nothing without valid metadata.
    /// </summary>
    private async Task UpdateTransformTerrain()
    {
      if (MISBMetadata?.IsValid != true)
      {
        return;
      }

      // This prevents operating the TransformTerrain calculations until 1 second after the last operation.
      // This helps animations run smoothly.
      var now = DateTime.UtcNow.Ticks;
      // Example: with the last run at T, a call at T+0.4 s returns here and one at T+1.2 s
      // proceeds. A now earlier than the last run also proceeds.
      if (_lastTerrainOperation <= now && now <= _lastTerrainOperation + (10000000))
      {
        // Still within the last update window - don't run terrain calculation.
        return;
      }

      // If this local already forced an update while we were checking the global state, don't run concurrently.
      if (1 == Interlocked.CompareExchange(ref _updatingTransformTerrain, 1, 0))
      {
        // While we were changing the videoscene state, another thread took the global lock for this operation.
        return;
      }

      try
      {
        // "Lock" the terrain until 10000000 ticks (1 second) from now.
        _lastTerrainOperation = now;
        // The first elevation base source that PrepareTerrain accepts without a COMException wins.
        // If every source fails, or there are none, terrain is prepared with null.
        await BackgroundTask.Run(() =>
        {
          foreach (var ele in AssociatedMap.ElevationSurfaces.SelectMany(surface => surface.BaseSources))
          {
            try
            {
              CameraTransform.PrepareTerrain(ele);
              return;
            }
            catch (System.Runtime.InteropServices.COMException) { }
          }

          try
          {
            CameraTransform.PrepareTerrain(null);
          }
          catch (System.Runtime.InteropServices.COMException) { }
        });
      }
      finally
      {
        // Released in finally, so a failed preparation does not block later ones.
        _updatingTransformTerrain = 0;
      }
    }

    #region Actions

    /// <summary>
    /// Does nothing before a player exists. The buffer size is set only when enabling.
    /// </summary>
    internal override void ConfigureTrickplay(bool enable)
    {
      if (Player == null)
      {
        return;
      }

      if (enable)
      {
        Player.SetTrickplayBufferSize(350000000L);
      }

      Player.SetTrickplayEnabled(enable);
    }

    internal override void KeyFrameOnly(bool keyFramesOnly)
    {
      // Key-frame-only mode maps to FrameSkip.Any and normal playback to FrameSkip.None.
      Player.FrameSkip = keyFramesOnly ? FrameSkip.Any : FrameSkip.None;
    }

    internal override void PanZoom(Rectangle regionOfInterest, Size videoSize)
    {
      Player.SetFrameWindow(regionOfInterest, videoSize);
    }

    internal override void SeekTo(TimeSpan elapsedTime, bool precise = false)
    {
      // Streams cannot seek, so the call is ignored for them. Archives seek and raise a playback
      // event carrying the target time.
      if (VideoType != VideoType.Stream)
      {
        SeekToPosition(GetPlaybackSeekPosition(elapsedTime), precise);
        OnPlaybackEvent(new Events.PlaybackEventArgs(elapsedTime, precise));
      }
    }

    /// <summary>
    /// Every seek starts the VMTI timer in once mode (when KLV parsing is on), so old VMTI data is
    /// cleared unless new data arrives. It also resets the camera transform before the player
    /// moves.
    /// </summary>
    private void SeekToPosition(long position, bool precise)
    {
      _vmtiRefreshTimer.Start(IsKLVParsingEnabled, true);

      CameraTransform.Reset();
      Player.Seek(position, precise);
    }

    /// <summary>
    /// Ignored when IsPlaybackOperationValid returns false. Otherwise it sets the rate, plays, and
    /// starts the VMTI timer in continuous mode.
    /// </summary>
    internal override void Play(double rate = 1.0)
    {
      if (!IsPlaybackOperationValid())
      {
        return;
      }

      Rate = rate;
      Player.Play();
      _vmtiRefreshTimer.Start(IsKLVParsingEnabled, false);

      OnPlaybackEvent(new Events.PlaybackEventArgs(rate));
    }

    internal override void Pause()
    {
      // Pause and Stop reset the rate to 1, so the next resume is at normal speed. They also stop
      // the VMTI timer, so data is not cleared while idle.
      Rate = 1;
      Player.Pause();

      _vmtiRefreshTimer.Pause();
      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.Pause));
    }

    internal override void Stop()
    {
      Rate = 1;
      Player.Stop();

      _vmtiRefreshTimer.Pause();
      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.Stop));
    }

    internal override void StepForward(bool isPrecise = false)
    {
      if (!IsPlaybackOperationValid())
      {
        return;
      }

      Player.Pause();

      // StepUnit 0 steps one frame, and 1 seeks by the configured seconds, which does nothing on
      // streams because SeekTo ignores them. Any other value only pauses, and the event is raised
      // in every case.
      if (FMVWorkspace.StepUnit == 0)
      {
        Player.StepFwd();
      }
      else if (FMVWorkspace.StepUnit == 1)
      {
        SeekTo(ElapsedTime + TimeSpan.FromSeconds(FMVWorkspace.StepIntervalForward), isPrecise);
      }

      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.StepForward));
    }

    internal override void StepBackward(bool isPrecise = false)
    {
      if (!IsPlaybackOperationValid())
      {
        return;
      }

      Player.Pause();

      // Mirror of StepForward, using StepRev or StepIntervalBackward.
      if (FMVWorkspace.StepUnit == 0)
      {
        Player.StepRev();
      }
      else if (FMVWorkspace.StepUnit == 1)
      {
        SeekTo(ElapsedTime - TimeSpan.FromSeconds(FMVWorkspace.StepIntervalBackward), isPrecise);
      }

      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.StepBackward));
    }

    internal override void FastForward()
    {
      if (!IsPlaybackOperationValid())
      {
        return;
      }

      // Each call adds 1 to a forward rate (1 → 2 → 3). From any reverse rate it jumps straight to
      // 1 (e.g. −3 → 1), and the event is then flagged IsPrecise.
      var isPrecise = Rate < 0;
      Rate = isPrecise ? 1 : Rate + 1;

      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.FastForward) { IsPrecise = isPrecise });
    }

    internal override void FastReverse()
    {
      if (!IsPlaybackOperationValid())
      {
        return;
      }

      // Mirror of FastForward: 2 → −1 (flagged IsPrecise), and −1 → −2.
      var isPrecise = Rate > 0;
      Rate = isPrecise ? -1 : Rate - 1;

      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.FastReverse) { IsPrecise = isPrecise });
    }

    internal override void JumpToStart()
    {
      Player.Pause();
      // Pauses first so the player rests on the first frame. The precise seek goes through
      // SeekToPosition, so unlike SeekTo it also runs for streams.
      SeekToPosition(GetPlaybackStartPosition(), true);

      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.JumpToStart));
    }
    internal override void JumpToEnd()
    {
      Player.Pause();
      SeekToPosition(GetPlaybackEndPosition(), true);

      OnPlaybackEvent(new Events.PlaybackEventArgs(PlaybackEventType.JumpToEnd));
    }

    internal override void Snap(string path, WKSPointZ[] cornerLatLon = null)
    {
      // With 3 to 5 corner points, the snapshot gets their coordinates flattened as Y, X pairs,
      // e.g. 4 corners give 8 doubles [Y0, X0, Y1, X1, …]. Null or any other count takes a plain
      // snapshot.
      if (cornerLatLon == null || cornerLatLon.Length < 3 || cornerLatLon.Length > 5)
      {
        Player.Snap(path);
      }
      else
      {
        Player.Snap(path, cornerLatLon.SelectMany((latlon) => { return new[] { latlon.Y, latlon.X }; }).ToArray());
      }
    }

    internal override async Task GetFrameChip(int x, int y, int width, int height)
    {
      // Renders the current frame on a background task into a Bitmap and copies the requested
      // rectangle to the clipboard. The stream is declared first so it is disposed after the
      // bitmap produced with it.
      using (var stream = new System.IO.MemoryStream())
      using (var frame = await BackgroundTask.Run(async () =>
      {
        return await ImageExportUtility.GetDrawingBitmap(this, stream);
      }).Unwrap())
      {
        System.Windows.Forms.Clipboard.SetImage(frame.Clone(new Rectangle(x, y, width, height), frame.PixelFormat));

        FrameworkApplication.AddNotification(new Notification
        {
          Title = FMVNotificationResources.VideoFrameChipped,
          Message = FMVNotificationResources.VideoFrameChippedTo,
          ImageUrl = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/ChipImage32.png"
        });
      }
    }


    internal override async Task<BitmapSource> GetExportableFrame(bool useFullFrame = false, bool useEnhancement = true)
    {
      try
      {
        // Frame and the effect are read on the UI thread and frozen so this thread can use them.
        // With useFullFrame, a Bgr24 image is built from Player.RGB at 3 bytes per pixel, e.g.
        // 1280 pixels wide gives 3840 bytes per row.
        var (frame, effect) = await GeneralUtil.RunOnUIThread(() =>
          Tuple.Create(
            (
              useFullFrame
                ? BitmapSource.Create(
                  Width, Height,
                  VideoPaneView.DpiX, VideoPaneView.DpiY,
                  PixelFormats.Bgr24, BitmapPalettes.WebPalette,
                  Player.RGB, Width * 3)
                : Frame
            ).GetAsFrozen() as BitmapSource,
            (ImageEnhancement?.GetAsFrozen()) as ImageEnhancementShaderEffect
          )
        );

        // The enhancement is applied by drawing the frame into a RenderTargetBitmap of the video
        // size. The frozen result can be used on any thread.
        var visual = new DrawingVisual() { Effect = useEnhancement ? effect : null };

        RenderTargetBitmap renderBitmap = new RenderTargetBitmap(
          Width, Height,
          VideoPaneView.DpiX, VideoPaneView.DpiY,
          PixelFormats.Default
        );

        using (var dc = visual.RenderOpen())
        {
          dc.DrawImage(frame, new System.Windows.Rect(new System.Windows.Size(Width, Height)));
        }

        renderBitmap.Render(visual);

        return renderBitmap.GetAsFrozen() as BitmapSource;
      }
      catch (Exception)
      {
        // Any failure yields null rather than an exception.
        return null;
      }
    }

    #endregion Actions

    #region MapMember

    internal override bool ExportSegment(string path, TimeSpan min, TimeSpan max)
    {
      try
      {
        // Times go to the player as whole milliseconds. An empty path or min ≥ max returns false
        // without calling it, and a player error is reported and also returns false.
        if (!string.IsNullOrEmpty(path) && min < max)
        {
          Player.Slice(path, Convert.ToInt64(min.TotalMilliseconds), Convert.ToInt64(max.TotalMilliseconds), false);
          return true;
        }
      }
      catch (Exception e)
      {
        e.NotifyOnException();
      }
      return false;
    }

    /// <summary>
    /// Asks the user for a prefix, a folder and a segment length in minutes, then starts the first
    /// file in a new folder. FrameReady then calls Record again each time the current file has run
    /// for that length. On failure the state is cleared through DisableRecordSegments.
    /// </summary>
    internal override Task<bool> EnableRecordSegmentsAsync()
    {
      var parameters = ExportParamsUtility.GetExportStreamRecordingParams(this);
      if (!ExportDialogUtility.GetRecordLiveStreamParam(ref parameters))
      {
        return Task.FromResult(false);
      }

      return BackgroundTask.Run(() =>
      {
        try
        {
          _rsLength = TimeSpan.FromMinutes(parameters.Rate);
          _rsBaseName = parameters.FilePrefix;
          _rsBasePath = System.IO.Path.Combine(parameters.LocationPath, parameters.FilePrefix).GetUniqueDirectory();

          Directory.CreateDirectory(_rsBasePath);
          if (Directory.Exists(_rsBasePath) && Record())
          {
            // The saved event carries the start of the first file; DisableRecordSegments later
            // publishes the end position.
            FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, _rsBaseName, _rsStart, null, ProductType.Segments));
            return true;
          }
        }
        catch (Exception e)
        {
          e.NotifyOnException();
          FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, "", ProductType.Segments));
        }

        DisableRecordSegments();
        return false;
      });
    }

    internal override Task DisableRecordSegmentsAsync()
    {
      return BackgroundTask.Run(() => { DisableRecordSegments(); });
    }

    /// <summary>
    /// Stops the player's recording, ignoring errors, and publishes the end position. It then
    /// clears every _rs* field, so FrameReady stops starting new files.
    /// </summary>
    private void DisableRecordSegments()
    {
      try
      {
        Player.Record(null, 0);
      }
      catch { }

      FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, _rsBaseName, null, ElapsedTime, ProductType.Segments));

      _rsCount = 0;
      _rsStart = null;
      _rsLength = null;
      _rsBasePath = "";
      _rsBaseName = "";
    }

    /// <summary>
    /// Starts the next file: increments the counter and marks its start at the current position.
    /// Segment mode names files prefix.1.ts, prefix.2.ts and so on; whole-video mode (length
    /// TimeSpan.MaxValue) writes a single prefix.ts. Returns false without recording when no length
    /// is set.
    /// </summary>
    private bool Record()
    {
      if (!(_rsLength is TimeSpan length))
      {
        return false;
      }

      ++_rsCount;
      _rsStart = ElapsedTime;

      var filename = length < TimeSpan.MaxValue
        ? string.Format("{0}.{1}.ts", _rsBaseName, _rsCount)
        : _rsBaseName + ".ts";

      try
      {
        return Player.Record(System.IO.Path.Combine(_rsBasePath, filename), 0);
      }
      catch (Exception e)
      {
        // A player error here ends segment recording entirely.
        e.NotifyOnException();
        DisableRecordSegments();

        return false;
      }
    }

    /// <summary>
    /// Archives record nothing yet: only the start position is kept, and DisableRecordVideoAsync
    /// slices the source from there. Streams start a single file named by a new GUID in the default
    /// export folder.
    /// </summary>
    internal override Task<bool> EnableRecordVideoAsync()
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          _rsStart = ElapsedTime;
          _rsLength = TimeSpan.MaxValue;
          _rsBaseName = Guid.NewGuid().ToString();
          _rsBasePath = FMVWorkspace.DefaultExportedVideoFolder;

          if (VideoType != VideoType.Stream || Record())
          {
            FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, _rsBaseName, ElapsedTime, null, ProductType.Video));
            return true;
          }
        }
        catch (Exception)
        {
          // Failure clears the state directly, not through DisableRecordSegments, so no
          // segment-saved event is published.
          _rsCount = 0;
          _rsStart = null;
          _rsLength = null;
          _rsBasePath = "";
          _rsBaseName = "";

          FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, "", ProductType.Video));
        }

        return false;
      });
    }

    internal override Task DisableRecordVideoAsync()
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          // Acts only when a recording was started (name, folder and start all set). The finally
          // below clears the state in every case.
          if (!string.IsNullOrEmpty(_rsBaseName) && !string.IsNullOrEmpty(_rsBasePath) && _rsStart is TimeSpan start)
          {
            var filename = $"{VideoUtil.SanitizeVideoName(this)}_{start.FormatForExport()}_{ElapsedTime.FormatForExport()}.ts";
            var filepath = System.IO.Path.Combine(_rsBasePath, filename);

            void NotifyVideoSaved()
            {
              FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, filename, null, ElapsedTime, ProductType.Video));
              FrameworkApplication.AddNotification(new CopyToClipboardNotification
              {
                Title = FMVNotificationResources.RecordVideo_Title_Complete,
                Message = FMVNotificationResources.VideoFrameSavedNotificationMessage,
                CopyTarget = filepath,
                ImageUrl = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RecordVideo32.png"
              });
            }

            // Archives are cut from the source with ExportSegment. Streams stop the player's
            // recording, and the GUID file is renamed to the final name. Any other outcome
            // publishes an event with an empty name.
            if ((VideoType == VideoType.Archive) && ExportSegment(filepath, start, ElapsedTime))
            {
              NotifyVideoSaved();
            }
            else if ((VideoType == VideoType.Stream) && Player.Record(null, 0))
            {
              System.IO.File.Move(System.IO.Path.Combine(_rsBasePath, _rsBaseName + ".ts"), filepath);
              NotifyVideoSaved();
            }
            else
            {
              FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, "", ProductType.Video));
            }
          }
        }
        catch (Exception)
        {
          // Errors, such as File.Move finding the target already present, publish an empty-name
          // event and show a failure notification.
          FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(MapMemberID, "", ProductType.Video));

          FrameworkApplication.AddNotification(new Notification
          {
            Title = FMVNotificationResources.RecordVideo_Title_Failed,
            Message = FMVNotificationResources.RecordVideo_Message_Failed,
            ImageUrl = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RecordVideo32.png"
          });
        }
        finally
        {
          _rsCount = 0;
          _rsStart = null;
          _rsLength = null;
          _rsBasePath = "";
          _rsBaseName = "";
        }
      });
    }

    internal void SetFrameDrop(bool enable)
    {
      // Both setters are ignored until the player exists.
      if (Player != null)
      {
        Player.FrameDrop = enable;
      }
    }

    internal void SetBufferLength(int seconds)
    {
      if (Player != null)
      {
        // Converts seconds to ms, e.g. 90 gives 90000.
        Player.ReplayBufferLength = seconds * 1000;
      }
    }

    internal override System.Uri GetBufferFileURI()
    {
      return new System.Uri(Player.GetReplayBuffer());
    }

    /// <summary>
    /// Builds a WGS84 envelope from the current metadata. videoEnvelopeType selects the points
    /// used: a ±0.0025 box around the camera and/or the frame center, and the footprint corners.
    /// </summary>
    internal override Envelope GetVideoEnvelope(VideoEnvelopeType videoEnvelopeType)
    {
      if (MISBMetadata == null)
      {
        return null;
      }

      using (var builder = new EnvelopeBuilder(WGS84))
      {
        // NaN counts as unset, so the first point sets each bound and later points only widen it.
        void update(WKSPointZ o)
        {
          if (double.IsNaN(builder.XMin) || o.X < builder.XMin)
          {
            builder.XMin = o.X;
          }
          if (double.IsNaN(builder.XMax) || o.X > builder.XMax)
          {
            builder.XMax = o.X;
          }
          if (double.IsNaN(builder.YMin) || o.Y < builder.YMin)
          {
            builder.YMin = o.Y;
          }
          if (double.IsNaN(builder.YMax) || o.Y > builder.YMax)
          {
            builder.YMax = o.Y;
          }
          if (double.IsNaN(builder.ZMin) || o.Z < builder.ZMin)
          {
            builder.ZMin = o.Z;
          }
          if (double.IsNaN(builder.ZMax) || o.Z > builder.ZMax)
          {
            builder.ZMax = o.Z;
          }
        }

        builder.XMin = builder.XMax = builder.YMin = builder.YMax = builder.ZMin = builder.ZMax = double.NaN;

        if (MISBMetadata?.CameraPoint is WKSPointZ latLon0)
        {
          if (videoEnvelopeType == VideoEnvelopeType.All || videoEnvelopeType == VideoEnvelopeType.SensorPosition)
          {
            // Example: a camera at X 10, Y 20 adds (9.9975, 19.9975) and (10.0025, 20.0025),
            // giving a 0.005-wide box even for a single point.
            var arbitraryAreaAroundLocation0 = new WKSPointZ { X = latLon0.X - 0.0025, Y = latLon0.Y - 0.0025, Z = latLon0.Z };
            var arbitraryAreaAroundLocation1 = new WKSPointZ { X = latLon0.X + 0.0025, Y = latLon0.Y + 0.0025, Z = latLon0.Z };

            update(arbitraryAreaAroundLocation0);
            update(arbitraryAreaAroundLocation1);
          }
        }
        if (MISBMetadata?.FrameCenterPoint is WKSPointZ latLon1)
        {
          if (videoEnvelopeType == VideoEnvelopeType.All || videoEnvelopeType == VideoEnvelopeType.FrameCenter)
          {
            var arbitraryAreaAroundLocation0 = new WKSPointZ { X = latLon1.X - 0.0025, Y = latLon1.Y - 0.0025, Z = latLon1.Z };
            var arbitraryAreaAroundLocation1 = new WKSPointZ { X = latLon1.X + 0.0025, Y = latLon1.Y + 0.0025, Z = latLon1.Z };

            update(arbitraryAreaAroundLocation0);
            update(arbitraryAreaAroundLocation1);
          }
        }
        if (videoEnvelopeType == VideoEnvelopeType.All || videoEnvelopeType == VideoEnvelopeType.FrameOutline)
        {
          if (MISBMetadata?.FrameFootprint is WKSPointZ[] corners)
          {
            foreach (var corner in corners)
            {
              update(corner);
            }
          }
        }
        // When no point qualified, all bounds are still NaN here.
        return builder.ToGeometry();
      }
    }

    internal override Task<Envelope> GetVideoEnvelopeAsync(VideoEnvelopeType videoEnvelopeType)
    {
      // Returns null without queuing when there is no metadata; otherwise it runs on the
      // QueuedTask thread.
      if (MISBMetadata == null)
      {
        return Task.FromResult((Envelope)null);
      }

      return QueuedTask.Run(() => GetVideoEnvelope(videoEnvelopeType));
    }

    internal override void ZoomToVideo(VideoEnvelopeType envelopeType, double zoomFactor = 2.3)
    {
      var env = GetVideoEnvelope(envelopeType);
      if (env != null && !env.IsEmpty)
      {
        // With asRatio true, the extent is scaled about its center, e.g. the default 2.3 turns a
        // 0.005-wide box into one about 0.0115 wide. Null or empty envelopes are ignored.
        AssociatedMapView.ExecuteZoomToGeometry(env.Extent.Expand(zoomFactor, zoomFactor, true));
      }
    }

    internal override Task ZoomToVideoAsync(VideoEnvelopeType envelopeType, double zoomFactor = 2.3)
    {
      return QueuedTask.Run(() => ZoomToVideo(envelopeType, zoomFactor));
    }

    #endregion

    #region IVideoReceiver

    public void FrameReady()
    {
      // Copies the new frame into _frame on the UI thread, then handles it on a high-priority
      // background task. The continuation runs even if the copy failed; it rethrows that fault,
      // and every exception is swallowed.
      GeneralUtil.RunOnUIThread(() => Player.GetFrame(_frame, out _frame))
        .ContinueWith(t => BackgroundTask.Run(TaskPriority.high, () =>
        {
          try
          {
            if (t.IsFaulted)
            {
              throw t.Exception;
            }

            // The assignment inside the condition always marks the frame as loaded during Seeking,
            // and the wait is released only when metadata is loaded too. Other frames before
            // Complete stop here. A Seeking frame that completes the handshake goes on to the
            // steps below.
            if (_initializationState == InitializationState.Seeking
              && (_isInitialFrameLoaded = true) && _isInitialMetadataLoaded)
            {
              _continueInitialization.Set();
            }
            else if (_initializationState != InitializationState.Complete)
            {
              return;
            }

            // Segment roll-over: once the current file has run longer than _rsLength, a new file
            // starts. The lifted comparison is false when no length is set and never true for
            // TimeSpan.MaxValue.
            if (_rsStart is TimeSpan start && ElapsedTime.Subtract(start) > _rsLength)
            {
              BackgroundTask.Run(Record);
            }

            // Pauses whenever IsPlaybackOperationValid returns false for the new frame.
            if (!IsPlaybackOperationValid())
            {
              Pause();
            }

            OnFrameReceived();
          }
          catch (Exception)
          {
          }
        }, BackgroundProgressor.None));
    }

    #endregion IVideoReceiver

    #region IParsedReceiver

    public void Receive(MetaData[] entries, MetadataSourceType sourceType, object sourceData)
    {
      // The newest payload is stored first, so InitializeAsync can read _receivedMISB after the
      // Seeking wait.
      _receivedMISB = entries;
      _receivedKLV = sourceData as byte[];

      if (_initializationState == InitializationState.Seeking)
      {
        // Same handshake as in FrameReady, with the roles swapped.
        if ((_isInitialMetadataLoaded = true) && _isInitialFrameLoaded)
        {
          _continueInitialization.Set();
        }
      }

      if (_initializationState != InitializationState.Complete)
      {
        return;
      }

      // MISB takes priority over KLV

      if (_receivedMISB?.Length > 0)
      {
        // Terrain is refreshed only after MISB processing runs to completion, which includes a
        // call dropped by the busy gate. Neither task is awaited.
        ProcessMISB(_receivedMISB.Select(m => new MetadataAttribute(m)))
          .ContinueWith(t => UpdateTransformTerrain(),
            TaskContinuationOptions.OnlyOnRanToCompletion);
      }
      else if (IsKLVParsingEnabled && _receivedKLV?.Length > 0)
      {
        ProcessKLV();
      }
    }

    /// <summary>
    /// Builds a MetadataInfo sized to the frame, parses any VMTI sets, updates the camera transform
    /// and publishes the result. The first metadata's timestamp becomes StartTimestamp.
    /// </summary>
    protected Task ProcessMISB(IEnumerable<MetadataAttribute> attributes)
    {
      if (1 == Interlocked.CompareExchange(ref _processingMISB, 1, 0))
      {
        return Task.CompletedTask;
      }

      return BackgroundTask.Run(TaskPriority.high, () =>
      {
        try
        {
          KlvLocalDataSetItem klv = null;
          var metadata = new MetadataInfo(attributes, Width, Height);

          // VMTI
          if (IsKLVParsingEnabled)
          {
            KlvLocalDataSetParser parser = KlvParserDictionary.GetParser(KlvParserDictionary.Klv0903ParserKey);
            // VMTI parsing is skipped when the dictionary returns no parser for this key.
            if (parser != null)
            {
              // Only attributes with identifier 0x22E (the VMTI local set) are wrapped as tag 74 and parsed as VMTI.
              // Each bad item is logged and skipped.
              foreach (MetadataAttribute a in attributes.Where(attribute => attribute.Identifier == AvDLL.MetaDataUID.UID_VMTI_LOCAL_DATASET))
              {
                try
                {
                  // klv ends up referring to the last VMTI attribute, and only that item's decoded
                  // value is published below.
                  klv = new KlvLocalDataSetItem(KlvParserDictionary.Klv0601ParserKey, (ushort)74, a.Value as byte[]);
                  parser.Parse(klv);
                }
                catch (KlvParsingException ke)
                {
                  EventLog.Write(EventLog.EventType.Warning, string.Format("VMTI Parsing Exception: {0} at {1}.", ke.Message, ElapsedTime));
                }
              }
            }
          }

          try
          {
            // Valid metadata updates the camera transform first, so special values can be derived
            // from it. Errors here are ignored so the metadata is still published.
            if (metadata.IsValid)
            {
              CameraTransform.UpdateParameters(metadata.CameraTransformParams);
              metadata.TryPopulateSpecialValues(CameraTransform);
            }
            else
            {
              metadata.TryPopulateSpecialValues();
            }
          }
          catch { }

          if (!StartTimestamp.HasValue)
          {
            StartTimestamp = metadata.Timestamp;
          }
          // MISBMetadata is replaced before listeners are notified.
          OnMetadataReceived(MISBMetadata = metadata);

          if (klv?.DecodedValue is KlvDataSet klvDataSet)
          {
            // A decoded data set counts as an arrival for the VMTI timer.
            _vmtiRefreshTimer.Reset(PlaybackState == PlaybackState.Playing);
            OnKLVDataSetReceived(VMTIMetadata = klvDataSet);
          }
        }
        finally
        {
          _processingMISB = 0;
        }
      }, BackgroundProgressor.None);
    }

    /// <summary>
    /// Parses the raw buffer as a Universal Data Set and publishes any decoded data set.
    /// _receivedKLV is read inside the task, so it sees the newest buffer at that moment and
    /// returns when the timer has cleared it.
    /// </summary>
    protected internal Task ProcessKLV()
    {
      if (1 == Interlocked.CompareExchange(ref _processingKLV, 1, 0))
      {
        return Task.CompletedTask;
      }

      return BackgroundTask.Run(TaskPriority.high, () =>
      {
        try
        {
          if (_initializationState != InitializationState.Complete || _receivedKLV == null || _receivedKLV.Length == 0)
          {
            return;
          }

          // Universal Metadata Set KLV
          KlvParser.ParseUniversalDataSetItem(_receivedKLV, out KlvUniversalDataSetItem uni);

          if (uni.DecodedValue is KlvDataSet klvDataSet)
          {
            _vmtiRefreshTimer.Reset(PlaybackState == PlaybackState.Playing);
            OnKLVDataSetReceived(VMTIMetadata = klvDataSet);
          }
        }
        catch(KlvParsingException ke)
        {
          EventLog.Write(EventLog.EventType.Warning, string.Format("Parsing Exception: {0} at {1}.", ke.Message, ElapsedTime));
        }
        finally
        {
          _processingKLV = 0;
        }
      }, BackgroundProgressor.None);
    }

    /// <summary>
    /// Drops the raw KLV buffer and publishes an empty VMTI structure, so VMTI data disappears when
    /// updates stop or after a seek that brings none. It runs on a timer thread.
    /// </summary>
    private void OnVMTIRefreshTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      _receivedKLV = null;

      Klv0903Parser.Klv0903VMTIStruct emptyVMTIStruct;

      Klv0903Parser.Klv0903VMTIStruct dataSet = emptyVMTIStruct = KlvParser.EmptyVMTIStruct;
      KlvDataSet value = dataSet;
      VMTIMetadata = emptyVMTIStruct;

      OnKLVDataSetReceived(value);
    }

    #endregion IParsedReceiver

    #region IStateReceiver
    public void Receive(AvDLL.PlaybackState state)
    {
      // During Configuring every state except Stopped is ignored. Stopped releases the first wait
      // and is then handled like any other state.
      if (_initializationState == InitializationState.Configuring)
      {
        if (state == AvDLL.PlaybackState.Stopped)
        {
          _continueInitialization.Set();
        }
        else
        {
          return;
        }
      }

      BackgroundTask.Run(async () =>
      {
        // When playback ends or stops, an unsynced video resets its camera and is stopped. Either
        // way it ends with Pause, which resets the rate and raises a Pause event.
        if (state.HasFlag(AvDLL.PlaybackState.Stop) || state.HasFlag(AvDLL.PlaybackState.EndOfFile))
        {
          if (!IsSynced)
          {
            await CameraTransform.Reset();
            Stop();
          }
          Pause();
        }
        else
        {

          // Flags are checked in priority order: Disconnected, Stopped, Paused, then Forward or
          // Reverse. Any other combination leaves PlaybackState unchanged.
          if (state.HasFlag(AvDLL.PlaybackState.Disconnected))
          {
            PlaybackState = PlaybackState.Disconnected;
          }
          else if (state.HasFlag(AvDLL.PlaybackState.Stopped))
          {
            PlaybackState = PlaybackState.Stopped;
          }
          else if (state.HasFlag(AvDLL.PlaybackState.Paused))
          {
            PlaybackState = PlaybackState.Paused;
          }
          else if (state.HasFlag(AvDLL.PlaybackState.Forward) || state.HasFlag(AvDLL.PlaybackState.Reverse))
          {
            PlaybackState = PlaybackState.Playing;
          }

          // Listeners get state changes only after initialization and only when this video is not
          // synced.
          if (_initializationState == InitializationState.Complete && !IsSynced)
          {
            OnStateReceived(PlaybackState);
          }

          if (VideoType == VideoType.Stream)
          {
            // Live Stream went offline, but we are still open to it
            if (state.HasFlag(AvDLL.PlaybackState.Disconnected))
            {
              // Reconnect to the stream
              VideoPaneViewModel videoPaneVM = FullMotionVideoModule.Current.GetVideoPaneVM(this);
              // Reconnects only while a video pane is open for this video. A failed or cancelled
              // reconnect shows the error (unless cancelled), marks the feed inactive and closes
              // the pane on the UI dispatcher.
              if (videoPaneVM != null)
              {
                try
                {
                  await Reconnect();
                }
                catch (VideoConnectionException ex)
                {
                  if (!ex.UserCancelled)
                  {
                    // Error
                    DialogManager.ShowMessageBox(ex.ErrorMessage, ex.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                  }

                  // Unsubscribe
                  FeedManager.FeedManager.Instance.Value.SetInactive(this);

                  // Close window
                  System.Windows.Application.Current.Dispatcher.Invoke(new Action(videoPaneVM.Close));
                }
              }
            }
          }
        }
      });
    }

    /// <summary>
    /// Reloads only when the player reports Disconnected. It makes up to 5 load attempts, each
    /// given 5000 as its last argument, with a 300 ms pause between them, and checks cancellation
    /// after each failure. Success re-reads the tracks and map settings, with frame dropping
    /// defaulting to true here. Play is called whether or not a reload happened.
    /// </summary>
    private async Task Reconnect()
    {
      if (1 == Interlocked.CompareExchange(ref _reconnecting, 1, 0))
      {
        return;
      }

      try
      {
        if (Player.State.HasFlag(AvDLL.PlaybackState.Disconnected))
        {
          Stop();

          var caption = string.Format(FMVNotificationResources.ReconnectingStreamCaption, SourceURI.OriginalString);

          using (var cps = new CancelableProgressorSource(caption, FMVNotificationResources.ReconnectingStreamCanceled))
          {
            var connected = await QueuedTask.Run(() =>
            {
              for (int i = 0; i < 5; i++)
              {
                // Try load. If true, reconnection is successful. Break.
                if (Player.Load(SourceURI.OriginalString, false, false, 5000))
                {
                  return true;
                }

                // Exit task if cancel is requested.
                if (cps.CancellationTokenSource.IsCancellationRequested)
                {
                  return false;
                }

                Thread.Sleep(300); // Sleep the background thread for 300ms.
              }

              return false;
            }, cps.Progressor);

            var cancelled = cps.CancellationTokenSource.IsCancellationRequested;

            // Metadata will need to be reloaded for live streams.
            if (!connected || cancelled)
            {
              // Failure drops the metadata, so it is rebuilt after a later connection, and throws
              // with the cancel flag set for the caller.
              MISBMetadata = null;
              var message = FMVNotificationResources.InvalidAddress + Environment.NewLine + Environment.NewLine + Name;
              throw new VideoConnectionException("Reconnect did not complete", null, null, message, cancelled);
            }

            foreach (var track in Player.TrackInfo)
            {
              switch (track.Type)
              {
                case TrackType.Video:
                  HasVideo = true;
                  break;
                case TrackType.KLV:
                  HasMetadata = true;
                  break;
              }
            }

            SetFrameDrop(
              Convert.ToBoolean(await FMVWorkspace.GetPropertyAsync(AssociatedMap.URI, Constants.Key_IsFrameDroppingEnabled) ?? true));
            SetBufferLength(
              Convert.ToInt32(await FMVWorkspace.GetPropertyAsync(AssociatedMap.URI, Constants.Key_BufferLength) ?? 90));
          }
        }

        Player.Play();
      }
      finally
      {
        _reconnecting = 0;
      }
    }

    /// <summary>
    /// Returns at once when already disposed. Otherwise the base releases its resources, and the
    /// VMTI timer is detached and closed so it stops firing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      base.Dispose(disposing);

      _vmtiRefreshTimer.Elapsed -= OnVMTIRefreshTimerElapsed;
      _vmtiRefreshTimer.Close();
    }

    #endregion IStateReceiver
  }
}
