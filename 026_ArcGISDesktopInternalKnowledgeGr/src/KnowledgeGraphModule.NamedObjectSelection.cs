/*
 * Creates new file knowledge graphs under names that do not collide with existing files, and
 * builds NamedObjectSelection values that map knowledge graph type names to object ID lists, where
 * an empty list stands for every object of that type. Selections come from catalog items, context
 * menu data items, the active knowledge graph view, or the selections of knowledge graph layers in
 * the map. Layer selections that share a workspace connection string are merged so that each
 * connection yields one selection. Service and geodatabase calls run on QueuedTask, and view
 * access is routed through the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, ArcGIS.Desktop.Internal.Mapping.IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// Creates a file knowledge graph in a catalog folder item, then adds the new item to the
        /// active catalog pane and selects it there. Failures end in a trace line or an error
        /// dialog, never an exception to the caller.
        /// </summary>
        internal async Task CreateNewFileKnowledgeGraph(Item targetFolder)
        {
            // Null, invalid or non-folder targets end the command silently before any name is
            // probed.
            if (targetFolder == null || targetFolder.IsInvalid || !IsValidFolder(targetFolder))
                return;

            var targetFolderPath = targetFolder.Path;

            string finalFileName = string.Empty;
            try
            {
                var newKnowledgeGraphFileNameBase = Resources.NewFileKnowledgeGraphName;
                var iNameAppendCounter = 0;
                var countText = string.Empty;
                var fullPath = string.Empty;
                // Probes candidate names until one is free. The first pass uses the resource base
                // name with no suffix. If that file exists, the counter becomes 1 and the next try
                // is base + " (1)" + extension, then " (2)", and so on. A do-while is used so the
                // unsuffixed name is always tried first.
                do
                {
                    fullPath = Path.Combine(targetFolderPath,
                        newKnowledgeGraphFileNameBase + countText + "." + KnowledgeGraphConstants.FileKnowledgeGraphFileExtension);
                    iNameAppendCounter++;
                    countText = $" ({iNameAppendCounter})";
                } while (File.Exists(fullPath));

                // Only the file name is kept because the create service takes the folder and the
                // name as separate arguments.
                finalFileName = Path.GetFileName(fullPath);
            }
            catch (Exception exc)
            {
                // Path or file system errors while probing abandon creation before the service is
                // called.
                Trace.WriteLine(exc.Message);
                return;
            }

            // Both locals are written inside the QueuedTask lambda and read only after the await
            // returns, so the worker's result is visible here.
            bool success = false;
            var message = string.Empty;
            await QueuedTask.Run(() =>
            {
                try
                {
                    success = KGService_CreateNewFileKnowledgeGraph(
                        targetFolderPath, finalFileName, string.Empty);
                }
                catch (Exception exc)
                {
                    // log it and move on
                    message = exc.Message;
                    // When there is an inner exception, its message replaces the outer one in the
                    // trace line and in the dialog.
                    if (exc.InnerException != null)
                        message = exc.InnerException.Message;
                    Trace.WriteLine(message);
                }
            });
            if (!success)
            {
                // In test mode no dialog is shown, so automated runs do not block on a modal
                // window.
                if (!FrameworkApplication.TestMode)
                {
                    // The exception text is appended on its own line only when it is not blank;
                    // otherwise the dialog shows just the generic failure resource.
                    MessageBox.Show(Resources.CreateFileKnowledgeGraphFailed +
                    (string.IsNullOrWhiteSpace(message) ? "" : "\n" + message),
                    Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return;
            }

            // Registers the new file with the catalog. Item info is fetched for the full path,
            // wrapped as a cached project item, and then added and selected under the target
            // folder in the active catalog pane.
            var catalogPane = Project.GetActiveCatalogWindow();
            ItemInfoValue itemInfoValue = new ItemInfoValue();
            GeoDatabaseModule.ItemInfoService.GetItemInfo2(Project.Current.ID,
                Path.Combine(targetFolderPath, finalFileName), null, true, ref itemInfoValue);

            var cachedItem = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue);
            await ProjectUtil.AddAndSelectNewFolderItemAsync(cachedItem, targetFolder, catalogPane);
        }

        /// <summary>
        /// Static variant that takes the base name and a properties string, and reports progress
        /// through the supplied progressor. It returns the full path of the created file, or an
        /// empty string on any failure. Unlike the instance overload, it shows the outer exception
        /// message and does not add the result to the catalog.
        /// </summary>
        internal static async Task<string> CreateNewFileKnowledgeGraph(
            string targetFolder, string fileName, string properties, Progressor progressor)
        {
            // A missing folder on disk returns an empty string instead of creating the directory.
            if (string.IsNullOrEmpty(targetFolder) || string.IsNullOrEmpty(fileName) || !Directory.Exists(targetFolder))
                return string.Empty;

            string newPath = string.Empty;
            string finalFileName = string.Empty;
            try
            {
                var newKnowledgeGraphFileNameBase = fileName;
                var iNameAppendCounter = 0;
                var countText = string.Empty;
                // Same collision loop as the instance overload. For a base "Graph" where
                // "Graph.<ext>" exists, the loop ends on "Graph (1).<ext>".
                do
                {
                    newPath = Path.Combine(targetFolder,
                        newKnowledgeGraphFileNameBase + countText + "." + KnowledgeGraphConstants.FileKnowledgeGraphFileExtension);
                    iNameAppendCounter++;
                    countText = $" ({iNameAppendCounter})";
                } while (File.Exists(newPath));
                finalFileName = Path.GetFileName(newPath);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
                return string.Empty;
            }

            var success = false;
            var message = string.Empty;
            await QueuedTask.Run(() =>
            {
                try
                {
                    success = KGService_CreateNewFileKnowledgeGraph(targetFolder, finalFileName, properties);
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.Message);
                    message = exc.Message;
                }
            }, progressor);
            if (!success)
            {
                if (!FrameworkApplication.TestMode)
                {
                    MessageBox.Show(Resources.CreateFileKnowledgeGraphFailed +
                    (string.IsNullOrWhiteSpace(message) ? "" : "\n" + message),
                    Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return string.Empty;
            }
            // newPath still holds the last probed name, which is the free path the service was
            // asked to create.
            return newPath;
        }

        /// <summary>
        /// Query the service for the data connection string.
        /// </summary>
        /// <param name="repositoryID"></param>
        /// <returns></returns>
        internal static CIMDataConnection QueryLayerDataConnection(int repositoryID, string layerPath)
        {
            string serviceResult = null;
            try
            {
                // Any service exception leaves serviceResult null, so the method returns null
                // instead of throwing. Callers test the concrete data connection subtype with
                // 'is', which also rejects null.
                serviceResult = MappingModule.Current.MapAuthoringService.QueryLayerDataConnection(repositoryID, layerPath);
            }
            catch
            {
                // swallow everything
            }
            // The service answers with XML, which is deserialized into the matching
            // CIMDataConnection subclass.
            if (!string.IsNullOrEmpty(serviceResult))
                return XmlUtil.DeserializeXMLEx<CIMDataConnection>(serviceResult, false);

            return null;
        }

        /// <summary>
        /// Reads the current selection of a knowledge graph view. A null view or a view without
        /// selected items yields an empty NamedObjectSelection, not null.
        /// </summary>
        internal static async Task<NamedObjectSelection> SelectFromIV(KnowledgeGraphViewVM kgVM)
        {
            var selection = new NamedObjectSelection();
            if (kgVM == null)
                return selection;
            // Waits for the view to finish loading internally so the query results manager is
            // populated before it is read.
            await kgVM?.WaitUntilInternallyLoaded();
            if (kgVM?.GraphContent?.QueryResultsMgr?.SelectedItems != null)
            {
                selection = Utilities.GetNamedObjectSelectionFromView(kgVM);
            }
            return selection;
        }

        /// <summary>
        /// Central entry point for commands. A non-null selectedItems list takes precedence over
        /// clickedFrom and yields whole-type selections. Otherwise the ribbon reads objects from
        /// the active knowledge graph view, and the context menu resolves a data connection from
        /// the clicked catalog data item. Any other combination returns an empty selection.
        /// </summary>
        internal static async Task<NamedObjectSelection> GetNamedObjectSelection(ClickedFrom clickedFrom,
            List<Item> selectedItems = null, esriSelectionType selectionType = esriSelectionType.TypesAndObjects, object contextMenuContext = null)
        {
            var selection = new NamedObjectSelection();
            if (selectedItems != null)
            {
                // Catalog items can only express whole types, so asking for object-level selection
                // together with items is rejected.
                if (selectionType == esriSelectionType.Objects)
                    throw new ArgumentException("If `selectedItems` must be null when `selectionType` == esriSelectionType.Objects");
                return await GetTypesFromSelectedItems(selectedItems);
            }
            switch (clickedFrom)
            {
                case ClickedFrom.Ribbon:
                    // On the ribbon only object-level requests are served, and only when the
                    // active pane is a knowledge graph view; otherwise the empty selection is
                    // returned.
                    if (selectionType == esriSelectionType.Objects)
                    {
                        var activePane = FrameworkApplication.Panes?.ActivePane;
                        if (activePane is KnowledgeGraphViewVM kgVM)
                        {
                            // Dispatcher.Invoke runs the async lambda on the UI thread and returns
                            // its Task, which is awaited so that the assignment to selection has
                            // finished before the method returns.
                            await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
                            {
                                selection = await SelectFromIV(kgVM);
                            });
                        }
                    }
                    break;

                case ClickedFrom.ContextMenu:
                    await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
                    {
                        // The 'false switch' with discard guards is an ordered chain of type
                        // tests: the first guard that matches wins. Each catalog data item is
                        // walked up its parent chain to the owning connection item, and that
                        // item's CIMKnowledgeGraphDataConnection becomes a selection that has a
                        // connection but no types. Unrecognized contexts fall back to
                        // GetNamedObjectSelectionFromMappedIV.
                        selection = false switch
                        {
                            _ when contextMenuContext is CatalogCIMKnowledgeGraphDataConnectionItemDataItem ccidkdc =>
                                new NamedObjectSelection(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(
                                    ccidkdc.CIMKnowledgeGraphDataConnection)),
                            _ when contextMenuContext is CatalogKnowledgeGraphFolderDataItem ckgfdibfolder =>
                                new NamedObjectSelection(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(
                                    ckgfdibfolder.ParentConnectionItem.CIMKnowledgeGraphDataConnection)),
                            _ when contextMenuContext is CatalogKnowledgeGraphInvestigationDataItem ckgidibfolder =>
                                new NamedObjectSelection(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(
                                    ckgidibfolder.ParentConnectionItem.CIMKnowledgeGraphDataConnection)),
                            _ when contextMenuContext is CatalogKnowledgeGraphInvestigationFolderDataItem ckgifdibfolder =>
                                new NamedObjectSelection(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(
                                    ckgifdibfolder.ParentInvestigationItem.ParentConnectionItem.CIMKnowledgeGraphDataConnection)),
                            _ when contextMenuContext is CatalogKnowledgeGraphInvestigationItemDataItem ckgiidibfolder =>
                                new NamedObjectSelection(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(
                                    ckgiidibfolder.ParentInvestigationFolder.ParentInvestigationItem.ParentConnectionItem.CIMKnowledgeGraphDataConnection)),
                            _ when contextMenuContext is CatalogKnowledgeGraphItemDataItem ckgidibitem =>
                                new NamedObjectSelection(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(
                                    ckgidibitem.ParentConnectionItem.CIMKnowledgeGraphDataConnection)),
                            _ => await GetNamedObjectSelectionFromMappedIV(),
                        };
                    }
                    );
                    break;
            }
            return selection;
        }

        internal static List<NamedObjectSelection> GetMergedKGsSelections(EmptySelectionMeans e)
        {
            var knowledgeGraphLayers = new List<KnowledgeGraphLayer>();
            // Only knowledge graph layers among the selected map members take part; every other
            // kind of member is ignored.
            foreach (var mapMember in MappingInternal.GetSelectedMapMembers())
            {
                if (mapMember is KnowledgeGraphLayer kgl)
                    knowledgeGraphLayers.Add(kgl);
            }

            return GetMergedKGsSelections(knowledgeGraphLayers, e);
        }

        /// <summary>
        /// Groups layer selections by workspace connection string. Layers whose data connection is
        /// not a knowledge graph connection are skipped. The CIMWorkspaceConnection for a key is
        /// built only from the first layer seen with that key, and later layers with the same key
        /// merge their type selections into the existing entry.
        /// </summary>
        internal static List<NamedObjectSelection> GetMergedKGsSelections(
            IEnumerable<KnowledgeGraphLayer> kgls, EmptySelectionMeans e)
        {
            var conglomerate = new Dictionary<string, Dictionary<string, List<long>>>();
            var workspaceConnections = new Dictionary<string, CIMWorkspaceConnection>();
            foreach (var kgl in kgls)
            {
                if (kgl.GetDataConnection() is CIMKnowledgeGraphDataConnection kgdc)
                {
                    var selection = GetSelectionFromKGL(kgl, e);
                    var workspaceConnection = kgdc.WorkspaceConnectionString;
                    if (conglomerate.TryGetValue(workspaceConnection, out var existingDictionary))
                    {
                        conglomerate[workspaceConnection] = MergeSelections(selection, existingDictionary);
                    }
                    else
                    {
                        conglomerate.Add(workspaceConnection, selection);
                        workspaceConnections.Add(workspaceConnection,
                            Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(kgdc));
                    }
                }
            }

            // Produces one NamedObjectSelection per distinct connection string, in the order the
            // dictionary enumerates its keys.
            var result = new List<NamedObjectSelection>();
            foreach (var pair in conglomerate)
            {
                result.Add(new NamedObjectSelection()
                {
                    DataConnection = workspaceConnections[pair.Key],
                    SelectionByType = pair.Value
                });
            }
            return result;
        }

        /// <summary>
        /// Merge two selections from the same data connection. The order doesn't matter.
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private static Dictionary<string, List<long>> MergeSelections(
            Dictionary<string, List<long>> s1, Dictionary<string, List<long>> s2)
        {
            // If either input is null the other is returned as is, not copied.
            if (s1 == null)
                return s2;
            if (s2 == null)
                return s1;
            var result = new Dictionary<string, List<long>>();
            var objectTypes = s1.Keys.Union(s2.Keys);
            // Worked example: s1 = {A:[1,2]} and s2 = {A:[2,3], B:[]} give A:[1,2,3] and B:[]. If
            // s1 instead had A:[], A would stay empty, because an empty list on either side means
            // all of type A. Union also drops duplicate IDs.
            foreach (var ot in objectTypes)
            {
                s1.TryGetValue(ot, out var oids1);
                s2.TryGetValue(ot, out var oids2);
                var mergedOIDList = new List<long>();
                if (oids1 == null) // we know oids2 won't be null because ot is from the union of keys
                    mergedOIDList.AddRange(oids2);
                else if (oids2 == null) // we know oids1 won't be null because ot is from the union of keys
                    mergedOIDList.AddRange(oids1);
                else if (!oids1.IsEmpty() && !oids2.IsEmpty()) // both aren't null, but one will be empty, meaning select all
                                                               // so in that case, we leave it an empty list meaning select all of the type
                {
                    mergedOIDList.AddRange(oids1.Union(oids2));
                }
                // A type found on only one side keeps that side's IDs, and an empty list there
                // keeps its all-objects meaning.
                result.Add(ot, mergedOIDList);
            }
            return result;
        }

        /// <summary>
        /// Get the selected features from a single layer.
        /// </summary>
        /// <param name="kgl"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private static Dictionary<string, List<long>> GetSelectionFromKGL(KnowledgeGraphLayer kgl, EmptySelectionMeans e)
        {
            // First pass collects real selections. Each feature layer in the flattened layer tree,
            // and each standalone table, counts only when the service reports a knowledge graph
            // table connection for its URI. A type is keyed by its table name and added only when
            // its selection count is above zero, so unselected types are absent. The Add calls
            // assume each table name appears only once across layers and tables.
            var result = new Dictionary<string, List<long>>();
            var projectID = Project.Current.GetID();
            foreach (var layer in kgl?.GetLayersAsFlattenedList().OfType<FeatureLayer>().Safe())
            {
                if (layer is FeatureLayer fl
                    && QueryLayerDataConnection(projectID, fl.URI) is CIMKnowledgeGraphTableDataConnection kgdc)
                {
                    // The selection is disposed at the end of each iteration.
                    using var selection = fl.GetSelection();
                    if (selection != null && selection.GetCount() > 0)
                    {
                        result.Add(fl.GetTable().GetName(), new List<long>(selection.GetObjectIDs()));
                    }
                }
            }

            foreach (var standaloneTable in kgl?.StandaloneTables.Safe())
            {
                if (QueryLayerDataConnection(projectID, standaloneTable.URI) is CIMKnowledgeGraphTableDataConnection kgdc)
                {
                    using var selection = standaloneTable.GetSelection();
                    if (selection != null && selection.GetCount() > 0)
                    {
                        result.Add(standaloneTable.GetTable().GetName(), new List<long>(selection.GetObjectIDs()));
                    }
                }
            }

            // With EmptySelectionMeans.All and no selection at all, every knowledge graph type in
            // the layer is added. A type without an inclusion set gets an empty list, which means
            // every object. A type with an inclusion set is read through the layer's own search,
            // so only the records it shows are listed, and a type that yields no IDs is left out.
            if (e == EmptySelectionMeans.All && result.IsEmpty())
            {
                // add in the entire graph
                foreach (var layer in kgl?.GetLayersAsFlattenedList().OfType<FeatureLayer>().Safe())
                {
                    FeatureLayer fl = layer as FeatureLayer;
                    if (QueryLayerDataConnection(projectID, fl.URI) is CIMKnowledgeGraphTableDataConnection kgdc)
                    {
                        var selectOIDs = new List<long>();
                        if (!string.IsNullOrEmpty(kgdc.InclusionSetURI))
                        {
                            // in this case, the type is selected, but the inclusion set isn't.
                            // so we walk the table to get all of the OIDs without doing any spatial
                            // operations, since all records must be in memory and are in the VisibilityStore
                            var qf = new QueryFilter()
                            {
                                SubFields = fl.GetTable().GetDefinition().GetObjectIDField()
                            };
                            using (var c = fl.Search(qf))
                            {
                                // The loop stops at the end of the cursor or at the first null
                                // row.
                                while (c.MoveNext() && c.Current != null)
                                {
                                    selectOIDs.Add(c.Current.GetObjectID());
                                }
                            }
                            if (Utilities.IsEmpty(selectOIDs))
                                continue; // everything got filtered out, the type is not visible
                        }
                        result.Add(fl.GetTable().GetName(), selectOIDs);
                    }
                }

                // Same rule as the feature layer pass, applied to the standalone tables of the
                // layer.
                foreach (var standaloneTable in kgl?.StandaloneTables.Safe())
                {
                    if (QueryLayerDataConnection(projectID, standaloneTable.URI) is CIMKnowledgeGraphTableDataConnection kgdc)
                    {
                        var selectOIDs = new List<long>();
                        if (!string.IsNullOrEmpty(kgdc.InclusionSetURI))
                        {
                            // in this case, the type is selected, but the inclusion set isn't.
                            // so we walk the table to get all of the OIDs without doing any spatial
                            // operations, since all records must be in memory and are in the VisibilityStore
                            var qf = new QueryFilter()
                            {
                                SubFields = standaloneTable.GetTable().GetDefinition().GetObjectIDField()
                            };
                            using (var c = standaloneTable.Search(qf))
                            {
                                while (c.MoveNext() && c.Current != null)
                                {
                                    selectOIDs.Add(c.Current.GetObjectID());
                                }
                            }
                            if (Utilities.IsEmpty(selectOIDs))
                                continue; // everything got filtered out, the type is not visible
                        }
                        result.Add(standaloneTable.GetTable().GetName(), selectOIDs);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns catalog items into whole-type selections, where each type name maps to an empty
        /// list meaning all objects. DataConnection is reassigned by each matching item, so it ends
        /// as the connection of the last such item processed.
        /// </summary>
        private static async Task<NamedObjectSelection> GetTypesFromSelectedItems(List<Item> selectedItems)
        {
            var selection = new NamedObjectSelection();
            foreach (var selectedItem in selectedItems)
            {
                if (selectedItem is KnowledgeGraphProjectItem kgItem)
                {
                    selection.DataConnection = kgItem.DataConnection;

                    // A whole graph replaces anything gathered so far. Each of its children is
                    // walked as a folder whose children are types, and the break then stops
                    // processing the remaining selected items.
                    if (kgItem.Dataset == KnowledgeGraphItemType.Graph
                        || kgItem.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph)
                    {
                        // get every item in this KG
                        selection.SelectionByType.Clear();
                        foreach (var folder in await QueuedTask.Run(() => kgItem.GetItems()))
                        {
                            foreach (var child in await QueuedTask.Run(() => (folder as KnowledgeGraphProjectItem).GetItems()))
                            {
                                selection.SelectionByType[child.Name] = new List<long>();
                            }
                        }
                        break;
                    }
                    // A folder adds each of its child types, and continue moves on to the next
                    // selected item.
                    if (kgItem.Dataset == KnowledgeGraphItemType.EntityFolder
                        || kgItem.Dataset == KnowledgeGraphItemType.RelationshipFolder)
                    {
                        foreach (var child in await QueuedTask.Run(() => kgItem.GetItems()))
                        {
                            selection.SelectionByType[child.Name] = new List<long>();
                        }
                        continue;
                    }
                    // A single entity or relationship type adds only its own name.
                    if (kgItem.Dataset == KnowledgeGraphItemType.Entity
                        || kgItem.Dataset == KnowledgeGraphItemType.Relationship)
                    {
                        selection.SelectionByType[kgItem.Name] = new List<long>();
                    }
                }
                else if (selectedItem is KnowledgeGraphInvestigationProjectItem investigationItem)
                {
                    // An investigation also clears earlier types and then takes its types from the
                    // first graph item it contains.
                    selection.DataConnection = investigationItem.DataConnection;

                    // get every item in this KG
                    selection.SelectionByType.Clear();
                    var kgItems = await QueuedTask.Run(() => investigationItem.GetItems());
                    foreach (var investigationKGItem in kgItems)
                    {
                        if (investigationKGItem is KnowledgeGraphProjectItem prjItem &&
                            (prjItem.Dataset == KnowledgeGraphItemType.Graph ||
                             prjItem.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph))
                        {
                            var folders = await QueuedTask.Run(() => prjItem.GetItems());
                            foreach (var folder in folders)
                            {
                                foreach (var child in await QueuedTask.Run(() => (folder as KnowledgeGraphProjectItem).GetItems()))
                                {
                                    selection.SelectionByType[child.Name] = new List<long>();
                                }
                            }
                            // This break leaves only the loop over the investigation's items; the
                            // outer loop goes on with the next selected item.
                            break;
                        }
                    }
                }
            }
            return selection;
        }

        internal void AddCreateKnowledgeGraphWizard()
        {
            // The browse dialog uses the knowledge graph filter, opens at the online user content
            // location and saves the last location.
            var browseEnv = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphBrowseFilter)
            { InitialLocation = "esri_browsePlaces_Online_UserContent", Title = Resources.BrowseDialog_AddKnowledgeGraph, SaveLocation = true };

            var result = BrowseDialog.ShowDialog(browseEnv);
            // Cancelling or closing the dialog returns without reading a selection.
            if (result != true) return;

            var item = browseEnv?.SelectedItems?.FirstOrDefault();
        }

        internal async Task LaunchCreateKnowledgeGraphWizard()
        {
            // Looks up the wizard dock pane by ID; if it is not found or has another view model
            // type, nothing happens.
            var dp = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphWizardDockPaneID);
            if (dp is not CreateKnowledgeGraphDockPaneViewModel wizardPane)
                return;

            // Initialize is awaited before Activate, so the pane is set up before it is shown.
            await wizardPane.Initialize();
            wizardPane.Activate();
        }

    }
}
