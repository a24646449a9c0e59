/*
 * Commands for knowledge graph query definitions and data loading configurations, run from context
 * menus and project panes. Each command first works out its target, which is the selected project
 * item, the context-menu view model or the active project pane, and from it an investigation CIM
 * path. It then makes its service calls inside QueuedTask and sends UI changes back through the
 * dispatcher. Query definitions are copied and pasted through the proxy clipboard as XML tagged
 * with the query definition type ID, while data loading configurations are read from and written
 * to disk as JSON. Most failures are logged through Trace and end in a false result or an early
 * return.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System.Windows.Media.Effects;
using Microsoft.Web.WebView2.Wpf;
using System.Text;
using Microsoft.Web.WebView2.Core;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        #region internal static methods

        internal static async void LoadDataFromLoadDataConfiguration()
        {
            // The selected item is read before the pane is created, so its name is the one passed
            // on even if creating the pane changes the selection.
            var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
            if (selectedItem == null)
                return;

            // A null view model means no pane was created, and the method stops without loading
            // anything.
            var vm = KnowledgeGraphViewVM.CreatePane(null, null, null, RunTOCQueryOnInitialization.Yes);
            if (vm == null)
                return;

            vm.Activate();

            // The pane finishes initializing on its own, so this loop checks every 100 ms and
            // yields to the UI thread between checks. The loop exits only once IsInitialized
            // becomes true, and the table view opens after that.
            while (!vm.IsInitialized)
                await Task.Delay(100);
            OnLoadTableViewOpen(selectedItem.Name);
        }

        /// <summary>
        /// Returns a pair. The flag is true only when the context menu was opened on the queries
        /// root of a knowledge graph view's tree, and callers use it to select the new node
        /// afterwards. The string is the investigation path, or empty when nothing matched.
        /// </summary>
        internal static Tuple<bool, string> GetAssociatedInvestigationUri()
        {
            string investigationUriString = string.Empty;
            // A null context view model or a catalog item view model means the command came from
            // the project catalog rather than a view's tree.
            if (FrameworkApplication.ContextMenuDataContextViewModel == null || FrameworkApplication.ContextMenuDataContextViewModel is ItemBaseVM)
            {
                var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
                // When the selected item has item info, its investigationURI property is used;
                // otherwise the project pane's open queries folder supplies it.
                if (selectedItem?.ProjectItem?.ItemInfoValue != null)
                {
                    var ii = selectedItem.ProjectItem.ItemInfoValue;
                    investigationUriString = ItemInfoHelper.GetPropertyValue(ref ii, KnowledgeGraphConstants.IIV_investigationURI);
                }
                else if (FrameworkApplication.Panes.ActivePane is ArcGIS.Desktop.Core.ProjectPaneVM projectPane)
                {
                    if (projectPane.CurrentParentItem is KnowledgeGraphQueriesProjectItem queriesProjectItem)
                    {
                        var ii = queriesProjectItem.ItemInfoValue;
                        investigationUriString = ItemInfoHelper.GetPropertyValue(ref ii, KnowledgeGraphConstants.IIV_investigationURI);
                    }
                }
            }
            else if (FrameworkApplication.ContextMenuDataContextViewModel is KnowledgeGraphTreeNodeQueryViewModel_Queries queriesTreeRoot)
            {
                // The path comes from the tree's owning view, and the null-conditional chain makes
                // it null if the view is missing.
                return new Tuple<bool, string>(true, queriesTreeRoot.ParentTocVM?.KnowledgeGraphViewVM?.InvestigationCimPath);
            }

            // A context view model of any other type falls through to here and gives false with an
            // empty string.
            return new Tuple<bool, string>(false, investigationUriString);
        }

        /// <summary>
        /// Renames by removing the stored definition and adding a copy under the new name. Returns
        /// false when any argument is null or empty, when there are pending edits, when the new
        /// name is already taken, when the stored XML does not deserialize, or when the service
        /// calls throw.
        /// </summary>
        internal static bool RenameQuery(int currentProjectId, string newName, string oldName, string investigationCimPath)
        {
            if (string.IsNullOrEmpty(newName) || string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(investigationCimPath))
                return false;

            var renameSucceeded = true;
            try
            {
                // A rename is refused while the query or the knowledge graph has unsaved edits.
                // The message box is skipped in test mode, but the result is still false.
                var (qryHasEdits, kgHasEdits) = Utilities.SavedQueryHelper.QueryHasEdits(oldName, investigationCimPath);
                if (qryHasEdits || kgHasEdits)
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        Internal.Framework.DialogManager.ShowMessageBox(Properties.Resources.SaveQueryRenameBlocked,
                            Properties.Resources.PendingChangesTitle, MessageBoxButton.OK, MessageBoxImage.Question);
                    }
                    return false;
                }

                // Example: renaming "A" to "B" when "B" already exists returns false here before
                // anything is removed.
                if (KnowledgeGraphService.GetAllQueryDefinitionNames(currentProjectId, investigationCimPath).Contains(newName))
                    return false;

                // This variable holds the stored definition's XML, not a URI. That XML is kept
                // unchanged so it can be restored if adding the renamed copy fails.
                var investigationUri = KnowledgeGraphService.GetQueryDefinitionXML(currentProjectId, investigationCimPath, oldName);
                var investigationCimData = XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(investigationUri);
                if (investigationCimData != null)
                {
                    investigationCimData.Name = newName;
                    var renamedXml = investigationCimData.ToXml();

                    // The old entry is removed first, so the new name never sits next to the old
                    // one.
                    KnowledgeGraphService.RemoveQueryDefinition(currentProjectId, investigationCimPath, oldName);
                    try
                    {
                        KGService_AddQueryDefinition(currentProjectId, investigationCimPath, renamedXml);
                    }
                    catch
                    {
                        // Adding the renamed copy failed, so the original XML is added back to
                        // avoid losing the definition. The rethrow then lands in the outer catch,
                        // which logs the error and returns false.
                        KGService_AddQueryDefinition(currentProjectId, investigationCimPath, investigationUri);
                        throw;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception exc)
            {
                renameSucceeded = false;
                Trace.TraceError(exc.Message);
            }

            return renameSucceeded;
        }

        /// <summary>
        /// Adds a query definition to the investigation found by GetAssociatedInvestigationUri. An
        /// empty name is passed and the helper chooses the actual name, which is then used to find
        /// the new tree node.
        /// </summary>
        internal static async void CreateQueryDefinition()
        {
            (var createInToc, var investigationUri) = GetAssociatedInvestigationUri();
            if (string.IsNullOrEmpty(investigationUri) || Project.Current is null)
                return;

            // The lambda gives true whenever AddQueryDefinition did not throw, even if it returned
            // null, and only that result marks the project dirty.
            if (await QueuedTask.Run(() =>
            {
                try
                {
                    CIMKnowledgeGraphQueryDefinition newQuery = Utilities.QueryDefinitionHelper.AddQueryDefinition(Project.Current, investigationUri, string.Empty);

                    if (createInToc && newQuery is not null)
                    {
                        // The selection is queued to the UI dispatcher because this code runs on
                        // the QueuedTask worker thread. It happens only when the command came from
                        // the tree's queries root.
                        Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            var kgVM = GetAssociatedKnowledgeGraphViewVM();
                            // The new node is found by matching its display name to the created
                            // definition's name. If no child matches, nothing is selected.
                            var newSelection = kgVM.TocContent.QueriesVM.Children.FirstOrDefault(q => (q as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName.Equals(newQuery.Name) ?? false);
                            if (newSelection != null)
                            {
                                if (newSelection is KnowledgeGraphTreeBaseViewModel tocNode)
                                {
                                    kgVM.TocContent.MakeSelection(new List<KnowledgeGraphTreeBaseViewModel>() { tocNode }, true);
                                }
                            }
                        });
                    }

                    return true;
                }
                catch (System.Exception exc)
                {
                    Trace.TraceError(exc.Message);
                }

                return false;
            }))
            {
                Project.Current.SetDirty(true);
            }
        }

        /// <summary>
        /// Puts a query definition node into inline rename mode. The node comes either from the
        /// context-menu node itself or, when the menu was opened on the TOC control, from the
        /// view's selection, but only if exactly one item is selected and it is a query definition.
        /// </summary>
        internal static void StartRenameQueryDefinition()
        {
            KnowledgeGraphTreeQueryDefinitionViewModel renameNode = null;
            if (FrameworkApplication.ContextMenuDataContextViewModel is KnowledgeGraphTreeQueryDefinitionViewModel tocNode)
            {
                renameNode = tocNode;
                renameNode.TempDisplayName = renameNode.DisplayName;
                renameNode.IsEditingName = true;
            }
            else if (FrameworkApplication.ContextMenuDataContextViewModel is TOCControlViewModel tocVM)
            {
                if (tocVM.KnowledgeGraphViewVM?.SelectedItemInTOC?.Count == 1 &&
                    tocVM.KnowledgeGraphViewVM?.SelectedItemInTOC[0] is KnowledgeGraphTreeQueryDefinitionViewModel queryDef)
                {
                    renameNode = queryDef;
                }
            }

            if (renameNode != null)
            {
                // TempDisplayName is seeded with the current name before editing starts, so the
                // edit box opens with the existing name.
                renameNode.TempDisplayName = renameNode.DisplayName;
                renameNode.IsEditingName = true;
            }
        }

        /// <summary>
        /// Pastes clipboard entries as query definitions into the associated view's investigation.
        /// Nothing happens unless the clipboard is non-empty, every entry has the query definition
        /// type ID, a project is open and a view is found.
        /// </summary>
        internal static async void PasteQueryDefinition()
        {
            var returnVal = ArcGIS.Desktop.Core.ProxyClipboard.Get();

            var vm = GetAssociatedKnowledgeGraphViewVM();
            if (returnVal is not null && returnVal.Count > 0 && returnVal.All(l => l.ItemInfoValue.typeID.Equals(KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTypeID)) &&
                Project.Current is not null && vm != null)
            {
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        List<CIMKnowledgeGraphQueryDefinition> cimDefinitions = new List<CIMKnowledgeGraphQueryDefinition>();
                        foreach (var qDef in returnVal)
                        {
                            // Entries with no name in their item info are skipped.
                            if (!string.IsNullOrEmpty(qDef.ItemInfoValue.name))
                            {
                                CIMKnowledgeGraphQueryDefinition queryDfn = null;
                                try
                                {
                                    // If the XML does not deserialize, the exception is swallowed
                                    // and an empty definition is added instead, so one bad entry
                                    // does not block the others.
                                    queryDfn = XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(qDef.Data);
                                }
                                catch { }
                                if (queryDfn == null)
                                {
                                    queryDfn = new CIMKnowledgeGraphQueryDefinition();
                                }

                                cimDefinitions.Add(queryDfn);
                            }
                        }
                        // All definitions are added in one call. Any exception here is only
                        // logged, and the project is not marked dirty by this method.
                        Utilities.QueryDefinitionHelper.AddQueryDefinitions(Project.Current, vm.InvestigationCimPath, cimDefinitions);
                    }
                    catch (System.Exception exc)
                    {
                        Trace.TraceError(exc.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Runs synchronously despite its name. It builds one clipboard item for each selected
        /// definition and puts them all on the proxy clipboard in one call. PasteQueryDefinition
        /// reads the type ID and Data back.
        /// </summary>
        internal static void CopyQueryDefinitionAsync()
        {
            var queryDefinitionNameAndQueries = GetQueryDefinitionNameQueryAndInvestigationURI();
            // A null list or no open project ends the command, and so does an empty list below.
            if (queryDefinitionNameAndQueries == null || Project.Current is null)
                return;

            if (queryDefinitionNameAndQueries.Count == 0)
                return;

            List<ArcGIS.Desktop.Core.ClipboardItem> clipboardItems = new();

            var vm = GetAssociatedKnowledgeGraphViewVM();
            try
            {
                foreach (var definition in queryDefinitionNameAndQueries)
                {
                    var (cimQueryDefinition, uri) = definition;
                    // Data holds the definition's XML, which is what the paste step deserializes.
                    // A new upper-case GUID is made for each item.
                    var copiedQueryDef = new ArcGIS.Desktop.Core.ClipboardItem()
                    {
                        Operation = OperationMode.Copy,
                        Data = cimQueryDefinition.ToXml(),
                        ProcessID = Process.GetCurrentProcess().Id,
                        ItemInfoValue = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
                        {
                            type = KnowledgeGraphConstants.IIV_KnowledgeGraphQueryDefintion,
                            typeID = KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTypeID,
                            name = cimQueryDefinition.Name,
                            title = cimQueryDefinition.Name,
                            guid = System.Guid.NewGuid().ToString().ToUpper(),
                            url = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(vm.DataConnection),
                            catalogPath = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(vm.DataConnection),
                            isContainer = KnowledgeGraphConstants.IIV_false,
                            propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}",
                            propertyValues = $"{vm.GraphName},{uri}"
                        }
                    };

                    // propertyNames and propertyValues above are comma-joined lists that match by
                    // position, graph name first and investigation URI second. A comma inside
                    // either value would shift that pairing.
                    clipboardItems.Add(copiedQueryDef);
                }
                // The clipboard is written once, after every item has been built, so an exception
                // while building items leaves the clipboard unchanged.
                ArcGIS.Desktop.Core.ProxyClipboard.Put(clipboardItems);
            }
            catch (System.Exception exc)
            {
                Trace.TraceError(exc.Message);
            }
        }

        /// <summary>
        /// Copies the OpenCypher text of one definition as plain text. Nothing is copied when the
        /// selection holds any number other than one, or when the query text is empty.
        /// </summary>
        internal static void CopyQueryDefinitionToClipboard()
        {
            var queryDefinitionNameAndQueries = GetQueryDefinitionNameQueryAndInvestigationURI();
            if (queryDefinitionNameAndQueries == null || Project.Current is null)
                return;

            if (queryDefinitionNameAndQueries.Count != 1)
                return;
            (var cimQueryDefinition, var _) = queryDefinitionNameAndQueries[0];
            if (!string.IsNullOrEmpty(cimQueryDefinition.OpenCypherQuery))
            {
                System.Windows.Forms.Clipboard.SetText(cimQueryDefinition.OpenCypherQuery);
            }
        }

        /// <summary>
        /// An async void wrapper for the command binding. The Task version returns a result so that
        /// tests can check it.
        /// </summary>
        internal static async void ImportLoadDataConfiguration()
        {
            await InternalImportLoadDataConfigurationAsync();
        }

        /// <summary>
        /// Imports JSON data loading configuration files into an investigation. In normal use the
        /// investigation comes from the selected configurations folder or the project pane's open
        /// folder, and the files come from a multi-select browse dialog. In test mode the arguments
        /// are used instead, and with null test paths it returns false.
        /// </summary>
        internal static async Task<bool> InternalImportLoadDataConfigurationAsync(List<string> testFilePaths = null, string testInvestigationCimPath = null)
        {
            var investigationCimPath = string.Empty;
            List<string> loadDataConfigPaths = new();

            if (!FrameworkApplication.TestMode && testFilePaths == null && string.IsNullOrEmpty(testInvestigationCimPath))
            {
                var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
                if (selectedItem?.ProjectItem?.ItemInfoValue is ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv &&
                    iiv.typeID == KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationFolderTypeID &&
                    selectedItem?.ProjectItem is KnowledgeGraphDataLoadingConfigurationsProjectItem dataLoadingItem)
                {
                    investigationCimPath = dataLoadingItem.InvestigationCimPath;
                }
                else if (FrameworkApplication.Panes.ActivePane is ArcGIS.Desktop.Core.ProjectPaneVM projectPane)
                {
                    if (projectPane.CurrentParentItem is KnowledgeGraphDataLoadingConfigurationsProjectItem dataLoadingFolder)
                    {
                        investigationCimPath = dataLoadingFolder.InvestigationCimPath;
                    }
                }

                if (string.IsNullOrEmpty(investigationCimPath))
                    return false;

                var browseEnvironment = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigFileBrowserFilter)
                {
                    Title = Properties.Resources.ImportLoadDataConfiguration,
                    OverwritePrompt = true,
                    IsMultipleSelect = true,
                    SelectedText = string.Empty,
                    FileExtension = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigFileExtension
                };

                var result = BrowseDialog.ShowDialog(browseEnvironment);
                if (!result.HasValue || !result.Value)
                    return false;
                // The catalog path of each picked item is used as its file path on disk.
                loadDataConfigPaths = browseEnvironment.SelectedItems.Select(si => si?.ItemInfoValue.catalogPath).ToList();
            }
            else
            {
                loadDataConfigPaths = testFilePaths;
                investigationCimPath = testInvestigationCimPath;
            }

            if (loadDataConfigPaths is null || loadDataConfigPaths.Count == 0)
                return false;

            var success = true;
            // Files are handled one at a time. A file that cannot be read or parsed is skipped
            // without changing the result.
            foreach (var filePath in loadDataConfigPaths)
            {
                CIMKnowledgeGraphDataLoadingConfiguration dataLoadingConfiguration = GetCIMKnowledgeGraphDataLoadingConfigurationFromFilePath(filePath);

                if (dataLoadingConfiguration != null)
                {
                    // handle duplicate name
                    dataLoadingConfiguration.Name = Path.GetFileNameWithoutExtension(filePath);
                    // Existing names are fetched again for each file, so a name added earlier in
                    // this loop is counted when the next file's name is made unique.
                    var names = await QueuedTask.Run(() => KGService_GetAllLoadDataConfigNames(Project.Current.ID, investigationCimPath).ToList());
                    // The base name is the file name without its extension. If that name is taken,
                    // GenerateUniqueName supplies a different one, and that name is the one stored
                    // and announced in the event.
                    var newName = Utilities.GenerateUniqueName(dataLoadingConfiguration.Name, names);
                    dataLoadingConfiguration.Name = newName;
                    var couldAdd = await QueuedTask.Run(() =>
                    {
                        try
                        {
                            return KnowledgeGraphService.AddLoadDataConfig(Project.Current.ID, investigationCimPath, XmlUtil.ToXml(dataLoadingConfiguration));
                        }
                        catch (System.Exception exc)
                        {
                            Trace.TraceError(exc.Message);
                        }
                        return false;
                    });
                    // The result is true only if every parsed file was added. Example: with three
                    // files where only the second fails to add, the first and third are still
                    // stored and announced, and the method returns false.
                    success &= couldAdd;
                    if (couldAdd)
                    {
                        // Each successful add publishes its own Added event carrying the final
                        // name.
                        DataLoadingConfigurationChangedEvent.Publish(
                            new DataLoadingConfigurationChangedEventArgs(investigationCimPath, CRUDOperation.Added, new[] { newName }));
                    }
                }
            }
            return success;
        }

        internal static async void ExportLoadDataConfiguration()
        {
            await InternalExportLoadDataConfigurationAsync();
        }

        /// <summary>
        /// Exports one data loading configuration as a JSON file. In normal use a save dialog,
        /// pre-filled with the selected configuration's name, supplies the path. In test mode the
        /// three arguments are used instead. Any empty target value ends the export with false.
        /// </summary>
        internal static async Task<bool> InternalExportLoadDataConfigurationAsync(string testInvestigationCimPath = null, string testPath = null, string testLdCfgName = null)
        {
            var ldCfgName = string.Empty;
            var investigationCimPath = string.Empty;
            var path = string.Empty;

            if (!FrameworkApplication.TestMode && string.IsNullOrEmpty(testInvestigationCimPath) && string.IsNullOrEmpty(testPath) && string.IsNullOrEmpty(testLdCfgName))
            {
                var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
                // If the selected item is not a data loading configuration, path stays empty and
                // the check after this block returns false.
                if (selectedItem?.ProjectItem?.ItemInfoValue is ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
                {
                    if (iiv.typeID == KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationTypeID)
                    {
                        if (selectedItem?.ProjectItem is KnowledgeGraphDataLoadingConfigurationProjectItem dataLoadingItem)
                        {

                            var browseEnvironment = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigFileBrowserFilter)
                            {
                                Title = Properties.Resources.Dcp_ExportConfiguration,
                                OverwritePrompt = true,
                                IsSaveMode = true,
                                IsMultipleSelect = false,
                                SelectedText = selectedItem.Name,
                                FileExtension = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigFileExtension
                            };
                            var result = BrowseDialog.ShowDialog(browseEnvironment);
                            if (!result.HasValue || !result.Value)
                                return false;

                            var pathSelected = browseEnvironment.SelectedText;
                            investigationCimPath = dataLoadingItem.InvestigationCimPath;
                            ldCfgName = dataLoadingItem.Name;
                            // A path that fails IsValidName ends the export before any service
                            // call is made.
                            if (Utilities.IsValidName(pathSelected, false))
                            {
                                path = pathSelected;
                            }
                            else
                            {
                                return false;
                            }

                        }
                    }
                }
            }
            else
            {
                ldCfgName = testLdCfgName;
                investigationCimPath = testInvestigationCimPath;
                path = testPath;
            }
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(investigationCimPath) || string.IsNullOrEmpty(ldCfgName))
                return false;

            var jsonContents = await QueuedTask.Run(() =>
            {
                try
                {
                    // The stored CIM XML is converted to JSON, the format that the import reads
                    // back. Any exception makes the result null, which leads to false.
                    var xml = KnowledgeGraphService.GetLoadDataConfigXML(Project.Current.ID, investigationCimPath, ldCfgName);
                    KnowledgeGraphService.CIMXmlToJson(xml, false, out string resultJson);
                    return resultJson;
                }
                catch (System.Exception) { }
                return null;
            });

            if (string.IsNullOrEmpty(jsonContents))
                return false;

            try
            {
                // Any existing file at this path is overwritten. The dialog asked for confirmation
                // already, through OverwritePrompt.
                File.WriteAllText(path, jsonContents);
                return true;
            }
            catch (System.Exception exc)
            {
                Trace.TraceError(exc.Message);
            }
            return false;
        }


        /// <summary>
        /// Reads a file as UTF-8 and parses it as a data loading configuration. It returns null
        /// when the file is missing, cannot be read, is empty or is not valid configuration JSON.
        /// Read and parse errors are logged.
        /// </summary>
        internal static CIMKnowledgeGraphDataLoadingConfiguration GetCIMKnowledgeGraphDataLoadingConfigurationFromFilePath(string path)
        {
            var contents = string.Empty;
            if (!File.Exists(path))
                return null;
            var filePath = path;
            try
            {
                using (var streamReader = new StreamReader(filePath, Encoding.UTF8))
                {
                    contents = streamReader.ReadToEnd();
                }
            }
            catch (System.Exception exc1)
            {
                Trace.TraceError(exc1.Message);
            }

            if (string.IsNullOrEmpty(contents))
                return null;

            try
            {
                return CIMKnowledgeGraphDataLoadingConfiguration.FromJson(contents);
            }
            catch (System.Exception exc)
            {
                Trace.TraceError(exc.Message);
            }
            return null;
        }

        internal static async void CreateDataLoadingConfiguration()
        {
            await InternalCreateDataLoadingConfigurationAsync();
        }

        /// <summary>
        /// Deletes the data loading configurations chosen through the context menu after asking for
        /// confirmation. The prompt text is singular or plural depending on the count, and the
        /// prompt is skipped in test mode.
        /// </summary>
        internal static async void DeleteDataLoadingConfiguration()
        {
            // If the module or the item list is null, nothing is deleted.
            List<Item> deletionItems = InternalCoreModule?.GetContextMenuProjectItems<KnowledgeGraphDataLoadingConfigurationProjectItem>()?.ToList();

            if (deletionItems is null) return;

            if (!FrameworkApplication.TestMode)
            {
                var result = DialogManager.ShowMessageBox(deletionItems.Count() == 1 ? Properties.Resources.DeleteItemPrompt
                                                                  : Properties.Resources.DeleteItemsPrompt,
                                                                    Properties.Resources.Delete,
                                                                    MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result != MessageBoxResult.Yes)
                    return;
            }

            if (deletionItems.Any())
            {
                // stash to use inside of QueuedTask
                var currentProject = Project.Current;

                if (currentProject is not null)
                {
                    // Each configuration is removed from the investigation stored in its own item
                    // info, so the selection can span several investigations.
                    await QueuedTask.Run(() =>
                    {
                        try
                        {
                            foreach (var delItem in deletionItems)
                            {
                                var ldConfigName = delItem.Name;
                                var iiv = delItem.ItemInfoValue;
                                var investigationCimPath = ItemInfoHelper.GetPropertyValue(ref iiv, KnowledgeGraphConstants.IIV_investigationURI);
                                // Each item is removed, announced with a Deleted event and
                                // followed by marking the project dirty before the next item
                                // starts. If one removal throws, the loop stops, the items already
                                // deleted stay deleted and the error is logged.
                                KGService_RemoveLoadDataConfig(currentProject.ID, investigationCimPath, ldConfigName);
                                DataLoadingConfigurationChangedEvent.Publish(
                                    new DataLoadingConfigurationChangedEventArgs(investigationCimPath, CRUDOperation.Deleted, new[] { ldConfigName }));

                                Project.Current?.SetDirty(true);
                            }
                        }
                        catch (System.Exception exc)
                        {
                            Trace.TraceError(exc.Message);
                        }
                    });
                }
            }
        }

        #endregion internal static methods
    }
}
