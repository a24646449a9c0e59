/*
 * Runs a secondary video player pane. It loads a video, shows its frames with image enhancement,
 * and keeps map-linked overlays, the north arrow and recording or export state in step with
 * playback and mouse input. InitializeAsync loads the video and registers it with
 * FullMotionVideoModule. It then pushes the current frame and metadata once by hand and subscribes
 * to frame, state, metadata and KLV events; UninitializeAsync stops recordings and graphics
 * managers before unsubscribing. The Video property is shared state that is swapped for a loaded
 * video after initialization and for a buffered copy during live-stream review. Mouse input
 * arrives through RelayCommands and goes to the bounding-box utility, pan/zoom or the active tool
 * graphics manager. Each toggle's Invoke method reads its flag as the requested state, tries to
 * apply it and stores the outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using MetadataInfo = ArcGIS.Desktop.FullMotionVideo.Metadata.MetadataInfo;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Core.Threading.Tasks;
using CybeRixColor = ArcGIS.Core.CIM.CIMColor;
using FMVFeedManager = ArcGIS.Desktop.FullMotionVideo.FeedManager.FeedManager;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using System.IO.Packaging;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Diagnostics.Eventing.Reader;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Internal.Core;
using AvDLL;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.FullMotionVideo
{
    /// <summary>
    /// Pane view model that owns one Video plus seven graphics managers, each built with a
    /// reference back to this pane. It also owns a playback view model, a pan/zoom helper, a
    /// bounding-box helper and an object tracker, which the managers and commands consult.
    /// </summary>
    internal class VideoPaneViewModel : TOCActiveMapViewProviderPane, IVideoPane
    {
        #region Constants

        /// <summary>
        /// The same identifier registers the dock behavior, creates panes in CreatePane and is
        /// written as ViewType in ViewState, so all three stay consistent.
        /// </summary>
        internal const string PaneTypeId = "esri_fullmotionvideo_playerPane";

        /// <summary>
        /// Fraction of the smaller view dimension used as the north arrow size; for a 1280 x 720
        /// view the arrow size is 0.10 * 720 = 72.
        /// </summary>
        private const double NorthArrowScaleFactor = 0.10;
        /// <summary>
        /// One degree of latitude is roughly 111 km, so 0.000009 degrees is about one meter;
        /// CalcuNorthArrowTransform offsets the frame center by this amount to find the north and
        /// east directions.
        /// </summary>
        private const double ApproxOneMeterInDegrees = 0.000009;

        /// <summary>
        /// These keys are written by ViewState and read back in InitializeAsync, so renaming one on
        /// only one side silently drops that setting on reload.
        /// </summary>
        private const string CIMPropsKey_EnhancementBrightness = "brightness";
        private const string CIMPropsKey_EnhancementGamma = "gamma";
        private const string CIMPropsKey_EnhancementContrast = "contrast";
        private const string CIMPropsKey_EnhancementSaturation = "saturation";
        private const string CIMPropsKey_EnhancementInvert = "invert";

        #endregion

        #region Fields

        /// <summary>
        /// A single generator shared by every pane, created in the static constructor, supplies a
        /// random color when the standalone video has none.
        /// </summary>
        private static readonly Random RandomColorSeed;

        /// <summary>
        /// Kept in the pane and exposed through WindowState for binding; the shown code only reads
        /// and writes it through that property.
        /// </summary>
        private VideoPlayerWindowState _windowState = VideoPlayerWindowState.Unknown;
        private CybeRixColor _videoColor = CybeRixColor.NoColor();
        /// <summary>
        /// True while the map's time slider is tied to this video; SyncMapTimeToVideo toggles it
        /// and Video_OnMetadataReceived uses it to move map time.
        /// </summary>
        private bool _isSyncMapTimeToVideoEnabled;
        
        /// <summary>
        /// Created in InitializeQuickLaunchCommands and disconnected in
        /// UninitializeQuickLaunchCommands.
        /// </summary>
        private RelayCommand _enableSyncMapTimeToVideoCmd;
        /// <summary>
        /// The mouse commands are all created in InitializeMouseCommands during construction and
        /// disconnected in UninitializeMouseCommands during teardown.
        /// </summary>
        private RelayCommand _mouseLeftButtonUpCmd;
        private RelayCommand _mouseLeftButtonDownCmd;
        private RelayCommand _mouseMoveCmd;
        private RelayCommand _mouseWheelCmd;
        private RelayCommand _mouseLeaveCmd;
        private RelayCommand _mouseEnterCmd;
        private RelayCommand _finalizeMouseMoveCmd;
        private RelayCommand _finalizeMouseWheelCmd;

        /// <summary>
        /// Cursor chosen by the active tool or bounding-box mode; null means no tool cursor, and
        /// SetMouseCursor then falls back to the pan cursor when zoomed or to the default when not.
        /// </summary>
        private Cursor _toolCursor;
        /// <summary>
        /// Backing field for the bound MouseCursor, which SetMouseCursor rewrites on most mouse
        /// events.
        /// </summary>
        private Cursor _mouseCursor;

        /// <summary>
        /// Relative pack URIs into the resources assembly, resolved by GetCursor through
        /// Application.GetResourceStream.
        /// </summary>
        private static readonly string PanCursor = @"/ArcGIS.Desktop.Resources;component/Cursors/Pan.cur";
        private static readonly string DragCursor = @"/ArcGIS.Desktop.Resources;component/Cursors/PanDrag.cur";

        // ReSharper disable ConvertToLambdaExpression - Using lambdas will break cursor concurrency
        private static readonly Lazy<Cursor> CachedPanCursor = new Lazy<Cursor>(() => { return GetCursor(PanCursor); });
        /// <summary>
        /// Lazy defers loading each cursor file until it is first needed and then reuses the same
        /// Cursor instance for all panes.
        /// </summary>
        private static readonly Lazy<Cursor> CachedDragCursor = new Lazy<Cursor>(() => { return GetCursor(DragCursor); });
        // ReSharper restore ConvertToLambdaExpression

        private CancellationTokenSource _initializationCTS;
        /// <summary>
        /// Latest decoded frame image, replaced on each FrameReceived event and on each live-stream
        /// review swap.
        /// </summary>
        private WriteableBitmap _frame;
        /// <summary>
        /// Shader effect taken from the video in SubscribeVideo and set to null in
        /// UnsubscribeVideo; saved brightness, gamma, contrast, saturation and invert are applied
        /// to it.
        /// </summary>
        private ImageEnhancementShaderEffect _enhancement;
        /// <summary>
        /// Solid brush in the video color, rebuilt whenever VideoColor changes.
        /// </summary>
        private Brush _northArrowBrush;
        /// <summary>
        /// Frozen transform placing the north arrow, recomputed by UpdateNorthArrowTransform.
        /// </summary>
        private Transform _northArrowTransform;
        private bool _isDisplayNorthArrowEnabled;

        /// <summary>
        /// One entry per point of NorthArrowGraphicPoints; both arrays hold 15 entries and must
        /// stay the same length.
        /// </summary>
        public static readonly byte[] NorthArrowGraphicPointtypes = new byte[] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        /// <summary>
        /// Arrow outline in unit coordinates, with x and y between -0.5 and 0.5 around the origin.
        /// The point (0, -0.5) sits between (-0.2, -0.25) and (0.2, -0.25).
        /// CalcuNorthArrowTransform scales the shape by the arrow size and moves it into place.
        /// </summary>
        public static readonly System.Drawing.PointF[] NorthArrowGraphicPoints = new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(-0.025f, 0.5f),
            new System.Drawing.PointF(-0.025f, 0.025f),
            new System.Drawing.PointF(-0.5f, 0.025f),
            new System.Drawing.PointF(-0.5f, -0.025f),
            new System.Drawing.PointF(-0.025f, -0.025f),
            new System.Drawing.PointF(-0.025f, -0.3f),
            new System.Drawing.PointF(-0.2f, -0.25f),
            new System.Drawing.PointF(0f, -0.5f),
            new System.Drawing.PointF(0.2f, -0.25f),
            new System.Drawing.PointF(0.025f, -0.3f),
            new System.Drawing.PointF(0.025f, -0.025f),
            new System.Drawing.PointF(0.5f, -0.025f),
            new System.Drawing.PointF(0.5f, 0.025f),
            new System.Drawing.PointF(0.025f, 0.025f),
            new System.Drawing.PointF(0.025f, 0.5f)
        };

        /// <summary>
        /// These flags are bound toggles. Their Invoke methods reconcile them with what the video
        /// actually enabled, and StopAllRecording resets the recording ones to false.
        /// </summary>
        private bool _isAutomaticFollowingEnabled;
        private bool _isMetadataToCSVEnabled;
        private bool _isExportFramesEnabled;
        private bool _isRecordVideoEnabled;
        private bool _isExportSegmentEnabled;
        private bool _isRecordSegmentsEnabled;
        private bool _isReviewLiveStreamEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once for the type. It registers an always-visible secondary dock behavior only if
        /// none is registered yet, so an existing setting is kept.
        /// </summary>
        static VideoPaneViewModel()
        {
            // Created here rather than per pane so that panes created in quick succession do not
            // share a time-based seed.
            RandomColorSeed = new Random();

            if (SecondaryPaneHelper.GetSecondaryPaneDockBehavior(PaneTypeId) == null)
                SecondaryPaneHelper.SetSecondaryPaneDockBehavior(PaneTypeId, SecondaryPaneDockBehavior.AlwaysVisible, true);
        }

        /// <summary>
        /// Builds a pane for a Video that already exists; passing null to the base means there is
        /// no saved view, so InitializeAsync skips restoring enhancement settings.
        /// </summary>
        public VideoPaneViewModel(Video video)
            : base(null)
        {
            Video = video;

            CompleteConstruction();
        }

        /// <summary>
        /// Builds a pane from a saved view. The empty Video is filled in later when InitializeAsync
        /// passes _cimView to Video.InitializeAsync.
        /// </summary>
        public VideoPaneViewModel(CIMGenericView cimView)
            : base(cimView)
        {
            Video = new Video();

            CompleteConstruction();
        }

        /// <summary>
        /// Docked and Floating describe the player window; Unknown is the starting value of
        /// _windowState.
        /// </summary>
        internal enum VideoPlayerWindowState { Docked, Floating, Unknown }

        #endregion

        #region Properties

        /// <summary>
        /// Created once per pane; SubscribeVideo points it at the current Video and
        /// UninitializeAsync disposes it.
        /// </summary>
        public VideoPlaybackViewModel VideoPlaybackVM { get; private set; } = new VideoPlaybackViewModel();

        public VideoPanZoomUtility VideoPanZoomUtility { get; private set; } = new VideoPanZoomUtility();

        public BoundingBoxUtility BoundingBoxUtility { get; } = new BoundingBoxUtility();

        public VideoObjectTracker VideoObjectTracker { get; private set; } = new VideoObjectTracker();

        /// <summary>
        /// Envelope used by automatic following; it starts as All and is overwritten with Video or
        /// Frame by InvokeZoomToVideo and InvokeZoomToFrame.
        /// </summary>
        internal VideoEnvelopeType AutomaticFollowingET = VideoEnvelopeType.All;

        #endregion

        #region Methods

        /// <summary>
        /// Shared by both constructors. It builds the commands first and then the graphics
        /// managers, so the managers exist before any property setter such as VideoColor uses them.
        /// </summary>
        private void CompleteConstruction()
        {
            InitializeMouseCommands();
            InitializeQuickLaunchCommands();

            VideoGraphicsManager = new VideoGraphicsManager(this);
            MetadataGraphicsManager = new MetadataGraphicsManager(this);
            FeatureGraphicsManager = new FeatureGraphicsManager(this);
            SketchingGraphicsManager = new SketchingGraphicsManager(this);
            VMTIGraphicsManager = new VMTIGraphicsManager(this);
            TrackerGraphicsManager = new TrackerGraphicsManager(this);
            MeasurementGraphicsManager = new MeasurementGraphicsManager(this);
        }

        /// <summary>
        /// Attaches this pane's handlers to the current Video and tracker. Calls must pair with
        /// UnsubscribeVideo around a Video swap, or the old video keeps raising events into this
        /// pane.
        /// </summary>
        private void SubscribeVideo()
        {
            // The enhancement effect belongs to the Video, so it is re-read whenever the pane
            // binds to a different Video.
            ImageEnhancement = Video.ImageEnhancement;

            Video.PropertyChanged += Video_PropertyChanged;
            Video.FrameReceived += Video_OnFrameReceived;
            Video.StateReceived += Video_OnStateReceived;
            Video.MetadataReceived += Video_OnMetadataReceived;
            Video.KLVDataSetReceived += Video_OnKLVDataSetReceived;

            VideoObjectTracker.TrackerDataUpdated += OnTrackerDataUpdated;
            VideoObjectTracker.TrackerActivationChanged += OnTrackerActivationChanged;

            // The playback view model and metadata graphics manager follow the same Video and are
            // bound here in the same step.
            VideoPlaybackVM.Subscribe(Video);
            MetadataGraphicsManager.SubscribeVideo();
        }

        /// <summary>
        /// Mirror of SubscribeVideo; the null check makes it a no-op when no Video is set.
        /// </summary>
        private void UnsubscribeVideo()
        {
            if (Video == null)
                return;

            ImageEnhancement = null;

            Video.PropertyChanged -= Video_PropertyChanged;
            Video.FrameReceived -= Video_OnFrameReceived;
            Video.StateReceived -= Video_OnStateReceived;
            Video.MetadataReceived -= Video_OnMetadataReceived;
            Video.KLVDataSetReceived -= Video_OnKLVDataSetReceived;

            VideoObjectTracker.TrackerDataUpdated -= OnTrackerDataUpdated;
            VideoObjectTracker.TrackerActivationChanged -= OnTrackerActivationChanged;

            // Passing null to Subscribe detaches the playback view model from the video.
            VideoPlaybackVM.Subscribe(null);
            MetadataGraphicsManager.UnsubscribeVideo();
        }

        /// <summary>
        /// Initialization order: base setup, Video.InitializeAsync, map URI, then an asynchronous
        /// load that may replace Video with a LoadedVideo. Registration with the module follows,
        /// then the first frame and metadata, event subscription, pan/zoom sizing, the tool, saved
        /// enhancement values and the active-tool subscription.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // A LicenseException ends initialization quietly and leaves the pane open. Any other
            // failure marks the feed inactive and closes the pane.
            try
            {
                // _cimView is null for panes built from a Video, which the Video's own
                // InitializeAsync receives as given.
                if (!await Video.InitializeAsync(_cimView))
                    throw new InvalidOperationException("The video has not been properly created");

                Impersonate("esri_mapping_mapPane");

                // Backup to find a map view on this video's map
                if (String.IsNullOrEmpty(MapURI) && Video.AssociatedMap.URI is string uri)
                    await SetMapURI(uri);

                // The current Video is captured before loading because the Video property may be
                // replaced once the load finishes.
                Video video = Video;
                // OnClosing cancels this source while the load is running; it is set to null after
                // a successful registration, so a later close pauses playback instead.
                _initializationCTS = new CancellationTokenSource();

                // The load is started before the caption and color are set and awaited afterwards,
                // so those steps overlap with loading.
                var initTask = LoadedVideo.LoadAsync(video, _initializationCTS);

                Caption = Video.Name;
                // Assigning VideoColor runs its setter, which pushes the color to the standalone
                // video, the graphics managers and the north arrow brush.
                VideoColor = Video.StandaloneVideo.Color ?? ColorHelper.RandomRGB(RandomColorSeed);

                var initializedVideo = await initTask;

                // The loaded result is adopted only if it is a LoadedVideo and the pane is not
                // already closing.
                if (initializedVideo is LoadedVideo loadedVideo && !IsClosing)
                    Video = loadedVideo;

                // Success needs a LoadedVideo that the module accepts for this pane. Otherwise a
                // closing pane returns quietly, and any other case throws into the catch below,
                // which closes the pane.
                if (Video is LoadedVideo loaded && FullMotionVideoModule.Current.UpdateVideo(Video, this))
                {
                    _initializationCTS = null;

                    UpdateMetadataViewer();
                    // The current frame and metadata are pushed by hand before subscribing, so the
                    // pane shows the video's state without waiting for the next event.
                    Video_OnFrameReceived(Video, null);
                    Video_OnMetadataReceived(Video, Video.MISBMetadata);
                    SubscribeVideo();

                    FMVFeedManager.Instance.Value.Add(Video);
                }
                else if (IsClosing)
                    return;
                else
                    throw new InvalidOperationException("Video did not initialize properly or could not be updated in the module dictionary");

                // Sized from the final Video, after any swap to the loaded video, so pan/zoom
                // matches the real frame dimensions.
                VideoPanZoomUtility.Initialize(Video.Width, Video.Height);

                // An empty previous ID matches none of the teardown branches, so only the current
                // tool is set up.
                UpdatePaneForActiveTool(FrameworkApplication.CurrentTool, String.Empty);

                // Use defaults if there is nothing in the view
                if (_cimView != null)
                {
                    // Each saved key that is present overrides the value taken from
                    // Video.ImageEnhancement; keys that are absent leave the video's values in
                    // place.
                    object val;
                    if (((CIMGenericView)_cimView).ViewProperties.TryGetValue(CIMPropsKey_EnhancementBrightness, out val))
                        this.ImageEnhancement.Brightness = Convert.ToSingle(val);
                    if (((CIMGenericView)_cimView).ViewProperties.TryGetValue(CIMPropsKey_EnhancementGamma, out val))
                        this.ImageEnhancement.Gamma = Convert.ToSingle(val);
                    if (((CIMGenericView)_cimView).ViewProperties.TryGetValue(CIMPropsKey_EnhancementContrast, out val))
                        this.ImageEnhancement.Contrast = Convert.ToSingle(val);
                    if (((CIMGenericView)_cimView).ViewProperties.TryGetValue(CIMPropsKey_EnhancementSaturation, out val))
                        this.ImageEnhancement.Saturation = Convert.ToSingle(val);
                    if (((CIMGenericView)_cimView).ViewProperties.TryGetValue(CIMPropsKey_EnhancementInvert, out val))
                        this.ImageEnhancement.Invert = Convert.ToBoolean(val);
                }

                // Marked open only after a successful start; OnClosed clears the flag.
                Video.StandaloneVideo.IsPlayerOpen = true;

                FullMotionVideoModule.Current.UpdateActiveVideoStates(Video);

                // Subscribed last so tool changes arrive only once the graphics managers and Video
                // are ready.
                ActiveToolChangedEvent.Subscribe(OnActiveToolChanged, false);
            }
            catch (LicenseException) { }
            catch (Exception e)
            {
                // Connection errors show their message unless the user cancelled, and the inner
                // exception is written to the debug output.
                if (e is VideoConnectionException vce)
                {
                    if (!vce.UserCancelled)
                        DialogManager.ShowMessageBox(vce.ErrorMessage, vce.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                    if (vce.InnerException is Exception inner)
                        Debug.Print($"InitializeAsync failed: {inner.Message}");
                }

                // Every failure other than a license error ends with the feed marked inactive and
                // the pane closed.
                FMVFeedManager.Instance.Value.SetInactive(Video);
                Close();
            }
        }

        /// <summary>
        /// Teardown order matters. Review mode is left first so the original video is the one saved
        /// and disconnected. Recordings then stop, the map slider is re-enabled and sync and
        /// following are disconnected. The graphics managers are uninitialized next, and only then
        /// are commands and events released and the playback model disposed.
        /// </summary>
        protected override async Task UninitializeAsync()
        {
            // DisableReviewLiveStream swaps Video back to the source LoadedVideo and disposes the
            // buffered copy.
            if (IsReviewLiveStreamEnabled)
                DisableReviewLiveStream();

            // The elapsed time is saved before recordings stop and the video is disconnected.
            await Video.SaveElapsedTimeAsync();
            await StopAllRecording();

            // Reset the map view's time slider constraints
            if (IsSyncMapTimeToVideoEnabled && Video.AssociatedMapView is MapViewInternal mapView)
                mapView.SetTimeSliderEnabled(true);

            // Disconnects this video from synchronized playback and stops automatic following for
            // this pane before the graphics managers are torn down.
            FullMotionVideoModule.Current.SyncedPlaybackManager.Disconnect(Video);
            await FullMotionVideoModule.Current.StopFollowing(this);

            await MetadataGraphicsManager.UninitializeAsync();
            await VMTIGraphicsManager.UninitializeAsync();
            await VideoGraphicsManager.UninitializeAsync();
            await FeatureGraphicsManager.UninitializeAsync();
            await SketchingGraphicsManager.UninitializeAsync();
            await MeasurementGraphicsManager.UninitializeAsync();

            UninitializeMouseCommands();
            UninitializeQuickLaunchCommands();
            UnsubscribeVideo();

            ActiveToolChangedEvent.Unsubscribe(OnActiveToolChanged);

            VideoPlaybackVM.Dispose();

            await base.UninitializeAsync();
        }

        #region Pane

        /// <summary>
        /// Marks the pane as secondary, which matches the dock behavior registered in the static
        /// constructor.
        /// </summary>
        public override bool Secondary => true;

        /// <summary>
        /// Trickplay follows pane activation only when synced playback is off; when synced playback
        /// is on, the sync manager controls it.
        /// </summary>
        protected override void OnActivate(bool active)
        {
            base.OnActivate(active);

            // If there is a sync, defer to that for trickplay updates
            if (!Video.IsSyncedPlaybackEnabled)
                Video.ConfigureTrickplay(active);
        }

        /// <summary>
        /// IsClosing is read by InitializeAsync and UpdatePaneForActiveTool to abandon work. A
        /// close during loading cancels the load; once loaded, a close only pauses the video.
        /// </summary>
        protected override void OnClosing(CancelRoutedEventArgs e)
        {
            IsClosing = true;

            // Make sure initialization handles cancel
            if (_initializationCTS is CancellationTokenSource cts)
                cts.Cancel();
            else
                Video.Pause();
        }

        /// <summary>
        /// Clears the open flag when a standalone video exists and passes null to UpdateVideo for
        /// this video before base cleanup.
        /// </summary>
        protected override void OnClosed()
        {
            if (Video.StandaloneVideo != null)
                Video.StandaloneVideo.IsPlayerOpen = false;

            FullMotionVideoModule.Current.UpdateVideo(Video, null);

            base.OnClosed();
        }

        /// <summary>
        /// Key handling has a fixed priority: an active sketch tool, then an active measurement
        /// tool, then F11 or Ctrl+Enter to toggle full screen, then Escape to cancel segment
        /// export. Only keys raised from a VideoPaneView are handled.
        /// </summary>
        protected override async void OnKeyUp(KeyEventArgs e)
        {
            if (e.Source is VideoPaneView view)
            {
                if (SketchingGraphicsManager.IsActive)
                    await ToolGraphicsManagerHelper.HandleKeyUpAsync(SketchingGraphicsManager, e);
                else if (MeasurementGraphicsManager.IsActive)
                    await ToolGraphicsManagerHelper.HandleKeyUpAsync(MeasurementGraphicsManager, e);
                else if (e.Key == Key.F11 || (e.Key == Key.Return && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))))
                {
                    // Full screen toggles, so the same key both enters and leaves it.
                    if (view.IsFullScreen())
                        view.SetNormalScreen();
                    else
                        view.SetFullScreen();
                }
                else if (e.Key == Key.Escape && IsExportSegmentEnabled)
                    DisableExportSegment();
            }
        }

        #endregion

        #region Video

        /// <summary>
        /// Replaced after loading and during live-stream review, so handlers always read the
        /// property rather than caching a Video.
        /// </summary>
        public Video Video { get; private set; }

        /// <summary>
        /// Set in OnClosing and never cleared.
        /// </summary>
        internal bool IsClosing { get; private set; }

        /// <summary>
        /// Bound image; Video_OnFrameReceived sets it from Video.Frame on every frame.
        /// </summary>
        public WriteableBitmap Frame
        {
            get => _frame;
            set => SetProperty(ref _frame, value, () => Frame);
        }

        /// <summary>
        /// Bound cursor for the video surface, set by SetMouseCursor.
        /// </summary>
        public Cursor MouseCursor
        {
            get => _mouseCursor;
            set => SetProperty(ref _mouseCursor, value, () => MouseCursor);
        }

        /// <summary>
        /// Single source of the video's display color. A real change is pushed to the standalone
        /// video, four graphics managers and the north arrow brush.
        /// </summary>
        public CybeRixColor VideoColor
        {
            get => _videoColor;
            set
            {
                // SetProperty returns false when the value is unchanged, so the push to the other
                // objects is skipped.
                if (!SetProperty(ref _videoColor, value, () => VideoColor))
                    return;

                Video.StandaloneVideo.SetColorAsync(_videoColor);

                MetadataGraphicsManager.UpdateColorAsync(_videoColor);
                VideoGraphicsManager.UpdateColorAsync(_videoColor);
                VMTIGraphicsManager.UpdateColorAsync(_videoColor);
                MeasurementGraphicsManager.UpdateColorAsync(_videoColor);

                // The brush is rebuilt from the same value so the arrow matches the overlays.
                NorthArrowBrush = new SolidColorBrush(VideoUtil.ConvertCIMColorToMediaColor(value));
            }
        }

        /// <summary>
        /// Swapped by SubscribeVideo and UnsubscribeVideo; InitializeAsync writes saved values into
        /// it, and ViewState reads them back.
        /// </summary>
        public ImageEnhancementShaderEffect ImageEnhancement
        {
            get => _enhancement;
            set => SetProperty(ref _enhancement, value, () => ImageEnhancement);
        }

        public VideoPlayerWindowState WindowState
        {
            get => _windowState;
            set => SetProperty(ref _windowState, value, () => WindowState);
        }

        /// <summary>
        /// When true, incoming metadata timestamps move the map time and the map's time slider
        /// stays disabled.
        /// </summary>
        public bool IsSyncMapTimeToVideoEnabled
        {
            get => _isSyncMapTimeToVideoEnabled;
            set => SetProperty(ref _isSyncMapTimeToVideoEnabled, value, () => IsSyncMapTimeToVideoEnabled);
        }

        /// <summary>
        /// Created once in CompleteConstruction; UninitializeAsync tears down six of the seven
        /// managers, all except TrackerGraphicsManager.
        /// </summary>
        public VideoGraphicsManager VideoGraphicsManager { get; private set; }

        public MetadataGraphicsManager MetadataGraphicsManager { get; private set; }

        public FeatureGraphicsManager FeatureGraphicsManager { get; private set; }
        
        public SketchingGraphicsManager SketchingGraphicsManager { get; private set; }

        public VMTIGraphicsManager VMTIGraphicsManager { get; private set; }

        public TrackerGraphicsManager TrackerGraphicsManager { get; private set; }

        public MeasurementGraphicsManager MeasurementGraphicsManager { get; private set; }

        /// <summary>
        /// A null video yields no pane. The pane is created on the UI thread through the framework,
        /// and the result is null when the created pane is not this type.
        /// </summary>
        public static VideoPaneViewModel CreatePane(Video video)
        {
            if (video == null)
                return null;

            return ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() => FrameworkApplication.Panes.Create(PaneTypeId, new object[] { video }) as VideoPaneViewModel);
        }

        /// <summary>
        /// The stream from the resource lookup is passed directly to the Cursor constructor.
        /// </summary>
        private static Cursor GetCursor(string filename)
        {
            return new Cursor(Application.GetResourceStream(new Uri(filename, UriKind.Relative)).Stream);
        }

        /// <summary>
        /// Points the metadata dock pane at the current Video, but only when that pane exists and
        /// is a MISBMetadataDockPaneViewModel.
        /// </summary>
        private void UpdateMetadataViewer()
        {
            if (FrameworkApplication.DockPaneManager.Find("esri_video_videoMetadataDockPane") is MISBMetadataDockPaneViewModel viewer)
                viewer.SetVideo(Video);
        }

        /// <summary>
        /// Runs on each tool change. It first ends any chip-frame selection, then clears graphics
        /// for the previous tool's manager. It stops if the pane is closing, then activates the
        /// manager for the new tool and picks its cursor. Tools outside the three groups clear the
        /// tool cursor.
        /// </summary>
        private async void UpdatePaneForActiveTool(string currentID, string previousID)
        {
            if (BoundingBoxUtility.IsChipFrameEnabled)
                BoundingBoxUtility.Deactivate();

            // Passing false to InitializeGraphicsAsync releases the manager of the tool being
            // left; true is passed below for the tool being entered.
            if (previousID == "esri_fullmotionvideo_createVideoGraphicsTool")
                await ToolGraphicsManagerHelper.InitializeGraphicsAsync(VideoGraphicsManager, false);

            else if (previousID == "esri_fullmotionvideo_measureAreaTool" ||
                     previousID == "esri_fullmotionvideo_measureDistanceTool" ||
                     previousID == "esri_fullmotionvideo_measureHeightTool")
                await ToolGraphicsManagerHelper.InitializeGraphicsAsync(MeasurementGraphicsManager, false);

            else if (previousID == "esri_editing_SketchPointTool" ||
                     previousID == "esri_editing_SketchLineTool" ||
                     previousID == "esri_editing_SketchPolygonTool" ||
                     previousID == "esri_editing_SketchMultiPointTool")
                await ToolGraphicsManagerHelper.InitializeGraphicsAsync(SketchingGraphicsManager, false);

            if (IsClosing)
                return;

            // Make sure _toolCursor is set AFTER the managers are cleared


            if (currentID == "esri_fullmotionvideo_createVideoGraphicsTool")
            {
                await ToolGraphicsManagerHelper.InitializeGraphicsAsync(VideoGraphicsManager, true);
                // The active tool is cast to the graphics tool type; the null-conditional gives a
                // null cursor when there is no active tool.
                _toolCursor = ((Ribbon.CreateVideoGraphicsTool)(object)FrameworkApplication.ActiveTool)?.VideoCursor;
            }
            else if (currentID == "esri_fullmotionvideo_measureAreaTool" ||
                     currentID == "esri_fullmotionvideo_measureDistanceTool" ||
                     currentID == "esri_fullmotionvideo_measureHeightTool")
            {
                await ToolGraphicsManagerHelper.InitializeGraphicsAsync(MeasurementGraphicsManager, true);
                // The three measure tools share one manager and take the cursor from the active
                // tool's VideoCursor.
                _toolCursor = ((Ribbon.Tool)(object)FrameworkApplication.ActiveTool)?.VideoCursor;
            }
            else if (currentID == "esri_editing_SketchPointTool" ||
                     currentID == "esri_editing_SketchLineTool" ||
                     currentID == "esri_editing_SketchPolygonTool" ||
                     currentID == "esri_editing_SketchMultiPointTool")
            {
                await ToolGraphicsManagerHelper.InitializeGraphicsAsync(SketchingGraphicsManager, true);

                // Default to the map cursor
                _toolCursor = FrameworkApplication.ActiveTool?.Cursor as Cursor;
            }
            else
                _toolCursor = null;
        }

        /// <summary>
        /// Turns off every export and recording this pane started and resets their flags. With
        /// isBuffering true, segment recording is kept so it survives the switch to a buffered
        /// review copy.
        /// </summary>
        private async Task StopAllRecording(bool isBuffering = false)
        {
            // VMTI and metadata export are disabled regardless of any flag.
            VMTIGraphicsManager.DisableExport();
            MetadataGraphicsManager.DisableExport();

            if (IsMetadataToCSVEnabled)
            {
                // Each flag is cleared before awaiting the disable, so a second call during the
                // await does not disable it again.
                IsMetadataToCSVEnabled = false;
                await Video.MetadataEU.Disable();
            }

            if (IsExportFramesEnabled)
            {
                IsExportFramesEnabled = false;
                await Video.ImageEU.DisableExportFrames();
            }

            if (IsRecordVideoEnabled)
            {
                IsRecordVideoEnabled = false;
                await Video.DisableRecordVideoAsync();
            }

            if (IsExportSegmentEnabled)
            {
                IsExportSegmentEnabled = false;
                // DisableExportSegment also clears the flag and closes the playback range
                // selection.
                DisableExportSegment();
            }

            if (IsRecordSegmentsEnabled && !isBuffering)
            {
                IsRecordSegmentsEnabled = false;
                await Video.DisableRecordSegmentsAsync();
            }
        }

        /// <summary>
        /// Redraws the overlays that depend on pan and zoom: the north arrow, then video graphics,
        /// features and VMTI targets from the latest VMTI metadata.
        /// </summary>
        private async Task RefreshGraphics()
        {
            await UpdateNorthArrowTransform();

            // Video Graphics: Camera Locations / Target Locations / Sensor Lines / Edit Features
            await VideoGraphicsManager.UpdateAsync(null, false);

            // Feature Graphics: Updates features that could be engaged with as editing through potentially refreshing.
            await FeatureGraphicsManager.UpdateAsync(null, false);

            // VMTI MISB (Graphics): Objects tracked if available
            await VMTIGraphicsManager.UpdateAsync(Video.VMTIMetadata, true);
        }

        /// <summary>
        /// A null point tells the sketching and measurement managers the cursor is not over the
        /// video.
        /// </summary>
        private async Task RefreshToolGraphics(Point? mousePt)
        {
            await SketchingGraphicsManager.UpdateAsync(mousePt, false);
            await MeasurementGraphicsManager.UpdateAsync(mousePt, false);
        }

        /// <summary>
        /// The assignment both stores the envelope type for later automatic following and passes it
        /// to the zoom.
        /// </summary>
        internal Task InvokeZoomToVideo()
        {
            // This will persist if ZoomToVideo is used directly
            return Video.ZoomToVideoAsync(AutomaticFollowingET = VideoEnvelopeType.Video);
        }

        internal Task InvokeZoomToFrame()
        {
            // This will persist if ZoomToFrame is used directly
            return Video.ZoomToVideoAsync(AutomaticFollowingET = VideoEnvelopeType.Frame);
        }
        
        #endregion

        #region Display

        /// <summary>
        /// Private setters: the brush comes from VideoColor, and the transform comes from
        /// UpdateNorthArrowTransform.
        /// </summary>
        public Brush NorthArrowBrush
        {
            get => _northArrowBrush;
            private set => SetProperty(ref _northArrowBrush, value, "NorthArrowBrush");
        }

        public Transform NorthArrowTransform
        {
            get => _northArrowTransform;
            private set => SetProperty(ref _northArrowTransform, value, "NorthArrowTransform");
        }

        /// <summary>
        /// The toggle alone does not hide or show the arrow's transform;
        /// InvokeEnableDisplayNorthArrow recomputes it.
        /// </summary>
        public bool IsDisplayNorthArrowEnabled
        {
            get => _isDisplayNorthArrowEnabled;
            set => SetProperty(ref _isDisplayNorthArrowEnabled, value, () => IsDisplayNorthArrowEnabled);
        }

        internal Task InvokeEnableDisplayNorthArrow()
        {
            return UpdateNorthArrowTransform();
        }

        /// <summary>
        /// Recomputes only when the arrow is enabled and metadata exists. When the arrow is
        /// disabled the old transform is left in place, and any exception is swallowed, so the last
        /// good transform stays.
        /// </summary>
        private async Task UpdateNorthArrowTransform()
        {
            try
            {
                if (IsDisplayNorthArrowEnabled && Video.MISBMetadata != null)
                    NorthArrowTransform = await CalcuNorthArrowTransform(VideoPanZoomUtility.ViewWidth, VideoPanZoomUtility.ViewHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Computes the arrow placement on a background task in one of two ways. The ground-based
        /// way projects the frame center and points about one meter north and east into the image.
        /// The other rotates by the platform heading. The result is frozen so the UI thread can use
        /// a transform built on another thread.
        /// </summary>
        private Task<Transform> CalcuNorthArrowTransform(double frameWidth, double frameHeight)
        {
            return BackgroundTask.Run<Transform>(() =>
            {
                // For a 1280 x 720 view the size is 72, which is also the offset used to place the
                // arrow.
                double northArrowSize = NorthArrowScaleFactor * Math.Min(frameWidth, frameHeight);

                // Using the precomputed algorithm
                if (FMVWorkspace.IsNorthArrowGroundBased)
                {
                    // Without a frame center the ground-based branch is skipped and the heading
                    // method below is tried.
                    if (Video.MISBMetadata.FrameCenterPoint is WKSPointZ fc)
                    {
                        // The three map points are the center, a point about 1 m north (latitude
                        // plus the offset) and a point about 1 m east. The east offset is divided
                        // by cos(latitude) because longitude degrees shrink toward the poles; at
                        // 60 degrees latitude cos is 0.5, so the east offset is 0.000018 degrees.
                        var outPoints = Video.CameraTransform.ConvertMapCoordsToVideoCoords(
                            new List<WKSPointZ>() { fc,
                            new WKSPointZ() { X = fc.X, Y = fc.Y + ApproxOneMeterInDegrees, Z = fc.Z },
                            new WKSPointZ() { X = fc.X + ApproxOneMeterInDegrees / Math.Cos(Math.PI / 180.0 * fc.Y), Y = fc.Y, Z = fc.Z }
                        });

                        // Exactly three projected points are required; otherwise this branch
                        // returns null without trying the heading method.
                        if (outPoints != null && outPoints.Count() == 3)
                        {
                            Vector origin = new Vector(outPoints[0].X, outPoints[0].Y);

                            // North and east become image-space directions of length
                            // northArrowSize measured from the projected center.
                            Vector north = PlottingAlgorithm(outPoints[1], northArrowSize, origin);
                            Vector east = PlottingAlgorithm(outPoints[2], northArrowSize, origin);

                            // The algorithm uses rows to calculate cols and vice versa.
                            // Use the inverse 90 degree rotational matrix: ( cos(-),  sin(-),  -sin(-),  cos(-))
                            // In our case                                   ( East X, East Y, -North X, North Y)

                            // We have ( a,  b,  c,  d), but we need it flipped
                            var result = new MatrixTransform(east.X, -east.Y, -north.X, north.Y, northArrowSize, northArrowSize);
                            // Freezing makes the transform read-only so it can cross from the
                            // background thread to the UI.
                            result.Freeze();

                            return result;
                        }

                        // A projection failure yields null; UpdateNorthArrowTransform then assigns
                        // null to NorthArrowTransform.
                        return null;
                    }
                }

                if (Video.MISBMetadata.TryGetAttribute<double>(MetaDataUID.UID_PLATFORM_HEADING_ANGLE, out double platfromHeadingAngle) &&
                    Video.MISBMetadata.TryGetAttribute<double>(MetaDataUID.UID_PLATFORM_PITCH_ANGLE, out double platfromPitchAngle))
                {
                    // The arrow is rotated by the negated platform heading. Both
                    // attributes must be present, otherwise null is returned. The group order is
                    // rotate, then scale, then translate, so rotation happens around the unit
                    // arrow's origin before it is sized and moved.
                    RotateTransform rotTransform = new RotateTransform(-platfromHeadingAngle);
                    // Scaling the unit outline by the size puts it within -size/2 to size/2 on
                    // each axis.
                    ScaleTransform scaleTransform = new ScaleTransform(northArrowSize, northArrowSize);
                    // Translating by the size places the arrow center at (size, size); with size
                    // 72 the arrow spans 36 to 108 on each axis.
                    TranslateTransform translateTransform = new TranslateTransform(northArrowSize, northArrowSize);

                    // TransformGroup applies its children in collection order: rotate, then scale,
                    // then translate.
                    TransformGroup transform = new TransformGroup() { Children = new TransformCollection() { rotTransform, scaleTransform, translateTransform } };

                    transform.Freeze();

                    return transform;
                }

                return null;
            }, BackgroundProgressor.None);

            // Internally used function
            // Normalize the vector that represents the arrow and scale to the given length
            Vector PlottingAlgorithm(WKSPoint v, double northArrowSize, Vector origin)
            {
                // For a projected point (103, 204) and origin (100, 200), the difference (3, 4)
                // normalizes to (0.6, 0.8), which a size of 72 turns into (43.2, 57.6).
                Vector outPt = new Vector(v.X, v.Y);
                outPt -= origin;
                outPt.Normalize();
                outPt *= northArrowSize;
                return outPt;
            }
        }

        #endregion

        #region Automatic Following

        /// <summary>
        /// Bound toggle; InvokeEnableAutomaticFollowing starts or stops following to match it.
        /// </summary>
        public bool IsAutomaticFollowingEnabled
        {
            get => _isAutomaticFollowingEnabled;
            set => SetProperty(ref _isAutomaticFollowingEnabled, value, () => IsAutomaticFollowingEnabled);
        }

        /// <summary>
        /// The module keeps the following state per pane, so this call only forwards the flag's
        /// current value.
        /// </summary>
        internal Task InvokeEnableAutomaticFollowing()
        {
            if (IsAutomaticFollowingEnabled)
                return FullMotionVideoModule.Current.StartFollowing(this);
            else
                return FullMotionVideoModule.Current.StopFollowing(this);
        }

        /// <summary>
        /// Overload for callers that set the state directly; it stores the flag, which raises
        /// PropertyChanged, and then applies it.
        /// </summary>
        internal Task InvokeEnableAutomaticFollowing(bool enabled)
        {
            IsAutomaticFollowingEnabled = enabled;
            return InvokeEnableAutomaticFollowing();
        }
 
        #endregion

        #region Video Graphics

        internal Task InvokeRemoveVideoGraphics()
        {
            // Passing true removes the video graphics; InvokeSaveVideoGraphics passes null to
            // SaveAsync.
            return VideoGraphicsManager.RemoveAsync(true);
        }

        internal Task InvokeSaveVideoGraphics()
        {
            return VideoGraphicsManager.SaveAsync(null);
        }

        #endregion

        #region Feature Graphics

        /// <summary>
        /// Stored in the manager's IsActive rather than a field, with a notification raised only on
        /// a real change.
        /// </summary>
        public bool IsDisplayFeaturesEnabled
        {
            get => FeatureGraphicsManager.IsActive;
            set
            {
                if (value == FeatureGraphicsManager.IsActive)
                    return;

                FeatureGraphicsManager.IsActive = value;
                NotifyPropertyChanged("IsDisplayFeaturesEnabled");
            }
        }

        /// <summary>
        /// Draws or removes feature graphics to match the toggle.
        /// </summary>
        internal Task InvokeEnableDisplayFeatures()
        {
            if (IsDisplayFeaturesEnabled)
                return FeatureGraphicsManager.UpdateAsync(true, false);
            else
                return FeatureGraphicsManager.RemoveAsync(false);
        }

        #endregion

        #region VMTI Graphics

        /// <summary>
        /// Stored in the manager's IsActive. KLV parsing stays on while either display or VMTI
        /// export needs it.
        /// </summary>
        public bool IsDisplayVMTIEnabled
        {
            get => VMTIGraphicsManager.IsActive;
            set
            {
                if (value == VMTIGraphicsManager.IsActive)
                    return;

                // Don't generate new KLV packets if exporting or detection is not needed
                VMTIGraphicsManager.IsActive = value;
                // Reads the getter just updated on the line above, so the new display state is
                // combined with the export state.
                Video.IsKLVParsingEnabled = IsDisplayVMTIEnabled || VMTIGraphicsManager.IsExportEnabled;
                NotifyPropertyChanged("IsDisplayVMTIEnabled");
            }
        }

        /// <summary>
        /// For anything other than a LoadedVideo, VMTI display is forced off and nothing is
        /// processed.
        /// </summary>
        internal Task InvokeEnableDisplayVMTI()
        {
            // Clears prior computations since it needs to implement the procoess of parsing the packet by order.
            if (Video is LoadedVideo loadedVideo)
            {
                // In stream, it weill proceed together with looping in draw thread.
                // Meanwhile it is in file, it proceed KVL sequentially by start time.
                if (IsDisplayVMTIEnabled)
                    return loadedVideo.ProcessKLV();
                else
                    return VMTIGraphicsManager.RemoveAsync(true);
            }

            IsDisplayVMTIEnabled = false;
            return Task.CompletedTask;
        }
        
        #endregion

        #region Tracker

        /// <summary>
        /// Plain flag flipped by InvokeEnableObjectTrackingToFeatures; the shown code does not read
        /// it.
        /// </summary>
        public bool IsObjectTrackingToFeaturesEnabled { get; set; }

        /// <summary>
        /// Acts as a toggle. It activates only when the tracker is inactive and the video is a
        /// LoadedVideo; every other case deactivates, including an inactive tracker on a video that
        /// is not loaded.
        /// </summary>
        internal void InvokeEnableObjectTracking()
        {
            if (!VideoObjectTracker.IsActive && Video is LoadedVideo loadedVideo)
            {
                VideoObjectTracker.Activate(new VideoFrameProvider(loadedVideo), -1);
            }
            else
            {
                VideoObjectTracker.DeActivate();
                // Bounding-box mode is ended only when it is not chip-frame mode, so a chip
                // selection in progress survives.
                if (BoundingBoxUtility.IsActive && !BoundingBoxUtility.IsChipFrameEnabled)
                {
                    BoundingBoxUtility.Deactivate();
                    _toolCursor = null;
                }
            }
        }

        /// <summary>
        /// Flips the flag on each call.
        /// </summary>
        internal void InvokeEnableObjectTrackingToFeatures()
        {
            if (IsObjectTrackingToFeaturesEnabled)
            {
                IsObjectTrackingToFeaturesEnabled = false;
            }
            else
            {
                IsObjectTrackingToFeaturesEnabled = true;
            }
        }

        /// <summary>
        /// Choosing the type already active turns bounding-box mode off; another type activates it
        /// and uses the cursor it returns.
        /// </summary>
        internal void InvokeEnableObjectTrackingAbility(BoundingBoxType type)
        {
            if (type == BoundingBoxUtility.Type)
            {
                BoundingBoxUtility.Deactivate();
                _toolCursor = null;
                return;
            }

            _toolCursor = BoundingBoxUtility.Activate(type, true);
        }

        /// <summary>
        /// Converts the dragged rectangle from view to video coordinates and negates Y before
        /// handing it to the tracker. An empty rectangle is ignored.
        /// </summary>
        private void InvokeAddTracker(Rect rect)
        {
            if (rect.IsEmpty)
                return;

            // Apparently tracker is not supported for UAS Local Data Set.
            // This is beacuse, tracker needs to have a pixel as a point. WKS point need to be converted to pixel coord according to projection type
            WKSPoint start = VideoPanZoomUtility.ConvertVideoPointToVideoCoord(rect.TopLeft);
            WKSPoint end = VideoPanZoomUtility.ConvertVideoPointToVideoCoord(rect.BottomRight);

            VideoObjectTracker.AddTracker(new Rect(new Point(start.X, -start.Y), new Point(end.X, -end.Y)));
        }

        /// <summary>
        /// Works in two releases. If no tracker is selected, the release selects the one at the
        /// rectangle's top-left and switches to the insert cursor. With one selected, the release
        /// moves it to the new rectangle and switches to the select cursor.
        /// </summary>
        private void InvokeMoveTracker(Rect rect)
        {
            if (rect.IsEmpty)
                return;

            // Assume cursor is already at the tracked position; It will mostly happen when cursor release.
            WKSPoint start = VideoPanZoomUtility.ConvertVideoPointToVideoCoord(rect.TopLeft);
            WKSPoint end = VideoPanZoomUtility.ConvertVideoPointToVideoCoord(rect.BottomRight);
            if (!VideoObjectTracker.HasSelectedTracker)
            {
                VideoObjectTracker.SelectTracker(new Point(start.X, -start.Y));
                _toolCursor = BoundingBoxUtility.CachedInsertCursor.Value;
            }
            else
            {
                VideoObjectTracker.MoveSelectedTracker(new Rect(new Point(start.X, -start.Y), new Point(end.X, -end.Y)));
                _toolCursor = BoundingBoxUtility.CachedSelectCursor.Value;
            }
        }

        /// <summary>
        /// Removes the tracker found at the rectangle's top-left corner, after the same coordinate
        /// conversion and Y negation.
        /// </summary>
        private void InvokeRemoveTracker(Rect rect)
        {
            if (rect.IsEmpty)
                return;

            // Assume cursor is already at the tracked position; It will mostly happen when cursor release.
            WKSPoint start = VideoPanZoomUtility.ConvertVideoPointToVideoCoord(rect.TopLeft);
            VideoObjectTracker.RemoveTracker(new Point(start.X, -start.Y));
        }

        #endregion

        #region Metadata to CSV

        /// <summary>
        /// Bound toggle for CSV export of metadata.
        /// </summary>
        public bool IsMetadataToCSVEnabled
        {
            get => _isMetadataToCSVEnabled;
            set => SetProperty(ref _isMetadataToCSVEnabled, value, () => IsMetadataToCSVEnabled);
        }

        /// <summary>
        /// The flag holds the requested state. If enabling returns false, or the flag was off,
        /// export is disabled. The notification is raised unconditionally so the UI reflects the
        /// outcome even when SetProperty saw no change. The export-frames, record-video and
        /// record-segments methods follow the same pattern.
        /// </summary>
        internal async Task InvokeEnableMetadataToCSV()
        {
            if (IsMetadataToCSVEnabled)
                IsMetadataToCSVEnabled = await Video.MetadataEU.Enable();

            if (!IsMetadataToCSVEnabled)
                await Video.MetadataEU.Disable();

            NotifyPropertyChanged("IsMetadataToCSVEnabled");
        }
        #endregion

        #region Chip Frame

        /// <summary>
        /// Acts as a toggle. Turning off takes the cursor Deactivate returns; turning on passes the
        /// current tool cursor so the utility can restore it later.
        /// </summary>
        private void EnableChipFrame(bool isPersistant)
        {
            if (BoundingBoxUtility.IsChipFrameEnabled)
            {
                _toolCursor = BoundingBoxUtility.Deactivate();
                return;
            }

            _toolCursor = BoundingBoxUtility.Activate(BoundingBoxType.ChipFrame, isPersistant, _toolCursor);
        }

        internal void InvokeEnableChipFrame()
        {
            EnableChipFrame(false);
        }

        internal void InvokeEnablePersistantChipFrame()
        {
            EnableChipFrame(true);
        }

        /// <summary>
        /// Public command property whose setter is private.
        /// </summary>
        public RelayCommand ChipFrameCmd { get; private set; }

        /// <summary>
        /// A null rectangle chips the whole frame. An empty rectangle chips nothing. Any other
        /// rectangle is converted from view to video pixels by ToVideoInt. Errors are reported
        /// through GeneralUtil.NotifyOnException instead of propagating.
        /// </summary>
        internal async Task InvokeChipFrame(Rect? rect = null)
        {
            try
            {
                if (!rect.HasValue)
                    await Video.GetFrameChip(0, 0, Video.Width, Video.Height);
                else if (!rect.Value.IsEmpty)
                    await Video.GetFrameChip(ToVideoInt(rect.Value.Left), ToVideoInt(rect.Value.Top), ToVideoInt(rect.Value.Width), ToVideoInt(rect.Value.Height));

                // After a one-shot chip the utility is no longer active, so the cursor saved when
                // it was activated is restored.
                if (!BoundingBoxUtility.IsActive)
                    _toolCursor = BoundingBoxUtility.PreviousToolCursor;
            }
            catch (Exception e)
            {
                GeneralUtil.NotifyOnException(e);
            }
        }

        #endregion

        #region Export Frame

        internal Task InvokeExportFrame()
        {
            return Video.ImageEU.ExportFrame();
        }

        public bool IsExportFramesEnabled
        {
            get => _isExportFramesEnabled;
            set => SetProperty(ref _isExportFramesEnabled, value, () => IsExportFramesEnabled);
        }

        /// <summary>
        /// Same enable-then-reconcile pattern as InvokeEnableMetadataToCSV.
        /// </summary>
        internal async Task InvokeEnableExportFrames()
        {
            if (IsExportFramesEnabled)
                IsExportFramesEnabled = await Video.ImageEU.EnableExportFrames();

            if (!IsExportFramesEnabled)
                await Video.ImageEU.DisableExportFrames();

            NotifyPropertyChanged("IsExportFramesEnabled");
        }
        
        #endregion

        #region Export to PowerPoint

        internal Task InvokeExportToPPT()
        {
            return Video.PowerPointEU.Export();
        }

        internal void InvokeConfigureExportToPPT()
        {
            Video.PowerPointEU.Configure();
        }

        #endregion

        #region Record Video

        public bool IsRecordVideoEnabled
        {
            get => _isRecordVideoEnabled;
            set => SetProperty(ref _isRecordVideoEnabled, value, () => IsRecordVideoEnabled);
        }

        /// <summary>
        /// Same enable-then-reconcile pattern as InvokeEnableMetadataToCSV.
        /// </summary>
        internal async Task InvokeEnableRecordVideo()
        {
            if (IsRecordVideoEnabled)
                IsRecordVideoEnabled = await Video.EnableRecordVideoAsync();

            if (!IsRecordVideoEnabled)
                await Video.DisableRecordVideoAsync();

            NotifyPropertyChanged("IsRecordVideoEnabled");
        }

        #endregion

        #region Export Segment

        public bool IsExportSegmentEnabled
        {
            get => _isExportSegmentEnabled;
            set => SetProperty(ref _isExportSegmentEnabled, value, () => IsExportSegmentEnabled);
        }

        /// <summary>
        /// The assignment clears the flag and passes false to close the playback range selection in
        /// the same call.
        /// </summary>
        private void DisableExportSegment()
        {
            VideoPlaybackVM.ActivateRange(IsExportSegmentEnabled = false);
        }

        /// <summary>
        /// Passes the toggle to ActivateRange. When it returns a start/end pair, the clip is
        /// written on a background task to a file named from the source and range. A successful
        /// write publishes a saved-product event and a notification whose copy target is the file
        /// path; a failed write raises neither.
        /// </summary>
        internal void InvokeEnableExportSegment()
        {
            if (VideoPlaybackVM.ActivateRange(IsExportSegmentEnabled) is Tuple<TimeSpan, TimeSpan> tuple)
            {
                string filepath = VideoUtil.GetFilenameForSlice(Video.SourceURI.OriginalString, tuple.Item1, tuple.Item2);

                BackgroundTask.Run(() =>
                {
                    if (Video.ExportSegment(filepath, tuple.Item1, tuple.Item2))
                    {
                        FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(Video.MapMemberID,
                            Path.GetFileName(filepath),
                            tuple.Item1, tuple.Item2,
                            ProductType.Segment));

                        FrameworkApplication.AddNotification(new CopyToClipboardNotification()
                        {
                            Title = LocalResources.FMVNotificationResources.VideoClipSaved,
                            Message = LocalResources.FMVNotificationResources.VideoFrameSavedNotificationMessage,
                            CopyTarget = filepath,
                            ImageUrl = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/ExportVideoClip32.png"
                        });
                    }
                }, BackgroundProgressor.None);
            }
        }

        /// <summary>
        /// Bound toggle; StopAllRecording keeps it when buffering for review.
        /// </summary>
        public bool IsRecordSegmentsEnabled
        {
            get => _isRecordSegmentsEnabled;
            set => SetProperty(ref _isRecordSegmentsEnabled, value, () => IsRecordSegmentsEnabled);
        }

        /// <summary>
        /// Same enable-then-reconcile pattern as InvokeEnableMetadataToCSV.
        /// </summary>
        internal async Task InvokeEnableRecordSegments()
        {
            if (IsRecordSegmentsEnabled)
                IsRecordSegmentsEnabled = await Video.EnableRecordSegmentsAsync();

            if (!IsRecordSegmentsEnabled)
                await Video.DisableRecordSegmentsAsync();

            NotifyPropertyChanged("IsRecordSegmentsEnabled");
        }

        #endregion

        #region Review Live Stream

        public bool IsReviewLiveStreamEnabled
        {
            get => _isReviewLiveStreamEnabled;
            set => SetProperty(ref _isReviewLiveStreamEnabled, value, () => IsReviewLiveStreamEnabled);
        }

        /// <summary>
        /// Stops recordings except segment recording and detaches from the current Video. It then
        /// swaps to a buffered copy or back to the source. The finally block refreshes graphics,
        /// clears measurements and resubscribes, so whichever Video is current afterwards is bound
        /// even if the swap failed.
        /// </summary>
        internal async Task InvokeEnableReviewLiveStream()
        {
            try
            {
                await StopAllRecording(true);

                UnsubscribeVideo();

                if (IsReviewLiveStreamEnabled)
                    IsReviewLiveStreamEnabled = await EnableReviewLiveStream();

                if (!IsReviewLiveStreamEnabled)
                    DisableReviewLiveStream();
            }
            finally
            {
                // Graphics are redrawn for the new Video before events are reattached.
                await RefreshGraphics();
                await RefreshToolGraphics(null);
                await MeasurementGraphicsManager.ClearMeasurementResults();
                UpdateMetadataViewer();

                FullMotionVideoModule.Current.UpdateActiveVideoStates(Video);
                SubscribeVideo();

                NotifyPropertyChanged("IsReviewLiveStreamEnabled");
            }
        }

        /// <summary>
        /// Only a LoadedVideo of stream type can be buffered. A progress dialog is shown while
        /// buffering runs. The result is adopted only if the user did not cancel, and a cancelled
        /// result is disposed. Returns true only when Video was replaced.
        /// </summary>
        private async Task<bool> EnableReviewLiveStream()
        {
            if (Video is LoadedVideo loadedVideo && loadedVideo.VideoType == VideoType.Stream)
            {
                using (var dialog = new ProgressDialog("Loading", "Cancelling", false))
                using (var cancelablePS = new CancelableProgressorSource(dialog))
                {
                    dialog.Show();
                    var buffered = await BufferedVideo.BufferedAsync(loadedVideo, cancelablePS.CancellationTokenSource);
                    dialog.Hide();

                    if (buffered != null)
                    {
                        if (!cancelablePS.CancellationTokenSource.IsCancellationRequested)
                        {
                            Video = buffered;
                            // Frame is copied from the buffered video so the image switches at
                            // once instead of waiting for the next frame event.
                            Frame = buffered.Frame;
                            return true;
                        }
                        else
                            buffered.Dispose();
                    }
                    else
                    {
                        // EXCEPTION OCCURRED BUT CANCEL NOT REQUESTED
                        if (!cancelablePS.CancellationTokenSource.IsCancellationRequested)
                        {
                            DialogManager.ShowMessageBox(LocalResources.FMVNotificationResources.LoadingErrorMessageBuffering,
                                                        LocalResources.FMVNotificationResources.LoadingErrorMessageTitle,
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Switches back only when Video is a BufferedVideo whose source is a LoadedVideo. The
        /// buffered copy is disposed after Video and Frame point at the source, so nothing
        /// references a disposed video.
        /// </summary>
        private void DisableReviewLiveStream()
        {
            if (Video is BufferedVideo bufferedVideo)
            {
                if (bufferedVideo.Source is LoadedVideo initialVideo)
                {
                    Video = initialVideo;
                    Frame = initialVideo.Frame;
                    bufferedVideo.Dispose();
                }
            }
        }

        #endregion

        #region Quick Launch Commands

        private void InitializeQuickLaunchCommands()
        {
            _enableSyncMapTimeToVideoCmd = new RelayCommand(InvokeEnableSyncMapTimeToVideo, CanExecuteQuickLaunchCommands);
        }

        private void UninitializeQuickLaunchCommands()
        {
            EnableSyncMapTimeToVideoCmd.Disconnect();
        }

        /// <summary>
        /// Quick-launch commands need a valid video type with metadata.
        /// </summary>
        private bool CanExecuteQuickLaunchCommands()
        {
            return Video.VideoType != VideoType.Invalid && Video.HasMetadata;
        }

        public RelayCommand EnableSyncMapTimeToVideoCmd => _enableSyncMapTimeToVideoCmd;

        /// <summary>
        /// Before toggling this pane, any other pane on the same map that is synced is toggled off,
        /// leaving at most one synced pane per map. Exceptions are swallowed.
        /// </summary>
        internal void InvokeEnableSyncMapTimeToVideo()
        {
            try
            {
                foreach (var vm in FullMotionVideoModule.Current.GetVideoPaneVMs(Video.AssociatedMap.URI, true))
                {
                    if (vm != this && vm.IsSyncMapTimeToVideoEnabled)
                        vm.SyncMapTimeToVideo();
                }

                SyncMapTimeToVideo();
            }
            catch { }
        }

        /// <summary>
        /// Acts as a toggle. If the map view has no time, a message is shown and the property is
        /// re-notified so the bound toggle shows the real state. Turning on needs StartTimestamp;
        /// otherwise the flag stays false. The slider is disabled exactly while syncing.
        /// </summary>
        private void SyncMapTimeToVideo()
        {
            if (Video.AssociatedMapView?.ToMapView()?.Time == null)
            {
                DialogManager.ShowMessageBox(LocalResources.FMVNotificationResources.MapTimeSyncInfoMsg,
                                                LocalResources.FMVNotificationResources.MapTimeSyncInfoMsg,
                                                MessageBoxButton.OK, MessageBoxImage.Information);

                NotifyPropertyChanged("IsSyncMapTimeToVideoEnabled");
                return;
            }

            if (IsSyncMapTimeToVideoEnabled)
                IsSyncMapTimeToVideoEnabled = false;
            else
            {
                // The visible slider extent runs from the start timestamp for the video's
                // duration; a timestamp T with StartTime 0 s and EndTime 300 s gives T to T + 300
                // s.
                if (Video.StartTimestamp is DateTime timestamp)
                {
                    // Limit the map's time slider to the video's time
                    Video.AssociatedMapView.SetTimeSliderVisibleExtent(
                        new ArcGIS.Core.CIM.TimeExtent()
                        {
                            StartTime = timestamp,
                            StartTimeSpecified = true,
                            EndTime = timestamp.AddTicks(Video.EndTime.Ticks - Video.StartTime.Ticks),
                            EndTimeSpecified = true
                        });

                    if (Video.MISBMetadata is MetadataInfo metadata)
                    {
                        // Passing false forces the map time to jump to the current frame's time
                        // right away.
                        if (metadata.TryGetAttribute(MetaDataUID.UID_UNIX_TIME_STAMP, out DateTime curTime))
                            UpdateMapTime(curTime, false);
                    }

                    IsSyncMapTimeToVideoEnabled = true;
                }
            }

            // Prevent the user from setting a map time out of the video's timestamp bounds
            Video.AssociatedMapView.SetTimeSliderEnabled(!IsSyncMapTimeToVideoEnabled);
        }

        /// <summary>
        /// Moves the map's time window to start at curTime while keeping its length. With a window
        /// of 12:00:00 to 12:00:05, a curTime of 12:00:00.8 changes nothing, while 12:00:01.2 moves
        /// it to 12:00:01.2 to 12:00:06.2. A time outside the window also moves it. With
        /// updateOnTimeSpan false the move always happens.
        /// </summary>
        private void UpdateMapTime(DateTime curTime, bool updateOnTimeSpan = true)
        {
            var mapView = Video.AssociatedMapView.ToMapView();
            DateTime? start = mapView.Time.Start;
            DateTime? end = mapView.Time.End;

            const double SyncMapTimeFrequency = 1000; // ms
            TimeSpan? existingSpan = null;

            if (start != null && end != null)
                existingSpan = end.Value.Subtract(start.Value);

            // With updateOnTimeSpan true, a map that has no start or end is left alone, since only
            // the branch that has a window can set this.
            bool canUpdateSpan = !updateOnTimeSpan;

            if (existingSpan.HasValue)
            {
                if (curTime > end.Value || curTime < start.Value)
                    canUpdateSpan = true;
                else if (curTime.Subtract(start.Value).TotalMilliseconds > SyncMapTimeFrequency)
                    canUpdateSpan = true;
            }
            else
                existingSpan = new TimeSpan(0, 0, 0, 3);

            // Use value for timespan as the start and end, OR if the time falls off the current map time span
            if (canUpdateSpan)
            {
                mapView.Time.Start = curTime;
                mapView.Time.End = curTime.Add(existingSpan.Value);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command casts its parameter to the expected event args; a parameter of another type
        /// reaches the handler as null.
        /// </summary>
        private void InitializeMouseCommands()
        {
            _mouseLeftButtonUpCmd = new RelayCommand(e => InvokeMouseLeftButtonUp(e as MouseButtonEventArgs), () => true);
            _mouseLeftButtonDownCmd = new RelayCommand(e => InvokeMouseLeftButtonDown(e as MouseButtonEventArgs), () => true);
            _mouseMoveCmd = new RelayCommand(e => InvokeMouseMove(e as MouseEventArgs), () => true);
            _mouseWheelCmd = new RelayCommand(e => InvokeMouseWheel(e as MouseWheelEventArgs), () => true);
            _mouseLeaveCmd = new RelayCommand(e => InvokeMouseLeave(e as MouseEventArgs), () => true);
            _mouseEnterCmd = new RelayCommand(e => InvokeMouseEnter(e as MouseEventArgs), () => true);
            _finalizeMouseMoveCmd = new RelayCommand(e => InvokeFinalizeMouseMoveCmd(e as MouseEventArgs), () => true);
            _finalizeMouseWheelCmd = new RelayCommand(e => InvokeFinalizeMouseWheelCmd(e as MouseWheelEventArgs), () => true);
        }

        private void UninitializeMouseCommands()
        {
            MouseLeftButtonUpCmd.Disconnect();
            MouseLeftButtonDownCmd.Disconnect();
            MouseMoveCmd.Disconnect();
            MouseWheelCmd.Disconnect();
            MouseLeaveCmd.Disconnect();
            MouseEnterCmd.Disconnect();
            FinalizeMouseMoveCmd.Disconnect();
            FinalizeMouseWheelCmd.Disconnect();
        }

        /// <summary>
        /// Returns true only when zoomed and dragging, with the left button down and no tool cursor
        /// or the middle button down, and shows the drag cursor. Callers read true as a pan in
        /// progress. When not zoomed the tool cursor is used, and null gives the default.
        /// </summary>
        private bool SetMouseCursor(MouseEventArgs e)
        {
            if (VideoPanZoomUtility.IsZoomed)
            {
                if ((e.LeftButton == MouseButtonState.Pressed && _toolCursor == null) || e.MiddleButton == MouseButtonState.Pressed)
                {
                    MouseCursor = CachedDragCursor.Value;
                    return true;
                }
                else
                    MouseCursor = _toolCursor ?? CachedPanCursor.Value;
            }
            else
                MouseCursor = _toolCursor;

            return false;
        }

        public RelayCommand MouseLeftButtonUpCmd => _mouseLeftButtonUpCmd;

        /// <summary>
        /// A release completes the active bounding-box action (chip, add, move or remove tracker);
        /// the cursor is then refreshed in every case.
        /// </summary>
        private async void InvokeMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (BoundingBoxUtility.IsChipFrameEnabled)
            {
                await InvokeChipFrame(BoundingBoxUtility.OnMouseButtonUp(e));
            }
            else if (BoundingBoxUtility.IsAddTrackerEnabled)
            {
                InvokeAddTracker(BoundingBoxUtility.OnMouseButtonUp(e));
            }
            else if (BoundingBoxUtility.IsMoveTrackerEnabled)
            {
                InvokeMoveTracker(BoundingBoxUtility.OnMouseButtonUp(e));
            }
            else if (BoundingBoxUtility.IsRemoveTrackerEnabled)
            {
                InvokeRemoveTracker(BoundingBoxUtility.OnMouseButtonUp(e));
            }
            SetMouseCursor(e);
        }

        public RelayCommand MouseLeftButtonDownCmd => _mouseLeftButtonDownCmd;

        /// <summary>
        /// Ignored unless this pane is active or while panning. Bounding-box mode takes the point.
        /// Otherwise the point is projected to map coordinates: Ctrl copies the formatted location
        /// to the clipboard, and without Ctrl the first active manager among video, measurement and
        /// sketching handles the click.
        /// </summary>
        private async void InvokeMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (!pane.Equals(this) || SetMouseCursor(e))
                return;

            // The position is taken relative to the element that raised the event, which
            // ConvertVideoPointToVideoCoord then turns into video coordinates.
            Point videoPoint = e.GetPosition(e.Source as IInputElement);

            if (BoundingBoxUtility.IsActive)
            {
                BoundingBoxUtility.Update(videoPoint);
                return;
            }
            
            if(Video.CameraTransform != null)
            {
                WKSPoint videoWKSPoint = VideoPanZoomUtility.ConvertVideoPointToVideoCoord(videoPoint);
                var worldPts = await Video.CameraTransform.ConvertVideoCoordsToMapCoordsAsync(new List<WKSPoint>() { videoWKSPoint });
                if(worldPts != null)
                {
                    // Only the first projected point is used, since one point was sent.
                    var inPoint = worldPts.FirstOrDefault();

                    if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        // Copy to Clipboard
                        string location = await VideoUtil.FormatLocation(new WKSPoint() { X = inPoint.X, Y = inPoint.Y }, Video.AssociatedMap);
                        // An empty formatted location leaves the clipboard and notifications
                        // untouched.
                        if (String.IsNullOrEmpty(location))
                            return;

                        Clipboard.SetText(location);
                        FrameworkApplication.AddNotification(new Notification()
                        {
                            Title = LocalResources.FMVNotificationResources.CopyCoordinatesNotificationTitle,
                            Message = location
                        });
                    }
                    else if (VideoGraphicsManager.IsActive)
                        await ToolGraphicsManagerHelper.HandleClickAsync(VideoGraphicsManager, e, videoPoint, inPoint);
                    else if (MeasurementGraphicsManager.IsActive)
                        await ToolGraphicsManagerHelper.HandleClickAsync(MeasurementGraphicsManager, e, videoPoint, inPoint);
                    else if (SketchingGraphicsManager.IsActive)
                        await ToolGraphicsManagerHelper.HandleClickAsync(SketchingGraphicsManager, e, videoPoint, inPoint);
                }
            }            
        }

        public RelayCommand MouseMoveCmd => _mouseMoveCmd;

        /// <summary>
        /// SetMouseCursor runs first so Pan knows whether a drag is in progress; when Pan handles
        /// the move, tool graphics are not updated.
        /// </summary>
        private async void InvokeMouseMove(MouseEventArgs e)
        {
            if (VideoPanZoomUtility.Pan(e, SetMouseCursor(e), Video.PanZoom))
                return;

            if (BoundingBoxUtility.IsActive)
                BoundingBoxUtility.OnMouseMove(e);
            else
                await RefreshToolGraphics(e.GetPosition((IInputElement)e.Source));
        }

        public RelayCommand FinalizeMouseMoveCmd => _finalizeMouseMoveCmd;

        /// <summary>
        /// Runs when a move finishes and redraws the overlays that depend on position. Tool
        /// graphics get the mouse point only while the mouse is still over the source.
        /// </summary>
        private async void InvokeFinalizeMouseMoveCmd(MouseEventArgs e)
        {
            if (!(e.Source is IInputElement source))
                return;

            await RefreshGraphics();

            Point? mousePt = source.IsMouseOver ? e.GetPosition(source) : (Point?)null;
            await RefreshToolGraphics(mousePt);
        }

        public RelayCommand MouseWheelCmd => _mouseWheelCmd;

        /// <summary>
        /// The wheel zooms right away; overlays are redrawn afterwards by FinalizeMouseWheelCmd.
        /// </summary>
        private void InvokeMouseWheel(MouseWheelEventArgs e)
        {
            VideoPanZoomUtility.Zoom(e, Video.PanZoom);
            SetMouseCursor(e);
        }

        public RelayCommand FinalizeMouseWheelCmd => _finalizeMouseWheelCmd;

        private async void InvokeFinalizeMouseWheelCmd(MouseWheelEventArgs e)
        {
            if (!(e.Source is IInputElement source))
                return;

            await RefreshGraphics();

            Point? mousePt = source.IsMouseOver ? e.GetPosition(source) : (Point?)null;
            await RefreshToolGraphics(mousePt);
        }

        public RelayCommand MouseLeaveCmd => _mouseLeaveCmd;

        /// <summary>
        /// Leaving the video pauses sketching and measurement feedback, except during a
        /// bounding-box selection.
        /// </summary>
        private async void InvokeMouseLeave(MouseEventArgs e)
        {
            if (!BoundingBoxUtility.IsActive)
            {
                await ToolGraphicsManagerHelper.PauseAsync(SketchingGraphicsManager);
                await ToolGraphicsManagerHelper.PauseAsync(MeasurementGraphicsManager);
            }
        }

        public RelayCommand MouseEnterCmd => _mouseEnterCmd;

        private void InvokeMouseEnter(MouseEventArgs e)
        {
            // Ignore other tools while bounding is active
            if (BoundingBoxUtility.IsActive) BoundingBoxUtility.OnMouseEnter(e);
        }

        #endregion

        /// <summary>
        /// Keeps the caption in step with the video name and draws or removes the metadata graphics
        /// on the map when their display is switched.
        /// </summary>
        private async void Video_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
                Caption = Video.Name;
            else if (e.PropertyName == "IsDisplayOnMapEnabled")
            {
                if (Video.IsDisplayOnMapEnabled)
                    await MetadataGraphicsManager.UpdateAsync(Video.MISBMetadata, true);
                else
                    await MetadataGraphicsManager.RemoveAsync(true);
            }
        }

        /// <summary>
        /// Framework tool-change events are forwarded with both IDs so the old tool is torn down
        /// and the new one set up.
        /// </summary>
        private void OnActiveToolChanged(ToolEventArgs e)
        {
            UpdatePaneForActiveTool(e.CurrentID, e.PreviousID);
        }

        private void Video_OnFrameReceived(object sender, EventArgs e)
        {
            Frame = Video.Frame;
        }

        /// <summary>
        /// When playback stops, all recordings end, as in StopAllRecording, and the camera trail is
        /// cleared.
        /// </summary>
        private async void Video_OnStateReceived(object sender, PlaybackState state)
        {
            if (state == PlaybackState.Stopped)
            {
                await StopAllRecording();
                await MetadataGraphicsManager.RemoveCameraPointTrailAsync();
            }
        }

        /// <summary>
        /// Null metadata is ignored. Otherwise the metadata and video graphics are always updated.
        /// Features, sketching and measurement are updated only when active, and the map time
        /// follows when sync is on. The north arrow is recomputed last.
        /// </summary>
        private async void Video_OnMetadataReceived(object sender, MetadataInfo metadataInfo)
        {
            if (metadataInfo == null)
                return;

            // Update metadata Graphic
            await MetadataGraphicsManager.UpdateAsync(metadataInfo, false);

            //Update Video graphics with new metadataInfo
            await VideoGraphicsManager.UpdateAsync(null, false);

            if (IsDisplayFeaturesEnabled)
                await FeatureGraphicsManager.UpdateAsync(null, false);

            if (SketchingGraphicsManager.IsActive)
                await SketchingGraphicsManager.UpdateAsync(null);

            if (MeasurementGraphicsManager.IsActive)
                await MeasurementGraphicsManager.UpdateAsync(null, false);

            //update map time
            if (IsSyncMapTimeToVideoEnabled)
            {
                // Passing true keeps the map from moving until the time leaves the window or
                // passes its start by more than one second.
                if (metadataInfo.TryGetAttribute(MetaDataUID.UID_UNIX_TIME_STAMP, out DateTime curTime))
                    UpdateMapTime(curTime, true);
            }

            await UpdateNorthArrowTransform();
        }

        /// <summary>
        /// Each VMTI data set from the video is drawn as it arrives.
        /// </summary>
        private async void Video_OnKLVDataSetReceived(object sender, KlvDataSet dataset)
        {
            // Update metadata Graphic
            await VMTIGraphicsManager.UpdateAsync(dataset, false);
        }

        private async void OnTrackerDataUpdated(object sender, KlvDataSet dataset)
        {
            // It doesn't need to clear the tracker
            await TrackerGraphicsManager.UpdateAsync(dataset);
        }

        /// <summary>
        /// An empty target list is passed with true so tracker graphics are redrawn with no targets
        /// whenever the tracker is switched on or off.
        /// </summary>
        private async void OnTrackerActivationChanged(object sender, bool activated)
        {
            var emptyDataSet = new Klv0903Parser.Klv0903VMTIStruct() { VTargets = new List<Klv0903Parser.Klv0903VTarget>() };
            await TrackerGraphicsManager.UpdateAsync(emptyDataSet, true);
        }

        /// <summary>
        /// Builds a snapshot for saving; a null MapURI is saved as an empty string. Enhancement
        /// values are saved only for a LoadedVideo, under the same keys InitializeAsync reads.
        /// </summary>
        public override CIMView ViewState
        {
            get
            {
                var cimView = new CIMGenericView()
                {
                    ViewType = PaneTypeId,
                    ViewXML = MapURI ?? String.Empty,
                    InstanceID = (int)InstanceID,
                    ViewableObjectPath = Video.CIMPath,
                    ViewProperties = (Video is LoadedVideo) ? new Dictionary<string, object>()
                        {
                            { CIMPropsKey_EnhancementInvert, ImageEnhancement?.Invert },
                            { CIMPropsKey_EnhancementBrightness, ImageEnhancement?.Brightness },
                            { CIMPropsKey_EnhancementContrast, ImageEnhancement?.Contrast },
                            { CIMPropsKey_EnhancementSaturation, ImageEnhancement?.Saturation },
                            { CIMPropsKey_EnhancementGamma, ImageEnhancement?.Gamma }
                        } : new Dictionary<string, object>()
                };

                return cimView;
            }
        }

        View IVideoPane.GetAssociatedMapView()
        {
            return Video.AssociatedMapView;
        }

        /// <summary>
        /// Finds the map viewer pane showing this video's map view. SingleOrDefault throws when
        /// more than one pane matches, which is caught and turned into null.
        /// </summary>
        Pane IVideoPane.GetAssociatedMapViewerPane()
        {
            try
            {
                return FrameworkApplication.Panes.OfType<ViewerPaneViewModel>().SingleOrDefault(pane => pane.GetActiveView() == ((IVideoPane)this).GetAssociatedMapView());
            }
            catch { }

            return null;
        }

        #endregion

        #region Helper

        /// <summary>
        /// Scales a view measurement to video pixels and rounds; a ratio of 2.0 maps 100.3 to 201.
        /// </summary>
        int ToVideoInt(double val)
        {
            return (int)Math.Round(val * VideoPanZoomUtility.VideoToViewRatio);
        }

        #endregion
    }
}
