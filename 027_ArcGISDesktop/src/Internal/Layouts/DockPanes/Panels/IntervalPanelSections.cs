using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// A section that shows the intervals of the selected components' lines, one for the latitude
  /// (easting) lines and one for the longitude (northing) lines, blank where the components do
  /// not share it; it shows while every selected line has a pattern of that kind. An interval set
  /// is written to the lines of that orientation through the grid panel.
  /// </summary>
  internal abstract class PatternIntervalPanelSection : PanelSection
  {
    private double? _latitudeInterval;
    private double? _longitudeInterval;
    private double? _latitudeVal;
    private double? _longitudeVal;
    private bool _firstComponent = true;
    private bool _initializing;

    protected PatternIntervalPanelSection(string caption, GridPanelVMBase vm) : base(caption, vm)
    {
    }

    /// <summary>The pattern of a line that the section shows, or null.</summary>
    protected abstract CIMGridPattern PatternOf(CIMGridLine line);

    protected abstract Task SetIntervalAsync(double interval, bool isLatitude);

    public double? LatitudeInterval
    {
      get => _latitudeInterval;
      set
      {
        if (SetProperty(ref _latitudeInterval, value, () => LatitudeInterval) && !_initializing && value.HasValue)
          SetIntervalAsync(value.Value, true);
      }
    }

    public double? LongitudeInterval
    {
      get => _longitudeInterval;
      set
      {
        if (SetProperty(ref _longitudeInterval, value, () => LongitudeInterval) && !_initializing && value.HasValue)
          SetIntervalAsync(value.Value, false);
      }
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      _initializing = true;
      var lines = mgr.GridLines.ToArray();
      var selected = mgr.SelectedGridLines();
      Visible = selected.Count > 0 && selected.All(i => PatternOf(lines[i]) != null);
      _latitudeVal = _longitudeVal = null;
      _firstComponent = true;
    }

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible)
        return;
      double? longitude = northing == null ? null : PatternOf(northing)?.Interval;
      double? latitude = easting == null ? null : PatternOf(easting)?.Interval;
      if (_firstComponent)
      {
        _longitudeVal = longitude;
        _latitudeVal = latitude;
        _firstComponent = false;
        return;
      }
      if (longitude != _longitudeVal)
        _longitudeVal = null;
      if (latitude != _latitudeVal)
        _latitudeVal = null;
    }

    internal override void FinalizeSectionValues()
    {
      if (!Visible)
        return;
      LatitudeInterval = _latitudeVal;
      LongitudeInterval = _longitudeVal;
      _initializing = false;
    }
  }

  /// <summary>The intervals of the selected components' lines (their patterns).</summary>
  internal class IntervalPanelSection : PatternIntervalPanelSection
  {
    public IntervalPanelSection(GridPanelVMBase vm) : base(Properties.Resources.Interval, vm)
    {
    }

    protected override CIMGridPattern PatternOf(CIMGridLine line) => line.Pattern;

    protected override Task SetIntervalAsync(double interval, bool isLatitude) => _vm.SetIntervalAsync(interval, isLatitude);
  }

  /// <summary>The intervals of the selected components' interior ticks (the first interior tick's pattern).</summary>
  internal class InteriorTickIntervalPanelSection : PatternIntervalPanelSection
  {
    public InteriorTickIntervalPanelSection(GridPanelVMBase vm) : base(Properties.Resources.TickInterval, vm)
    {
    }

    protected override CIMGridPattern PatternOf(CIMGridLine line) => line.InteriorTicks?.FirstOrDefault()?.Pattern;

    protected override Task SetIntervalAsync(double interval, bool isLatitude) => _vm.SetInteriorTickIntervalAsync(interval, isLatitude);
  }
}
