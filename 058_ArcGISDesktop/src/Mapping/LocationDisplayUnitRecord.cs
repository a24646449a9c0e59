/*
 * Keeps the per-unit display settings for a unit settings screen. LocationDisplayUnitRecord and
 * DirectionDisplayUnitRecord each hold one unit's format options and a preview string. The
 * AngularUnitsDisplayInfo, AreaUnitsDisplayInfo, PageUnitsDisplayInfo, LocationUnitsDisplayInfo
 * and DirectionUnitsDisplayInfo classes hold the list, the selected unit and the default unit for
 * one category. A record's format command opens a dialog chosen by its PECode, writes back the
 * values accepted on OK, rebuilds the preview and calls the shared UnitSettingsViewModel's
 * SetModified. SetDefaultUnit goes through the parent's display info DefaultUnit setter, which
 * moves the IsDefault flag between records and refuses PECode -1.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Location unit entry whose PECode decides how it is formatted. Codes below 909000 use a
  /// CIMNumericFormat, while codes 909000 to 909005 use plain fields that are passed to
  /// GeodesyService for the preview and to the dialogs in FormatLocationUnit.
  /// </summary>
  internal class LocationDisplayUnitRecord : DisplayUnitRecord
  {
    #region Private members
    /// <summary>
    /// Stays null until a format is assigned. While it is null, the linear preview is skipped and
    /// the NumericFormat getter returns a fresh default for linear units.
    /// </summary>
    private NumberFormat<CIMNumericFormat> _numericFormat;

    /// <summary>
    /// Starts empty and changes only through UpdateSampleFormattedLocation, which leaves it as it
    /// is for codes without a branch.
    /// </summary>
    private string _sampleFormattedLocation = "";
    /// <summary>
    /// Decimal places or accuracy sent to the geodesy preview. The NumericFormat setter overwrites
    /// it with the format's RoundingValue, and the MGRS dialog path converts it to and from
    /// AccuracyVal.
    /// </summary>
    private int _precision = 6;
    /// <summary>
    /// Accuracy text shown by MGRSFormatViewModel. It is refreshed from _precision each time that
    /// dialog opens, even if the dialog is then cancelled.
    /// </summary>
    private string _accuracyVal;
    private bool _showLabels;
    private bool _showLatFirst;
    #endregion

    #region Constructor
    public LocationDisplayUnitRecord(UnitSettingsViewModel parent) : base(parent) { }
    #endregion

    #region Properties

    public string UnitType { get { return "LocationDisplayUnit"; } }

    /// <summary>
    /// For a linear unit with no stored format, the getter returns a new default format that is not
    /// kept. For other units it returns null. Setting null clears the stored format without
    /// touching the preview.
    /// </summary>
    public CIMNumericFormat NumericFormat
    {
      get
      {
        if (_numericFormat is null && IsLinearLocationUnit())
          return new CIMNumericFormat();
        else if (_numericFormat is null && !IsLinearLocationUnit())
          return null;

        return _numericFormat.ValueObject;
      }
      set
      {
        if (value is null)
        {
          _numericFormat = null;
          return;
        }
        // Pulling RoundingValue out of the new wrapper keeps Precision in step before the preview
        // is rebuilt; for example, a format with RoundingValue 3 leaves Precision at 3.
        _numericFormat = new NumberFormat<CIMNumericFormat>(value);
        _precision = _numericFormat.ValueObject.RoundingValue;
        UpdateSampleFormattedLocation();
      }
    }

    public string AccuracyVal
    {
      get { return _accuracyVal; }
      set { _accuracyVal = value; }
    }

    public int Precision
    {
      get { return _precision; }
      // Only a stored numeric format gets its rounding forced to a number of decimals and its
      // preview rebuilt. For units with no stored format the value is only kept, and a later
      // setter has to refresh the preview.
      set  
      {
        _precision = value;
        if(_numericFormat is not null )
        {
          _numericFormat.ValueObject.RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals;
          _numericFormat.ValueObject.RoundingValue = value;
          UpdateSampleFormattedLocation();
        }
      }
    }

    public bool ShowLabels
    {
      get { return _showLabels; }
      set 
      {
        _showLabels = value;
        // Every change rebuilds the preview. Because FormatLocationUnit sets ShowLabels after
        // Precision, this also applies the new precision for units without a numeric format.
        UpdateSampleFormattedLocation();
      }
    }

    public bool ShowLatitudeFirst
    {
      get { return _showLatFirst; }
      set 
      { 
        _showLatFirst = value;
        UpdateSampleFormattedLocation();
      }
    }

    /// <summary>
    /// The setter raises change notification through SetProperty, so each assignment made in
    /// UpdateSampleFormattedLocation reaches the bound preview.
    /// </summary>
    public string SampleFormattedLocation
    {
      get { return _sampleFormattedLocation; }
      set { base.SetProperty(ref _sampleFormattedLocation, value, () => SampleFormattedLocation); }
    }

    /// <summary>
    /// Only code 909002 disables formatting, and it is the same code for which FormatLocationUnit
    /// returns without showing a dialog. IsFormatReadOnly is its inverse, for binding.
    /// </summary>
    public bool IsFormatEnabled { get { return PECode != 909002; } }

    public bool IsFormatReadOnly { get { return !IsFormatEnabled; } }
    #endregion

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.LocationUnitsDisplayInfo.RemoveUnitCmd; } }

    /// <summary>
    /// cmd to call FormatLocationUnit
    /// </summary>
    public System.Windows.Input.ICommand FormatUnitCmd
    {
      get
      {
        return new RelayCommand(() =>
        {
          FormatLocationUnit();
        }, true);
      }
    }

    /// <summary>
    /// Opens the format dialog that matches PECode and copies the accepted values back. A cancelled
    /// dialog returns early and skips the second SetModified call.
    /// </summary>
    internal void FormatLocationUnit()
    {
      // make sure dirty flag is raised even though we cannot know whether or not the changes 
      // made in the dialog will be kept later when the dialog is OKed in response to the current dialog being OKed
      _parent?.SetModified();  
      // PECode picks the dialog. Codes 909003 to 909005 share LocationUnitFormatViewModel, 909000
      // and 909001 use MGRSFormatViewModel, 909002 has no dialog, and every other code gets a
      // numeric format dialog.
      switch(PECode)
      {
        case 909003:
        case 909004:
        case 909005:
          var llvm = new LocationUnitFormatViewModel();
          llvm.DecimalPlaces = Precision;
          llvm.ShowLabels = ShowLabels;
          // Both order flags are set from one field as opposites, so the dialog opens with exactly
          // one of them chosen.
          llvm.IsLonLat = !ShowLatitudeFirst;
          llvm.IsLatLon = ShowLatitudeFirst;
          llvm.PECode = PECode;
          DialogManager.ShowDialog(llvm, null);
          if(llvm.DialogResult == true)
          {
            // update properties
            Precision = llvm.DecimalPlaces;
            // ShowLabels and ShowLatitudeFirst each rebuild the preview through their setters.
            // That also covers the new Precision, whose setter refreshes only when a numeric
            // format is stored.
            ShowLabels = llvm.ShowLabels;
            ShowLatitudeFirst = llvm.IsLatLon;
            _parent?.SetModified();
            break;
          }
          else // dialog was cancelled so no need to raise dirty
          {
            return;
          }
        case 909000:
          var mvm = new MGRSFormatViewModel();
          mvm.Precision = _precision;
          // The stored precision is turned into the dialog's accuracy text before the dialog
          // opens. That text is copied to AccuracyVal here even if the dialog is later cancelled.
          mvm.AccuracyVal = mvm.SetAccuracyValFromAccuracy(_precision);
          AccuracyVal = mvm.AccuracyVal;
          mvm.ShowLabels = _showLabels;
          DialogManager.ShowDialog(mvm, null);
          if(mvm.DialogResult == true)
          {
            AccuracyVal = mvm.AccuracyVal;
            // The reverse conversion turns the accepted accuracy text back into a precision value.
            Precision = mvm.SetAccuracyFromAccuracyVal(AccuracyVal);
            ShowLabels = mvm.ShowLabels;

            // Needed because the Precision setter skips the preview when no numeric format is
            // stored.
            UpdateSampleFormattedLocation();

            _parent?.SetModified();
            break;
          }
          else // dialog was cancelled so no need to raise dirty
          {
            return;
          }
        case 909001:
          // Same flow as the case above with a separate view model instance. The code itself
          // reaches the preview through PECode in UpdateSampleFormattedLocation.
          MGRSFormatViewModel mvm2 = new MGRSFormatViewModel();
          mvm2.Precision = _precision;
          mvm2.AccuracyVal = mvm2.SetAccuracyValFromAccuracy(_precision);
          AccuracyVal = mvm2.AccuracyVal;
          mvm2.ShowLabels = _showLabels;
          DialogManager.ShowDialog(mvm2, null);
          if (mvm2.DialogResult == true)
          {
            AccuracyVal = mvm2.AccuracyVal;
            Precision = mvm2.SetAccuracyFromAccuracyVal(AccuracyVal);
            ShowLabels = mvm2.ShowLabels;

            UpdateSampleFormattedLocation();

            _parent?.SetModified();
            break;
          }
          else // dialog was cancelled so no need to raise dirty
          {
            return;
          }
        case 909002:  //no formatting options
          return;
        default:
          // An empty default format is used when none is stored. UnitHelper copies it, so edits in
          // the dialog reach the stored format only after OK.
          ArcGIS.Desktop.Internal.Core.NumberFormat<ArcGIS.Core.CIM.CIMNumericFormat> nm 
                                        = _numericFormat ?? new ArcGIS.Desktop.Internal.Core.NumberFormat<ArcGIS.Core.CIM.CIMNumericFormat>(new ArcGIS.Core.CIM.CIMNumericFormat());
          var vm = new NumericFormatViewModel(UnitHelper.CopyNumberFormat(nm.ValueObject) as ArcGIS.Core.CIM.CIMNumericFormat);
          // Unlike the other dialogs in this method, this one is given _parent as its second
          // argument.
          DialogManager.ShowDialog(vm, _parent);
          // An OK with a null format is treated like a cancel: nothing is written, and only the
          // earlier SetModified call stands.
          if(vm.DialogResult == true && vm.NumericFormat != null)
          {
            NumericFormat = vm.NumericFormat;
            // Precision follows the rounding value only when rounding counts decimal places.
            if (NumericFormat.RoundingOption is esriRoundingOptionEnum.esriRoundNumberOfDecimals)
              _precision = NumericFormat.RoundingValue;
            UpdateSampleFormattedLocation();
            _parent?.SetModified();  // If dialog is OK, raise dirty flag in the grid
          }
          return;
      }
    }

    /// <summary>
    /// cmd to call SetDefaultUnit
    /// </summary>
    public System.Windows.Input.ICommand SetDefaultUnitCmd
    {
      get { return new RelayCommand(()=> { SetDefaultUnit(); }, true); }
    }

    /// <summary>
    /// Goes through LocationUnitsDisplayInfo.DefaultUnit, whose setter clears the old default's
    /// flag, sets this one's flag and marks the settings modified. Without a parent nothing
    /// happens.
    /// </summary>
    internal void SetDefaultUnit()
    {
      if (_parent != null)
        _parent.LocationUnitsDisplayInfo.DefaultUnit = this;
    }
    /// <summary>
    /// Any code below 909000 counts as linear, so -1 is linear and 909000 is not. NumericFormat,
    /// the preview and the format dialog all branch on this test.
    /// </summary>
    internal bool IsLinearLocationUnit()
    {
      return PECode < 909000;
    }

    /// <summary>
    /// True only for the listed codes and false for every other code, including 909000 to 909005.
    /// </summary>
    internal bool IsAngularLocationUnit()
    {
      switch (PECode)
      {
        case 1031:
        case 9101:
        case 9102:
        case 9103:
        case 9104:
        case 9105:
        case 9106:
        case 9109:
        case 9112:
        case 9113:
        case 9114:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Updates the sample formatted location text depending on the pe code of the LocationType
    /// </summary>
    internal void UpdateSampleFormattedLocation()
    {
      // A linear unit shows the numeric preview twice, separated by a space, as a pair of
      // coordinates. With no stored format, the previous text stays.
      if(IsLinearLocationUnit())
      {
        if (_numericFormat != null)
          SampleFormattedLocation = _numericFormat.GetNumberPreview() + " " + _numericFormat.GetNumberPreview();
      }
      else
      {
        // A fixed x and y pair gives every non-linear code the same point, so previews differ only
        // by their settings.
        double xVal = -118.4321;
        double yVal = 34.1234;

        // The coordinate system is looked up by code 4326 and passed to FormatLocation as XML
        // together with the point.
        string sr = GeodesyService.QueryCoordinateSystemXml(4326);

        // Each branch builds a fresh interop object, sets only the options its code uses, sets the
        // code and formats the point. 909002 takes precision only, 909000 and 909001 add labels,
        // and 909003 to 909005 also add latitude-first order.
        switch (PECode)
        {
          case 909000:
            var formatInterop = GeodesyService.CreateDisplayUnitInterop();
            formatInterop.SetShowLabels(_showLabels);
            formatInterop.SetPrecision(_precision);
            formatInterop.SetPECode(909000);
            SampleFormattedLocation = GeodesyService.FormatLocation(xVal, yVal, sr, formatInterop, false);
            break;
          case 909001:
            var formatInterop2 = GeodesyService.CreateDisplayUnitInterop();
            formatInterop2.SetShowLabels(_showLabels);
            formatInterop2.SetPrecision(_precision);
            formatInterop2.SetPECode(909001);
            SampleFormattedLocation = GeodesyService.FormatLocation(xVal, yVal, sr, formatInterop2, false);
            break;
          case 909002:
            var formatInterop3 = GeodesyService.CreateDisplayUnitInterop();
            formatInterop3.SetPrecision(_precision);
            formatInterop3.SetPECode(909002);
            SampleFormattedLocation = GeodesyService.FormatLocation(xVal, yVal, sr, formatInterop3, false);
            break;
          case 909004:
            var formatInterop4 = GeodesyService.CreateDisplayUnitInterop();
            formatInterop4.SetPrecision(_precision);
            formatInterop4.SetShowLabels(_showLabels);
            formatInterop4.SetShowLatitudeFirst(_showLatFirst);
            formatInterop4.SetPECode(909004);
            SampleFormattedLocation = GeodesyService.FormatLocation(xVal, yVal, sr, formatInterop4, false);
            break;
          case 909003:
            var formatInterop5 = GeodesyService.CreateDisplayUnitInterop();
            formatInterop5.SetPrecision(_precision);
            formatInterop5.SetShowLabels(_showLabels);
            formatInterop5.SetShowLatitudeFirst(_showLatFirst);
            formatInterop5.SetPECode(909003);
            SampleFormattedLocation = GeodesyService.FormatLocation(xVal, yVal, sr, formatInterop5, false);
            break;
          case 909005:
            var formatInterop6 = GeodesyService.CreateDisplayUnitInterop();
            formatInterop6.SetPrecision(_precision);
            formatInterop6.SetShowLabels(_showLabels);
            formatInterop6.SetShowLatitudeFirst(_showLatFirst);
            formatInterop6.SetPECode(909005);
            SampleFormattedLocation = GeodesyService.FormatLocation(xVal, yVal, sr, formatInterop6, false);
            break;
          // Codes with no branch, including the angular codes, keep the previous preview.
          default:
            break;
        }
      }
    }
    #endregion

  }
  #region Angular, Area, Page, Location UnitsDisplayInfo Classes
  /// <summary>
  /// Holds the angular unit list, the selected unit and the default unit for the parent settings
  /// view model. The area, page, location and direction classes below follow the same pattern.
  /// </summary>
  internal class AngularUnitsDisplayInfo : PropertyChangedBase
  {
    #region Private members
    private UnitSettingsViewModel _parent;
    private DisplayUnitRecord _selectedAngularUnit;
    private DisplayUnitRecord _defaultAngularUnit;
    /// <summary>
    /// Starts as an empty collection, and the Units setter ignores null, so the list is never null.
    /// </summary>
    private ObservableCollection<DisplayUnitRecord> _angularDisplayUnits = new ObservableCollection<DisplayUnitRecord>();
    #endregion
    public AngularUnitsDisplayInfo(UnitSettingsViewModel vm)
    {
      _parent = vm;
    }

    #region PropertyChangedBase implementation
    public ObservableCollection<DisplayUnitRecord> Units
    {
      get { return _angularDisplayUnits; }
      set
      {
        // A null assignment is dropped, so bindings keep the current list.
        if (value is null)
          return;
        base.SetProperty(ref _angularDisplayUnits, value, () => Units);
      }
    }
    #endregion

    public DisplayUnitRecord SelectedUnitRecord
    {
      get { return _selectedAngularUnit; }
      set
      {
        base.SetProperty(ref _selectedAngularUnit, value, () => SelectedUnitRecord);
      }
    }

    public DisplayUnitRecord DefaultUnit
    {
      get { return _defaultAngularUnit; }
      // Records with PECode -1 are refused. Otherwise the old record's IsDefault is cleared, the
      // new record is stored and flagged, and the parent is marked modified, even when the same
      // record or null is assigned.
      set
      {
        //Default unit can't be Not defined
        if(value != null && value.PECode == -1) 
        {
          //If it's not already the default, 
          //we need to set the exisiting default unit to be IsDefault
          //So that it shows up as checked in the list
          if(_defaultAngularUnit != null && _defaultAngularUnit.IsDefault)
          {
            // The false-then-true pass ends with the same value. It exists for the check mark
            // refresh described above.
            _defaultAngularUnit.IsDefault = false;
            _defaultAngularUnit.IsDefault = true;
          }
          return;
        }
        // Clearing the old flag first still works when value is the same record, because the line
        // after SetProperty flags it again.
        if (_defaultAngularUnit != null)
          _defaultAngularUnit.IsDefault = false;
        base.SetProperty(ref _defaultAngularUnit, value, () => DefaultUnit);
        if (_defaultAngularUnit != null)
          _defaultAngularUnit.IsDefault = true;
        // Runs even when null clears the default, so clearing also counts as a change.
        _parent.SetModified();
      }
    }

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.RemoveAngularUnitCmd; } }

    #endregion
  }


  /// <summary>
  /// Same list, selection and default handling as AngularUnitsDisplayInfo, for area units. Removal
  /// is handed to the parent's area command.
  /// </summary>
  internal class AreaUnitsDisplayInfo : PropertyChangedBase
  {
    #region Private members
    private UnitSettingsViewModel _parent;
    private DisplayUnitRecord _selectedAreaUnit;
    private DisplayUnitRecord _defaultAreaUnit;
    private ObservableCollection<DisplayUnitRecord> _areaDisplayUnits = new ObservableCollection<DisplayUnitRecord>();
    #endregion

    public AreaUnitsDisplayInfo(UnitSettingsViewModel vm)
    {
      _parent = vm;
    }

    #region PropertyChangedBase implementation
    public ObservableCollection<DisplayUnitRecord> Units
    {
      get { return _areaDisplayUnits; }
      set
      {
        if (value is null)
          return;
        base.SetProperty(ref _areaDisplayUnits, value, () => Units);
      }
    }
    #endregion

    public DisplayUnitRecord SelectedUnitRecord
    {
      get { return _selectedAreaUnit; }
      set
      {
        base.SetProperty(ref _selectedAreaUnit, value, () => SelectedUnitRecord);
      }
    }

    public DisplayUnitRecord DefaultUnit
    {
      get { return _defaultAreaUnit; }
      // A -1 code leaves the current default in place. Any other value, null included, replaces it
      // and flags the parent modified.
      set
      {
        //Default unit can't be Not defined
        if (value != null && value.PECode == -1)
        {
          //If it's not already the default, we need to set the exisiting default unit to be IsDefault
          //So that it shows up as checked in the list
          if (_defaultAreaUnit != null && _defaultAreaUnit.IsDefault)
          {
            _defaultAreaUnit.IsDefault = false;
            _defaultAreaUnit.IsDefault = true;
          }
          return;
        }
        if (_defaultAreaUnit != null)
          _defaultAreaUnit.IsDefault = false;
        base.SetProperty(ref _defaultAreaUnit, value, () => DefaultUnit);
        if (_defaultAreaUnit != null)
          _defaultAreaUnit.IsDefault = true;
        _parent.SetModified();
      }
    }

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.RemoveAreaUnitCmd; } }

    #endregion
  }

  /// <summary>
  /// Page unit counterpart of the display info classes, with removal handed to the parent's page
  /// command.
  /// </summary>
  internal class PageUnitsDisplayInfo : PropertyChangedBase
  {

    #region Private members
    private UnitSettingsViewModel _parent;
    private DisplayUnitRecord _selectedPageUnit;
    private DisplayUnitRecord _defaultPageUnit;
    private ObservableCollection<DisplayUnitRecord> _pageDisplayUnits = new ObservableCollection<DisplayUnitRecord>();
    #endregion
    public PageUnitsDisplayInfo(UnitSettingsViewModel vm)
    {
      _parent = vm;
    }

    #region PropertyChangedBase implementation
    public ObservableCollection<DisplayUnitRecord> Units
    {
      get { return _pageDisplayUnits; }
      set
      {
        if (value is null)
          return;
        base.SetProperty(ref _pageDisplayUnits, value, () => Units);
      }
    }
    #endregion

    public DisplayUnitRecord SelectedUnitRecord
    {
      get { return _selectedPageUnit; }
      set
      {
        base.SetProperty(ref _selectedPageUnit, value, () => SelectedUnitRecord);
      }
    }

    public DisplayUnitRecord DefaultUnit
    {
      get { return _defaultPageUnit; }
      // Same -1 refusal and IsDefault handover as the angular and area setters.
      set
      {
        //Default unit can't be Not defined
        if (value != null && value.PECode == -1)
        {
          //If it's not already the default, we need to set the exisiting default unit to be IsDefault
          //So that it shows up as checked in the list
          if (_defaultPageUnit != null && _defaultPageUnit.IsDefault)
          {
            _defaultPageUnit.IsDefault = false;
            _defaultPageUnit.IsDefault = true;
          }
          return;
        }
        if (_defaultPageUnit != null)
          _defaultPageUnit.IsDefault = false;
        base.SetProperty(ref _defaultPageUnit, value, () => DefaultUnit);
        if (_defaultPageUnit != null)
          _defaultPageUnit.IsDefault = true;
        _parent.SetModified();
      }
    }

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.RemovePageUnitCmd; } }

    #endregion
  }

  /// <summary>
  /// Location unit counterpart. LocationDisplayUnitRecord reaches it through the parent for both
  /// its default and its remove command.
  /// </summary>
  internal class LocationUnitsDisplayInfo : PropertyChangedBase
  {
    #region Private members
    private UnitSettingsViewModel _parent;
    private DisplayUnitRecord _selectedLocationUnit;
    private DisplayUnitRecord _defaultLocationUnit;
    private ObservableCollection<DisplayUnitRecord> _locationDisplayUnits = new ObservableCollection<DisplayUnitRecord>();
    #endregion
    public LocationUnitsDisplayInfo(UnitSettingsViewModel vm)
    {
      _parent = vm;
    }

    #region PropertyChangedBase implementation
    public ObservableCollection<DisplayUnitRecord> Units
    {
      get { return _locationDisplayUnits; }
      set
      {
        if (value is null)
          return;
        base.SetProperty(ref _locationDisplayUnits, value, () => Units);
      }
    }
    #endregion

    public DisplayUnitRecord SelectedUnitRecord
    {
      get { return _selectedLocationUnit; }
      set
      {
        base.SetProperty(ref _selectedLocationUnit, value, () => SelectedUnitRecord);
      }
    }

    public DisplayUnitRecord DefaultUnit
    {
      get { return _defaultLocationUnit; }
      // Set by LocationDisplayUnitRecord.SetDefaultUnit. A record with PECode -1 is refused and
      // the current default is flagged again.
      set
      {
        //Default unit can't be Not defined
        if (value != null && value.PECode == -1)
        {
          //If it's not already the default, we need to set the exisiting default unit to be IsDefault
          //So that it shows up as checked in the list
          if (_defaultLocationUnit != null && _defaultLocationUnit.IsDefault)
          {
            _defaultLocationUnit.IsDefault = false;
            _defaultLocationUnit.IsDefault = true;
          }
          return;
        }
        if (_defaultLocationUnit != null)
          _defaultLocationUnit.IsDefault = false;
        base.SetProperty(ref _defaultLocationUnit, value, () => DefaultUnit);
        if (_defaultLocationUnit != null)
          _defaultLocationUnit.IsDefault = true;
        _parent.SetModified();
      }
    }

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.RemoveLocationUnitCmd; } }

    #endregion
  }

  /// <summary>
  /// Direction unit entry that wraps a CIMDirectionFormat and keeps a preview string. Its PECode is
  /// the integer value of the chosen DirectionType.
  /// </summary>
  internal class DirectionDisplayUnitRecord : DisplayUnitRecord
  {
    /// <summary>
    /// Created with an empty direction format, so the getter and the format dialog have a value to
    /// work from right after construction.
    /// </summary>
    private NumberFormat<CIMDirectionFormat> _directionFormat = new NumberFormat<CIMDirectionFormat>(new CIMDirectionFormat());

    /// <summary>
    /// Pattern text shown until the preview task in the constructor assigns a real preview.
    /// </summary>
    private string _sampleFormattedNumber = @"##,###.##";

    public DirectionDisplayUnitRecord(UnitSettingsViewModel parent) : base(parent)
    {
      //Default is to show in Decimal Degrees, 4 Decimal places
      _directionFormat.ValueObject.DecimalPlaces = 4;
      _directionFormat.ValueObject.DirectionType = DirectionType.NorthAzimuth;
      _directionFormat.ValueObject.Units = DirectionUnits.DecimalDegrees;
      // The preview is computed on QueuedTask and written straight to the field, not through the
      // SampleFormattedNumber setter.
      QueuedTask.Run(() =>
      {
        _sampleFormattedNumber = _directionFormat.GetNumberPreview();
      }, System.Threading.Tasks.TaskCreationOptions.None);
    }

    public string UnitType { get { return "DirectionDisplayUnit"; } }

    public CIMDirectionFormat DirectionFormat
    {
      get { return _directionFormat.ValueObject; }
      set 
      {
        // Replacing the wrapper drops all earlier settings, and the preview is then rebuilt from
        // the new format.
        _directionFormat = new NumberFormat<CIMDirectionFormat>(value);
        if (_directionFormat != null)
          SampleFormattedNumber = _directionFormat.GetNumberPreview();
      }
    }

    public void SetDirectionType(DirectionType dirtype)
    {
      // PECode takes the integer value of the direction type.
      PECode = (int)dirtype;
      if(_directionFormat != null)
      {
        _directionFormat.ValueObject.DirectionType = dirtype;
        // Quadrant bearing forces degrees, minutes and seconds with 0 decimal places, overriding
        // the default of 4. Other types keep their units and decimal places.
        if (dirtype == DirectionType.QuadrantBearing)
        {
          _directionFormat.ValueObject.Units = DirectionUnits.DegreesMinutesSeconds;
          _directionFormat.ValueObject.DecimalPlaces = 0;
        }
        SampleFormattedNumber = _directionFormat.GetNumberPreview();
      }
    }

    public string SampleFormattedNumber
    {
      get { return _sampleFormattedNumber; }
      set
      { 
        base.SetProperty(ref _sampleFormattedNumber, value, () => SampleFormattedNumber) ;
      }
    }

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.DirectionUnitsDisplayInfo.RemoveUnitCmd; } }

    /// <summary>
    /// cmd to call FormatLinearUnit
    /// </summary>
    public System.Windows.Input.ICommand FormatUnitCmd
    {
      get
      {
        return new RelayCommand(() =>
        {
          FormatLinearUnit();
        }, true);
      }
    }

    /// <summary>
    /// The dialog edits a copy made by UnitHelper, so a cancel leaves the live format untouched and
    /// flags nothing. FormatLocationUnit, by contrast, flags before showing its dialog.
    /// </summary>
    internal void FormatLinearUnit()
    {
      var vm = new DirectionFormatViewModel(UnitHelper.CopyNumberFormat(_directionFormat.ValueObject) as CIMDirectionFormat);
      DialogManager.ShowDialog(vm, _parent);
      if (vm.DialogResult != true)
        return;
      // Going through the DirectionFormat setter refreshes the preview before the parent is marked
      // modified.
      DirectionFormat = vm.NumericFormat;
      _parent?.SetModified();
    }

    /// <summary>
    /// cmd to call SetDefaultUnit
    /// </summary>
    public System.Windows.Input.ICommand SetDefaultUnitCmd
    {
      get { return new RelayCommand(() => { SetDefaultUnit(); }, true); }
    }

    /// <summary>
    /// Same routing as the location record, through DirectionUnitsDisplayInfo.DefaultUnit.
    /// </summary>
    internal void SetDefaultUnit()
    {
      if (_parent != null)
        _parent.DirectionUnitsDisplayInfo.DefaultUnit = this;
    }
    #endregion
  }

  /// <summary>
  /// Keeps the direction unit list, the selection and the default used by
  /// DirectionDisplayUnitRecord.
  /// </summary>
  internal class DirectionUnitsDisplayInfo : PropertyChangedBase
  {
    #region Private members
    private UnitSettingsViewModel _parent;
    private DisplayUnitRecord _selectedLocationUnit;
    private DisplayUnitRecord _defaultLocationUnit;
    private ObservableCollection<DisplayUnitRecord> _directionDisplayUnits = new ObservableCollection<DisplayUnitRecord>();
    #endregion
    public DirectionUnitsDisplayInfo(UnitSettingsViewModel vm)
    {
      _parent = vm;
    }

    #region PropertyChangedBase implementation
    public ObservableCollection<DisplayUnitRecord> Units
    {
      get { return _directionDisplayUnits; }
      set
      {
        if (value is null)
          return;
        base.SetProperty(ref _directionDisplayUnits, value, () => Units);
      }
    }
    #endregion

    public DisplayUnitRecord SelectedUnitRecord
    {
      get { return _selectedLocationUnit; }
      set
      {
        base.SetProperty(ref _selectedLocationUnit, value, () => SelectedUnitRecord);
      }
    }

    public DisplayUnitRecord DefaultUnit
    {
      get { return _defaultLocationUnit; }
      // Same -1 refusal, flag handover and SetModified call as the other display info classes.
      set
      {
        //Default unit can't be Not defined
        if (value != null && value.PECode == -1)
        {
          //If it's not already the default, we need to set the exisiting default unit to be IsDefault
          //So that it shows up as checked in the list
          if (_defaultLocationUnit != null && _defaultLocationUnit.IsDefault)
          {
            _defaultLocationUnit.IsDefault = false;
            _defaultLocationUnit.IsDefault = true;
          }
          return;
        }
        if (_defaultLocationUnit != null)
          _defaultLocationUnit.IsDefault = false;
        base.SetProperty(ref _defaultLocationUnit, value, () => DefaultUnit);
        if (_defaultLocationUnit != null)
          _defaultLocationUnit.IsDefault = true;
        _parent.SetModified();
      }
    }

    #region Commands 

    /// <summary>
    /// Removes this Unit from the list of default units.
    /// </summary>
    public System.Windows.Input.ICommand RemoveUnitCmd { get { return _parent.RemoveDirectionUnitCmd; } }

    #endregion
  }
  #endregion
}
