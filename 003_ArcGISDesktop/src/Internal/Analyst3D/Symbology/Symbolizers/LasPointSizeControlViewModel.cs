/*
 * View model for a LAS point-size control. It reads a CIMLASPointSplatter into a selected sizing
 * option plus one stored value per sizing method. EditedValue exposes the value for the selected
 * method, in the selected option's unit, and UpdateRendererPointSettings writes the values back
 * into a splatter. Options are grouped by their Group property, and when not 3D only AutoScale is
 * offered and selected. Edits made through SelectedOption or EditedValue invoke the edit callback,
 * while loading from CIM settings does not. GetDefaultLinearUnit picks a supported display unit
 * from the map and layer unit settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology.Symbolizers;

public class LasPointSizeControlViewModel : PropertyChangedBase
{
  /// <summary>
  /// Real-world option chosen from the constructor's unit, used when CIM settings ask for
  /// real-world sizing and no real-world option is already selected.
  /// </summary>
  private readonly PointSizingOption _defaultRealWorldOption;

  private readonly Action _onSettingsEdited;

  private PointSizingOption _selectedOption;

  private uint _fixedPointSize = 4;

  /// <summary>
  /// Always held in meters; EditedValue divides by the selected unit's MetersPerUnit for display.
  /// </summary>
  private double _realWorldSize = 0.1;

  /// <summary>
  /// Held as a percentage: the CIM SplatScale is this value divided by 100, so 100 means a factor
  /// of 1.
  /// </summary>
  private double _splatScale = 100;

  public LasPointSizeControlViewModel(
    CIMLASPointSplatter pointSizeSettings, bool is3D, LinearUnit defaultRealWorldUnit, Action onSettingsEdited)
  {
    Is3D = is3D;
    _onSettingsEdited = onSettingsEdited;
    _defaultRealWorldOption = GetDefaultRealWorldUnitOption(defaultRealWorldUnit);
    OptionsCollectionView = new CollectionViewSource
    {
      Source = CreateOptionsCollection(is3D),
      GroupDescriptions = { new PropertyGroupDescription(nameof(PointSizingOption.Group)) }
    };

    // Runs after _defaultRealWorldOption is set because it may fall back to it; a null argument is
    // treated as default splatter settings.
    UpdateFromCimSettings(pointSizeSettings ?? new CIMLASPointSplatter());
  }

  public bool Is3D { get; }

  public CollectionViewSource OptionsCollectionView { get; }

  public PointSizingOption SelectedOption
  {
    get => _selectedOption;
    set
    {
      // EditedValue depends on the option, so switching from Meters to Feet changes the displayed
      // number while RealWorldSize in meters stays the same.
      if (SetProperty(ref _selectedOption, value))
      {
        NotifyPropertyChanged(nameof(EditedValue));
        NotifyPropertyChanged(nameof(SelectedMethod));
        _onSettingsEdited?.Invoke();
      }
    }
  }

  [MemberNotNull(nameof(_selectedOption))]
  private void SetSelectedOptionFromBackend(PointSizingOption selectedOption)
  {
    if (SetProperty(ref _selectedOption, selectedOption))
    {
      // Do not invoke _onSettingsEdited as it is our property
      NotifyPropertyChanged(nameof(EditedValue));
      NotifyPropertyChanged(nameof(SelectedMethod));
    }
  }

  /// <summary>
  /// Reports AutoScale while nothing is selected.
  /// </summary>
  public LASPointSizingMethod SelectedMethod => SelectedOption?.SizingMethod ?? LASPointSizingMethod.AutoScale;

  public uint FixedPointSize
  {
    get => _fixedPointSize;
    private set
    {
      if (SetProperty(ref _fixedPointSize, value))
      {
        NotifyPropertyChanged(nameof(EditedValue));
      }
    }
  }

  public double RealWorldSize
  {
    get => _realWorldSize;
    private set
    {
      if (SetProperty(ref _realWorldSize, value))
      {
        NotifyPropertyChanged(nameof(EditedValue));
      }
    }
  }

  public double SplatScale
  {
    get => _splatScale;
    private set
    {
      if (SetProperty(ref _splatScale, value))
      {
        NotifyPropertyChanged(nameof(EditedValue));
      }
    }
  }

  public double EditedValue
  {
    get
    {
      // Example: RealWorldSize 0.3048 with the Feet option selected displays 1.
      return SelectedMethod switch
      {
        LASPointSizingMethod.Fixed => FixedPointSize,
        LASPointSizingMethod.AutoScale => SplatScale,
        LASPointSizingMethod.RealWorldSize => RealWorldSize / SelectedOption.Unit.MetersPerUnit,
        _ => throw new ArgumentOutOfRangeException()
      };
    }
    set
    {
      // Unchanged values return early so the edit callback is not fired.
      if (EditedValue == value)
      {
        return;
      }

      switch (SelectedMethod)
      {
        case LASPointSizingMethod.Fixed:
          // The cast truncates, so 4.7 is stored as 4.
          FixedPointSize = (uint)value;
          break;
        case LASPointSizingMethod.AutoScale:
          SplatScale = value;
          break;
        case LASPointSizingMethod.RealWorldSize:
          // Converted back to meters, e.g. 2 with Centimeters selected stores 0.02.
          RealWorldSize = value * SelectedOption.Unit.MetersPerUnit;
          break;
      }

      _onSettingsEdited?.Invoke();
    }
  }

  [MemberNotNull(nameof(_selectedOption))]
  private void UpdateFromCimSettings(CIMLASPointSplatter pointSizeSettings)
  {
    // For real-world sizing an already selected real-world unit is kept, so reloading keeps the
    // user's unit; during construction SelectedOption is still null and the default unit option is
    // used.
    var selectedOption = !Is3D
                           ? PointSizingOption.AutoScale
                           : pointSizeSettings.PointSizingMethod switch
                             {
                               LASPointSizingMethod.RealWorldSize => SelectedOption is { SizingMethod: LASPointSizingMethod.RealWorldSize } ? SelectedOption : _defaultRealWorldOption,
                               LASPointSizingMethod.Fixed => PointSizingOption.Fixed,
                               LASPointSizingMethod.AutoScale => PointSizingOption.AutoScale,
                               // Any other sizing method is not supported
                               // So default to AutoScale
                               _ => PointSizingOption.AutoScale
                             };
    SetSelectedOptionFromBackend(selectedOption);

    if (selectedOption.SizingMethod == LASPointSizingMethod.Fixed)
    {
      // The CIM size is cast to uint before clamping to the option's range.
      FixedPointSize = Math.Clamp((uint)pointSizeSettings.PointSize, (uint)selectedOption.MinVal, (uint)selectedOption.MaxVal);
    }
    else if (selectedOption.SizingMethod == LASPointSizingMethod.RealWorldSize)
    {
      // The option's bounds are in its own unit, so they are converted to meters to match the
      // stored size.
      RealWorldSize = Math.Clamp(pointSizeSettings.PointSize,
        selectedOption.MinVal * selectedOption.Unit.MetersPerUnit,
        selectedOption.MaxVal * selectedOption.Unit.MetersPerUnit);
    }
    else if (selectedOption.SizingMethod == LASPointSizingMethod.AutoScale)
    {
      // Converts the CIM factor to a percentage before clamping, e.g. 0.5 becomes 50.
      SplatScale = Math.Clamp(pointSizeSettings.SplatScale * 100, selectedOption.MinVal, selectedOption.MaxVal);
    }
  }

  public void UpdateRendererPointSettings(CIMLASPointSplatter rendererPointSizeSettings)
  {
    // Fixed and real-world sizing reset SplatScale to 1 so no leftover scale factor applies;
    // AutoScale leaves PointSize as it was.
    rendererPointSizeSettings.PointSizingMethod = SelectedMethod;
    switch (SelectedMethod)
    {
      case LASPointSizingMethod.AutoScale:
        rendererPointSizeSettings.SplatScale = SplatScale / 100;
        break;
      case LASPointSizingMethod.Fixed:
        rendererPointSizeSettings.SplatScale = 1;
        rendererPointSizeSettings.PointSize = FixedPointSize;
        break;
      case LASPointSizingMethod.RealWorldSize:
        rendererPointSizeSettings.SplatScale = 1;
        rendererPointSizeSettings.PointSize = RealWorldSize;
        break;
      default:
        throw new ArgumentOutOfRangeException();
    }
  }

  /// <summary>
  /// The 3D list holds AutoScale, Fixed and four real-world unit options.
  /// </summary>
  private static List<PointSizingOption> CreateOptionsCollection(bool is3D)
  {
    return is3D
             ? new List<PointSizingOption>(capacity: 6)
             {
               PointSizingOption.AutoScale,
               PointSizingOption.Fixed,
               PointSizingOption.Meters,
               PointSizingOption.Centimeters,
               PointSizingOption.Feet,
               PointSizingOption.Inches
             }
             : new List<PointSizingOption>(capacity: 1)
             {
               PointSizingOption.AutoScale
             };
  }

  /// <summary>
  /// A null unit or an unlisted factory code falls back to Meters.
  /// </summary>
  private static PointSizingOption GetDefaultRealWorldUnitOption(LinearUnit linearUnit)
  {
    return linearUnit?.FactoryCode switch
    {
      (int)UnitTypeCode.Meter => PointSizingOption.Meters,
      (int)UnitTypeCode.Centimeter => PointSizingOption.Centimeters,
      (int)UnitTypeCode.Foot => PointSizingOption.Feet,
      (int)UnitTypeCode.Inch => PointSizingOption.Inches,
      _ => PointSizingOption.Meters
    };
  }

  public static async System.Threading.Tasks.Task<LinearUnit> GetDefaultLinearUnit(Layer layer)
  {
    // Tries each source in order and returns the first that maps to a supported unit, or null if
    // none does; the map and layer are read inside QueuedTask.Run.
    return await QueuedTask.Run(() => ConvertToAvailableUnit(layer.Map?.GetLocationUnitFormat()?.MeasurementUnit)
                                      ?? ConvertToAvailableUnit(layer.Map?.GetElevationUnitFormat()?.MeasurementUnit)
                                      ?? ConvertToAvailableUnit(layer.Map?.SpatialReference?.ZUnit)
                                      ?? ConvertToAvailableUnit(layer.Map?.SpatialReference?.Unit)
                                      ?? ConvertToAvailableUnit(layer.GetSpatialReference()?.ZUnit)
                                      ?? ConvertToAvailableUnit(layer.GetSpatialReference()?.Unit));
  }

  // Maps a unit to the closest of the units offered by the LAS point size control, or null if none fits.
  private static LinearUnit ConvertToAvailableUnit(Unit unit)
  {
    // Units without an offered match map to the nearest offered family: kilometers to meters,
    // miles and yards to feet, and US survey units to feet or inches; returning null lets the
    // caller's chain try the next source.
    return unit?.FactoryCode switch
    {
      (int)UnitTypeCode.Meter => LinearUnit.Meters,
      (int)UnitTypeCode.Centimeter => LinearUnit.Centimeters,
      (int)UnitTypeCode.Foot => LinearUnit.Feet,
      (int)UnitTypeCode.Inch => LinearUnit.Inches,
      (int)UnitTypeCode.UsSurveyFoot => LinearUnit.Feet,
      (int)UnitTypeCode.UsSurveyInch => LinearUnit.Inches,
      (int)UnitTypeCode.Kilometer => LinearUnit.Meters,
      (int)UnitTypeCode.UsSurveyMile => LinearUnit.Feet,
      (int)UnitTypeCode.Mile => LinearUnit.Feet,
      (int)UnitTypeCode.Yard => LinearUnit.Feet,
      _ => null
    };
  }
}
