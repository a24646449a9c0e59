/*
 * Connects knowledge graph features to the desktop framework through a module whose instance is
 * kept in a static field so static helpers can reach it. Initialize sets licensing state,
 * registers with the sync service, subscribes to events, loads link chart layouts and starts
 * registering link charts, and Uninitialize reverses the subscriptions. DataUpdated merges change
 * notices that arrive within a 500 ms window into one DataUpdateEvent, which is raised on the
 * queued task. The map helpers send lists of typed ids either to a link chart's knowledge graph
 * layer or to a new knowledge graph layer on an ordinary map. The enablement checks and tree
 * commands work from the active window, the active pane or the context menu data context.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ProjectTOCVM = ArcGIS.Desktop.Core.ProjectPaneVM.ProjectTOCVM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Application = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        #region Private members
        /// <summary>
        /// Cached module instance. Initialize sets it directly, and GetModule fills it lazily by
        /// framework lookup if it is asked for first.
        /// </summary>
        private static KnowledgeGraphModule _this = null;

        private bool _hookedEvents = false;
        /// <summary>
        /// Tokens handed back by the event subscriptions; keeping them lets each matching
        /// subscription be removed later by its token.
        /// </summary>
        private SubscriptionToken _onProjectClosedToken;
        private SubscriptionToken _onProjectOpenedToken;
        private SubscriptionToken _onProjectSavingToken;
        private SubscriptionToken _onMapPropertiesChangedToken;
        private SubscriptionToken _onMapViewClosedToken;
        private SubscriptionToken _onMapViewSavingActivePropertiesToken;
        private SubscriptionToken _onPrePortalSignOutToken;
        private SubscriptionToken _onActiveMapViewChangedToken;
        private SubscriptionToken _onMapViewInitializedToken;
        private SubscriptionToken _onSelectionChangedToken;
        private SubscriptionToken _onEditCompletedToken;
        private SubscriptionToken _onDrawCompleteToken;
        private SubscriptionToken _onMapMemberPropertiesChangedToken;
        private SubscriptionToken _onMapMemberDataSourceChangingToken;
        private SubscriptionToken _onProjectItemsChangedToken;
        private SubscriptionToken _onMapRemovingEvent;
        private long _nextUpdatersKey = KnowledgeGraphConstants.knowledgeGraphUpdaterBaseKey;

        private LinkChartLayout _activeLinkChartLayout = null;

        #endregion

        #region Module initializtion

        /// <summary>
        /// Returns the cached instance. If it is still null, the module is looked up by its ID, and
        /// the "as" cast yields null when the found module is not this type.
        /// </summary>
        public static KnowledgeGraphModule GetModule()
        {
            if (_this == null)
                _this = FrameworkApplication.FindModule(KnowledgeGraphConstants.KnowledgeGraphModuleID) as KnowledgeGraphModule;
            return _this;
        }

        /// <summary>
        /// Looked up again on every access; null when the mapping module is not found or does not
        /// implement IDesignViewItem.
        /// </summary>
        internal IDesignViewItem DesignView => FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;

        protected override Task DeleteAsync()
        {
            return base.DeleteAsync();
        }

        /// <summary>
        /// this is called by the core when it adds or updates a knowledge graph service
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="adds"></param>
        /// <param name="updates"></param>
        /// <param name="deletes"></param>
        /// <param name="unknownChanges"></param>
        /// <returns></returns>
        internal static Task DataUpdated(CIMWorkspaceConnection dc, ERMTypedIDs adds, ERMTypedIDs updates, ERMTypedIDs deletes, ERMTypes unknownChanges, List<object> ignoreEventClasses = null)
        {
            // Set before the ignore check, so the flag records the call even when the update is
            // then suppressed.
            DataUpdatedCalled = true; // for unit tests
            // While the ignore counter is nonzero, a completed task is returned and nothing is
            // accumulated, so no DataUpdateEvent ever reflects that change.
            if (IgnoreDataUpdated != 0) //atomic increment - value of 0 is false
                return Task.CompletedTask; // used when we want to make a ProjectItem change without causing an update here on KnowledgeGraphModule.cs
            // The lock pairs with the one in FireDelayedDataUpdated, so adding to the pending args
            // and taking them for dispatch never interleave.
            lock (_delayedDataUpdated_LOCK)
            {
                // The first notice in a window creates the args object, and each later notice in
                // the same window is merged into it with Accumulate.
                if (_delayedDataUpdatedArgs == null)
                    _delayedDataUpdatedArgs = new DataUpdateEventArgs(dc, adds, updates, deletes, unknownChanges, ignoreEventClasses);
                else
                    _delayedDataUpdatedArgs.Accumulate(dc, adds, updates, deletes, unknownChanges, ignoreEventClasses);
                // Only one delayed task exists per window, and every caller in that window gets
                // the same task back. For example, calls at 0, 100 and 300 ms all return one task,
                // which raises a single event with the merged changes about 500 ms after the first
                // call.
                if (_delayedDataUpdated == null)
                {
                    // The progressor callback is empty; the source only supplies the progressor
                    // that BackgroundTask.Run needs.
                    BackgroundProgressorSource bps = new BackgroundProgressorSource(progressor =>
                    {

                    });
                    _delayedDataUpdated = BackgroundTask.Run(async () =>
                   {
                       // The delay counts from the first notice in the window; later notices do
                       // not push the firing time back.
                       await Task.Delay(500);
                       await FireDelayedDataUpdated();
                   }, bps.Progressor);
                }
                return _delayedDataUpdated;
            }
        }

        /// <summary>
        /// Takes the pending args and clears both the pending task and the args under the lock, so
        /// any DataUpdated call after this point opens a new window instead of joining one that is
        /// already dispatching.
        /// </summary>
        private static Task FireDelayedDataUpdated()
        {
            DataUpdateEventArgs localArgs = null;
            lock (_delayedDataUpdated_LOCK)
            {
                _delayedDataUpdated = null;
                localArgs = _delayedDataUpdatedArgs;
                _delayedDataUpdatedArgs = null;
                // The event is raised inside QueuedTask.Run with the captured args, and the
                // returned task is what callers of DataUpdated end up awaiting.
                return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                {
                    try
                    {
                        // The sender is the cached module instance. Exceptions from handlers are
                        // swallowed, so a throwing subscriber does not fault the task that
                        // DataUpdated callers await.
                        DataUpdateEvent?.Invoke(_this, localArgs);
                    }
                    catch { }
                });
            }
        }
        /// <summary>
        /// Raised at most once per batching window, carrying the changes merged from every
        /// DataUpdated call in that window.
        /// </summary>
        internal static event EventHandler<DataUpdateEventArgs> DataUpdateEvent;

        /// <summary>
        /// Returns false without doing any setup when base initialization fails. Otherwise the
        /// instance is cached first, so the steps after it can already use the static field.
        /// </summary>
        protected override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            //don't want to have to use GetModule throughout so...
            _this = this;

            // The license state is set before anything else that could depend on it.
            SetLicensingStates();

            // Registers this module with the knowledge graph service, but only if that service
            // implements IDesktopServiceRegisterSync.
            AdviseSync();

            InitializeKnowledgeLinkChartService();

            // Passing true subscribes here and in ConnectEvents; Uninitialize calls both with
            // false.
            ManageSubscriptionToEvents(true);

            ConnectEvents(true);

            LoadLinkChartLayouts();

#pragma warning disable 4014
            RegisterAllLinkChartsInProjectAsync();
#pragma warning restore 4014

            // These states are cleared at startup, so the commands that depend on them start
            // disabled until other code activates the states.
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanExportDataLoadingConfigurationState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanExportDataModelDesignState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAddDataModelDesignFileToInvestigationState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanExportFilteredFindPathConfigurationState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAddFilteredFindPathsConfigurationFileToInvestigationState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.LoadTableViewCanRunImportState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanLoadDataLoadingConfigurationState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsCurrentState);
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsNewState);
            return true;
        }

        /// <summary>
        /// Any exception from the license check counts as unlicensed, so the licensed state ends up
        /// deactivated.
        /// </summary>
        private void SetLicensingStates()
        {
            bool isLicensed = false;
            try
            {
                isLicensed = KnowledgeGraphService.FileKnowledgeGraphIsLicensed();
            }
            catch
            {
                isLicensed = false;
            }

            if (isLicensed)
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.FileKnowledgeGraphLicensedState);
            else
                FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.FileKnowledgeGraphLicensedState);
        }

        /// <summary>
        /// Does nothing if the service does not implement the sync registration interface.
        /// </summary>
        private void AdviseSync()
        {
            if (KnowledgeGraphService is IDesktopServiceRegisterSync edsrs)
                edsrs.Advise(this);
        }

        /// <summary>
        /// Runs the base teardown first, then removes the subscriptions and event connections that
        /// Initialize made.
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();

            ManageSubscriptionToEvents(false);

            ConnectEvents(false);
        }

        #endregion Module initializtion

        #region Map Methods

        internal static async Task<MapInfo> CreateMap(MapType mapType, MapViewingMode mapViewingMode)
        {
            return await InternalMappingItemInfo.OpenCreateNewMapAsync(mapType, mapViewingMode);
        }

        /// <summary>
        /// For the details view, a null selection ends the call before any map is made. Otherwise
        /// the selection is resolved from where the command was clicked. The new map is then looked
        /// up by URI, and the selection's typed ids and data connection are added to it.
        /// </summary>
        internal static async Task CreateAndAddToMap(ClickedFrom clickedFrom, MapType mapType, MapViewingMode mapViewingMode, bool forDetailsView = false)
        {
            NamedObjectSelection selection;
            if (forDetailsView)
            {
                selection = GetNamedObjectSelectionDetailsView();
                if (selection == null)
                    return;
            }
            else
                selection = await GetNamedObjectSelection(clickedFrom, null, esriSelectionType.TypesAndObjects);

            var mapInfo = await InternalMappingItemInfo.OpenCreateNewMapAsync(mapType, mapViewingMode);
            var map = MappingModule.Current.FindMapInternal(mapInfo.URI);
            await AddToMap(map, selection.SelectionByType, selection.DataConnection);
        }

        /// <summary>
        /// Throws unless the map is a link chart. It picks the first knowledge graph layer whose
        /// service URI matches that of the given data connection, comparing by URI rather than by
        /// connection object, and appends the typed ids to that layer.
        /// </summary>
        internal void AddToMapLC(Map map, Dictionary<string, List<Int64>> typesList, CIMWorkspaceConnection dataConnection)
        {
            if (map.MapType != MapType.LinkChart)
                throw new Exception("not a Link Chart");
            string kgServiceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);

            var kgLayer = (map.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>().Safe()).Where(l => Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(l.GetDataConnection() as CIMKnowledgeGraphDataConnection) == kgServiceURI).FirstOrDefault();
            AppendToLinkChart(kgLayer, typesList);
        }

        /// <summary>
        /// Throws for link charts, and throws when the serialized connection or the id set interop
        /// is empty. The connection is passed on as CIM XML text together with the project ID and
        /// the map URI.
        /// </summary>
        internal void AddToMapMap(Map map, Dictionary<string, List<Int64>> typesList, CIMWorkspaceConnection dataConnection)
        {
            if (map.MapType == MapType.LinkChart)
                throw new Exception("should not be a Link Chart");

            //MUST BE RUN ON MCT!

            var projectId = Project.Current.ID;
            string uri = map.URI;
            string dataConnectionCIMText = XmlUtil.ToXml(dataConnection);
            if (string.IsNullOrEmpty(dataConnectionCIMText))
                throw new Exception("empty dataConnection");
            var kgIdSetInterop = MappingModule.Current.MapAuthoringService.CreateKnowledgeGraphIdSetInterop();
            if (kgIdSetInterop == null)
                throw new Exception("CreateKnowledgeGraphIdSetInterop failed");
            // An empty type list is logged as a warning and no layer is added. This check runs
            // only after the interop object has been created.
            if (Utilities.IsEmpty(typesList))
            {
                ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Warning, "empty Knowledge Graph Layer was not created", "KnowledgeGraphModule", "AddToMap");
                return;
            }
            foreach (var kvp in typesList)
            {
                // Each dictionary key gets its own inclusion set. For example, {"A": [1, 2]}
                // includes the ids 1 and 2 under key "A".
                kgIdSetInterop.PutInclusionSet(kvp.Key, kvp.Value.ToArray());
            }
            //note that this expects to be run on QueuedTask
            MappingModule.Current.MapAuthoringService.AddKnowledgeGraphLayer(projectId, uri, dataConnectionCIMText, kgIdSetInterop);
        }

        /// <summary>
        /// Does nothing when the map or the type list is null. Link charts go through a cancelable
        /// progress dialog and the auto-refresh wrapper, which runs AddToMapLC. Other maps run
        /// AddToMapMap on the queued task with a progressor. Exceptions in either branch are passed
        /// to HandleCommandError.
        /// </summary>
        internal static async Task AddToMap(Map map, Dictionary<string, List<Int64>> typesList, CIMWorkspaceConnection dataConnection)
        {
            if (typesList == null || map == null)
                return;

            if (map.MapType == MapType.LinkChart)
            {
                //use the mcontainer interface to get connection string, then add with IdSetInterop  
                try
                {
                    using (var progress = new ProgressDialog(LinkChartRes.ProgressAppendingToLinkChart, LinkChartRes.CancelAppendToLinkChart, true))
                    {
                        using (var source = new CancelableProgressorSource(progress))
                        {
                            await (Current?.RunWithAutoRefreshDataModel(progress, source, LinkChartRes.AppendToLinkChartTitle, (cancelableProgressor) =>
                            {
                                Current?.AddToMapLC(map, typesList, dataConnection);
                                // The lambda returns true after the append, for the auto-refresh
                                // wrapper.
                                return true;
                            }));
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    HandleCommandError(e, Properties.Resources.AddToLinkChart, "AddToMap(MapType.LinkChart)");
                }
            }
            else
            {
                try
                {
                    using (var progress = new ProgressorSource(Properties.Resources.AddingToMap))
                    {
                        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                       {
                           Current?.AddToMapMap(map, typesList, dataConnection);
                       }, progress.Progressor);
                    }
                }
                catch (Exception e)
                {
                    HandleCommandError(e, Properties.Resources.AddingToMap, "AddToMap(MapType.LinkChart)");
                }
            }
        }

        #endregion Map Methods

        #region WorkSpace Methods

        /// <summary>
        /// Used to tell if the Delete button can be used
        /// </summary>
        /// <returns></returns>
        internal static bool IsDeleteContextButtonEnabled()
        {
            try
            {
                IFrameworkWindow currentPane = FrameworkApplication.ActiveWindow;
                if (currentPane == null)
                    return false;


                if (currentPane is ContentsDockPaneViewModel cdpVM)
                {
                    if (cdpVM.Contents?.ContentsView is TOCControl)
                    {
                        if ((cdpVM.Contents.ContentsViewModel) is KnowledgeGraphViewVM kgViewVM)
                        {
                            if ((kgViewVM.Contents.ContentsView.DataContext as TOCControlViewModel) is TOCControlViewModel tocvm)
                            {
                                if (tocvm.ItemSelection.SelectedItems?.Count > 0)
                                {
                                    // The selection is copied to a list before it is walked, so a
                                    // change to the selection during the loop does not break the
                                    // enumeration.
                                    foreach (var item in tocvm.ItemSelection.SelectedItems.ToList())
                                    {
                                        if (item is KnowledgeGraphTreeTypeViewModel vm && !vm.CanDelete)
                                            return false;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            return true;
        }

        /// <summary>
        /// Query Definition Copy to Clipboard
        /// </summary>
        /// <returns></returns>
        internal static bool IsQueryDefinitionCopyToClipboardEnabled()
        {
            try
            {
                IFrameworkWindow currentPane = FrameworkApplication.ActiveWindow;
                if (currentPane is ContentsDockPaneViewModel cdpVM)
                {
                    if (cdpVM.Contents?.ContentsView?.DataContext is ProjectTOCVM tocvm)
                    {
                        return (tocvm.SelectedItems?.Count() == 1);
                    }
                }
                else if (currentPane is ProjectPaneVM paneVM)
                {
                    return (paneVM.SelectedItems?.Count() == 1);
                }
                else if (currentPane is ProjectDockPaneVM dockPaneVM)
                {
                    return (dockPaneVM.SelectedItems?.Count() == 1);
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Others
        /// </summary>
        /// <returns></returns>
        internal static bool IsContextButtonEnabled()
        {
            // A null collection gives false. An empty one gives true, because ok starts true and
            // the loop never runs.
            bool ValidItems(IEnumerable<Item> items)
            {
                if (items == null)
                    return false;

                bool ok = true;
                foreach (var i in items)
                    ok = ok && (!i.IsInvalid && Map.CanAdd(i.TypeID, null, null, i.Type));

                return ok;
            }

            try
            {
                IFrameworkWindow currentPane = FrameworkApplication.ActiveWindow;
                if (currentPane is ContentsDockPaneViewModel cdpVM)
                {
                    var ctrl = cdpVM.Contents?.ContentsView?.DataContext;
                    if (ctrl is ProjectTOCVM tocvm)
                    {
                        return ValidItems(tocvm.SelectedItems);
                    }
                    else if (ctrl is TOCControlViewModel)
                    {
                        // Enabled for any TOC control view model without looking at its selection.
                        return true;
                    }
                    return false;
                }
                else if (currentPane is ProjectPaneVM paneVM)
                {
                    return ValidItems(paneVM.SelectedItems);
                }
                else if (currentPane is ProjectDockPaneVM dockPaneVM)
                {
                    return ValidItems(dockPaneVM.SelectedItems);
                }
                else if (currentPane is KnowledgeGraphViewVM kgViewVM)
                {
                    return (kgViewVM?.GraphContent?.QueryResultsMgr?.SelectedItems != null && kgViewVM.GraphContent.QueryResultsMgr.SelectedItems.Count > 0);
                }
                else if (currentPane is SearchAndFilterPaneVM sfpViewVM)
                {
                    return sfpViewVM?.QueryResultsMgr?.SelectedItems != null && sfpViewVM.QueryResultsMgr.SelectedItems.Count > 0;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return false;
        }



        #endregion WorkSpace Methods

        #region Tree Commands

        /// <summary>
        /// An async void command: it does nothing when no knowledge graph view can be resolved.
        /// </summary>
        internal async void AddNewRelationshipTypeCommand()
        {
            var kv = GetAssociatedKnowledgeGraphViewVM();
            if (kv == null)
                return;

            await kv.DoAddNewRelationshipTypeCommand();
        }

        /// <summary>
        /// Keeps the investigation view of the active knowledge graph pane in a static field,
        /// reassigning it only when it differs, and clears it whenever the active pane is something
        /// else.
        /// </summary>
        internal static KnowledgeGraphInvestigationViewInternal GetActiveInvestigationView()
        {
            if (FrameworkApplication.Panes.ActivePane is KnowledgeGraphViewVM kg)
            {
                var iv = kg.InvestigationViewInternal;
                if (!iv.Equals(_activeInvestigationView))
                    _activeInvestigationView = iv;
            }
            else
                _activeInvestigationView = null;
            return _activeInvestigationView;
        }

        /// <summary>
        /// Works like GetActiveInvestigationView, but for the data model designer pane.
        /// </summary>
        internal static KnowledgeGraphDataModelViewInternal GetActiveDataModelView()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dm)
            {
                var dmv = dm.DataModelViewInternal;
                if (!dmv.Equals(_activeDataModelView))
                    _activeDataModelView = dmv;
            }
            else
                _activeDataModelView = null;
            return _activeDataModelView;
        }

        /// <summary>
        /// Resolves the view in this order: the active knowledge graph pane, the knowledge graph
        /// tied to an active load table pane, the view of the TOC that owns the right-clicked tree
        /// item, and the view of a right-clicked TOC control. Returns null when none of these
        /// applies.
        /// </summary>
        internal static KnowledgeGraphViewVM GetAssociatedKnowledgeGraphViewVM()
        {
            // try active pane first, then tree
            var kgpane = FrameworkApplication.Panes.ActivePane as KnowledgeGraphViewVM;
            if (kgpane == null)
            {
                if (FrameworkApplication.Panes.ActivePane is LoadTableViewModel ltVM && ltVM.AssociatedKnowledgeGraph != null)
                    kgpane = ltVM.AssociatedKnowledgeGraph;
                else if (FrameworkApplication.ContextMenuDataContext is KnowledgeGraphTreeBaseViewModel kgtreeVM
                    && kgtreeVM.ParentTocVM?.KnowledgeGraphViewVM != null)
                {
                    kgpane = kgtreeVM.ParentTocVM.KnowledgeGraphViewVM;
                }
                else
                {
                    // clicked on right but no entity/rel types under it...

                    if (FrameworkApplication.ContextMenuDataContext is TOCControlViewModel tbtvVM && tbtvVM.KnowledgeGraphViewVM != null)
                        kgpane = tbtvVM.KnowledgeGraphViewVM;
                    else
                        return null; // then we're done... is there an active IKG pane?
                }
            }
            return kgpane;
        }

        internal async void AddNewEntityTypeCommand()
        {
            var kv = GetAssociatedKnowledgeGraphViewVM();
            if (kv == null)
                return;

            await kv.DoAddNewEntityTypeCommand(null);
        }

        /// <summary>
        /// An entity can only be added when an addition item is selected. Otherwise an error box is
        /// shown, except in test mode, where the dialog is skipped.
        /// </summary>
        internal async void AddNewEntityCommand()
        {
            var kv = GetAssociatedKnowledgeGraphViewVM();
            if (kv == null)
                return;

            if (string.IsNullOrEmpty(kv.SelectedAdditionItem))
            {
                if (!Application.TestMode)
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Properties.Resources.EntityTypeNotSelected, Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                await kv.DoAddNewEntity(kv.SelectedAdditionItem);
            }
        }
        /// <summary>
        /// Only the first selected TOC entry is used, and only if it is an entity or relationship
        /// type. Its type info is read on the queued task; if the info is flagged new, is missing
        /// or has no symbol, there is nothing to reset. Otherwise the symbol is set to null and the
        /// type info is written back on a second queued task, with errors traced.
        /// </summary>
        internal async void ResetSymbologyButton()
        {
            var kv = GetAssociatedKnowledgeGraphViewVM();
            if (kv == null)
                return;

            if (kv is KnowledgeGraphViewVM kgViewVM)
            {
                var selectedType = kgViewVM.SelectedItemInTOC?.FirstOrDefault();
                CIMKnowledgeGraphInvestigationTypeInfo typeInfo = null;
                bool isNew = false;

                if (selectedType == null ||
                     (selectedType.Dataset != KnowledgeGraphItemType.Entity
                      && selectedType.Dataset != KnowledgeGraphItemType.Relationship))
                    return;

                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                {
                    try
                    {
                        Utilities.GetTypeInfo(kgViewVM.InvestigationCimPath, selectedType.DisplayName, out isNew, out typeInfo);
                    }
                    catch (Exception e2)
                    {
                        Trace.TraceError(e2.Message);
                    }
                });

                // Both isNew and typeInfo keep their defaults if the read threw, so a failed read
                // also ends the command here.
                if (isNew || typeInfo == null || typeInfo.Symbol == null)
                    return;

                // reset the symbol
                typeInfo.Symbol = null;

                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                {
                    try
                    {

                        Utilities.UpdateOrCreateSymbolRefInTypeInfo(kgViewVM.InvestigationCimPath, selectedType.DisplayName, null, false, typeInfo);
                    }
                    catch (Exception e2)
                    {
                        Trace.TraceError(e2.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Uses the same resolution and entity or relationship filter as ResetSymbologyButton, then
        /// opens the symbology pane.
        /// </summary>
        internal void OpenSymbologyButton()
        {
            var kv = GetAssociatedKnowledgeGraphViewVM();
            if (kv == null)
                return;

            if (kv is KnowledgeGraphViewVM kgViewVM)
            {
                var selectedType = kgViewVM.SelectedItemInTOC?.FirstOrDefault();

                if (selectedType == null ||
                     (selectedType.Dataset != KnowledgeGraphItemType.Entity
                      && selectedType.Dataset != KnowledgeGraphItemType.Relationship))
                    return;

                OpenSymbologyPane(kv, selectedType);
            }
        }

        /// <summary>
        /// Activates the symbology dock pane if the dock pane manager finds it; otherwise does
        /// nothing.
        /// </summary>
        private void OpenSymbologyPane(KnowledgeGraphViewVM iv, KnowledgeGraphTreeBaseViewModel selectedType)
        {
            FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSymbologyPaneID)?.Activate();
        }

        #endregion Tree Commands

        #region Helpers

        /// <summary>
        /// A desktop item is valid unless it is a special folder. Any other item is valid only when
        /// its TypeID is one of the two general folder types.
        /// </summary>
        private bool IsValidFolder(Item item)
        {
            if (item is IDesktopItem iDesktopItem)
            {
                if (!iDesktopItem.IsSpecialFolder)
                    return true;
            }
            else if (item.TypeID == "folder_general" || item.TypeID == "folder_wellknownchild")
            {
                return true;
            }
            return false;
        }
        #endregion Helpers

        /// <summary>
        /// The holding folder is the cache item behind the current content selection. It may be
        /// null when nothing is selected, and it is passed to the overload as is.
        /// </summary>
        internal async void CreateNewFileKnowledgeGraph()
        {
            // need the holding folder to create the new KG File
            var contentSelection = CoreModule.Current.GetSelectedItem();
            var holdingFolder = contentSelection?.GraphItem?.CacheItem;

            await CreateNewFileKnowledgeGraph(holdingFolder);
        }
    }
}
