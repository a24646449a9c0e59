/*
 * Gives the readiness checks a shared set of steps over an IMapModel. Each step reads the map or
 * portal through the model and, on a finding, adds a message to the required list of the
 * AssistantCheckStatus passed by ref. The layer and table searches return their results, found or
 * not, so a deriving check can hand them to the service, connection, configuration and
 * floor-awareness steps that follow. QueryPortalName has to run before
 * AllMembersFromFeatureService for the portal's name to reach that step's message; until then the
 * name is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    /// <summary>
    /// The steps the readiness checks share. Each step only adds messages to the status it is
    /// given, so a failed step never stops the later ones.
    /// </summary>
    internal abstract class AssistantCheckSkill(IMapModel mapModel)
    {
        protected IMapModel MapModel { get; } = mapModel;

        /// <summary>The active portal's organization name, read by QueryPortalName.</summary>
        protected string PortalName { get; private set; } = string.Empty;

        protected async Task QueryPortalName()
        {
            // Stays empty when no portal is active or the model answers with a null name, so the
            // name can go into a formatted message as is.
            PortalName = MapModel.HasActivePortal() ? await MapModel.GetPortalOrgName() ?? string.Empty : string.Empty;
        }

        protected async Task<PortalStatus> GetPortalStatus()
        {
            if (!MapModel.HasActivePortal())
                return PortalStatus.NotActive;
            // The model is asked about the portal's kind only once a portal is known to be active.
            return await MapModel.IsActivePortalEnterprise() ? PortalStatus.Enterprise : PortalStatus.Online;
        }

        protected void CheckFloorAwareness(ref AssistantCheckStatus status)
        {
            if (!MapModel.IsFloorAware())
                status.RequiredMessages.AddMessage(AIAssistantRes.MapNotFloorAware);
        }

        protected List<MapContentsSearch.SearchResult<Layer>> CheckRequiredLayers(ref AssistantCheckStatus status, Dictionary<string, HashSet<string>> requiredLayers, out bool issueFound)
        {
            // issueFound goes straight back to the caller, so the caller sees the same flag that
            // chose whether messages were added; the full result list comes back either way, and
            // entries whose FoundItem is null are skipped by the later steps.
            var results = MapModel.FindMapLayers(requiredLayers, out issueFound);
            if (issueFound)
                status.RequiredMessages.AppendMessages(AssistantMessageGeneration.GenerateMessageForLayerSearchResults(results));
            return results;
        }

        protected List<MapContentsSearch.SearchResult<StandaloneTable>> CheckRequiredTables(ref AssistantCheckStatus status, Dictionary<string, HashSet<string>> requiredTables)
        {
            // Unlike the layer search, the issue flag stays local, and callers get only the
            // results.
            var results = MapModel.FindMapTables(requiredTables, out var issueFound);
            if (issueFound)
                status.RequiredMessages.AppendMessages(AssistantMessageGeneration.GenerateMessageForTableSearchResults(results));
            return results;
        }

        /// <summary>
        /// The found members named in sameService must all come from a feature service; the
        /// message names the others and depends on the kind of portal.
        /// </summary>
        protected bool AllMembersFromFeatureService(ref AssistantCheckStatus status, HashSet<string> sameService, List<MapContentsSearch.SearchResult<Layer>> layers, List<MapContentsSearch.SearchResult<StandaloneTable>>? tables, PortalStatus portalStatus)
        {
            // Only members named in sameService and actually found are judged, so missing ones are
            // left to the layer and table messages; layer and table names are merged and
            // deduplicated, so a name in both lists is reported once.
            var notFromService = layers.Where(result => sameService.Contains(result.Name) && result.FoundItem != null && !MapModel.LayerIsFromFeatureService(result.FoundItem))
                .Select(result => result.Name)
                .Concat((tables ?? []).Where(result => sameService.Contains(result.Name) && result.FoundItem != null && !MapModel.TableIsFromFeatureService(result.FoundItem))
                .Select(result => result.Name))
                .Distinct().ToList();
            if (notFromService.Count == 0)
                return true;

            // For example, Units and Levels both failing give "Units, Levels".
            var names = string.Join(", ", notFromService);
            var message = portalStatus switch
            {
                PortalStatus.Enterprise => AIAssistantRes.EnterpriseLayersMustBeFeatureService,
                PortalStatus.Online => AIAssistantRes.OnlineLayersMustBeFeatureService,
                _ => AIAssistantRes.NotFeatureService,
            };
            // The message is formatted with the joined names and PortalName as its arguments.
            status.RequiredMessages.AddMessage(string.Format(message, names, PortalName));
            return false;
        }

        /// <summary>The found members named in sameService must share one service connection.</summary>
        protected bool SameServiceCheck(ref AssistantCheckStatus status, HashSet<string> sameService, List<MapContentsSearch.SearchResult<Layer>> layers, List<MapContentsSearch.SearchResult<StandaloneTable>>? tables)
        {
            var connections = layers.Where(result => sameService.Contains(result.Name) && result.FoundItem != null)
                .Select(result => MapModel.GetLayerConnectionString(result.FoundItem!))
                .Concat((tables ?? []).Where(result => sameService.Contains(result.Name) && result.FoundItem != null)
                .Select(result => MapModel.GetTableConnectionString(result.FoundItem!)))
                .Distinct(System.StringComparer.OrdinalIgnoreCase).ToList();
            // Zero or one distinct connection passes, so a set with no found members raises
            // nothing.
            if (connections.Count <= 1)
                return true;
            status.RequiredMessages.AddMessage(AIAssistantRes.DifferentServices);
            return false;
        }

        /// <summary>
        /// Reads the settings of the feature service that holds the layer: editing and editor
        /// tracking for both apps, export and change tracking for Space Planner too.
        /// </summary>
        protected void FeatureServiceConfigChecks(ref AssistantCheckStatus status, Layer? layer, bool isFloorPlanEditor)
        {
            // The step ends with no message when the layer has no standard data connection or its
            // dataset is not a number, which is the service layer id the model searches by.
            if (layer?.GetDataConnection() is not CIMStandardDataConnection connection || !int.TryParse(connection.Dataset, out var layerId))
                return;
            var serviceJson = MapModel.GetFeatureServiceSpacePlannerReadiness(layerId);
            // An empty answer from the model, such as when no matching layer exists, also ends the
            // step silently.
            if (string.IsNullOrEmpty(serviceJson))
                return;

            var service = JObject.Parse(serviceJson);
            // Capabilities arrive as a comma list whose entries are trimmed and matched
            // case-insensitively, so "Query, editing,Extract" counts both Editing and Extract; a
            // missing key gives an empty set and so every capability message.
            var capabilities = ((string?)service["capabilities"] ?? string.Empty).Split(',').Select(capability => capability.Trim()).ToHashSet(System.StringComparer.OrdinalIgnoreCase);
            // A missing editorTrackingInfo object or a missing flag inside it counts as tracking
            // switched off.
            var editorTracking = (bool?)service["editorTrackingInfo"]?["enableEditorTracking"] ?? false;

            if (!capabilities.Contains("Editing"))
                status.RequiredMessages.AddMessage(AIAssistantRes.EnableEditing);
            if (!editorTracking)
                status.RequiredMessages.AddMessage(AIAssistantRes.TrackWhoMadeChanges);
            if (isFloorPlanEditor)
                return;
            if (!capabilities.Contains("Extract"))
                status.RequiredMessages.AddMessage(AIAssistantRes.EnableExportData);
            if (!capabilities.Contains("ChangeTracking"))
                status.RequiredMessages.AddMessage(AIAssistantRes.TrackDataChanges);
        }

        protected void CheckFloorAwarenessForLayers(ref AssistantCheckStatus status, List<MapContentsSearch.SearchResult<Layer>> layers)
        {
            // Every found layer in the list is judged, not just a named subset, and the names are
            // deduplicated before they are joined into the message.
            var notFloorAware = layers.Where(result => result.FoundItem != null && !MapModel.LayerIsFloorAware(result.FoundItem))
                .Select(result => result.Name).Distinct().ToList();
            if (notFloorAware.Count > 0)
                status.RequiredMessages.AddMessage(string.Format(AIAssistantRes.LayersNotFloorAware, string.Join(", ", notFloorAware)));
        }
    }
}
