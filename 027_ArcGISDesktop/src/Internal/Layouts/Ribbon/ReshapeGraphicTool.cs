/*
 * Lets the user redraw the selected layout element by sketching a new shape in the active layout
 * view. Activation installs a feedback of the subclass's sketch type and subscribes to the view's
 * sketch-complete event, and deactivation undoes both. A finished sketch arrives as an XML
 * geometry string, is parsed on the queued task and size-checked. It then either becomes a map
 * frame's CIM frame, with the camera zoomed to the new page extent when allowed, or is applied to
 * another element with SetGeometry. After a reshape the tool switches to the layout
 * select-by-rectangle tool.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{

	/// <summary>
	/// Reshapes the currently selected layout element based on the sketch geometry. Supports any sketch type.
	/// </summary>
	internal class ReshapeGraphicTool : ViewerPaneToolBase
	{
		#region Variables

		#region protected;

		protected SketchGeometryType _sketchType;
		/// <summary>
		/// Kept so deactivation unsubscribes the same handler that activation added.
		/// </summary>
		protected ArcGIS.Core.Events.SubscriptionToken _sketchFinishedToken;

		#endregion

		#endregion

		#region Constructors

		public ReshapeGraphicTool(SketchGeometryType sketchType) : base()
		{
			InitContextMenu(
				"esri_layouts_layoutContextMenu",
				"",
				LayoutsModule.ContextMenuSelector);

			_sketchType = sketchType;

			// create our cursor
			var cursorStream = System.Windows.Application.GetResourceStream(new Uri("/ArcGIS.Desktop.Resources;component/Images/Crosshair.cur", UriKind.Relative));
			// If the cursor resource is not found, this constructor does not assign the cursor.
			if (cursorStream != null)
			{
				_cursor = new Cursor(cursorStream.Stream);
			}
		}

		#endregion

		#region Events

		protected override Task OnKeyDownAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
		{
			// The layouts module's return value decides whether the key counts as handled.
			k.Handled = LayoutsModule.OnKeyDown(k.Key, k.KeyboardDevice.Modifiers);
			return Task.FromResult(0);
		}

		/// <summary>
		/// Returns no symbol; a subclass can override it to give the feedback a sketch symbol as
		/// XML.
		/// </summary>
		protected virtual string GetSketchSymXML()
		{
			return null;
		}

		protected override Task OnActivateAsync(bool active)
		{
			var view = LayoutsModule.ActiveLayoutView;

			if (active)
			{
				if (view != null)
				{
					view.UserInputMode = UserInputMode.AllGraphicsOnTop;
					// The completion callback does nothing; the finished sketch reaches the tool
					// through ViewSketchCompleteEvent instead.
					view.Feedback = new NewElementFeedback(
						view,
						_sketchType,
						GetSketchSymXML(),
						e => { return; })
					{ Cursor = _cursor };
				}
				_sketchFinishedToken = View.ViewSketchCompleteEvent.Subscribe(OnSketchFinished);
			}
			else
			{
				View.ViewSketchCompleteEvent.Unsubscribe(_sketchFinishedToken);

				if (view != null)
				{
					view.ResetUserInputMode();
					view.Feedback = null;
				}
			}
			return base.OnActivateAsync(active);
		}

		protected async void OnSketchFinished(View.ViewSketchCompleteEventArgs e)
		{
			string geomStr = e.GeometryString;
			await FinishSketch(geomStr);
		}

		#endregion

		/// <summary>
		/// Returns without change when there is no active view, layout, selected element, geometry
		/// string or parsed geometry; only the first selected element is reshaped.
		/// </summary>
		internal virtual async Task FinishSketch(string geomStr)
		{
			var view = LayoutsModule.ActiveLayoutView;
			if (view == null)
				return;

			Layout layout = view.Layout;
			if (layout == null)
				return;
			var element = layout.SelectedElements?.FirstOrDefault();
			if (element == null) return;

			if (String.IsNullOrEmpty(geomStr))
				return;

			Geometry geometry = await QueuedTask.Run(() => Interop.FromXml(geomStr));
			if (geometry == null)
				return;

			// Only envelopes and polygons get a size check, and other types pass straight through;
			// a polygon with extent width 5 and height 0 returns at the second case.
			switch (geometry.GeometryType)
			{
				case GeometryType.Envelope:
					{
						// An envelope, like a polygon, is rejected when either side is zero,
						// so a flat rectangle does not pass.
						if (geometry.Extent.Width == 0 || geometry.Extent.Height == 0)
							return;
						break;
					}
				case GeometryType.Polygon:
					{
						if (geometry.Extent.Width == 0 || geometry.Extent.Height == 0)
							return;
						break;
					}
			}

			if (element is MapFrame)
			{
				var mf = element as MapFrame;
				// A failed grid check stops the reshape before anything is changed.
				if (!mf.ValidateAndClearReferenceGrids(geometry))
					return;

				var pageUnits = layout.DisplayUnit as LinearDisplayUnit;
				// The camera moves only for a 2D map that has no auto camera or one whose source
				// is None.
				bool adjustCamera = mf.Map != null && !mf.Map.IsScene && (mf.CIMAutoCamera == null || mf.CIMAutoCamera.Source == ArcGIS.Core.CIM.AutoCameraSource.None);

				Geometry mapExtentG = null;
				if (adjustCamera)
					mapExtentG = await QueuedTask.Run(() => MapUtil.PageToMap(mf, pageUnits, geometry.Extent));

				Envelope mapExtent = mapExtentG as Envelope;
				await Layout.DoBulkUpdateAsync(layout, new string[] { mf.Name }, true, Properties.Resources.OperationReshape, (cimElement, i) =>
				{
					var cimMapFrame = cimElement as ArcGIS.Core.CIM.CIMMapFrame;
					if (cimMapFrame == null)
						return;

					cimMapFrame.Frame = geometry as Polygon;

					if (adjustCamera)
					{
						var cimEnvelope = CIMGeomertyHelper.ToCIMGeometry(mapExtent) as EnvelopeN;
						var xml = mf.Map?.SpatialReference?.ToXml();
						// Zooms using the map's spatial reference XML, the page units and the
						// frame's current camera.
						MapUtil.ZoomToExtent(cimMapFrame, cimEnvelope, xml, pageUnits, cimMapFrame.View?.Camera);
					}
				});
			}
			else
			{
				await QueuedTask.Run(() =>
				{
					element.SetGeometry(geometry);
				});
			}

			// Activate the select tool after reshaping the element
			FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
		}

		protected override bool? OnActivePaneChanged(Pane pane)
		{
			// Enablement follows the layout select tool's rule for the new pane.
			return LayoutSelectTool.GetIsEnabled(pane);
		}
	}

	/// <summary>
	/// Each of the five subclasses only fixes the sketch type the base tool draws with.
	/// </summary>
	internal class ReshapeRectangleTool : ReshapeGraphicTool
	{
		public ReshapeRectangleTool() : base(SketchGeometryType.Rectangle) { }
	}

	internal class ReshapePolygonTool : ReshapeGraphicTool
	{
		public ReshapePolygonTool() : base(SketchGeometryType.Polygon) { }
	}

	internal class ReshapeEllipseTool : ReshapeGraphicTool
	{
		public ReshapeEllipseTool() : base(SketchGeometryType.Ellipse) { }
	}

	internal class ReshapeCircleTool : ReshapeGraphicTool
	{
		public ReshapeCircleTool() : base(SketchGeometryType.Circle) { }
	}

	internal class ReshapeLassoTool : ReshapeGraphicTool
	{
		public ReshapeLassoTool() : base(SketchGeometryType.Lasso) { }
	}
}
