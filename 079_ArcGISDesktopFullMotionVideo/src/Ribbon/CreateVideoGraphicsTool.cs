/*
 * While active, this tool puts one map view into video-graphics edit mode and gives it a feedback
 * object. On each mouse down the feedback turns the cursor position into a map point, projects it
 * to WGS84 and forwards a click to every open video player pane whose camera transform places that
 * point inside its frame. The tool tracks the view it changed in _activeView. Activation,
 * deactivation and pane switches each restore the previous view before changing a new one, so at
 * most one view is in edit mode at a time.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
	internal class CreateVideoGraphicsTool : ViewerPaneToolBase
	{
		#region Fields

		internal const string ToolID = "esri_fullmotionvideo_createVideoGraphicsTool";

		/// <summary>
		/// The only view whose input mode and feedback this tool has changed; it is cleared on
		/// deactivation and replaced when a different view becomes active.
		/// </summary>
		private View _activeView;

		#endregion Fields

		#region Constructors

		public CreateVideoGraphicsTool()
		{
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/CrossOnly.cur";
			// The same cursor instance is handed to every feedback object this tool creates.
			_cursor = new Cursor(System.Windows.Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative)).Stream);
		}

		#endregion Constructors

		protected override async Task OnActivateAsync(bool active)
		{
			await base.OnActivateAsync(active);

			if (active)
			{
				var activeView = GetActiveView();
				// If the active pane yields no view, nothing is changed and _activeView keeps its
				// previous value.
				if (activeView != null)
				{
					_activeView = activeView;
					_activeView.UserInputMode = UserInputMode.VideoGraphicsEdit;
					_activeView.Feedback = CreateViewerFeedback(_activeView as MapViewInternal);
				}
			}
			else
			{
				if (_activeView != null)
				{
					// The deactivation work is awaited before the view's mode and feedback are
					// reset.
					await OnDeactivateImpl();
					_activeView.ResetUserInputMode();
					_activeView.Feedback = null;
					_activeView = null;
				}
			}
		}

		protected override Task OnPaneActivateAsync(bool isActive)
		{
			// Pane activation is deliberately a no-op; view switching is handled in
			// OnActivePaneChanged instead.
			return Task.FromResult(false);
		}

		protected override bool? OnActivePaneChanged(Pane pane)
		{
			if (pane is ViewerPaneViewModel vvm)
			{
				var currentView = vvm.GetActiveView();
				// Only a different, non-null view triggers a switch, and the old view is restored
				// first so it does not stay in edit mode.
				if (currentView != null && currentView != _activeView)
				{
					if (_activeView != null)
					{
						_activeView.ResetUserInputMode();
						_activeView.Feedback = null;
						_activeView = null;
					}

					_activeView = currentView;
					_activeView.UserInputMode = UserInputMode.VideoGraphicsEdit;
					_activeView.Feedback = CreateViewerFeedback(_activeView as MapViewInternal);
				}
			}

			return true;
		}

		internal Cursor VideoCursor { get => _cursor; }

		#region Helper Methods

		private View GetActiveView(Pane pane = null)
		{
			pane ??= FrameworkApplication.Panes.ActivePane;
			// Viewer panes supply their active view and video panes supply their associated map
			// view; any other or uninitialized pane yields null.
			if (pane.Initialized && pane is ViewerPaneViewModel vvm)
				return vvm.GetActiveView();
			if (pane.Initialized && pane is IVideoPane vid)
				return vid.GetAssociatedMapView();
			return null;
		}

		protected IViewerFeedback CreateViewerFeedback(MapViewInternal mapViewInternal)
		{
			return new CreateVideoGraphicsToolFeedback(mapViewInternal) { Cursor = _cursor };
		}

		internal sealed class CreateVideoGraphicsToolFeedback : IViewerFeedback
		{
			#region Fields

			/// <summary>
			/// Fetched on the first click and reused afterwards.
			/// </summary>
			private SpatialReference _wgs84;

			private readonly MapViewInternal _mvi;

			#endregion Fields

			public CreateVideoGraphicsToolFeedback(MapViewInternal mvi)
			{
				_mvi = mvi;
			}

			private async Task CreateVideoGraphic()
			{
				if (_mvi == null)
					return;

				var handle = _mvi.GetWindowHandle();
				// The position is read from the system cursor and converted from screen to client
				// coordinates of the map view's window, not taken from the event arguments.
				_ = Win32Helper.GetCursorPos(out var pt);
				_ = Win32Helper.ScreenToClient(handle, out pt);
				var (mapX, mapY) = (0d, 0d);
				var mapZ = double.NaN;
				// In 2D mapZ stays NaN; in 3D the Z value comes from the surface conversion.
				if (_mvi.Is2D)
					_mvi.ClientToWorld(pt.X, pt.Y, ref mapX, ref mapY);
				else
					_mvi.ClientToWorld3D(pt.X, pt.Y, true, true, ref mapX, ref mapY, ref mapZ);
				await QueuedTask.Run(async () =>
				{
					_wgs84 ??= await VideoUtil.GetWGS84SpatialReferenceAsync();
					var point = MapPointBuilder.CreateMapPoint(mapX, mapY, mapZ, _mvi.SpatialReference);
					// Projection is skipped when the point's WKID already matches WGS84.
					var projected = point.SpatialReference.Wkid == _wgs84.Wkid ? point : GeometryEngine.Instance.Project(point, _wgs84) as MapPoint;
					var msg = new WKSPointZ { X = projected.X, Y = projected.Y, Z = projected.Z };
					foreach (VideoPaneViewModel panelet in FrameworkApplication.Panes.Find("esri_fullmotionvideo_playerPane"))
					{
						// Video coordinates count Y downward as negatives: with Width 1920 and
						// Height 1080, (960, -540) is inside and gets a click, while (960, 10) or
						// (2000, -540) is skipped.
						if (panelet.Video.CameraTransform != null
							&& (await panelet.Video.CameraTransform.ConvertMapCoordsToVideoCoordsAsync(new List<WKSPointZ>() { msg })).First() is var tmvCoor
							&& tmvCoor.X >= 0 && tmvCoor.X <= panelet.Video.Width && tmvCoor.Y <= 0 && tmvCoor.Y >= -panelet.Video.Height)
						{
							var vidCoord = panelet.VideoPanZoomUtility.ConvertVideoCoordToVideoPoint(tmvCoor);
							await ToolGraphicsManagerHelper.HandleClickAsync(panelet.VideoGraphicsManager, null, vidCoord, msg);
						}
					}
				}, TaskCreationOptions.None);
			}

			#region IViewerFeedback Members

			public Cursor Cursor { get; set; }

			public void Activate() { }

			public void Deactivate() { }

			public void OnKeyDown(char key, IntPtr lParam) { }

			/// <summary>
			/// async void handler, so exceptions are caught and traced here to keep them off the UI thread.
			/// </summary>
			public async void OnMouseDown(ViewerMouseButtonEventArgs e)
			{
				try
				{
					await CreateVideoGraphic();
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError(ex.ToString());
				}
			}

			#endregion IViewerFeedback Members
		}

		#endregion Helper Methods
	}
}
