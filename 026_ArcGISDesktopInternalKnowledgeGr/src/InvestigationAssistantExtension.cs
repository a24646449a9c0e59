/*
 * Exposes static functions, marked with AIAssistantFunction and Description attributes, that an AI
 * assistant can call to act on the active knowledge graph Investigation view: adding the current
 * selection to a new map, an existing map or a new link chart, running or saving named queries,
 * selecting all results, running a text search and creating a new entity. Each function first
 * checks that the active pane is a KnowledgeGraphViewVM and otherwise returns an AIFunctionError
 * built from a resource message. Exceptions raised inside a function are caught and replaced by a
 * generic failure error for that function, so the assistant receives a result object rather than
 * an exception. Reads of project query data run on QueuedTask, while steps that change views go
 * through the WPF dispatcher or ThreadHelper.RunOnUIThread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using MapInfo = ArcGIS.Desktop.Internal.Core.MapInfo;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The class and method Description texts are plain strings attached through attributes; the
    /// attributes are the only link between these methods and the assistant visible here, so the
    /// text is what describes each function and parameter.
    /// </summary>
    [Description("Use to query and select data within the Investigation view of a knowledge graph service.")]
    internal class InvestigationAssistantExtension : AIAssistantExtension
    {
        /// <summary>
        /// Fetches the object selection, opens a new map and adds every selection entry, grouped by
        /// type, together with the selection's data connection; a failure anywhere after the checks
        /// yields the SelectionAdded_Fail error.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Adds the current selection from the active view to a new map.")]
        public static async Task<AIFunctionResult> AddSelectedKnowledgeGraphItemsToNewMap()
        {
            try
            {
                // A null ActivePane also fails this pattern test, so having no pane open gives the
                // same "not an investigation" error as any other pane type.
                if (FrameworkApplication.Panes.ActivePane is not KnowledgeGraphViewVM kgvm)
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation,
                        Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);

                // The selection is read through the module rather than from the pane's view model,
                // and the call is awaited before anything is created.
                var selection = await KnowledgeGraphModule.GetNamedObjectSelection(ClickedFrom.Ribbon, null, esriSelectionType.Objects, null);
                // A null result and an empty SelectionByType both stop here, so no empty map is
                // opened when nothing is selected.
                if ((selection == null) || (!selection.SelectionByType.Any()))
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_NoSelection, "", false);
                }

                // create a new map and add the selection to it
                await Application.Current.Dispatcher.Invoke(async() =>
                {
                    // Dispatcher.Invoke with an async lambda returns the lambda's Task, and the
                    // outer await waits on it, so success is only reported after the new map
                    // exists and AddToMap has finished; the map is found again by the URI of the
                    // newly created item.
                    var newMapInfo = await KnowledgeGraphModule.InternalMappingItemInfo.OpenCreateNewMapAsync(MapType.Map, MapViewingMode.Map);

                    // add to the map

                    await KnowledgeGraphModule.AddToMap(MappingModule.Current.FindMapInternal(newMapInfo.URI), selection.SelectionByType, selection.DataConnection);
                });

                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionAdded,false);
            }
            catch (Exception)
            { }
            // Reached only after a caught exception; the exception detail is discarded and only
            // the generic failure message is returned.
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionAdded_Fail, "", false);
        }

        /// <summary>
        /// Resolves mapName to a map URI, first among the module's available maps and then among
        /// the project's map items, before adding the selection on the UI dispatcher.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Adds the current selection from the active view to a existing map.")]
        public static async Task<AIFunctionResult> AddSelectedKnowledgeGraphItemsToExistingMap([Description("Name of the map to which the data needs to be added")]string mapName)
        {
            try
            {
                if (FrameworkApplication.Panes.ActivePane is not KnowledgeGraphViewVM kgvm)
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation,
                        Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);

                var selection = await KnowledgeGraphModule.GetNamedObjectSelection(ClickedFrom.Ribbon, null, esriSelectionType.Objects, null);
                if ((selection == null) || (!selection.SelectionByType.Any()))
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_NoSelection, "", false);
                }
                // string.Equals on two strings is an ordinal, case-sensitive comparison, so
                // "Parcels" does not match "parcels"; a null AvailableMaps list short-circuits to
                // null and falls through to the project lookup, and with duplicate names the first
                // one wins.
                MapInfo availableMap = KnowledgeGraphModule.InternalMappingItemInfo.AvailableMaps()?.FirstOrDefault(x => string.Equals(mapName, x.Name));

                if (availableMap == null)
                {
                    // The project lookup is also case-sensitive; a null mapName matches no item
                    // and leads to the NoMaps error.
                    var map = ArcGIS.Desktop.Core.Project.Current.GetItems<ArcGIS.Desktop.Mapping.MapProjectItem>().FirstOrDefault(item => item.Name.Equals(mapName));
                    if (map == null)
                    {
                        return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_NoMaps, "", false);
                    }
                    // MapProjectItem.GetMap has to run on the main CIM thread, which is why it is
                    // wrapped in QueuedTask.Run; a null map is treated the same as a missing item.
                    ArcGIS.Desktop.Mapping.Map mapContent = await QueuedTask.Run(map.GetMap);
                    if (mapContent == null)
                    {
                        return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_NoMaps, "", false);
                    }
                    // Only Name and URI are filled in, and URI is the only member read afterwards.
                    availableMap = new MapInfo() { Name = mapName, URI = mapContent.URI };
                }

                // Same awaited dispatcher pattern as the new-map case, so the success result
                // follows completion of AddToMap.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    // add to the selected map
                    await KnowledgeGraphModule.AddToMap(MappingModule.Current.FindMapInternal(availableMap.URI), selection.SelectionByType, selection.DataConnection);
                });
                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionAdded, false);
            }
            catch (Exception)
            { }
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionAdded_Fail, "", false);
        }

        /// <summary>
        /// Checks for a non-empty selection first, but the link chart is then built by
        /// CreateOrAdd_LinkChartsOrMap, which is not handed the fetched selection object.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Adds the current selection from the active view to a new link chart.")]
        public static async Task<AIFunctionResult> AddSelectedKnowledgeGraphItemsToNewLinkChart()
        {
            try
            {
                if (FrameworkApplication.Panes.ActivePane is not KnowledgeGraphViewVM kgvm)
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation,
                        Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);

                var selection = await KnowledgeGraphModule.GetNamedObjectSelection(ClickedFrom.Ribbon, null, esriSelectionType.Objects, null);
                if ((selection == null) || (!selection.SelectionByType.Any()))
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_NoSelection, "", false);
                }

                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await KnowledgeGraphModule.Current.CreateOrAdd_LinkChartsOrMap(ClickedFrom.Ribbon, false, false, null, MapType.LinkChart, MapViewingMode.Map, null, null);
                });
                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionAdded,false);
            }
            catch (Exception)
            { }
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionAdded_Fail,"",false);
        }

        /// <summary>
        /// Resolves the saved query name and parses its definition on QueuedTask, then, back on the
        /// calling context, highlights the matching tree item, loads the definition into the search
        /// panel, runs it and waits for the view to finish loading.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Execute a saved query on the active investigation.")]
        public static async Task<AIFunctionResult> ExecuteSavedKnowledgeGraphQuery([Description("Name of the saved query. The name has to be an exact match.")]string savedQueryName)
        {
            try
            {
                Pane activePane = FrameworkApplication.Panes.ActivePane;
                if (activePane is not KnowledgeGraphViewVM kgvm)
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation, Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);
                }

                // The lambda returns null both when no stored name matches and when reading or
                // parsing throws, so both cases end in the NoQueryFound error instead of the
                // generic failure.
                var kgqd = await QueuedTask.Run(() =>
                {
                    try
                    {
                        // make sure it exists first
                        var allQueryDefinitionNames = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(ArcGIS.Desktop.Core.Project.Current.ID, kgvm.InvestigationCimPath);
                        // An exact name match is preferred; otherwise matching ignores case, unlike
                        // the exact match used when saving, so the stored spelling is the one used from this point on.
                        var savedQueryNameMatch =
                            allQueryDefinitionNames?.FirstOrDefault(x => string.Equals(x, savedQueryName, StringComparison.Ordinal)) ??
                            allQueryDefinitionNames?.FirstOrDefault(x => string.Equals(x, savedQueryName, StringComparison.InvariantCultureIgnoreCase));
                        // For example, with stored names "Sites" and "sites" and the input
                        // "SITES", there is no ordinal match, so the first case-insensitive one in
                        // list order, "Sites", is used; a null name list also ends here with null.
                        if (savedQueryNameMatch == null)
                            return null;

                        // parse the XML that we got for the match
                        var kgqdXML = KnowledgeGraphModule.KnowledgeGraphService.GetQueryDefinitionXML(
                            ArcGIS.Desktop.Core.Project.Current.ID, kgvm.InvestigationCimPath, savedQueryNameMatch);
                        // From this point on the definition's own Name, read from the XML, is what
                        // locates the tree item and the named query.
                        var kgqd = XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(kgqdXML);
                        return kgqd;
                    }
                    catch (Exception)
                    { }
                    return null;
                });


                if (kgqd == null)
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ExecuteSavedQueryFail_NoQueryFound, "", false);
                }

                // find the item in the heirarchy in case we need to bind the query
                var kgqvm = kgvm.TocContent.QueriesVM.Children.FirstOrDefault(x =>
                    x is KnowledgeGraphTreeQueryDefinitionViewModel dfn && string.Equals(dfn.Name, kgqd.Name)) as KnowledgeGraphTreeQueryDefinitionViewModel;
                // The tree item is matched by the definition name with a case-sensitive
                // comparison; when none is found the highlight step is skipped but the query still
                // runs.
                if (kgqvm != null)
                {
                    kgvm.TocContent.MakeSelection(new List<KnowledgeGraphTreeBaseViewModel> { kgqvm }, false);
                }
                // this call to set the search mode is required to fool the gui into hiding any previous query results
                // and then execute the query (which shows any the results)
                kgvm.SuspendSearchModeChangedEvent = true;
                // The suspend flag is cleared right after this single call, so only setting the
                // definition is kept from triggering search-mode change handling.
                kgvm.SearchPanelManager.SetCurrentCIMSearchOrQueryDef(kgqd);
                kgvm.SuspendSearchModeChangedEvent = false;

                await kgvm.SavedQueryManager.SetQuerySelectionToNamedQuery(kgqd.Name, kgvm.InvestigationCimPath);
                // Waiting for the view to finish loading means success is reported only after the
                // query results are in place.
                await kgvm.WaitUntilIsLoaded();
                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ExecuteSavedQuery, false);
            }
            catch (Exception)
            { }
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ExecuteSavedQueryFail, "", false);
        }

        /// <summary>
        /// Saves the search panel's ExtendedQueryTerm as a new query definition named newQueryName,
        /// refusing a name that already exists.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Save the cypher query as a new saved query.")]
        public static async Task<AIFunctionResult> SaveKnowledgeGraphQuery([Description("The name of the new saved query")] string newQueryName)
        {
            try
            {
                Pane activePane = FrameworkApplication.Panes.ActivePane;
                if (activePane is not KnowledgeGraphViewVM kgvm)
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation, Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);
                }
                // if the query term is empty, return an error
                if (string.IsNullOrEmpty(kgvm?.SearchPanelManager?.ExtendedQueryTerm))
                {
                    // An empty or missing query term is rejected before any project data is read.
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SaveQueryFail, "", false);
                }
                // The QueuedTask lambda yields true only when the definition was added; a
                // duplicate name and an exception inside the lambda both give false, which maps to
                // the name-specific SaveQueryFailName error.
                return (await QueuedTask.Run(() =>
                    {
                        try
                        {
                            // make sure it doesn't exist first
                            var allQueryDefinitionNames = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(ArcGIS.Desktop.Core.Project.Current.ID, kgvm.InvestigationCimPath);
                            // Contains uses default string equality, which is ordinal and
                            // case-sensitive, so "sites" can be saved beside "Sites"; a null name
                            // list compares as not true and counts as no duplicate.
                            if (allQueryDefinitionNames?.Contains(newQueryName) == true)
                            {
                                return false;
                            }

                            // The new definition carries only the name and the OpenCypher text
                            // taken from the search panel.
                            var kgqd = new CIMKnowledgeGraphQueryDefinition() { Name = newQueryName, OpenCypherQuery = kgvm?.SearchPanelManager?.ExtendedQueryTerm };
                            Utilities.QueryDefinitionHelper.AddQueryDefinition(ArcGIS.Desktop.Core.Project.Current, kgvm.InvestigationCimPath, kgqd);
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    })) ? new AIFunctionResult(string.Format(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SaveQuerySuccess, newQueryName), false) : new AIFunctionError(string.Format(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SaveQueryFailName, newQueryName), "", false);
            }
            catch (Exception)
            { }
            // Reached only when an exception escapes outside the QueuedTask lambda, for example
            // while reading the active pane.
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SaveQueryFail, "", false);
        }

        /// <summary>
        /// Runs synchronously on the calling thread and selects every item in the current query
        /// results.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Select all the knowledge graph items from the active investigation view.")]
        public static AIFunctionResult SelectAllKnowledgeGraphItemInvestigationView()
        {
            try
            {
                if (FrameworkApplication.Panes.ActivePane is not KnowledgeGraphViewVM kgvm)
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation,
                        Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);
                // While the view is still loading, the busy error is returned and no selection is
                // attempted.
                if (kgvm.IsLoading)
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_InvestigationBusy, "", false);

                kgvm.QueryResultsManager.SelectAll();
                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionSuccess, false);
            }
            catch (Exception)
            { }
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SelectionFail, "", false);
        }

        /// <summary>
        /// Runs a single-line text search in the active investigation and waits for the results to
        /// load before reporting success.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Search for an item using the user provided search string in the investigation view.")]
        public static async Task<AIFunctionResult> SearchInvestigation([Description("The string to search for in the investigation view search option")] string searchString)
        {
            try
            {
                Pane activePane = FrameworkApplication.Panes.ActivePane;
                if (activePane is not KnowledgeGraphViewVM kgvm)
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation, Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);
                }
                // Null and empty strings are rejected, but a whitespace-only string passes this
                // check.
                if (string.IsNullOrEmpty(searchString))
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SearchTermEmpty, "", false);
                }
                // The order matters: the panel is switched to Search mode, any query definition is
                // cleared, the term is set and only then is the search started.
                await kgvm.SearchPanelManager.SetSearchMode(ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode.Search, false);
                // Passing null replaces any definition previously set through the same method,
                // such as the one loaded by ExecuteSavedKnowledgeGraphQuery.
                kgvm.SearchPanelManager.SetCurrentCIMSearchOrQueryDef(null);
                kgvm.SearchPanelManager.SingleLineQueryTerm = searchString;
                kgvm.SearchPanelManager.StartSearch();
                await kgvm.WaitUntilIsLoaded();
                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SearchSuccess, false);
            }
            catch (Exception)
            {
            }
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_SearchFailed, "", false);
        }

        /// <summary>
        /// Validates the type name against the view's data model and then asks the view to add a
        /// new entity of that type on the UI thread.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Create a new item of knowledge graph type specified.")]
        public static async Task<AIFunctionResult> CreateItemForKnowledgeGraphType(
            [Description("Name of the type for which a new item has to be created.")]string typeName)
        {
            try
            {
                // Null, empty and whitespace-only names are rejected here, before the pane check,
                // so a blank name gets InvalidTypeName even when no investigation is active.
                if (string.IsNullOrEmpty(typeName) || string.IsNullOrWhiteSpace(typeName))
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_InvalidTypeName, "", false);
                }
                Pane activePane = FrameworkApplication.Panes.ActivePane;
                if (activePane is not KnowledgeGraphViewVM kgvm)
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_ActiveViewIsNotInvestigation,
                        Internal.KnowledgeGraph.Properties.Resources.InvestigationView, false);
                }
                // The name is checked against the entity types of the view's own data connection;
                // an unknown name returns TypeNotFound without touching the UI.
                if (!DataModelHelper.IsValidEntity(kgvm.DataConnection, typeName))
                {
                    return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_TypeNotFound, "", false);
                }
                await ThreadHelper.RunOnUIThread(() =>
                {
                    // Invoking on the UI thread is needed since adding new entity results in a MultiProjectWindow being created
                    return kgvm.DoAddNewEntity(typeName);
                });
                // Returned after the UI-thread call has been awaited; any exception from
                // DoAddNewEntity is caught below and gives the CreateItemFail error instead.
                return new AIFunctionResult(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_CreateItemSuccess, false);
            }
            catch (Exception)
            {
            }
            return new AIFunctionError(Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_CreateItemFail, "", false);
        }
    }
}
