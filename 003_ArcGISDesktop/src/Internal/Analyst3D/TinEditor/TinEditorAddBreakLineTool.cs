/*
 * Sketch tool that turns a drawn polyline into a breakline in the active TIN editing session,
 * using the line type, height source and height from a lazily created overlay model. While the
 * height source is FromSurface, each mouse move interpolates a Z on the worker thread and writes
 * it into the model's Height, so the overlay shows the current surface value.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditorAddBreakLineTool : TinEditorTool
	{
		private TinEditorAddLineOverlayModel _overlayModel;
		private bool _inInterpolateZ;

		protected override ITinEditorOverlayModel OverlayModel()
		{
			// Created once per tool; its starting Height is the dataset's maximum Z when a session
			// is active, otherwise 0.
			if (_overlayModel == null)
			{
				_overlayModel = new TinEditorAddLineOverlayModel();
				var tds = TinEditor.Instance.ActiveEditionSession?.TinDatasetInterop;
				if (tds != null)
				{
					_overlayModel.Height = tds.GetMaxZ();
				}
			}

			return _overlayModel;
		}

		protected override SketchGeometryType GeometryType()
		{
			return SketchGeometryType.Line;
		}

		protected async override Task OnSketchFinished(MapSketchFinishedEventArgs e)
		{
			// Without an overlay model there are no line settings to use, so the sketch is
			// ignored.
			if (_overlayModel == null) return;

			TinEditingSession es = TinEditor.Instance.ActiveEditionSession;
			if (es != null)
			{
				var pl = e.GeometryString as Polyline;
				if (pl != null)
				{
					await es.AddBreakline(e.MapView, pl, _overlayModel.SelectedLineType, _overlayModel.SelectedHeightSource, _overlayModel.Height);
				}
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// New interpolations are skipped while one is still running, so rapid mouse moves do
			// not pile up queued work.
			if (_inInterpolateZ) return;
			
			var vm = _overlayModel;
			if (_inInterpolateZ || vm == null || vm.SelectedHeightSource != TinLineHeightSource.FromSurface) return;
			TinEditingSession es = TinEditor.Instance.ActiveEditionSession;
			if (es == null) return;
			QueuedTask.Run(() =>
			{
				_inInterpolateZ = true;
				double z = es.InterpolateZ();
				if (!double.IsNaN(z))
				{
					vm.Height = z;
				}
				_inInterpolateZ = false;
			});
		}

	}

}
