using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The display units of the application and of the current project: the linear units the
  /// geodesy engine knows (the application's defaults), and the project's map linear units made
  /// from them by the project's display unit settings (units left out, names overridden).
  /// </summary>
  public sealed partial class DisplayUnitEnvironment
  {
    private static DisplayUnitEnvironment _environment;
    private static readonly object _lock = new object();

    private List<LinearDisplayUnit> _appDefaultLinearUnits;
    private List<AngularDisplayUnit> _appDefaultAngularUnits;
    private List<AreaDisplayUnit> _appDefaultAreaUnits;
    private List<LinearDisplayUnit> _mapLinearUnits;
    private List<LinearDisplayUnit> _pageUnits;
    private List<AngularDisplayUnit> _mapAngularUnits;
    private List<AreaDisplayUnit> _mapAreaUnits;
    private List<LocationDisplayUnit> _appDefaultLocationUnits;
    private List<LocationDisplayUnit> _locationUnits;
    private CIMDisplayUnitSettings _settings;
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

    /// <summary>
    /// The current project's map linear units (the application's defaults when no project sets them), as one list that
    /// tells of its changes: it is filled again when the project's units are built again.
    /// </summary>
    public ObservableCollection<LinearDisplayUnit> MapLinearUnits => Synced(() => Observed(_mapLinearUnits));

    private readonly ObservableCollection<LinearDisplayUnit> _observableMapLinearUnits = new ObservableCollection<LinearDisplayUnit>();
    private List<LinearDisplayUnit> _observedMapLinearUnits;

    private ObservableCollection<LinearDisplayUnit> Observed(List<LinearDisplayUnit> units)
    {
      if (!ReferenceEquals(units, _observedMapLinearUnits))
      {
        _observedMapLinearUnits = units;
        _observableMapLinearUnits.Clear();
        foreach (var unit in units)
          _observableMapLinearUnits.Add(unit);
      }
      return _observableMapLinearUnits;
    }

    /// <summary>The current project's page units (linear units, by the project's page unit settings).</summary>
    public IReadOnlyList<LinearDisplayUnit> PageUnits => Synced(() => _pageUnits);

    public IReadOnlyList<AngularDisplayUnit> MapAngularUnits => Synced(() => _mapAngularUnits);

    public IReadOnlyList<AreaDisplayUnit> MapAreaUnits => Synced(() => _mapAreaUnits);

    /// <summary>The project's default unit of each kind: the one its settings name, else the first of the list.</summary>
    public LinearDisplayUnit DefaultMapLinearUnit => DefaultOf(MapLinearUnits, _settings?.MapLinearUnitCategory);

    public LinearDisplayUnit DefaultPageUnit => DefaultOf(PageUnits, _settings?.PageUnitCategory);

    public AngularDisplayUnit DefaultMapAngularUnit => DefaultOf(MapAngularUnits, _settings?.MapAngularUnitCategory);

    public AreaDisplayUnit DefaultMapAreaUnit => DefaultOf(MapAreaUnits, _settings?.MapAreaUnitCategory);

    /// <summary>The project's default unit of 2D symbol sizes: a linear unit by the project's 2D symbol unit settings.</summary>
    public LinearDisplayUnit DefaultSymbol2DUnit => Synced(() => DefaultOf(ApplyCategory(AppDefaultLinearUnits, _settings?.Symbol2DUnitCategory, u => new LinearDisplayUnit(u)), _settings?.Symbol2DUnitCategory));

    /// <summary>The project's default unit of 3D (real-world) symbol sizes, by the project's 3D symbol unit settings.</summary>
    public LinearDisplayUnit DefaultSymbol3DUnit => Synced(() => SymbolUnitOf(_settings?.Symbol3DUnitCategory));

    /// <summary>The current project's 2D and 3D symbol size units (linear units, by the project's symbol unit settings).</summary>
    public IReadOnlyList<LinearDisplayUnit> Symbol2DUnits => Synced(() => ApplyCategory(AppDefaultLinearUnits, _settings?.Symbol2DUnitCategory, u => new LinearDisplayUnit(u)));

    public IReadOnlyList<LinearDisplayUnit> Symbol3DUnits => Synced(() => ApplyCategory(AppDefaultLinearUnits, _settings?.Symbol3DUnitCategory, u => new LinearDisplayUnit(u)));

    /// <summary>The application's page and symbol units: every linear unit of the geodesy engine, as for the map.</summary>
    public IReadOnlyList<LinearDisplayUnit> AppDefaultPageUnits => AppDefaultLinearUnits;

    public IReadOnlyList<LinearDisplayUnit> AppDefaultSymbol2DUnits => AppDefaultLinearUnits;

    public IReadOnlyList<LinearDisplayUnit> AppDefaultSymbol3DUnits => AppDefaultLinearUnits;

    private LinearDisplayUnit SymbolUnitOf(CIMDisplayUnitCategory category) => DefaultOf(ApplyCategory(AppDefaultLinearUnits, category, u => new LinearDisplayUnit(u)), category);

    /// <summary>The current project's location (coordinate) units.</summary>
    public IReadOnlyList<LocationDisplayUnit> LocationUnits => Synced(() => _locationUnits);

    public LocationDisplayUnit DefaultLocationUnit => DefaultOf(LocationUnits, _settings?.LocationUnitCategory);

    /// <summary>
    /// The project's location unit with the code; with includeExcluded, a unit the project's
    /// settings leave out is found among the engine's location units too. Null when neither has it.
    /// </summary>
    public Task<LocationDisplayUnit> FindLocationUnit(int peCode, bool includeExcluded)
    {
      return QueuedTask.Run(() =>
      {
        var unit = LocationUnits.FirstOrDefault(u => u.PECode == peCode);
        if (unit == null && includeExcluded)
        {
          lock (_lock)
            unit = _appDefaultLocationUnits?.FirstOrDefault(u => u.PECode == peCode);
          unit = unit != null ? new LocationDisplayUnit(unit) : null;
        }
        return unit;
      });
    }

    /// <summary>
    /// The project's unit with the code, from the list of the type (from every list for Any);
    /// null when the project has no such unit.
    /// </summary>
    public DisplayUnit GetDisplayUnit(int peCode, DisplayUnitType type = DisplayUnitType.Any)
    {
      IEnumerable<DisplayUnit> units = type switch
      {
        DisplayUnitType.Linear => MapLinearUnits,
        DisplayUnitType.Page or DisplayUnitType.Measurement => PageUnits,
        DisplayUnitType.Angular => MapAngularUnits,
        DisplayUnitType.Location => LocationUnits,
        DisplayUnitType.MapUnits => MapLinearUnits.Concat<DisplayUnit>(MapAngularUnits).Concat(MapAreaUnits),
        DisplayUnitType.Any => MapLinearUnits.Concat<DisplayUnit>(PageUnits).Concat(MapAngularUnits).Concat(MapAreaUnits).Concat(LocationUnits),
        _ => Enumerable.Empty<DisplayUnit>(),
      };
      return units.FirstOrDefault(u => u.PECode == peCode);
    }

    private T Synced<T>(Func<T> list)
    {
      int projectID = CoreModule.Current?.GetCurrentProjectID() ?? -1;
      lock (_lock)
      {
        if (_mapLinearUnits == null || _syncedProjectID != projectID)
          SyncDisplayUnitSettingsWithCIM();
        return list();
      }
    }

    private static T DefaultOf<T>(IReadOnlyList<T> units, CIMDisplayUnitCategory category) where T : DisplayUnit
    {
      return units.FirstOrDefault(u => u.PECode == category?.DefaultUnit) ?? units.FirstOrDefault();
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
      LinearDisplayUnit oldDefaultMapLinearUnit, newDefaultMapLinearUnit, old2D, old3D, oldPage, newPage;
      LocationDisplayUnit oldLocation, newLocation;
      AngularDisplayUnit oldAngular, newAngular;
      AreaDisplayUnit oldArea, newArea;
      lock (_lock)
      {
        oldDefaultMapLinearUnit = _mapLinearUnits == null ? null : DefaultOf(_mapLinearUnits, _settings?.MapLinearUnitCategory);
        old2D = _mapLinearUnits == null ? null : SymbolUnitOf(_settings?.Symbol2DUnitCategory);
        old3D = _mapLinearUnits == null ? null : SymbolUnitOf(_settings?.Symbol3DUnitCategory);
        oldLocation = _locationUnits == null ? null : DefaultOf(_locationUnits, _settings?.LocationUnitCategory);
        oldPage = _pageUnits == null ? null : DefaultOf(_pageUnits, _settings?.PageUnitCategory);
        oldAngular = _mapAngularUnits == null ? null : DefaultOf(_mapAngularUnits, _settings?.MapAngularUnitCategory);
        oldArea = _mapAreaUnits == null ? null : DefaultOf(_mapAreaUnits, _settings?.MapAreaUnitCategory);
        _appDefaultAngularUnits ??= LoadAppDefaultUnits(g => g.QueryAngularUnitNames(), (g, code, name) =>
        {
          string displayName = name, pluralName = name, abbrevName = name;
          g.QueryAngularUnitNameValues(code, ref displayName, ref pluralName, ref abbrevName);
          return new AngularDisplayUnit(displayName, pluralName, abbrevName, code);
        });
        _appDefaultAreaUnits ??= LoadAppDefaultUnits(g => g.QueryAreaUnitNames(), (g, code, name) =>
        {
          string displayName = name, pluralName = name, abbrevName = name;
          g.QueryAreaUnitNameValues(code, ref displayName, ref pluralName, ref abbrevName);
          return new AreaDisplayUnit(displayName, pluralName, abbrevName, code);
        }, g => g.QueryAreaUnitCodes());
        _appDefaultLocationUnits ??= LoadAppDefaultUnits(g => g.QueryLocationUnitNames(), (g, code, name) =>
          new LocationDisplayUnit(name, g.QueryPluralFromCode(code), g.QueryAbbreviationFromCode(code), code), g => g.QueryLocationUnitCodes());
        _settings = settings;
        _mapLinearUnits = ApplyCategory(AppDefaultLinearUnits, settings?.MapLinearUnitCategory, u => new LinearDisplayUnit(u));
        _pageUnits = ApplyCategory(AppDefaultLinearUnits, settings?.PageUnitCategory, u => new LinearDisplayUnit(u));
        _mapAngularUnits = ApplyCategory(_appDefaultAngularUnits, settings?.MapAngularUnitCategory, u => new AngularDisplayUnit(u));
        _mapAreaUnits = ApplyCategory(_appDefaultAreaUnits, settings?.MapAreaUnitCategory, u => new AreaDisplayUnit(u));
        _locationUnits = ApplyCategory(_appDefaultLocationUnits, settings?.LocationUnitCategory, u => new LocationDisplayUnit(u));
        _syncedProjectID = projectID;
        newDefaultMapLinearUnit = DefaultOf(_mapLinearUnits, settings?.MapLinearUnitCategory);
        newLocation = DefaultOf(_locationUnits, settings?.LocationUnitCategory);
        newPage = DefaultOf(_pageUnits, settings?.PageUnitCategory);
        newAngular = DefaultOf(_mapAngularUnits, settings?.MapAngularUnitCategory);
        newArea = DefaultOf(_mapAreaUnits, settings?.MapAreaUnitCategory);
      }
      // The first read of the units sets the default; a later one that changes it tells the program.
      if (oldDefaultMapLinearUnit != null && newDefaultMapLinearUnit != null && oldDefaultMapLinearUnit.PECode != newDefaultMapLinearUnit.PECode)
        DefaultMapLinearUnitChangedEvent.Publish(new UnitChangedEventArgs(oldDefaultMapLinearUnit, newDefaultMapLinearUnit));
      // So do the default symbol units (the new ones read from the settings just taken).
      LinearDisplayUnit new2D = SymbolUnitOf(settings?.Symbol2DUnitCategory), new3D = SymbolUnitOf(settings?.Symbol3DUnitCategory);
      if (old2D != null && new2D != null && old2D.PECode != new2D.PECode)
        DefaultSymbol2DUnitChangedEvent.Publish(new UnitChangedEventArgs(old2D, new2D));
      if (old3D != null && new3D != null && old3D.PECode != new3D.PECode)
        DefaultSymbol3DUnitChangedEvent.Publish(new UnitChangedEventArgs(old3D, new3D));
      if (oldLocation != null && newLocation != null && oldLocation.PECode != newLocation.PECode)
        DefaultLocationUnitChangedEvent.Publish(new UnitChangedEventArgs(oldLocation, newLocation));
      if (oldPage != null && newPage != null && oldPage.PECode != newPage.PECode)
        DefaultPageUnitChangedEvent.Publish(new UnitChangedEventArgs(oldPage, newPage));
      if (oldAngular != null && newAngular != null && oldAngular.PECode != newAngular.PECode)
        DefaultMapAngularUnitChangedEvent.Publish(new UnitChangedEventArgs(oldAngular, newAngular));
      if (oldArea != null && newArea != null && oldArea.PECode != newArea.PECode)
        DefaultMapAreaUnitChangedEvent.Publish(new UnitChangedEventArgs(oldArea, newArea));
    }

    /// <summary>The units less the category's excluded ones, with the category's names where it overrides them.</summary>
    private static List<T> ApplyCategory<T>(IEnumerable<T> units, CIMDisplayUnitCategory category, Func<T, T> copyOf) where T : DisplayUnit
    {
      var excluded = new HashSet<int>(category?.ExcludedUnits ?? Array.Empty<int>());
      var overrides = (category?.UnitOverrides ?? Array.Empty<CIMDisplayUnit>()).Where(o => o != null)
        .GroupBy(o => o.WKID).ToDictionary(g => g.Key, g => g.First());
      var result = new List<T>();
      foreach (var unit in units.Where(u => !excluded.Contains(u.PECode)))
      {
        var copy = copyOf(unit);
        if (overrides.TryGetValue(unit.PECode, out var o))
          ((DisplayUnit)copy).Define(string.IsNullOrEmpty(o.Name) ? unit.DisplayName : o.Name,
            string.IsNullOrEmpty(o.PluralName) ? unit.DisplayNamePlural : o.PluralName,
            string.IsNullOrEmpty(o.AbbreviationName) ? unit.AbbreviationName : o.AbbreviationName,
            unit.PEName, unit.PECode);
        result.Add(copy);
      }
      return result;
    }

    /// <summary>Every unit of a kind that the geodesy engine knows, made by unitOf from its code (from codes, in the order of the names, where the engine lists them) and name.</summary>
    private static List<T> LoadAppDefaultUnits<T>(Func<IGeodesyService, string[]> names, Func<IGeodesyService, int, string, T> unitOf, Func<IGeodesyService, int[]> codes = null)
    {
      var units = new List<T>();
      var geodesy = GeodesyUtilities.GeodesyService;
      if (geodesy == null)
        return units;
      string[] unitNames = names(geodesy) ?? Array.Empty<string>();
      int[] unitCodes = codes?.Invoke(geodesy);
      for (int i = 0; i < unitNames.Length; i++)
        units.Add(unitOf(geodesy, unitCodes != null && i < unitCodes.Length ? unitCodes[i] : geodesy.QueryUnitCodeFromName(unitNames[i]), unitNames[i]));
      return units;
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
