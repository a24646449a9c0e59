/*
 * Backs a dockable pane that searches video files, folders and feature classes for time segments
 * that match an extent and/or a date range, then opens a chosen segment in a video player. Input
 * paths collect in InputFiles, from browse dialogs or a typed path. The extent comes from the map
 * view, a drawn box, a feature layer's geometry or SetExtent. Extent, date and search flags are
 * held by IVideoSearchService rather than here. SearchButton runs or cancels the service search on
 * a background thread according to SearchState, and the service reports matches back through
 * ReceiveVideoSearchResult. Map event subscriptions are added while the pane is visible and
 * removed when it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV;
using ArcGIS.Desktop.Internal.MotionImagery.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.UI;
using ArcGIS.Desktop.MotionImagery;
using ArcGIS.Desktop.MotionImagery.UI;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoSearch
{
	/// <summary>
	/// View model for the video search dock pane; it also acts as the result receiver handed to the
	/// search service.
	/// </summary>
	internal class VideoSearchDockPaneViewModel : DockPane, IVideoSearchResultReceiver
	{
		#region Constructor and related methods

		internal const string DockPaneID = "esri_motionimagery_videoSearchDockPane";

		/// <summary>
		/// ActivateSearchBoxCmd is enabled only when the bounding-box option is on and the active
		/// pane is a map viewer whose view is a MapViewInternal.
		/// </summary>
		public VideoSearchDockPaneViewModel()
		{
			AddDataCmd = new RelayCommand(AddData);
			RemoveCmd = new RelayCommand(RemoveFilesOrFolders);
			SearchCmd = new RelayCommand(SearchButton);
			AddToCurrentMapCmd = new RelayCommand(AddToCurrentMap);
			ExportClipCmd = new RelayCommand(ExportClip, () => false, acceptsMouseInvokeOnly: true);
			ActivateSearchBoxCmd = new RelayCommand(ActivateSearchBox, () => BoundingBox && FrameworkApplication.Panes?.ActivePane is ViewerPaneViewModel map && map.View is MapViewInternal, acceptsMouseInvokeOnly: true);
			ClearCmd = new RelayCommand(Clear);
		}

		/// <summary>
		/// The pane hides itself when the license check returns true.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			if (await MotionImageryModule.ValidateLicenseAsync())
			{
				Hide();
			}
		}

		/// <summary>
		/// Runs after base uninitialization and disconnects every command created in the
		/// constructor.
		/// </summary>
		protected override async Task UninitializeAsync()
		{
			await base.UninitializeAsync();

            AddDataCmd.Disconnect();
			RemoveCmd.Disconnect();
			SearchCmd.Disconnect();
			AddToCurrentMapCmd.Disconnect();
			ExportClipCmd.Disconnect();
			ActivateSearchBoxCmd.Disconnect();
			ClearCmd.Disconnect();
		}

		/// <summary>
		/// Does nothing if the dock pane manager returns no pane for DockPaneID.
		/// </summary>
		internal static void Show()
		{
			DockPane pane = FrameworkApplication.DockPaneManager.Find(DockPaneID);
			pane?.Activate();
		}

		#endregion

		#region Fields and Properties

		#region INPUT

		public ObservableCollection<string> InputFiles { get; } = new ObservableCollection<string>();

		/// <summary>
		/// Index into InputFiles used by RemoveFilesOrFolders; an out-of-range value makes removal
		/// a no-op.
		/// </summary>
		public int SelectedFileIndex { get; set; }

		/// <summary>
		/// Chooses the browse dialog in AddData: 0 opens folders, 1 opens videos and 2 opens
		/// feature classes; any other value adds nothing.
		/// </summary>
		public int FolderOrVideoSelector { get; set; }

		#region InputFilename

		private string inputFilename = null;

		public string InputFilename
		{
			get { return inputFilename; }
			set { SetProperty(ref inputFilename, value, () => InputFilename); }
		}

		#endregion

		#region AddDataCmd

		public RelayCommand AddDataCmd { get; init; }

		/// <summary>
		/// A typed path takes priority over browsing, and the text box is cleared afterwards in
		/// both cases.
		/// </summary>
		private void AddData()
		{
			if (string.IsNullOrWhiteSpace(InputFilename))
			{
				switch (FolderOrVideoSelector)
				{
					case 0: AddFolders(); break;
					case 1: AddVideos(); break;
					case 2: AddFeatureClasses(); break;
				}
			}
			else
			{
				AddPath(InputFilename);
			}
			InputFilename = null;
		}

		/// <summary>
		/// The duplicate check is an exact, case-sensitive string match, so "C:\v\a.mp4" and
		/// "c:\v\a.mp4" would both be kept.
		/// </summary>
		private void AddPath(string s)
		{
			try
			{
				foreach (var item in InputFiles)
				{
					if (s == item)
					{
						return;
					}
				}

				InputFiles.Add(s);
			}
			catch
			{

			}
		}

		/// <summary>
		/// ShowDialog returns a nullable bool whose Value is read directly; only selected items
		/// that implement IItemInternal contribute their catalog path.
		/// </summary>
		private void AddVideos()
		{
			BrowseEnvironment browse = new BrowseEnvironment(ItemFilters.Videos)
			{
				Title = LocalResources.VideoSearch.AddVideos,
				IsSaveMode = false,
				IsMultipleSelect = true
			};

			var b = BrowseDialog.ShowDialog(browse);
			if (b.Value)
			{
				foreach (var selectedItem in browse.SelectedItems)
				{
					if (selectedItem is IItemInternal itemInternal)
					{
						AddPath(itemInternal.ItemInfoValue.catalogPath);
					}
				}
			}
		}

		/// <summary>
		/// Same flow as AddVideos, with a folder filter and title.
		/// </summary>
		private void AddFolders()
		{
			BrowseEnvironment browse = new BrowseEnvironment(ItemFilters.Folders)
			{
				Title = LocalResources.VideoSearch.AddFolders,
				IsSaveMode = false,
				IsMultipleSelect = true
			};

			var b = BrowseDialog.ShowDialog(browse);
			if (b.Value)
			{
				foreach (var selectedItem in browse.SelectedItems)
				{
					if (selectedItem is IItemInternal itemInternal)
					{
						AddPath(itemInternal.ItemInfoValue.catalogPath);
					}
				}
			}
		}

		private void AddFeatureClasses()
		{
			BrowseEnvironment browse = new BrowseEnvironment(ItemFilters.FeatureClasses_All)
			{
				Title = LocalResources.VideoSearch.AddFeatureClasses,
				IsSaveMode = false,
				IsMultipleSelect = true
			};

			var b = BrowseDialog.ShowDialog(browse);
			if (b.Value)
			{
				foreach (var selectedItem in browse.SelectedItems)
				{
					if (selectedItem is IItemInternal itemInternal)
					{
						AddPath(itemInternal.ItemInfoValue.catalogPath);
					}
				}
			}
		}

		#endregion

		#region RemoveCmd



		public RelayCommand RemoveCmd { get; init; }

		private void RemoveFilesOrFolders()
		{
			if (0 <= SelectedFileIndex && SelectedFileIndex < InputFiles.Count)
			{
				InputFiles.RemoveAt(SelectedFileIndex);
			}
		}

		#endregion

		#region CurrentMapExtent

		bool currentMapExtent = false;
		/// <summary>
		/// Turning this on copies the current map extent at once, and OnMapViewCameraChanged keeps
		/// it in step afterwards; turning it off leaves the last extent in place.
		/// </summary>
		public bool CurrentMapExtent
		{
			get
			{
				return currentMapExtent;
			}

			set
			{
				currentMapExtent = value;

				if (value)
				{
					SetExtentToMapExtent();
				}
			}
		}

		/// <summary>
		/// The flag lives in the service. Enabling it seeds the extent from the map only when no
		/// other extent source (map extent, feature layer or drawn box) is selected.
		/// </summary>
		public bool SearchByExtent
		{
			get
			{
				return service.SearchByExtent;
			}

			set
			{
				service.SearchByExtent = value;

				if (value && !currentMapExtent && !featureLayer && !BoundingBox)
				{
					SetExtentToMapExtent();
				}

				// Disabling extent search also ends an active search box tool and restores the
				// previous tool.
				if (!value)
				{
					if (searchTool != null)
					{
						DeactivateSearchBox();
					}
				}
			}
		}

		bool boundingBox = false;
		/// <summary>
		/// Besides gating ActivateSearchBoxCmd, clearing this option ends an active search box
		/// tool.
		/// </summary>
		public bool BoundingBox
		{
			get
			{
				return boundingBox;
			}

			set
			{
				boundingBox = value;

				if (!value)
				{
					if (searchTool != null)
					{
						DeactivateSearchBox();
					}
				}
			}
		}

		/// <summary>
		/// Corners are WGS84 coordinates stored in the service. These setters raise no change
		/// notification, so callers call NotifyPropertyChanged after updating them.
		/// </summary>
		public WKSPoint ExtentUpperLeft
		{
			get
			{
				return service.ExtentUpperLeft;
			}

			set
			{
				service.ExtentUpperLeft = value;
			}
		}

		public WKSPoint ExtentLowerRight
		{
			get
			{
				return service.ExtentLowerRight;
			}

			set
			{
				service.ExtentLowerRight = value;
			}
		}

		#endregion

		#region Feature Layer
		
		bool featureLayer = false;
		/// <summary>
		/// When switched on, the layer list is rebuilt from the active map's flattened layers,
		/// keeping only feature layers, with the NullFeatureLayer entry at index 0. If no map is
		/// active, the previous list remains. If nothing is selected yet, the first entry, normally
		/// NullFeatureLayer, is chosen.
		/// </summary>
		public bool FeatureLayer
		{
			get
			{
				return featureLayer;
			}

			set
			{
				SetProperty(ref featureLayer, value, () => FeatureLayer);

				if (featureLayer)
				{
					var layers = MotionImageryModule.InternalMappingModule.ActiveMapView?.Map?.GetLayersAsFlattenedList();

					if (layers != null)
					{
						FeatureLayers = new ObservableCollection<BasicFeatureLayer>(layers.OfType<FeatureLayer>().Cast<BasicFeatureLayer>());
						FeatureLayers.Insert(0, new NullFeatureLayer());
					}
				}

				if (SelectedFeatureLayer == null)
				{
					SelectedFeatureLayer = FeatureLayers?.FirstOrDefault();
				}
			}
		}

		private ObservableCollection<BasicFeatureLayer> featureLayeres = null;
		public ObservableCollection<BasicFeatureLayer> FeatureLayers
		{
			get
			{
				return featureLayeres;
			}

			set
			{
				SetProperty(ref featureLayeres, value, () => FeatureLayers);
			}
		}

		BasicFeatureLayer selectedFeatureLayer = null;

		public BasicFeatureLayer SelectedFeatureLayer
		{
			get
			{
				return selectedFeatureLayer;
			}

			set
			{
				SetProperty(ref selectedFeatureLayer, value, () => SelectedFeatureLayer);
			}
		}

		/// <summary>
		/// Marker entry meaning "selected features in every feature layer"; GetFeatureExtent
		/// recognizes it by type.
		/// </summary>
		private class NullFeatureLayer : BasicFeatureLayer
		{
			public string Name
			{
				get
				{
					return LocalResources.VideoSearch.SelectedFeatures;
				}
			}
		}

		#endregion

		#region Date

		/// <summary>
		/// Date filter settings are passed straight through to the service.
		/// </summary>
		public bool SearchByDate
		{
			get
			{
				return service.SearchByDate;
			}

			set
			{
				service.SearchByDate = value;
			}
		}

		public long StartDate
		{
			get
			{
				return service.StartDate;
			}

			set
			{
				service.StartDate = value;
			}
		}

		public long EndDate
		{
			get
			{
				return service.EndDate;
			}

			set
			{
				service.EndDate = value;
			}
		}

		#endregion

		#endregion

		#region OUTPUT

		/// <summary>
		/// Each result holds the video path and the start and end offsets of the matching segment.
		/// </summary>
		public ObservableCollection<Tuple<string, TimeSpan, TimeSpan>> Results { get; } = new ObservableCollection<Tuple<string, TimeSpan, TimeSpan>>();

		public int ResultsIndex { get; set; }

		#region ClearCmd

		public RelayCommand ClearCmd { get; init; }

		private void Clear()
		{
			Results.Clear();
		}

		#endregion

		#region SearchCmd

		public RelayCommand SearchCmd { get; init; }

		/// <summary>
		/// One button both starts and cancels. While the state is Canceling the switch matches no
		/// case, so extra clicks do nothing until the search ends.
		/// </summary>
		private async void SearchButton()
		{
			try
			{
				switch (SearchState)
				{
					case SearchState.Idle: await Search(); break;
					case SearchState.Searching: await Cancel(); break;
				};
				return;
			}
			catch
			{

			}
		}

		/// <summary>
		/// Setting Canceling first lets the loop in GetFeatureExtent stop between layers. The
		/// service's Cancel then runs as a high-priority background task.
		/// </summary>
		private async Task Cancel()
		{
			SearchState = SearchState.Canceling;
			await BackgroundTask.Run(TaskPriority.high, service.Cancel, BackgroundProgressor.None);
		}


		/// <summary>
		/// Steps run in order: mark Searching, clear old results, compute any feature geometry on
		/// the main CIM thread, choose the geodatabase, then run the service search. SearchState
		/// returns to Idle however this ends.
		/// </summary>
		private async Task Search()
		{
			try
			{
				SearchState = SearchState.Searching;
				Results.Clear();

				// Stays null when feature-layer search is off or no shapes are found, and is then
				// passed to the service as IntPtr.Zero.
				ArcGIS.Core.CoreObjectsBase coreGeometry = null;
				if (featureLayer)
				{
					coreGeometry = await QueuedTask.Run(GetFeatureExtent);
				}

				try
				{
					var files = InputFiles.ToArray();
					string videoSearchGDB = "";

					// The type check covers a missing or non-bool setting. The custom geodatabase
					// is used only when this flag is true and its path is non-empty; otherwise the
					// project's default geodatabase is used.
					if (Settings.Default[Constants.Key_UseCustomVideoSearchGeodatabase] is bool && ((bool)Settings.Default[Constants.Key_UseCustomVideoSearchGeodatabase]))
					{
						videoSearchGDB = Settings.Default[Constants.Key_CustomVideoSearchGeodatabase] as string;
					}

					if (string.IsNullOrEmpty(videoSearchGDB))
					{
						videoSearchGDB = Project.Current.DefaultGeodatabasePath;
					}

					// The native geometry handle is disposed in the finally block only after the
					// service call completes, so it stays valid for the whole search. Passing this
					// makes the service call ReceiveVideoSearchResult from its own thread.
					await BackgroundTask.Run(() => service.Search(files, videoSearchGDB, coreGeometry?.Handle ?? IntPtr.Zero, this));
				}
				finally
				{
					if (coreGeometry != null)
						coreGeometry.Dispose();
				}
			}
			catch (OperationCanceledException)
			{

			}
			finally
			{
				SearchState = SearchState.Idle;
			}
		}

		/// <summary>
		/// Resolved once when the view model is created; all extent and date settings are read from
		/// and written to this service.
		/// </summary>
		private readonly IVideoSearchService service = ServiceManager.Find<IVideoSearchService>();

		#region SearchState

		private SearchState searchState = SearchState.Idle;

		public SearchState SearchState
		{
			get
			{
				return searchState;
			}

			set
			{
				SetProperty(ref searchState, value, () => SearchState);
			}
		}

		#endregion

		#endregion

		#region AddToCurrentMap

		public RelayCommand AddToCurrentMapCmd { get; init; }

		/// <summary>
		/// The selected result is ignored when ResultsIndex is out of range.
		/// </summary>
		private void AddToCurrentMap()
		{
			if (0 <= ResultsIndex && ResultsIndex < Results.Count)
			{
				AddToCurrentMap(Results[ResultsIndex]);
			}
		}

		/// <summary>
		/// Chooses one of three paths. If standalone videos with this source (case-insensitive)
		/// already have player panes, those panes are activated and seeked. If the videos exist
		/// without panes, panes are created and seeked once playback is ready. Otherwise the file
		/// is added to the map, the method waits for its panes, then seeks. If adding the data
		/// throws, nothing happens.
		/// </summary>
		public static async void AddToCurrentMap(Tuple<string, TimeSpan, TimeSpan> result)
		{
			IInternalMap map = MotionImageryModule.InternalMappingModule.ActiveMapView?.Map;
			if (map != null)
			{
				(string path, TimeSpan begin, TimeSpan end) = result;


				// A deferred query, so Any, SelectMany and the foreach each evaluate it again.
				var svs = from item in map.StandaloneVideos where item.Source?.Equals(path, StringComparison.OrdinalIgnoreCase) ?? false select item;
				
				if (svs.Any())
				{
					var panes = svs.SelectMany(video => MotionImageryModule.GetVideoPlayerPanes(video.URI));

					if (panes.Any())
					{
						var tasks = new List<Task>();

						foreach (var p in panes)
						{
							(p as Pane)?.Activate();

							tasks.Add(SeekPane(p));
						}

						await Task.WhenAll(tasks);
						return;
					}

					List<Task> setTimeTasks = new List<Task>();
					foreach (var sv in svs)
					{
						if (MotionImageryModule.Current.CreateVideoPlayerPane(sv.URI, sv.Map?.URI) is VideoPlayerPaneViewModel vp)
						{
							setTimeTasks.Add(SetTime(vp));
						}
					}

					await Task.WhenAll(setTimeTasks);
				}
				else
				{
					string[] newURIs;
					try
					{
						var paths = await QueuedTask.Run(() => map.AddURIData(new[] { path }));
						newURIs = paths.Item1;
					}
					catch
					{
						return;
					}

					List<Task> setTimeTasks = new List<Task>();
					foreach (var uri in newURIs)
					{
						setTimeTasks.Add(SetTimeForURI(uri));
					}

					await Task.WhenAll(setTimeTasks);
				}

				// Skipped when the player is not a seekable KLVPlayerInternal; otherwise the
				// timeline is narrowed to the segment and playback jumps precisely to its start.
				Task SeekPane(IVideoPlayerPane pane)
				{
					return BackgroundTask.Run(() =>
					{
						if (!(pane.Player is KLVPlayerInternal player && player.CanSeek))
						{
							return;
						}

						pane.SetTimelineViewport(begin, end);

						player.Seek(begin, SeekType.PreciseTime);
					});
				}

				// Waits for the first frame and first packet so the new player can seek before the
				// segment is applied.
				async Task SetTime(VideoPlayerPaneViewModel pane)
				{
					await pane.WaitForFirstFrame();
					await pane.WaitForFirstPacket();

					await SeekPane(pane);
				}

				// Polls on a background thread: one lookup, then up to ten retries 500 ms apart,
				// so about 5 s at most. If no pane appears, the list is empty and no seek happens.
				async Task SetTimeForURI(string uri)
				{
					var uriPanes = await BackgroundTask.Run(() =>
					{

						int retries = 10;
						var ret = MotionImageryModule.GetVideoPlayerPanes(uri);
						while ((ret.Count < 1) && retries-- > 0)
						{
							Thread.Sleep(500);
							ret = MotionImageryModule.GetVideoPlayerPanes(uri);
						}
						return ret;
					});

					List<Task> uriTasks = new List<Task>();
					foreach (var pane in uriPanes.OfType<VideoPlayerPaneViewModel>())
					{
						uriTasks.Add(SetTime(pane));
					}

					await Task.WhenAll(uriTasks);
				}
			}
		}

		#endregion

		#region ExportClipCmd

		public RelayCommand ExportClipCmd { get; init; }

		private void ExportClip()
		{

		}


		#endregion
		
		#region IVideoSearchResultReceiver

		/// <summary>
		/// Called from the service's thread, so the add is sent to the UI dispatcher. Timestamps
		/// are treated as milliseconds; for example, 90500 becomes 00:01:30.5.
		/// </summary>
		public async void ReceiveVideoSearchResult(string filename, long beginTimestamp, long endTimestamp)
		{
			await Application.Current.Dispatcher.InvokeAsync(new Action(() =>
			{
				Results.Add(new Tuple<string, TimeSpan, TimeSpan>(filename, TimeSpan.FromMilliseconds((double)beginTimestamp), TimeSpan.FromMilliseconds((double)endTimestamp)));
			}));
		}

		#endregion

		#endregion

		#endregion

		#region SelectedExtent

		#region SetExtentToMapExtent

		/// <summary>
		/// Projects the active view's extent to WGS84 on the main CIM thread. Upper-left takes
		/// (XMin, YMax) and lower-right takes (XMax, YMin). Notifications are raised after the
		/// await even when there was no view and the extent did not change.
		/// </summary>
		private async void SetExtentToMapExtent()
		{

			await QueuedTask.Run(() =>
			{
				var extent = MotionImageryModule.InternalMappingModule.ActiveMapView?.GetExtent();

				if (extent != null) 
				{
					if (GeometryEngine.Instance.Project(extent, SpatialReferences.WGS84) is Envelope wgsExtent)
					{
						ExtentUpperLeft = new WKSPoint()
						{
							X = wgsExtent.XMin,
							Y = wgsExtent.YMax
						};
						ExtentLowerRight = new WKSPoint()
						{
							X = wgsExtent.XMax,
							Y = wgsExtent.YMin
						};
					}
				}
			});

			NotifyPropertyChanged("ExtentUpperLeft");
			NotifyPropertyChanged("ExtentLowerRight");

		}

		/// <summary>
		/// Follows the map only when no search is running, CurrentMapExtent is on and the event
		/// comes from the active map view.
		/// </summary>
		private void OnMapViewCameraChanged(MapViewCameraChangedEventArgs args)
		{
			if (SearchState != SearchState.Searching && CurrentMapExtent && args.MapView == MotionImageryModule.InternalMappingModule.GetPublicMapView(MotionImageryModule.InternalMappingModule.ActiveMapView))
			{
				SetExtentToMapExtent();
			}
		}

		#endregion

		#endregion

		#region Events

		/// <summary>
		/// Map events are subscribed only while the pane is visible. Hiding the pane also detaches
		/// from the search box tool and restores the previous tool.
		/// </summary>
		protected override void OnShow(bool isVisible)
		{
			base.OnShow(isVisible);

			if (MotionImageryModule.ValidateLicense())
			{
				Hide();
			}

			if (isVisible)
			{
				ActiveToolChangedEvent.Subscribe(OnActiveToolChanged);
				MapViewCameraChangedEvent.Subscribe(OnMapViewCameraChanged);
			}
			else
			{
				ActiveToolChangedEvent.Unsubscribe(OnActiveToolChanged);
				MapViewCameraChangedEvent.Unsubscribe(OnMapViewCameraChanged);

				if (searchTool != null)
				{
					searchTool.VideoSearchBoxSelected -= OnSearchBoxSelected;
					searchTool = null;
					DeactivateSearchBox();
				}
			}
		}

		#endregion

		#region Search Box

		public RelayCommand ActivateSearchBoxCmd { get; init; }

		/// <summary>
		/// Set by OnSearchBoxToolActivate and cleared when the tool changes or the pane hides;
		/// OnSearchBoxSelected ignores boxes while it is null.
		/// </summary>
		VideoSearchBoxTool searchTool = null;

		internal void ActivateSearchBox()
		{
			FrameworkApplication.SetCurrentToolAsync("esri_motionimagery_videoSearchBoxTool");
		}

		/// <summary>
		/// Recorded by OnActiveToolChanged when the box tool becomes current, so
		/// DeactivateSearchBox can return to it.
		/// </summary>
		string previousTool = null;

		internal void DeactivateSearchBox()
		{
			FrameworkApplication.SetCurrentToolAsync(previousTool);
		}

		internal void OnSearchBoxToolActivate(VideoSearchBoxTool tool)
		{
			searchTool = tool;

			if (searchTool != null)
			{
				searchTool.VideoSearchBoxSelected += OnSearchBoxSelected;
			}
		}

		/// <summary>
		/// Min and max normalize the corners, so the drag direction does not matter: a drag from
		/// (10,5) to (2,8) gives an envelope from (2,5) to (10,8) in the map's spatial reference
		/// before projection to WGS84. The tool is deactivated without waiting for the queued
		/// projection.
		/// </summary>
		internal void OnSearchBoxSelected(object sender, Tuple<WKSPoint, WKSPoint> points)
		{
			if (searchTool != null)
			{
				QueuedTask.Run(() =>
				{
					var ll = points.Item1;
					var ur = points.Item2;

					var envelope = EnvelopeBuilderEx.CreateEnvelope(Math.Min(ll.X, ur.X), Math.Min(ll.Y, ur.Y), Math.Max(ll.X, ur.X), Math.Max(ll.Y, ur.Y), MotionImageryModule.InternalMappingModule.ActiveMapView?.SpatialReference);

					if (GeometryEngine.Instance.Project(envelope, SpatialReferences.WGS84) is Envelope wgsExtent)
					{
						ExtentUpperLeft = new WKSPoint()
						{
							X = wgsExtent.XMin,
							Y = wgsExtent.YMax
						};
						ExtentLowerRight = new WKSPoint()
						{
							X = wgsExtent.XMax,
							Y = wgsExtent.YMin
						};

						// The queued task is off the UI thread, so notifications are dispatched
						// back to it.
						_ = Application.Current.Dispatcher.InvokeAsync(() =>
						{
							NotifyPropertyChanged("ExtentUpperLeft");
							NotifyPropertyChanged("ExtentLowerRight");
						});

					}
				});

				DeactivateSearchBox();
			}
		}

		/// <summary>
		/// When the previous ID is null, returning from the box tool goes to the explore tool.
		/// Switching to any other tool drops the box tool's handler.
		/// </summary>
		private void OnActiveToolChanged(ToolEventArgs e)
		{
			if (e.CurrentID == "esri_motionimagery_videoSearchBoxTool")
			{
				previousTool = e.PreviousID ?? "esri_mapping_exploreTool";
			}
			else
			{
				if (searchTool != null)
				{
					searchTool.VideoSearchBoxSelected -= OnSearchBoxSelected;
					searchTool = null;
				}
			}
		}

		#endregion

		/// <summary>
		/// Callers must pass an envelope that projects to an Envelope, because the result is used
		/// without a null check. Change notifications are raised explicitly because the extent and
		/// flag setters do not raise them.
		/// </summary>
		internal async Task SetExtent(Envelope envelope)
		{
			var tmp = await QueuedTask.Run(() => GeometryEngine.Instance.Project(envelope, SpatialReferences.WGS84) as Envelope);
			envelope = tmp;
			
			ExtentUpperLeft = new WKSPoint() { X = envelope.XMin, Y = envelope.YMax };
			ExtentLowerRight = new WKSPoint() { X = envelope.XMax, Y = envelope.YMin };

			// Setting BoundingBox before SearchByExtent keeps the map extent from overwriting the
			// given envelope.
			BoundingBox = true;
			SearchByExtent = true;

			NotifyPropertyChanged("ExtentUpperLeft");
			NotifyPropertyChanged("ExtentLowerRight");
			NotifyPropertyChanged("SearchByExtent");
			NotifyPropertyChanged("BoundingBox");
		}

		/// <summary>
		/// Runs on the main CIM thread. For the NullFeatureLayer entry it collects selected
		/// features from every feature layer, checking for cancellation before each layer. For a
		/// specific layer it collects every feature. Shapes are unioned, projected to WGS84 and
		/// wrapped as a core object that the caller disposes; returns null when there are no
		/// shapes.
		/// </summary>
		private ArcGIS.Core.CoreObjectsBase GetFeatureExtent()
		{
			List<Geometry> geometries = new List<Geometry>();

			if (SelectedFeatureLayer is NullFeatureLayer)
			{
				var selEnum = 
					MotionImageryModule.InternalMappingModule.ActiveMapView?
					.Map?.GetLayersAsFlattenedList()
					.OfType<FeatureLayer>();

				if (selEnum != null)
				{
					foreach (var item in selEnum)
					{
						if (searchState == Internal.MotionImagery.VideoSearch.SearchState.Canceling)
						{
							throw new OperationCanceledException();
						}

						using (var cursor = item.GetSelection().Search())
						{
							AddGeometeriesToList(cursor, ref geometries);
						}
					}						
				}
			}
			else if (SelectedFeatureLayer is FeatureLayer layer)
			{
				using (var cursor = layer.Search())
				{
					AddGeometeriesToList(cursor, ref geometries);
				}
			}

			if (geometries.Count == 0)
				return null;

			var unioned = GeometryEngine.Instance.Union(geometries);
			var projected = GeometryEngine.Instance.Project(unioned, SpatialReferences.WGS84);
			return Interop.CreateCoreObjectsBaseFromGeometry(projected);
		}

		/// <summary>
		/// Rows that are not features, or whose shape is null, are skipped.
		/// </summary>
		private static void AddGeometeriesToList(RowCursor cursor, ref List<Geometry> geometries)
		{
			while (cursor.MoveNext())
			{
				if (cursor.Current is Feature feature)
				{
					var shape = feature.GetShape();
					if (shape != null)
						geometries.Add(shape);
				}
			}
		}
	}
}
