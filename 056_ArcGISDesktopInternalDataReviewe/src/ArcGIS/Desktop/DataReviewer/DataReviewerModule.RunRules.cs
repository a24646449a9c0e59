using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using MapUtilities = ArcGIS.Desktop.Internal.DataReviewer.Utilities.MapUtilities;

namespace ArcGIS.Desktop.DataReviewer
{
  /// <summary>
  /// The run rules command of the ribbon (RunRulesOptionsSplitViewModel): whether the active map holds reviewer rules on its
  /// layers and tables, which kinds (attribute or spatial) they are, and the run of them through the rules service, whose
  /// execution the validation results gallery follows (ReviewerRulesRunClickedEvent, its callbacks).
  /// </summary>
  internal sealed partial class DataReviewerModule
  {
    internal async Task<bool> MapLayersHasRules(Map map) => (await GetMapReviewerRules(map)).Count > 0;

    internal async Task<List<ServiceContracts.runRuleTypes>> GetUniqueRuleTypeCategory(Map map) =>
      GetUniqueRuleTypeCategory(await GetMapReviewerRules(map));

    /// <summary>
    /// The kinds of the rules: the dependent rules, which process a feature together with other features or rows (duplicate
    /// features, feature on feature, ...), are spatial; the independent and simple ones check each feature on its own and are
    /// attribute rules.
    /// </summary>
    internal static List<ServiceContracts.runRuleTypes> GetUniqueRuleTypeCategory(IEnumerable<CIMValidationRule> rules) =>
      rules.Select(rule => rule is CIMReviewerDependentValidationRule
                             ? ServiceContracts.runRuleTypes.Spatial : ServiceContracts.runRuleTypes.Attribute)
           .Distinct().ToList();

    /// <summary>The reviewer rules saved in the map that have a participating layer or table in it.</summary>
    internal static List<CIMReviewerValidationRule> GetReviewerRulesOnMembers(IEnumerable<CIMValidationRule> rules, IEnumerable<string> memberURIs)
    {
      var uris = new HashSet<string>(memberURIs.Where(uri => uri != null), StringComparer.OrdinalIgnoreCase);
      return rules.OfType<CIMReviewerValidationRule>()
                  .Where(rule => rule.ParticipatingLayers?.Any(layer => layer?.LayerURI != null && uris.Contains(layer.LayerURI)) == true)
                  .ToList();
    }

    private static async Task<List<CIMReviewerValidationRule>> GetMapReviewerRules(Map map)
    {
      if (map == null)
        return new List<CIMReviewerValidationRule>();
      var rules = await ReviewerRulesUtilities.GetExistingRules(map);
      return GetReviewerRulesOnMembers(rules, MapUtilities.GetMapMembers(map, true).Select(member => member.URI));
    }

    /// <summary>
    /// Runs the active map's reviewer rules with the chosen mode and rule types into the current (else the default)
    /// session: the rules, the participating layers and tables (names, URIs, connections, definition queries), the
    /// selection, the view's extent and the session's workspace go to the rules service; the run is handed to the
    /// validation results gallery by its execution id and handle.
    /// </summary>
    internal async Task RunRulesAsync(RunRulesOptions options)
    {
      Map map = ReviewerRulesUtilities.GetCurrentActiveMap();
      var rules = await GetMapReviewerRules(map);
      Session? session = ReviewerUtils.GetCurrentSession();
      var resources = GetInternalReviewerProjectItem("DataReviewerResources");
      if (rules.Count == 0 || session == null || resources == null || string.IsNullOrEmpty(resources.DataPath))
        return;

      int sessionID = session.Value.ID;
      string executionId = Guid.NewGuid().ToString("B").ToUpper();
      var callbacks = customControlViewModel;
      IntPtr handle = await QueuedTask.Run(() =>
      {
        var participating = new HashSet<string>(rules.SelectMany(rule => rule.ParticipatingLayers).Select(layer => layer?.LayerURI)
                                                     .Where(uri => uri != null), StringComparer.OrdinalIgnoreCase);
        var members = MapUtilities.GetMapMembers(map, true).Where(member => participating.Contains(member.URI)).ToList();
        string[] connections = members.Select(member => member.GetDataConnection()?.ToXml()).ToArray();

        var selection = map.GetSelection().ToDictionary();
        var selected = selection.Where(pair => members.Contains(pair.Key)).ToList();
        var selectedFIDs = new object[selected.Count, 2];
        for (int i = 0; i < selected.Count; i++)
        {
          selectedFIDs[i, 0] = selected[i].Key.URI;
          selectedFIDs[i, 1] = selected[i].Value.ToArray();
        }

        var extent = MapView.Active?.Extent;
        var mapExtent = extent == null ? new WKSEnvelope()
          : new WKSEnvelope { XMin = extent.XMin, YMin = extent.YMin, XMax = extent.XMax, YMax = extent.YMax };
        var runRuleOptions = options.GetRunRulesOptionsStruct();
        var service = ReviewerRulesService;
        return service.RunRules2(MapUtilities.GetID(Project.Current), executionId, mapExtent,
          XmlUtil.SerializeCartoXObject(rules.Cast<CIMValidationRule>().ToArray()),
          members.Select(member => member.Name).ToArray(), members.Select(member => member.URI).ToArray(), connections,
          members.Select(ReviewerRulesUtilities.GetDefQueryFromMapMember).ToArray(), selectedFIDs,
          ref runRuleOptions, resources.DataPath, sessionID, callbacks, callbacks, RuleExecutionLogFilePath,
          service.GetUnsavedStateInformation(connections));
      });
      ReviewerRulesRunClickedEvent.Publish(new ReviewerRulesRunTaskEventArgs(executionId, handle, map, sessionID));
    }
  }
}
