/*
 * Drives the change-node-Z tool. The overlay model is created on first request and seeded with the
 * dataset's maximum Z. Each clicked point is handed to the model's SetNode, while Escape and
 * reactivation clear the current target. While no node is targeted, each mouse move reads the
 * nearest node's height on the worker thread and previews it in the model. The node highlight is
 * redrawn only when the nearest node's X or Y moves by more than 1e-8, so hovering over a single
 * node does not re-highlight it on every move.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditorChangeNodeZTool : TinEditorTool
	{
		/// <summary>
		/// Position of the last hovered node. Both values are NaN until a hover first finds a node.
		/// </summary>
		private double _lastNodeX = double.NaN;
		private double _lastNodeY = double.NaN;
		private TinEditorChangeNodeZOverlayModel _overlayModel = null;
		private bool _inInterpolateZ = false;

		protected override Task OnActivateAsync(bool isActive)
		{
			if (isActive)
			{
				TinEditorChangeNodeZOverlayModel vm = this._overlayModel;
				if (vm != null)
				{
#pragma warning disable VSTHRD110
					Utilities.RunOnUIThread(() =>
					{
						// Clears any node that was targeted before the tool was switched away
						// from.
						vm.ResetTargetNode();
					});
#pragma warning restore VSTHRD110
				}
			}

			return base.OnActivateAsync(isActive);
		}

		protected override ITinEditorOverlayModel OverlayModel()
		{
			if (this._overlayModel == null)
			{
				this._overlayModel = new TinEditorChangeNodeZOverlayModel();
				Analyst3DDataset.ITinDatasetInterop datasetInterop = TinEditor.Instance.ActiveEditionSession?.TinDatasetInterop;
				if (datasetInterop != null)
				{
					this._overlayModel.Height = datasetInterop.GetMaxZ();
				}
			}
			return this._overlayModel;
		}

		protected override Task OnKeyUpAsync(KeyEventArgs k, Point p)
		{
			if (k.Key == Key.Escape)
				this._overlayModel?.ResetTargetNode();
			return base.OnKeyUpAsync(k, p);
		}

		protected override Task OnSketchFinished(MapSketchFinishedEventArgs e)
		{
			TinEditorChangeNodeZOverlayModel vm = this._overlayModel;
			if (vm == null)
				return Task.CompletedTask;

			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return Task.CompletedTask;

			if (session.MapView() == null)
				return Task.CompletedTask;

			MapPoint pnt = e.GeometryString as MapPoint;
			if (pnt == null)
				return Task.CompletedTask;

			return vm.SetNode(pnt);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

			if (_inInterpolateZ)
				return;

			TinEditorChangeNodeZOverlayModel vm = this._overlayModel;
			// Once a node is targeted the hover preview stops, so the height box keeps the value
			// being edited.
			if (vm == null || vm.TargetNode != null)
				return;

#pragma warning disable VSTHRD110
			// Set before queuing, so moves that arrive while the query runs return early. The
			// queued lambda resets it when done.
			_inInterpolateZ = true;
			QueuedTask.Run(async () =>
			{
				double x = double.NaN;
				double y = double.NaN;
				double z = double.NaN;
				session.NeareastNodeHeight(ref x, ref y, ref z);
				// TargetNode is checked again because a click may have targeted a node while the
				// query was waiting in the queue.
				if (!double.IsNaN(z) && vm.TargetNode == null)
				{
					vm.Height = z;
					// Update highlight
					if (!double.IsNaN(x) && !double.IsNaN(y) &&
						(double.IsNaN(_lastNodeX) || double.IsNaN(_lastNodeY) ||
						 Math.Abs(x - _lastNodeX) > 1e-8 || Math.Abs(y - _lastNodeY) > 1e-8))
					{
						await session.HighlightTinElementAtMousePosition(esriTinElementType.esriTinNode);
					}
					_lastNodeX = x;
					_lastNodeY = y;
				}
				_inInterpolateZ = false;
			});
#pragma warning restore VSTHRD110
		}
	}
}
