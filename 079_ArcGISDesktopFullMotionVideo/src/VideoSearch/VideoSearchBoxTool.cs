/*
 * Map tool for drawing a video search box. On activation it loads its cursor, finds the map view
 * behind the active viewer pane or video pane, installs rectangle feedback and hands itself to the
 * video search dock pane. While the viewer pane is active, the view coordinates at mouse down and
 * mouse up are stored and raised together through VideoSearchBoxSelected.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.VideoSearch
{
	public class VideoSearchBoxTool : ViewerPaneToolBase
	{
		private MapViewInternal _view;
		private WKSPoint _coordinate1;
		private WKSPoint _coordinate2;

		public event EventHandler<Tuple<WKSPoint, WKSPoint>> VideoSearchBoxSelected;

		public VideoSearchBoxTool()
		{
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";
		}

		protected override Task OnActivateAsync(bool active)
		{
			try
			{
				Cursor = new Cursor(Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative)).Stream);
			}
			catch (Exception)
			{
				// If the cursor resource cannot be loaded, the arrow cursor is used instead.
				Cursor = Cursors.Arrow;
			}

			//check if the active pane is the viewer pane
			if (FrameworkApplication.Panes?.ActivePane is ViewerPaneViewModel viewerViewModel && viewerViewModel.IsViewerPaneInitialized)
			{
                _view = viewerViewModel.View as MapViewInternal;
			}
			//the map could be the video active map
			else if (FrameworkApplication.Panes?.ActivePane is ArcGIS.Desktop.Internal.Mapping.IVideoPane videoPane)
			{
				// _view is not cleared first, so if neither pane type is active the view from an
				// earlier activation is kept.
				_view = videoPane.GetAssociatedMapView() as MapViewInternal;
			}

			if (_view is null)
				return OnDeactivateImpl();

			if (active)
			{
				_view.UserInputMode = UserInputMode.ForbidScalingOutOfDefaultGridAndMultiSelect;
				_view.Feedback = new VideoSearchBoxFeedback(_view, Cursor as System.Windows.Input.Cursor);
				// Hands this tool to the first video search dock pane, if one exists.
				FrameworkApplication.DockPaneManager.DockPanes.OfType<VideoSearchDockPaneViewModel>().FirstOrDefault()?.OnSearchBoxToolActivate(this);
			}
			else
			{
				_view.Feedback = null;
			}

			return base.OnActivateAsync(active);
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			if (FrameworkApplication.Panes.ActivePane is ViewerPaneViewModel)
			{
				_coordinate1.X = _view.CoordX;
				_coordinate1.Y = _view.CoordY;
			}
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			if (FrameworkApplication.Panes.ActivePane is ViewerPaneViewModel)
			{
				_coordinate2.X = _view.CoordX;
				_coordinate2.Y = _view.CoordY;
				// The corners are passed in press-then-release order and are not sorted. A box
				// dragged from right to left therefore has the larger X first.
				VideoSearchBoxSelected?.Invoke(this, new Tuple<WKSPoint, WKSPoint>(_coordinate1, _coordinate2));
			}
		}
	}
}
