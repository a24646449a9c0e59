/*
 * Tracks the current 2D and 3D symbol display units for the symbol editor and converts sizes
 * between stored values and the unit shown to the user. One static instance holds both units. It
 * is created on demand by any static helper, or replaced whenever the constructor runs. It follows
 * the default-unit change events and then calls every registered ISymbolUnitChangeListener. The
 * nullable flag picks the unit: true means the 3D unit, false the 2D unit, and null leaves values
 * unchanged or gives an empty label.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;

using System.ComponentModel;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class SymbolEditorUnits : INotifyPropertyChanged
  {
    /// <summary>
    /// Shared state read by all static helpers; the last instance constructed becomes the one they
    /// use.
    /// </summary>
    private static SymbolEditorUnits _Instance;

    /// <summary>
    /// Each construction subscribes its own pair of event handlers, and all of them notify the same
    /// static listener list.
    /// </summary>
    public SymbolEditorUnits()
    {
      _Instance = this;
      // Without an environment both units stay null, which later shows as "?" and makes the
      // conversions fall back to the code 109016.
      if (DisplayUnitEnvironment.GetEnvironment != null)
      {
        _Symbol2DUnit = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;
        _Symbol3DUnit = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol3DUnit;
      }
      DefaultSymbol2DUnitChangedEvent.Subscribe(OnSymbol2DUnitChanged, false);
      DefaultSymbol3DUnitChangedEvent.Subscribe(OnSymbol3DUnitChanged, false);
    }
    private DisplayUnit _Symbol2DUnit;
    private DisplayUnit _Symbol3DUnit;

    /// <summary>
    /// Stores the new unit before calling listeners, so a listener that calls Unit or Convert
    /// already sees the new value.
    /// </summary>
    private void OnSymbol2DUnitChanged(UnitChangedEventArgs args)
    {
      _Symbol2DUnit = args.NewUnit;
      foreach (var listener in _Listeners)
      {
        listener.Symbol2DUnitChanged();
      }
    }
    private void OnSymbol3DUnitChanged(UnitChangedEventArgs args)
    {
      _Symbol3DUnit = args.NewUnit;
      foreach (var listener in _Listeners)
      {
        listener.Symbol3DUnitChanged();
      }
    }
    /// <summary>
    /// Returns the abbreviation shown beside a size, for example "?" when the selected unit has not
    /// been set.
    /// </summary>
    public static string Unit(bool? useRealWorldForSizes)
    {
      if (!useRealWorldForSizes.HasValue || !useRealWorldForSizes.HasValue)
        return "";
      if (_Instance == null)
        _Instance = new SymbolEditorUnits();

      // True selects the 3D unit and false selects the 2D unit; the same choice is made in Convert
      // and ConvertBack.
      var unit = useRealWorldForSizes.Value ? _Instance._Symbol3DUnit : _Instance._Symbol2DUnit;
      return unit != null ? unit.AbbreviationName : "?";
    }
    /// <summary>
    /// Picks the spin increment for a unit. Listed unit codes are checked first. Linear units are
    /// then matched by exact meters-per-unit, so 0.1 gives 0.01 and 0.0254 gives 0.0125. Everything
    /// else steps by 1.
    /// </summary>
    public static double StepValue(DisplayUnit unit)
    {
      var linearUnit = unit as LinearDisplayUnit;

      // These codes are compared before the linear-unit test, so they win even when the unit is
      // also a LinearDisplayUnit.
      if (unit.PECode == 1025)
        return 0.25;
      else if (unit.PECode == 1033)
        return 0.025;
      else if (unit.PECode == 109008 || unit.PECode == 109009)
        return 0.0125;

      if (linearUnit != null)
      {
        // Exact floating-point equality, so only a unit whose MetersPerUnit is stored as exactly
        // this value matches.
        if (linearUnit.MetersPerUnit == 0.1)
          return 0.01;
        else if (linearUnit.MetersPerUnit == 0.0254)
          return 0.0125;
        else
          return 1.00;
      }
      return 1.00;
    }
    /// <summary>
    /// Only the 2D case uses a unit-specific step; null or true always gives 1.
    /// </summary>
    public static double StepValue(bool? useRealWorldForSizes)
    {
      if (!useRealWorldForSizes.HasValue || !useRealWorldForSizes.HasValue)
        return 1.00;
      if (useRealWorldForSizes.Value)
        return 1.00;
      if (_Instance == null)
        _Instance = new SymbolEditorUnits();

      return StepValue(_Instance._Symbol2DUnit);
    }
    /// <summary>
    /// Converts a stored size into the displayed unit. 3D values are treated as code 9001 and 2D
    /// values as code 109016, and both are converted to the selected unit's code.
    /// </summary>
    public static double Convert(double value, bool? useRealWorldForSizes)
    {
      if (!useRealWorldForSizes.HasValue || !useRealWorldForSizes.HasValue)
        return value;
      if (_Instance == null)
        _Instance = new SymbolEditorUnits();

      // When no unit is set, the target falls back to 109016, which in the 2D branch is the same
      // code as the source.
      var unit = useRealWorldForSizes.Value ? _Instance._Symbol3DUnit : _Instance._Symbol2DUnit;
      if (useRealWorldForSizes.Value) // in meters (3d/mapspace)
        return GeodesyUtilities.GeodesyService.ConvertDistance(value, 9001,
          unit != null ? unit.PECode : 109016);
      else
        return GeodesyUtilities.GeodesyService.ConvertDistance(value, 109016,
          unit != null ? unit.PECode : 109016);
    }
    /// <summary>
    /// Inverse of Convert: the same source and target codes are passed in swapped order, so a value
    /// converted and then converted back returns to the stored unit.
    /// </summary>
    public static double ConvertBack(double value, bool? useRealWorldForSizes)
    {
      if (!useRealWorldForSizes.HasValue || !useRealWorldForSizes.HasValue)
        return value;
      if (_Instance == null)
        _Instance = new SymbolEditorUnits();

      var unit = useRealWorldForSizes.Value ? _Instance._Symbol3DUnit : _Instance._Symbol2DUnit;
      if (useRealWorldForSizes.Value) // in meters (3d/mapspace)
          return GeodesyUtilities.GeodesyService.ConvertDistance(value,
            unit != null ? unit.PECode : 109016,
            9001);
      else
        return GeodesyUtilities.GeodesyService.ConvertDistance(value,
          unit != null ? unit.PECode : 109016,
          109016);
    }
    /// <summary>
    /// Static, so listeners outlive any single instance and must be removed with UnregisterHandler.
    /// </summary>
    private static List<ISymbolUnitChangeListener> _Listeners = new List<ISymbolUnitChangeListener>();
    /// <summary>
    /// No duplicate check: a listener added twice is called twice per change.
    /// </summary>
    public static void RegisterHandler(ISymbolUnitChangeListener listener)
    {
      _Listeners.Add(listener);
    }
    /// <summary>
    /// Removes one occurrence only, so a listener registered twice needs two calls.
    /// </summary>
    public static void UnregisterHandler(ISymbolUnitChangeListener listener)
    {
      if (_Listeners.Contains(listener))
        _Listeners.Remove(listener);
    }

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raises PropertyChanged for the given name, doing nothing when no handler is attached.
    /// </summary>
    private void OnNotifyPropertyChanged(string propName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
      }
    }
  }
}
