using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using SelectionSet = ArcGIS.Desktop.Internal.Mapping.SelectionSetBuilder;
using Settings = ArcGIS.Desktop.Internal.Editing.Properties.Settings;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// HotSelect SplitLineTool
	/// </summary>
	internal sealed class SplitLineTool : HotSelectTool
	{
		/// <summary>
		/// Read from the saved settings on every access, so it always reflects the last value saved
		/// by SetCanSplitWithoutSelection.
		/// </summary>
		public bool SplitWithoutSelection =>
			Settings.Default.SplitWithoutSelection;

		private Point _lastPoint;
		private DelayedInvoker _invoker;
		private Layer _layer;
		private MapViewInternal _overlayMapView;
		private Point? _lastClickLoc = null;
		private long _oid = -1;
		private List<int> _overlays = new List<int>();

		private SplitLineTool()
		{
			// Without the saved option the tool waits for a line selection before sketching; with
			// it, the sketch starts with nothing selected.
			NeedsSelection = !SplitWithoutSelection;
			ShowOverlay = false;
			SketchType = SketchGeometryType.Point;

			// Registers this instance so SplitLineViewModel can reach it through the tool manager.
			EditingModule.ToolManager.SplitLineTool = this;
		}

		/// <summary>
		/// Deactivates the tool
		/// </summary>
		/// <param name="hasMapViewChanged">True if the map view has changed</param>
		/// <returns></returns>
		protected override Task OnDeactivateImpl(bool hasMapViewChanged)
		{
			// Dropping the invoker discards any pending delayed hover query; OnMouseMoveImpl
			// creates a new one on the next move.
			_invoker = null;
			RemoveOverlay();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Records whether the user can perform operation without first selecting a feature.
		/// </summary>
		/// <param name="operateWithoutSelection"></param>
		/// <returns></returns>
		internal async Task SetCanSplitWithoutSelection(bool operateWithoutSelection)
		{
			if (SplitWithoutSelection == operateWithoutSelection)
				return;
			// The option is saved at once, so it persists across sessions and is shared by every
			// view model that reads the setting.
			Settings.Default.SplitWithoutSelection = operateWithoutSelection;
			Settings.Default.Save();
			NeedsSelection = !SplitWithoutSelection;
			// Hover highlights only make sense when working without selection, so they are cleared
			// as soon as a selection is required again.
			if (NeedsSelection)
				RemoveOverlay();
			// Re-runs selection processing so the tool switches between waiting for a selection
			// and sketching under the new rule.
			await OnSelectionAsync(false);
		}

		/// <summary>
		/// Called when the tool receives a Selection Changed event.
		/// Determines if the selection should be filtered.
		/// This method is called before ProcessSelection and allows
		/// a tool to modify the selection to contain only the appropriate
		/// geometry types based upon the passed geometry settings.
		/// </summary>
		/// <param name="selectionSet"></param>
		/// <returns></returns>
		protected override Task<SelectionSet> FilterSelection(SelectionSet selectionSet) =>
			SketchTool.FilterForLines(selectionSet, true);

		/// <summary>
		/// Called when the tool receives a Selection Changed event.
		/// </summary>
		/// <param name="tunedSelection"></param>
		/// <returns></returns>
		protected override async Task ProcessSelection(SelectionSet tunedSelection)
		{
			// If we have no selection and we need a selection, then go BA
			if (SelectionSet.IsNullOrEmpty(tunedSelection) && NeedsSelection)
			{
				// Nothing usable is selected and a selection is required, so the tool stays in
				// select mode instead of sketching.
				await ActivateSelect(true);
				return;
			}
			// Otherwise, start the sketch (we're done with the prep)
			await ActivateSelect(false);
			await StartSketch();

			if (ActiveMapViewInternal == null)
			{
				return;
			}
			if (ActiveMapViewInternal != null)
			{
				// The closing callback clears HasFeedback, which stops the hover highlighting in
				// OnMouseMoveImpl.
				ActiveMapViewInternal.Feedback = new ToolCursorFeedback(this, FeedbackClosing);
			}
			HasFeedback = true;
		}

		public bool HasFeedback { get; private set; }

		/// <summary>
		/// This callback is invoked when the feedback is closing.
		/// This callback lets the tool do any cleanup.
		/// </summary>
		public void FeedbackClosing()
		{
			HasFeedback = false;
		}

		/// <summary>
		/// Called to process the mouse moves
		/// </summary>
		protected override void OnMouseMoveImpl(MouseEventArgs e, Point p)
		{
			//p is in client coordinates.
			base.OnMouseMoveImpl(e, p);

			// Hover highlighting runs only in no-selection mode while cursor feedback is active;
			// otherwise any leftover highlight is removed.
			if (!SplitWithoutSelection || !HasFeedback)
			{
				RemoveOverlay();
				return;
			}

			//delay any overlay processing till we slow down
			if (_invoker == null)
			{
				// Hover queries are delayed and coalesced by this invoker, so fast mouse movement
				// does not start a query for every move event.
				_invoker = new DelayedInvoker(10);
			}

			//figure out what is under the mouse
			_lastPoint = p;
			EditUtil.NonAwaitCall(_invoker.InvokeTask(() => OnMouseMoveImpl(_lastPoint)));
		}

		private void RemoveOverlay()
		{
			foreach (var overlayId in _overlays)
			{
				// Overlays are removed from the map view they were added to, which may differ from
				// the current active view.
				EditingModule.QueryService.RemoveOverlay(_overlayMapView, overlayId);
			}
			_overlays.Clear();
			_layer = null;
			// Resetting the cached layer and oid makes the next hover add a new overlay even if it
			// lands on the same feature.
			_oid = -1;
		}

		private static async Task<CIMSymbolReference> GetFeedbackSymbol(MapViewInternal mapView, Layer layer)
		{
			// No layer under the cursor gives no symbol, and AddOverlay then only clears the
			// existing highlight.
			if (layer == null)
				return null;

			//go from the layer to get selection color.
			var color = await SketchTool.GetSelectionColor(layer);
			CIMSymbol symbol = null;
			//based on the layer shape type construct some feedback.

			if (EditUtil.GetShapeType(layer) == GeometryType.Polyline)
			{
				// In 3D views a thicker solid tube line is used; in 2D a dashed line of width 3 is
				// used.
				if (EditUtil.Is3D(mapView))
				{
					CIMLineSymbol lineSymbol = SymbolFactory.Instance.ConstructLineSymbol(color, 4, SimpleLineStyle.Solid);
					(lineSymbol.SymbolLayers[0] as CIMSolidStroke).LineStyle3D = Simple3DLineStyle.Tube;
					symbol = lineSymbol;
				}
				else
				{
					symbol = SymbolFactory.Instance.ConstructLineSymbol(color, 3, SimpleLineStyle.Dash);
				}
			}
			else if (EditUtil.GetShapeType(layer) == GeometryType.Polygon)
			{
				symbol = SymbolFactory.Instance.ConstructPolygonSymbol(color);
			}
			else if (EditUtil.GetShapeType(layer) == GeometryType.Point
				|| EditUtil.GetShapeType(layer) == GeometryType.Multipoint)
			{
				symbol = SymbolFactory.Instance.ConstructPointSymbol(color, 10, SimpleMarkerStyle.X);
			}

			// For any other shape type the reference holds a null symbol.
			return new CIMSymbolReference() { Symbol = symbol };
		}

		private async Task AddOverlay(Layer layer, long oid, bool flip = false)
		{
			var mapView = ActiveMapViewInternal;
			var feedbackSymbol = await GetFeedbackSymbol(mapView, layer);

			// -1 marks "no overlay"; it is also what gets stored when the symbol is null.
			int overlay = -1;
			if (feedbackSymbol != null)
				overlay = await EditingModule.QueryService.AddOverlayAsync(mapView, layer, oid, flip, feedbackSymbol);

			// The old highlight is cleared only after the new overlay exists, so there is no gap
			// between removing one highlight and showing the next.
			RemoveOverlay();
			if (overlay == -1)
				return;

			_overlayMapView = mapView;
			_overlays.Add(overlay);
			_layer = layer;
			_oid = oid;
		}

		private Task OnMouseMoveImpl(Point mouseLocation) => EditUtil.ConditionalStartNew(async () =>
		{
			//first need to see if we've got any layers - avoids selection clearing for nothing.
			SelectionSet layers = await QuerySplitableLines(mouseLocation);
			Tuple<Layer, long> feature = null;
			if (layers != null)
			{
				//use our new highlander style overloads to grab an item.
				feature = SelectionSet.Collapse(layers.GetLayerSelection()).HighlanderOrDefault();
			}
			Layer layer = feature?.Item1;
			long oid = feature?.Item2 ?? -1;
			// The overlay is rebuilt only when the feature under the cursor changes; a null layer
			// always reaches AddOverlay so the highlight is cleared.
			if (layer != null && layer == _layer && oid == _oid)
				return; //no changes.

			await AddOverlay(layer, oid);
		});

		/// <summary>
		/// Process the mouse down message. Here we record the mouse down point.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="p"></param>
		/// <returns></returns>
		protected override Task OnMouseDownAsync(MouseButtonEventArgs e, Point p)
		{
			if (e.ChangedButton == MouseButton.Left)
			{
				// In no-selection mode the features to split are queried at this client point
				// rather than at the sketched geometry.
				_lastClickLoc = p;
			}
			return base.OnMouseDownAsync(e, p);
		}

		protected override async Task<bool> OnFinishSketch(Geometry geometry, Dictionary<string, object> attributes)
		{
			await MouseDownImpl(geometry);
			return true;
		}

		//internal so it can be tested
		internal async Task<SelectionSet> DoSplitLine(Map map, SelectionSet featuresToSplit, Geometry splitPoint)
		{
			var op = new EditOperation
			{
				Name = SplitLineRes.OperationName,
				ProgressMessage = SplitLineRes.OperationMessage,
				ErrorMessage = SplitLineRes.OperationErrorMessage,
				SelectNewFeatures = !SplitWithoutSelection,
				SelectModifiedFeatures = !SplitWithoutSelection,
				ShowModalMessageAfterFailure = false
			};
			Func<Task> unadvise = null;

			if (SplitWithoutSelection)
			{
				// Only the first layer is watched for creates; the features it creates are added
				// to featuresToSplit so the flash shows both halves.
				var layer = featuresToSplit.GetLayerSelection().FirstOrDefault()?.Item1;
				// The subscription is removed after the operation whether or not it succeeded.
				unadvise = await EditingModule.Advise(layer, edit =>
				{
					if (edit.FeaturesCreated(layer))
					{
						foreach (var oid in edit.Creates[layer])
							featuresToSplit.Add(layer, oid);
					}
					return Task.CompletedTask;
				}, "");
			}

			// Layers that are not editable polylines are skipped without reporting an error; if
			// none remain, the operation has nothing to do.
			foreach (var sel in featuresToSplit.GetLayerSelection())
			{
				var layer = sel.Item1;
				if (IsLayerSplitable(map, layer))
					op.Split(layer, sel.Item2, splitPoint);
			}

			await op;
			await EditUtil.SafeCall(unadvise);

			// On success the same set is returned, now extended with the created features in
			// no-selection mode.
			if (op.IsSucceeded)
				return featuresToSplit;
			else
			{
				HotSelectOperationEvent.Publish(ToolOperationEvent.OperationFailed, op.ErrorMessage);
				return null;
			}
		}

		private static bool IsLayerSplitable(Map map, Layer layer)
		{
			if (map == null || layer == null)
				return false;

			return EditUtil.GetShapeType(layer) == GeometryType.Polyline && EditingModule.IsEditable(layer);
		}

		/// <summary>
		/// Is layer splitable
		/// </summary>
		/// <param name="layer"></param>
		/// <returns></returns>

		private bool IsSplitableLine(Layer layer)
		{
			//must be a feature layer
			if (EditUtil.GetFeatureLayer(layer) == null)
				return false;

			//is it visible.
			if (!EditUtil.IsEffectivelyVisible(layer))
				return false;

			// Must be a line type geometry
			if (EditUtil.GetShapeType(layer) != GeometryType.Polyline)
				return false;

			// Layer must be editable
			if (!EditUtil.IsEditable(layer))
				return false;

			return true;
		}

		/// <summary>
		/// Select splitable features
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		private Task<SelectionSet> QuerySplitableLines(Point p) =>
			QueryFeatures(p, IsSplitableLine, true);

		private async Task MouseDownImpl(Geometry geometry)
		{
			Map map = ActiveMap;
			SelectionSet selectedFeatures = null;
			if (SplitWithoutSelection)
			{
				// Requires the mouse-down handler to have recorded a left click first; otherwise
				// Value throws.
				selectedFeatures = await QuerySplitableLines(_lastClickLoc.Value);
				if (SelectionSet.IsNullOrEmpty(selectedFeatures))
				{
					HotSelectOperationEvent.Publish(ToolOperationEvent.OperationFailed, SplitLineRes.OperationErrorMessage);
					return;
				}
			}
			else
			{
				//We ignore any aborts at this level.
				if (SelectActive)
					return;

				selectedFeatures = await SelectionSet.QuerySelection(map);
			}

			try
			{
				//Do the actual split of the selected features
				if (geometry == null)
				{
					HotSelectOperationEvent.Publish(ToolOperationEvent.OperationFailed, SplitLineRes.OperationErrorMessage);
					return;
				}

				SelectionSet newFeatures = await DoSplitLine(map, selectedFeatures, geometry);
				// The hover highlight would otherwise cover the split result that is flashed next.
				RemoveOverlay();

				if (newFeatures != null)
				{
					// Only with selection mode does the flash merge the new map selection into the
					// set; otherwise it flashes the returned set unchanged.
					await FlashAndUnionSelectedFeatures(newFeatures, ActiveMapViewInternal, !SplitWithoutSelection);
					//Give delay for the flashing to complete.
					EditUtil.NonAwaitCall(
						Task.Delay(500)
						.ContinueWith((task) =>
						{
							HotSelectOperationEvent.Publish(ToolOperationEvent.OperationCompleted);
						}));
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				EditUtil.BlindCatchHandler(ex);
				HotSelectOperationEvent.Publish(ToolOperationEvent.OperationFailed, ex.Message);
			}
		}

		private static async Task FlashAndUnionSelectedFeatures(SelectionSet selectedFeatures, MapViewInternal mapView, bool select = true)
		{
			if (mapView?.Map == null)
				return;

			if (select)
			{
				SelectionSet newlySelectedFeatures = await SelectionSet.QuerySelection(mapView.Map);

				// The result set is merged with the current selection and then applied as the map
				// selection.
				selectedFeatures.Union(newlySelectedFeatures);
				await selectedFeatures.Set();

				//remove anything that's not splitable
				foreach (var mm in
					newlySelectedFeatures.MapMembers.Where(
						l => IsLayerSplitable(mapView.Map, l as Layer) == false))
					newlySelectedFeatures.RemoveAll(mm);

				await SketchTool.FlashSelectedFeatures(newlySelectedFeatures, mapView);
			}
			else
				await SketchTool.FlashSelectedFeatures(selectedFeatures, mapView);
		}
	}
}
