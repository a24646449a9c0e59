using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using static ArcGIS.Desktop.Internal.Core.GeodesyUtilities;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
  public static class UnitUtils
  {
    #region Internal Type Definition

    /// <summary>
    /// Pairs a unit with its display, plural and abbreviated names for use in the user interface.
    /// </summary>
    public record UnitNames(Unit Unit, string DisplayName, string PluralName, string AbbrevName);

    #endregion Internal Type Definition

    #region Public Functions

    /// <summary>
    /// Returns the names associated with the input <see cref="LinearUnit"/>.
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    /// <remarks>
    /// Useful when presenting units in the user interface where the unit names need to be displayed.
    /// </remarks>
    public static UnitNames GetUnitNames(this LinearUnit unit)
    {
      // The names start as empty strings so the record is never built with null names, even if the
      // query leaves a ref argument unassigned.
      string displayName = String.Empty;
      string pluralName = String.Empty;
      string abbrevName = String.Empty;

      GeodesyService.QueryLinearUnitNameValues(unit.FactoryCode, ref displayName, ref pluralName, ref abbrevName);
      return new UnitNames(unit, displayName, pluralName, abbrevName);
    }

    /// <summary>
    /// Returns the names associated with the input <see cref="AngularUnit"/>.
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    /// <remarks>
    /// Useful when presenting units in the user interface where the unit names need to be displayed.
    /// </remarks>
    public static UnitNames GetUnitNames(this AngularUnit unit)
    {
      string displayName = String.Empty;
      string pluralName = String.Empty;
      string abbrevName = String.Empty;

      GeodesyService.QueryAngularUnitNameValues(unit.FactoryCode, ref displayName, ref pluralName, ref abbrevName);
      return new UnitNames(unit, displayName, pluralName, abbrevName);
    }

    /// <summary>
    /// Returns the names associated with the input <see cref="AreaUnit"/>.
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    /// <remarks>
    /// Useful when presenting units in the user interface where the unit names need to be displayed.
    /// </remarks>
    public static UnitNames GetUnitNames(this AreaUnit unit)
    {
      string displayName = String.Empty;
      string pluralName = String.Empty;
      string abbrevName = String.Empty;

      GeodesyService.QueryAreaUnitNameValues(unit.FactoryCode, ref displayName, ref pluralName, ref abbrevName);
      return new UnitNames(unit, displayName, pluralName, abbrevName);
    }

    /// <summary>
    /// Returns the names associated with the input <see cref="Unit"/>.
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    /// <remarks>
    /// Useful when presenting units in the user interface where the unit names need to be displayed.
    /// </remarks>
    public static UnitNames GetUnitNames(this Unit unit)
    {
      // GridUnit is matched before the catch-all so it gets a specific message; null is handled as
      // its own case and raises ArgumentNullException rather than the generic ArgumentException.
      UnitNames unitNames = 
        unit switch
        {
          LinearUnit linearUnit => GetUnitNames(linearUnit),
          AngularUnit angularUnit => GetUnitNames(angularUnit),
          AreaUnit areaUnit => GetUnitNames(areaUnit),
          GridUnit gridUnit => throw new ArgumentException("GridUnits are not supported.", nameof(unit)),
          null => throw new ArgumentNullException(nameof(unit)),
          _ => throw new ArgumentException("Unknown unit type encountered.", nameof(unit)),
        };

      return unitNames;
    }

    public static LinearDisplayUnit FindExistingLinearUnit(int peCode, DisplayUnitEnvironment displayUnitEnv = null)
    {
      // A null environment falls back to the process-wide DisplayUnitEnvironment.GetEnvironment,
      // so callers may omit it.
      DisplayUnitEnvironment displayUnitEnvCurrent = displayUnitEnv ?? DisplayUnitEnvironment.GetEnvironment;
      // Current settings are searched before the application defaults; a code present in both
      // always resolves to the current-settings instance, and null is returned only when neither
      // set holds it.
      return FindExistingLinearUnit(peCode, displayUnitEnvCurrent.MapLinearUnits, displayUnitEnvCurrent.PageUnits, displayUnitEnvCurrent.Symbol2DUnits, displayUnitEnvCurrent.Symbol3DUnits) ??
             FindExistingLinearUnit(peCode, displayUnitEnvCurrent.AppDefaultLinearUnits, displayUnitEnvCurrent.AppDefaultPageUnits, displayUnitEnvCurrent.AppDefaultSymbol2DUnits, displayUnitEnvCurrent.AppDefaultSymbol3DUnits);
    }

    /// <summary>
    /// Searches the lists in a fixed priority order (map linear, page, 2D symbol, 3D symbol) and
    /// returns the first unit whose PECode matches, or null if none does.
    /// </summary>
    private static LinearDisplayUnit FindExistingLinearUnit(int peCode, IReadOnlyCollection<LinearDisplayUnit> linearUnits, IReadOnlyCollection<LinearDisplayUnit> pageUnits, IReadOnlyCollection<LinearDisplayUnit> symbol2DUnits, IReadOnlyCollection<LinearDisplayUnit> symbol3DUnits)
    {
      // FirstOrDefault returns the earliest match, so if a list holds the same code twice, the
      // first entry wins.
      LinearDisplayUnit linearUnit1 = linearUnits.FirstOrDefault(lu => lu.PECode == peCode);
      if (linearUnit1 != null)
        return linearUnit1;
      LinearDisplayUnit linearUnit2 = pageUnits.FirstOrDefault(lu => lu.PECode == peCode);
      if (linearUnit2 != null)
        return linearUnit2;
      LinearDisplayUnit linearUnit3 = symbol2DUnits.FirstOrDefault(lu => lu.PECode == peCode);
      if (linearUnit3 != null)
        return linearUnit3;
      LinearDisplayUnit linearUnit4 = symbol3DUnits.FirstOrDefault(lu => lu.PECode == peCode);
      if (linearUnit4 != null)
        return linearUnit4;
      return null;
    }

    #endregion Public Functions
  }
}
