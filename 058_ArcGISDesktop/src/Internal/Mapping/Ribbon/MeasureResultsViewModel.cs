using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The results panel of the measure tools on one map view: the measuring mode the active tool
  /// chose, the units and kind of measurement handed to the viewer, and the last measurement the
  /// viewer reported. One lives per view for as long as the tools run.
  /// </summary>
  internal class MeasureResultsViewModel : ViewModelBase
  {
    internal const string DistanceToolID = "esri_mapping_measureDistanceTool";
    internal const string AreaToolID = "esri_mapping_measureAreaTool";
    internal const string FeaturesToolID = "esri_mapping_measureFeaturesTool";
    internal const string VerticalToolID = "esri_mapping_measureVerticalTool";

    private MapViewInternal _mapView;
    private bool _isActive;
    private string _currentToolID = "";
    private MeasureType _measureType = MeasureType.Linear;
    private MeasurementType _measurementType = MeasurementType.Planar;
    private LinearDisplayUnit _linearUnit;
    private AreaDisplayUnit _areaUnit;
    private double _length;
    private double _length3D;
    private double _segmentLength;
    private double _verticalDifference;
    private double _area;

    public MeasureResultsViewModel(MapViewInternal mapView)
    {
      _mapView = mapView;
    }

    /// <summary>The view measured in (a pane's view can change while the tool is reused).</summary>
    internal void SetMapView(MapViewInternal mapView) => _mapView = mapView;

    /// <summary>The id of the measure tool whose mode is set; empty before any is.</summary>
    public string CurrentToolID
    {
      get => _currentToolID;
      private set => SetProperty(ref _currentToolID, value, () => CurrentToolID);
    }

    public MeasureType MeasureType
    {
      get => _measureType;
      private set => SetProperty(ref _measureType, value, () => MeasureType);
    }

    /// <summary>How lengths and areas are measured (planar by default).</summary>
    public MeasurementType MeasurementType
    {
      get => _measurementType;
      set => SetProperty(ref _measurementType, value, () => MeasurementType);
    }

    /// <summary>The unit lengths are measured in: the one chosen, else the map's default linear unit.</summary>
    public LinearDisplayUnit LinearUnit
    {
      get => _linearUnit ?? DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
      set => SetProperty(ref _linearUnit, value, () => LinearUnit);
    }

    /// <summary>The unit areas are measured in: the one chosen, else the map's default area unit.</summary>
    public AreaDisplayUnit AreaUnit
    {
      get => _areaUnit ?? DisplayUnitEnvironment.GetEnvironment.DefaultMapAreaUnit;
      set => SetProperty(ref _areaUnit, value, () => AreaUnit);
    }

    public LinearDisplayUnit GetInteractiveLinearDisplayUnit() => LinearUnit;

    public AreaDisplayUnit GetInteractiveAreaDisplayUnit() => AreaUnit;

    #region Modes

    public void SetDistanceMode() => SetMode(MeasureType.Linear, DistanceToolID);

    /// <summary>Distance measured in a 3D view, where the path floats above the ground.</summary>
    public void SetFloatingDistanceMode() => SetMode(MeasureType.LinearFloating, DistanceToolID);

    public void SetAreaMode() => SetMode(MeasureType.Areal, AreaToolID);

    public void SetFeatureMode() => SetMode(MeasureType.Feature, FeaturesToolID);

    public void SetVerticalMode() => SetMode(MeasureType.Vertical, VerticalToolID);

    private void SetMode(MeasureType measureType, string toolID)
    {
      if (MeasureType != measureType)
        ClearResults();
      MeasureType = measureType;
      CurrentToolID = toolID;
    }

    #endregion

    #region Results

    /// <summary>The length of the measured path (perimeter in the area mode).</summary>
    public double Length
    {
      get => _length;
      private set => SetProperty(ref _length, value, () => Length);
    }

    public double Length3D
    {
      get => _length3D;
      private set => SetProperty(ref _length3D, value, () => Length3D);
    }

    /// <summary>The length of the path's last segment.</summary>
    public double SegmentLength
    {
      get => _segmentLength;
      private set => SetProperty(ref _segmentLength, value, () => SegmentLength);
    }

    public double VerticalDifference
    {
      get => _verticalDifference;
      private set => SetProperty(ref _verticalDifference, value, () => VerticalDifference);
    }

    public double Area
    {
      get => _area;
      private set => SetProperty(ref _area, value, () => Area);
    }

    /// <summary>Whether the mode measures an area (the area result is shown).</summary>
    public bool IsAreaMode => MeasureType == MeasureType.Areal || MeasureType == MeasureType.Feature;

    public void ClearResults()
    {
      Length = 0;
      Length3D = 0;
      SegmentLength = 0;
      VerticalDifference = 0;
      Area = 0;
    }

    /// <summary>
    /// The viewer reported a measurement: the results are read from the view (nothing while the
    /// panel is inactive).
    /// </summary>
    internal Task ProcessMeasureNotification()
    {
      var mapView = _mapView;
      if (!_isActive || mapView == null)
        return Task.CompletedTask;

      var (length, length3D, verticalDifference) = mapView.GetMeasurementLength();
      Length = length;
      Length3D = length3D;
      VerticalDifference = verticalDifference;
      SegmentLength = mapView.GetMeasurementSegmentLength().Length;
      Area = IsAreaMode ? mapView.GetMeasurementArea() : 0;
      NotifyPropertyChanged(nameof(IsAreaMode));
      return Task.CompletedTask;
    }

    #endregion

    /// <summary>The tool started measuring in the view: the panel takes the viewer's reports.</summary>
    internal void Activate() => _isActive = true;

    /// <summary>The tool ended: the panel ignores reports until activated again; its mode is kept.</summary>
    internal void Deactivate() => _isActive = false;
  }
}
