using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Appearance section of one kind of grid component (lines, intersection points or ticks): the
  /// symbol the selected components share, shown while the selection holds only components of
  /// that kind. Values are collected in the sections' three steps (reset, each selected
  /// component's lines, finalize); a value the components do not share is shown blank.
  /// </summary>
  internal abstract class SymbolAppearancePanelSection : PanelSection
  {
    private readonly GridElementType[] _kinds;
    private CIMSymbolReference _symbol;
    private CIMSymbolReference _symbolVal;
    private bool _firstComponent = true;
    protected bool _initializing;

    protected SymbolAppearancePanelSection(GridPanelVMBase vm, params GridElementType[] kinds)
      : base(Properties.Resources.Appearance, vm)
    {
      _kinds = kinds;
      SymbolCmd = new RelayCommand(() => OnSymbol(), true);
    }

    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        if (SetProperty(ref _symbol, value, () => Symbol) && !_initializing)
          SetSymbolAsync(value);
      }
    }

    protected abstract void SetSymbolAsync(CIMSymbolReference value);

    /// <summary>The symbol of a component's line.</summary>
    protected virtual CIMSymbolReference SymbolOf(CIMGridLine line) => line.Symbol;

    public RelayCommand SymbolCmd { get; private set; }

    /// <summary>Points the element pane at the selected component's symbol.</summary>
    internal void OnSymbol()
    {
      _vm?.OnSymbolClicked("");
      RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(Symbol));
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      _initializing = true;
      var kinds = mgr.GetSelectedComponentTypes();
      Visible = kinds.Count == 1 && _kinds.Contains(kinds.First());
      _symbolVal = null;
      _firstComponent = true;
    }

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible || !_kinds.Contains(elementType))
        return;
      CIMSymbolReference symbol = SymbolOf(northing ?? easting);
      if (_firstComponent)
      {
        _symbolVal = symbol;
        _firstComponent = false;
        SetComponentValues(northing ?? easting, true);
        return;
      }
      if (symbol?.ToJson() != _symbolVal?.ToJson())
        _symbolVal = null;
      SetComponentValues(northing ?? easting, false);
    }

    /// <summary>Takes a kind's further values from a selected component's line (the first one, or one more).</summary>
    protected virtual void SetComponentValues(CIMGridLine line, bool first)
    {
    }

    internal override void FinalizeSectionValues()
    {
      if (!Visible)
        return;
      Symbol = _symbolVal;
      FinalizeValues();
      _initializing = false;
    }

    protected virtual void FinalizeValues()
    {
    }
  }

  /// <summary>The appearance of grid lines: their line symbol.</summary>
  internal class LineAppearancePanelSection : SymbolAppearancePanelSection
  {
    public LineAppearancePanelSection(GridPanelVMBase vm)
      : base(vm, GridElementType.Line, GridElementType.Gridline, GridElementType.GridLine, GridElementType.Normal,
          GridElementType.MajorDivision, GridElementType.MinorDivision)
    {
    }

    protected override void SetSymbolAsync(CIMSymbolReference value) => _vm?.SetLineSymbolAsync(value);
  }

  /// <summary>The appearance of grid intersection points: their point symbol.</summary>
  internal class PointAppearancePanelSection : SymbolAppearancePanelSection
  {
    public PointAppearancePanelSection(GridPanelVMBase vm)
      : base(vm, GridElementType.IntersectionPoint, GridElementType.Point)
    {
    }

    protected override void SetSymbolAsync(CIMSymbolReference value) => _vm?.SetPointSymbolAsync(value);
  }

  /// <summary>
  /// The appearance of grid ticks: their symbol, length and offset, read from a line's exterior
  /// ticks or, where it has none, from its first interior tick (as the grid panel writes them).
  /// </summary>
  internal class TickAppearancePanelSection : SymbolAppearancePanelSection
  {
    private double? _tickLength;
    private double? _tickOffset;
    private double? _lengthVal;
    private double? _offsetVal;

    public TickAppearancePanelSection(GridPanelVMBase vm)
      : base(vm, GridElementType.Tick, GridElementType.Ticks, GridElementType.MajorTick, GridElementType.Subtick,
          GridElementType.Interior)
    {
    }

    protected override void SetSymbolAsync(CIMSymbolReference value) => _vm?.SetTickSymbolAsync(value);

    public double? TickLength
    {
      get => _tickLength;
      set
      {
        if (SetProperty(ref _tickLength, value, () => TickLength) && !_initializing && value.HasValue)
          _vm?.SetTickLengthAsync(value.Value);
      }
    }

    public double? TickOffset
    {
      get => _tickOffset;
      set
      {
        if (SetProperty(ref _tickOffset, value, () => TickOffset) && !_initializing && value.HasValue)
          _vm?.SetTickOffsetAsync(value.Value);
      }
    }

    private static CIMTick TickOf(CIMGridLine line) => (CIMTick)line.FromTick ?? line.InteriorTicks?.FirstOrDefault();

    protected override void SetComponentValues(CIMGridLine line, bool first)
    {
      CIMTick tick = TickOf(line);
      if (first)
      {
        _lengthVal = tick?.Length;
        _offsetVal = tick?.Offset;
        return;
      }
      if (tick?.Length != _lengthVal)
        _lengthVal = null;
      if (tick?.Offset != _offsetVal)
        _offsetVal = null;
    }

    protected override void FinalizeValues()
    {
      TickLength = _lengthVal;
      TickOffset = _offsetVal;
    }
  }
}
