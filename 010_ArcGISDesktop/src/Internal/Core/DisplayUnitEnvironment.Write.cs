using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.UnitFormats;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The write side of the display unit environment, as the unit formats use it: the direction
  /// units, a kind's unit list and default replaced in the project's settings, the settings saved
  /// to the project and the project units changed event.
  /// </summary>
  public sealed partial class DisplayUnitEnvironment
  {
    private List<DirectionDisplayUnit> _appDefaultDirectionUnits;

    /// <summary>The current project's direction units (every direction unit, by the project's direction unit settings).</summary>
    public IReadOnlyList<DirectionDisplayUnit> DirectionUnits => Synced(() => ApplyCategory(AppDefaultDirectionUnits, _settings?.DirectionUnitCategory, u => new DirectionDisplayUnit(u)));

    public DirectionDisplayUnit DefaultDirectionUnit => DefaultOf(DirectionUnits, _settings?.DirectionUnitCategory);

    private List<DirectionDisplayUnit> AppDefaultDirectionUnits
    {
      get
      {
        lock (_lock)
          return _appDefaultDirectionUnits ??= DirectionDisplayUnit.QueryDirectionUnits().ToList();
      }
    }

    /// <summary>
    /// Makes the units the project's units of the kind (the kind's other units left out, the
    /// names that differ kept as overrides) with the default; true when the default changed.
    /// </summary>
    public bool ReplaceUnits(IList<DisplayUnit> units, DisplayUnit defaultUnit, UnitFormatType unitType)
    {
      lock (_lock)
      {
        var category = CategoryOf(unitType);
        var codes = new HashSet<int>(units.Select(u => u.PECode));
        var all = AppDefaultUnitsOf(unitType).ToList();
        category.ExcludedUnits = all.Where(u => !codes.Contains(u.PECode)).Select(u => u.PECode).Distinct().ToArray();
        category.UnitOverrides = units.Where(u =>
          {
            var app = all.FirstOrDefault(a => a.PECode == u.PECode);
            return app == null || app.DisplayName != u.DisplayName || app.DisplayNamePlural != u.DisplayNamePlural || app.AbbreviationName != u.AbbreviationName;
          })
          .Select(u => new CIMDisplayUnit { WKID = u.PECode, Name = u.DisplayName, PluralName = u.DisplayNamePlural, AbbreviationName = u.AbbreviationName })
          .ToArray();
        bool defaultChanged = defaultUnit != null && category.DefaultUnit != defaultUnit.PECode;
        if (defaultUnit != null)
          category.DefaultUnit = defaultUnit.PECode;
        ApplySettings(_settings);
        return defaultChanged;
      }
    }

    /// <summary>Makes the unit the project's default unit of the kind.</summary>
    public void ReplaceDefault(DisplayUnit defaultUnit, UnitFormatType unitType)
    {
      lock (_lock)
      {
        CategoryOf(unitType).DefaultUnit = defaultUnit.PECode;
        ApplySettings(_settings);
      }
    }

    /// <summary>Writes the display unit settings into the current project (nothing without a project).</summary>
    public void SaveUnitsToProject()
    {
      int projectID = CoreModule.Current?.GetCurrentProjectID() ?? -1;
      var service = CoreModule.ProjectService;
      CIMDisplayUnitSettings settings;
      lock (_lock)
        settings = _settings;
      if (projectID < 0 || service == null || settings == null)
        return;
      service.SetDisplayUnitSettings(projectID, service.CreateCIMPayload(null, settings.ToXml()));
    }

    /// <summary>Tells the program that the project's unit formats changed; the hint names the kinds whose default changed.</summary>
    public void FireProjectUnitsChangedEvent(IEnumerable<UnitFormatType> defaultsChanged)
    {
      ProjectUnitFormatsChangedEvent.Publish(new ProjectUnitFormatsChangedEventArgs(defaultsChanged));
    }

    /// <summary>The settings' category of the kind, made where the settings lack it (the project's units read first).</summary>
    private CIMDisplayUnitCategory CategoryOf(UnitFormatType unitType)
    {
      if (_mapLinearUnits == null)
        SyncDisplayUnitSettingsWithCIM();
      _settings ??= new CIMDisplayUnitSettings();
      switch (unitType)
      {
        case UnitFormatType.Angular: return _settings.MapAngularUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Area: return _settings.MapAreaUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Direction: return _settings.DirectionUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Location: return _settings.LocationUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Page: return _settings.PageUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Symbol2D: return _settings.Symbol2DUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Symbol3D: return _settings.Symbol3DUnitCategory ??= new CIMDisplayUnitCategory();
        case UnitFormatType.Distance: return _settings.MapLinearUnitCategory ??= new CIMDisplayUnitCategory();
        default: throw new ArgumentOutOfRangeException(nameof(unitType));
      }
    }

    private IEnumerable<DisplayUnit> AppDefaultUnitsOf(UnitFormatType unitType)
    {
      switch (unitType)
      {
        case UnitFormatType.Angular: return _appDefaultAngularUnits ?? new List<AngularDisplayUnit>();
        case UnitFormatType.Area: return _appDefaultAreaUnits ?? new List<AreaDisplayUnit>();
        case UnitFormatType.Direction: return AppDefaultDirectionUnits;
        case UnitFormatType.Location: return _appDefaultLocationUnits ?? new List<LocationDisplayUnit>();
        default: return AppDefaultLinearUnits;
      }
    }

    /// <summary>Rebuilds the project's unit lists from the settings, as reading them from the project does.</summary>
    private void ApplySettings(CIMDisplayUnitSettings settings)
    {
      _mapLinearUnits = ApplyCategory(AppDefaultLinearUnits, settings?.MapLinearUnitCategory, u => new LinearDisplayUnit(u));
      _pageUnits = ApplyCategory(AppDefaultLinearUnits, settings?.PageUnitCategory, u => new LinearDisplayUnit(u));
      _mapAngularUnits = ApplyCategory(_appDefaultAngularUnits ?? new List<AngularDisplayUnit>(), settings?.MapAngularUnitCategory, u => new AngularDisplayUnit(u));
      _mapAreaUnits = ApplyCategory(_appDefaultAreaUnits ?? new List<AreaDisplayUnit>(), settings?.MapAreaUnitCategory, u => new AreaDisplayUnit(u));
      _locationUnits = ApplyCategory(_appDefaultLocationUnits ?? new List<LocationDisplayUnit>(), settings?.LocationUnitCategory, u => new LocationDisplayUnit(u));
    }
  }

  /// <summary>The unit formats' views of the environment's units.</summary>
  internal static class DisplayUnitFormatExtensions
  {
    /// <summary>The unit as a unit format of the kind.</summary>
    public static DisplayUnitFormat ToDisplayUnitFormat(this DisplayUnit unit, UnitFormatType unitType)
      => unit == null ? null : new DisplayUnitFormat(unit, unitType);

    /// <summary>The units as unit formats of the kind, in their order.</summary>
    public static List<DisplayUnitFormat> ToDisplayUnitFormatList<T>(this IEnumerable<T> units, UnitFormatType unitType) where T : DisplayUnit
      => units.Select(u => u.ToDisplayUnitFormat(unitType)).ToList();
  }
}
