/*
 * Pane view model for a next-generation timeline view that also acts as a map pane for the rest of
 * the application. The constructor restores the timeline path and caption from the generic view's
 * properties, and the ViewState getter writes them back, so a saved pane reopens the same
 * timeline. InitializeAsync looks up the timeline and opens its map on the worker thread.
 * InitializeFromViewState then creates the timeline view for that map and subscribes to
 * active-pane changes. OnViewInitialized runs once to configure the viewer, navigation, camera and
 * status bar. Becoming the active pane makes this view the active map view, and SetIcon adds a
 * pause overlay to the tab icon while drawing is paused.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence;
// The common part's Modules is a class: its members are imported statically.
using static ArcGIS.Desktop.Intelligence.Common.Modules;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Timelines.Interfaces;
using ArcGIS.Desktop.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Scale = ArcGIS.Desktop.Internal.Mapping.Scale;
using TimelineModule = ArcGIS.Desktop.Intelligence.TimelineModule;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
	internal class TimelineNextGenViewModel : ViewerPaneViewModel, IMapPane, ISpatialSearchHelper, IInternalMapPane, IInternalMapPaneViewCore
	{
		#region Private Fields

		private Contents _contents;
		private Timeline _timeline;
		private CIMMapView _cimMapView;
		private IViewerFeedback _prevFeedback;
		private SubscriptionToken _onActivePaneChangedEventToken;
		private TimelineViewType _timelineViewType;
		/// <summary>
		/// Guards OnViewInitialized so its setup runs only once per pane.
		/// </summary>
		private bool _isTimelineInitialized = false;

		#endregion Private Fields

		#region Public Constructors

		public TimelineNextGenViewModel(CIMView cimView) : base(cimView)
		{
			// Name is only read when Path is present; without Path both the URI and the caption
			// stay unset.
			if (cimView is CIMGenericView viewState && viewState.ViewProperties is not null)
			{
				if (viewState.ViewProperties.TryGetValue("Path", out var path))
				{
					TimelineUri = path as string;
					if (viewState.ViewProperties.TryGetValue("Name", out var name))
						Caption = name as string;
				}
			}

			// Separate map view state for the timeline view and IMapPane; ViewableObjectPath is
			// filled in InitializeFromViewState once the timeline map exists.
			_cimMapView = new CIMMapView()
			{
				Camera = new CameraInfo().AsCIMViewCamera(),
				ViewType = "esri_intel_timeline_nextGen_paneView",
				ViewingMode = MapViewingMode.Map
			};

			TimelineViewNextGen = new TimelineViewNextGen(this);
		}

		#endregion Public Constructors

		#region Internal Properties

		/// <summary>
		/// Reads 0 until InitializeAsync has opened the timeline map.
		/// </summary>
		public int SelectedItemCount => TimelineMap?.SelectionCount ?? 0;

		/// <summary>
		/// Receives Update calls from OnViewInitialized and from every activation of this pane.
		/// </summary>
		public TimelineNextGenStatusBarViewModel StatusBarViewModel { get; set; } = new TimelineNextGenStatusBarViewModel();

		#endregion Internal Properties

		#region Public Properties

		public string TimelineUri { get; set; }

		public Timeline Timeline
		{
			// The caption follows the timeline name only when it is not blank; assigning null
			// leaves the caption as it was.
			private set
			{
				if (_timeline == value)
					return;

				_timeline = value;

				if (_timeline != null && !string.IsNullOrWhiteSpace(_timeline.Name))
					Caption = _timeline.Name;
			}
			get => _timeline;
		}

		public TimelineViewType ViewType
		{
			get => _timelineViewType;
			set => SetProperty(ref _timelineViewType, value);
		}

		/// <summary>
		/// Null until InitializeFromViewState creates the view.
		/// </summary>
		public TimelineViewInternal MapView => _view as TimelineViewInternal;
		MapView IMapPane.MapView => MappingModule.GetPublicMapView(MapView);
		internal Map TimelineMap { get; private set; }
		public TimelineViewNextGen TimelineViewNextGen { get; private set; }
		public ITimelineNextGenViewController ViewController { get; set; } = null;
		public bool IsViewerClosing => MapView?.IsClosing == true;
		public override bool ContentsReady => MapView?.Map is not null;
		public bool DrawingPaused => MapView?.PauseDrawing == true;
		CIMMapView IMapPane.ViewState => _cimMapView;

		string IMapPane.Caption
		{
			get => base.Caption;
			set => base.Caption = value;
		}

		public override CIMView ViewState
		{
			get
			{
				// Each read stamps the instance ID and refreshes the stored path and name, so the
				// saved state reflects the current caption and URI.
				_cimView.InstanceID = (int)this.InstanceID;

				UpdateViewProperties();

				return _cimView;
			}
		}
		protected void UpdateViewProperties()
		{
			if (_cimView is not CIMGenericView cimGeneric)
				return;

			// ensure the properties are initialized to something
			if (cimGeneric.ViewProperties is null)
				cimGeneric.ViewProperties = new System.Collections.Generic.Dictionary<string, object>();

			// These keys are the ones the constructor reads, giving a round trip through the saved
			// view state.
			cimGeneric.ViewProperties["Path"] = TimelineUri;
			cimGeneric.ViewProperties["Name"] = this.Caption;
		}

		protected override string OpenErrorMessage
		{
			get { return "Error opening the Next Generation Timeline View."; }
		}

		public bool IsTimelineInitialized
		{
			get => _isTimelineInitialized;
			set => SetProperty(ref _isTimelineInitialized, value);
		}

		#endregion Public Properties

		#region IInternalMapPaneViewCore

		public int GetViewerID()
		{
			// Returns -1 when the view has not been created.
			return MapView?.ViewerID ?? -1;
		}

		#endregion IInternalMapPaneViewCore

		#region ISpatialSearchHelper

		/// <summary>
		/// Returns the visible extent in WGS84, or unprojected when the view has no spatial
		/// reference or already uses WGS84; any exception yields null.
		/// </summary>
		Envelope ISpatialSearchHelper.GetMapExtent()
		{
			try
			{
				// Always use the Map object that is tied to this map view in
				// order to be sure that the Data Source geodatabases can be applied correctly.
				//use MapView as Map.GetDefaultExtent() does not work for map displayed in authouring task dialogs
				Envelope result = ((MapViewInternal)this.MapView).ToMapView().Extent;

				// project to wgs84 for consumers
				if (this.MapView.SpatialReference == null
					|| this.MapView.SpatialReference.Wkid == SpatialReferences.WGS84.Wkid)
					return result;

				// project it
				SpatialReference outSR = SpatialReferences.WGS84;
				result = GeometryEngine.Instance.Project(result, outSR) as Envelope;
				return result;
			}
			catch
			{ }
			return null;
		}

		#endregion ISpatialSearchHelper

		#region IInternalMapPane

		void IInternalMapPane.DeactivateNonActivePaneState(Pane secondaryPane)
		{
			// For MapPanes, we need to DEactivate the mapPaneActive state on the incoming activated Pane
			// (incase it is a map pane) - this is necessary if you open a new mappane and its
			// a maintained pane
			secondaryPane?.State.Deactivate("esri_mapping_mapPaneActiveState");
		}

		#endregion IInternalMapPane

		#region Methods

		/// <summary>
		/// Create a new timeline next gen pane.
		/// </summary>
		/// <param name="uri">Timeline URI</param>
		/// <param name="name">Timeline name</param>
		/// <returns></returns>
		public static TimelineNextGenViewModel CreatePane(string uri, string name)
		{
			// Null only when both are empty; a pane may be created with just a URI or just a name.
			if (string.IsNullOrEmpty(uri) && string.IsNullOrEmpty(name))
				return null;

			// The view type must match the pane ID passed to Create, and the Path and Name keys
			// match what the constructor reads.
			CIMGenericView cimView = new()
			{
				ViewType = "esri_intel_timeline_nextGen_paneView",
				ViewableObjectPath = uri,
				ViewProperties = new System.Collections.Generic.Dictionary<string, object>()
			};

			cimView.ViewProperties["Path"] = uri;
			cimView.ViewProperties["Name"] = name;

			// Null if the framework returns a pane of another type.
			return FrameworkApplication.Panes.Create("esri_intel_timeline_nextGen_paneView", cimView) as TimelineNextGenViewModel;
		}

		protected override async Task InitializeAsync()
		{
			// The lookup and map creation run on the worker thread; an unknown URI yields a pair
			// of nulls, and both properties are set before the base initialization runs.
			var (timeline, map) = await QueuedTask.Run(() =>
			{
				Timeline timeline = TimelineModule.Instance.FindTimelineInternal(TimelineUri);
				if (timeline is null)
					return (null, null);

				int repositoryId = Project.Current.ID;
				string mapUri = MappingModule.Current.TimelineService.CreateAndOpenTimelineMap(repositoryId, timeline.URI);
				Map map = MappingModule.Current.InternalGetMap(mapUri);

				return (timeline, map);
			});

			Timeline = timeline;
			TimelineMap = map;

			await base.InitializeAsync();
		}

		public override Task InitializeFromViewState()
		{
			// Without a current project no view is created and the task completes immediately.
			int repositoryId = Project.Current?.GetID() ?? -1;
			if (repositoryId < 0)
				return Task.CompletedTask;

			// Stays null when no timeline was found, since TimelineMap is then null.
			_cimMapView.ViewableObjectPath = TimelineMap?.URI;

			_view = InternalMappingModule.CreateTimelineView(repositoryId, TimelineMap, _cimMapView) as TimelineViewInternal;
			InternalMappingModule.SetViewerPane(_view, this);
			// The token is kept so OnClosed can unsubscribe.
			_onActivePaneChangedEventToken = ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
			return Task.CompletedTask;
		}

		protected override async Task OnViewInitialized()
		{
			if (IsTimelineInitialized)
				return;

			IsTimelineInitialized = true;

			// Raised by hand because _view was assigned in InitializeFromViewState without a
			// notification.
			NotifyPropertyChanged("MapView");

			// Covers the case where this pane is already active when its view finishes
			// initializing.
			TriggerActiveMapViewStuff(FrameworkApplication.Panes.ActivePane);
			// The viewer gets the timeline path before its feedback is initialized.
			MapView.TimelineViewer.SetTimelinePath(TimelineUri);            
			MapView.TimelineViewer.InitializeViewFeedback();

			// Note: this comes after the initialization of feedback on the viewer because the geoview
			// needs to have feedback already initialized so the operation that disables the edit tool can exit peacefully 
			ViewController?.OnOpening();
			InitializeViewNavigation();

			// Deactivated again in OnClosed only once no timeline panes remain.
			FrameworkApplication.State.Activate("esri_intel_timeline_nextGenPaneState");

			await QueuedTask.Run(() =>
			{
				MappingModule.Current.TimelineService.SetInitialCameraProperties(Project.Current.ID, MapView.ViewerID, TimelineUri);
			});

			// Runs after the camera is set on the worker thread, so the status bar binds to a
			// configured view.
			StatusBarViewModel?.Update(this);
		}

		internal async Task RefreshTimelineAsync()
		{
			// Values are captured on the calling thread before the queued work; the view must
			// already exist because ViewerID is read directly.
			int repositoryId = Project.Current.ID;
			Timeline currentTimeline = Timeline;
			string timelineUri = TimelineUri;
			string timelineMapUri = TimelineMap?.URI;
			int viewerId = MapView.ViewerID;

			await QueuedTask.Run(() =>
			{
				// Applies one update for CurrentTimeData paired with one null value (an array of
				// length 1), then resets the map data and restores the initial camera, in that
				// order.
				UpdateTimelineOperation.CreateAndApplyOperation(currentTimeline, new[] { TimelineProperty.CurrentTimeData }, new object[1], false);
				MappingModule.Current.TimelineService.ResetNextGenTimelineMapData(repositoryId, timelineUri, timelineMapUri);
				MappingModule.Current.TimelineService.SetInitialCameraProperties(repositoryId, viewerId, timelineUri);
			});
		}

		/// <summary>
		/// Selects the timeline pan tool, locks scrolling, turns off left and right mouse actions,
		/// keeps wheel zoom and disables the editor delete key.
		/// </summary>
		private void InitializeViewNavigation()
		{
			// activate the timeline map tool
			FrameworkApplication.SetCurrentToolAsync("esri_intel_timeline_mapPanTool");
			MapView.Locking = ViewLocking.Scroll;
			MapView.BlockDefaultMouseActionsReset = true;
			MapView.UserInputMode = UserInputMode.Default;
			MapView.SetMouseLayout(InputMouseLayout.Left, InputMouseAction.None);
			MapView.SetMouseLayout(InputMouseLayout.Right, InputMouseAction.None);
			MapView.SetMouseLayout(InputMouseLayout.MiddleWheel, InputMouseAction.MapZoom);
			MapView.DisableKeyAction(InputKeyAction.EditorDelete);
		}

		/// <summary>
		/// Override OnClosed, simply wanting to track when this pane has been closed and do some clean up
		/// </summary>
		protected override void OnClosed()
		{
			// The != true test also treats a null pane collection as no timeline panes remaining.
			if (FrameworkApplication.Panes?.GetTimelineNextGenPanes().Any() != true)
			{
				// Clear out stale filters on last timeline pane close
				FrameworkApplication.State.Deactivate("esri_intel_timeline_nextGenPaneState");
			}

			// The result of unsubscribing is stored back into the token field.
			_onActivePaneChangedEventToken = WPFHelper.UnsubscribeToken(_onActivePaneChangedEventToken, ActivePaneChangedEvent.Unsubscribe);

			base.OnClosed();
		}

		protected internal override void OnModelLoaded()
		{
			// can't have the display for a non existent map!
			if (this.MapView?.Map is null)
				return;

			// Without a timeline, the caption, icon and contents-ready event are all skipped.
			if (this.Timeline is null)
				return;

			if (!string.IsNullOrWhiteSpace(this.Timeline.Name))
				Caption = this.Timeline.Name;
			// In test mode the icon is left alone; passing null makes SetIcon fall back to the
			// current icon or the view's image.
			if (!FrameworkApplication.TestMode)
				SetIcon(null);

			// Published last, so listeners see the final caption and icon.
			PaneContentsReadyEvent.Publish(new PaneContentsReadyEventArgs(this));
		}

		private void OnActivePaneChanged(PaneEventArgs args)
		{
			TriggerActiveMapViewStuff(args.IncomingPane);
		}

		private void TriggerActiveMapViewStuff(Pane paneCheck)
		{
			// #574325
			if (paneCheck is not TimelineNextGenViewModel map ||
			    map != this)
			{
				return;
			}

			MapViewInternal thisView = _view as MapViewInternal;
			// Assigns the active map view only when it differs, so an unchanged view is not set
			// again.
			if (InternalMappingModule.ActiveMapView != thisView)
				InternalMappingModule.ActiveMapView = thisView;

			StatusBarViewModel?.Update(this);
		}

		internal void SetIcon(ImageSource smallImage = null)
		{
			// #1005892 - Update Map Pane icons when play/pause state changes
			try
			{
				// Falls back from the argument to the current pane icon, then to the view's image;
				// with none there is nothing to draw.
				smallImage ??= SmallImage as ImageSource ?? MapView?.SmallImageSource;
				if (smallImage is null)
					return;

				// Since this call causes WPF to re-create the icon,
				// we need to make sure it runs on the main thread
				SmallImage = Application.Current.Dispatcher.Invoke(() =>
				{
					ImageSource retIcon = smallImage;
					// add overlay if needed
					if (DrawingPaused)
					{
						DrawingVisual drawingVisual = new();
						using (DrawingContext drawingContext = drawingVisual.RenderOpen())
						{
							drawingContext.DrawImage(smallImage, new Rect(0, 0, 16, 16));

							if (DrawingPaused)
							{
								SolidColorBrush backgroundBrush = Application.Current.FindResource("Esri_White_Brush") as SolidColorBrush;
								ImageSource overlay = Application.Current.Resources["SliderPause12"] as ImageSource;

								// A bitmap glyph is drawn at 12x12 at (5,0) over an 11x11 backing;
								// any other glyph is drawn at 10x10 at (6,1) over a 12x12 backing.
								if (overlay is System.Windows.Media.Imaging.BitmapImage)
								{
									drawingContext.DrawRectangle(backgroundBrush, null, new Rect(5, 0, 11, 11));
									drawingContext.DrawImage(overlay, new Rect(5, 0, 12, 12));
								}
								else
								{
									drawingContext.DrawRectangle(backgroundBrush, null, new Rect(5, 0, 12, 12));
									drawingContext.DrawImage(overlay, new Rect(6, 1, 10, 10));
								}
							}
						}
						// The composed drawing becomes the icon; when not paused the original
						// image is returned unchanged.
						retIcon = new DrawingImage(drawingVisual.Drawing);
					}

					return retIcon;
				});
			}
			catch { }
		}

		#endregion Methods
	}
}
