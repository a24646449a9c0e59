using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The display units of the application and of the current project: the linear units the
  /// geodesy engine knows (the application's defaults), and the project's map linear units made
  /// from them by the project's display unit settings (units left out, names overridden).
  /// </summary>
  public sealed class DisplayUnitEnvironment
  {
    private static DisplayUnitEnvironment _environment;
    private static readonly object _lock = new object();

    private List<LinearDisplayUnit> _appDefaultLinearUnits;
    private List<LinearDisplayUnit> _mapLinearUnits;
    private int _syncedProjectID = -1;

    private DisplayUnitEnvironment() { }

    /// <summary>Creates the environment at start; later calls keep the one there is.</summary>
    public static void Initialize()
    {
      lock (_lock)
        _environment ??= new DisplayUnitEnvironment();
    }

    public static DisplayUnitEnvironment GetEnvironment
    {
      get
      {
        Initialize();
        return _environment;
      }
    }

    /// <summary>Every linear unit of the geodesy engine, with its names.</summary>
    public IReadOnlyList<LinearDisplayUnit> AppDefaultLinearUnits
    {
      get
      {
        lock (_lock)
          return _appDefaultLinearUnits ??= LoadAppDefaultLinearUnits();
      }
    }

    /// <summary>The current project's map linear units (the application's defaults when no project sets them).</summary>
    public IReadOnlyList<LinearDisplayUnit> MapLinearUnits
    {
      get
      {
        int projectID = CoreModule.Current?.GetCurrentProjectID() ?? -1;
        lock (_lock)
        {
          if (_mapLinearUnits == null || _syncedProjectID != projectID)
            SyncDisplayUnitSettingsWithCIM();
          return _mapLinearUnits;
        }
      }
    }

    /// <summary>
    /// Reads the current project's display unit settings again (e.g. after a map brought its
    /// own) and rebuilds the project's units from them.
    /// </summary>
    public void SyncDisplayUnitSettingsWithCIM()
    {
      int projectID = CoreModule.Current?.GetCurrentProjectID() ?? -1;
      CIMDisplayUnitSettings settings = null;
      if (projectID >= 0)
      {
        try
        {
          string xml = CoreModule.ProjectService?.GetDisplayUnitSettings(projectID)?.GetXMLString();
          if (!string.IsNullOrEmpty(xml))
            settings = XmlUtil.DeserializeXMLEx<CIMDisplayUnitSettings>(xml);
        }
        catch (Exception)
        {
          settings = null;
        }
      }
      lock (_lock)
      {
        _mapLinearUnits = ApplyCategory(AppDefaultLinearUnits, settings?.MapLinearUnitCategory);
        _syncedProjectID = projectID;
      }
    }

    /// <summary>The units less the category's excluded ones, with the category's names where it overrides them.</summary>
    private static List<LinearDisplayUnit> ApplyCategory(IEnumerable<LinearDisplayUnit> units, CIMDisplayUnitCategory category)
    {
      var excluded = new HashSet<int>(category?.ExcludedUnits ?? Array.Empty<int>());
      var overrides = (category?.UnitOverrides ?? Array.Empty<CIMDisplayUnit>()).Where(o => o != null)
        .GroupBy(o => o.WKID).ToDictionary(g => g.Key, g => g.First());
      var result = new List<LinearDisplayUnit>();
      foreach (var unit in units.Where(u => !excluded.Contains(u.PECode)))
      {
        var copy = new LinearDisplayUnit(unit);
        if (overrides.TryGetValue(unit.PECode, out var o))
          copy.Define(string.IsNullOrEmpty(o.Name) ? unit.DisplayName : o.Name,
            string.IsNullOrEmpty(o.PluralName) ? unit.DisplayNamePlural : o.PluralName,
            string.IsNullOrEmpty(o.AbbreviationName) ? unit.AbbreviationName : o.AbbreviationName,
            unit.PEName, unit.PECode);
        result.Add(copy);
      }
      return result;
    }

    private static List<LinearDisplayUnit> LoadAppDefaultLinearUnits()
    {
      var units = new List<LinearDisplayUnit>();
      var geodesy = GeodesyUtilities.GeodesyService;
      if (geodesy == null)
        return units;
      foreach (string name in geodesy.QueryLinearUnitNames() ?? Array.Empty<string>())
      {
        int code = geodesy.QueryUnitCodeFromName(name);
        string displayName = name, pluralName = name, abbrevName = name;
        geodesy.QueryLinearUnitNameValues(code, ref displayName, ref pluralName, ref abbrevName);
        units.Add(new LinearDisplayUnit(displayName, pluralName, abbrevName, code));
      }
      return units;
    }
  }
}
