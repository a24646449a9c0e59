/*
 * A view model for a properties panel that edits the settings of one or more selected profile
 * frame layout elements. Query reads each setting from the CIM definitions of the selection, keeps
 * it in a backing field and raises a change notification; for the grid, runway and terrain values
 * it uses GetValue or GetTerrainValue, which fall back to a default unless every selected element
 * agrees. The scales are loaded last through InitScales on the queued task. Property setters write
 * a changed value into every selected element, under the "Grid", "Runway" or "Terrain" sub-object
 * or on the element itself, and then start CommitAsync with the profile frame update operation
 * name. Terrain display options are exposed as list indexes, and changing one also recomputes the
 * pair of symbol-visibility flags tied to it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Aviation.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System;
using System.Threading.Tasks;
using Unit = ArcGIS.Core.Geometry.Unit;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class ProfileFrameSymbologyPanelVM : GeneralPanelVM
  {
    #region private properties
    /// <summary>
    /// Scale value together with the PE code of its display unit; InitScales fills it and the
    /// HorizontalScale setter writes it back to the grid.
    /// </summary>
    private MultiUnitValue _horizontalScale;
    private MultiUnitValue _verticalScale;

    private bool _isCurved;
    private bool _isRelativeToRunway;
    /// <summary>
    /// The nullable fields below hold null when the selected elements disagree or a value cannot be
    /// read, because Query loads them through GetValue with a null default.
    /// </summary>
    private bool? _autoGridExtent;
    private double? _yMin;
    private double? _yMax;
    private int? _subDivisionsX;
    private int? _subDivisionsY;
    private bool? _showEntireCurvedApproach;
    private double? _xMax;
    private int? _intervalMeters;
    private int? _intervalFeet;
    private bool _UseLeftEndAsReference;
    private bool? _showAbsoluteHorizontalScale;
    private bool? _runwayObstacleDisplay;
    private double? _elevationChangeThreshold;
    private int? _precision;
    /// <summary>
    /// Scale setters write to the CIM only while this is true; Query sets it again after loading
    /// finishes.
    /// </summary>
    private bool _loaded = true;
    private bool? _showOutline;
    /// <summary>
    /// The visibility flags start true and the display option indexes start at -1 until Query reads
    /// the real terrain display options.
    /// </summary>
    private bool _showMaxAllTerrainSymbol = true;
    private bool _showMaxPenetratingTerrainSymbol = true;
    private int _maxDisplayOptionIndex = -1;
    private bool _showMinAllTerrainSymbol = true;
    private bool _showMinPenetratingTerrainSymbol = true;
    private int _MinDisplayOptionIndex = -1;
    private bool _showCenterLineAllTerrainSymbol = true;
    private bool _showCenterLinePenetratingTerrainSymbol = true;
    private int _CenterLineDisplayOptionIndex = -1;
    #endregion

    #region override
    internal override void Create()
    {
      base.Create();
    }
    /// <summary>
    /// Evaluated on every read through LicenseUtil with the airport and aviation charting license
    /// codes.
    /// </summary>
    public bool IsLicensed
    {
      get
      {
        return LicenseUtil.IsLicensed(LicenseCode.airport, LicenseCode.aviationcharting);
      }
    }

    internal override void Dispose()
    {
    }

    /// <summary>
    /// Reads both scales and their units inside QueuedTask.Run and assigns the backing fields
    /// directly, not through the setters, so loading never writes back or commits.
    /// </summary>
    private async Task InitScales()
    {
      await QueuedTask.Run(() =>
      {
        var hScale = GetValue<double?, CIMProfileGrid>("Grid", "HorizontalScale", null);
        var vScale = GetValue<double?, CIMProfileGrid>("Grid", "VerticalScale", null);
        // The PE code stays 0 when the unit cannot be read or no display unit matches its factory
        // code.
        int peCode = 0;
        LinearUnit hUnit = GetValue<LinearUnit, CIMProfileGrid>("Grid", "HorizontalScaleUnits", null);
        if (hUnit != null)
        {
          var hUnitDisplayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(hUnit.FactoryCode);
          if (hUnitDisplayUnit != null)
            peCode = hUnitDisplayUnit.PECode;

        }
        // A null scale, which is what GetValue returns when elements disagree, becomes 0; for
        // example selected scales of 5000 and 5000 give Value 5000, while 5000 and 2500 give Value
        // 0.
        _horizontalScale = new MultiUnitValue { Value = !hScale.HasValue || !hScale.HasValue ? 0 : hScale.Value, UnitType = UnitType.Linear, PECode = peCode };

        // Reset so that a missing vertical unit does not inherit the horizontal unit's PE code.
        peCode = 0;
        LinearUnit vUnit = GetValue<LinearUnit, CIMProfileGrid>("Grid", "VerticalScaleUnits", null);
        if (vUnit != null)
        {
          var vUnitDisplayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(vUnit.FactoryCode);
          if (vUnitDisplayUnit != null)
            peCode = vUnitDisplayUnit.PECode;
        }
        _verticalScale = new MultiUnitValue { Value = !vScale.HasValue || !vScale.HasValue ? 0 : vScale.Value, UnitType = UnitType.Linear, PECode = peCode };
      });
      // Raised after the queued work has finished, so bindings read both fields already set.
      NotifyPropertyChanged("HorizontalScale");
      NotifyPropertyChanged("VerticalScale");
    }
    public MultiUnitValue HorizontalScale
    {
      get
      {
        return _horizontalScale;
      }
      set
      {
        // The write and the commit happen only when SetProperty reports a change and loading has
        // completed.
        if (SetProperty(ref _horizontalScale, value, () => HorizontalScale) && _loaded)
        {
          // The unit and the value are written to every selected element's grid first, and
          // CommitScale then starts the commit.
          WriteScale(_horizontalScale, "Grid", "HorizontalScaleUnits", "HorizontalScale");
          CommitScale();
        }
      }
    }
    public MultiUnitValue VerticalScale
    {
      get
      {
        return _verticalScale;
      }
      set
      {
        if (SetProperty(ref _verticalScale, value, () => VerticalScale) && _loaded)
        {
          WriteScale(_verticalScale, "Grid", "VerticalScaleUnits", "VerticalScale");
          CommitScale();
        }
      }
    }

    /// <summary>
    /// Converts the display unit's linear unit to a core Unit; with no display unit, a null unit is
    /// written. The unit is set before the scale value, and SetValue applies both to every selected
    /// element.
    /// </summary>
    private Task WriteScale(MultiUnitValue value, string sObjectName, string unitPropName, string scalePropName)
    {
      return QueuedTask.Run(() =>
      {
        var displayUnit = value.LinearDisplayUnit;
        Unit unit = displayUnit != null ? ((ArcGIS.Core.Internal.CIM.Unit)displayUnit.LinearUnit).ToCoreUnit() : null;
        SetValue<Unit, CIMProfileGrid>(sObjectName, unitPropName, unit);
        SetValue<double, CIMProfileGrid>(sObjectName, scalePropName, value.Value);
      });
    }

    /// <summary>
    /// An async void wrapper, so property setters, which cannot await, can start the commit.
    /// </summary>
    private async void CommitScale()
    {
      await CommitAsync(Resources.OperationUpdateProfileFrame, false);
    }

    /// <summary>
    /// This method should query the selected element(s) to
    /// determine the common set of properties this panel will be working with
    /// as well as the initial state (value of the properties the controls are bound to)
    /// </summary>
    internal override async Task Query()
    {
      // With no selection or no view the method returns without raising any notification, and the
      // fields keep their earlier values.
      if (_elements == null || _elements.Length < 1)
        return;

      if (_view == null)
        return;


      // The frame type and style are reduced to booleans; for example a Curved_Approach type makes
      // IsCurved true, and any other type makes it false.
      var frameType = InitialValue("ProfileType", ProfileFrameType.Approach_Departure);
      _isCurved = frameType == ProfileFrameType.Curved_Approach;
      NotifyPropertyChanged("IsCurved");

      var frameStyle = InitialValue("ProfileStyle", ProfileFrameStyle.Absolute);
      _isRelativeToRunway = frameStyle == ProfileFrameStyle.Relative_to_Runway;
      NotifyPropertyChanged("IsRelativeToRunway");

      _UseLeftEndAsReference = InitialValue("RunwayEndLeftAsReference", true);
      NotifyPropertyChanged("UseLeftEndAsReference");
      // From here on, each grid value is null unless all selected elements hold the same value.
      _autoGridExtent = GetValue<bool?, CIMProfileGrid>("Grid", "AutoGridExtent", null);
      NotifyPropertyChanged("AutoGridExtent");
      _yMin = GetValue<double?, CIMProfileGrid>("Grid", "YMin", null);
      NotifyPropertyChanged("YMin");

      _yMax = GetValue<double?, CIMProfileGrid>("Grid", "YMax", null);
      NotifyPropertyChanged("YMax");

      _subDivisionsX = GetValue<int?, CIMProfileGrid>("Grid", "SubDivisionsX", null);
      NotifyPropertyChanged("SubDivisionsX");

      _subDivisionsY = GetValue<int?, CIMProfileGrid>("Grid", "SubDivisionsY", null);
      NotifyPropertyChanged("SubDivisionsY");

      _showEntireCurvedApproach = GetValue<bool?, CIMProfileGrid>("Grid", "ShowEntireApproach", null);
      NotifyPropertyChanged("ShowEntireCurvedApproach");

      _xMax = GetValue<double?, CIMProfileGrid>("Grid", "XMax", null);
      NotifyPropertyChanged("XMax");

      _intervalMeters = GetValue<int?, CIMProfileGrid>("Grid", "VerticalIntervalInMeters", null);
      NotifyPropertyChanged("IntervalMeters");

      _intervalFeet = GetValue<int?, CIMProfileGrid>("Grid", "VerticalIntervalInFeet", null);
      NotifyPropertyChanged("IntervalFeet");

      _showAbsoluteHorizontalScale = GetValue<bool?, CIMProfileGrid>("Grid", "ShowAbsoluteHorizontalScale", null);
      NotifyPropertyChanged("ShowAbsoluteHorizontalScale");

      _runwayObstacleDisplay = GetValue<bool?, CIMProfileGrid>("Grid", "RunwayObstacleDisplay", null);
      NotifyPropertyChanged("RunwayObstacleDisplay");

      // These two values come from the "Runway" sub-object rather than from the grid.
      _elevationChangeThreshold = GetValue<double?, CIMProfileRunway>("Runway", "ElevationChangeThreshold", null);
      NotifyPropertyChanged("ElevationChangeThreshold");

      _precision = GetValue<int?, CIMProfileRunway>("Runway", "Precision", null);
      NotifyPropertyChanged("Precision");

      _showOutline = GetValue<bool?, CIMProfileTerrain>("Terrain", "ShowOutline", null);
      NotifyPropertyChanged("ShowOutline");

      // The option falls back to All when elements disagree. All sets only the "all" flag,
      // Penetrating sets only the "penetrating" flag, and AllAndPenetrating sets both, which
      // matches what GetDisplayVisibility computes.
      ProfileTerrainDisplayOption terrain = GetTerrainValue("MaxTerrain", "DisplayOption", ProfileTerrainDisplayOption.All);
      _maxDisplayOptionIndex = GetDisplayOptionIndex(terrain);
      NotifyPropertyChanged("MaxDisplayOptionIndex");
      _showMaxAllTerrainSymbol = (terrain == ProfileTerrainDisplayOption.All || terrain == ProfileTerrainDisplayOption.AllAndPenetrating);
      _showMaxPenetratingTerrainSymbol = (terrain == ProfileTerrainDisplayOption.AllAndPenetrating || terrain == ProfileTerrainDisplayOption.Penetrating);
      NotifyPropertyChanged("ShowMaxAllTerrainSymbol");
      NotifyPropertyChanged("ShowMaxPenetratingTerrainSymbol");

      // The same derivation as above for the minimum terrain display.
      ProfileTerrainDisplayOption minTerrain = GetTerrainValue("MinTerrain", "DisplayOption", ProfileTerrainDisplayOption.All);
      _MinDisplayOptionIndex = GetDisplayOptionIndex(minTerrain);
      NotifyPropertyChanged("MinDisplayOptionIndex");
      _showMinAllTerrainSymbol = (minTerrain == ProfileTerrainDisplayOption.All || minTerrain == ProfileTerrainDisplayOption.AllAndPenetrating);
      _showMinPenetratingTerrainSymbol = (minTerrain == ProfileTerrainDisplayOption.AllAndPenetrating || minTerrain == ProfileTerrainDisplayOption.Penetrating);
      NotifyPropertyChanged("ShowMinAllTerrainSymbol");
      NotifyPropertyChanged("ShowMinPenetratingTerrainSymbol");

      // The same derivation as above for the center line terrain display.
      ProfileTerrainDisplayOption CenterLineTerrain = GetTerrainValue("CenterLineTerrain", "DisplayOption", ProfileTerrainDisplayOption.All);
      _CenterLineDisplayOptionIndex = GetDisplayOptionIndex(CenterLineTerrain);
      NotifyPropertyChanged("CenterLineDisplayOptionIndex");
      _showCenterLineAllTerrainSymbol = (CenterLineTerrain == ProfileTerrainDisplayOption.All || CenterLineTerrain == ProfileTerrainDisplayOption.AllAndPenetrating);
      _showCenterLinePenetratingTerrainSymbol = (CenterLineTerrain == ProfileTerrainDisplayOption.AllAndPenetrating || CenterLineTerrain == ProfileTerrainDisplayOption.Penetrating);
      NotifyPropertyChanged("ShowCenterLineAllTerrainSymbol");
      NotifyPropertyChanged("ShowCenterLinePenetratingTerrainSymbol");

      // The scales load after every other field; _loaded is set only after both the scales and the
      // base query have completed.
      await InitScales();
      await base.Query();
      _loaded = true;
    }

    internal override string Caption
    {
      get { return AviationRes.ProfileOptions; }
    }
    #endregion

    #region Profile Properties
    /// <summary>
    /// The setter assigns without raising a notification; Query is the place that notifies for this
    /// property.
    /// </summary>
    public bool IsCurved
    {
      get
      {
        return _isCurved;
      }
      set
      {
        _isCurved = value;
      }
    }

    public bool IsRelativeToRunway
    {
      get
      {
        return _isRelativeToRunway;
      }
      set
      {
        _isRelativeToRunway = value;
      }
    }

    /// <summary>
    /// A null value, such as a tri-state control's mixed state, is ignored, so neither the field
    /// nor the CIM changes.
    /// </summary>
    public bool? AutoGridExtent
    {
      get { return _autoGridExtent; }
      set
      {
        if (value.HasValue)
        {
          if (SetProperty(ref _autoGridExtent, value, () => AutoGridExtent))
          {
            this.CommitValue<bool, CIMProfileGrid>(_autoGridExtent.Value, "Grid", "AutoGridExtent");
          }
        }
      }
    }

    public double? YMin
    {
      get
      {
        return _yMin;
      }

      // Accepted only when YMax has a value and the new value is non-null and strictly below it.
      // With YMax 1000, 1000 is rejected and 999 is committed; a rejected value raises no
      // notification.
      set
      {
        var uiYMax = YMax;
        if (uiYMax.HasValue)
        {
          var uiValue = value;
          var db = YMax.Value;
          if (uiValue < db && uiValue != null)
          {
            if (SetProperty(ref _yMin, value, () => YMin))
            {
              this.CommitValue<double, CIMProfileGrid>(_yMin.Value, "Grid", "YMin");
            }
          }
        }
      }
    }

    public double? YMax
    {
      get
      {
        return _yMax;
      }
      // The mirror of YMin: with YMin 0, setting 0 is rejected and 50 is committed, and nothing is
      // accepted while YMin is null.
      set
      {
        var uiYMin = YMin;
        if (uiYMin.HasValue)
        {
          var uiValue = value;
          var db = YMin.Value;
          if (uiValue > db && uiValue != null)
          {
            if (SetProperty(ref _yMax, value, () => YMax))
            {
              this.CommitValue<double, CIMProfileGrid>(_yMax.Value, "Grid", "YMax");
            }
          }
        }
      }
    }

    public int? SubDivisionsX
    {
      get
      {
        return _subDivisionsX;
      }
      set
      {
        // A null value is ignored; a changed value is committed to the grid as a plain int.
        if (value.HasValue && SetProperty(ref _subDivisionsX, value, () => SubDivisionsX))
        {
          this.CommitValue<int, CIMProfileGrid>(_subDivisionsX.Value, "Grid", "SubDivisionsX");
        }
      }
    }

    public int? SubDivisionsY
    {
      get
      {
        return _subDivisionsY;
      }
      set
      {
        if (value.HasValue && SetProperty(ref _subDivisionsY, value, () => SubDivisionsY))
        {
          this.CommitValue<int, CIMProfileGrid>(_subDivisionsY.Value, "Grid", "SubDivisionsY");
        }
      }
    }

    public bool? ShowEntireCurvedApproach
    {
      get { return _showEntireCurvedApproach; }
      set
      {
        if (value.HasValue)
        {
          if (SetProperty(ref _showEntireCurvedApproach, value, () => ShowEntireCurvedApproach))
          {
            this.CommitValue<bool, CIMProfileGrid>(_showEntireCurvedApproach.Value, "Grid", "ShowEntireApproach");
          }
        }
      }
    }

    public double? XMax
    {
      get
      {
        return _xMax;
      }
      set
      {
        var uiYMin = YMin;
        if (uiYMin.HasValue)
        {
          var uiValue = value;
          var db = YMin.Value;
          if (uiValue > db && uiValue != null)
          {
            if (SetProperty(ref _xMax, value, () => XMax))
            {
              this.CommitValue<double, CIMProfileGrid>(_xMax.Value, "Grid", "XMax");
            }
          }
        }
      }
    }

    public int? IntervalMeters
    {
      get { return _intervalMeters; }
      set
      {
        // The meter and feet intervals are stored independently under separate grid property
        // names, and setting one does not update the other.
        if (value.HasValue && SetProperty(ref _intervalMeters, value, () => IntervalMeters))
        {
          this.CommitValue<int, CIMProfileGrid>(_intervalMeters.Value, "Grid", "VerticalIntervalInMeters");
        }
      }
    }

    public int? IntervalFeet
    {
      get { return _intervalFeet; }
      set
      {
        if (value.HasValue && SetProperty(ref _intervalFeet, value, () => IntervalFeet))
        {
          this.CommitValue<int, CIMProfileGrid>(_intervalFeet.Value, "Grid", "VerticalIntervalInFeet");
        }
      }
    }

    public bool UseLeftEndAsReference
    {
      get
      {
        return _UseLeftEndAsReference;
      }
      set
      {
        // Written through WriteValue directly on the element rather than on a sub-object, which
        // matches how Query reads it with InitialValue.
        if (SetProperty(ref _UseLeftEndAsReference, value, () => UseLeftEndAsReference))
        {
          this.CommitValue<bool>(_UseLeftEndAsReference, "RunwayEndLeftAsReference");
        }
      }
    }

    public bool? ShowAbsoluteHorizontalScale
    {
      get { return _showAbsoluteHorizontalScale; }
      set
      {
        if (value.HasValue)
        {
          if (SetProperty(ref _showAbsoluteHorizontalScale, value, () => ShowAbsoluteHorizontalScale))
          {
            this.CommitValue<bool, CIMProfileGrid>(_showAbsoluteHorizontalScale.Value, "Grid", "ShowAbsoluteHorizontalScale");
          }
        }
      }
    }

    public bool? RunwayObstacleDisplay
    {
      get { return _runwayObstacleDisplay; }
      set
      {
        if (value.HasValue)
        {
          if (SetProperty(ref _runwayObstacleDisplay, value, () => RunwayObstacleDisplay))
          {
            this.CommitValue<bool, CIMProfileGrid>(_runwayObstacleDisplay.Value, "Grid", "RunwayObstacleDisplay");
          }
        }
      }
    }

    public double? ElevationChangeThreshold
    {
      get
      {
        return _elevationChangeThreshold;
      }
      set
      {
        // Stored on the "Runway" sub-object; a null value is ignored.
        if (value.HasValue && SetProperty(ref _elevationChangeThreshold, value, () => ElevationChangeThreshold))
        {
          this.CommitValue<double, CIMProfileRunway>(_elevationChangeThreshold.Value, "Runway", "ElevationChangeThreshold");
        }
      }
    }

    public int? Precision
    {
      get
      {
        return _precision;
      }
      set
      {
        if (value.HasValue && SetProperty(ref _precision, value, () => Precision))
        {
          this.CommitValue<int, CIMProfileRunway>(_precision.Value, "Runway", "Precision");
        }
      }
    }

    /// <summary>
    /// The order of this list defines the indexes used by the DisplayOptionIndex properties.
    /// </summary>
    public EnumList<ProfileTerrainDisplayOption> ProfileTerrainDisplayOptionEnums
    {
      get
      {
        return ProfileFrameEnumItems._terrainDisplayEnums;
      }
    }

    /// <summary>
    /// GetDisplayOption performs the inverse lookup, so an index chosen in the UI maps back to the
    /// same option.
    /// </summary>
    private int GetDisplayOptionIndex(ProfileTerrainDisplayOption pos)
    {
      return ProfileTerrainDisplayOptionEnums.Index(pos);
    }

    private ProfileTerrainDisplayOption GetDisplayOption(int displayOptionIndex)
    {
      return ProfileTerrainDisplayOptionEnums.Value(displayOptionIndex);
    }

    /// <summary>
    /// With isAll true the result is true for All and AllAndPenetrating; with isAll false it is
    /// true for Penetrating and AllAndPenetrating. For example AllAndPenetrating gives true both
    /// times.
    /// </summary>
    private bool GetDisplayVisibility(ProfileTerrainDisplayOption displayOption, bool isAll)
    {
      if (isAll)
        return (displayOption == ProfileTerrainDisplayOption.All || displayOption == ProfileTerrainDisplayOption.AllAndPenetrating);
      else
        return (displayOption == ProfileTerrainDisplayOption.Penetrating || displayOption == ProfileTerrainDisplayOption.AllAndPenetrating);
    }

    public bool? ShowOutline
    {
      get
      {
        return _showOutline;
      }
      set
      {
        if (value.HasValue)
        {
          // Stored on the "Terrain" sub-object itself rather than on one of its named displays.
          if (SetProperty(ref _showOutline, value, () => ShowOutline))
          {
            this.CommitValue<bool, CIMProfileTerrain>(_showOutline.Value, "Terrain", "ShowOutline");
          }
        }
      }
    }

    /// <summary>
    /// Setting this flag changes only the view model and writes nothing to the CIM;
    /// MaxDisplayOptionIndex keeps it in step with the chosen option.
    /// </summary>
    public bool ShowMaxAllTerrainSymbol
    {
      get { return _showMaxAllTerrainSymbol; }
      set
      {
        SetProperty(ref _showMaxAllTerrainSymbol, value, () => ShowMaxAllTerrainSymbol);
      }
    }

    public bool ShowMaxPenetratingTerrainSymbol
    {
      get { return _showMaxPenetratingTerrainSymbol; }
      set
      {
        SetProperty(ref _showMaxPenetratingTerrainSymbol, value, () => ShowMaxPenetratingTerrainSymbol);
      }
    }

    /// <summary>
    /// A changed index is turned back into an option and committed to the "MaxTerrain" display
    /// under "Terrain"; both Max flags are then recomputed. For example, choosing Penetrating makes
    /// ShowMaxAllTerrainSymbol false and ShowMaxPenetratingTerrainSymbol true.
    /// </summary>
    public int MaxDisplayOptionIndex
    {
      get
      {
        return _maxDisplayOptionIndex;
      }
      set
      {
        if (SetProperty(ref _maxDisplayOptionIndex, value, () => MaxDisplayOptionIndex))
        {
          var displayOption = GetDisplayOption(_maxDisplayOptionIndex);
          this.CommitTerrainValue<ProfileTerrainDisplayOption>(displayOption, "MaxTerrain", "DisplayOption");

          SetProperty(ref _showMaxAllTerrainSymbol, GetDisplayVisibility(displayOption, true), () => ShowMaxAllTerrainSymbol);
          SetProperty(ref _showMaxPenetratingTerrainSymbol, GetDisplayVisibility(displayOption, false), () => ShowMaxPenetratingTerrainSymbol);
        }
      }
    }

    public bool ShowMinAllTerrainSymbol
    {
      get { return _showMinAllTerrainSymbol; }
      set
      {
        SetProperty(ref _showMinAllTerrainSymbol, value, () => ShowMinAllTerrainSymbol);
      }
    }

    public bool ShowMinPenetratingTerrainSymbol
    {
      get { return _showMinPenetratingTerrainSymbol; }
      set
      {
        SetProperty(ref _showMinPenetratingTerrainSymbol, value, () => ShowMinPenetratingTerrainSymbol);
      }
    }

    public int MinDisplayOptionIndex
    {
      get
      {
        return _MinDisplayOptionIndex;
      }
      set
      {
        // Works like MaxDisplayOptionIndex but targets the "MinTerrain" display and the two Min
        // flags.
        if (SetProperty(ref _MinDisplayOptionIndex, value, () => MinDisplayOptionIndex))
        {
          var displayOption = GetDisplayOption(_MinDisplayOptionIndex);
          this.CommitTerrainValue<ProfileTerrainDisplayOption>(displayOption, "MinTerrain", "DisplayOption");

          SetProperty(ref _showMinAllTerrainSymbol, GetDisplayVisibility(displayOption, true), () => ShowMinAllTerrainSymbol);
          SetProperty(ref _showMinPenetratingTerrainSymbol, GetDisplayVisibility(displayOption, false), () => ShowMinPenetratingTerrainSymbol);
        }
      }
    }

    public bool ShowCenterLineAllTerrainSymbol
    {
      get { return _showCenterLineAllTerrainSymbol; }
      set
      {
        SetProperty(ref _showCenterLineAllTerrainSymbol, value, () => ShowCenterLineAllTerrainSymbol);
      }
    }

    public bool ShowCenterLinePenetratingTerrainSymbol
    {
      get { return _showCenterLinePenetratingTerrainSymbol; }
      set
      {
        SetProperty(ref _showCenterLinePenetratingTerrainSymbol, value, () => ShowCenterLinePenetratingTerrainSymbol);
      }
    }

    public int CenterLineDisplayOptionIndex
    {
      get
      {
        return _CenterLineDisplayOptionIndex;
      }
      set
      {
        // Works like MaxDisplayOptionIndex but targets the "CenterLineTerrain" display and the two
        // center line flags.
        if (SetProperty(ref _CenterLineDisplayOptionIndex, value, () => CenterLineDisplayOptionIndex))
        {
          var displayOption = GetDisplayOption(_CenterLineDisplayOptionIndex);
          this.CommitTerrainValue<ProfileTerrainDisplayOption>(displayOption, "CenterLineTerrain", "DisplayOption");

          SetProperty(ref _showCenterLineAllTerrainSymbol, GetDisplayVisibility(displayOption, true), () => ShowCenterLineAllTerrainSymbol);
          SetProperty(ref _showCenterLinePenetratingTerrainSymbol, GetDisplayVisibility(displayOption, false), () => ShowCenterLinePenetratingTerrainSymbol);
        }
      }
    }

    #endregion

    #region utilities

    /// <summary>
    /// Builds the unit from a PE code on the queued task; any exception during construction or the
    /// cast yields null, and a null unit skips the commit entirely.
    /// </summary>
    internal async void CommitUnit<TUnit>(int peCode, string objectName, string propertyName)
    {
      LinearUnit unit = await QueuedTask.Run(() =>
      {
        try
        {
          return (LinearUnit)CIMGeomertyHelper.ConstructUnit(peCode);
        }
        catch (Exception)
        {
        }
        return null;
      });
      if (unit != null)
        CommitValue<Unit, TUnit>(unit, objectName, propertyName);
    }

    /// <summary>
    /// A null value returns before anything is written. Otherwise the value is set on every
    /// selected element and then one commit is started; because the method is async void, callers
    /// continue without waiting for the commit.
    /// </summary>
    internal async void CommitValue<T, TUnit>(T value, string sObjectName, string propName)
    {
      if (value == null)
        return;

      this.SetValue<T, TUnit>(sObjectName, propName, value);

      await CommitAsync(Resources.OperationUpdateProfileFrame, false);
    }

    /// <summary>
    /// Returns the property only when it is the same across every selected element; otherwise, and
    /// also for an empty selection or any exception, the default is returned. For example, YMin
    /// values of 0, 0 and 10 yield the default once the third element is compared.
    /// </summary>
    internal T GetValue<T, TUnit>(string objectName, string propertyName, T defaultVal)
    {
      if (_cimElements == null || _cimElements.Length < 1)
        return defaultVal;

      T val = defaultVal;
      TUnit objectVal = default(TUnit);
      try
      {
        // The first element supplies the reference value, and a missing sub-object counts as the
        // default.
        objectVal = _cimElements[0].GetValue<TUnit>(objectName);
        val = objectVal == null ? defaultVal : objectVal.GetValue<T>(propertyName);

        for (int i = 1; i < _cimElements.Length; i++)
        {
          TUnit curObjectVal = _cimElements[i].GetValue<TUnit>(objectName);
          T pval = curObjectVal == null ? defaultVal : curObjectVal.GetValue<T>(propertyName);
          // Two nulls count as agreement; exactly one null, or Equals returning false, ends the
          // loop with the default.
          if ((val != null) || (pval != null))
          {
            if ((val == null) || !val.Equals(pval))
            {
              val = defaultVal;
              break;
            }
          }
        }
      }
      catch (Exception)
      {
        val = defaultVal;
      }
      return val;
    }

    /// <summary>
    /// Elements whose sub-object is null are skipped. An exception is swallowed and ends the loop,
    /// so the elements before it keep the change and the ones after it are left untouched.
    /// </summary>
    internal void SetValue<T, TUnit>(string sObjectName, string propertyName, T value)
    {
      try
      {
        //apply the changes to all selected elements
        foreach (var element in _cimElements)
        {
          var objectVal = element.GetValue<TUnit>(sObjectName);
          if (objectVal != null)
            objectVal.SetValue(propertyName, value);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The terrain counterpart of CommitValue: a null value is dropped, otherwise the value is
    /// written to every element and one commit is started.
    /// </summary>
    internal async void CommitTerrainValue<T>(T value, string sObjectName, string propName)
    {
      if (value == null)
        return;

      this.SetTerrainValue<T>(sObjectName, propName, value);

      await CommitAsync(Resources.OperationUpdateProfileFrame, false);
    }

    /// <summary>
    /// Uses the same agreement rule as GetValue, but goes two levels deep: from "Terrain" to the
    /// display named by objectName, and then to the property.
    /// </summary>
    internal T GetTerrainValue<T>(string objectName, string propertyName, T defaultVal)
    {
      if (_cimElements == null || _cimElements.Length < 1)
        return defaultVal;

      T val = defaultVal;
      try
      {
        var profileTerrainDisplay = (_cimElements[0].GetValue<CIMProfileTerrain>("Terrain"));
        var objectVal = profileTerrainDisplay.GetValue<CIMProfileTerrainDisplay>(objectName);
        val = objectVal == null ? defaultVal : objectVal.GetValue<T>(propertyName);
        for (int i = 1; i < _cimElements.Length; i++)
        {
          profileTerrainDisplay = (_cimElements[i].GetValue<CIMProfileTerrain>("Terrain"));
          CIMProfileTerrainDisplay curObjectVal = profileTerrainDisplay.GetValue<CIMProfileTerrainDisplay>(objectName);
          T pval = curObjectVal == null ? defaultVal : curObjectVal.GetValue<T>(propertyName);
          if ((val != null) || (pval != null))
          {
            if ((val == null) || !val.Equals(pval))
            {
              val = defaultVal;
              break;
            }
          }
        }
      }
      catch (Exception)
      {
        val = defaultVal;
      }
      return val;
    }

    /// <summary>
    /// Walks from each element's "Terrain" object to the named display, skipping elements where
    /// that display is null; exceptions are swallowed as in SetValue.
    /// </summary>
    internal void SetTerrainValue<T>(string sObjectName, string propertyName, T value)
    {
      try
      {
        //apply the changes to all selected elements
        foreach (var element in _cimElements)
        {
          var profileTerrainDisplay = (element.GetValue<CIMProfileTerrain>("Terrain"));
          var objectVal = profileTerrainDisplay.GetValue<CIMProfileTerrainDisplay>(sObjectName);
          if (objectVal != null)
            objectVal.SetValue(propertyName, value);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Sets a property on the element itself through WriteValue instead of on a named sub-object,
    /// and then starts the same commit as the other helpers.
    /// </summary>
    internal async void CommitValue<T>(T value, string propName)
    {
      if (value == null)
        return;

      WriteValue<T>(propName, value);

      await CommitAsync(Resources.OperationUpdateProfileFrame, false);
    }
    #endregion
  }
}
