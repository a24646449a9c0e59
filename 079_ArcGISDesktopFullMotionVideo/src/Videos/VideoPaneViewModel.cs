/*
 * Hosts a full motion video player in a pane that also presents itself as a map pane. A pane is
 * built either from a live Video or from a saved CIMGenericView when a project reopens; in the
 * saved case, InitializeAsync rebuilds the Video from its stored map member and replays the saved
 * player settings. ViewState writes those settings back under the same property keys that
 * InitializeAsync reads. ContinueConstruction is the shared step that builds the VideoViewModel,
 * caption, map URI and map member, so _video must be set before it runs. Activation and closing
 * raise events that carry the pane instance ID.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
  internal class VideoPaneViewModel : TOCActiveMapViewProviderPane, IMapPane
  {
    private Video _video;

    /// <summary>
    /// Saved view this pane was restored from; it stays null when the pane is built from a live
    /// Video.
    /// </summary>
    private CIMGenericView _cimVideoPaneView;

    private const string PaneTypeId = "esri_fullmotionvideo_playerPane";

    /// <summary>
    /// Map member for the video, taken from the standalone video lookup on restore or found by ID
    /// in ContinueConstruction; its URI becomes ViewableObjectPath in ViewState.
    /// </summary>
    private MapMember _mapMember;

    private VideoViewModel _videoViewModel;

    /// <summary>
    /// Restore constructor: all work waits for InitializeAsync because loading the map member is
    /// asynchronous.
    /// </summary>
    public VideoPaneViewModel(CIMGenericView cimView) : base(cimView)
    {
      _cimVideoPaneView = cimView;
    }

    /// <summary>
    /// Live constructor: ContinueConstruction runs at once, so the video's ShortName and
    /// InternalMapMemberID must already be valid.
    /// </summary>
    public VideoPaneViewModel(Video video) : base(null)
    {
      _video = video;
      ContinueConstruction();
    }

    /// <summary>
    /// Always true, since nothing assigns it after this.
    /// </summary>
    private bool _secondary = true;

    public override bool Secondary
    {
      get { return _secondary; }
    }

    protected override async Task InitializeAsync()
    {
      // Only the restore path enters here; a pane built from a live Video already has _video and
      // skips straight to the base initialization.
      if (_video == null && _cimVideoPaneView != null && !String.IsNullOrEmpty(_cimVideoPaneView.ViewableObjectPath))
      {
        IInternalMappingModule mapModule = FullMotionVideoModule.MappingInternal;
        _mapMember = await mapModule.GetStandaloneVideoAsync(FullMotionVideoModule.CurrentProjectID, _cimVideoPaneView.ViewXML, _cimVideoPaneView.ViewableObjectPath);
        int mapMemberId = ((IInternalMapMember)_mapMember).ID;
        MapViewInternal mapView = mapModule.GetMapViews(mapModule.FindMap(_cimVideoPaneView.ViewXML)).FirstOrDefault(mv => mv.MapURI == _cimVideoPaneView.ViewXML);

        CIMVideoDataConnection videoDataCon = ((IInternalMapMember)_mapMember).DataConnection as CIMVideoDataConnection;

        try
        {
          // If building or initializing the Video throws, the URI is reported as an invalid UDP
          // address and the pane stays without a video, so ViewState keeps returning the saved
          // view unchanged.
          _video = new Video(videoDataCon.URI, mapMemberId, mapView);
          await _video.InitializeAsync();
        }
        catch (Exception)
        {
          GeneralUtil.UDPAddressIsInvalidMessage(videoDataCon.URI);
          _video = null;
          return;
        }

        // The pane ID is stamped on the video before registration, because ViewState compares the
        // selected video's PaneInstanceID with this pane's InstanceID.
        _video.PaneInstanceID = PaneInstanceID;
        await SetMapURI(_cimVideoPaneView.ViewXML);

        //If saved state elapsed time, move video
        if (_cimVideoPaneView.ViewProperties.TryGetValue("elapsedTime", out object obj))
        {
          // Elapsed time is saved in milliseconds, so a stored 90500 seeks to 1 minute 30.5
          // seconds.
          _video.VideoController.SeekTo(TimeSpan.FromMilliseconds(Convert.ToDouble(obj)), false);
        }

        //If saved state is primary color, switch color.
        if (_cimVideoPaneView.ViewProperties.TryGetValue("primaryColor", out obj))
        {
          _video.CIMColor = CIMColor.GetColorObject(obj as String);
        }

        if (_cimVideoPaneView.ViewProperties.TryGetValue("forwardTimeIncrement", out obj))
        {
          // Increments are saved as whole seconds, because ViewState truncates TotalSeconds to
          // int, so 2.7 seconds restores as 2; Convert.ToInt16 throws above 32767.
          _video.VideoController.StepForwardTimeIncrement = new TimeSpan(0, 0, 0, Convert.ToInt16(obj));
        }

        if (_cimVideoPaneView.ViewProperties.TryGetValue("backwardTimeIncrement", out obj))
        {
          _video.VideoController.StepBackwardTimeIncrement = new TimeSpan(0, 0, 0, Convert.ToInt16(obj));
        }

        if (_cimVideoPaneView.ViewProperties.TryGetValue("windowWidth", out obj))
        {
          _video.VideoWindowWidth = Convert.ToDouble(obj);
        }

        if (_cimVideoPaneView.ViewProperties.TryGetValue("windowHeight", out obj))
        {
          _video.VideoWindowHeight = Convert.ToDouble(obj);
        }

        if (_cimVideoPaneView.ViewProperties.TryGetValue("playbackRate", out obj))
        {
          _video.VideoController.Rate = Convert.ToDouble(obj);
        }

        if (_cimVideoPaneView.ViewProperties.TryGetValue("playerState", out obj))
        {
          // The stored value is unboxed straight to the enum; any state not listed falls through
          // to Stop.
          switch ((VideoPlayerState) obj)
          {
            case VideoPlayerState.Playing:
              _video.VideoController.Play();
              break;
            case VideoPlayerState.Paused:
              _video.VideoController.Pause();
              break;
            case VideoPlayerState.FastForward:
              _video.VideoController.FastForward();
              break;
            case VideoPlayerState.FastReverse:
              _video.VideoController.FastReverse();
              break;
            case VideoPlayerState.SlowForward:
              _video.VideoController.SlowForward();
              break;
            case VideoPlayerState.SlowReverse:
              _video.VideoController.SlowReverse();
              break;
            default:
              _video.VideoController.Stop();
              break;
          }
        }

        // Runs after the player settings are applied; the keyframes step below must follow it,
        // because _videoViewModel is still null before this call.
        ContinueConstruction();

        //If saved state keyframesonly, enable or disable.
        if (_cimVideoPaneView.ViewProperties.TryGetValue("keyframesOnly", out obj))
        {
          bool keyFramesOnly = Convert.ToBoolean(obj);
          _videoViewModel.KeyFramesOnlyEnabled = keyFramesOnly;
          _video.VideoController.KeyFrameOnly(keyFramesOnly);
        }

        // Registers the restored video with the host's video list so it can be selected below.
        FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.AddVideo(_video, this);

        // If saved state has the selected video, select it
        if (_cimVideoPaneView.ViewProperties.TryGetValue("selectedVideo", out obj))
        {
          if (Convert.ToBoolean(obj))
          {
            FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.SelectedVideo = _video;
          }
        }
      }

      // Runs for both construction paths, including a failed restore.
      await base.InitializeAsync();
    }

    protected override async Task UninitializeAsync()
    {
      // Null when a restore failed before ContinueConstruction ran.
      if (_videoViewModel != null)
      {
        _videoViewModel.RemoveVideoMetadataGraphics();
        _videoViewModel.Dispose();
      }

      await base.UninitializeAsync();
    }

    public uint PaneInstanceID
    {
      get { return InstanceID; }
    }

    public event EventHandler<uint> OnVideoPaneClosing;

    public event EventHandler<uint> OnVideoPaneActivate;

    public VideoViewModel VideoViewModel
    {
      get { return _videoViewModel; }
      set
      {
        SetProperty(ref _videoViewModel, value, () => VideoViewModel);
      }
    }

    /// <summary>
    /// When MapURI is empty, it falls back to the active map view's URI; that call is not awaited
    /// here.
    /// </summary>
    private void ContinueConstruction()
    {
      VideoViewModel = new VideoViewModel(_video);

      Caption = _video.ShortName;

      if (string.IsNullOrEmpty(MapURI))
      {
        SetMapURI(FullMotionVideoModule.FullMotionVideoHost.GetActiveMapView().MapURI);
      }

      if (_mapMember == null)
      {
        //Find video member in map using its ID.
        var members = ((IInternalMap)FullMotionVideoModule.ActiveMapView.Map).FindStandaloneVideos(_video.ShortName);
        _mapMember = members.First(member => ((IInternalMapMember)member).ID == _video.InternalMapMemberID);
      }

      // Makes the framework treat this pane as a map pane type.
      Impersonate(ArcGIS.Desktop.Mapping.Constants.MapPaneTypeId);
    }

    public static VideoPaneViewModel CreatePane(CIMGenericView videoView)
    {
      if (videoView == null)
      {
        return null;
      }

      // The framework passes this argument array to the constructor that takes a CIMGenericView.
      return FrameworkApplication.Panes.Create(PaneTypeId, new object[] { videoView }) as VideoPaneViewModel;
    }

    public static VideoPaneViewModel CreatePane(Video video)
    {
      if (video == null)
        return null;

      VideoPaneViewModel vpvm = FrameworkApplication.Panes.Create(PaneTypeId, new object[] { video }) as VideoPaneViewModel;
      // The pane ID is stamped on the video so later lookups by pane can find it.
      video.PaneInstanceID = vpvm.InstanceID;
      return vpvm;
    }

    protected void RaiseVideoPaneActivate(uint e)
    {
      OnVideoPaneActivate?.Invoke(this, e);
    }

    protected void RaiseVideoPaneClosing(uint e)
    {
      OnVideoPaneClosing?.Invoke(this, e);
    }

    public override CIMView ViewState
    {
      get
      {
        // With no video, for example after a failed restore, the original saved view is handed
        // back so the project keeps its settings.
        if (_video == null)
        {
          return _cimVideoPaneView;
        }

        CIMGenericView cimView = new CIMGenericView
        {
          ViewType = PaneTypeId,
          ViewXML = MapURI ?? string.Empty,
          ViewProperties = new System.Collections.Generic.Dictionary<string, object>(),
          InstanceID = (int)InstanceID
        };

        // These keys mirror the ones read in InitializeAsync; renaming one here without the other
        // silently drops that setting on reload.
        cimView.ViewProperties.Add("elapsedTime", _video.VideoController.ElapsedTime.TotalMilliseconds);
        cimView.ViewProperties.Add("primaryColor", _video.CIMColor.ToXml());
        cimView.ViewProperties.Add("forwardTimeIncrement", (int)_video.VideoController.StepForwardTimeIncrement.TotalSeconds);
        cimView.ViewProperties.Add("backwardTimeIncrement", (int)_video.VideoController.StepBackwardTimeIncrement.TotalSeconds);
        cimView.ViewProperties.Add("playbackRate", _video.VideoController.Rate);
        // Relies on _videoViewModel being set, which ContinueConstruction guarantees once _video
        // exists.
        cimView.ViewProperties.Add("keyframesOnly", _videoViewModel.KeyFramesOnlyEnabled);
        cimView.ViewProperties.Add("windowWidth", _video.VideoWindowWidth);
        cimView.ViewProperties.Add("windowHeight", _video.VideoWindowHeight);
        cimView.ViewProperties.Add("playerState", _video.VideoController.VideoPlayerState);

        // The key is added only when true, so its absence on reload means the video is not
        // selected.
        if (FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.SelectedVideo.PaneInstanceID == InstanceID)
        {
          cimView.ViewProperties.Add("selectedVideo", true);
        }

        if (_mapMember != null)
        {
          cimView.ViewableObjectPath = _mapMember.URI;
        }

        // The built view is also stored in the base class field before it is returned.
        _cimView = cimView;
        return cimView;
      }
    }

    /// <summary>
    /// Callers through IMapPane get null; the pane's state is only given through the override
    /// above.
    /// </summary>
    CIMMapView IMapPane.ViewState => null;

    #region Overrides

    /// <summary>
    /// The activate event fires on both activation and deactivation, while the player open state
    /// follows the active flag.
    /// </summary>
    protected override void OnActivate(bool active)
    {
      base.OnActivate(active);
      // Notify the list that the video activated
      RaiseVideoPaneActivate(PaneInstanceID);

      if (active)
        FrameworkApplication.State.Activate("esri_fullmotionvideo_videoPlayerOpenState");
      else
        FrameworkApplication.State.Deactivate("esri_fullmotionvideo_videoPlayerOpenState");
    }

    protected override void OnClosing(Desktop.Framework.Events.CancelRoutedEventArgs e)
    {
      // Listeners are notified before the base class processes the close.
      RaiseVideoPaneClosing(PaneInstanceID);
      base.OnClosing(e);
    }

    /// <summary>
    /// These overrides only forward to the base class.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
    }

    protected override void OnDocked()
    {
      base.OnDocked();
    }

    protected override void OnFloated()
    {
      base.OnFloated();
    }

    protected override void OnHidden()
    {
      base.OnHidden();
    }

    #endregion Overrides

    /// <summary>
    /// Explicit IMapPane members forward to the base caption and map view.
    /// </summary>
    string IMapPane.Caption { get => base.Caption; set => base.Caption = value; }
    MapView IMapPane.MapView => base.MapView;
  }
}
