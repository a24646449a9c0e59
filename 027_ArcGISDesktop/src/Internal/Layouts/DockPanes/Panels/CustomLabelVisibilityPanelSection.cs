/*
 * Shows and edits label visibility and vertical orientation for tab grid components, both for the
 * whole grid and for individual map frame edges. A GridEdgeVisibilityControlVM holds the edge
 * state. SetupEvents sends edge changes to the parent VM and listens for layout and component
 * selection changes, and RemoveEvents undoes this. A grid refresh runs in a fixed order:
 * ResetSectionValues sets _initializing and clears the accumulators, SetComponentValuesAsync folds
 * in each selected component, and FinalizeSectionValues pushes the results to the edge VM and the
 * bound properties, then clears _initializing. The property setters forward user edits to the
 * parent VM only outside that sequence.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class CustomLabelVisibilityPanelSection : PanelSection
	{
		public GridEdgeVisibilityControlVM EdgeVM
		{
			get
			{
				return _edgeVM;
			}
		}

		/// <summary>
		/// Created once with a null argument and kept for the life of the section; ElementChanged
		/// later assigns its MapGrid.
		/// </summary>
		private GridEdgeVisibilityControlVM _edgeVM = new GridEdgeVisibilityControlVM(null);

		/// <summary>
		/// A null value means the selected edges disagree, so the UI shows an indeterminate state.
		/// </summary>
		private bool? _labelVisibility;
		private bool? _labelsVertical;

		/// <summary>
		/// Compared with the first selected component index in ResetSectionValues to detect a
		/// component change. Selected indices are never -1, so resetting to -1 forces the edge
		/// selection to be rebuilt.
		/// </summary>
		private int _prevComponentIndex = -1;   // component not initialized

		/// <summary>
		/// True from ResetSectionValues until the end of FinalizeSectionValues, so values assigned
		/// during that refresh are not written back to the grid.
		/// </summary>
		bool _initializing = false;
		public CustomLabelVisibilityPanelSection(GridPanelVMBase vm) : base(Resources.Visible, vm)
		{
			ElementEvent.Subscribe(OnElementEvent, false);
		}

		protected void OnElementEvent(ElementEventArgs args)
		{
			// Only property-change hints are handled; all other element events are ignored.
			if (args?.Hint == ElementEventHint.PropertyChanged)
			{
				ElementChanged(args?.Elements?.OfType<ArcGIS.Desktop.Layouts.Element>()?.ToArray());
			}
		}

		/// <summary>
		/// For each map frame that has grids, regenerates the edges of the grid whose name matches
		/// the edge VM's grid. The result is copied both into the VM and onto the frame's grid
		/// object.
		/// </summary>
		private async void ElementChanged(ArcGIS.Desktop.Layouts.Element[] elements, bool styleOnly = false)
		{
			// only interested in updated properties of the Attached grid 
			if (_edgeVM is null || elements is null || !elements.Any()) return;

			foreach (var element in elements)
			{
				if (element is null) continue;
				var cimMapFrame = (element as ArcGIS.Desktop.Layouts.MapFrame)?.CIMMapFrame;
				if (!(cimMapFrame?.Grids?.Any() ?? false)) continue;

				foreach (var grid in cimMapFrame.Grids)
				{
					if (grid is null) continue;

					// If no grid is tracked yet, the first non-null grid becomes the tracked one,
					// so later grids with other names are skipped.
					if (_edgeVM.MapGrid is null)
						_edgeVM.MapGrid = grid;
					if (grid.Name != _edgeVM.MapGrid?.Name) continue;

					var generatedMapGrid = await MapFrameUtil.GenerateMapGridEdges(element as ArcGIS.Desktop.Layouts.MapFrame, grid);
					if (generatedMapGrid is null) continue;

					_edgeVM.MapGrid = generatedMapGrid;
					grid.MapGridEdges = generatedMapGrid.MapGridEdges;
				}
			}
		}

		public bool? LabelVisibility
		{
			get => _labelVisibility;
			set
			{
				// SetProperty returns true only on a real change, so setting the same value again
				// makes no VM call. The one value is passed for all four edges.
				if (SetProperty(ref _labelVisibility, value, () => LabelVisibility) && !_initializing)
				{
					_vm?.SetLabelVisibilityAsync(_labelVisibility, _labelVisibility, _labelVisibility, _labelVisibility);
				}
			}
		}

		public bool? LabelsVertical
		{
			get => _labelsVertical;
			set
			{
				if (SetProperty(ref _labelsVertical, value, () => LabelsVertical) && !_initializing)
				{
					_vm?.SetLabelVerticalAsync(_labelsVertical, _labelsVertical);
				}
			}
		}

		internal override void SetupEvents()
		{
			base.SetupEvents();
			if (_edgeVM is not null && _vm is not null)
			{
				// Visibility and orientation changes on edges go straight to the parent VM
				// handlers, while edge selection is handled locally.
				_edgeVM.EdgeVisibilityChanged += _vm.Value_EdgeVisibilityChangedAsync;
				_edgeVM.EdgeLabelVerticalChanged += _vm.Value_EdgeLabelVerticalChangedAsync;
				_edgeVM.EdgeSelectionChanged += _edgeVM_EdgeSelectionChanged;
				ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
				_vm.ComponentsPanelModel.ComponentManager.Selection.CollectionChanged += SelectedComponentChanged;
			}
		}

		private void SelectedComponentChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// With an empty selection FirstOrDefault yields 0, so the first component is used
			// whenever components exist.
			var index = _vm.ComponentsPanelModel.ComponentManager.SelectedComponents.FirstOrDefault();
			if (index >= 0 && _vm.Components.Count > 0)
			{
				GridComponent selectedComponent = _vm.Components[index];
				// Works on a copy of the edges; the VM's collection is replaced only if the
				// component had a saved state to restore.
				var edgeSelectionStates = new ObservableCollection<GridEdgeData>(_edgeVM.Edges.ToArray());
				if (selectedComponent.RestoreEdgeSelectionState(ref edgeSelectionStates))
				{
					_edgeVM.Edges = edgeSelectionStates;
				}
			}
		}

		internal override void RemoveEvents()
		{
			base.RemoveEvents();
			if (_edgeVM is not null && _vm is not null)
			{
				// Undoes each subscription made in SetupEvents.
				_edgeVM.EdgeSelectionChanged -= _edgeVM_EdgeSelectionChanged;
				_edgeVM.EdgeLabelVerticalChanged -= _vm.Value_EdgeLabelVerticalChangedAsync;
				_edgeVM.EdgeVisibilityChanged -= _vm.Value_EdgeVisibilityChangedAsync;
				ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
				_vm.ComponentsPanelModel.ComponentManager.Selection.CollectionChanged -= SelectedComponentChanged;
			}
		}

		/// <summary>
		/// Update the Custom Grid Labels DockPane when a new Grid is selected,
		/// updates the main Grid Line UI through labels and edges VMs
		/// </summary>
		/// <param name="obj"></param>
		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs obj)
		{
			// Selection changes from containers other than a layout are ignored.
			if (obj.ElementContainer is not Layout)
				return;

			if (_vm?.ComponentsPanelModel is null)
				return;

			GridComponentManager gridComponentManager = _vm.ComponentsPanelModel.ComponentManager;

			// Only a map grid as the first selected element part counts; anything else is treated
			// as no grid selected.
			CIMMapGrid updatedMapGrid = (obj.ElementContainer as Layout)?.SelectedElementParts?.FirstOrDefault() as CIMMapGrid;

			if (updatedMapGrid == null)
			{
				gridComponentManager.Clear();
				_vm.ComponentsPanelModel.GridLineSource.Source = null;
				return;     // ignore the selection changed event from the anchor to Grid;
			}

			// Comparing serialized JSON skips the rebuild when the same grid definition is
			// selected again.
			if (_vm.ComponentsPanelModel.GridLineSource?.Source?.ToJson() == (updatedMapGrid as CIMMapGrid).ToJson())
				return;

			_vm.ComponentsPanelModel.GridLineSource.Source = updatedMapGrid;

			// Guarantees at least one selected component, so ResetSectionValues and the loop below
			// have something to read.
			if (_vm.ComponentsPanelModel.ComponentManager.SelectedComponents.Count == 0)
				gridComponentManager.SelectComponent(0);

			_prevComponentIndex = -1;    // forces hint to reinit
			ResetSectionValues(gridComponentManager);

			var gridLines = gridComponentManager.GridLines.ToList();

			// Only components with both a northing and an easting index are folded in, and they
			// must be in the order Reset, set values, Finalize.
			foreach (var comp in gridComponentManager.Components)
			{
				if (comp.IsSelected && comp.EastingIndex >= 0 && comp.NorthingIndex >= 0)
				{
					CIMGridLine n = gridLines[comp.NorthingIndex];
					CIMGridLine e = gridLines[comp.EastingIndex];
					SetComponentValuesAsync(n, e, comp.ElementType);
				}
			}

			FinalizeSectionValues();
		}

		/// <summary>
		/// A specific Edge was selected/deselected in EdgeSelectionUI,
		/// so labels are restricted to only that edge.
		/// 
		/// Restrict labels in Grid Line UI via LabelsVM and EdgeVM
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _edgeVM_EdgeSelectionChanged(object sender, EventArgs e)
		{
			// Rebuilds the accumulated values after the user changes edge selection, without
			// running ResetSectionValues.
			if (_vm?.ComponentsPanelModel == null)
				return;

			var gridComponentManager = _vm.ComponentsPanelModel.ComponentManager;

			_labelVisibilityVal = null;
			_labelsVerticalVal = null;
			_firstComponent = true;             // hint for toggling the west/south/north edges

			var gridLines = gridComponentManager.GridLines.ToList();
			foreach (var comp in gridComponentManager.Components)
			{
				if (comp.IsSelected && comp.EastingIndex >= 0 && comp.NorthingIndex >= 0)
				{
					CIMGridLine n = gridLines[comp.NorthingIndex];
					CIMGridLine eastingLine = gridLines[comp.EastingIndex];

					SetComponentValuesAsync(n, eastingLine, comp.ElementType);
					comp.SaveEdgeSelectionState(EdgeVM.Edges.ToArray());        // cache the edge selection state on the component for saving if required
				}
			}

			// only done for 'key' properties, drawlineendpoint, fromtick set inside 'SetComponentValues' above
			_labelVisibility = _labelVisibilityVal;
			_labelsVertical = _labelsVerticalVal;
			NotifyPropertyChanged(nameof(LabelVisibility));
			NotifyPropertyChanged(nameof(LabelsVertical));
		}

		internal override void Refresh(CIMMapGrid mapGrid)
		{
			// edges and label position for current grid selection have changed
			// update edge related properties
			var showEdgeVM = mapGrid?.MapGridEdges != null;

			if (EdgeVM is not null)
			{
				// With all edges selected, only the overlay is cleared, and ControlVisibility is
				// left as it was.
				if (EdgeVM.AllEdges)
				{
					EdgeVM.ClearEdgeOverlay();
					return;
				}

				// The edge control is shown only when the grid carries map grid edges.
				EdgeVM.ControlVisibility = showEdgeVM ? Visibility.Visible : Visibility.Collapsed;
				EdgeVM.LabelMapFrameEdges(false);       // don't override map frame map grid edges
			}
		}

		protected override void OnVisibleChanged(bool vis)
		{
			base.OnVisibleChanged(vis);
			if (_vm is null) return;

			// Acts only in tab mode and only when the active state really changes. Hiding clears
			// the overlay, and showing rebuilds the edges.
			if (_edgeVM.IsTab && _edgeVM.Active != vis)
			{
				_edgeVM.Active = vis;
				if (!vis)
				{
					_edgeVM.ClearEdgeOverlay();
					return;
				}
                _edgeVM.InitEdges();
				_prevComponentIndex = -1;    // forces hint to reinit
			}
		}

		internal override void ResetSectionValues(GridComponentManager mgr)
		{
			_initializing = true;
			base.ResetSectionValues(mgr);

			var resetVM = _vm?.OptionsPanelModel?.CustomEdges;
			// The edge control is shown only when the options panel's CustomEdges is true; null
			// counts as false.
			_edgeVM.ControlVisibility = resetVM != null && resetVM.Value ? Visibility.Visible : Visibility.Collapsed;

			// tab controls (is tab required?)
			bool tabSelected = mgr.GetSelectedComponentTypes().Contains(GridElementType.Tab) && mgr.GetSelectedComponentTypes().Count == 1;
			var glArray = mgr.GridLines.ToArray();

			// examine the grid and verify if these tab rules apply
			bool hasParallelLabels = false;
			// Any selected MGRS, ladder, tab or GZD label grid line hides the section. Any
			// selected line whose from-tick draws labels parallel disables vertical label editing.
			foreach (var selectedGridLineIndex in mgr.SelectedGridLines())
			{
				// these rules are based on element (not component) &&
				// once different ticks are selected, the properties are no longer required
				if (glArray[selectedGridLineIndex] is CIMMGRSGridLine ||
					glArray[selectedGridLineIndex] is CIMLadderGridLine ||
					glArray[selectedGridLineIndex] is CIMTabGridLine ||
					glArray[selectedGridLineIndex] is CIMGZDLabelGridLine)
				{
					tabSelected = false;
				}
				if (((CIMTick)glArray[selectedGridLineIndex].FromTick)?.GridEndpoint?.DrawLabelsParallel ?? false)
					hasParallelLabels = true;
			}
			Visible = tabSelected;

			if (hasParallelLabels)
				_edgeVM.EdgeVerticalEnabled = false;
			else
				_edgeVM.EdgeVerticalEnabled = true;

			// component selection has changed
			// if a single component is selected, then the component labels will determine the visibility/orientation of edges selected
			var forceEdgeSelectionUpdated = false;
			if (_prevComponentIndex != mgr.SelectedComponents.FirstOrDefault())
			{
				forceEdgeSelectionUpdated = true;
				_prevComponentIndex = mgr.SelectedComponents.FirstOrDefault();
				_edgeVM.ClearEdgeOverlay();
			}

			if (Visible)
			{
				_edgeVM.ElementType = GridElementType.Tab;
				_edgeVM.IsTab = true;
				if (forceEdgeSelectionUpdated)
				{
					var gridLineSelection = mgr.SelectedGridLines().FirstOrDefault();
					// If GridLines is null, the nullable comparison is false and the block is
					// skipped.
					if (gridLineSelection >= 0 && gridLineSelection < mgr.GridLines?.Count())
					{
						CIMGridLine gridLine = mgr.GridLines.ElementAt(gridLineSelection);

						// If the component is not edge based, all edges are initialized and the
						// overlay is cleared. Otherwise the component's saved edge selection is
						// restored.
						var edgesVisible = _vm.IsComponentEdgeBased(gridLine, _edgeVM.Edges.ToArray());
						_edgeVM.InitAllEdges(!edgesVisible, false);

						if (!edgesVisible)
							_edgeVM.ClearEdgeOverlay();
						else
						{
							// restore edge selection state associated with a component
							int index = mgr.SelectedComponents.FirstOrDefault();
							if (index >= 0 && index < mgr.Components.Count())
							{
								var edgeSelectionStates = _edgeVM.Edges;
								if (mgr.Components[index]
										.RestoreEdgeSelectionState(ref edgeSelectionStates))
								{
									_edgeVM.Edges = edgeSelectionStates;
								}
							}
						}
					}
				}
			}

			// Clearing the accumulators makes the next SetComponentValuesAsync call count as the
			// first component.
			_labelVisibilityVal = null;
			_labelsVerticalVal = null;
			_firstComponent = true;             // hint for toggling the west/south/north edges
		}

		/// <summary>
		/// Returns the text symbol angle of a custom label template, or 0 for any other template or
		/// symbol. A non-zero angle is read as vertical labels.
		/// </summary>
		private double TextSymbolAngle(CIMGridLabelTemplate labelTemplate)
		{
			if (labelTemplate is CIMCustomGridLabelTemplate cglt)
			{
				return (cglt.Symbol.Symbol is CIMTextSymbol cts) ? cts.Angle : 0;
			}
			else
				return 0.0;
		}

		private bool? _labelVisibilityVal;
		private bool? _labelsVerticalVal;
		/// <summary>
		/// After the first component has been folded in, later ones are ignored unless a single
		/// component is selected.
		/// </summary>
		private bool _firstComponent = true;

		internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
		{
			// Does nothing when the section is hidden, for tab grid lines, and for element types
			// other than Tab.
			if (!Visible)
				return;

			// nothing is set for tabs
			if (northing is CIMTabGridLine)
				return;

			if (elementType != GridElementType.Tab)
				return;

			if (_edgeVM.Edges is null || _edgeVM.Edges.Count == 0)
				_edgeVM.InitEdges();

			var parallel = northing.FromTick?.GridEndpoint?.DrawLabelsParallel;
			// Parallel labels cannot be made vertical, so vertical editing is turned off for them.
			_edgeVM.EdgeVerticalEnabled = !(parallel ?? false);

			bool edgesVisible = _vm.IsComponentEdgeBased(northing, _edgeVM.Edges.ToArray());
			if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
			{
				if (_edgeVM.AllEdges || !edgesVisible)
				{
					// Whole-grid mode: labels count as visible when LineSelection is above 0, and
					// as vertical when the symbol angle is non-zero.
					_labelVisibilityVal = northing.FromTick.GridEndpoint.LineSelection > 0;
					_labelsVerticalVal = TextSymbolAngle(northing.FromTick.GridEndpoint.GridLabelTemplate) != 0.0;
				}
				else
				{
					// Edge mode: each selected edge is folded in. If all agree, their value is
					// kept; any disagreement gives null, and null then sticks. For example, true,
					// true gives true, but true, true, false gives null.
					_edgeVM.InitVisibility(northing, easting);

					// visibility
					_labelVisibilityVal = null;
					bool firstEdge = true;
					for (int i = 0; i < _edgeVM.Edges.Count; i++)
					{
						var edge = _edgeVM.Edges[i];
						if (edge.IsSelected)
						{
							if (firstEdge)
								_labelVisibilityVal = edge.IsVisibleEast;
							else if (_labelVisibilityVal != null && _labelVisibilityVal == edge.IsVisibleEast)
								_labelVisibilityVal = edge.IsVisibleEast;
							else
								_labelVisibilityVal = null;
							firstEdge = false;
						}
					}

					// label orientation
					_labelsVerticalVal = null;
					firstEdge = true;
					for (int i = 0; i < _edgeVM.Edges.Count; i++)
					{
						var edge = _edgeVM.Edges[i];
						if (edge.IsSelected)
						{
							if (firstEdge)
								_labelsVerticalVal = edge.AreLabelsVertical;
							else if (_labelsVerticalVal != null && _labelsVerticalVal == edge.AreLabelsVertical)
								_labelsVerticalVal = edge.AreLabelsVertical;
							else
								_labelsVerticalVal = null;
							firstEdge = false;
						}
					}
				}

				_firstComponent = false;
			}
		}

		internal override void FinalizeSectionValues()
		{
			// The layout edges are relabeled only when they are shown, not all edges are selected,
			// and the edge control is visible.
			if (_edgeVM.ShowEdgesOnLayout && !_edgeVM.AllEdges && _edgeVM.ControlVisibility == Visibility.Visible)
				_edgeVM.LabelMapFrameEdges(false);       // don't override map frame map grid edges

			// The one visibility value is applied to all four edges.
			_edgeVM.SetEdgeVisibility(_labelVisibilityVal, _labelVisibilityVal, _labelVisibilityVal, _labelVisibilityVal);
			_edgeVM.SetEdgeVerticalLabels(_labelsVerticalVal);

			// Assigned while _initializing is still true, so the setters notify the UI without
			// writing back to the grid.
			LabelVisibility = _labelVisibilityVal;
			LabelsVertical = _labelsVerticalVal;
			_initializing = false;
		}
	}
}
