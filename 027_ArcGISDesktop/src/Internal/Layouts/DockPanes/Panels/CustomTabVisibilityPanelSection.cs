using ArcGIS.Core.CIM;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	class CustomTabVisibilityPanelSection : PanelSection
	{
		#region Fields

		private bool? _tabVisibility, _tabVisibilityVal;
		private GridEdgeVisibilityControlVM _edgeVM = new GridEdgeVisibilityControlVM(null);
		private int _prevComponentIndex = -1;
		private bool _firstComponent = true;
		private bool _initializing = false;
		
		#endregion Fields

		#region Constructors

		public CustomTabVisibilityPanelSection(GridPanelVMBase vm) : base(Properties.Resources.Visible, vm)
		{
			EdgeVM.IsTab = true;
			EdgeVM.ShowEdgeVertical = false;
			EdgeVM.SyncAllVisibilities = true;	// sync edge visibilities - in tab mode on one edge is visible anyway
		}
		#endregion Constructors

		#region Public properties

		public GridEdgeVisibilityControlVM EdgeVM
		{
			get
			{
				return _edgeVM;
			}
		}

		#endregion Public propeties

		#region Bound properties

		// === Tab  === 
		// This section controls Tab visibility
		// Deals ONLY with simple grids (single component without subdiv)
		public bool? TabVisibility
		{
			get { return _tabVisibility; }
			set
			{
				if (SetProperty(ref _tabVisibility, value, () => TabVisibility))
				{
					// make this same as initializing
					if (!_initializing)
						_ = _vm?.SetTabVisibilityAsync(_tabVisibility, _tabVisibility, _tabVisibility, _tabVisibility);
				}
			}
		}
		#endregion BoundProperties

		#region Methods
		internal override void SetupEvents()
		{
			base.SetupEvents();
			if (_edgeVM != null && _vm != null)
			{
				// setup callbacks for use when the edges change their visibility. 
				_edgeVM.EdgeVisibilityChanged += _vm.Value_EdgeVisibilityChangedAsync;
				// Need to deal with clicking on this section so the edges are shown 
				_edgeVM.EdgeSelectionChanged += _edgeVM_EdgeSelectionChanged;
				// Need to deal with component selection change
				_vm.ComponentsPanelModel.ComponentManager.Selection.CollectionChanged += SelectedComponentChanged;
			}
		}
		//  when the selected component changes, restore the edge selection associated with it
		private void SelectedComponentChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			try
			{
				if (_vm?.ComponentsPanelModel?.ComponentManager?.SelectedComponents == null)
					return;
				// display the first selected component
				int comp = _vm.ComponentsPanelModel.ComponentManager.SelectedComponents.FirstOrDefault();
				// The check against _prevComponentIndex skips repeated notifications for the same
				// component, so its saved edge selection is not restored again.
				if (comp >= 0 && comp < _vm.Components?.Count && _prevComponentIndex != comp)
				{
					_prevComponentIndex = comp;
					GridComponent component = _vm.Components[comp];
					// reinit the edgeVM.Edges so any changes in the custom edges are updated...
					ObservableCollection<GridEdgeData> newEdges = new ObservableCollection<GridEdgeData>(_edgeVM.Edges.ToArray());
					if (component.RestoreEdgeSelectionState(ref newEdges))
						_edgeVM.Edges = newEdges;

					// Rebuilds SelectedEdges from the IsSelected flags so the index list matches
					// the restored edges.
					_edgeVM.SelectedEdges.Clear();
					for (int i = 0; i < newEdges.Count; i++)
					{
						if (newEdges[i].IsSelected)
							_edgeVM.SelectedEdges.Add(i);
					}
				}
			}
			catch { }
		}
		internal override void RemoveEvents()
		{
			base.RemoveEvents();
			if (_edgeVM != null && _vm != null)
			{
				_edgeVM.EdgeSelectionChanged -= _edgeVM_EdgeSelectionChanged;
				_edgeVM.EdgeVisibilityChanged -= _vm.Value_EdgeVisibilityChangedAsync;
				_vm.ComponentsPanelModel.ComponentManager.Selection.CollectionChanged -= SelectedComponentChanged;
			}
		}
		private void _edgeVM_EdgeSelectionChanged(object sender, System.EventArgs e)
		{
			if (_vm?.ComponentsPanelModel == null)
				return;

			var mgr = _vm.ComponentsPanelModel.ComponentManager;
			// Reset so the loop below takes its value from the first selected component again.
			_tabVisibilityVal = null;
			_firstComponent = true;

			List<CIMGridLine> gridlines = mgr.GridLines.ToList();
			foreach (GridComponent comp in mgr.Components)
			{
				// Components with a negative index have no line pair to read and are skipped.
				if (comp.IsSelected && comp.EastingIndex >= 0 && comp.NorthingIndex >= 0)
				{
					CIMGridLine northing = gridlines[comp.NorthingIndex];
					CIMGridLine easting = gridlines[comp.EastingIndex];
					SetComponentValuesAsync(northing, easting, comp.ElementType);
				}
			}
			// now update the controls
			_tabVisibility = _tabVisibilityVal;
			NotifyPropertyChanged(@"TabVisibility");
		}
		internal override void Refresh(CIMMapGrid mapGrid)
		{
			// The per-edge control shows only when the grid defines edges; in all-edges mode it is
			// left as it is.
			bool yVisible = mapGrid?.MapGridEdges != null;
			if (EdgeVM != null && !EdgeVM.AllEdges)
			{
				EdgeVM.ControlVisibility = yVisible ? Visibility.Visible : Visibility.Collapsed;
				EdgeVM.LabelMapFrameEdges(false);	// labels are handled by the component panel
			}
		}
		protected override void OnVisibleChanged(bool vis)
		{
			base.OnVisibleChanged(vis);
			// Panel is now VISIBLE - set up to show edges and display the edge overlay
			if (_vm != null && _edgeVM.IsTab && _edgeVM.Active != vis)
			{
				_edgeVM.Active = vis;
				if (!vis)
					_edgeVM.ClearEdgeOverlay();
				else
				{
					// set up edges again
					_edgeVM.InitEdges();
					// Resetting to -1 makes the next selection change restore edges even for the
					// same component.
					_prevComponentIndex = -1;
				}
			}
		}
		#endregion Methods
		#region Internal Methods
		/// <summary>
		/// Sets _initializing so that assigning TabVisibility during the reset and finalize pass
		/// does not trigger a write to the grid; FinalizeSectionValues clears it.
		/// </summary>
		internal override void ResetSectionValues(GridComponentManager mgr)
		{
			_initializing = true;
			base.ResetSectionValues(mgr);

			// deal with enabling/disabling this panel
			bool pvis = false;
			var liness = mgr.GridLines.ToArray();
			foreach (var i in mgr.SelectedGridLines())
			{		// this is to update the current value in the panel
				if (liness[i] is CIMTabGridLine)
					pvis = true;
			}
			// The section shows only when a selected grid line is a tab line and exactly one
			// component type is selected.
			Visible = pvis && mgr.GetSelectedComponentTypes().Count == 1;
			bool isNewComponent = false;
			// make sure the remembered component index is the one for the selected component
			if (_prevComponentIndex != (mgr.SelectedComponents).FirstOrDefault())
			{
				isNewComponent = true;
				_prevComponentIndex = (mgr.SelectedComponents).FirstOrDefault();
			}
			if (Visible)
			{   // if custom edges are enabled, show per edge control; otherwise it is hidden
				bool? customEdges = _vm?.OptionsPanelModel?.CustomEdges;
				_edgeVM.ControlVisibility = (customEdges.HasValue && customEdges.Value ? Visibility.Visible : Visibility.Collapsed);
				_edgeVM.ElementType = GridElementType.Easting;
				_edgeVM.IsTab = true;
				if (isNewComponent)
				{
					int selectedIndex = mgr.SelectedGridLines().FirstOrDefault();
					if (selectedIndex >= 0 && selectedIndex < mgr.GridLines.Count())
					{
						CIMGridLine sel = mgr.GridLines.ElementAt(selectedIndex);
						// A tab line that is not edge based uses all-edges mode and needs no
						// overlay.
						bool useSimple = !_vm.IsComponentEdgeBased(sel, _edgeVM.Edges.ToArray());
						bool allEdges = useSimple;
						_edgeVM.InitAllEdges(allEdges, false); if (allEdges)
							_edgeVM.ClearEdgeOverlay();
						else
						{
							// restore edge selection state
							// reinit the edgeVM.Edges so any changes in the custom edges are updated...
							int index = mgr.SelectedComponents.FirstOrDefault();
							if (index >= 0 && index < mgr.Components.Count())
							{
								ObservableCollection<GridEdgeData> newEdges = EdgeVM.Edges;
								if (mgr.Components[index].RestoreEdgeSelectionState(ref newEdges))
									EdgeVM.Edges = newEdges;
							}
						}
					}
				}
			}
			else
				_edgeVM.ControlVisibility = Visibility.Collapsed;
		
			_tabVisibilityVal = null;
			_firstComponent = true;
		}
		internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
		{
			if (!Visible)
				return;
			// Handle tab grid lines here
			if (northing is CIMTabGridLine)
			{
				if (_edgeVM.Edges == null || _edgeVM.Edges.Count == 0)
					// need to init for grids retrieved from geoprocessing task
					_edgeVM.InitEdges();
				// Only the first component (or a sole selected one) sets the value; later
				// components in the same pass leave it unchanged.
				if (_firstComponent || (_vm?.SingleComponentSelected == true))
				{
					if (_edgeVM.AllEdges)
						_tabVisibilityVal = _edgeVM.EdgeVisibleEast != null ? _edgeVM.EdgeVisibleEast : _edgeVM.Edges[0].IsVisibleEast;
					else
					{
						var selection = _edgeVM.SelectedEdges.ToArray();

						bool? tmpVal = null;
						if (selection.Length > 0)
							tmpVal = _edgeVM.Edges[selection[0]].IsVisibleEast;
						else
							tmpVal = _edgeVM.EdgeVisibleEast;

						// A later selected edge that differs from the first one
						// makes the result null (mixed).
						for (int i = 1; i < _edgeVM.SelectedEdges.Count; i++)
						{
							var data = _edgeVM.Edges[selection[i]];
							if (data.IsVisibleEast != tmpVal)
								tmpVal = null;
						}
						_tabVisibilityVal = tmpVal;
					}
					_firstComponent = false;
				}
			}
		}
		/// <summary>
		/// Runs after ResetSectionValues and the per-component SetComponentValuesAsync calls; it
		/// pushes the gathered value to the edges and the bound property, then ends the
		/// initializing phase so later user changes are sent to the grid.
		/// </summary>
		internal override void FinalizeSectionValues()
		{
			if (!Visible)
				return;
			if (_edgeVM.ShowEdgesOnLayout && !_edgeVM.AllEdges && _edgeVM.ControlVisibility == Visibility.Visible)
				_edgeVM.LabelMapFrameEdges(true);
			_edgeVM.SetEdgeVisibility(_tabVisibilityVal, _tabVisibilityVal, _tabVisibilityVal, _tabVisibilityVal);

			// make sure the displayed values are updated.
			TabVisibility = _tabVisibilityVal;

			_initializing = false;
		}
		#endregion Internal Methods

	}
}
