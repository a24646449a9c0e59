/*
 * Supplies the shared behaviour for tools that sketch a polygon and add it to the active TIN
 * editing session. The three sealed subclasses differ only in which overlay model they create, and
 * that model's PolygonMode decides how the polygon is applied. The overlay model is built on first
 * request and seeded with the dataset's maximum Z. When the sketch finishes, the polygon goes to
 * the session's AddPolygon together with the model's line type, height source, height, mode and
 * replace offset. While the height source is FromSurface, each mouse move refreshes the model's
 * Height on the worker thread from a Z interpolated on the surface.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal abstract class TinEditorAddPolygonTool : TinEditorTool
	{
		protected TinEditorAddPolygonOverlayModel _overlayModel = null;
		/// <summary>
		/// Set while a queued interpolation runs, so mouse moves that arrive during it return
		/// without queuing another one.
		/// </summary>
		private bool _inInterpolateZ = false;

		protected abstract TinEditorAddPolygonOverlayModel PolygonOverlayModel();

		protected override ITinEditorOverlayModel OverlayModel()
		{
			// The model is created once and cached. If PolygonOverlayModel returns null, the field
			// stays null and the next call tries again.
			if (this._overlayModel == null)
			{
				this._overlayModel = this.PolygonOverlayModel();
				if (this._overlayModel != null)
				{
					Analyst3DDataset.ITinDatasetInterop datasetInterop = TinEditor.Instance.ActiveEditionSession?.TinDatasetInterop;
					if (datasetInterop != null)
					{
						// Seeds the height box with the dataset's maximum Z. With no active
						// session or interop, the model keeps its own default height.
						this._overlayModel.Height = datasetInterop.GetMaxZ();
					}
				}
			}

			return this._overlayModel;
		}

		protected override SketchGeometryType GeometryType()
		{
			return SketchGeometryType.Polygon;
		}

		protected override Task OnSketchFinished(MapSketchFinishedEventArgs e)
		{
			// Without an overlay model there are no parameters to apply, so the finished sketch is
			// dropped.
			if (this._overlayModel == null)
				return Task.CompletedTask;

			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session != null)
			{
				var polygon = e.GeometryString as Polygon;
				// Geometry that is not a Polygon is ignored and leaves the TIN unchanged.
				if (polygon != null)
					return session.AddPolygon(e.MapView, polygon,
						this._overlayModel.SelectedLineType, this._overlayModel.SelectedHeightSource, this._overlayModel.Height,
						this._overlayModel.PolygonMode, this._overlayModel.ReplaceOffset, false, 0);
			}

			return Task.CompletedTask;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_inInterpolateZ)
				return;

			TinEditorAddPolygonOverlayModel vm = this._overlayModel;
			if (_inInterpolateZ || vm == null || vm.SelectedHeightSource != TinLineHeightSource.FromSurface)
				return;

			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

#pragma warning disable VSTHRD110
			QueuedTask.Run(() =>
			{
				_inInterpolateZ = true;
				// A NaN result leaves the previously shown height in place.
				double z = session.InterpolateZ();
				if (!double.IsNaN(z))
					vm.Height = z;
				_inInterpolateZ = false;
			});
#pragma warning restore VSTHRD110
		}
	}

	internal sealed class TinEditorAddClipPolygonTool : TinEditorAddPolygonTool
	{
		protected override TinEditorAddPolygonOverlayModel PolygonOverlayModel()
		{
			return new TinEditorAddClipPolygonOverlayModel();
		}
	}

	internal sealed class TinEditorAddErasePolygonTool : TinEditorAddPolygonTool
	{
		protected override TinEditorAddPolygonOverlayModel PolygonOverlayModel()
		{
			return new TinEditorAddErasePolygonOverlayModel();
		}
	}

	internal sealed class TinEditorAddReplacePolygonTool : TinEditorAddPolygonTool
	{
		protected override TinEditorAddPolygonOverlayModel PolygonOverlayModel()
		{
			return new TinEditorAddReplacePolygonOverlayModel();
		}
	}
}
