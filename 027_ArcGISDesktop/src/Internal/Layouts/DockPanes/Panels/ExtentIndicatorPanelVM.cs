using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  #region ExtentIndicatorPanelVM DockPane View Model
  internal class ExtentIndicatorPanelVM : ElementPartPanelVMBase, IDataErrorInfo
  {
    #region Private Fields
    private string _originalName = null;
    private bool _isShapeTypeEnabled = false;
    private string _sourceMapFrame = null;
    private string _name = null;
    private bool? _isVisible = null;
    private bool? _symbolizeExterior = null;
    private bool? _avoidLabelConflict = null;
    private double? _collapseSize = null;
    private ExtentIndicatorType? _shapeType = null;
    private LeaderType? _leaderType = null;
    #endregion

    #region Internal
    internal override void Create()
    {
      NameCmd = new RelayCommand(() => OnName());

      DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(
        109016,
        DisplayUnitType.Page);
      var unit = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;

      // Map series refreshes change which options are enabled, so the panel listens for them.
      LayoutEvent.Subscribe(OnLayoutEvent);
    }

    internal override void Dispose()
    {
      // Unsubscribe so the layout event no longer reaches a disposed panel.
      LayoutEvent.Unsubscribe(OnLayoutEvent);
      if (NameCmd != null)
      {
        // Disconnect before dropping the command so it releases its handler.
        NameCmd.Disconnect();
        NameCmd = null;
      }
    }

    private void OnLayoutEvent(LayoutEventArgs args)
    {
      if (args?.Hint == LayoutEventHint.MapSeriesRefreshed)
      {
        NotifyPropertyChanged("IsMapSeriesEnabled");
        NotifyPropertyChanged("IsLeaderEnabled");
        NotifyPropertyChanged("SourceMapFrameExclusions");
        // A refresh can change which frame drives the series. Re-check the self-reference and save
        // any forced shape type.
        ValidateSelfReference(true);
      }
    }
    #endregion

    #region Protected
    protected override object[] SelectedParts
    {
      get
      {
        // Only extent indicator parts of the layout's selection are edited here. Without a layout
        // there are none.
        Layout layout = _container as Layout;
        return layout?.SelectedElementParts?.OfType<CIMExtentIndicator>().ToArray();
      }
    }
    #endregion

    #region ElementPartPanelVMBase Implementation
    internal override string Caption
    {
      get { return Resources.ExtentIndicatorOptions; }
    }

    internal async override Task Query()
    {
      if (_elements != null && _elements.Length >= 1)
      {
        Layout layout = _container as Layout;
        var indicators = layout?.SelectedElementParts?.OfType<CIMExtentIndicator>();
        // True only when exactly one extent indicator part is selected.
        SingleSelection = (indicators != null && indicators.Count() == 1);

        NotifyPropertyChanged("SingleSelection");

        Name = InitialValue<string>("Name", null);
        NotifyPropertyChanged("Name");
        // Snapshot of the loaded name, used as the baseline for uniqueness checks.
        _originalName = Name;

        _isVisible = InitialValue<bool?>("IsVisible", null);
        NotifyPropertyChanged("IsVisible");
        _symbolizeExterior = InitialValue<bool?>("SymbolizeExterior", null);
        NotifyPropertyChanged("SymbolizeExterior");
        _avoidLabelConflict = InitialValue<bool?>("AvoidLabelConflict", null);
        NotifyPropertyChanged("AvoidLabelConflict");
        _avoidLabelConflict = false;  //doesn't apply
        _collapseSize = InitialValue<double?>("CollapseSize", null);
        NotifyPropertyChanged("CollapseSize");
        _leaderType = InitialValue<LeaderType?>("LeaderType", null);
        NotifyPropertyChanged("LeaderType");
        NotifyPropertyChanged("IsLineLeaderSymbolVisible");
        NotifyPropertyChanged("IsPolygonLeaderSymbolVisible");
        _shapeType = InitialValue<ExtentIndicatorType?>("ExtentIndicatorType", null);
        NotifyPropertyChanged("ShapeType");
        _sourceMapFrame = InitialValue<string>("SourceMapFrame", null);
        NotifyPropertyChanged("SourceMapFrameExclusions");
        NotifyPropertyChanged("SourceMapFrame");
        NotifyPropertyChanged("IsMapSeriesEnabled");
        NotifyPropertyChanged("IsLeaderEnabled");
        // Only load here. Committing during Query would turn opening the panel into an edit.
        ValidateSelfReference(false);
      }
      await base.Query();
    }

    #endregion

    #region Map Series Dependency
    // True when single element selected AND map series enabled AND element is the map series map frame
    private bool IsMapSeriesMapFrame
    {
      get
      {
        //can't be a map series map frame if no map series enabled
        if (!MapSeries.IsDefined(MapSeriesType.SpatialSeries))
          return false;
        //or selection criteria not satisfied
        if (_elements == null || _elements.Length != 1)
          return false;
        MapFrame mf = _elements[0] as MapFrame;
        if (mf == null)
          return false;
        // Frames are matched by name, not by reference.
        return mf.Name == (_container as Layout)?.MapSeries?.MapFrame?.Name;
      }
    }

    /// <summary>
    /// Runs after every load and every map series refresh. When the selected frame draws its own
    /// extent and also drives the map series, the shape type is forced to Rectangle and its
    /// editor is disabled. In every other case the editor is left enabled.
    /// </summary>
    private async void ValidateSelfReference(bool doCommit = true)
    {
      _isShapeTypeEnabled = true;
      if (_sourceMapFrame == (_elements?.FirstOrDefault() as MapFrame)?.Name
          && IsMapSeriesMapFrame)
      {
          // Commit only when the value actually changes. A frame already set to Rectangle
          // costs no edit operation.
          if (_shapeType != ExtentIndicatorType.Rectangle)
          {
            _shapeType = ExtentIndicatorType.Rectangle;
            NotifyPropertyChanged("ShapeType");
            // Query passes false because it has only read the values, so nothing needs saving. A
            // map series refresh passes true, so the forced shape type is stored.
            if(doCommit)
              await CommitAsync(Resources.OperationUpdateExtentIndicators, false);
          }

        _isShapeTypeEnabled = false;
      }
      NotifyPropertyChanged("IsShapeTypeEnabled");
    }

    //ShapeTypeEnabled - disabled if Self Referential and IsMapSeriesMapFrame
    public bool IsShapeTypeEnabled
    {
      get { return _isShapeTypeEnabled; }
      set
      {
        SetProperty(ref _isShapeTypeEnabled, value, () => IsShapeTypeEnabled);
      }
    }

    // If this frame is the map series frame, nothing is excluded from SourceMapFrame;
    // otherwise a single selected map frame excludes itself.
    public ObservableCollection<string> SourceMapFrameExclusions
    {
      get
      {
        // The series frame may pick itself as its source, so nothing is excluded.
        if (IsMapSeriesMapFrame)
          return null; //don't restrict anything
        if (_elements == null || _elements.Length < 1)
          return null;

        //exclude a self-reference if single selection
        if (_elements.Length == 1 && (_elements[0] is MapFrame))
          return new ObservableCollection<string>() { _elements[0].Name };
        return null;
      }
    }

    //SourceMapFrame - combobox value - if single element select is a MapFrame, name should cannot be self-referential
    //so if source mapframe name is being set to that of the single element, it should be immediately disallowed/reset.
    public string SourceMapFrame
    {
      get { return _sourceMapFrame; }
      set
      {
        SetSourceMapFrameAsync(value);
      }
    }
    internal Task SetSourceMapFrameAsync(string value)
    {
      // A null value, as a mixed selection gives, or an unchanged value writes nothing and commits
      // nothing.
      if (value == _sourceMapFrame || value == null)
        return Task.FromResult(0);

      // This entry stands for whichever frame drives the series, not a frame name. It is replaced
      // by the series frame's actual name, and the shape type is locked to Rectangle in the
      // same commit.
      if (value == Resources.MapSeriesMapFrame)
      {
        //extent indicator options are locked - in addition to setting sourcemapframe to source frame name,
        //  we're also forcing extentindicatortype to Rectangle
        WriteValue<string>("SourceMapFrame", (_container as Layout)?.MapSeries.MapFrame?.Name);
        WriteValue<ExtentIndicatorType>("ExtentIndicatorType", ExtentIndicatorType.Rectangle);
      }
      else
        WriteValue<string>("SourceMapFrame", value);
      NotifyPropertyChanged("SourceMapFrame");
      return CommitAsync(Resources.OperationUpdateExtentIndicators, false);
    }
    #endregion

    public string Name
    {
      get { return _name; }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }

    public RelayCommand NameCmd { get; private set; }
    internal void OnName()
    {
      OnNameAsync();
    }

    internal async Task OnNameAsync()
    {
      // The indexer returns the validation message for Name. Commit only when there is none.
      if (string.IsNullOrEmpty(this["Name"]))
      {
        await CommitAsync("Name", this._name, Resources.OperationUpdateExtentIndicators);
        // Move the baseline so the next uniqueness check compares against the stored name.
        _originalName = _name;
      }
    }

    public bool IsMapSeriesEnabled
    {
      get
      {
        if (!MapSeries.IsDefined(MapSeriesType.SpatialSeries))
          return false;
        // True only when a spatial map series exists and this indicator's source is the series
        // frame.
        return (_container as Layout)?.MapSeries?.MapFrame?.Name == _sourceMapFrame;
      }
    }

    public bool IsLeaderEnabled
    {
      get
      {
        if (!MapSeries.IsDefined(MapSeriesType.SpatialSeries))
          return true;
        // Leaders are disabled when the selected element is the series frame, and always enabled
        // when there is no spatial series.
        return _elements?.FirstOrDefault()?.Name != (_container as Layout)?.MapSeries?.MapFrame?.Name;
      }
    }

    public bool SingleSelection { get; private set; }

    public bool? IsVisible
    {
      get { return _isVisible; }
      set
      {
        SetIsVisibleAsync(value);
      }
    }

    internal Task SetIsVisibleAsync(bool? value)
    {
      // A null value means the selection holds mixed values and is ignored. SetProperty returns
      // false when the value is unchanged, so there is no commit then.
      if (value.HasValue
        && SetProperty(ref _isVisible, value, () => IsVisible))
        return CommitAsync("IsVisible", value.Value, Resources.OperationUpdateExtentIndicators);
      return Task.FromResult(0);
    }

    public bool? SymbolizeExterior
    {
      get { return _symbolizeExterior; }
      set
      {
        SetSymbolizeExteriorAsync(value);
      }
    }

    internal Task SetSymbolizeExteriorAsync(bool? value)
    {
      if (value.HasValue
          && SetProperty(ref _symbolizeExterior, value, () => SymbolizeExterior))
        return CommitAsync("SymbolizeExterior", value.Value, Resources.OperationUpdateExtentIndicators);

      return Task.FromResult(0);
    }

    public bool? AvoidLabelConflict
    {
      get { return _avoidLabelConflict; }
      set
      {
        SetAvoidLabelConflictAsync(value);
      }
    }
    internal Task SetAvoidLabelConflictAsync(bool? value)
    {
      if (value.HasValue
          && SetProperty(ref _avoidLabelConflict, value, () => AvoidLabelConflict))
        return CommitAsync("AvoidLabelConflict", value.Value, Resources.OperationUpdateExtentIndicators);

      return Task.FromResult(0);
    }
    public double? CollapseSize
    {
      get { return _collapseSize; }
      set
      {
        SetCollapseSizeAsync(value);
      }
    }
    internal Task SetCollapseSizeAsync(double? value)
    {
      if (value.HasValue
        && SetProperty(ref _collapseSize, value, () => CollapseSize))
        return CommitAsync("CollapseSize", value.Value, Resources.OperationUpdateExtentIndicators);
      return Task.FromResult(0);
    }
    public ExtentIndicatorType? ShapeType
    {
      get { return _shapeType; }
      set
      {
        SetShapeTypeAsync(value);
      }
    }
    internal Task SetShapeTypeAsync(ExtentIndicatorType? value)
    {
      if (value.HasValue
        && SetProperty(ref _shapeType, value, () => ShapeType))
        return CommitAsync("ExtentIndicatorType", value.Value, Resources.OperationUpdateExtentIndicators);
      return Task.FromResult(0);
    }
    public LeaderType? LeaderType
    {
      get { return _leaderType; }
      set
      {
        SetLeaderTypeAsync(value);
      }
    }
    internal Task SetLeaderTypeAsync(LeaderType? value)
    {
      // The leader change goes through UpdateLeaderAsync so the symbol visibility flags refresh
      // after the write.
      if (value.HasValue
        && SetProperty(ref _leaderType, value, () => LeaderType))

        return UpdateLeaderAsync(_leaderType.Value);

      return Task.FromResult(0);
    }

    private async Task UpdateLeaderAsync(LeaderType leaderType)
    {
      WriteValue<LeaderType>("LeaderType", leaderType);
      await CommitAsync(Resources.OperationUpdateExtentIndicators, false);
      // Raised after the commit so the symbol editors follow the stored leader type.
      NotifyPropertyChanged("IsLineLeaderSymbolVisible");
      NotifyPropertyChanged("IsPolygonLeaderSymbolVisible");
    }

    public bool IsPolygonLeaderSymbolVisible
    {
      get {
        // With no single leader type, as in a mixed selection, neither leader symbol editor is
        // shown.
        if (!_leaderType.HasValue)
          return false;
        // Leader types drawn against a polygon border use the polygon leader symbol.
        var polyShapes = new HashSet<LeaderType> { ArcGIS.Core.CIM.LeaderType.PointToPolyBorder, ArcGIS.Core.CIM.LeaderType.PolyBorderToPoly, ArcGIS.Core.CIM.LeaderType.Poly2PolyCorner, ArcGIS.Core.CIM.LeaderType.PolyBorderToPoly };
        if (polyShapes.Contains(_leaderType.Value))
          return true;
        return false;
      }
    }

    public bool IsLineLeaderSymbolVisible
    {
      get {
        if (!_leaderType.HasValue)
          return false;
        // Line and point leader types use the line leader symbol. Types in neither set show no
        // symbol editor.
        var normalShapes = new HashSet<LeaderType>() { ArcGIS.Core.CIM.LeaderType.Normal2Line, ArcGIS.Core.CIM.LeaderType.NormalArrow, ArcGIS.Core.CIM.LeaderType.Normal2Point };
        if (normalShapes.Contains(_leaderType.Value))
          return true;
        return false;
      }
    }

    /// <summary>
    /// Validation Errors
    /// </summary>
    protected override string ValidateProperty(string propertyName)
    {
      MapFrame mapFrame = (_container as IElementContainerInternal)?.SelectedElement as MapFrame;
      Layout layout = _container as Layout;
      var selectedParts = layout?.SelectedElementParts?.OfType<CIMExtentIndicator>();
      // Errors are reported only when one indicator on one map frame is selected. Any other
      // selection validates as clean.
      if (mapFrame == null || selectedParts == null || selectedParts.Count() != 1)
        return null;

      //Name
      //must unique within given map frame - case insensitive - excludes this extent indicator
      //must uniquewithin given map frame scale bar - case insensitive - excludes this extent indicator
      if (propertyName == "Name")
      {
        if (DataErrorUtil.IsBlank(Name))
          return Resources.ExtentIndicatorEmptyName;

        // Trimmed before comparing, so " A" and "A" count as the same name.
        var newName = Name.Trim();
        // An unchanged name skips the uniqueness scan, so keeping one's own name is never flagged.
        if (_originalName != newName)
        {
          foreach (CIMExtentIndicator existingIndicator in mapFrame.CIMMapFrame?.ExtentIndicators)
          {
            // The selected indicator is skipped, so it never clashes with itself. The match
            // ignores case on the trimmed text.
            if (!selectedParts.Contains(existingIndicator) && string.Equals(existingIndicator.Name, newName, StringComparison.OrdinalIgnoreCase))
              return Resources.ExtentIndicatorUniqueName;
          }
        }
      }
      return null;
    }
  }

  #endregion
}
