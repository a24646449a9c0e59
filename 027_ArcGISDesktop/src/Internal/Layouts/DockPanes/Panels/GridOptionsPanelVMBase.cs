/*
 * Loads the options of the selected map grids into bindable fields and sends edits back to the
 * grid through the parent panel's async setters and commits. It also warns when grid lines are
 * drawn too densely and draws numbered edge overlays on the active layout view. SetProperties
 * reads the grids with _initializing set, so the setters that check it store values without
 * writing them back. When selected grids disagree on a value, the nullable fields hold null to
 * show a mixed state, and setters ignore null. Edge overlay graphics are tracked in ID lists:
 * ClearEdgeOverlay removes them before LabelMapFrameEdges adds new ones, and view, element and
 * selection events redraw them while display is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using Map = ArcGIS.Desktop.Mapping.Map;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using Events = ArcGIS.Desktop.Layouts.Events;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using Envelope = ArcGIS.Core.Geometry.Envelope;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Reads, writes and commits through _parent. Several members cast _parent to ElementPanelVMBase
  /// or ElementPartPanelVMBase, so the parent must derive from those types for these paths to work.
  /// </summary>
  internal class GridOptionsPanelVMBase : GridSubPanelVMBase, IDisposable
  {
    #region Private

    /// <summary>
    /// True only while SetProperties runs. The IsGridVisible, AutoScale and CustomOriginX/Y setters
    /// check it so that loading values does not write them back to the grids.
    /// </summary>
    private bool _initializing;
    /// <summary>
    /// Passed with every custom origin update. It comes from the CustomOrigin point's spatial
    /// reference, or from the parent's grid spatial reference when there is no point.
    /// </summary>
    private SpatialReference _customOriginSpatialReference = null;

    /// <summary>
    /// Null when several grids are selected and the parent has no common value for the scale.
    /// </summary>
    private Scale _outBeyond, _inBeyond;

    private MapViewInternal _mapView;

    private string _gridName = "";
    /// <summary>
    /// Nullable so that null can show a mixed value across a multiple selection.
    /// </summary>
    private bool? _isGridVisible = true;
    private bool? _autoScale = false;

    /// <summary>
    /// Backing field for NeatLineSymbol. It is set to null when the neatline style query returns
    /// nothing outside style mode.
    /// </summary>
    public CIMSymbolReference _neatLineSymbol;
    /// <summary>
    /// The name as loaded by SetProperties. OnNameAsync and ValidateProperty compare the edited
    /// name against it, so an unchanged name is neither recommitted nor reported as a duplicate.
    /// </summary>
    private string _originalName = "";

    // CIMGridCustomOrigin parameters.
    protected double? _customOriginX = 0;
    /// <summary>
    /// Null means the value is not common to all selected grids, or is unknown.
    /// </summary>
    protected double? _customOriginY = 0;
    private bool? _isCustomOrigin = false;

    private bool _edgesExpanded;
    /// <summary>
    /// Static, so turning edge display on or off in one instance changes it for every instance of
    /// this panel.
    /// </summary>
    private static bool _showEdgesOnLayout;
    private bool? _customEdges = false;
    /// <summary>
    /// Cleared when a selection change comes from something other than a layout view.
    /// </summary>
    private LayoutOverlay _layoutOverlay = new LayoutOverlay();
    /// <summary>
    /// Overlay graphic IDs returned by AddOverlayGraphicAsync, kept so that ClearEdgeOverlay can
    /// remove exactly what was added. Callers pass _edgeIDs.ToArray(), a copy taken before
    /// LabelMapFrameEdges clears the list.
    /// </summary>
    private List<int> _edgeIDs = new List<int>();
    private List<int> _labelIDs = new List<int>();
    private List<int> _cornerIDs = new List<int>();
    private List<int> _cornerLabelIDs = new List<int>();
    /// <summary>
    /// Null when the selected grids have different edge minimum lengths.
    /// </summary>
    private double? _minDistance = 0;
    /// <summary>
    /// Reset to 360 on every SetProperties call.
    /// </summary>
    private double _maxInteriorAngle = 360;
    private bool _boundaryExpanded;

    /// <summary>
    /// drawing canvas to connect to 
    /// </summary>
    private Canvas _drawingCanvas = null;

    /// <summary>
    ///  The layout.
    /// </summary>
    private Layout _layout = null;

    /// <summary>
    /// The layout view.
    /// </summary>
    private LayoutViewInternal _layoutView = null;

    /// <summary>
    /// Guards LabelMapFrameEdges against re-entry. That method is async void, and its awaits let
    /// other events start a second pass. Each return made after the flag is set clears it again.
    /// </summary>
    private bool _labeling;

    #endregion Private

    /// <summary>
    /// Both commands run their handler when executed. The second constructor argument is passed as
    /// true as it stands.
    /// </summary>
    public GridOptionsPanelVMBase(GridPanelVMBase parent)
      : base(Properties.Resources.Options, "", parent)
    {
      NameCmd = new RelayCommand(() => OnName(), true);
      NeatLineSymbolCmd = new RelayCommand(() => OnNeatLineSymbolCmd(), true);
    }

    #region Event Handlers

    /// <summary>
    /// Redraws the edge overlay on pan or zoom, because label size and padding depend on the view's
    /// zoom percentage.
    /// </summary>
    private void ActiveLayoutView_ViewerExtentChanged(object sender, EventArgs e)
    {
      if (_showEdgesOnLayout)
      {
        LabelMapFrameEdges(_edgeIDs.ToArray());
      }
    }

    private void OnElementEvent(ArcGIS.Desktop.Layouts.Events.ElementEventArgs args)
    {
      // Reacts only to property-change hints whose elements include at least one MapFrame. A null
      // args or element list counts as no match.
      if ((args?.Hint == ArcGIS.Desktop.Layouts.Events.ElementEventHint.PropertyChanged) && (args?.Elements?.OfType<MapFrame>()?.Any() ?? false))
      {
        if (_showEdgesOnLayout)
        {
          LabelMapFrameEdges(_edgeIDs.ToArray());
        }
      }
    }

    private void OnElementSelectionChanged(Mapping.Events.ElementSelectionChangedEventArgs args)
    {
      // A selection change that does not come from a layout view only clears _layoutOverlay.
      // Otherwise the overlay and the extent subscription move to the new view.
      var layoutView = (args as IElementSelectionChangedInternal)?.View as LayoutViewInternal;
      if (layoutView == null)
      {
        _layoutOverlay.Clear();
        return;
      }
      else
      {
        // Must run before _layoutView is replaced, because ClearEdgeOverlay removes graphics from
        // whatever view is current. Swapping first would leave the old view's graphics behind.
        ClearEdgeOverlay();
        if (_layoutView != null)
          _layoutView.ViewerExtentChanged -= ActiveLayoutView_ViewerExtentChanged;
        _layout = layoutView.Layout;
        _layoutView = layoutView;
        _layoutView.ViewerExtentChanged += ActiveLayoutView_ViewerExtentChanged;
      }
    }

    #endregion

    /// <summary>
    /// Paired with RemoveEvents, which undoes each subscription made here.
    /// </summary>
    internal override void SetupEvents()
    {
      base.SetupEvents();

      if (_layoutView != null)
        _layoutView.ViewerExtentChanged += ActiveLayoutView_ViewerExtentChanged;

      ArcGIS.Desktop.Layouts.Events.ElementEvent.Subscribe(OnElementEvent, false);
      Mapping.Events.ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
      ProjectClosedEvent.Subscribe(OnProjectClosed, false);
    }

    internal override void RemoveEvents()
    {
      base.RemoveEvents();

      if (_layoutView != null)
      {
        _layoutView.ViewerExtentChanged -= ActiveLayoutView_ViewerExtentChanged;
      }
      ArcGIS.Desktop.Layouts.Events.ElementEvent.Unsubscribe(OnElementEvent);
      Mapping.Events.ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ProjectClosedEvent.Unsubscribe(OnProjectClosed);
    }

    /// <summary>
    /// Dropping the layout and view references makes later ClearEdgeOverlay and LabelMapFrameEdges
    /// calls return early instead of using objects from the closed project.
    /// </summary>
    private void OnProjectClosed(ProjectEventArgs args)
    {
      if (_parent != null)
        _parent.WarningMessage = "";
      _layout = null;
      _layoutView = null;
      _gridName = "";
    }

    /// <summary>
    /// On show, the corner section's overlay controls are cleared first and then the edges are
    /// redrawn. On hide, the edge overlay is removed.
    /// </summary>
    protected override void OnVisibleChanged()
    {
      if (Visible)
      {
        // Corner tab was interfering.
        _parent.PanelModel?.ComponentsPanel?.CornerVisibilitySection?.CornerVM?.ClearOverlayControls();
        LabelMapFrameEdges(_edgeIDs.ToArray());
      }
      else
        ClearEdgeOverlay();
    }

    public string GridName
    {
      // Shows an empty name whenever more than one element is selected, even though _gridName may
      // still hold a value.
      get { return (_parent.SingleSelection) ? _gridName : ""; }
      set { SetProperty(ref _gridName, value, () => GridName); }
    }

    public bool? IsGridVisible
    {
      get { return _isGridVisible; }
      set
      {
        // SetProperty returns true only when the value actually changes, so an unchanged value
        // starts no write or check.
        if (SetProperty(ref _isGridVisible, value, () => IsGridVisible))
        {
          if (!_initializing)
          {
            // Fire-and-forget: the visibility write is not awaited before the density check runs.
            _ = _parent.SetIsVisibleAsync(value);

            // Re-checks density against the first selected element part, if that part is a
            // CIMMapGrid. A null argument clears the warning.
            CheckInterval(_layout?.SelectedElementParts?.FirstOrDefault() as CIMMapGrid);
          }
        }
      }
    }

    public MapPoint CustomOrigin { get; set; }

    public bool UseCustomOrigin { get; set; }

    public bool? AutoScale
    {
      get { return _autoScale; }
      set
      {
        if (SetProperty(ref _autoScale, value, () => AutoScale))
        {
          // A null value means mixed and is never written. Turning auto scale on clears any
          // density warning at once.
          if (!_initializing && value.HasValue)
          {
            _ = _parent.SetAutoScaleAsync(value.Value);
            if (value.Value)
              _parent.WarningMessage = "";
          }
        }
      }
    }

    internal string OriginalName
    {
      get
      {
        return _originalName;
      }
    }

    /// <summary>
    /// False both when custom origin is off and when it is mixed (null) across the selection.
    /// </summary>
    public bool IsEnabled
    {
      get
      {
        if (!_isCustomOrigin.HasValue)
          return false;

        return _isCustomOrigin.Value;
      }
    }

    public bool? IsCustomOrigin
    {
      get { return _isCustomOrigin; }
      set
      {
        // The setter needs a non-null value, because value.Value is read unconditionally. The
        // parent update and the notifications run even when the value did not change.
        SetProperty(ref _isCustomOrigin, value.Value, () => IsCustomOrigin);

        IsCustomOriginUpdated();
        NotifyPropertyChanged("IsEnabled");
      }
    }

    /// <summary>
    /// Async void, so callers do not wait for the parent update. A missing coordinate is sent as 0.
    /// For example, X = 5 and Y = null sends (5, 0). The change notifications come last because the
    /// CustomOriginX/Y getters depend on _isCustomOrigin.
    /// </summary>
    protected virtual async void IsCustomOriginUpdated()
    {
      if (IsCustomOrigin.HasValue)
      {
        if (_customOriginX.HasValue && _customOriginY.HasValue)
        {
          await _parent.SetIsCustomOriginAsync(IsCustomOrigin.Value, _customOriginX.Value, _customOriginY.Value, _customOriginSpatialReference);
        }
        else if (!_customOriginX.HasValue && !_customOriginY.HasValue)
        {
          await _parent.SetIsCustomOriginAsync(IsCustomOrigin.Value, 0, 0, _customOriginSpatialReference);
        }
        else if (!_customOriginX.HasValue)
        {
          await _parent.SetIsCustomOriginAsync(IsCustomOrigin.Value, 0, _customOriginY.Value, _customOriginSpatialReference);
        }
        else
        {
          await _parent.SetIsCustomOriginAsync(IsCustomOrigin.Value, _customOriginX.Value, 0, _customOriginSpatialReference);
        }
      }
      NotifyPropertyChanged("CustomOriginX");
      NotifyPropertyChanged("CustomOriginY");
    }

    /// <summary>
    /// The getter returns null when custom origin is mixed, 0 when it is off, and the stored value
    /// (which may be null) when it is on. For example, with the flag false and _customOriginX = 12,
    /// the getter returns 0.
    /// </summary>
    public double? CustomOriginX
    {
      get
      {
        if (!_isCustomOrigin.HasValue)
          return null;

        if (!_isCustomOrigin.Value)
          return 0;

        return _customOriginX;
      }
      set
      {
        if (SetProperty(ref _customOriginX, value, () => CustomOriginX))
        {
          if (!_initializing)
          {
            // Only a concrete value is written. The second argument is false for the X axis and
            // true for the Y axis.
            if (_customOriginX.HasValue)
              _ = _parent.SetOriginAsync(_customOriginX.Value, false);
          }
        }
      }
    }

    public double? CustomOriginY
    {
      get
      {
        if (!_isCustomOrigin.HasValue)
          return null;
        if (!_isCustomOrigin.Value)
          return 0;

        return _customOriginY;
      }
      set
      {
        if (SetProperty(ref _customOriginY, value, () => CustomOriginY))
        {
          if (!_initializing)
          {
            if (_customOriginY.HasValue)
              _ = _parent.SetOriginAsync(_customOriginY.Value, true);
          }
        }
      }
    }

    public Scale OutBeyond
    {
      get { return _outBeyond; }
      // Starts the commit without awaiting it. Callers that need completion should await
      // SetOutBeyondAsync instead.
      set { _ = SetOutBeyondAsync(value); }
    }

    /// <summary>
    /// The out-beyond scale is written to MinScale and committed as one undoable operation. An
    /// unchanged scale returns an already completed task.
    /// </summary>
    internal Task SetOutBeyondAsync(Scale scale)
    {
      if (SetProperty(ref _outBeyond, scale, () => OutBeyond))
      {
        _parent.WriteValue("MinScale", scale.Value);
        NotifyPropertyChanged("OutBeyond");
        return ((ElementPanelVMBase)_parent).CommitAsync(Properties.Resources.OperationUpdateOutBeyond);
      }
      return Task.FromResult(0);
    }

    public Scale InBeyond
    {
      get { return _inBeyond; }
      set { _ = SetInBeyondAsync(value); }
    }

    /// <summary>
    /// The in-beyond scale is written to MaxScale. This mirrors SetOutBeyondAsync.
    /// </summary>
    internal Task SetInBeyondAsync(Scale scale)
    {
      if (SetProperty(ref _inBeyond, scale, () => InBeyond))
      {
        _parent.WriteValue("MaxScale", scale.Value);
        NotifyPropertyChanged("InBeyond");
        return ((ElementPanelVMBase)_parent).CommitAsync(Properties.Resources.OperationUpdateInBeyond);
      }
      return Task.FromResult(0);
    }

    public MapViewInternal MapView
    {
      get { return _mapView; }
      set { SetProperty(ref _mapView, value, () => MapView); }
    }

    public bool SingleSelection { get { return _parent.SingleSelection; } }

    public CIMSymbolReference NeatLineSymbol
    {
      get
      {
        return _neatLineSymbol;
      }
      set
      {
        // Notifies on every assignment, including when the value is the same.
        _neatLineSymbol = value;
        NotifyPropertyChanged("NeatLineSymbol");
      }
    }

    //Interval of all the GridLines after a SetProperties or QueueTask() call.
    private double QueryMinimumInterval(IEnumerable<CIMGridLine> gridLines)
    {
      // Returns the smallest Pattern.Interval among lines that are not subticks. A null input, or
      // lines with no patterns, return double.MaxValue. For example, intervals 10 and 5 plus a
      // subtick of 1 give 5.
      double minInterval = double.MaxValue;
      if (gridLines == null)
        return minInterval;

      foreach (var gridLine in gridLines)
      {
        if (gridLine.ElementType == GridElementType.Subtick)
          continue;

        if (gridLine.Pattern != null)
        {
          double interval = gridLine.Pattern.Interval;
          if (interval < minInterval)
            minInterval = interval;
        }
      }
      return minInterval;
    }

    // Adds a warning message if the grid interval is too sparse.
    private async void CheckInterval(CIMMapGrid mapGrid)
    {
      // A hidden grid or a style item never shows the warning.
      if (IsGridVisible == false || _parent.IsStyle)
      {
        _parent.WarningMessage = "";
        return;
      }

      var layout = _parent.Layout;
      // Only the first selected element is checked. It must be a MapFrame whose first map view is
      // initialized.
      var frame = (layout?.SelectedElements?.Count() ?? 0) > 0 ? layout.SelectedElements[0] : null;
      if (frame is not MapFrame mapFrame || mapFrame.MapViewInternals is null)
      {
        _parent.WarningMessage = "";
        return;
      }

      if (mapFrame.MapViewInternals.Count() == 0 || (!mapFrame.MapViewInternals[0].IsInitialized))
      {
        _parent.WarningMessage = "";
        return;
      }

      // Only graticules and measured grids are checked. Other grid types clear the warning.
      var graticule = mapGrid as CIMGraticule;
      var measuredGrid = mapGrid as CIMMeasuredGrid;
      if (graticule == null && measuredGrid == null)
      {
        _parent.WarningMessage = "";
        return;
      }

      double minimumInterval = QueryMinimumInterval(graticule == null ? measuredGrid.GridLines : graticule.GridLines);

      // The frame extent is in page units and forms the denominator side of the density ratio.
      var clipBy = (mapFrame.CIMElement as CIMMapFrame).Frame?.Extent;
      var mapExtent = mapFrame.MapViewInternals[0].Extent;
      if (mapExtent == null)
      {
        _parent.WarningMessage = "";
        return;
      }

      // Graticules measure their intervals in their geographic coordinate system, and measured
      // grids in their projected one. The view extent is projected into that system so its size
      // and the interval use the same units.
      var sr = graticule != null ? graticule.GeographicCoordinateSystem : measuredGrid.ProjectedCoordinateSystem;
      // Projection runs on the QueuedTask. If it fails, the unprojected extent is used, so the
      // ratio is still computed, just in the map's own units.
      var viewExtentResult = await QueuedTask.Run(() =>
      {
        Geometry viewExtent = mapExtent;
        try
        {
          return GeometryEngine.Instance.Project(viewExtent, sr?.ToCoreSpatialReference());
        }
        catch (Exception)
        {
        }
        return viewExtent;
      });

      var viewExtent = viewExtentResult;
      // Worked example: a view width of 1000 with interval 10 gives 100 intervals across. A frame
      // width of 5 then gives 0.05 per interval, which is at least 1/72 (about 0.0139), so no
      // warning. With interval 1 the result is 0.005, which triggers the warning. A
      // double.MaxValue interval gives a huge value and never warns.
      double xInGrid = viewExtent.Extent.Width / minimumInterval;
      double xInFrame = clipBy.Width / xInGrid;

      double yInGrid = viewExtent.Extent.Height / minimumInterval;
      double yInFrame = clipBy.Height / yInGrid;

      if ((xInFrame < (1.0 / 72.0)) || (yInFrame < 1.0 / 72.0))
      {
        _parent.WarningMessage = Properties.Resources.WarningGridIntervalDensity;
      }
      else
        _parent.WarningMessage = "";
    }

    /// <summary>
    /// Base properties are loaded first. Then every field is refreshed from the grids while
    /// _initializing suppresses write-backs, and each field raises its own change notification.
    /// </summary>
    public override async Task SetProperties(CIMMapGrid[] grids)
    {
      await base.SetProperties(grids);

      _initializing = true;

      // These captured references are what the event handlers, ClearEdgeOverlay and
      // LabelMapFrameEdges act on until the selection or project changes.
      _layoutView = LayoutsModule.ActiveLayoutView;
      _layout = _parent.Layout;

      var layoutView = LayoutsModule.ActiveLayoutView;
      // In style mode the map frame is the first element of the style's layout. Otherwise it is
      // the first selected element of the current layout.
      MapFrame mapFrame = (!_parent.IsStyle ? _parent.CurrentLayout?.SelectedElements?.FirstOrDefault() as MapFrame : _parent.Layout?.Elements?.FirstOrDefault() as MapFrame);

      _mapView = layoutView?.GetMapView(mapFrame);
      NotifyPropertyChanged("MapView");

      double minScale = ((ElementPartPanelVMBase)_parent).InitialValue<double>("MinScale", double.NaN);
      // NaN from InitialValue with several grids means no common scale, so the field is null. A
      // single grid always gets a Scale object, even when the value is NaN.
      if ((grids.Length > 1) && (double.IsNaN(minScale)))
        _outBeyond = null;
      else
        _outBeyond = new Scale(minScale, ScalesHelper.ScaleToString(minScale, ScalesHelper.ProjectDefaultMapScaleFormat));
      NotifyPropertyChanged("OutBeyond");

      double maxScale = ((ElementPartPanelVMBase)_parent).InitialValue<double>("MaxScale", double.NaN);
      if ((grids.Length > 1) && double.IsNaN(maxScale))
        _inBeyond = null;
      else
        _inBeyond = new Scale(maxScale, ScalesHelper.ScaleToString(maxScale, ScalesHelper.ProjectDefaultMapScaleFormat));
      NotifyPropertyChanged("InBeyond");

      // Zero or several grids leave the name null. _originalName is read through the GridName
      // getter, which gives an empty string when the selection is not single.
      if ((grids.Length > 1) || (grids.Length == 0))
      {
        _gridName = null;
      }
      else
      {
        _gridName = grids[0].Name;
      }
      NotifyPropertyChanged("GridName");
      _originalName = GridName;

      // _isGridVisible is taken from the grid only when exactly one grid is given.
      if ((grids.Length > 1) || (grids.Length == 0))
      {
        _gridName = null;
      }
      else
      {
        _isGridVisible = grids[0].IsVisible;
      }
      NotifyPropertyChanged("IsGridVisible");

      // NeatLine
      string neatlineQueryResult = await Element.QueryStyleAsync(ServiceContracts.SubStyle.All, false, $"neatline{ElementPart.GetToken()}");
      if (!string.IsNullOrEmpty(neatlineQueryResult) || _parent.IsStyle)
        NeatLineSymbol = grids.FirstOrDefault().NeatlineSymbol;
      else
        NeatLineSymbol = null;

      // Tri-state aggregation: if every grid has edges the result is true, if none has edges it is
      // false, and if they disagree it is null. For example, [edges, no edges] gives the distinct
      // values {true, false}, a count of 2, and so null. A null grid counts as false.
      bool? customEdges = grids?.Select((g) => g == null ? false : (g.MapGridEdges?.Any() ?? false)).Distinct().Count() == 1
        ? grids.Select((g) => g == null ? false : (g.MapGridEdges?.Any() ?? false)).Distinct().FirstOrDefault()
        : null;
      _customEdges = customEdges;
      NotifyPropertyChanged("CustomEdges");

      _maxInteriorAngle = 360;
      NotifyPropertyChanged("MaxInteriorAngle");

      // Assume all of the same grid type for grids with multiple selection.
      CIMMapGrid mapGrid = grids?.Where((g) => g is CIMGraticule).FirstOrDefault();
      // Draws edges only when all grids have custom edges, display is on and the panel is visible.
      // The indices 0..n-1 come from the first graticule's edges, so a selection without
      // graticules draws with an empty index list.
      if (_customEdges is true && _showEdgesOnLayout && Visible)
      {
        var edgeIndices = new List<int>();
        if (mapGrid != null)
        {
          for (int i = 0; i < mapGrid?.MapGridEdges.Length; i++)
            edgeIndices.Add(i);
        }
        LabelMapFrameEdges(edgeIndices.ToArray());
      }
      else
        ClearEdgeOverlay();

      // Custom origin, auto scale and minimum length use the same distinct-count aggregation, but
      // only when all grids share one type. The two branches differ in the default for a missing
      // coordinate: NaN for graticules, null for measured grids.
      double? customOriginX = null;
      double? customOriginY = null;
      if (grids.All((g) => g is CIMGraticule))
      {
        bool? isCustomOrigin = grids?.Select((g) => g is CIMMapGrid ? (g as CIMGraticule).CustomOrigin != null : false).Distinct().Count() == 1
          ? grids.Select((g) => g is CIMMapGrid ? (g as CIMGraticule).CustomOrigin != null : false).Distinct().FirstOrDefault()
          : null;
        _isCustomOrigin = isCustomOrigin;

        bool? autoScale = grids?.Select((g) => g is CIMGraticule ? (g as CIMGraticule).IsAutoScaled : false).Distinct().Count() == 1
          ? grids.Select((g) => g is CIMGraticule ? (g as CIMGraticule).IsAutoScaled : false).Distinct().FirstOrDefault()
          : null;
        _autoScale = autoScale;

        double? minDistance = grids?.Select((g) => g is CIMGraticule ? (g as CIMGraticule).EdgeMinimumLength : null as double?).Distinct().Count() == 1
          ? grids.Select((g) => g is CIMGraticule ? (g as CIMGraticule).EdgeMinimumLength : null as double?).Distinct().FirstOrDefault()
          : null;
        _minDistance = minDistance;

        if (_isCustomOrigin.HasValue && _isCustomOrigin.Value)
        {
          customOriginX = ((ElementPartPanelVMBase)_parent).InitialValue<double?>("CustomOrigin.X", double.NaN);
          customOriginY = ((ElementPartPanelVMBase)_parent).InitialValue<double?>("CustomOrigin.Y", double.NaN);
        }
      }

      else if (grids.All((g) => g is CIMMeasuredGrid))
      {
        bool? isCustomOrigin = grids?.Select((g) => g is CIMMeasuredGrid ? (g as CIMMeasuredGrid).CustomOrigin != null : false).Distinct().Count() == 1
          ? grids.Select((g) => g is CIMMeasuredGrid ? (g as CIMMeasuredGrid).CustomOrigin != null : false).Distinct().FirstOrDefault()
          : null;
        _isCustomOrigin = isCustomOrigin;

        bool? autoScale = grids?.Select((g) => g is CIMMeasuredGrid ? (g as CIMMeasuredGrid).IsAutoScaled : false).Distinct().Count() == 1
          ? grids.Select((g) => g is CIMMeasuredGrid ? (g as CIMMeasuredGrid).IsAutoScaled : false).Distinct().FirstOrDefault()
          : null;
        _autoScale = autoScale;

        double? minDistance = grids?.Select((g) => g is CIMMeasuredGrid ? (g as CIMMeasuredGrid).EdgeMinimumLength : null as double?).Distinct().Count() == 1
          ? grids.Select((g) => g is CIMMeasuredGrid ? (g as CIMMeasuredGrid).EdgeMinimumLength : null as double?).Distinct().FirstOrDefault()
          : null;
        _minDistance = minDistance;

        if (_isCustomOrigin.HasValue && _isCustomOrigin.Value)
        {
          customOriginX = ((ElementPartPanelVMBase)_parent).InitialValue<double?>("CustomOrigin.X", null);
          customOriginY = ((ElementPartPanelVMBase)_parent).InitialValue<double?>("CustomOrigin.Y", null);
        }
      }
      NotifyPropertyChanged("IsCustomOrigin");
      NotifyPropertyChanged("IsEnabled");

      // A common CustomOrigin point takes precedence. Its spatial reference and X/Y are used
      // directly. Without one, the spatial reference comes from the parent, with a flag that is
      // true when all grids are graticules.
      var origin = ((ElementPartPanelVMBase)_parent).InitialValue<MapPoint>("CustomOrigin", null);
      if (origin != null)
        _customOriginSpatialReference = origin.SpatialReference;
      else
        _customOriginSpatialReference = null;

      // Assume all grids have the same grid type. If not sidestep this and rely on the 
      // individual CIMGridCustomOrigins, in the case where there are multiple grids selected.
      if (_customOriginSpatialReference == null)
        _customOriginSpatialReference = await _parent.GetGridSpatialReference(grids.All((g) => g is CIMGraticule));

      // Rules, in order: a common origin point gives its coordinates. A mixed custom-origin flag
      // makes both values null. Otherwise each axis takes its common initial value or becomes
      // null. For example, X common at 100 with Y differing gives (100, null).
      if (origin != null)
      {
        _customOriginX = origin.X;
        _customOriginY = origin.Y;
      }
      else if (!_isCustomOrigin.HasValue)
      {
        // If no element property is initialized any origin values are not known, so set to null.
        _customOriginX = null;
        _customOriginY = null;
      }
      else if (origin == null)
      {
        // We have a grid selection with custom origin setting. Set our values accordingly. Set to null if no 
        // common values.
        if (customOriginX.HasValue && customOriginY.HasValue)
        {
          _customOriginX = customOriginX;
          _customOriginY = customOriginY;
        }
        else if (!customOriginX.HasValue && customOriginY.HasValue)
        {
          _customOriginX = null;
          _customOriginY = customOriginY;
        }
        else if (customOriginX.HasValue && !customOriginY.HasValue)
        {
          _customOriginX = customOriginX;
          _customOriginY = null;
        }
        else
        {
          _customOriginX = null;
          _customOriginY = null;
        }
      }

      NotifyPropertyChanged("CustomOriginX");
      NotifyPropertyChanged("CustomOriginY");

      // Each grid starts its own async density check, and each writes the shared warning message.
      if (grids.All((g) => g is CIMGraticule || g is CIMMeasuredGrid))
      {
        for (int i = 0; i < grids.Count(); i++)
          CheckInterval(grids[i]);
      }

      // Reference grids contribute only their auto scale setting, using the same tri-state
      // aggregation.
      if (grids.All((g) => g is CIMReferenceGrid))
      {
        bool? autoScale = grids?.Select((g) => (g as CIMReferenceGrid)?.IsAutoScaled ?? false).Distinct().Count() == 1
          ? grids.Select((g) => (g as CIMReferenceGrid)?.IsAutoScaled ?? false).Distinct().FirstOrDefault()
          : null;
        _autoScale = autoScale;
      }
      NotifyPropertyChanged("AutoScale");

      // Custom grids contribute only their edge minimum length.
      if (grids.All((g) => g is CIMCustomGrid))
      {
        double? minDistance = grids?.Select((g) => (g as CIMCustomGrid)?.EdgeMinimumLength).Distinct().Count() == 1
          ? grids.Select((g) => (g as CIMCustomGrid)?.EdgeMinimumLength).Distinct().FirstOrDefault()
          : null;
        _minDistance = minDistance;
      }
      NotifyPropertyChanged("MinDistance");

      // Must stay the last step, so that every field assignment above ran with write-backs
      // suppressed.
      _initializing = false;
    }

    public RelayCommand NeatLineSymbolCmd { get; set; }

    /// <summary>
    /// Switches the element dock pane to the tab whose text matches the neatline resource string.
    /// It does nothing if the pane or its tabs are not available.
    /// </summary>
    public void OnNeatLineSymbolCmd()
    {
      var ddp = ElementDockPaneVM.GetElementDockPane();
      if (ddp != null)
      {
        if (ddp.MainTabs != null)
        {
          foreach (var mi in ddp.MainTabs)
          {
            if (mi.TabText == Properties.Resources.SENeatLine)
            {
              ddp.SelectedMainTab = mi;
              break;
            }
          }
        }
      }
    }

    #region Grid Name

    public RelayCommand NameCmd { get; private set; }

    internal void OnName()
    {
      // Starts the commit without awaiting it.
      _ = OnNameAsync();
    }

    #endregion

    #region Name

    /// <summary>
    /// Commits only when the parent's indexer reports nothing for Name and the name differs from
    /// the loaded one. Updating _originalName afterwards stops a repeated command from committing
    /// the same name again.
    /// </summary>
    internal async Task OnNameAsync()
    {
      if (String.IsNullOrEmpty(_parent["Name"]) && _gridName != _originalName)
      {
        await _parent.CommitAsync("Name", _gridName);
        _originalName = _gridName;
      }
    }

    /// <summary>
    /// Returns true, skipping the check, unless exactly one MapFrame is selected in the current
    /// layout. The check itself runs against _layout.
    /// </summary>
    private bool IsNameUnique(string name, CIMMapGrid selMG)
    {
      if (_parent.CurrentLayout == null)
        return true;
      if (_parent.CurrentLayout.SelectedElements.Count() != 1)
        return true;
      if ((_parent.CurrentLayout.SelectedElements[0] as MapFrame) == null)
        return true;

      // Return whether the grid name is unique within this layout.
      return LayoutUtil.IsNameUnique(_layout, name);
    }

    #endregion // Name

    /// <summary>
    /// Validates only when exactly one grid part is selected. In style mode with no layout parts,
    /// the active style's grid stands in for it. A blank name is always an error, and an unchanged
    /// name is never reported as a duplicate.
    /// </summary>
    internal override string ValidateProperty(string propertyName)
    {
      if (_parent == null)
        return null;

      var _gridParts = _parent.CurrentLayout?.SelectedElementParts?.OfType<CIMMapGrid>();
      if (_parent.IsStyle && _gridParts == null)
        _gridParts = new CIMMapGrid[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };

      if (_gridParts == null || _gridParts.Count() != 1)
        return null;

      if (propertyName == "Name")
      {
        if (Utilities.DataErrorUtil.IsBlank(_gridName))
          return Properties.Resources.MapGridEmptyName;

        else if ((_originalName != _gridName) && IsNameUnique(_gridName, _gridParts.FirstOrDefault()) == false)
          return Properties.Resources.MapGridUniqueName;
      }

      return null;
    }

    /// <summary>
    /// Disconnects and releases NameCmd. It is safe to call more than once, because the command is
    /// nulled after the first call.
    /// </summary>
    public void Dispose()
    {
      if (NameCmd != null)
      {
        NameCmd.Disconnect();
        NameCmd = null;
      }
    }

    #region Grid Lines

    public bool? CustomEdges
    {
      get { return _customEdges; }
      set
      {
        // A null (mixed) value is stored but starts no generation or clearing. SetProperties
        // bypasses this setter by writing the field directly.
        if (SetProperty(ref _customEdges, value, () => CustomEdges))
        {
          if (value.HasValue)
            _ = SetCustomEdgesAsync(value.Value);
        }
      }
    }

    /// <summary>
    /// Sets the checkbox state from one grid without committing anything. A null grid or a grid
    /// with no edges gives false.
    /// </summary>
    public void RefreshCustomEdges(CIMMapGrid grid)
    {
      _customEdges = (grid?.MapGridEdges?.Any()) ?? false;
      NotifyPropertyChanged("CustomEdges");
    }

    public bool EdgesExpanded
    {
      get { return _edgesExpanded; }
      set { SetProperty(ref _edgesExpanded, value, () => EdgesExpanded); }
    }

    public bool ShowEdgesOnLayout
    {
      get { return _showEdgesOnLayout; }
      set
      {
        // Because the backing field is static, this change check compares against a value that
        // other instances may already have changed.
        if (SetProperty(ref _showEdgesOnLayout, value, () => ShowEdgesOnLayout))
        {
          if (!_showEdgesOnLayout)
            ClearEdgeOverlay();
          else
            LabelMapFrameEdges(_edgeIDs.ToArray());
        }
      }
    }

    public bool BoundaryExpanded
    {
      get { return _boundaryExpanded; }
      set { SetProperty(ref _boundaryExpanded, value, () => BoundaryExpanded); }
    }

    // Clear any edge overlay controls.
    internal void ClearEdgeOverlay()
    {
      if (_layoutView == null)
        return;

      foreach (int roID in _edgeIDs)
      {
        _layoutView.RemoveOverlayGraphicAsync(roID);
      }
      _edgeIDs.Clear();

      foreach (int roID in _labelIDs)
      {
        _layoutView.RemoveOverlayGraphicAsync(roID);
      }
      _labelIDs.Clear();

      foreach (int roID in _cornerIDs)
      {
        _layoutView.RemoveOverlayGraphicAsync(roID);
      }
      _cornerIDs.Clear();

      foreach (int roID in _cornerLabelIDs)
      {
        _layoutView.RemoveOverlayGraphicAsync(roID);
      }
      _cornerLabelIDs.Clear();

      if (_drawingCanvas != null)
      {
        _layoutView.RemoveOverlayControl(_drawingCanvas);
        _drawingCanvas.Children.Clear();
      }
    }

    /// <summary>
    /// Acts on the first selected element, as a MapFrame, and the first selected grid part. It
    /// generates or clears edges through MapFrameUtil, commits the resulting MapGridEdges, and then
    /// redraws or clears the overlay to match.
    /// </summary>
    private async Task SetCustomEdgesAsync(bool value)
    {
      MapFrame mapFrame = (_parent.CurrentLayout?.SelectedElements[0] as MapFrame);

      CIMMapGrid mapGrid = null;
      IEnumerable<CIMMapGrid> mapGrids = _parent.CurrentLayout?.SelectedElementParts?.OfType<CIMMapGrid>();
      if (mapGrids != null && mapGrids.Count() > 0)
        mapGrid = mapGrids.FirstOrDefault();

      if (mapGrid == null)
        return;

      if (value)
      {
        CIMMapGrid gridOptions = await MapFrameUtil.GenerateMapGridEdges(mapFrame, mapGrid);
        await _parent.CommitAsync("MapGridEdges", gridOptions?.MapGridEdges);

        if (_showEdgesOnLayout)
          LabelMapFrameEdges(_edgeIDs.ToArray());
      }
      else
      {
        CIMMapGrid gridOptions = await MapFrameUtil.ClearMapGridEdges(mapFrame, mapGrid);
        await _parent.CommitAsync("MapGridEdges", gridOptions?.MapGridEdges);

        ClearEdgeOverlay();
      }      
    }

    /// <summary>
    /// Converts device pixels to device-independent units by scaling with the diagonal of
    /// TransformFromDevice. A visual not attached to a presentation source falls back to a
    /// temporary HwndSource. For example, at 150% display scaling M11 is 1/1.5, so 30 pixels become
    /// 20 units.
    /// </summary>
    private System.Windows.Point TransformFromPixels(Visual visual, double unitX, double unitY)
    {
      Matrix matrix;
      var source = PresentationSource.FromVisual(visual);
      if (source != null)
      {
        matrix = source.CompositionTarget.TransformFromDevice;
      }
      else
      {
        using (var windowSource = new HwndSource(new HwndSourceParameters()))
        {
          matrix = windowSource.CompositionTarget.TransformFromDevice;
        }
      }
      var x = matrix.M11 * unitX;
      var y = matrix.M22 * unitY;
      return new System.Windows.Point(x, y);
    }

    public double? MinDistance
    {
      get { return _minDistance; }
      set
      {
        var newDistance = value;
        // A null value is stored as mixed without any write. A concrete value is sent to the
        // parent, existing edges are regenerated, and the overlay is redrawn if shown.
        if (SetProperty(ref _minDistance, newDistance, () => MinDistance))
        {
          if (value.HasValue)
          {
            _ = _parent.SetEdgeMinimumDistanceAsync(_minDistance);
            CheckEdgeUpdates();
            if (_showEdgesOnLayout)
            {
              ClearEdgeOverlay();
              LabelMapFrameEdges(_edgeIDs.ToArray());
            }
          }
        }
      }
    }

    public double MaxInteriorAngle
    {
      get { return _maxInteriorAngle; }
      set
      {
        // Same sequence as MinDistance: write the angle, regenerate existing edges, then redraw
        // the overlay when it is shown.
        if (SetProperty(ref _maxInteriorAngle, value, () => MaxInteriorAngle))
        {
          _ = _parent.SetMaxInteriorAngleAsync(_maxInteriorAngle);
          CheckEdgeUpdates();

          if (_showEdgesOnLayout)
          {
            ClearEdgeOverlay();
            LabelMapFrameEdges(_edgeIDs.ToArray());
          }
        }
      }
    }

    // Make sure that if the min distance or max interior angle are changed that we update our map grid edges.
    private async void CheckEdgeUpdates()
    {
      var layout = _parent.CurrentLayout;
      if (layout?.SelectedElements?.Any() != true)
        return;

      MapFrame mapFrame = _parent.CurrentLayout?.SelectedElements[0] as MapFrame;

      CIMMapGrid mapGrid = null;
      IEnumerable<CIMMapGrid> mapGrids = _parent.CurrentLayout?.SelectedElementParts?.OfType<CIMMapGrid>();
      if (mapGrids != null && mapGrids.Count() > 0)
        mapGrid = mapGrids.FirstOrDefault();

      if (mapGrid?.MapGridEdges != null && mapGrid.MapGridEdges.Count() > 0)
      {
        CIMMapGrid g = await MapFrameUtil.GenerateMapGridEdges(mapFrame, mapGrid);
        await _parent.CommitAsync("MapGridEdges", g?.MapGridEdges);
      }
    }

    /// <summary>
    /// Quadrants of the map frame's extent, used to point labels away from or toward its center.
    /// </summary>
    enum Quadrant { LowerLeft, UpperLeft, UpperRight, LowerRight };

    /// <summary>
    /// Tests run in the order LowerLeft, UpperLeft, UpperRight, so a point on a center line goes to
    /// the first match. For example, with the center at (5,5), the point (5,8) is UpperLeft and the
    /// point (7,3) is LowerRight.
    /// </summary>
    private Quadrant GetQuadrant(Coordinate2D coord, Polygon frameShape)
    {
      Coordinate2D mapCenter = frameShape.Extent.CenterCoordinate;
      if ((coord.X <= mapCenter.X) && (coord.Y <= mapCenter.Y))
        return Quadrant.LowerLeft;
      if ((coord.X <= mapCenter.X) && (coord.Y >= mapCenter.Y))
        return Quadrant.UpperLeft;
      if ((coord.X >= mapCenter.X) && (coord.Y >= mapCenter.Y))
        return Quadrant.UpperRight;
      return Quadrant.LowerRight;
    }

    /// <summary>
    /// Redraws every edge of the single selected map frame's first grid. Each edge gets a line, a
    /// numbered label at its midpoint and a matching label at its start vertex. The guards return
    /// before _labeling is set, so they need no reset.
    /// </summary>
    internal async void LabelMapFrameEdges(int[] selectedEdgeIDs)
    {
      if (!_customEdges.HasValue || !_customEdges.Value)
      {
        return;
      }
      if (!_showEdgesOnLayout)
      {
        return;
      }
      if (!Visible)
      {
        return;
      }
      if (_labeling)
      {
        return;
      }
      if (_layoutView == null || _layout == null)
      {
        return;
      }
      _labeling = true;

      // The overlay is only shown for exactly one selected element. Any other selection clears it.
      if (_layout.SelectedElements == null || _layout.SelectedElements.Length != 1)
      {
        ClearEdgeOverlay();
        _labeling = false;
        return;
      }

      ClearEdgeOverlay();

      MapFrame mapFrame = _layout.SelectedElements[0] as MapFrame;
      if (mapFrame == null)
      {
        _labeling = false;
        return;
      }

      // Skips labeling while this same frame is activated in the layout view, matched by name.
      if (LayoutsModule.IsMapFrameActivated())
      {
        if (_layoutView.ActivatedMapFrame?.Name == mapFrame.Name)
        {
          _labeling = false;
          return;
        }
      }

      CIMMapGrid mapGrid = null;
      IEnumerable<CIMMapGrid> mapGrids = _layout.SelectedElementParts?.OfType<CIMMapGrid>();
      if (mapGrids != null && mapGrids.Count() > 0)
        mapGrid = mapGrids.FirstOrDefault();
      // Only the first selected grid part is labeled, and only if it is visible.
      if (mapGrid == null || (!mapGrid.IsVisible))
      {
        _labeling = false;
        return;
      }

      var frameElement = mapFrame.CIMElement;
      Polygon frameShape = ((frameElement as CIMMapFrame) as CIMFrameElement).Frame;

      // The canvas is created lazily and not at all in test mode. It is removed before being added
      // again, so it is attached to the view only once.
      if (_drawingCanvas == null && !FrameworkApplication.TestMode)
        _drawingCanvas = new Canvas();

      if (_drawingCanvas != null)
      {
        _layoutView.RemoveOverlayControl(_drawingCanvas);

        _drawingCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        _drawingCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

        _layoutView.AddOverlayControl(_drawingCanvas, false);
      }

      CIMColor color = new CIMRGBColor
      {
        R = 67,
        G = 190,
        B = 254,
      };
      // The edge line symbol is 5 units wide. Selected edges get a different transparency below.
      var lineSymbol = new CIMSymbolReference { Symbol = SymbolFactory.Instance.ConstructLineSymbol(color, 5.0) };

      // Shrinks labels above 100% zoom and keeps them at nominal size below it. For example, zoom
      // 200 gives 0.5, so the pads are 4 and 2, the offset 10 and the font 6. Zoom 50 gives 2,
      // which is capped to 1.
      double scaleFactor = Math.Min(1, (100.0 / _layoutView.ZoomPercentage));
      double xPad = 8 * scaleFactor;
      double yPad = 4 * scaleFactor;

      var labelCallout = new CIMBalloonCallout
      {
        BalloonStyle = BalloonCalloutStyle.Rectangle,
        Margin = new CIMTextMargin { Bottom = yPad, Top = yPad, Left = xPad, Right = xPad },
        BackgroundSymbol = SymbolFactory.Instance.DefaultPolygonSymbol
      };
      labelCallout.BackgroundSymbol.SetColor(ColorFactory.Instance.CreateRGBColor(0, 122, 194, 100));
      labelCallout.BackgroundSymbol.SetOutlineColor(ColorFactory.Instance.WhiteRGB);
      // Symbol sizing runs on the QueuedTask, and the method awaits it before building the text
      // symbols.
      await QueuedTask.Run(() =>
      {
        labelCallout.BackgroundSymbol.SetSize(0.5 * scaleFactor);
      });

      var cornerLabelCallout = new CIMBalloonCallout
      {
        BalloonStyle = BalloonCalloutStyle.Rectangle,
        Margin = new CIMTextMargin { Bottom = yPad, Top = yPad, Left = xPad, Right = xPad },
        BackgroundSymbol = SymbolFactory.Instance.DefaultPolygonSymbol
      };
      cornerLabelCallout.BackgroundSymbol.SetColor(ColorFactory.Instance.CreateRGBColor(108, 109, 112, 100));
      cornerLabelCallout.BackgroundSymbol.SetOutlineColor(ColorFactory.Instance.WhiteRGB);
      await QueuedTask.Run(() =>
      {
        cornerLabelCallout.BackgroundSymbol.SetSize(0.5 * scaleFactor);
      });

      double offset = 20 * scaleFactor;
      double fontSize = 12 * scaleFactor;
      CIMTextSymbol labelSymbol = await QueuedTask.Run(() =>
      {
        return SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.WhiteRGB, fontSize);
      });

      // The offsets set here are overwritten for each edge by the quadrant switch below.
      labelSymbol.HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment.Center;
      labelSymbol.VerticalAlignment = ArcGIS.Core.CIM.VerticalAlignment.Center;
      labelSymbol.OffsetX = offset;
      labelSymbol.OffsetY = -offset;
      labelSymbol.Callout = labelCallout;

      CIMTextSymbol cornerLabelSymbol = await QueuedTask.Run(() =>
      {
        return SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.WhiteRGB, fontSize);
      });

      cornerLabelSymbol.HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment.Center;
      cornerLabelSymbol.VerticalAlignment = ArcGIS.Core.CIM.VerticalAlignment.Center;
      cornerLabelSymbol.OffsetX = -offset;
      cornerLabelSymbol.OffsetY = +offset;
      cornerLabelSymbol.Callout = cornerLabelCallout;

      // A null result stops labeling after the canvas and symbols are prepared but before any
      // graphic is added.
      List<Polyline> segLines = await MapFrameUtil.MapGridEdges(mapFrame, mapGrid);
      if (segLines == null)
      {
        _labeling = false;
        return;
      }

      int edgeNumber = 0;

      foreach (Polyline segLine in segLines)
      {
        // The edge number still advances for a skipped empty edge, so labels stay matched to edge
        // indices. The text shown is the 1-based number.
        if (segLine == null || segLine.PointCount==0)
        {
          edgeNumber++;
          continue;
        }

        // Edges whose index is in selectedEdgeIDs are drawn fully opaque, and all others at
        // transparency 20.
        bool selected = selectedEdgeIDs?.Contains(edgeNumber) == true;
        var lineGraphic = new CIMLineGraphic()
        {
          Line = segLine,
          Symbol = lineSymbol,
          Transparency = (short)(selected ? 0 : 20)
        };
        // Graphics are serialized to CIM XML on the QueuedTask and added to the view. The returned
        // ID is recorded so ClearEdgeOverlay can remove the graphic later.
        var lineXml = await QueuedTask.Run(() => { return ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(lineGraphic); });
        int lineGraphicID = await _layoutView.AddOverlayGraphicAsync(lineXml, false);
        _edgeIDs.Add(lineGraphicID);

        int labelNumber = edgeNumber + 1;
        string labelString = labelNumber.ToString();

        // Centroid doesn't work for a polyline. Prefer midpoint, but go to
        // a nearest point if midpoint is not on the polyline.
        var pt = segLine.Points[0];
        // If Centroid throws, pt keeps the start point. If NearestPoint throws, pt keeps the
        // centroid. Either way the error is only traced.
        try
        {
          pt = GeometryEngine.Instance.Centroid(segLine);
          if (pt != null)
          {
            var nearestPoint = GeometryEngine.Instance.NearestPoint(segLine, pt);
            if (nearestPoint != null)
              pt = nearestPoint.Point;
          }
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine(ex.Message);
        }

        // If centroid returns null we place the label on the segmented line start point.
        if (pt==null)
          pt = segLine.Points[0];

        // The midpoint label is pushed toward the frame center. For example, an edge in the lower
        // left gets positive X and Y offsets.
        Quadrant quad = GetQuadrant(pt.Coordinate2D, frameShape);
        switch (quad)
        {
          case Quadrant.LowerLeft:
            labelSymbol.OffsetX = offset;
            labelSymbol.OffsetY = offset;
            break;
          case Quadrant.LowerRight:
            labelSymbol.OffsetX = -offset;
            labelSymbol.OffsetY = offset;
            break;
          case Quadrant.UpperLeft:
            labelSymbol.OffsetX = offset;
            labelSymbol.OffsetY = -offset;
            break;
          case Quadrant.UpperRight:
            labelSymbol.OffsetX = -offset;
            labelSymbol.OffsetY = -offset;
            break;
        }

        // The corner label at the start vertex is pushed outward, away from the frame center, so
        // it does not overlap the midpoint label.
        quad = GetQuadrant(segLine.Points[0].Coordinate2D, frameShape);
        switch (quad)
        {
          case Quadrant.LowerLeft:
            cornerLabelSymbol.OffsetX = -offset;
            cornerLabelSymbol.OffsetY = -offset;
            break;
          case Quadrant.LowerRight:
            cornerLabelSymbol.OffsetX = offset;
            cornerLabelSymbol.OffsetY = -offset;
            break;
          case Quadrant.UpperLeft:
            cornerLabelSymbol.OffsetX = -offset;
            cornerLabelSymbol.OffsetY = offset;
            break;
          case Quadrant.UpperRight:
            cornerLabelSymbol.OffsetX = offset;
            cornerLabelSymbol.OffsetY = offset;
            break;
        }

        // The same two symbol objects are mutated on each pass. Serializing each graphic before
        // the next pass captures that edge's own offsets.
        var leaderPoint = new CIMLeaderPoint[]
        {
          new CIMLeaderPoint { Point = pt }
        };
        var labelGraphic = new CIMTextGraphic
        {
          Text = labelString,
          Symbol = new CIMSymbolReference { Symbol = labelSymbol },
          Shape = pt,
          Leaders = leaderPoint
        };
        var labelXml = await QueuedTask.Run(() => { return ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(labelGraphic); });
        int labelGraphicID = await _layoutView.AddOverlayGraphicAsync(labelXml, false);
        _labelIDs.Add(labelGraphicID);

        var cornerLeaderPoint = new CIMLeaderPoint[]
        {
          new CIMLeaderPoint { Point = segLine.Points[0] }
        };
        var cornerLabelGraphic = new CIMTextGraphic
        {
          Text = labelString,
          Symbol = new CIMSymbolReference { Symbol = cornerLabelSymbol },
          Shape = segLine.Points[0],
          Leaders = cornerLeaderPoint
        };
        var cornerLabelXml = await QueuedTask.Run(() => { return ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(cornerLabelGraphic); });
        int cornerLabelGraphicID = await _layoutView.AddOverlayGraphicAsync(cornerLabelXml, false);
        _cornerLabelIDs.Add(cornerLabelGraphicID);

        edgeNumber++;
      }

      // Reached only after every edge is drawn. The earlier exits clear the flag themselves.
      _labeling = false;
    }

    #endregion Grid Lines

    /// <summary>
    /// Commits the UseMapClipShape value through the parent and returns its task.
    /// </summary>
    protected Task UpdateUseClipShape(bool useClipShape)
    {
      return _parent.CommitAsync("UseMapClipShape", useClipShape);
    }
  }
}
