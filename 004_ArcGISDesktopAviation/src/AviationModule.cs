using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Annotation;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Internal.Aviation;
using ArcGIS.Desktop.Aviation.ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>
  /// The aviation module (esri_aviation_module): the engine's annotation, charting and airport services, the
  /// extensions' licence checks, the mapping module's internal side, the active map's data sources, the map ID
  /// last committed, the abbreviation cache of the saved preferences and the selected annotation that the resize
  /// commands act on.
  /// </summary>
  internal class AviationModule : Module, IInternalAviationModule
  {
    private const int AviationChartingExtensionCode = 53;
    private const int AviationAirportsExtensionCode = 70;

    [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "IsExtensionLicenseCheckedOut")]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

    internal static bool IsChartingLicensed => IsExtensionLicenseCheckedOut(AviationChartingExtensionCode);

    internal static bool IsAirportsLicensed => IsExtensionLicenseCheckedOut(AviationAirportsExtensionCode);

    private static global::ServiceContracts.IAirportService _airportService;

    internal static global::ServiceContracts.IAirportService AirportService =>
      _airportService ??= ServiceManager.Find<global::ServiceContracts.IAirportService>();

    internal static MapView ActiveMapView => MapView.Active;

    /// <summary>The obstacle evaluation dock pane, which the obstacle tool, its points and their labels share.</summary>
    internal static ViewModels.EvaluateObstacleViewModel EvaluateObstacleVM =>
      FrameworkApplication.DockPaneManager.Find(ViewModels.EvaluateObstacleViewModel.DockPaneId) as ViewModels.EvaluateObstacleViewModel;

    /// <summary>The map ID (and the workspace it was chosen from) last committed on the map's AOI page.</summary>
    internal string MapID { get; private set; }

    internal string MapIDWorkspaceLocation { get; private set; }

    internal static void UpdatedMapIDs(global::ServiceContracts.MapAOIInfo mapAOIInfo)
    {
      This.MapID = mapAOIInfo.MapID;
      This.MapIDWorkspaceLocation = mapAOIInfo.Location;
    }

    /// <summary>The abbreviation caches per (workspace description, annotation table).</summary>
    internal Dictionary<Tuple<string, string>, AbbreviateAnnoInfo> CacheAnnoTable_to_AbbreviateAnnoInfo { get; } = new();

    /// <summary>Drops the abbreviation rules cached for the workspace's annotation tables.</summary>
    internal void ClearCachedAbbreviateAnnotationPreferences(string workspaceDescription)
    {
      foreach (var pair in CacheAnnoTable_to_AbbreviateAnnoInfo.Where(p => p.Key.Item1 == workspaceDescription))
        pair.Value.clearAbbreviationRules();
    }

    /// <summary>Caches an abbreviate annotation preference (JSON) under its workspace and annotation table.</summary>
    internal void CacheAbbreviateAnnotationPreferences(string workspaceDescription, string preferenceJson, string preferenceType)
    {
      if (preferenceType != PreferenceType.AbbreviateAnnotation.ToString() ||
          JsonSerializer.Deserialize<AbbreviateAnnotationPreference>(preferenceJson, new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) is not { } preference)
        return;
      var key = AbbreviateAnnoInfo.getFormattedDictionaryKey(workspaceDescription, preference.AnnotationTable);
      if (!CacheAnnoTable_to_AbbreviateAnnoInfo.TryGetValue(key, out var info))
        CacheAnnoTable_to_AbbreviateAnnoInfo[key] = info = new AbbreviateAnnoInfo(workspaceDescription, preference.AnnotationTable);
      info.setLinkedTableName(preference.LinkedTable);
      foreach (var rule in preference.AbbreviationRules ?? new Dictionary<string, string>())
        info.addAbbreviationRule(rule.Key, rule.Value);
    }

    private static IReadOnlyList<DataSourceMember> ActiveDataSourceMembers =>
      (ActiveMapView?.Map as IInternalMap)?.GetDataSourceCategorization().GetDataSourceMembers() ?? new List<DataSourceMember>();

    /// <summary>The active map's data source whose path (name) is given.</summary>
    public DataSourceMember GetAviationDataSourceMember(string dataSourceMemberPath) =>
      ActiveDataSourceMembers.FirstOrDefault(member => member.Name == dataSourceMemberPath);

    public List<string> GetAviationDataSourcePaths() => ActiveDataSourceMembers.Select(member => member.Name).ToList();

    private static AviationModule _this;
    private static IAnnoService _annoService;
    private static global::ServiceContracts.IAviationChartingService _chartingService;

    /// <summary>The module; the framework loads it on first use.</summary>
    internal static AviationModule This => _this ??= (AviationModule)FrameworkApplication.FindModule("esri_aviation_module");

    internal static IAnnoService AnnoService => _annoService ??= ServiceManager.Find<IAnnoService>();

    internal static global::ServiceContracts.IAviationChartingService AviationChartingService =>
      _chartingService ??= ServiceManager.Find<global::ServiceContracts.IAviationChartingService>();

    /// <summary>The mapping module's internal side (active map view, map properties).</summary>
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    /// <summary>
    /// The active map's selected annotation, one entry per annotation layer: its feature class name,
    /// the selected OIDs and the layer's data connection (XML). Read on the MCT.
    /// </summary>
    internal IEnumerable<Tuple<string, List<long>, string>> SelectedAnnoInfos
    {
      get
      {
        var selection = MapView.Active?.Map?.GetSelection();
        if (selection == null)
          yield break;
        foreach (var pair in selection.ToDictionary())
        {
          if (pair.Key is not AnnotationLayer layer || pair.Value.Count == 0)
            continue;
          using var table = layer.GetTable();
          yield return Tuple.Create(table.GetName(), pair.Value, XmlUtil.ToXml(layer.GetDataConnection()));
        }
      }
    }
  }
}
