using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core.UnitFormats
{
  /// <summary>
  /// The <c>DisplayUnitFormats</c> class provides access to functionality for managing available unit formats in a 
  /// <see cref="T:ArcGIS.Desktop.Core.Project"/>.
  /// </summary>
  public class DisplayUnitFormats : IDisplayUnitFormats
  {
    #region Fields

    private SortedDictionary<int, DisplayUnitFormat> _angleUnitCache = new SortedDictionary<int, DisplayUnitFormat>();
    private SortedDictionary<int, DisplayUnitFormat> _locationUnitCache = new SortedDictionary<int, DisplayUnitFormat>();
    private SortedDictionary<int, DisplayUnitFormat> _linearUnitCache = new SortedDictionary<int, DisplayUnitFormat>();
    private SortedDictionary<int, DisplayUnitFormat> _areaUnitCache = new SortedDictionary<int, DisplayUnitFormat>();
    private Dictionary<int, DisplayUnitFormat> _directionUnitCache = new Dictionary<int, DisplayUnitFormat>();

    #endregion

    #region Constructors
    private DisplayUnitFormats()
    {
      
    }

    static DisplayUnitFormats()
    {
      Instance = new DisplayUnitFormats();
    }

    #endregion

    #region InstanceMember
    /// <summary>
    /// Gets the singleton instance of DisplayUnitFormats.
    /// </summary>
    public static IDisplayUnitFormats Instance { get; }

    #endregion

    #region Public Methods
    /// <summary>
    /// Returns the default <see cref="T:ArcGIS.Desktop.Core.DisplayUnitFormat"/> for the project, by format type.
    /// </summary>
    /// <param name="defaultFormatType"></param>
    /// <returns>The default unit for the format type</returns>
    public DisplayUnitFormat GetDefaultProjectUnitFormat(UnitFormatType defaultFormatType)
    {
      return GetCurrentDefaultInternal(defaultFormatType);
    }

    /// <summary>
    /// Sets the default <see cref="T:ArcGIS.Desktop.Core.DisplayUnitFormat"/> for the project. The type of default format is defined by the 
    /// parameter. <c>defaultFormat</c> type must be one of the editable by user types: Angular, Area, Direction, Distance, Location, Page, Symbol2D, Symbol3D.
    /// If the default format is changed and it does not yet exist in the list of predefined units, the list of predefined units will be
    /// extended by the default unit format.
    /// </summary>
    /// <param name="defaultFormat"></param>
    public void SetDefaultProjectUnitFormat(DisplayUnitFormat defaultFormat)
    {
      // Any type is accepted here, including Page and Symbol units, unlike SetProjectUnitFormats.
      if (!QueuedTask.OnWorker)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      // With no open project, the call silently does nothing rather than throwing.
      if (Project.Current == null)
        return;

      if (defaultFormat == null)
        throw new ArgumentNullException("defaultFormat");

      var format_type = defaultFormat.UnitFormatType;

      // The current project list is passed in unchanged, with changeUnits false, so only the
      // default is replaced. The list is rewritten only when the new default is not already in it.
      SetUnits(GetCurrentUnitsInternal(format_type), defaultFormat, format_type, true);
    }

    /// <summary>
    /// Returns a list of <see cref="T:ArcGIS.Desktop.Core.DisplayUnitFormat"/> types, currently available in the project.
    /// </summary>
    /// <param name="unitFormat"></param>
    /// <returns></returns>
    public IList<DisplayUnitFormat> GetProjectUnitFormats(UnitFormatType unitFormat)
    {
      return GetCurrentUnitsInternal(unitFormat);
    }

    /// <summary>
    /// Replaces the list of project units in the project with the given units. <c>units</c> list cannot be empty and all the units
    /// in the list must be of type <c>UnitFormatType</c>: Angular, Area, Direction, Distance, Location.
    /// If the default unit exists in the list of <c>units</c>, the task will be considered asynchronous and <c>projectUnits</c> and <c>defaultUnit</c> 
    /// will replace the current values in the project. The methods should be called on QueuedTask 
    /// otherwise it will raise an exception.
    /// </summary>
    /// <param name="projectUnits"></param>
    /// <param name="defaultUnit"></param>
    public void SetProjectUnitFormats(IList<DisplayUnitFormat> projectUnits, DisplayUnitFormat defaultUnit = null)
    {
      if (!QueuedTask.OnWorker)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      if (Project.Current == null)
        return;

      if (projectUnits == null || projectUnits.Count() < 1)
        throw new ArgumentException("availableUnits must have at least one entry");

      // The first entry sets the type, and every other entry and the default must match it. The
      // type must be one of the five editable ones.
      var change_what = projectUnits[0].UnitFormatType;

      if (!UnitsAreEditable(change_what))
        throw new InvalidOperationException($"{change_what} units cannot be changed");

      if (projectUnits.Any(dfu => dfu.UnitFormatType != change_what))
        throw new ArgumentException("project unit not of type " + change_what.ToString());

      if (defaultUnit != null && defaultUnit.UnitFormatType != change_what)
        throw new ArgumentException("default unit not of type " + change_what.ToString());
    
      // Both the list and any default are marked as changed values. With no default, the current
      // default is kept, and it is added to the list if it is missing.
      SetUnits(projectUnits, defaultUnit, change_what, defaultUnit != null, true);
    }

    /// <summary>
    /// Returns the list of <see cref="T:ArcGIS.Desktop.Core.DisplayUnitFormat"/> types, available for use in the project.
    /// This is a list of <see cref="T:ArcGIS.Desktop.Core.DisplayUnitFormat"/> types, supported by ArcGIS and any user-defined <see cref="T:ArcGIS.Desktop.Core.DisplayUnitFormat"/> types in the project.
    /// </summary>
    /// <param name="unitFormat"></param>
    /// <returns></returns>
    public IList<DisplayUnitFormat> GetPredefinedProjectUnitFormats(UnitFormatType unitFormat)
    {
      var predefined_units = GetPredefinedUnitsOfType(unitFormat);

      var project_units = GetProjectUnitFormats(unitFormat);

      // Merges the standard units with the project's own units, dropping a standard unit when the
      // project has one with the same code and name. Example: a standard list {Meters, Feet} and a
      // project list {Feet, custom Chains} give Chains, Feet, Meters, sorted by name, with Feet
      // taken from the project.
      var predefined_without_project_units = predefined_units.Where(
        du1 =>
          {
            return !project_units.Any(
              du2 => du2.UnitCode== du1.UnitCode && du2.UnitName == du1.UnitName);
          }).ToList();

      predefined_without_project_units.AddRange(project_units);

      return predefined_without_project_units.OrderBy(du => du.UnitName).ToList();
    }

    #endregion

    #region Private Members
    private DisplayUnitFormat GetCurrentDefaultInternal(UnitFormatType unitFormat)
    {
      // Reads the shared environment, so callers must be on the QueuedTask worker thread. The same
      // applies to the public getters that route through here.
      if (!QueuedTask.OnWorker)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      DisplayUnitEnvironment environment = DisplayUnitEnvironment.GetEnvironment;

      switch (unitFormat)
      {
        case UnitFormatType.Angular:
          return environment.DefaultMapAngularUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Area:
          return environment.DefaultMapAreaUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Direction:
          return environment.DefaultDirectionUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Distance:
          return environment.DefaultMapLinearUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Location:
          return environment.DefaultLocationUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Page:
          return environment.DefaultPageUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Symbol2D:
          return environment.DefaultSymbol2DUnit.ToDisplayUnitFormat(unitFormat);
        case UnitFormatType.Symbol3D:
          return environment.DefaultSymbol3DUnit.ToDisplayUnitFormat(unitFormat);
        default:
          // Types without a mapping return null, which the public getters pass on to the caller.
          return null;
      }
    }

    private List<DisplayUnitFormat> GetCurrentUnitsInternal(UnitFormatType unitFormat)
    {
      if (!QueuedTask.OnWorker)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      DisplayUnitEnvironment environment = DisplayUnitEnvironment.GetEnvironment;

      switch (unitFormat)
      {
        case UnitFormatType.Angular:
          return environment.MapAngularUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Area:
          return environment.MapAreaUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Direction:
          return environment.DirectionUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Distance:
          return environment.MapLinearUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Location:
          return environment.LocationUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Page:
          return environment.PageUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Symbol2D:
          return environment.Symbol2DUnits.ToDisplayUnitFormatList(unitFormat);
        case UnitFormatType.Symbol3D:
          return environment.Symbol3DUnits.ToDisplayUnitFormatList(unitFormat);
        default:
          return null;
      }
    }

    /// <summary>
    /// Standard units are fetched once per type and cached for the life of the singleton. The cache
    /// is never cleared, so a type whose query returns nothing is queried again on every call.
    /// Page, Symbol2D and Symbol3D have no standard list and return the project's current units
    /// instead. Any other type returns null.
    /// </summary>
    private List<DisplayUnitFormat> GetPredefinedUnitsOfType(UnitFormatType unitFormat)
    {
      if (!QueuedTask.OnWorker)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      if (unitFormat == UnitFormatType.Angular)
      {
        if (_angleUnitCache.Count() == 0)
        {
          var angular_units = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.QueryCoordinateSystemAngularUnits();
          foreach (var angularUnit in angular_units)
          {
            var angular_display_unit = new AngularDisplayUnit(angularUnit.GetDisplayName(), angularUnit.GetDisplayNamePlural(),
                angularUnit.GetAbbreviationName(), angularUnit.GetPECode());

            // The cache is keyed by PE code, so a repeated code keeps the last unit seen. The
            // sorted caches return units ordered by code; the Direction cache is an unsorted
            // Dictionary, so its order follows insertion.
            _angleUnitCache[angular_display_unit.PECode] = angular_display_unit.ToDisplayUnitFormat(UnitFormatType.Angular);
          }
        }
        return _angleUnitCache.Values.ToList();
      }

      if (unitFormat == UnitFormatType.Area)
      {
        if (_areaUnitCache.Count() == 0)
        {
          var unit_codes = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.GeodesyService.QueryAreaUnitCodes();
          foreach (var code in unit_codes)
          {
            var name = "";
            var plural = "";
            var abbreviation = "";

            ArcGIS.Desktop.Internal.Core.GeodesyUtilities.GeodesyService.QueryAreaUnitNameValues(code,
                    ref name, ref plural, ref abbreviation);
            var area_display_unit = new AreaDisplayUnit(name, plural, abbreviation, code);
            _areaUnitCache[area_display_unit.PECode] = area_display_unit.ToDisplayUnitFormat(UnitFormatType.Area);
          }
        }
        return _areaUnitCache.Values.ToList();
      }


      if (unitFormat == UnitFormatType.Direction)
      {
        if (_directionUnitCache.Count() == 0)
        {
          var direction_units = ArcGIS.Desktop.Internal.Core.DirectionDisplayUnit.QueryDirectionUnits();
          foreach (DirectionDisplayUnit direction_display_unit in direction_units)
          {
            _directionUnitCache[direction_display_unit.PECode] = direction_display_unit.ToDisplayUnitFormat(UnitFormatType.Direction);
          }
        }
        return _directionUnitCache.Values.ToList();
      }

      if (unitFormat == UnitFormatType.Distance)
      {
        if (_linearUnitCache.Count() == 0)
        {
          var linear_units = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.QueryCoordinateSystemLinearUnits();
          foreach (var linearUnit in linear_units)
          {
            var linear_display_unit = new LinearDisplayUnit(linearUnit.GetDisplayName(), linearUnit.GetDisplayNamePlural(),
                linearUnit.GetAbbreviationName(), linearUnit.GetPECode());
            // Unlike the other caches, Add is used here, so a repeated PE code throws
            // ArgumentException. The partly filled cache is then reused on later calls.
            _linearUnitCache.Add(linear_display_unit.PECode, linear_display_unit.ToDisplayUnitFormat(unitFormat));
          }
        }
        return _linearUnitCache.Values.ToList();
      }

      if (unitFormat == UnitFormatType.Location)
      {
        if (_locationUnitCache.Count() == 0)
        {
          var unit_codes = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.GeodesyService.QueryLocationUnitCodes().ToList();
          foreach (var code in unit_codes)
          {
            var name = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.GeodesyService.QueryLocationUnitNameFromCode(code);
            var plural = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.GeodesyService.QueryPluralFromCode(code);
            var abbreviation = ArcGIS.Desktop.Internal.Core.GeodesyUtilities.GeodesyService.QueryAbbreviationFromCode(code);
            var location_display_unit = new LocationDisplayUnit(name, plural, abbreviation, code);
            _locationUnitCache[location_display_unit.PECode] = location_display_unit.ToDisplayUnitFormat(UnitFormatType.Location);
          }
        }
        return _locationUnitCache.Values.ToList();
      }

      if (unitFormat == UnitFormatType.Page)
        return GetCurrentUnitsInternal(UnitFormatType.Page);

      if (unitFormat == UnitFormatType.Symbol2D)
        return GetCurrentUnitsInternal(UnitFormatType.Symbol2D);

      if (unitFormat == UnitFormatType.Symbol3D)
        return GetCurrentUnitsInternal(UnitFormatType.Symbol3D);

      return null;
    }

    /// <summary>
    /// Shared write path. availableUnits becomes the project's unit list only when changeUnits is
    /// true; otherwise it is used just to check that the default is in it. changeDefault decides
    /// whether the default is written and announced. The project is saved, marked dirty and the
    /// event fired only when something changed.
    /// </summary>
    private void SetUnits(IList<DisplayUnitFormat> availableUnits, DisplayUnitFormat defaultUnit, UnitFormatType changeWhat, bool changeDefault, bool changeUnits = false)
    {
      DisplayUnitEnvironment environment = DisplayUnitEnvironment.GetEnvironment;

      //we need to use display units with non-default values. For equality checking we cannot use
      //the object reference.
      var units_to_be_applied = new List<DisplayUnit>();

      DisplayUnit final_default = null;

      if (defaultUnit == null)
      {
        // With no default given, the project's current default is kept. Its unmodified internal
        // unit is used, so the default itself is not marked as changed.
        defaultUnit = GetCurrentDefaultInternal(changeWhat);
        final_default = defaultUnit.DisplayUnitInternal;
      }
      else
        final_default = changeDefault ? defaultUnit.DisplayUnitWithChangedValues(true) : defaultUnit.DisplayUnitInternal;

      foreach (var du in availableUnits)
      {
        if (changeUnits)
          units_to_be_applied.Add(du.DisplayUnitWithChangedValues(true));
        else
          units_to_be_applied.Add(du.DisplayUnitInternal);
      }

      //The default unit must be in the list of predefined_units, otherwise unsaved edits
      //in DisplayUnitEditViewModel will raise a flag for saving the project and saving the project externally
      //will throw an exception
      if (!units_to_be_applied.Any(du => du.PECode == final_default.PECode && du.PEName == final_default.PEName))
      {
        // When the default is missing from the list, it is added and the full list is forced to be
        // written. This holds even on the default-only path, so setting a new default can also
        // grow the project's unit list.
        units_to_be_applied.Add(final_default);
        changeUnits = true;
      }

      bool default_was_changed;
      bool unit_was_fired;

      default_was_changed = false;
      unit_was_fired = false;

      if (changeUnits)
      {
        // ReplaceUnits writes the list and the default together and reports whether the default
        // changed. When it did and a default change was requested, the separate ReplaceDefault
        // call below is not needed.
        default_was_changed = environment.ReplaceUnits(units_to_be_applied, final_default, changeWhat);

        if (default_was_changed)
          unit_was_fired = changeDefault;
      }

      // Runs when no list was written, or when ReplaceUnits reported the default as unchanged.
      // This ensures a requested default change is written once.
      if (changeDefault && !unit_was_fired)
      {
        environment.ReplaceDefault(final_default, changeWhat);
        unit_was_fired = true;
      }

      // If nothing was replaced, nothing is saved and no event fires, so repeat calls with the
      // current values have no side effects.
      if (default_was_changed || unit_was_fired || changeUnits)
      {
        DisplayUnitEnvironment.GetEnvironment.SaveUnitsToProject();
        var project = Project.Current;
        if (project != null)
          project.SetDirty(true);

        List<UnitFormatType> fire_event = new List<UnitFormatType>();
        // The changed format type is added to the event only when a default change was applied.
        // When only the list changed, the event still fires, with an empty list of types.
        if (unit_was_fired)
          fire_event.Add(changeWhat);
        DisplayUnitEnvironment.GetEnvironment.FireProjectUnitsChangedEvent(fire_event);
      }
    }

    /// <summary>
    /// Only these five types may have their unit list replaced. Page and the Symbol types are
    /// readable, and can have their default set, but their list cannot be replaced.
    /// </summary>
    private bool UnitsAreEditable(UnitFormatType changeWhat)
    {
      switch (changeWhat)
      {
        case UnitFormatType.Angular:
        case UnitFormatType.Area:
        case UnitFormatType.Direction: 
        case UnitFormatType.Distance: 
        case UnitFormatType.Location:
          return true;
        default:
          return false;
      }
    }
    #endregion
  }
}
