/*
 * Holds the catenary curve form's settings: tolerance, maximum gap and minimum length, each with
 * its own unit from a list of six linear units, plus a maximum deviation angle and a
 * wind-correction flag. The constructor picks defaults from the active viewer map view's elevation
 * unit: a feet code gives the feet defaults with Feet for all three units, and anything else gives
 * the metric defaults with Meters. Each property raises change notification through SetProperty,
 * and ConvertToMeter turns a value in a chosen unit into meters.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// Pairs a LinearUnit with its display label; default(SimpleLinearUnit) has a null unit, which
  /// ConvertToMeter maps to 0.
  /// </summary>
  internal struct SimpleLinearUnit
  {
    internal LinearUnit unit { get; set; }
    public string displayName { get; set; }
    public SimpleLinearUnit(LinearUnit linearUnit, string name)
    {
      unit = linearUnit;
      displayName = name;
    }
  }

  /// <summary>
  /// View model for catenary curve parameter overlay form
  /// </summary>
  internal class CatenaryCurveOverlayViewModel : ViewModelBase
  {
    private double _tolerance;
    private double _maximumGap;
    private double _minimumLength;
    private double _maxDeviationAngle;
    /// <summary>
    /// Backing field of ApplyWindCorrection.
    /// </summary>
    private bool _applyWindDirection;
    private SimpleLinearUnit _selectedToleranceUnit;
    private SimpleLinearUnit _selectedMaximumGapUnit;
    private SimpleLinearUnit _selectedMinimumLengthUnit;
    private ObservableCollection<SimpleLinearUnit> _units;

    #region Constructor

    internal CatenaryCurveOverlayViewModel()
    {
      _units = new ObservableCollection<SimpleLinearUnit>();
      _applyWindDirection = LasSelectionConsts.Pipeline_ApplyWindCorrection_Default;

      // The order fixes the indexes used below: 0 is Meters and 4 is Feet.
      _units.Add(new SimpleLinearUnit(LinearUnit.Meters, LASLayerPropertiesRes.UnitMeters));
      _units.Add(new SimpleLinearUnit(LinearUnit.Decimeters, LASLayerPropertiesRes.UnitDecimeter));
      _units.Add(new SimpleLinearUnit(LinearUnit.Centimeters, LASLayerPropertiesRes.UnitCentimeter));
      _units.Add(new SimpleLinearUnit(LinearUnit.Yards, LASLayerPropertiesRes.UnitYard));
      _units.Add(new SimpleLinearUnit(LinearUnit.Feet, LASLayerPropertiesRes.UnitFeet));
      _units.Add(new SimpleLinearUnit(LinearUnit.Inches, LASLayerPropertiesRes.UnitInch));

      // With no active viewer pane or view, mapViewElevation is null, the PECode test is false and
      // the metric branch runs.
      var viewerPaneVM = FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel;
      var activeMapView = viewerPaneVM?.GetActiveView() as MapViewInternal;
      var mapViewElevation = activeMapView?.ElevationUnit;

      int index = 0;
      if (mapViewElevation?.PECode == LasSelectionConsts.LINEARUNIT_FT_PECODE)
      {
        index = 4; // index 4 is the owrldwide unit: Feet

        _tolerance = LasSelectionConsts.Pipeline_Tolerance_DefaultFt;
        _maximumGap = LasSelectionConsts.Pipeline_MaximumGap_DefaultFt;
        _minimumLength = LasSelectionConsts.Pipeline_MinimumLength_DefaultFt;
      }
      else
      {
        _tolerance = LasSelectionConsts.Pipeline_Tolerance_Default;
        _maximumGap = LasSelectionConsts.Pipeline_MaximumGap_Default;
        _minimumLength = LasSelectionConsts.Pipeline_MinimumLength_Default;
      }
      // The angle default is the same for both unit systems.
      _maxDeviationAngle = LasSelectionConsts.Pipeline_MaximumDeviationAngle_Default;
      // Set through the properties so the bound form gets change notifications; all three units
      // start as the same list entry.
      SelectedToleranceUnit = Units[index];
      SelectedMaximumGapUnit = Units[index];
      SelectedMinimumLengthUnit = Units[index];
    }

    #endregion Constructor

    #region Properties

    public ObservableCollection<SimpleLinearUnit> Units
    {
      get { return _units; }
      set { SetProperty(ref _units, value, () => Units); }
    }

    public SimpleLinearUnit SelectedToleranceUnit
    {
      get { return _selectedToleranceUnit; }
      set { SetProperty(ref _selectedToleranceUnit, value, () => SelectedToleranceUnit); }
    }

    public SimpleLinearUnit SelectedMinimumLengthUnit
    {
      get { return _selectedMinimumLengthUnit; }
      set { SetProperty(ref _selectedMinimumLengthUnit, value, () => SelectedMinimumLengthUnit); }
    }

    public SimpleLinearUnit SelectedMaximumGapUnit
    {
      get { return _selectedMaximumGapUnit; }
      set { SetProperty(ref _selectedMaximumGapUnit, value, () => SelectedMaximumGapUnit); }
    }

    public double Tolerance
    {
      get { return _tolerance; }
      set { SetProperty(ref _tolerance, value, () => Tolerance); }
    }

    public double MaximumGap
    {
      get { return _maximumGap; }
      set { SetProperty(ref _maximumGap, value, () => MaximumGap); }
    }

    public bool ApplyWindCorrection
    {
      get { return _applyWindDirection; }
      set { SetProperty(ref _applyWindDirection, value, () => ApplyWindCorrection); }
    }

    public double MaxDeviationAngle
    {
      get { return _maxDeviationAngle; }
      set { SetProperty(ref _maxDeviationAngle, value, () => MaxDeviationAngle); }
    }

    public double MinimumLength
    {
      get { return _minimumLength; }
      set { SetProperty(ref _minimumLength, value, () => MinimumLength); }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// For example, 10 with Feet selected returns 3.048.
    /// </summary>
    internal double ConvertToMeter(double value, SimpleLinearUnit fromUnit)
    {
      var linearUnit = fromUnit.unit;
      // A null unit, as in a default struct, yields 0 rather than a conversion.
      if (linearUnit == null)
        return 0;
      return linearUnit.ConvertToMeters(value);
    }

    #endregion Methods
  }
}
