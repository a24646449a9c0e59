using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.GvPar;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
	/// <summary>
	/// Keeps the video list in step with map events. Handlers are subscribed in the constructor,
	/// and Dispose unsubscribes them.
	/// </summary>
	internal class FullMotionVideoHost : ViewModelBase, IDisposable
		{
		#region Private Properties
		private const string DamlIdentifier = "esri_fmv_videoManager";
		private const string UDP = "UDP";
		private const string MJPG = "HTTP";
		private const string RTSP = "RTSP";
		private MapView _lastMapView;
		private VideosViewModel _videosViewModel;
		private FullMotionVideoService _fmvService;
		private bool _disposed;

		#endregion

		#region Constructor
		/// <summary>
		/// Construct VideoManager
		/// </summary>
		public FullMotionVideoHost()
		{
			// Enable Debug Auto Flush
			Debug.AutoFlush = true;

			// Create video view model instance 
			VideosViewModel = VideosViewModel.Instance;
			
			// Subscribe for map view changed/map closed events
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
			MapClosedEvent.Subscribe(OnMapClosedEvent);

			StandaloneVideosAddedEvent.Subscribe(OnStandaloneVideosAdded);
			StandaloneVideosRemovedEvent.Subscribe(OnStandaloneVideosRemoved);

		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The service is created on first access, so callers that never overlay or transform never
		/// create one.
		/// </summary>
		public FullMotionVideoService FullMotionVideoService => _fmvService ?? (_fmvService = new FullMotionVideoService());

		/// <summary>
		///  Gets or sets the video view model
		/// </summary>
		public VideosViewModel VideosViewModel
		{
			get => _videosViewModel;
			set
			{
				SetProperty(ref _videosViewModel, value, () => VideosViewModel);
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Works on a copy of the list and awaits each add in turn, so videos are added in list
		/// order. Entries whose data connection is not a CIMVideoDataConnection are skipped. A pane
		/// is created only when AddVideo returns a video.
		/// </summary>
		public async void AddVideos(List<StandaloneVideo> standaloneVideos)
		{
			foreach (var standaloneVideo in standaloneVideos.ToList())
			{
				CIMDataConnection cimDataConnection;
				if (standaloneVideo.DataConnection is CIMVideoDataConnection videoDataConnection)
				{
					cimDataConnection = videoDataConnection;
				}
				else
				{
					continue;
				}
				CIMVideoDataConnection cimVideoDataConnection = cimDataConnection as CIMVideoDataConnection;

				int standaloneVideoId = standaloneVideo.ID;
				try
				{
					// The map view may be null when no map view is open at all.
					var video = await _videosViewModel.AddVideo(cimVideoDataConnection.URI, standaloneVideoId, GetActiveMapView());
					if (video != null)
					{
						 _videosViewModel.CreateVideoPaneViewModel(video);
					}
				}
				catch (Exception)
				{
					//Muxed Video
				}
			}
		}

		/// <summary>
		/// Removes only the videos bound to the active map view. Videos with the same member ID in
		/// other views of the map stay open. Nothing happens when no map view is found.
		/// </summary>
		public void RemoveVideos(List<StandaloneVideo> standaloneVideos)
		{
			var mapView = GetActiveMapView();
			if (mapView !=null && _videosViewModel != null && _videosViewModel.Videos != null)
			{
				var viewerId = mapView.ViewerID;
				foreach (var standaloneVideo in standaloneVideos.ToList())
				{
					int standaloneVideoId = standaloneVideo.ID;
					// SingleOrDefault throws if two videos share a member ID in the same viewer,
					// so there must be at most one video per member per map view.
					var video = _videosViewModel.Videos.SingleOrDefault(x => x.InternalMapMemberID == standaloneVideoId && x.MapViewInternal.ViewerID == viewerId);
					if (video != null)
					{
						_videosViewModel.DeleteVideo(video);
					}
				}
			}
		}

		/// <summary>
		/// Selected videos that already have a video in the active view are brought to front, and
		/// the others are added. AddVideos is async void, so this loop does not wait for those adds
		/// to finish.
		/// </summary>
		public void OpenSelectedVideos()
		{
			var mapView = GetActiveMapView();
			if (mapView != null && _videosViewModel != null && _videosViewModel.Videos != null)
			{
				var viewerId = mapView.ViewerID;
				foreach (var standaloneVideo in FullMotionVideoModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.ToList())
				{
					int standaloneVideoId = standaloneVideo.ID;
					var video = _videosViewModel.Videos.SingleOrDefault(x => x.InternalMapMemberID == standaloneVideoId && x.MapViewInternal.ViewerID == viewerId);
					if (video != null)
					{
						_videosViewModel.ActivateVideoPaneViewModel(video);
					}
					else
					{
						List<StandaloneVideo> videos = new List<StandaloneVideo>();
						videos.Add(standaloneVideo);
						AddVideos(videos);
					}
				}
			}
		}

		/// <summary>
		/// Get Selected MapViewInternal
		/// </summary>
		/// <returns>MapViewInternal</returns>
		public MapViewInternal GetActiveMapView()
		{
			// Falls back in order: the active map view, then the first view of the last active
			// map, then the first view of the first map. Returns null when no map has an open
			// view.
			MapViewInternal returnMapView = null;
			if (FullMotionVideoModule.MappingInternal.ActiveMapView != null)
			{
				// If the active mapview changes to not null
				// Save a copy of the last active mapview
				_lastMapView = FullMotionVideoModule.MappingInternal.ActiveMapView.ToMapView();
				return FullMotionVideoModule.MappingInternal.ActiveMapView;
			}

			// If the active mapview has already closed or has been disposed
			// Pick the first available opened mapview to display the videos
			if (_lastMapView != null && _lastMapView.Map != null)
			{
				returnMapView = (FullMotionVideoModule.MappingInternal.GetMapViews(_lastMapView.Map)).FirstOrDefault();
			}
			if (returnMapView == null)
			{
				var lastSelectedMap = FullMotionVideoModule.MappingInternal.Maps.FirstOrDefault();
				if (lastSelectedMap != null)
				{
					returnMapView = FullMotionVideoModule.MappingInternal.GetMapViews(lastSelectedMap).FirstOrDefault();
				}
			}
			return returnMapView;
		}

		#endregion

		public void ShowMetadataDockPane()
		{
			DockPane dockPaneVideoMetadata = FrameworkApplication.DockPaneManager.Find("esri_video_videoMetadataDockPane");
			dockPaneVideoMetadata?.Activate();
		}

		#region Subscribed Events

		/// <summary>
		/// Event handler for when a map is closed.  Deletes all video panes/graphics associated with the closed map.
		/// </summary>
		/// <param name="e">MapClosedEventArgs</param>
		private void OnMapClosedEvent(MapClosedEventArgs e)
		{
			// Delete all videos associated with the closed map
			foreach (var video in _videosViewModel.Videos.Where(it =>
				it.MapViewInternal.Map.URI == e.MapPane.MapView.Map.URI).ToList())
			{
				
				// Invoke runs each delete on the UI thread and blocks until it is done.
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					_videosViewModel.DeleteVideo(video);
				});
			}
		}

		/// <summary>
		/// On active map view changed event
		/// </summary>
		/// <param name="e">ActiveMapViewChangedEventArgs</param>
		public virtual void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
		{
			// With no active map view, the previous filter is left in place.
			if (FullMotionVideoModule.ActiveMapView == null)
			{
				return;
			}

			// Filter for videos associated with the active mapview
			_videosViewModel.VideoCollectionViewFilterString = FullMotionVideoModule.ActiveMapView.Map.URI;
		}

		/// <summary>
		/// On standalone video added event.  Ignores videos that cannot be added (e.g. muxed videos).
		/// </summary>
		/// <param name="obj">StandaloneVideoEventArgs</param>
		private void OnStandaloneVideosAdded(StandaloneVideoEventArgs obj)
		{
			try
			{
				if (obj != null && obj.Videos != null)
				{
					AddVideos(obj.Videos.ToList());
				}
			}
			catch (Exception)
			{
				//Muxed Video
			}
		}

		/// <summary>
		/// On standalone video removed event. 
		/// </summary>
		/// <param name="obj">StandaloneVideoEventArgs</param>
		private void OnStandaloneVideosRemoved(StandaloneVideoEventArgs obj)
		{
			// Removal errors are swallowed so that a failure does not reach the event publisher.
			try
			{
				if (obj != null && obj.Videos != null)
				{
					RemoveVideos(obj.Videos.ToList());
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		public void EnableTrickplayForActivePane(Video activeVideo)
		{
			// Only GvPar controllers support trick play. If the active video is not one, the other
			// videos are left as they are.
			if (!(activeVideo?.VideoController is GvParVideoController)) return;
			//Add Reverse to ensure that the first added videos are processed for trickplay vs. the last added videos with the highest ViewID
			foreach (var foundVideo in _videosViewModel.Videos.Reverse().ToList())
			{
				if (!(foundVideo.VideoController is GvParVideoController)) continue;
				// Only the video with the active VideoID has trick play turned on, and every other
				// GvPar video has it turned off. For example, with videos 1, 2 and 3 and video 2
				// active, only video 2 ends up with trick play.
				var isActiveVideo = foundVideo.VideoID == activeVideo.VideoID;
				((GvParVideoController) foundVideo.VideoController).ConfigureTrickPlay(isActiveVideo);
			}
		}

		public void DisableTrickPlay(Video video)
		{
			if (!(video.VideoController is GvParVideoController)) return;
			((GvParVideoController)video.VideoController).ConfigureTrickPlay(false);
		}

		#region Overlay Feature Methods

		/// <summary>
		/// Add graphic overlay(s) to video display
		/// </summary>
		/// <param name="graphicInfo">Graphic overlay info</param>
		/// <param name="isRelativeToGround">Is overlay graphic relative to ground</param>
		/// <param name="isRasterized">Is overlay graphic rasterized</param>
		/// <param name="spatialReference">The spatial reference of the features to draw in the topmost map</param>
		/// <returns>A success or failure flag</returns>
		public async Task<int> AddOverlayExAsync(GraphicInfo graphicInfo, bool isRelativeToGround, bool isRasterized, SpatialReference spatialReference)
		{
			return await FullMotionVideoService.AddOverlayExAsync(graphicInfo, isRelativeToGround, isRasterized, spatialReference);
		}

		/// <summary>
		/// Transforms an spi file with an affine transformation
		/// </summary>
		/// <param name="imagePath">The source file path</param>
		/// <param name="cornerCoordinates">The four corners to use for the transformation</param>
		/// <returns></returns>
		public async Task AffineTransformImage(string imagePath, double[] cornerCoordinates)
		{
			await FullMotionVideoService.AffineTransformImageAsync(imagePath, cornerCoordinates);
		}

		/// <summary>
		/// Transforms an spi file with a camera transformation
		/// </summary>
		/// <param name="imagePath">The source file path</param>
		/// <param name="averageElevation">The average elevation</param>
		/// <param name="horizontalFOV">The horizontal field of view</param>
		/// <param name="verticalFOV">The vertical field of view</param>
		/// <param name="relativeAzimuth">The relative azimuth</param>
		/// <param name="relativeDip">The relative dip</param>
		/// <param name="imageColumns">The number of image columns</param>
		/// <param name="imageRows">The number of image rows</param>
		/// <param name="platformLongitude">The longitude of the platform</param>
		/// <param name="platformLatitude">The latitude of the platform</param>
		/// <param name="platformAltitude">The altitude of the platform</param>
		/// <param name="platformRoll">The platform roll</param>
		/// <param name="platformPitch">The platform pitch</param>
		/// <param name="platformHeading">The platform heading</param>
		/// <returns></returns>
		public async Task<bool> CameraTransformImage(string imagePath, double averageElevation, double horizontalFOV, double verticalFOV, 
			double relativeAzimuth, double relativeDip, double imageColumns, double imageRows, double platformLongitude, 
			double platformLatitude, double platformAltitude, double platformRoll, double platformPitch, double platformHeading)
		{
			return await FullMotionVideoService.CameraTransformImageAsync(imagePath, averageElevation, horizontalFOV, verticalFOV,
				relativeAzimuth, relativeDip, imageColumns, imageRows, platformLongitude, platformLatitude, platformAltitude,
				platformRoll, platformPitch, platformHeading);
		}

		public async Task<double[]> CameraTransformCoordinatesAsync(Coordinate[] coordinateArray, esriTransformDirection transformDirection,
			double constantElevation, double horizontalFOV, double verticalFOV, double relativeAzimuth,
			double relativeDip, double imageColumns, double imageRows, double platformLongitude,
			double platformLatitude, double platformAltitude, double platformRoll,
			double platformPitch, double platformHeading)
		{
			return await FullMotionVideoService.CameraTransformCoordinatesAsync(coordinateArray, transformDirection,
				constantElevation, horizontalFOV, verticalFOV, relativeAzimuth,
				relativeDip, imageColumns, imageRows, platformLongitude,
				platformLatitude, platformAltitude, platformRoll,
				platformPitch, platformHeading);
		}
		#endregion

		#region Follow Feature Methods

		/// <summary>
		/// Starts following selected video(s)
		/// </summary>
		public void StartFollowSelectedVideos()
		{
			var selectedTocVideos = FullMotionVideoModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos;

			// Following needs at least one loaded video. With none, the TOC selection is ignored.
			if (_videosViewModel == null || _videosViewModel.Videos == null || _videosViewModel.Videos.Count <= 0) return;
			_videosViewModel.FollowSelectedVideos(selectedTocVideos);

		}

		/// <summary>
		/// Starts following a video set
		/// </summary>
		/// <param name="isSetAllVideosToFollow">Is set all videos to follow</param>
		/// <returns>Task</returns>
		public async Task StartFollowVideosAsync(bool isSetAllVideosToFollow)
		{
			if (_videosViewModel != null && _videosViewModel.Videos != null && _videosViewModel.Videos.Count > 0)
			{
				await _videosViewModel.FollowVideosAsync(isSetAllVideosToFollow);
			}
		}

		/// <summary>
		/// Stops following video(s)
		/// </summary>
		public void StopFollowVideos()
		{
			// This call has no null check on the view model, unlike the start methods.
			_videosViewModel.StopFollowVideos();
		}

		#endregion

		#region Overlay Graphics Methods ================================

		/// <summary>
		/// Indicates if a given geometry is contained within another one
		/// </summary>
		/// <param name="geometryCIM">Geometry Cim</param>
		/// <param name="containerGeometryCIM">Geometry Cim available on the current video frame</param> 
		/// <returns>Bool</returns>
		public async Task<bool> IsGeometryContainedWithin(string geometryCIM, string containerGeometryCIM)
		{
			return await FullMotionVideoService.IsGeometryContainedWithinAsync(geometryCIM, containerGeometryCIM);
		}

		public async Task UpdateOverlaysExAsync(List<GraphicInfo> graphicInfos, int viewerID, SpatialReference spatialReference)
		{
			await FullMotionVideoService.UpdateOverlaysExAsync(graphicInfos, viewerID, spatialReference);
		}

		#endregion

		#region ZOOM to Methods

		/// <summary>
		/// Zooms to the frame outlines of the selected videos that are loaded in the active map
		/// view. Selected videos without a loaded video are skipped, and no zoom happens when none
		/// match.
		/// </summary>
		public async Task ZoomToSelectedStandaloneVideoFrames()
		{
			if (_videosViewModel != null && _videosViewModel.Videos != null && _videosViewModel.Videos.Count > 0)
			{
				List<Video> videosToZoomTo = new List<Video>();
				var mapViewInternal = FullMotionVideoModule.ActiveMapView;
				if (mapViewInternal == null) return;
				foreach (var standaloneVideo in FullMotionVideoModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.ToList())
				{
					// Videos are looked up by the active view's ViewerID, so videos opened in
					// other views are not included.
					Video video = _videosViewModel.GetVideoFromStandaloneVideo(standaloneVideo, mapViewInternal.ViewerID);
					if (video != null)
					{
						videosToZoomTo.Add(video);
					}
				}
				if (videosToZoomTo.Count>0)
				{
					await _videosViewModel.ZoomToVideosAsync(videosToZoomTo, mapViewInternal, VideoZoomType.FrameOutline);
				}
			}
		}

		/// <summary>
		/// This is the same as the frame zoom, but it uses VideoZoomType.All rather than just the
		/// frame outline.
		/// </summary>
		public async Task ZoomToSelectedStandaloneVideosAsync()
		{
			if (_videosViewModel != null && _videosViewModel.Videos != null && _videosViewModel.Videos.Count > 0)
			{
				List<Video> videosToZoomTo = new List<Video>();
				var mapViewInternal = FullMotionVideoModule.ActiveMapView;
				if (mapViewInternal == null) return;
				foreach (var standaloneVideo in FullMotionVideoModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.ToList())
				{
					Video video = _videosViewModel.GetVideoFromStandaloneVideo(standaloneVideo, mapViewInternal.ViewerID);
					if (video != null)
					{
						videosToZoomTo.Add(video);
					}
				}
				if (videosToZoomTo.Count > 0)
				{
					await _videosViewModel.ZoomToVideosAsync(videosToZoomTo, mapViewInternal, VideoZoomType.All);
				}
			}
		}

		#endregion

		#region Dispose
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Guards against a second call, for example Dispose followed by the finalizer.
			if (_disposed) { return; }
			if (disposing)
			{
				// Unsubscribe for events
				ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
				MapClosedEvent.Unsubscribe(OnMapClosedEvent);
				StandaloneVideosAddedEvent.Unsubscribe(OnStandaloneVideosAdded);
				StandaloneVideosRemovedEvent.Unsubscribe(OnStandaloneVideosRemoved);

				// Dispose the video view model
				VideosViewModel.Dispose();
			}
			// The service is disposed on both the explicit path and the finalizer path. The view
			// model and event handlers are released only on the explicit path.
			FullMotionVideoService.Dispose();
			_fmvService = null;
			_disposed = true;
		}

		~FullMotionVideoHost()
		{
			Dispose(false);
		}
		#endregion
	}
}
