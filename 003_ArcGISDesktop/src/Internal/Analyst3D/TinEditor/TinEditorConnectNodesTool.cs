/*
 * Connects TIN nodes with a sketched line of the chosen line type. On the first left click of an
 * empty sketch, the tool takes the click, finds the TIN node closest to the cursor on the worker
 * thread and adds that node as the first vertex. On each later sketch update, the sketch is
 * finished as soon as the view allows it, and the finished polyline goes to the session's
 * ConnectNodes. Mouse moves highlight the node under the cursor.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditorConnectNodesTool : TinEditorTool
	{
		private TinEditorConnectNodesOverlayModel _overlayModel = null;
		/// <summary>
		/// True while the first vertex is being snapped. Clicks, sketch updates and finish events
		/// that arrive while it is set are ignored.
		/// </summary>
		private bool _snappingFirstNode = false;

		protected override ITinEditorOverlayModel OverlayModel()
		{
			if (this._overlayModel == null)
				this._overlayModel = new TinEditorConnectNodesOverlayModel();
			return this._overlayModel;
		}

		protected override SketchGeometryType GeometryType()
		{
			return SketchGeometryType.Line;
		}

		protected override Task OnSketchUpdated(MapSketchUpdatedEventArgs e)
		{
			if (_snappingFirstNode)
				return Task.CompletedTask;

			// If the first vertex snapped to a node, finish sketch automatically.
			// Additional vertices may cause unintended sketch to be generated.
			MapViewInternal view = e.MapView;
			if (view.CanFinishEditSketchPart())
				view.FinishEditSketch();
			return Task.CompletedTask;
		}

		protected override Task OnSketchFinished(MapSketchFinishedEventArgs e)
		{
			if (_snappingFirstNode)
				return Task.CompletedTask;

			if (this._overlayModel == null)
				return Task.CompletedTask;

			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session != null)
			{
				var polyline = e.GeometryString as Polyline;
				// Geometry that is not a Polyline is ignored.
				if (polyline != null)
					return session.ConnectNodes(e.MapView, polyline, this._overlayModel.SelectedLineType);
			}

			return Task.CompletedTask;
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (_snappingFirstNode || e.ChangedButton != MouseButton.Left)
				return;

			// After changing to connect node geometry type, we automatically snap
			// the starting vertex to the closest TIN node seen from event args.
			// This requires modifying the geometry and we need to handle the event first.
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

			MapViewInternal view = session.MapView();
			if (view == null)
				return;

			Polyline sketch = view.GetEditSketchGeometry<Polyline>();
			if (sketch == null)
				return;

			// Snapping applies only to the first vertex. Later clicks fall through to normal
			// sketching.
			if (sketch.PointCount != 0)
				return;

			e.Handled = true;
#pragma warning disable VSTHRD110
			QueuedTask.Run(() =>
			{
				_snappingFirstNode = true;
				try
				{
					double x = view.CoordX;
					double y = view.CoordY;
					// z is filled in by the query. If the query throws, no vertex is added and the
					// click produces nothing.
					double z = 0;
					Analyst3DModule.Analyst3DDatasetService.QueryClosestTinNodePosition(Project.Current.GetID(), session.TinLayer.URI, ref x, ref y, ref z);
					WKSPointZ pnt = new WKSPointZ() { X = x, Y = y, Z = z };
					view.AddEditSketchVertex(pnt);
				}
				catch
				{
					// pass
				}
				finally
				{
					_snappingFirstNode = false;
				}
			});
#pragma warning restore VSTHRD110
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

			// The highlight request runs on every mouse move while a session is active.
			session.HighlightTinElementAtMousePosition(esriTinElementType.esriTinNode);
		}
	}
}
