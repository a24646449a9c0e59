/*
 * Tracks the full motion video panes open for each map and keeps the application's ribbon
 * condition states in step with them. Project, map, table-of-contents and pane events feed a
 * registry of videos keyed by standalone video path, grouped per map URI. Button handlers read
 * that registry to open players, zoom, follow, bookmark, copy and paste. Automatic following runs
 * one timer per map, and each tick zooms that map's view to the videos it follows. Feed settings
 * are saved into the project's module settings and loaded back from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.FeedManager;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.FullMotionVideo
{
	internal sealed partial class FullMotionVideoModule : Module, IInternalFullMotionVideoModule, IFullMotionVideoSync
	{
		private const string ModuleID = "esri_FullMotionVideo";
		private const string ModuleSettings = "ModuleSettings";
		private const string FeedManagerDockpaneID = "esri_video_FeedManagerDockPane";
		private const string MetadataDockpaneID = "esri_video_videoMetadataDockPane";
		private const string VideoSearchDockpaneID = "esri_video_VideoSearchDockPane";
		private const string VideoObjectTrackerDockpaneID = "esri_video_VideoObjectTrackerDockPane";

		/// <summary>
		/// Condition IDs that UpdateState switches on and off through FrameworkApplication.State so
		/// ribbon controls can enable or disable themselves.
		/// </summary>
		private const string MapHasOpenVideoState = "esri_fullmotionvideo_mapHasOpenVideoState";
		private const string MapHasOpenArchivedVideosState = "esri_fullmotionvideo_mapHasOpenArchivedVideosState";
		private const string ActiveVideoHasMetadataState = "esri_fullmotionvideo_activeVideoHasMetadataState";
		private const string ActiveVideoIsReviewingState = "esri_fullmotionvideo_activeVideoIsReviewingState";
		private const string ActiveVideoIsLiveStreamState = "esri_fullmotionvideo_activeVideoIsLiveStreamState";
		private const string SelectedVideoIsOpenState = "esri_fullmotionvideo_selectedVideoIsOpenState";
		private const string SelectedVideoHasMetadataState = "esri_fullmotionvideo_selectedVideoHasMetadataState";
		private const string VideoObjectTrackerState = "esri_fullmotionvideo_videoObjectTrackerAvailableState";

		/// <summary>
		/// Shared lock for the double-checked creation of the video service in
		/// InitializeFMVService.
		/// </summary>
		private static readonly object _initMutex = new object();

		private static FullMotionVideoModule _this = null;

		/// <summary>
		/// One following timer per map URI, shared by every pane that follows on that map; an entry
		/// is removed and its timer closed once its last pane stops following.
		/// </summary>
		private readonly Dictionary<string, AutomaticFollowingTimer> _afTimers = new Dictionary<string, AutomaticFollowingTimer>();
		private VideoPaneViewModel _activeVideoPaneVM;
		/// <summary>
		/// Map URI to the set of standalone video paths registered for that map; the paths are the
		/// keys of _videos.
		/// </summary>
		private Dictionary<string, HashSet<string>> _map2SV;
		/// <summary>
		/// Standalone video path to its Video and pane; the pane is null when the video stays
		/// registered after its pane is cleared through UpdateVideo.
		/// </summary>
		private Dictionary<string, KeyValuePair<Video, VideoPaneViewModel>> _videos;
		private IFullMotionVideoService _fmvService;
		private SynchronizedPlaybackManager _syncedPlaybackManager;

		internal FullMotionVideoModule()
		{
			_this = this;
		}

		#region Module Overrides

		/// <summary>
		/// Creates the registries before subscribing, because the handlers read them. Settings are
		/// loaded here for a project that is already open, and the service is created eagerly.
		/// </summary>
		protected override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			_map2SV = new Dictionary<string, HashSet<string>>();
			_videos = new Dictionary<string, KeyValuePair<Video, VideoPaneViewModel>>();

			ProjectOpenedEvent.Subscribe(OnProjectOpen);
			ProjectSavingEvent.Subscribe(OnProjectSave, false);

			StandaloneVideosAddedEvent.Subscribe(OnStandaloneVideoAdded);
			StandaloneVideosRemovedEvent.Subscribe(OnStandaloneVideoRemoved);
			Mapping.Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
			ArcGISMapClosingEvents.Subscribe(OnMapClosing);
			Mapping.Events.TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged);

			if (Project.Current?.GetInternal() is IInternalProject project)
				LoadModuleSettings(project);

			// When the stored key is zero, the format falls back to the local date-time format.
			if (Properties.Settings.Default.DateTimeFormatKey == 0)
				Properties.Settings.Default.DateTimeFormat = PropertyPages.Options.Utilities.GetLocalDateTimeFormat();

			InitializeFMVService();

			return true;
		}

		protected override void Uninitialize()
		{
			ProjectOpenedEvent.Unsubscribe(OnProjectOpen);
			ProjectSavingEvent.Unsubscribe(OnProjectSave);

			StandaloneVideosAddedEvent.Unsubscribe(OnStandaloneVideoAdded);
			StandaloneVideosRemovedEvent.Unsubscribe(OnStandaloneVideoRemoved);
			Mapping.Events.ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
			ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);
			Mapping.Events.TOCSelectionChangedEvent.Unsubscribe(OnTOCSelectionChanged);
		}

		/// <summary>
		/// Opening or closing a pane changes which selected videos count as open, so both
		/// selected-video states are recomputed.
		/// </summary>
		protected override void OnPaneOpened(Pane pane)
		{
			UpdateSelectedVideoStates();
		}

		protected override void OnPaneClosed(Pane pane)
		{
			UpdateSelectedVideoStates();
		}

		protected override void OnPaneActivated(Pane incomingPane)
		{
			if (incomingPane is VideoPaneViewModel videoPaneVM)
			{
				ActiveVideoPaneVM = videoPaneVM;
				UpdateActiveVideoStates(videoPaneVM.Video);
			}
		}

		/// <summary>
		/// Clearing the active pane here does not always clear RibbonTarget; the setter below keeps
		/// the last video pane as ribbon target unless that pane is closing.
		/// </summary>
		protected override void OnPaneDeactivated(Pane outgoingPane)
		{
			if (outgoingPane is VideoPaneViewModel)
			{
				ActiveVideoPaneVM = null;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Set by the constructor; the FindModule lookup is only reached if the property is read
		/// before the module has been constructed.
		/// </summary>
		internal static FullMotionVideoModule Current
		{
			get
			{
				return _this ??= (FrameworkApplication.FindModule(ModuleID) as FullMotionVideoModule);
			}
		}

		internal static IInternalFullMotionVideoModule Internal => Current;

		internal static IInternalMappingModule InternalMappingModule => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

		internal static bool HasImageAnalystLicense
		{
			get
			{
				return LicensingUtilities.HasImageAnalystExtensionLicense(false);
			}
		}

		internal static int ProjectID
		{
			get
			{
				return Project.Current?.GetID() ?? -1;
			}
		}

		internal IFullMotionVideoService FMVService
		{
			get
			{
				InitializeFMVService();

				return _fmvService;
			}
		}

		internal SynchronizedPlaybackManager SyncedPlaybackManager
		{
			get
			{
				_syncedPlaybackManager ??= new SynchronizedPlaybackManager();
				return _syncedPlaybackManager;
			}
		}

		internal static MeasureType MeasureType { get; set; } = MeasureType.Distance;

		internal static VideoPaneViewModel RibbonTarget { get; private set; } = null;

		/// <summary>
		/// Static forwarder to the instance property, so the change checks and the event below run
		/// on every assignment.
		/// </summary>
		internal static VideoPaneViewModel ActiveVideoPaneVM
		{
			get => Current.InternalActiveVideoPaneVM;
			set => Current.InternalActiveVideoPaneVM = value;
		}

		private VideoPaneViewModel InternalActiveVideoPaneVM
		{
			get => _activeVideoPaneVM;

			set
			{
				// A pane that has no Video yet is ignored and the previous active pane is kept.
				if (value != null && value.Video == null)
					return;

				// No-op when nothing changes: both null, or the same pane instance assigned again.
				// This also means incomingPane cannot be null further down when the new value is
				// null.
				if ((_activeVideoPaneVM == null && value == null) || ((_activeVideoPaneVM != null && value != null) && (_activeVideoPaneVM == value)))
					return;

				// incomingPane holds the previously active pane and is published as the second
				// argument of the event.
				var incomingPane = _activeVideoPaneVM;
				_activeVideoPaneVM = value;

				// A new pane always becomes the ribbon target. A null value only clears it when
				// the previous pane is closing, so ribbon commands keep acting on the last video
				// after focus moves to a map view.
				if (_activeVideoPaneVM != null || incomingPane.IsClosing)
					RibbonTarget = _activeVideoPaneVM;

				ActiveVideoPaneChangedEvent.Publish(new ActiveVideoPaneChangedEventArgs(_activeVideoPaneVM, incomingPane));
			}
		}

		#endregion

		#region Automatic Following

		/// <summary>
		/// Runs on the QueuedTask thread. It creates the map's timer on first use, and Add then
		/// zooms at once and restarts the timer.
		/// </summary>
		internal Task StartFollowing(VideoPaneViewModel vm)
		{
			return QueuedTask.Run(() =>
			{
				var mapURI = vm.Video.AssociatedMap.URI;
				var view = mapURI != null ? vm.Video.AssociatedMapView : null;

				if (view == null)
					return;

				// All panes on the same map share one timer, so they are followed together through
				// a cumulative envelope.
				if (!_afTimers.TryGetValue(mapURI, out var timer))
					_afTimers.Add(mapURI, timer = new AutomaticFollowingTimer(view));

				timer.Add(vm);
			});
		}

		internal Task StopFollowing(VideoPaneViewModel vm)
		{
			return QueuedTask.Run(() =>
			{
				var mapURI = vm.Video.AssociatedMap.URI;

				if (mapURI == null)
					return;

				// The timer is removed and closed only when Remove reports that no panes are left
				// on it.
				if (_afTimers.TryGetValue(mapURI, out var timer) && timer.Remove(vm) == 0 && _afTimers.Remove(mapURI))
					timer.Close();
			});
		}

		internal void SuspendFollowing(string mapURI, bool suspend)
		{
			if (_afTimers.TryGetValue(mapURI, out var timer))
				timer.Enabled = suspend;
		}

		#endregion

		#region Bookmarks

		/// <summary>
		/// Snaps a PNG thumbnail, creates a video bookmark at the current elapsed time, then
		/// attaches the thumbnail to it. If the current extent does not intersect the video's
		/// envelope, the view is zoomed to the video first and its old extent is restored in
		/// finally, whether the bookmark succeeded, failed or was cancelled.
		/// </summary>
		internal async Task CreateVideoBookmarkAsync(Video video)
		{
			var reset = false;
			Envelope extent = null;
			var activeMV = InternalMappingModule.ActiveMapView;

			try
			{
				var bookmarkName = video.Name;
				// Temp file name with its extension replaced by png, written by Snap below.
				var thumbnailPath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetTempFileName()), "png");

				video.Snap(thumbnailPath, null);

				await QueuedTask.Run(() =>
				{
					var videoEnvelope = video.GetVideoEnvelope(VideoEnvelopeType.All);

					if (videoEnvelope != null)
					{
						extent = activeMV.GetExtent();
						// The view extent is projected into the video envelope's spatial reference
						// so the intersection test compares like coordinates.
						var projected = GeometryEngine.Instance.Project(extent, videoEnvelope.SpatialReference) as Envelope;

						reset = !projected.Intersects(videoEnvelope);
						if (reset)
							activeMV.ExecuteZoomToGeometry(videoEnvelope);
					}
				});

				// The bookmark position is the elapsed time in ticks, passed as a double; the same
				// path and position identify the bookmark when the thumbnail is updated.
				await InternalMappingModule.CreateVideoBookmarkAsync(bookmarkName, video.SourceURI.LocalPath, (double)video.ElapsedTime.Ticks, Progressor.None);
				await InternalMappingModule.UpdateVideoBookmarkThumbnailAsync(video.SourceURI.LocalPath, (double)video.ElapsedTime.Ticks, thumbnailPath, Progressor.None);
			}
			catch (TaskCanceledException) { }
			catch (Exception ex)
			{
				GeneralUtil.NotifyOnException(ex);
			}
			finally
			{
				if (reset && extent != null)
				{
					await QueuedTask.Run(() =>
					{
						activeMV.ExecuteZoomToGeometry(extent);
					});
				}
			}
		}

		#endregion

		#region Video Registry

		/// <summary>
		/// Closes the pane if there is one, disposes the Video and drops the entry; returns false
		/// when the path is not registered. Callers remove the path from its map set themselves.
		/// </summary>
		private bool RemoveVideo(string svPath)
		{
			if (_videos.TryGetValue(svPath, out var vItem))
			{
				vItem.Value?.Close();
				vItem.Key.Dispose();

				_videos.Remove(svPath);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Filter used by the queries below: when isOpen is false every item passes, and otherwise
		/// only items that have a pane pass.
		/// </summary>
		private bool IsOpen(bool isOpen, VideoPaneViewModel vpVM)
		{
			return (!isOpen || vpVM != null);
		}

		private KeyValuePair<Video, VideoPaneViewModel>? GetVideoItem(string svPath)
		{
			try
			{
				// An unknown path gives an empty sequence, so First throws; that is caught and
				// null is returned.
				return GetVideoItems(new[] { svPath }).First();
			}
			catch { }

			return null;
		}

		/// <summary>
		/// A null path list selects every registered video. The result is a lazy LINQ query over
		/// _videos.
		/// </summary>
		private IEnumerable<KeyValuePair<Video, VideoPaneViewModel>> GetVideoItems(IEnumerable<string> svPaths = null)
		{
			try
			{
				return _videos.Where(v =>
					svPaths?.Contains(v.Key) ?? true).Select(v =>
				{
					return v.Value;
				});
			}
			catch { }

			return Enumerable.Empty<KeyValuePair<Video, VideoPaneViewModel>>();
		}

		/// <summary>
		/// Returns true when the registry changed. A known path keeps its Video only if the same
		/// instance is passed, and then gets the new pane, which may be null. A new path is added
		/// only with a non-null pane; otherwise nothing is recorded. Map states are refreshed in
		/// every case.
		/// </summary>
		internal bool UpdateVideo(Video video, VideoPaneViewModel videoPaneVM = null)
		{
			var svPath = video.CIMPath;
			var mapURI = video.AssociatedMap.URI;

			var result = false;

			if (_map2SV.TryGetValue(mapURI, out var set))
			{
				if (set.Contains(svPath))
				{
					if (_videos.TryGetValue(svPath, out var vItem))
					{
						if (vItem.Key == video)
						{
							_videos[svPath] = new KeyValuePair<Video, VideoPaneViewModel>(vItem.Key, videoPaneVM);
							result = true;
						}
					}
				}
				else if (videoPaneVM != null)
				{
					set.Add(svPath);
					_videos.Add(svPath, new KeyValuePair<Video, VideoPaneViewModel>(video, videoPaneVM));
					result = true;
				}
			}
			else if (videoPaneVM != null)
			{
				_map2SV.Add(mapURI, new HashSet<string> { svPath });
				_videos.Add(svPath, new KeyValuePair<Video, VideoPaneViewModel>(video, videoPaneVM));
				result = true;
			}

			UpdateMapStates();

			return result;
		}

		/// <summary>
		/// An empty mapURI means the active map view's map. A map with no registered set makes the
		/// indexer throw; that is caught and an empty sequence is returned.
		/// </summary>
		internal IEnumerable<Video> GetVideos(string mapURI = "", bool isOpen = true)
		{
			try
			{
				if (string.IsNullOrEmpty(mapURI))
					mapURI = InternalMappingModule?.ActiveMapView?.MapURI;

				return GetVideoItems(_map2SV[mapURI]).Where(vItem =>
				{
					return IsOpen(isOpen, vItem.Value);
				}).Select(vItem =>
				{
					return vItem.Key;
				});
			}
			catch { }

			return Enumerable.Empty<Video>();
		}

		internal VideoPaneViewModel GetVideoPaneVM(Video video)
		{
			return GetVideoItem(video.CIMPath)?.Value;
		}

		internal IEnumerable<VideoPaneViewModel> GetVideoPaneVMs(string mapURI = "", bool isOpen = true)
		{
			try
			{
				if (string.IsNullOrEmpty(mapURI))
					mapURI = InternalMappingModule?.ActiveMapView?.MapURI;

				return GetVideoItems(_map2SV[mapURI]).Where(vItem =>
				{
					return IsOpen(isOpen, vItem.Value);
				}).Select(vItem =>
				{
					return vItem.Value;
				});
			}
			catch { }

			return Enumerable.Empty<VideoPaneViewModel>();
		}

		/// <summary>
		/// Finds the first video whose source URI equals the parsed source, searching one map when
		/// mapURI is given and all maps otherwise. An unparsable source or unknown map yields the
		/// default pair, with a null Video and pane.
		/// </summary>
		internal KeyValuePair<Video, VideoPaneViewModel> FindVideoItem(string source, string mapURI = "")
		{
			try
			{
				var srcURI = new System.Uri(source);

				var set = string.IsNullOrEmpty(mapURI) ? null : _map2SV[mapURI];

				return GetVideoItems(set).Where(vItem =>
				{
					return vItem.Key?.SourceURI == srcURI;
				}).FirstOrDefault();
			}
			catch { }

			return default(KeyValuePair<Video, VideoPaneViewModel>);
		}

		/// <summary>
		/// Selected standalone videos in the active table of contents, or an empty sequence when
		/// there is no TOC or selection.
		/// </summary>
		private IEnumerable<StandaloneVideo> GetSelectedSVs()
		{
			return InternalMappingModule?.ActiveTOC?.SelectedStandaloneVideos?.ToHashSet()
				?? Enumerable.Empty<StandaloneVideo>();
		}

		/// <summary>
		/// Panes of the selected videos. With hasMetadata true only videos that have metadata pass,
		/// and with isOpen false videos whose pane is null are included, so those entries are null.
		/// </summary>
		private IEnumerable<VideoPaneViewModel> GetSelectedVideoPaneVMs(bool hasMetadata = true, bool isOpen = true)
		{
			try
			{
				return GetVideoItems(GetSelectedSVs().Select(sv => sv.URI)).Where(
					vItem =>
					{
						return IsOpen(isOpen, vItem.Value) && ((vItem.Key?.HasMetadata ?? false) || !hasMetadata);
					}).Select(vItem =>
					{
						return vItem.Value;
					});
			}
			catch { }

			return Enumerable.Empty<VideoPaneViewModel>();
		}

		#endregion

		#region Service

		/// <summary>
		/// The null check before the lock skips locking once the service exists; the second check
		/// stops two threads from both creating and advising it.
		/// </summary>
		private void InitializeFMVService()
		{
			if (_fmvService != null)
				return;

			lock (_initMutex)
			{
				if (_fmvService != null)
					return;

				_fmvService = ServiceManager.Find<IFullMotionVideoService>();
				(_fmvService as IDesktopServiceRegisterSync)?.Advise(this);

				// The object tracker condition follows whether its service loaded.
				if (VideoObjectTracker.LoadService())
					FrameworkApplication.State.Activate(VideoObjectTrackerState);
				else
					FrameworkApplication.State.Deactivate(VideoObjectTrackerState);
			}
		}

		private void UninitializeFMVService()
		{
			(_fmvService as IDesktopServiceRegisterSync)?.Unadvise();
			_fmvService = null;
		}

		#endregion

		#region Button Events

		internal void VideoSearchButton()
		{
			FrameworkApplication.DockPaneManager.Find(VideoSearchDockpaneID)?.Activate();
		}

		internal void VideoObjectTrckerButton()
		{
			FrameworkApplication.DockPaneManager.Find(VideoObjectTrackerDockpaneID)?.Activate();
		}

		internal void FeedManagerButton()
		{
			FrameworkApplication.DockPaneManager.Find(FeedManagerDockpaneID)?.Activate();
		}

		/// <summary>
		/// Only runs with an active map view. An empty pageID opens the sheet's default workspace
		/// page, and the workspace is saved for that map only when the dialog returns true.
		/// </summary>
		internal async void ConfigureFMVWorkspaceButton(string pageID = "")
		{
			if (InternalMappingModule?.ActiveMapView?.MapURI is string mapURI)
			{
				if (string.IsNullOrEmpty(pageID))
					pageID = FMVWorkspacePropertyPageBase.PropertySheetPageID;

				var result = PropertySheet.ShowDialog("esri_fullmotionvideo_workspace_PropertySheet", FMVPropertiesResources.Title_Workspace, pageID);

				if (result != null && result == true)
				{
					await FMVWorkspace.SaveWorkspaceAsync(mapURI);
				}
			}
		}

		internal void OpenSelectedVideoPlayerButton()
		{
			foreach (var sv in GetSelectedSVs())
			{
				OpenVideoPlayer(sv);
			}
		}

		/// <summary>
		/// Opens or activates a player for each selected video before showing the metadata dock
		/// pane.
		/// </summary>
		internal void OpenSelectedVideoMetadataButton()
		{
			foreach (var sv in GetSelectedSVs())
			{
				OpenVideoPlayer(sv);
			}

			FrameworkApplication.DockPaneManager.Find(MetadataDockpaneID)?.Activate();
		}

		internal void OpenActiveVideoMetadataButton()
		{
			FrameworkApplication.DockPaneManager.Find(MetadataDockpaneID)?.Activate();
		}

		/// <summary>
		/// Only selected videos that have an open pane and metadata are zoomed to, using their
		/// whole footprint.
		/// </summary>
		internal void ZoomToSelectedVideoButton()
		{
			var vpVMs = GetSelectedVideoPaneVMs();

			if (vpVMs.Count() > 0)
			{
				ZoomToVideos(vpVMs, VideoEnvelopeType.All);
			}
		}

		internal void ZoomToSelectedVideoFrameButton()
		{
			var vpVMs = GetSelectedVideoPaneVMs();

			if (vpVMs.Count() > 0)
			{
				ZoomToVideos(vpVMs, VideoEnvelopeType.FrameOutline);
			}
		}

		/// <summary>
		/// Panes are switched one at a time, each awaited before the next.
		/// </summary>
		internal async void StartFollowingSelectedVideoButton()
		{
			foreach (var videoPane in GetSelectedVideoPaneVMs())
			{
				await videoPane.InvokeEnableAutomaticFollowing(true);
			}
		}

		internal async void StopFollowingSelectedVideoButton()
		{
			foreach (var videoPane in GetSelectedVideoPaneVMs())
			{
				await videoPane.InvokeEnableAutomaticFollowing(false);
			}
		}

		internal async void CopySelectedStandaloneVideoButton()
		{
			await CopySelectedStandaloneVideosAsync();
		}

		internal async void PasteSelectedStandaloneVideosButton()
		{
			if (InternalMappingModule?.ActiveMapView?.MapURI is string mapURI)
				await PasteClipboardStandaloneVideos(mapURI);
		}

		internal void OpenDataSourcePropertiesButton(string pageID = "")
		{
			// The property sheet is built for the project item that the core module's context menu
			// was opened on, with its type ID and the item as arguments.
			var item = (FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule).GetContextMenuProjectItem();
			var propSheetID = "esri_fullmotionvideo_datasetproperties_PropertySheet";
			var title = string.Format(FMVResources.ArchivedVideoDatasetProperties, item.Name);
			var arguments = new object[] { item.TypeID, item };

			PropertySheet.ShowDialog(propSheetID, title, pageID, arguments);
		}

		#endregion

		#region State Management

		private void UpdateState(string state, bool active)
		{
			if (active)
				FrameworkApplication.State.Activate(state);
			else
				FrameworkApplication.State.Deactivate(state);
		}

		/// <summary>
		/// Both states come from the videos with open panes on the active map.
		/// </summary>
		private void UpdateMapStates()
		{
			var videos = GetVideos();
			UpdateState(MapHasOpenVideoState, videos.Count() > 0);
			UpdateState(MapHasOpenArchivedVideosState, videos.Where(v => v.VideoType == VideoType.Archive).Count() > 1);
		}

		private void UpdateSelectedVideoStates()
		{
			// First state: selected videos with an open pane, metadata or not. Second: selected
			// videos that have metadata, whether or not a pane is open.
			UpdateState(SelectedVideoIsOpenState, GetSelectedVideoPaneVMs(false)?.Count() > 0);
			UpdateState(SelectedVideoHasMetadataState, GetSelectedVideoPaneVMs(true, false)?.Count() > 0);
		}

		internal void UpdateActiveVideoStates(Video video)
		{
			// Reviewing is true only for buffered videos; a null video deactivates all three
			// states.
			UpdateState(ActiveVideoIsReviewingState, video is BufferedVideo);
			UpdateState(ActiveVideoHasMetadataState, video?.HasMetadata ?? false);
			UpdateState(ActiveVideoIsLiveStreamState, video != null && video.VideoType == VideoType.Stream);
		}

		#endregion

		#region Settings Management

		/// <summary>
		/// Always writes a ModuleSettings element. Feed settings are added only when the feed
		/// manager has been created and holds at least one feed, so an unused feed manager is not
		/// created just to be saved.
		/// </summary>
		private Task OnProjectSave(ProjectEventArgs args)
		{
			if (args?.Project?.GetInternal() is IInternalProject project)
			{
				var moduleSettings = new XElement(ModuleSettings);

				if (FeedManager.FeedManager.Instance.IsValueCreated && FeedManager.FeedManager.Instance.Value.Count > 0)
				{
					moduleSettings.Add(FeedManager.FeedManager.Instance.Value.SaveXmlSettings);
				}

				return project.PutModuleSettingsAsync(ModuleID, moduleSettings.ToString());
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Reads the VideoFeeds child of the stored settings and reopens its feeds. A missing value
		/// or element leaves feeds alone, and parse or load errors are swallowed.
		/// </summary>
		private async Task LoadModuleSettings(IInternalProject project)
		{
			try
			{
				var xmlString = await project.GetModuleSettingsAsync(ModuleID);

				if (xmlString != null)
				{
					var element = XElement.Parse(xmlString);

					if (element != null)
					{
						var feeds = element.Element("VideoFeeds");

						if (feeds != null)
							await FeedManager.FeedManager.OpenProject(feeds);
					}
				}
			}
			catch (Exception) { }
		}

		private async void OnProjectOpen(ProjectEventArgs args)
		{
			if (args?.Project?.GetInternal() is IInternalProject project)
			{
				// Settings are loaded here only for a newly created project. Initialize loads them for a
				// project that is already open.
				if (args.ProjectOpenMode is ProjectOpenMode.CreateBlank or ProjectOpenMode.CreateFromTemplate)
				{
					await LoadModuleSettings(project);
				}
			}
		}

		#endregion

		#region Public API

		/// <summary>
		/// A registered video with a pane just activates it; a registered video without one gets a
		/// new pane for the existing Video; an unregistered one gets a new Video and pane.
		/// </summary>
		internal VideoPaneViewModel OpenVideoPlayer(StandaloneVideo standaloneVideo)
		{
			if (_videos.TryGetValue(standaloneVideo.URI, out var vItem))
			{
				var videoPaneVM = vItem.Value;

				if (videoPaneVM != null)
				{
					videoPaneVM.Activate();
					return videoPaneVM;
				}
				else
					return VideoPaneViewModel.CreatePane(vItem.Key);
			}

			return VideoPaneViewModel.CreatePane(new Video(standaloneVideo));
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Unions the envelopes of all panes that have a positive area, then scales the result
		/// about its center. For example, a 100 by 50 union with factor 2.3 becomes 230 by 115.
		/// Without an explicit type, each pane's own following envelope type is used, and the
		/// factor is 2.3. Returns null if no envelope qualifies.
		/// </summary>
		private Envelope CreateCumulativeEnvelope(IEnumerable<VideoPaneViewModel> videoPanes, VideoEnvelopeType? envelopeType = null)
		{
			Envelope cumulativeEnvelope = null;

			double extraSpace = (envelopeType == VideoEnvelopeType.FrameOutline) ? 1.7d : 2.3d;

			foreach (var vpVM in videoPanes)
			{
				var envelope = vpVM.Video.GetVideoEnvelope(envelopeType ?? vpVM.AutomaticFollowingET);
				if (envelope != null && envelope.Area > 0)
				{
					cumulativeEnvelope = cumulativeEnvelope?.Union(envelope) ?? envelope;
				}
			}

			return cumulativeEnvelope?.Expand(extraSpace, extraSpace, true);
		}

		/// <summary>
		/// Zooms the view of the first pane to the cumulative envelope of all the panes. Scenes
		/// animate over the timer period and maps jump at once.
		/// </summary>
		private void ZoomToVideos(IEnumerable<VideoPaneViewModel> videoPanes, VideoEnvelopeType envelopeType)
		{
			QueuedTask.Run(() =>
			{
				var activeView = videoPanes.FirstOrDefault()?.Video.AssociatedMapView;

				if (activeView != null)
				{
					var envelope = CreateCumulativeEnvelope(videoPanes, envelopeType);
					if (envelope != null)
					{
						activeView.ExecuteZoomToGeometry(envelope, activeView.Map.IsScene ? AutomaticFollowingTimer.Period : TimeSpan.Zero);
					}
				}
			});
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Only the first video in the event gets a player pane.
		/// </summary>
		private void OnStandaloneVideoAdded(StandaloneVideoEventArgs e)
		{
			if (e.Videos?.First() is StandaloneVideo sv)
			{
				VideoPaneViewModel.CreatePane(new Video(sv));
			}
		}

		/// <summary>
		/// The video is removed from its map's set only after RemoveVideo has closed it and dropped
		/// it from _videos.
		/// </summary>
		private void OnStandaloneVideoRemoved(StandaloneVideoEventArgs e)
		{
			if (e.Videos.First() is StandaloneVideo sv)
			{
				var svPath = sv.URI;

				if (svPath != null &&
						_map2SV.TryGetValue(sv.Map.URI, out var set))
				{
					if (set.Contains(svPath) && RemoveVideo(svPath))
					{
						set.Remove(svPath);
					}
				}
			}
		}

		/// <summary>
		/// Only map views are handled: states are refreshed for the new active map and its saved
		/// workspace is loaded.
		/// </summary>
		private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
		{
			if (e.IncomingView is MapView)
			{
				UpdateMapStates();

				await FMVWorkspace.LoadWorkspaceAsync(e.IncomingView.Map.URI);
			}
		}

		/// <summary>
		/// Closes and disposes every video of the closing map. The map's set is emptied but kept in
		/// _map2SV, and the ribbon target is cleared.
		/// </summary>
		private void OnMapClosing(ArcGISMapClosingEventArgs e)
		{
			var mapURI = e.MapView.MapURI;

			if (_map2SV.TryGetValue(mapURI, out var svPaths))
			{
				foreach (var svPath in svPaths)
					RemoveVideo(svPath);

				svPaths.Clear();
			}

			RibbonTarget = null;
		}

		private void OnTOCSelectionChanged(MapViewEventArgs e)
		{
			UpdateSelectedVideoStates();
		}

		#endregion

		#region IInternalFullMotionVideoModule

		/// <summary>
		/// Bookmarks the video the ribbon currently targets, which may be a pane that is no longer
		/// active.
		/// </summary>
		async Task IInternalFullMotionVideoModule.CreateBookmarkFromActiveVideo()
		{
			if (RibbonTarget?.Video is Video video)
				await CreateVideoBookmarkAsync(video);
		}

		/// <summary>
		/// Every registered video whose local source path matches is opened and seeked. Players are
		/// opened through the WPF dispatcher because creating or activating panes needs the UI
		/// thread.
		/// </summary>
		async Task IInternalFullMotionVideoModule.SeekTo(string videoURI, TimeSpan elapsedTime)
		{
			// Matches are copied to a list first, so opening players while looping cannot change
			// the query being enumerated.
			var videos = _videos.Values.Where(v => v.Key.SourceURI.LocalPath == videoURI).Select(v =>
			{
				return v.Key;
			}).ToList();

			foreach (var video in videos)
			{
				var vpVM = System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					return OpenVideoPlayer(video.StandaloneVideo);
				});

				video.SeekTo(elapsedTime, true);

				//  we actually don't know if new metadata will be added
				//  so wait a bit to see if metadata has been added to the graphics layer.
				await vpVM.MetadataGraphicsManager.RefreshAsync(() =>
				{
					return video.MISBMetadata;
				}, 250);
			}
		}

		#endregion

		#region Copy / Paste

		/// <summary>
		/// Puts the URIs of the selected videos' data connections on the virtual clipboard under
		/// the "ArcGIS StandaloneVideos" format. Selections without such URIs, and errors, clear
		/// the clipboard instead.
		/// </summary>
		public Task CopySelectedStandaloneVideosAsync()
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var types = GetSelectedSVs().Select(sv => (sv.GetDataConnection() as CIMVideoDataConnection)?.URI).OfType<string>().ToArray();
					if (types.Length == 0)
					{
						VirtualClipboard.Clear();
					}
					else
					{
						VirtualClipboard.SetData("ArcGIS StandaloneVideos", types);
					}
				}
				catch
				{
					VirtualClipboard.Clear();
				}
			});
		}

		/// <summary>
		/// Adds the URI strings stored by the copy method to the named map. Nothing happens if the
		/// map or the clipboard data is missing, and an error clears the clipboard.
		/// </summary>
		public Task PasteClipboardStandaloneVideos(string mapURI)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					if (InternalMappingModule.FindMap(mapURI) is Map map &&
						VirtualClipboard.GetData("ArcGIS StandaloneVideos") is string[] svItems)
					{
						((IInternalMap)map).AddURIData(svItems);
					}
				}
				catch
				{
					VirtualClipboard.Clear();
				}
			});
		}

		#endregion

		#region IFullMotionVideoSync

		public void OnPreprocessingComplete(int[] iframes, int[] pframes)
		{
		}

		public void OnInitialDataFound(int time)
		{
		}

		#endregion

		#region Nested Types

		private partial class AutomaticFollowingTimer : System.Timers.Timer
		{
			/// <summary>
			/// Tick interval of the following timer, also used as the scene zoom animation time.
			/// </summary>
			public static readonly TimeSpan Period = TimeSpan.FromSeconds(2d);

			private readonly MapViewInternal _view;
			private readonly HashSet<VideoPaneViewModel> _following;

			/// <summary>
			/// Frame outline envelope from the previous single-pane follow, used to extrapolate
			/// motion; null forces the next follow to do a plain zoom.
			/// </summary>
			private Envelope _previous;

			/// <summary>Follows on the view once a period, the panes added to it.</summary>
			internal AutomaticFollowingTimer(MapViewInternal view) : base(Period.TotalMilliseconds)
			{
				_view = view;
				_following = new HashSet<VideoPaneViewModel>();
				Elapsed += OnElapsed;
			}

			/// <summary>
			/// Zooms the view to the followed panes. With exactly one pane following its frame
			/// outline, the next position is predicted from the last two frames. In every other
			/// case, the cumulative envelope of all panes is used.
			/// </summary>
			private void Follow()
			{
				if (_following.Count == 1 && _following.First().AutomaticFollowingET == VideoEnvelopeType.FrameOutline)
				{
					var envelope = _following.First().Video.GetVideoEnvelope(VideoEnvelopeType.FrameOutline)?.Expand(1.7, 1.7, true);

					// With no frame outline the prediction is reset, so the next valid envelope
					// starts again with a direct zoom.
					if (envelope == null)
					{
						_previous = null;
						return;
					}
					else if (_previous == null)
					{
						_view.ExecuteZoomToGeometry(envelope);
						_previous = envelope;
						return;
					}

					// Linear extrapolation of the center: if it moved from x 10 to x 12, the
					// predicted center is x 14.
					var center = new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ
					{
						X = 2 * envelope.Center.X - _previous.Center.X,
						Y = 2 * envelope.Center.Y - _previous.Center.Y,
						Z = 2 * envelope.Center.Z - _previous.Center.Z
					};

					// Half-widths large enough to still contain the previous envelope around the
					// predicted center. With previous XMin 8, XMax 12 and center 14, deltaX is
					// max(12 - 14, 14 - 8) = 6, giving an extent from 8 to 20.
					var deltaX = Math.Max(_previous.XMax - center.X, center.X - _previous.XMin);
					var deltaY = Math.Max(_previous.YMax - center.Y, center.Y - _previous.YMin);
					var deltaZ = Math.Max(_previous.ZMax - center.Z, center.Z - _previous.ZMin);

					using (var builder = new EnvelopeBuilder(Local.VideoUtil.GetWGS84SpatialReference()))
					{
						builder.XMin = center.X - deltaX;
						builder.XMax = center.X + deltaX;
						builder.YMin = center.Y - deltaY;
						builder.YMax = center.Y + deltaY;
						builder.ZMin = center.Z - deltaZ;
						builder.ZMax = center.Z + deltaZ;

						_view.ExecuteZoomToGeometry(builder.ToGeometry(), _view.Map.IsScene ? Period : TimeSpan.Zero);
					}

					// The actual frame envelope, not the predicted one, is kept for the next
					// extrapolation.
					_previous = envelope;
				}
				else
				{
					var envelope = Current.CreateCumulativeEnvelope(_following);
					if (envelope != null)
					{
						_view.ExecuteZoomToGeometry(envelope);
						// Leaving single-pane mode drops the prediction history.
						_previous = null;
					}
				}
			}

			/// <summary>
			/// The timer is stopped while the set changes, so a tick cannot run Follow on a
			/// half-updated set. If the change took effect and panes remain, it zooms at once and
			/// restarts. The returned count lets StopFollowing close the timer at zero.
			/// </summary>
			private int Update(VideoPaneViewModel vm, Func<VideoPaneViewModel, bool> update)
			{
				Stop();

				if (update(vm) && _following.Count > 0)
				{
					Follow();
					Start();
				}

				return _following.Count;
			}

			internal int Add(VideoPaneViewModel vm)
			{
				return Update(vm, _following.Add);
			}

			internal int Remove(VideoPaneViewModel vm)
			{
				return Update(vm, _following.Remove);
			}

			/// <summary>
			/// Elapsed is raised on a thread-pool thread, so Follow is queued onto the QueuedTask
			/// thread where map view calls are made.
			/// </summary>
			private void OnElapsed(object sender, System.Timers.ElapsedEventArgs e)
			{
				QueuedTask.Run(Follow);
			}
		}

		#endregion
	}
}
