using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors.IndoorsConstants;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    /// <summary>
    /// Readiness check for floor-plan editing, producing one markdown report with a required
    /// section, an optional section and a doc link.
    /// </summary>
    internal class FloorPlanEditorReadiness : AssistantCheckSkill
    {
        private string EnterpriseDocLink =
            @"https://links.docs.example/floorplaneditor_enterprise";

        private string AgolDocLink =
            @"https://links.docs.example/floorplaneditor_agol";

        public FloorPlanEditorReadiness(IMapModel mapModel) : base(mapModel)
        {

        }

        /// <summary>
        /// Positions of Units and Details in RequiredLayers; the symbology checks look up the search
        /// result by the name at these positions, as a missing or duplicate layer shifts the order.
        /// </summary>
        internal static int UnitsIndex = 0;
        internal static int DetailsIndex = 1;

        // If we add new layers to this group, we need to adjust code that assumes Units and Details are at indexes 0 and 1
        internal static Dictionary<string, HashSet<string>> RequiredLayers { get; } = new Dictionary<string, HashSet<string>>
        {
            { "Units", IndoorsLayerSchemas.UnitsRequiredFields },
            { "Details", IndoorsLayerSchemas.DetailsRequiredFields },
            { "Levels", IndoorsLayerSchemas.LevelsRequiredFields },
            { "Facilities", IndoorsLayerSchemas.FacilitiesRequiredFields }
        };

        internal static Dictionary<string, HashSet<string>> OptionalLayers { get; } = new Dictionary<string, HashSet<string>>
        {
            { "Sites", IndoorsLayerSchemas.SitesRequiredFields }
        };

        /// <summary>
        /// Sites is optional and deliberately left out, so a Sites layer from another service does
        /// not fail the same-service check.
        /// </summary>
        internal static HashSet<string> SameService = new HashSet<string>(["Units", "Levels", "Facilities", "Details"]);

        /// <summary>
        /// Steps only add messages to status, so a missing portal or layer does not stop later
        /// checks; the report lists every issue found.
        /// </summary>
        public async Task<string> RunFloorPlanEditorReadiness()
        {
            var requiredFPETitle = string.Format(AIAssistantRes.RequiredFPETitle, MapModel.GetMapName());
            var status = new AssistantCheckStatus(requiredFPETitle, AIAssistantRes.OptionalFPETitle);

            await QueryPortalName();
            var portalStatus = await GetPortalStatus();
            if (portalStatus == PortalStatus.NotActive)
            {
                status.RequiredMessages.AddMessage(AIAssistantRes.ActivePortalNotSet);
            }

            CheckFloorAwareness(ref status);

            List<MapContentsSearch.SearchResult<Layer>> requiredlayersList = CheckRequiredLayers(ref status, RequiredLayers, out var issueFound);

            var potentialSitesIssueFound = false;
            // Sites joins the layer list only on a single clean match; a miss, duplicate or bad
            // schema keeps it out of the service and floor-awareness checks.
            List<MapContentsSearch.SearchResult<Layer>> optionalSiteslayers = CheckOptionalLayers(ref status, out potentialSitesIssueFound);
            if (!potentialSitesIssueFound && optionalSiteslayers.Count == 1)
            {
                // Appended after the required results; the symbology checks find Units and Details
                // by name.
                requiredlayersList.Add(optionalSiteslayers[0]);
            }

            var hasSameService= false;
            if (AllMembersFromFeatureService(ref status, SameService, requiredlayersList, [], portalStatus))
            {
                // Floor-plan editing has no tables, hence an empty table list here and null in the
                // same-service check.
                hasSameService = SameServiceCheck(ref status, SameService, requiredlayersList, null);
            }

            // The if statement ensures the page size verification is performed only if all layers originate from the same service and 
            // there are no issues with required layers. If the initial check fails, it's unnecessary to proceed with this step,
            // and users will be directed to the first failure.
            if(hasSameService && !issueFound && requiredlayersList.Count > 0)
            {
                // The first result stands for the whole service, which holds only because every
                // member was just shown to share it.
                FeatureServiceConfigChecks(ref status, requiredlayersList[0].FoundItem, true);
            }

            CheckDetailsSymbology(ref status, requiredlayersList);
            CheckUnitsSymbology(ref status, requiredlayersList);
            CheckFloorAwarenessForLayers(ref status, requiredlayersList);

            var finalMessage = string.Format(AIAssistantRes.FloorPlanEditorReady, MapModel.GetMapName());
            // HasRequired appears to be true when no required messages were added, so the ready
            // text is replaced only when issues exist.
            if (!status.HasRequired())
                finalMessage = status.RequiredMessages.GenerateMessage();
            if (!status.HasOptional())
                finalMessage = status.HasRequired() ? status.OptionalMessages.GenerateMessage() : finalMessage + "\n" + status.OptionalMessages.GenerateMessage();

            // Add documentation links if there are required or optional messages
            if (!status.HasRequired() || !status.HasOptional())
            {
                // Any portal state other than Enterprise, including no active portal, links to the
                // ArcGIS Online page.
                var link = (portalStatus == PortalStatus.Enterprise ? EnterpriseDocLink : AgolDocLink);
                finalMessage += $"\n**{AIAssistantRes.ReferencesTitle}**\n [{AIAssistantRes.FloorPlanEditorDocLinkMessage}]({link})";
            }

            return finalMessage;
        }

        /// <summary>
        /// Only a found layer is checked; missing, duplicate or wrong-schema layers were already
        /// reported by the required-layer search.
        /// </summary>
        internal void CheckOptionalSymbology(ref AssistantCheckStatus status, MapContentsSearch.SearchResult<Layer> layer, string field, string message)
        {
            if (layer.Status == MapContentsSearch.SearchStatus.Found && layer.FoundItem != null && !MapModel.LayerHasUniqueSymbology(layer.FoundItem, field))
            {
                status.OptionalMessages.AddMessage(message);
            }
        }

        internal void CheckDetailsSymbology(ref AssistantCheckStatus status, List<MapContentsSearch.SearchResult<Layer>> layers)
        {
            // The search gives every required name a result, so one named Details is always there.
            var detailsLayerResult = layers.First(result => result.Name == RequiredLayers.Keys.ElementAt(DetailsIndex));
            CheckOptionalSymbology(ref status, detailsLayerResult, "USE_TYPE", AIAssistantRes.DetailsSymbology);
        }

        internal void CheckUnitsSymbology(ref AssistantCheckStatus status, List<MapContentsSearch.SearchResult<Layer>> layers)
        {
            var unitLayerResult = layers.First(result => result.Name == RequiredLayers.Keys.ElementAt(UnitsIndex));
            CheckOptionalSymbology(ref status, unitLayerResult, "USE_TYPE", AIAssistantRes.UnitsFPESymbology);
        }

        internal List<MapContentsSearch.SearchResult<Layer>> CheckOptionalLayers(ref AssistantCheckStatus status, out bool issueFound)
        {
            // A missing or faulty Sites layer is only an optional note, never a required failure.
            var results = MapModel.FindMapLayers(OptionalLayers, out issueFound);
            if (issueFound)
            {
                status.OptionalMessages.AddMessage(AIAssistantRes.OptionalSitesLayer);
            }
            return results;
        }
    }
}
