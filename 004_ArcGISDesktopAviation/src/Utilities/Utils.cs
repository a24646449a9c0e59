using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation.Utilities
{
  /// <summary>The part's shared helpers: data and workspace connections, list comparison.</summary>
  internal static class Utils
  {
    /// <summary>Starts the call without waiting for it (the framework's fire-and-forget, which reports a failure).</summary>
    internal static void NonAwaitCall(Func<Task> function) => ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(function);

    /// <summary>Whether the two lists hold the same strings in the same order.</summary>
    internal static bool CompareStringLists(List<string> first, List<string> second) =>
      first == null || second == null ? first == second : first.SequenceEqual(second);

    /// <summary>The data connection of the workspace (or dataset) at the path; null when none.</summary>
    internal static Task<CIMDataConnection> GetDataSourceDataConnection(string path) =>
      QueuedTask.Run(() => AviationModule.MappingInternal?.GetDataConnectionForURI(new Uri(path)));

    /// <summary>The data connection of the geodatabase item.</summary>
    internal static Task<CIMDataConnection> GetCIMDataConnection(GDBProjectItem item) => GetDataSourceDataConnection(item.Path);

    /// <summary>The workspace part of a data connection; null when the connection names no workspace.</summary>
    internal static CIMWorkspaceConnection CreateWorkspaceConnection(CIMDataConnection connection) => connection switch
    {
      CIMWorkspaceConnection workspace => workspace,
      CIMStandardDataConnection standard => new CIMWorkspaceConnection { WorkspaceConnectionString = standard.WorkspaceConnectionString, WorkspaceFactory = standard.WorkspaceFactory },
      _ => null
    };

    /// <summary>Whether both connections name the same workspace (same factory and connection string, case ignored).</summary>
    internal static bool EquivalentCIMWorkspaceConnections(CIMWorkspaceConnection first, CIMWorkspaceConnection second) =>
      first != null && second != null && first.WorkspaceFactory == second.WorkspaceFactory &&
      string.Equals(first.WorkspaceConnectionString, second.WorkspaceConnectionString, StringComparison.OrdinalIgnoreCase);
  
    /// <summary>
    /// The database that a workspace connection string names (its instance or server and its database, or its
    /// path), without its version or user: the key that the part's caches keep per database.
    /// </summary>
    internal static string RetreiveUniqueDatabaseDescription(string connectionString)
    {
      var keys = new[] { "INSTANCE", "DB_CONNECTION_PROPERTIES", "SERVER", "DATABASE" };
      return string.Join("/", (connectionString ?? string.Empty).Split(';').Select(pair => pair.Split('=', 2))
        .Where(pair => pair.Length == 2 && keys.Contains(pair[0].Trim(), StringComparer.OrdinalIgnoreCase)).Select(pair => pair[1].Trim()));
    }

    internal static string RetreiveUniqueDatabaseDescription(CIMDataConnection connection) =>
      RetreiveUniqueDatabaseDescription(CreateWorkspaceConnection(connection)?.WorkspaceConnectionString);
  
    /// <summary>The primary table's name when the geodatabase holds that table, else the backup table's name.</summary>
    internal static string BackupFindTable(Geodatabase geodatabase, string primaryTableName, string backupTableName) =>
      geodatabase.GetDefinitions<TableDefinition>().Any(definition => string.Equals(definition.GetName(), primaryTableName, StringComparison.OrdinalIgnoreCase))
        ? primaryTableName : backupTableName;
  
    /// <summary>The workspace that the user picks in a browse dialog with the title given; null when cancelled.</summary>
    internal static GDBProjectItem SelectGDBWorkspaceDialog(string title)
    {
      var dialog = new OpenItemDialog { Title = title, MultiSelect = false, BrowseFilter = ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_workspaces_all") };
      return dialog.ShowDialog() == true ? dialog.Items.FirstOrDefault() as GDBProjectItem : null;
    }

    /// <summary>The text of the key's value in a property set that a stored row hands out; null when the set lacks the key.</summary>
    internal static string GetValueFromPropertySet(object propertySet, string key) =>
      propertySet is INativePropertySet set && set.ContainsKey(key) ? set.GetValue(key)?.ToString() : null;

    internal static string GetPropSetValue(object propertySet, string key) => GetValueFromPropertySet(propertySet, key);
      /// <summary>The id of the open project (-1 with none), as the part's services take it.</summary>
    internal static int CurrentProjectId => Project.Current is ArcGIS.Desktop.Internal.Core.IInternalProject project ? project.ID : -1;

    /// <summary>The map of the active map view; null with none.</summary>
    internal static Map ActiveMap => MapView.Active?.Map;

    /// <summary>
    /// Gives the plug-in with the id the tooltip: as its disabled tooltip when disabled is set
    /// (the licence message of a control that a missing licence disables), else as its tooltip.
    /// </summary>
    internal static void SetUnlicensedTooltip(string id, string tooltip, bool disabled)
    {
      var wrapper = FrameworkApplication.GetPlugInWrapper(id);
      if (wrapper == null)
        return;
      if (disabled)
        wrapper.DisabledTooltip = tooltip;
      else
        wrapper.Tooltip = tooltip;
    }

    /// <summary>Metres in one of the unit; NaN for a unit that is no length (degrees, unknown).</summary>
    private static double MetersPerUnit(esriUnits unit) => unit switch
    {
      esriUnits.esriInches or esriUnits.esriIntInches => 0.0254,
      esriUnits.esriPoints => 0.0254 / 72.0,
      esriUnits.esriFeet or esriUnits.esriIntFeet => 0.3048,
      esriUnits.esriYards or esriUnits.esriIntYards => 0.9144,
      esriUnits.esriMiles or esriUnits.esriIntMiles => 1609.344,
      esriUnits.esriNauticalMiles or esriUnits.esriIntNauticalMiles => 1852.0,
      esriUnits.esriMillimeters => 0.001,
      esriUnits.esriCentimeters => 0.01,
      esriUnits.esriDecimeters => 0.1,
      esriUnits.esriMeters => 1.0,
      esriUnits.esriKilometers => 1000.0,
      _ => double.NaN
    };

    /// <summary>
    /// The length given in one unit, in another (10 metres in feet give about 32.81); where either unit is no
    /// length (an obstacle's unit before it is first set is unknown) the value stays as it is.
    /// </summary>
    internal static double ConvertUnits(double value, esriUnits fromUnits, esriUnits toUnits)
    {
      double factor = MetersPerUnit(fromUnits) / MetersPerUnit(toUnits);
      return fromUnits == toUnits || double.IsNaN(factor) ? value : value * factor;
    }

    /// <summary>The length given in the unit, in metres.</summary>
    internal static double ConvertToMeters(double value, esriUnits fromUnits) => ConvertUnits(value, fromUnits, esriUnits.esriMeters);

    /// <summary>The object (a CIM object, or any XML-serializable class) that the XML holds; null for blank XML.</summary>
    internal static T Deserialize<T>(string xml) where T : class => XmlUtil.FromXml<T>(xml);
  }
}
