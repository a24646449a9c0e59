using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Panel section for component tick visibility
  /// </summary>
  internal class TickVisibilityPanelSection : PanelSection
  {
    private bool? _tickVisibilityN;
    private bool? _tickVisibilityS;
    private bool? _tickVisibilityE;
    private bool? _tickVisibilityW;
    private GridEdgeVisibilityControlVM _edgeVM = new GridEdgeVisibilityControlVM(null);

    private bool? _tickVisibilityNVal;
    private bool? _tickVisibilitySVal;
    private bool? _tickVisibilityEVal;
    private bool? _tickVisibilityWVal;

    // Flag to indicate if we are initializing this panel
    // and the value should not be stored as new template values
    private bool _initializing;

    private bool _firstComponent = true;

    private int _prevComponentIndex = -1;

    public GridEdgeVisibilityControlVM EdgeVM
    {
      get
      {
        return _edgeVM;
      }
    }

    public TickVisibilityPanelSection(GridPanelVMBase vm) :
      base(Properties.Resources.Visible, vm)
    {
    }

    public bool? TickVisibilityN
    {
      get
      {
        return _tickVisibilityN;
      }
      set
      {
        // SetProperty returns false when the value is unchanged, so reassigning the same value
        // sends nothing to the view model.
        if (SetProperty(ref _tickVisibilityN, value, () => TickVisibilityN) &&
          !_initializing)
        {
          // Null for the other three edges means only north is changed. Each of the four setters
          // follows this pattern.
          _vm?.SetTickVisibilityAsync(_tickVisibilityN, null, null, null);
        }
      }
    }

    public bool? TickVisibilityS
    {
      get
      {
        return _tickVisibilityS;
      }
      set
      {
        if (SetProperty(ref _tickVisibilityS, value, () => TickVisibilityS) &&
          !_initializing)
        {
          _vm?.SetTickVisibilityAsync(null, _tickVisibilityS, null, null);
        }
      }
    }

    public bool? TickVisibilityE
    {
      get
      {
        return _tickVisibilityE;
      }
      set
      {
        if (SetProperty(ref _tickVisibilityE, value, () => TickVisibilityE) &&
          !_initializing)
        {
          _vm?.SetTickVisibilityAsync(null, null, _tickVisibilityE, null);
        }
      }
    }

    public bool? TickVisibilityW
    {
      get
      {
        return _tickVisibilityW;
      }
      set
      {
        if (SetProperty(ref _tickVisibilityW, value, () => TickVisibilityW) &&
          !_initializing)
        {
          _vm?.SetTickVisibilityAsync(null, null, null, _tickVisibilityW);
        }
      }
    }

    internal override void SetupEvents()
    {
      base.SetupEvents();

      if (_edgeVM != null && _vm != null)
      {
        // These handlers must be removed in RemoveEvents with the same target and method.
        // Otherwise the edge VM keeps the view model subscribed after the section is torn down.
        _edgeVM.EdgeVisibilityChanged += new EventHandler(_vm.Value_EdgeVisibilityChangedAsync);
        _edgeVM.EdgeLabelVerticalChanged += new EventHandler(_vm.Value_EdgeLabelVerticalChangedAsync);
        _edgeVM.EdgeSelectionChanged += _edgeVM_EdgeSelectionChanged;
      }
    }

    internal override void RemoveEvents()
    {
      base.RemoveEvents();

      if (_edgeVM != null && _vm != null)
      {
        _edgeVM.EdgeSelectionChanged -= _edgeVM_EdgeSelectionChanged;
        _edgeVM.EdgeLabelVerticalChanged -= _vm.Value_EdgeLabelVerticalChangedAsync;
        _edgeVM.EdgeVisibilityChanged -= _vm.Value_EdgeVisibilityChangedAsync;
      }
    }


    private void _edgeVM_EdgeSelectionChanged(object sender, EventArgs e)
    {
      // Get the selected components
      if (_vm?.ComponentsPanelModel == null)
      {
        return;
      }
      var mgr = _vm.ComponentsPanelModel.ComponentManager;

      // Reset
      _tickVisibilityNVal = null;
      _tickVisibilitySVal = null;
      _tickVisibilityEVal = null;
      _tickVisibilityWVal = null;
      _firstComponent = true;

      var lines = mgr.GridLines.ToList();
      // The four values are rebuilt from scratch on every edge selection change. Seeding and
      // merging run in SetComponentValuesAsync over all selected components with valid northing
      // and easting indexes; components with a negative index are skipped.
      foreach (var comp in mgr.Components)
      {
        if (comp.IsSelected && comp.EastingIndex >= 0 && comp.NorthingIndex >= 0)
        {
          var n = lines[comp.NorthingIndex];
          var east = lines[comp.EastingIndex];
          // Update values
          SetComponentValuesAsync(n, east, comp.ElementType);

          // Each selected component keeps its own copy of the current edge selection.
          // ResetSectionValues restores it through RestoreEdgeSelectionState when that component
          // is selected again.
          comp.SaveEdgeSelectionState(_edgeVM.Edges.ToArray());
        }
      }

      // Redraw
      NotifyPropertyChanged("TickVisibilityN");
      NotifyPropertyChanged("TickVisibilityS");
      NotifyPropertyChanged("TickVisibilityE");
      NotifyPropertyChanged("TickVisibilityW");
    }

    internal override void Refresh(CIMMapGrid mapGrid)
    {
      bool hasEdges = mapGrid?.MapGridEdges != null;
      // We may have had to get an entirely new EdgeVM instance
      // after resetting custom edges
      if ((EdgeVM != null) && (EdgeVM.AllEdges == false))
      {
        EdgeVM.ControlVisibility = hasEdges ? Visibility.Visible : Visibility.Hidden;
        // We need to manually label the map frame edges because the tick 
        // visibility won't have changed so the refresh doesn't invoke a 
        // complete recomputation. Don't need an event though because the vm 
        // state already reflects the change.
        EdgeVM.LabelMapFrameEdges(false);
      }
    }

    protected override void OnVisibleChanged(bool vis)
    {
      base.OnVisibleChanged(vis);
      // Tab edge VMs are left alone here, and only a real change of visibility toggles Active.
      // Showing the section forces the next ResetSectionValues to treat the selection as new.
      if ((EdgeVM.ElementType == GridElementType.Ticks) && (EdgeVM.Active != vis) && !EdgeVM.IsTab)
      {
        EdgeVM.Active = vis;
        if (!vis)
        {
          EdgeVM.ClearEdgeOverlay();
        }
        else
        {
          EdgeVM.InitEdges();
          _prevComponentIndex = -1;
        }
      }
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      // At this point user had been selected but section visibility and vm element type might not be set
      _initializing = true;
      base.ResetSectionValues(mgr);

      var customEdges = _vm?.OptionsPanelModel?.CustomEdges;
      if (customEdges.HasValue && customEdges.Value)
      {
        EdgeVM.ControlVisibility = Visibility.Visible;
      }
      else
      {
        EdgeVM.ControlVisibility = Visibility.Hidden;
      }

      // The section only shows when ticks are the sole selected component type, so a mixed
      // selection of ticks and labels hides it and nothing edits both at once.
      Visible = (mgr.GetSelectedComponentTypes().Contains(GridElementType.Ticks) &&
          mgr.GetSelectedComponentTypes().Count == 1);
      var newComponentSelection = false;
      // An empty selection gives 0 from FirstOrDefault. Starting at -1, and resetting to -1 when
      // the section is shown, guarantees the next reset counts as a new selection.
      if (_prevComponentIndex != mgr.SelectedComponents.FirstOrDefault())
      {
        newComponentSelection = true;
        _prevComponentIndex = mgr.SelectedComponents.FirstOrDefault();
      }
      if (Visible)
      {
        var lines = mgr.GridLines.ToArray();
        var sel = mgr.SelectedGridLines();
        foreach (var result in sel)
        {
          // One selected line without a FromTick hides the whole section, whatever the other lines
          // hold.
          if (lines[result].FromTick == null)
          {
            Visible = false; // way too much trouble to change visibility from a tick grid to something else interactively
            return;
          }
        }
        EdgeVM.ElementType = GridElementType.Ticks;
        if (newComponentSelection)
        {
          var selectedLine = mgr.SelectedGridLines().FirstOrDefault();
          // The bounds check covers an empty selection, where FirstOrDefault returns 0 and the
          // grid may have no lines.
          var gridLine = (selectedLine >= 0 && selectedLine < mgr.GridLines.Count()) ? mgr.GridLines.ElementAt(selectedLine) : null;
          // A line with no edge affinity applies to all edges, so the edge picker starts in
          // all-edges mode and no overlay is drawn.
          bool edgeVisible = (gridLine?.FromTick?.EdgeAffinity == null || gridLine?.FromTick?.EdgeAffinity.Length == 0);
          EdgeVM.InitAllEdges(edgeVisible, true);
          if (edgeVisible)
          {
            EdgeVM.ClearEdgeOverlay();
          }
          else
          {
            var selectedComp = mgr.SelectedComponents.FirstOrDefault();
            if (selectedComp >= 0 && selectedComp < mgr.Components.Count())
            {
              var edges = EdgeVM.Edges;
              if (mgr.Components[selectedComp].RestoreEdgeSelectionState(ref edges))
              {
                EdgeVM.Edges = edges;
              }
            }
          }
        }
      }
      _tickVisibilityNVal = null;
      _tickVisibilitySVal = null;
      _tickVisibilityEVal = null;
      _tickVisibilityWVal = null;
      _firstComponent = true;

    }

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      // Nothing to do if not visible
      if (!Visible)
      {
        return;
      }

      if (elementType != GridElementType.Ticks)
      {
        return;
      }

      // An empty edge list would make the edge VM reads below meaningless, so it is filled first.
      if (EdgeVM.Edges == null || EdgeVM.Edges.Count == 0)
      {
        EdgeVM.InitEdges();
      }

      // The first component seeds the four values. A single selection always reseeds. Every later
      // component only merges into the seeded values below.
      if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
      {
        // For a grid edge visible components we get the visibility of edges from the edges VM
        if (northing.FromTick.EdgeAffinity == null || northing.FromTick.EdgeAffinity.Length == 0)
        {
          // For a non edge visible component (due to restore from saved state, for example)
          // there are no edges in the edges vm linked to the selected component (this is how
          // things work at the moment). Get the visibility from the component
          // Init the flags and just get the values
          _tickVisibilityNVal = northing.ToTick.IsVisible;
          _tickVisibilitySVal = northing.FromTick.IsVisible;
          _tickVisibilityEVal = easting.ToTick.IsVisible;
          _tickVisibilityWVal = easting.FromTick.IsVisible;
        }
        else
        {
          EdgeVM.InitVisibility(northing, easting);
          _tickVisibilityNVal = EdgeVM.EdgeVisibleNorth;
          _tickVisibilitySVal = EdgeVM.EdgeVisibleSouth;
          _tickVisibilityEVal = EdgeVM.EdgeVisibleEast;
          _tickVisibilityWVal = EdgeVM.EdgeVisibleWest;
        }
        _firstComponent = false;
        return;
      }

      // Use the first component, consider only visible, we will apply the result to all components
      // If there is more than one, we may end up with unknown/indeterminate visibility
      // Given that we apply only the determined visibility flags, anything that is on the components
      // that remains on is "on". Any that is determinably off will be off.
      if (EdgeVM.AllEdges)
      {
        // Any edge where components disagree becomes null, which shows as indeterminate. For
        // example, north ticks visible on two components and hidden on a third gives null. A value
        // that goes null stays null for the rest of the pass.
        if (_tickVisibilityNVal != northing.ToTick.IsVisible) _tickVisibilityNVal = null;
        if (_tickVisibilitySVal != northing.FromTick.IsVisible) _tickVisibilitySVal = null;
        if (_tickVisibilityEVal != easting.ToTick.IsVisible) _tickVisibilityEVal = null;
        if (_tickVisibilityWVal != easting.FromTick.IsVisible) _tickVisibilityWVal = null;
      }
      else
      {
        if (_tickVisibilityNVal != EdgeVM.EdgeVisibleNorth) _tickVisibilityNVal = null;
        if (_tickVisibilitySVal != EdgeVM.EdgeVisibleSouth) _tickVisibilitySVal = null;
        if (_tickVisibilityEVal != EdgeVM.EdgeVisibleEast) _tickVisibilityEVal = null;
        if (_tickVisibilityWVal != EdgeVM.EdgeVisibleWest) _tickVisibilityWVal = null;
      }
    }

    internal override void FinalizeSectionValues()
    {
      // Don't touch values unless we are visible
      if (!Visible) return;

      // We need to manually label the map frame edges because the tick 
      // visibility won't have changed so the refresh doesn't invoke a 
      // complete recomputation. Don't need an event though because the vm 
      // state already reflects the change.
      if (_edgeVM.ShowEdgesOnLayout && !_edgeVM.AllEdges)
      {
        _edgeVM.LabelMapFrameEdges(false);
      }
      // But we do need to update the model
      _edgeVM.SetEdgeVisibility(_tickVisibilityNVal, _tickVisibilitySVal, _tickVisibilityEVal, _tickVisibilityWVal);

      // Assign after we've updated the edge VM state
      TickVisibilityN = _tickVisibilityNVal;
      TickVisibilityS = _tickVisibilitySVal;
      TickVisibilityE = _tickVisibilityEVal;
      TickVisibilityW = _tickVisibilityWVal;

      // This is the only place the flag is cleared. Edits made through the setters reach the view
      // model only after a Visible section has finalized.
      _initializing = false;
    }
  }

  /// <summary>
  /// Panel section for component label visibility
  /// </summary>
  internal class LabelVisibilityPanelSection : PanelSection
  {
    private bool? _labelVisibilityN;
    private bool? _labelVisibilityS;
    private bool? _labelVisibilityE;
    private bool? _labelVisibilityW;
    private bool? _labelsVertical;

    private bool? _labelVisibilityNVal;
    private bool? _labelVisibilitySVal;
    private bool? _labelVisibilityEVal;
    private bool? _labelVisibilityWVal;
    private bool? _labelsVerticalVal;

    // Flag to indicate if we are initializing this panel
    // and the value should not be stored as new template values
    private bool _initializing;
    private GridEdgeVisibilityControlVM _edgeVM = new GridEdgeVisibilityControlVM(null);
    private int _prevComponentIndex = -1;
    private bool _firstComponent = true;

    public GridEdgeVisibilityControlVM EdgeVM
    {
      get
      {
        return _edgeVM;
      }
    }

    public LabelVisibilityPanelSection(GridPanelVMBase vm) :
      base(Properties.Resources.Visible, vm)
    {
      // The edge VM and _vm are assigned here as well, before SetupEvents relies on both being
      // set.
      _edgeVM = new GridEdgeVisibilityControlVM(null);
      _vm = vm;
    }

    public bool? LabelVisibilityN
    {
      get
      {
        return _labelVisibilityN;
      }
      set
      {
        if (SetProperty(ref _labelVisibilityN, value, () => LabelVisibilityN) &&
          !_initializing)
        {
          _vm?.SetLabelVisibilityAsync(_labelVisibilityN, null, null, null);
        }
      }
    }

    public bool? LabelVisibilityS
    {
      get
      {
        return _labelVisibilityS;
      }
      set
      {
        if (SetProperty(ref _labelVisibilityS, value, () => LabelVisibilityS) &&
          !_initializing)
        {
          _vm?.SetLabelVisibilityAsync(null, _labelVisibilityS, null, null);
        }
      }
    }

    public bool? LabelVisibilityE
    {
      get
      {
        return _labelVisibilityE;
      }
      set
      {
        if (SetProperty(ref _labelVisibilityE, value, () => LabelVisibilityE) &&
          !_initializing)
        {
          _vm?.SetLabelVisibilityAsync(null, null, _labelVisibilityE, null);
        }
      }
    }

    public bool? LabelVisibilityW
    {
      get
      {
        return _labelVisibilityW;
      }
      set
      {
        if (SetProperty(ref _labelVisibilityW, value, () => LabelVisibilityW) &&
          !_initializing)
        {
          _vm?.SetLabelVisibilityAsync(null, null, null, _labelVisibilityW);
        }
      }
    }

    public bool? LabelsVertical
    {
      get
      {
        return _labelsVertical;
      }
      set
      {
        if (SetProperty(ref _labelsVertical, value, () => LabelsVertical) &&
          !_initializing)
        {
          // The same value is passed for both arguments, so one checkbox drives both.
          _vm?.SetLabelVerticalAsync(_labelsVertical, _labelsVertical);
        }
      }
    }

    internal override void SetupEvents()
    {
      base.SetupEvents();

      if (_edgeVM != null && _vm != null)
      {
        _edgeVM.EdgeVisibilityChanged += new EventHandler(_vm.Value_EdgeVisibilityChangedAsync);
        _edgeVM.EdgeLabelVerticalChanged += new EventHandler(_vm.Value_EdgeLabelVerticalChangedAsync);
        _edgeVM.EdgeSelectionChanged += _edgeVM_EdgeSelectionChanged;
      }
    }

    internal override void RemoveEvents()
    {
      base.RemoveEvents();

      if (_edgeVM != null && _vm != null)
      {
        _edgeVM.EdgeSelectionChanged -= _edgeVM_EdgeSelectionChanged;
        _edgeVM.EdgeLabelVerticalChanged -= _vm.Value_EdgeLabelVerticalChangedAsync;
        _edgeVM.EdgeVisibilityChanged -= _vm.Value_EdgeVisibilityChangedAsync;
      }
    }

    private void _edgeVM_EdgeSelectionChanged(object sender, EventArgs e)
    {
      // Get the selected components
      if (_vm?.ComponentsPanelModel == null)
      {
        return;
      }
      var mgr = _vm.ComponentsPanelModel.ComponentManager;

      // Reset
      _labelVisibilityNVal = null;
      _labelVisibilitySVal = null;
      _labelVisibilityEVal = null;
      _labelVisibilityWVal = null;
      _labelsVerticalVal = null;
      _firstComponent = true;

      var lines = mgr.GridLines.ToList();
      foreach (var comp in mgr.Components)
      {
        if (comp.IsSelected && comp.EastingIndex >= 0 && comp.NorthingIndex >= 0)
        {
          var n = lines[comp.NorthingIndex];
          var east = lines[comp.EastingIndex];
          // Update values
          SetComponentValuesAsync(n, east, comp.ElementType);

          comp.SaveEdgeSelectionState(EdgeVM.Edges.ToArray());
        }
      }

      // Redraw
      NotifyPropertyChanged("LabelVisibilityN");
      NotifyPropertyChanged("LabelVisibilityS");
      NotifyPropertyChanged("LabelVisibilityE");
      NotifyPropertyChanged("LabelVisibilityW");
      NotifyPropertyChanged("LabelsVertical");
    }

    internal override void Refresh(CIMMapGrid mapGrid)
    {
      bool hasEdges = mapGrid?.MapGridEdges != null;
      // We may have had to get an entirely new EdgeVM instance
      // after resetting custom edges
      if (EdgeVM != null)
      {
        EdgeVM.ControlVisibility = hasEdges ? Visibility.Visible : Visibility.Hidden;
        // We need to manually label the map frame edges because the label 
        // visibility won't have changed so the refresh doesn't invoke a complete 
        // recomputation. Don't need an event though because the vm state already
        // reflects the change
        if (Visible)
        {
          // Customedges flag will not be false until AFTER the first refresh where we are actually
          // trying to get a new grid edge vm instance initialized to false on the options panel
          if (_vm.OptionsPanelModel?.Visible == false)
          {
            // Ok to label edges directly because no update is pending
            EdgeVM.LabelMapFrameEdges(true);
            return;
          }
        }
        EdgeVM.ClearEdgeOverlay();
      }
    }

    protected override void OnVisibleChanged(bool vis)
    {
      base.OnVisibleChanged(vis);
      if (_vm != null)
      {
        if ((EdgeVM.ElementType == GridElementType.Labels) && (EdgeVM.Active != vis))
        {
          EdgeVM.Active = vis;
          if (!vis)
          {
            EdgeVM.ClearEdgeOverlay();
          }
          else
          {
            EdgeVM.InitEdges();
          }
        }
      }
      // This is reset on every visibility change, not only for label edge VMs, so re-showing
      // always reloads the edge selection.
      _prevComponentIndex = -1;
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      // At this point user had been selected but section visibility and vm element type might not be set
      _initializing = true;
      base.ResetSectionValues(mgr);

      var customEdges = _vm?.OptionsPanelModel?.CustomEdges;
      if (customEdges.HasValue && customEdges.Value)
      {
        EdgeVM.ControlVisibility = Visibility.Visible;
      }
      else
      {
        EdgeVM.ControlVisibility = Visibility.Hidden;
      }

      Visible = (mgr.GetSelectedComponentTypes().Contains(GridElementType.Labels) &&
          mgr.GetSelectedComponentTypes().Count == 1);

      var sel = mgr.SelectedGridLines();
      var lines = mgr.GridLines.ToArray();
      foreach (var result in sel)
      {
        var line = lines[result];
        // Any one of these line types in the selection hides the section, even when other selected
        // lines are plain labels.
        if ((line is CIMMGRSGridLine) || (line is CIMLadderGridLine) ||
          (line is CIMTabGridLine) || (line is CIMGZDLabelGridLine))
        {
          Visible = false; // way too much trouble to change visibility from a tick grid to something else interactively
        }
      }

      var newComponentSelection = false;
      if (_prevComponentIndex != mgr.SelectedComponents.FirstOrDefault())
      {
        newComponentSelection = true;
        _prevComponentIndex = mgr.SelectedComponents.FirstOrDefault();
      }

      if (Visible)
      {
        EdgeVM.ElementType = GridElementType.Labels;
        if (newComponentSelection)
        {
          // If the user clicked back in to this section the labels are already selected.
          var selectedLine = mgr.SelectedGridLines()?.FirstOrDefault();
          // A null or out-of-range index yields a null grid line, which is passed on to
          // IsComponentEdgeBased as null.
          var gridLine = (selectedLine >= 0 && selectedLine < mgr.GridLines.Count()) ? mgr.GridLines.ElementAt((int)selectedLine) : null;
          var gridEdges = EdgeVM.Edges.ToArray();
          // Whether the component is edge based decides between all-edges mode and restoring the
          // saved per-edge selection.
          bool edgeVisible = !_vm.IsComponentEdgeBased(gridLine, gridEdges);
          EdgeVM.InitAllEdges(edgeVisible, isTab: false);
          if (edgeVisible)
          {
            EdgeVM.ClearEdgeOverlay();
          }
          else
          {
            var selectedComp = mgr.SelectedComponents.FirstOrDefault();
            if (selectedComp >= 0 && selectedComp < mgr.Components.Count())
            {
              var edges = EdgeVM.Edges;
              if (mgr.Components[selectedComp].RestoreEdgeSelectionState(ref edges))
              {
                EdgeVM.Edges = edges;
              }
            }
          }
        }
      }
      _labelVisibilityNVal = null;
      _labelVisibilitySVal = null;
      _labelVisibilityEVal = null;
      _labelVisibilityWVal = null;
      _labelsVerticalVal = null;
      _firstComponent = true;
    }

    /// <summary>
    /// Returns degrees from the text symbol, or 0 when the template or symbol carries no angle.
    /// </summary>
    private double TextSymbolAngle(CIMGridLabelTemplate labelTemplate)
    {
      var simpleTemplate = labelTemplate as CIMSimpleGridLabelTemplate;
      if (simpleTemplate == null)
      {
        // angle not specified
        return 0.0;
      }
      var textSymbol = simpleTemplate.Symbol.Symbol as CIMTextSymbol;
      if (textSymbol != null)
        return textSymbol.Angle;
      return 0.0;
    }

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    { 
      // Nothing to do if not visible
      if (!Visible)
      {
        return;
      }

      // If Northing line is Tab type then exit
      // See BUG-000137767
      if (northing is CIMTabGridLine) { return; }

      if (elementType != GridElementType.Labels)
      {
        return;
      }

      if (EdgeVM.Edges == null || EdgeVM.Edges.Count == 0)
      {
        EdgeVM.InitEdges();
      }

      // A LineSelection above zero counts the label on that edge as shown.
      var v1 = northing.ToTick.GridEndpoint.LineSelection > 0;
      var v2 = northing.FromTick.GridEndpoint.LineSelection > 0;
      var v3 = easting.ToTick.GridEndpoint.LineSelection > 0;
      var v4 = easting.FromTick.GridEndpoint.LineSelection > 0;
      // Labels count as vertical when the west label's text symbol has any nonzero angle.
      // Templates that are not simple, or symbols that are not text, count as angle 0.
      var v5 = (TextSymbolAngle(easting.FromTick.GridEndpoint.GridLabelTemplate) != 0);

      if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
      {
        // The values come straight from the component when there is no edge affinity or when the
        // edge control is hidden. In both cases the edge VM holds no edges linked to this
        // component.
        if ((northing.FromTick.EdgeAffinity == null || northing.FromTick.EdgeAffinity.Length == 0) ||
          (EdgeVM.ControlVisibility != Visibility.Visible))
        {
          // For a non edge visible component (due to restore from saved state, for example)
          // or if we haven't populated the control, there are no edges in the edges vm linked 
          // to the selected component (this is how things work at the moment). Get the 
          // visibility from the component
          // Init the flags and just get the values
          _labelVisibilityNVal = v1;
          _labelVisibilitySVal = v2;
          _labelVisibilityEVal = v3;
          _labelVisibilityWVal = v4;
          _labelsVerticalVal = v5;
        }
        else
        {
          EdgeVM.InitVisibility(northing, easting);
          _labelVisibilityNVal = EdgeVM.EdgeVisibleNorth;
          _labelVisibilitySVal = EdgeVM.EdgeVisibleSouth;
          _labelVisibilityEVal = EdgeVM.EdgeVisibleEast;
          _labelVisibilityWVal = EdgeVM.EdgeVisibleWest;
          _labelsVerticalVal = _edgeVM.EdgeLabelVertical;
        }
        _firstComponent = false;
        return;
      }

      // Use the first component, consider only visible, we will apply the result to all components
      // If there is more than one, we may end up with unknown/indeterminate visibility
      // Given that we apply only the determined visibility flags, anything that is on the components
      // that remains on is "on". Any that is determinably off will be off.
      if (_labelVisibilityNVal != v1) _labelVisibilityNVal = null;
      if (_labelVisibilitySVal != v2) _labelVisibilitySVal = null;
      if (_labelVisibilityEVal != v3) _labelVisibilityEVal = null;
      if (_labelVisibilityWVal != v4) _labelVisibilityWVal = null;
      if (_labelsVerticalVal != v5) _labelsVerticalVal = null;
    }

    internal override void FinalizeSectionValues()
    {
      // We need to manually label the map frame edges because the tick 
      // visibility won't have changed so the refresh doesn't invoke a 
      // complete recomputation. Don't need an event though because the vm 
      // state already reflects the change.
      if (EdgeVM.ShowEdgesOnLayout && !EdgeVM.AllEdges &&
        EdgeVM.ControlVisibility == Visibility.Visible && Visible)
      {
        EdgeVM.LabelMapFrameEdges(true);
      }
      else
      {
        EdgeVM.ClearEdgeOverlay();
      }
      // But we do need to update the model
      EdgeVM.SetEdgeVisibility(_labelVisibilityNVal, _labelVisibilitySVal, _labelVisibilityEVal, _labelVisibilityWVal);
      EdgeVM.SetEdgeVerticalLabels(_labelsVerticalVal);

      // Assign after we've updated the edge VM state
      LabelVisibilityN = _labelVisibilityNVal;
      LabelVisibilityS = _labelVisibilitySVal;
      LabelVisibilityE = _labelVisibilityEVal;
      LabelVisibilityW = _labelVisibilityWVal;
      LabelsVertical = _labelsVerticalVal;

      _initializing = false;
    }
  }
}
