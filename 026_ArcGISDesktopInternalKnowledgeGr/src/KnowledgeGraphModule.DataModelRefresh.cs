/*
 * Runs the knowledge graph module's workflow commands: deleting types and provenance records,
 * opening dock panes, passing pane activation and closing on to the search and filter pane,
 * refreshing the data model, saving or managing default properties, and opening the load table
 * view. Most commands follow the same order: check the active pane or selection on the UI thread,
 * ask for confirmation unless FrameworkApplication.TestMode is set, run the server call inside
 * QueuedTask.Run, then update views or show a notification. Failures are usually caught and shown
 * in a message box, and test mode skips the dialogs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        #region Workflow

        #region Delete Types

        /// <summary>
        /// Deletes the types selected in the contents pane of the active knowledge graph view. It
        /// returns quietly unless the active window is a contents dock pane showing a TOCControl,
        /// its view model is a KnowledgeGraphViewVM, and at least one item is selected.
        /// </summary>
        internal static async Task DeleteType()
        {
            if (!(FrameworkApplication.ActiveWindow is IFrameworkWindow fw))
                return;

            var cdview = fw as ContentsDockPaneViewModel;

            // The `as TOCControl == null` test fails when any link in the chain is null or the
            // view is some other control.
            if (cdview?.Contents?.ContentsView as TOCControl == null)
                return;

            var cmv = cdview.Contents.ContentsViewModel;

            if (!(cmv is KnowledgeGraphViewVM kgViewVm)
                || !(kgViewVm.Contents.ContentsView.DataContext is TOCControlViewModel tocViewModel)
                || (tocViewModel.ItemSelection.SelectedItems?.Count ?? 0) == 0)
                return;

            if (!FrameworkApplication.TestMode)
            {
                // The count picks the wording: exactly one selected item gives the singular title
                // and prompt, and two or more give the plural ones.
                var title = (tocViewModel.ItemSelection.SelectedItems.Count == 1) ? Resources.DeleteType : Resources.DeleteTypes;
                var message = (tocViewModel.ItemSelection.SelectedItems.Count == 1) ? Resources.TypeDeletePrompt : Resources.TypesDeletePrompt;
                if (!ConfirmWithSaveEditsViewModel.ShowDialog(title, message, Resources.Delete))
                    return;
            }

            using (var progDlg = new ProgressDialog(Resources.Deleting, false))
            {
                if (!FrameworkApplication.TestMode)
                    progDlg.Show();

                // ToList takes a copy of the selection before the loop reads it.
                var selected = tocViewModel.ItemSelection.SelectedItems.ToList();
                var deleteEntities = new HashSet<string>();
                var deleteRelationships = new HashSet<string>();
                var types = new List<string>();
                // Only tree type nodes are used, so folders and other selected nodes are skipped.
                // Every type name goes into types, whatever its CanDelete value. The entity and
                // relationship sets only receive deletable types.
                foreach (var item in selected)
                {
                    if (!(item is KnowledgeGraphTreeTypeViewModel ktm))
                        continue;

                    types.Add(ktm.Name);
                    if (ktm.Dataset == KnowledgeGraphItemType.Entity && ktm.CanDelete)
                        deleteEntities.Add(ktm.Name);
                    else if (ktm.Dataset == KnowledgeGraphItemType.Relationship && ktm.CanDelete)
                        deleteRelationships.Add(ktm.Name);
                }

                var kgService = KnowledgeGraphService;

                try
                {
                    // The server deletes every name in types. The project is marked dirty only
                    // after that call returns without throwing.
                    await InternalDeleteType(Project.Current.ID, kgViewVm.DataConnection, types);
                    Project.Current.SetDirty(true);

                    // After the server delete, the queued task clears the cached type info for
                    // each deleted type in the view's query results. It then removes the types
                    // from the investigation at its CIM path. A failure in that last step is only
                    // traced, so it does not reach the outer catch.
                    await QueuedTask.Run(async () =>
                    {
                        foreach (var type in types)
                            await kgViewVm.QueryResultsManager.DeleteTypeInfoAsync(type);

                        try
                        {
                            KGService_DeleteTypeInfo(Project.Current.ID, kgViewVm.InvestigationCimPath, types.ToArray());
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.Message);
                        }
                    });
                }
                catch (Exception e)
                {
                    // This catch receives errors from both the server delete and the queued
                    // cleanup. The progress dialog is closed first. Outside test mode, the
                    // exception text is added on its own line only when it is not blank.
                    progDlg.Dispose();
                    if (!FrameworkApplication.TestMode)
                        MessageBox.Show(
                            Resources.DeleteFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message),
                            Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };
        }

        /// <summary>
        /// Serializes the connection to XML and passes the names as an array to DeleteTypes inside
        /// QueuedTask.Run. It returns that task, so callers that await it also see its exceptions.
        /// </summary>
        internal static Task InternalDeleteType(int repoID, CIMWorkspaceConnection workspaceConnection, List<string> types)
        {
            return QueuedTask.Run(
                () => KnowledgGrapheEditingService.DeleteTypes(repoID, workspaceConnection.ToXml(), types.ToArray()));
        }

        #endregion

        #region Delete links or concurrences

        /// <summary>
        /// Returns false without doing any work when the connection is null, typedOIDs is null or
        /// empty, or the provenance check reports no support; that check ignores exceptions.
        /// Otherwise it deletes the records and raises DataUpdated with typedIDs as the third
        /// member of ERMTypedIDs. It returns true only when both steps succeed. On failure it shows
        /// an error outside test mode and also returns false.
        /// </summary>
        internal static async Task<bool> InternalDeleteProvenanceRecords(CIMWorkspaceConnection dataConnection, TypedOIDs[] typedOIDs, Dictionary<string, List<object>> typedIDs)
        {
            if (dataConnection == null || typedOIDs == null || typedOIDs.Length == 0 ||
                !await GetSupportsProvenanceAsync_IgnoreExceptions(dataConnection.ToXml()))
                return false;

            try
            {
                await InternalDeleteEntityRelationship(Project.Current.ID, dataConnection, typedOIDs);
                await DataUpdated(dataConnection, null, null, new ERMTypedIDs(null, null, typedIDs), null, null);
                return true; // handled completely
            }
            catch (Exception e)
            {
                if (!FrameworkApplication.TestMode)
                    MessageBox.Show(
                        Resources.DeleteFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message),
                        Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Passes Resources.Delete and typedOIDs.Length along with the array to DeleteTypedOIDs, so
        /// typedOIDs must not be null.
        /// </summary>
        internal static Task InternalDeleteEntityRelationship(int repoID, CIMWorkspaceConnection workspaceConnection, TypedOIDs[] typedOIDs)
        {
            return QueuedTask.Run(
                () => KnowledgGrapheEditingService.DeleteTypedOIDs(repoID, workspaceConnection.ToXml(),
                Resources.Delete, typedOIDs, typedOIDs.Length));
        }

        #endregion

        #region Merge Links

        internal static void OpenMergeEntityRelationship()
        {
            // The null-conditional Activate does nothing when no dock pane with this ID is found.
            FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_mergePane")?.Activate();
        }

        #region Panes

        internal void OpenSearchAndFilterPane()
        {
            FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID)?.Activate();
        }

        internal static void OpenConfigureOverviewDockPane()
        {
            FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphConfigurePopupDockPanePaneID)?.Activate();
        }

        #endregion Panes

        /// <summary>
        /// Forwards the closing of a knowledge graph view to the search and filter pane's dataset
        /// management, but only when that dock pane has already been created. It then closes the
        /// load table pane linked to that view.
        /// </summary>
        protected override void OnPaneClosed(Pane pane)
        {
            base.OnPaneClosed(pane);

            if (pane is KnowledgeGraphViewVM && FrameworkApplication.DockPaneManager.IsDockPaneCreated(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID))
            {
                if (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) is SearchAndFilterPaneVM vm)
                    vm.DatasetManagement?.OnPaneClosed(pane);
            }

            if (pane is KnowledgeGraphViewVM knowledgeGraph)
            {
                // Only the first load table pane whose AssociatedKnowledgeGraph is the closed view
                // is closed. When none matches, FirstOrDefault returns null and nothing happens.
                FrameworkApplication.Panes.Find(KnowledgeGraphConstants.LoadTableViewID).Select(ltp => (LoadTableViewModel)ltp).FirstOrDefault(ltp => ltp.AssociatedKnowledgeGraph == knowledgeGraph)?.Close();
            }
        }

        /// <summary>
        /// Mirrors OnPaneClosed for activation, again only when the search and filter pane already
        /// exists.
        /// </summary>
        protected override void OnPaneActivated(Pane pane)
        {
            base.OnPaneActivated(pane);

            if (pane is KnowledgeGraphViewVM && FrameworkApplication.DockPaneManager.IsDockPaneCreated(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID))
            {
                if (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) is SearchAndFilterPaneVM vm)
                    vm.DatasetManagement?.OnPaneActivated(pane);
            }
        }

        /// <summary>
        /// Looks up the core module by ID on every read. The result is null if the module is
        /// missing or does not implement IInternalCoreModule.
        /// </summary>
        internal static IInternalCoreModule InternalCoreModule
        {
            get
            {
                return FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
            }
        }
        #endregion

        #region Display Columns

        /// <summary>
        /// Display Columns button clicked, show the associated pane
        /// </summary>
        internal void OpenDisplayColumnsPane()
        {
            var pane = FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_displayColumnsPane");
            pane?.Activate();
        }
        #endregion
        #region FindPaths

        /// <summary>
        /// Like the other pane openers, this does nothing when the dock pane ID is not found.
        /// </summary>
        internal void OpenFilteredFindPathsPane()
        {
            var pane = FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_filteredFindPathsPane");
            pane?.Activate();
        }

        internal void OpenLinkChartLayoutSettingsPane()
        {
            var pane = FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_linkChartLayoutSettingsPane");
            pane?.Activate();
        }
        #endregion FindPaths

        #region DataModel Refresh

        /// <summary>
        /// If the project has unsaved edits, the save-edits confirmation appears first, and
        /// declining returns false without a refresh. A null current project counts as having no
        /// edits. Otherwise it returns the result of DataModelHelper.ForceRefresh, run on the
        /// queued task.
        /// </summary>
        internal static Task<bool> ForceDataModelRefresh(CIMWorkspaceConnection dataConnection)
        {
            if (Project.Current?.HasEdits ?? false)
            {
                if (!ConfirmWithSaveEditsViewModel.ShowDialog(Resources.Refresh, Resources.ConfirmRefresh, Resources.Refresh))
                    return Task.FromResult(false);
            }

            return QueuedTask.Run(() => DataModelHelper.ForceRefresh(dataConnection));
        }


        /// <summary>
        /// Polls the service for an async job and returns its result key. It throws if called on
        /// the UI thread, because each status call blocks the thread that makes it.
        /// </summary>
        internal static async Task<IAsyncResultKey> WaitForAsyncResults(int repoID, string dataConnectionXML, IAsyncStatusKey statusKey)
        {
            if (Utilities.ThreadHelper.IsOnUIThread)
                throw new CalledOnWrongThreadException();

            // The wait doubles until it reaches 4000 ms: 500, 1000, 2000, 4000, then 4000 for each
            // later poll.
            int delay = 500;
            IAsyncStatus status = null;
            do
            {
                await Task.Delay(delay);
                if (delay < 4000)
                    delay *= 2;
                status = KnowledgeGraphService.GetAsyncStatus(repoID, dataConnectionXML, statusKey);
                // Completed returns the result key. The loop repeats only while the status is
                // Executing. Any other status leaves the loop and reaches the throw below.
                if (esriAsyncStatusType.esriAsyncStatusTypeCompleted == status.StatusType)
                    return status.ResultKey;
            } while (esriAsyncStatusType.esriAsyncStatusTypeExecuting == status.StatusType);


            throw new Exception(Resources.Error_Unexpected);
        }

        /// <summary>
        /// Runs OnRefreshAll as async void, so the RefreshResult is discarded and callers cannot
        /// await it. The save-or-discard prompt is shown on the UI thread, the after-dialog
        /// callback does nothing, and the null connection XML lets the active pane's connection be
        /// used.
        /// </summary>
        internal static async void OnRefreshAllIgnoreErrors()
        {
            await OnRefreshAll(() =>
            {
                return Utilities.ThreadHelper.RunOnUIThread(() =>
                  SavePendingEditsViewModel.ShowDialog(Resources.RefreshDataModel, Resources.SaveOrDiscardPendingEditsToRefreshDMMessage));
            }, () => {/*no op*/}, null);
        }
        /// <summary>
        /// After confirmation (automatic in test mode), this sends the active map's URI and the
        /// URIs of all selected map members to the service so their current properties are saved as
        /// defaults. Any exception is shown in a message box, even in test mode.
        /// </summary>
        internal static async void SaveDefaultLayerProperties()
        {
            try
            {
                var result = MessageBoxResult.Yes;
                if (FrameworkApplication.TestMode)
                    result = MessageBoxResult.Yes;
                else
                    result = MessageBox.Show(Resources.SaveDefaultLayerPropsPrompt + Environment.NewLine + Environment.NewLine + Resources.ConfirmContinue, Resources.SaveDefaultLayerProps, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (result != MessageBoxResult.Yes)
                    return;

                // With no active map view, mapURI is null and is passed on as null.
                var mapURI = MappingInternal.ActiveMapView?.Map?.URI;

                var mm_uris = new List<string>();
                foreach (var mm in MappingInternal.GetSelectedMapMembers())
                {
                    mm_uris.Add(mm.URI);
                }

                await QueuedTask.Run(() => KnowledgeGraphService.SaveDefaultLayerProps(Project.Current.ID, mapURI, mm_uris.ToArray()));

                FrameworkApplication.AddNotification(new Notification()
                {
                    Title = Resources.SaveDefaultLayerProps,
                    Message = Resources.SaveDefaultLayerPropsSucceeded,
                    ImageSource = System.Windows.Application.Current.Resources["Success_Toast48"] as ImageSource
                });
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// In test mode the passed view is used. Otherwise the associated view is looked up, and a
        /// null view ends the method without a prompt.
        /// </summary>
        internal static async Task SaveDefaultPropertiesInvestigation(KnowledgeGraphViewVM testIV = null)
        {
            try
            {
                KnowledgeGraphViewVM kgView = null;
                if (FrameworkApplication.TestMode)
                    kgView = testIV;
                else
                    kgView = GetAssociatedKnowledgeGraphViewVM();

                if (kgView == null)
                    return;

                var result = MessageBoxResult.Yes;
                if (FrameworkApplication.TestMode)
                    result = MessageBoxResult.Yes;
                else
                    result = MessageBox.Show(Resources.SaveDefaultLayerPropsPrompt + Environment.NewLine + Environment.NewLine + Resources.ConfirmContinue, Resources.SaveDefaultProps, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (result != MessageBoxResult.Yes)
                    return;

                await QueuedTask.Run(() =>
                {
                    // A set is used so that overlapping selections add each type name once. For
                    // example, selecting the entity folder together with the entity type Person
                    // still yields Person only once.
                    var typeNames = new HashSet<string>();

                    // When the connection has no provenance type, provType becomes the empty
                    // string, so the later Contains and ContainsKey checks work on a non-null key.
                    var provType = DataModelHelper.GetProvenanceTypeName(kgView.DataConnection) ?? string.Empty;

                    var selectedItems = kgView.SelectedItemInTOC;
                    foreach (var selection in Utilities.Safe(selectedItems))
                    {
                        // Whole-graph, file graph and investigation nodes add every entity and
                        // relationship type, plus provenance when supported. A folder adds its own
                        // kind of types. Meta and provenance nodes add only the provenance type. A
                        // single type node adds its own name.
                        switch (selection.Dataset)
                        {
                            case KnowledgeGraphItemType.FileKnowledgeGraph:
                            case KnowledgeGraphItemType.Graph:
                            case KnowledgeGraphItemType.Investigation:
                                typeNames.UnionWith(DataModelHelper.GetDataModelEntityTypeNames(kgView.DataConnection));
                                typeNames.UnionWith(DataModelHelper.GetDataModelRelationshipTypeNames(kgView.DataConnection));
                                if (kgView.IsProvenanceSupported)
                                    typeNames.Add(provType);
                                break;

                            case KnowledgeGraphItemType.EntityFolder:
                                typeNames.UnionWith(DataModelHelper.GetDataModelEntityTypeNames(kgView.DataConnection));
                                break;

                            case KnowledgeGraphItemType.RelationshipFolder:
                                typeNames.UnionWith(DataModelHelper.GetDataModelRelationshipTypeNames(kgView.DataConnection));
                                break;

                            case KnowledgeGraphItemType.MetaFolder:
                            case KnowledgeGraphItemType.ProvenanceGroup:
                                if (kgView.IsProvenanceSupported)
                                    typeNames.Add(DataModelHelper.GetProvenanceTypeName(kgView.DataConnection));
                                break;

                            case KnowledgeGraphItemType.Entity:
                            case KnowledgeGraphItemType.Relationship:
                                typeNames.Add(selection.Name);
                                break;
                        }
                    }

                    // Provenance is also included when it was not selected, as long as the view
                    // supports it and its PropertyInfos has an entry for it. For example,
                    // selecting only Person gives {Person, provType}.
                    if (kgView.IsProvenanceSupported && !typeNames.Contains(provType) && kgView.PropertyInfos.ContainsKey(provType))
                        typeNames.Add(provType);

                    var kgService = KnowledgeGraphService;

                    // The set is turned into an array and saved against the investigation's CIM
                    // path, not against a map.
                    kgService.SaveDefaultInvestigationProps(Project.Current.ID, kgView.InvestigationCimPath, typeNames.ToArray());
                });

                FrameworkApplication.AddNotification(new Notification()
                {
                    Title = Resources.SaveDefaultProps,
                    Message = Resources.SaveDefaultPropsSucceeded,
                    ImageSource = System.Windows.Application.Current.Resources["Success_Toast48"] as ImageSource
                });
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Finds a data connection from the active knowledge graph view or, if there is none, from
        /// the first selected map member through the service's XML. It returns when neither yields
        /// one. Otherwise it builds the manage-defaults dialog, waits for InitializeAsync, and then
        /// shows it.
        /// </summary>
        internal static async void ManageDefaultProperties()
        {
            try
            {
                CIMDataConnection dataConnection = null;
                if (FrameworkApplication.Panes.ActivePane is KnowledgeGraphViewVM kgView)
                {
                    dataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromVM(kgView);
                }
                else
                {
                    var mm_uri = MappingInternal.GetSelectedMapMembers().FirstOrDefault()?.URI;
                    if (string.IsNullOrEmpty(mm_uri))
                        return;

                    await QueuedTask.Run(() =>
                    {
                        var xml = KnowledgeGraphService.GetDataConnection(Project.Current.ID, mm_uri);
                        // An XML string that does not deserialize to a CIMDataConnection leaves
                        // dataConnection null, and the check below then ends the method.
                        dataConnection = XmlUtil.DeserializeCIMObject(xml) as CIMDataConnection;
                    });
                }

                if (dataConnection == null)
                    return;

                var dlg = new ManageDefaultLayerPropertiesViewModel(dataConnection);
                await dlg.InitializeAsync();
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(dlg);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs in this order: resolve unsaved edits, call afterUIGone, resolve the connection,
        /// refresh the schema on the queued task, then requery matching views. It returns
        /// UnexpectedError when there is no project or no connection, and
        /// UserCanceledSaveDiscardEdits when the edit prompt returns false.
        /// </summary>
        internal static async Task<RefreshResult> OnRefreshAll(Func<Task<bool>> saveOrDiscardEdits, Action afterUIGone, string dataConnectionXML = null)
        {
            using (new EventLogger(nameof(OnRefreshAll)))
            {
                var proj = Project.Current;
                if (proj == null)
                    return RefreshResult.UnexpectedError;

                if (proj.HasEdits)
                {
                    if (!await saveOrDiscardEdits())
                        return RefreshResult.UserCanceledSaveDiscardEdits;
                }
                // need to run this after the dialog goes away
                afterUIGone();

                var dc = string.Empty;
                if (!FrameworkApplication.TestMode)
                {
                    // Outside test mode the helper finds the connection XML from the active pane,
                    // with the argument passed as a hint. In test mode the argument is used as
                    // given.
                    dc = await Utilities.DataConnectionHelper.GetActivePaneDataConnectionXML(dataConnectionXML);
                }
                else
                    dc = dataConnectionXML;

                if (string.IsNullOrEmpty(dc))
                    return RefreshResult.UnexpectedError;

                var dcFull = dc;

                var refreshResult = await QueuedTask.Run(() => { return DataModelHelper.RefreshSchema(dcFull); });

                // Only open views that use DBMS authentication and the same connection as the
                // refreshed schema are requeried. The Where is lazy, so it is evaluated in the
                // loop below.
                var knowledgeGraphViewPanes = FrameworkApplication.Panes.OfType<KnowledgeGraphViewVM>().Where(knowledgeGraphPane => knowledgeGraphPane.GraphContent?.DataConnection?.AuthenticationMode == AuthenticationMode.DBMS && HasSameDataConnection(knowledgeGraphPane.DataConnection, dcFull));

                foreach (var knowledgeGraphViewPane in knowledgeGraphViewPanes)
                    knowledgeGraphViewPane.GraphContent?.DoRefreshQuery(null);
                // The schema refresh result is returned as is, after the requery calls have been
                // issued.
                return refreshResult;
            }
        }

        /// <summary>
        /// Open Load Table Editor and set the configuration if specified
        /// </summary>
        /// <param name="preselectedConfiguration">Import Collection name</param>
        internal static async void OnLoadTableViewOpen(string preselectedConfiguration = null)
        {
            var activePane = FrameworkApplication.Panes.ActivePane;
            if (activePane is KnowledgeGraphViewVM knowledgeGraph)
            {
                // Reuses the load table pane already linked to the active view, so each view has
                // at most one pane opened through this method.
                var existingLoadTablePane = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.LoadTableViewID).Select(ltp => (LoadTableViewModel)ltp).FirstOrDefault(ltp => ltp.AssociatedKnowledgeGraph == knowledgeGraph);
                if (existingLoadTablePane == null)
                {
                    var dataConnection = knowledgeGraph.DataConnection;
                    var isProvenanceSupported = false;
                    await QueuedTask.Run(() =>
                   {
                       try
                       {
                           var dataConnectionXML = dataConnection.ToXml();
                           // Any exception while checking provenance support is swallowed, which
                           // leaves isProvenanceSupported false for the new pane.
                           isProvenanceSupported = KGService_GetSupportsProvenance_IgnoreExceptions(dataConnectionXML);
                       }
                       catch { }
                   });
                    existingLoadTablePane = LoadTableViewModel.CreatePane(knowledgeGraph, isProvenanceSupported);
                }
                if (existingLoadTablePane != null)
                {
                    // The preselected configuration is set after activation, on both reused and
                    // newly created panes, and only when the name is not empty.
                    existingLoadTablePane.Activate();
                    if (!string.IsNullOrEmpty(preselectedConfiguration))
                        existingLoadTablePane.SelectedSourceLoadConfigurationName = preselectedConfiguration;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the active pane is a load table view, which then opens its source
        /// table picker.
        /// </summary>
        internal static async Task SelectLoadTableViewImportSourceTable()
        {
            var activePane = FrameworkApplication.Panes.ActivePane;
            if (activePane is LoadTableViewModel ltView)
                await ltView.SelectSourceTableAsync();
        }

        /// <summary>
        /// Likewise does nothing unless a load table view is active, which then moves to its
        /// review-and-run page.
        /// </summary>
        internal static void RunLoadTableViewImport()
        {
            var activePane = FrameworkApplication.Panes.ActivePane;
            if (activePane is LoadTableViewModel ltView)
                ltView.ShowReviewAndRunPage();
        }

        #endregion DataModel Refresh
        #endregion Workflow
    }
}
