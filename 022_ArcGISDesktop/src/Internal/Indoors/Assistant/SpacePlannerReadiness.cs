/*
 * Checks a map's layers, tables, symbology, labels and services against a fixed setup and builds
 * one Markdown reply. RunSpacePlannerReadiness runs its steps in order. These are portal status,
 * map floor awareness, required layers with Units and Occupants style checks, required and
 * optional tables, feature-service and same-service checks, optional Details and Reservations
 * layers, service configuration, and per-layer floor awareness. Each step adds lines to the
 * required or optional list of one AssistantCheckStatus passed by ref. The run method then turns
 * those lists into the final text with a documentation link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors.IndoorsConstants;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    internal class SpacePlannerReadiness(IMapModel mapModel) : AssistantCheckSkill(mapModel)
    {
        private string EnterpriseDocLink =
            @"https://links.docs.example/spaceplanner_enterprise";

        private string AgolDocLink =
            @"https://links.docs.example/spaceplanner_agol";

        /// <summary>
        /// Each required layer name maps to the field names it must have. The search gives every
        /// name at least one result, which OptionalUnitsCheck and OptionalOccupantsCheck rely on
        /// when they call First.
        /// </summary>
        internal static Dictionary<string, HashSet<string>> RequiredLayers { get; } = new Dictionary<string, HashSet<string>>
        {
            { "Units", IndoorsLayerSchemas.UnitsRequiredFields },
            { "Occupants", IndoorsLayerSchemas.OccupantsRequiredFields },
            { "Levels", IndoorsLayerSchemas.LevelsRequiredFields },
            { "Facilities", IndoorsLayerSchemas.FacilitiesRequiredFields }
        };

        /// <summary>
        /// Only reported on, never required. GetOptionalLayers reads the first two results of this
        /// search.
        /// </summary>
        internal static Dictionary<string, HashSet<string>> OptionalLayers { get; } = new Dictionary<string, HashSet<string>>
        {
            { "Details", IndoorsLayerSchemas.DetailsRequiredFields },
            { "Reservations", IndoorsLayerSchemas.ReservationsRequiredFields }
        };

        internal static Dictionary<string, HashSet<string>> RequiredTables { get; } = new Dictionary<string, HashSet<string>>
        {
            { "Areas", IndoorsLayerSchemas.AreasRequiredFields }
        };

        /// <summary>
        /// Optional, but a found Area Roles table joins the required table list, so the
        /// same-service check covers it.
        /// </summary>
        internal static Dictionary<string, HashSet<string>> OptionalTables { get; } = new Dictionary<string, HashSet<string>>
        {
            { "Area Roles", IndoorsLayerSchemas.AreaRolesRequiredFields }
        };

        /// <summary>
        /// Layers and tables that must come from one service. Details and Reservations are not
        /// among them.
        /// </summary>
        internal static HashSet<string> SameService = new HashSet<string>(["Units", "Occupants", "Areas", "Area Roles"]);

        internal async Task<string> RunSpacePlannerReadiness()
        {
            var readyStatus = new AssistantCheckStatus(string.Format(AIAssistantRes.SpacePlannerCheckFailTitle, MapModel.GetMapName()), AIAssistantRes.OptionalTitle);

            // The portal is queried before any map check. An inactive portal adds a required
            // message, but every later check still runs.
            await QueryPortalName();
            var portalStatus = await GetPortalStatus();
            if (portalStatus == PortalStatus.NotActive)
            {
                readyStatus.RequiredMessages.AddMessage(AIAssistantRes.ActivePortalNotSet);
            }

            CheckFloorAwareness(ref readyStatus);

            // The issueFound value from the required-layer search later gates the service
            // configuration check.
            var requiredlayersList = CheckRequiredLayers(ref readyStatus, RequiredLayers, out var issueFound);

            // Both style checks run on the required results. A name with no match has a null
            // FoundItem, so its checks are skipped. Duplicates or wrong-schema layers are still
            // checked through the first entry with that name.
            OptionalUnitsCheck(ref readyStatus, requiredlayersList);
            OptionalOccupantsCheck(ref readyStatus, requiredlayersList);

            var requiredTableslist = CheckRequiredTables(ref readyStatus, RequiredTables);
            // A found Area Roles table is appended to requiredTableslist here, before the service
            // checks read it.
            AreaRolesCheck(ref readyStatus, ref requiredTableslist);

            bool hasSameService = false;
            // SameServiceCheck runs only when AllMembersFromFeatureService returns true. Otherwise
            // hasSameService stays false and the configuration check below is skipped.
            if (AllMembersFromFeatureService(ref readyStatus, SameService, requiredlayersList, requiredTableslist, portalStatus))
            {
                hasSameService = SameServiceCheck(ref readyStatus, SameService, requiredlayersList, requiredTableslist);
            }

            // Optional layers are searched after the service checks, so they never take part in
            // the same-service test.
            var optionalLayers = OptionalLayerChecks(ref readyStatus);

            // The if statement ensures the page size verification is performed only if all layers originate from the same service and 
            // there are no issues with required layers. If the initial check fails, it's unnecessary to proceed with this step,
            // and users will be directed to the first failure.
            if (hasSameService && !issueFound && requiredlayersList.Count > 0)
            {
                // Receives only the first required result's layer.
                FeatureServiceConfigChecks(ref readyStatus, requiredlayersList[0].FoundItem, false);
            }

            // Appending the optional results here lets the floor-awareness pass cover Details and
            // Reservations.
            requiredlayersList.AddRange(optionalLayers);
            CheckFloorAwarenessForLayers(ref readyStatus, requiredlayersList);

            var finalMessage = string.Format(AIAssistantRes.SpacePlannerReady, MapModel.GetMapName());
            // When HasRequired is false, the ready text is replaced by the required list. If
            // HasOptional is also false, the optional list is appended after it on a new line.
            // When only HasOptional is false, the optional list replaces the ready text.
            if (!readyStatus.HasRequired())
                finalMessage = readyStatus.RequiredMessages.GenerateMessage();
            if (!readyStatus.HasOptional())
                finalMessage = readyStatus.HasRequired() ? readyStatus.OptionalMessages.GenerateMessage() : finalMessage + "\n" + readyStatus.OptionalMessages.GenerateMessage();

            // Add documentation links if there are required or optional messages
            if (!readyStatus.HasRequired() || !readyStatus.HasOptional())
            {
                // An Enterprise portal selects the Enterprise link. Any other status, including an
                // inactive portal, selects the other link.
                var link = (portalStatus == PortalStatus.Enterprise ? EnterpriseDocLink : AgolDocLink);
                finalMessage += $"\n**{AIAssistantRes.ReferencesTitle}**\n [{AIAssistantRes.SpacePlannerDocLinkMessage}]({link})";
            }

            return finalMessage;
        }

        /// <summary>
        /// Details that are not found add a missing message. A duplicate or wrong-schema Details
        /// layer adds the generated search messages instead. Only a single, schema-correct Details
        /// layer is checked for unique USE_TYPE symbology. Reservations gets the same missing and
        /// search reporting but no style check.
        /// </summary>
        internal List<MapContentsSearch.SearchResult<Layer>> OptionalLayerChecks(ref AssistantCheckStatus readyStatus)
        {
            var results = GetOptionalLayers();
            if (results.DetailsResult.Status != MapContentsSearch.SearchStatus.Found)
            {
                // First, generate missing layer messages as appropriate
                if (results.DetailsResult.Status == MapContentsSearch.SearchStatus.NotFound)
                {
                    readyStatus.OptionalMessages.AddMessage(AIAssistantRes.DetailsMissing);
                }
                else
                {
                    // Covers MultipleResults and IncorrectSchema. The shared generator turns the
                    // result into its messages.
                    readyStatus.OptionalMessages.AppendMessages(
                        AssistantMessageGeneration.GenerateMessageForLayerSearchResults([results.DetailsResult])
                        );
                }
            }
            else if (!MapModel.LayerHasUniqueSymbology(results.DetailsResult.FoundItem!, "USE_TYPE"))
            {
                readyStatus.OptionalMessages.AddMessage(AIAssistantRes.DetailsSymbology);
            }

            if (results.ReservationsResult.Status != MapContentsSearch.SearchStatus.Found)
            {
                // First, generate missing layer messages as appropriate
                if (results.ReservationsResult.Status == MapContentsSearch.SearchStatus.NotFound)
                {
                    readyStatus.OptionalMessages.AddMessage(AIAssistantRes.ReservationsMissing);
                }
                else
                {
                    readyStatus.OptionalMessages.AppendMessages(
                        AssistantMessageGeneration.GenerateMessageForLayerSearchResults([results.ReservationsResult])
                        );
                }
            }
            // Both results are returned whatever their status, so the floor-awareness pass sees
            // them, in the order Reservations then Details.
            return [results.ReservationsResult, results.DetailsResult];
        }


        internal void OptionalUnitsCheck(ref AssistantCheckStatus status, List<MapContentsSearch.SearchResult<Layer>> layerSearchResults)
        {
            // Takes the first Units entry. With duplicates, all three checks run on the first
            // duplicate's layer.
            var unitsLayer = layerSearchResults.First(result => result.Name == "Units").FoundItem;
            if (unitsLayer != null)
            {
                // Three independent optional checks. Each failing one adds its own message: unique
                // ASSIGNMENT_TYPE symbology, a NAME attribute label, and a label class with the
                // where clause below.
                if (!MapModel.LayerHasUniqueSymbology(unitsLayer, "ASSIGNMENT_TYPE"))
                    status.OptionalMessages.AddMessage(AIAssistantRes.UnitsSymbology);
                if (!MapModel.LayerHasAttributeLabel(unitsLayer, "NAME"))
                    status.OptionalMessages.AddMessage(AIAssistantRes.UnitsLabeling);

                // The same clause is searched for among the layer's label where clauses and quoted
                // in the message when it is missing.
                var whereClause = "ASSIGNMENT_TYPE <> 'office'";
                if (!MapModel.LayerHasLabelWhereClause(unitsLayer, whereClause))
                    status.OptionalMessages.AddMessage(string.Format(AIAssistantRes.UnitsLabelClass, whereClause));
            }

        }

        internal void OptionalOccupantsCheck(ref AssistantCheckStatus status, List<MapContentsSearch.SearchResult<Layer>> layerSearchResults)
        {
            var occupantsLayer = layerSearchResults.First(result => result.Name == "Occupants").FoundItem;
            if (occupantsLayer != null)
            {
                // Adds a message unless the Occupants layer uses transparent point symbology.
                if (!MapModel.LayerHasTransparentPointSymbology(occupantsLayer))
                    status.OptionalMessages.AddMessage(AIAssistantRes.OccupantsSymbology);
                // Here whereClause holds a label expression. It is matched against the layer's
                // expression labels and quoted in the message when none matches.
                var whereClause = "Replace($feature.KNOWNAS, ' ', TextFormatting.NewLine)";
                if (!MapModel.LayerHasExpressionLabel(occupantsLayer, whereClause))
                    status.OptionalMessages.AddMessage(string.Format(AIAssistantRes.OccupantsLabel, whereClause));
            }
        }

        /// <summary>
        /// A found table is added to tablesList and nothing is reported. A missing table adds one
        /// message. Duplicates or a wrong schema add the generated table search messages.
        /// </summary>
        internal void AreaRolesCheck(ref AssistantCheckStatus status, ref List<MapContentsSearch.SearchResult<StandaloneTable>> tablesList)
        {
            var issueFound = false;
            var optionalTables = MapModel.FindMapTables(OptionalTables, out issueFound);
            // OptionalTables has one name, and the search gives each name at least one result, so
            // index 0 exists. With duplicates it is the first MultipleResults entry.
            var areaRolesCheck = optionalTables[0];

            if (areaRolesCheck.Status == MapContentsSearch.SearchStatus.Found)
            {
                tablesList.Add(areaRolesCheck);
                return;
            }

            // Report that the table is missing
            if (areaRolesCheck.Status == MapContentsSearch.SearchStatus.NotFound)
            {
                status.OptionalMessages.AddMessage(AIAssistantRes.AreaRolesMissing);
                return;
            }

            // Something is wrong with the table, report the search issues
            status.OptionalMessages.AppendMessages(
                AssistantMessageGeneration.GenerateMessageForTableSearchResults([areaRolesCheck])
                );
        }

        private OptionalLayersResult GetOptionalLayers()
        {
            var potentialLayerIssue = false;
            var layers = MapModel.FindMapLayers(OptionalLayers, out potentialLayerIssue);
            // Takes the first two search results as the Details and Reservations pair. The search
            // yields at least one entry per name, so two entries exist.
            return new OptionalLayersResult(layers[0], layers[1]);
        }

        private struct OptionalLayersResult(MapContentsSearch.SearchResult<Layer> detailsResult, MapContentsSearch.SearchResult<Layer> reservationsResult)
        {
            public MapContentsSearch.SearchResult<Layer> DetailsResult = detailsResult;
            public MapContentsSearch.SearchResult<Layer> ReservationsResult = reservationsResult;

            internal bool BothLayersPresent()
            {
                return DetailsResult.Status == MapContentsSearch.SearchStatus.Found && ReservationsResult.Status == MapContentsSearch.SearchStatus.Found;
            }
        }
    }
}
