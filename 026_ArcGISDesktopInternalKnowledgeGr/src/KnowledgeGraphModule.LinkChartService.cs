/*
 * Keeps application-wide UI states (user can edit, can access associated portal, server
 * compatible, ArcGIS-managed) in step with the active window and the selected knowledge graph's
 * data connection. It also finds investigation project items and panes, shows modal info, warning
 * and error messages, and receives callbacks from the link chart service. The investigation,
 * portal sign-on and active-window handlers get the data connection and re-check state on a
 * QueuedTask, because the state methods call Interop.ThrowOnWrongThread. Progress callbacks build
 * step messages and send them by key to a Progressor in _updaters, guarded by _updatersLock. The
 * topology-change callback finds its link chart by map path under _linkChartLock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using Interop = ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Data;
using Relationship = ArcGIS.Core.Data.Knowledge.Analytics.Relationship;
using ArcGIS.Desktop.Framework.Dialogs;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using System.Threading.Tasks;
using System.Windows;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule,
        IKnowledgeGraphSync,
        IKnowledgeLinkChartServiceSync
    {
        #region Private Members
        /// <summary>
        /// Acts only on SetDataSource events. When the event value is a list of at least two items
        /// and the first is a CIMWorkspaceConnection, it sets that connection on the cached model.
        /// Any other action or value shape is ignored, and the work is synchronous, so a completed
        /// task is returned.
        /// </summary>
        private Task OnInvestigationEvent(InvestigationEventArgs args)
        {
            if (args.InvestigationEventAction == InvestigationEventAction.SetDataSource)
            {
                lock (_knowledgeGraphsDictionary_LOCK)
                {
                    // Investigation paths that are not already cached are skipped, so this handler
                    // never adds a new model to the dictionary.
                    if (_knowledgeGraphs.TryGetValue(args.InvestigationPath, out KnowledgeGraphModel kgModel))
                    {
                        if (args.EventValue is List<object> eventValueList && eventValueList.Count >= 2)
                        {
                            if (eventValueList[0] is CIMWorkspaceConnection wc)
                            {
                                kgModel.DataConnection = wc;
                                _knowledgeGraphs[args.InvestigationPath] = kgModel;
                            }
                        }
                    }
                }
            }
            return Task.CompletedTask;
        }
        private void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
        {
            // Portal access depends on sign-in, so a sign-on change re-checks the states for
            // whichever window is currently active.
            UpdateStateFromVM(FrameworkApplication.ActiveWindow);
        }
        private void OnInvestigationReadyEvent(InvestigationChangedEventArgs obj)
        {
            var vm = FrameworkApplication.ActiveWindow;

            // When the Contents pane is active, its inner contents view model is used instead, so
            // the comparison below can match the investigation view itself.
            if (vm is ContentsDockPaneViewModel cdpVM)
                vm = cdpVM.Contents?.ContentsViewModel as IFrameworkWindow;

            // The active view and the investigation are compared by reference after a cast to
            // IView, so the edit state is re-checked only when this investigation is the one in
            // view.
            if (vm == (IView)obj?.Investigation)
            {
                // SetUserCanEditServiceState throws off the worker thread, so it is queued rather
                // than called directly.
                QueuedTask.Run(() =>
                {
                    this.SetUserCanEditServiceState(obj?.Investigation?.DataConnection);
                });
            }
        }

        private void OnActiveWindowChanged(WindowEventArgs obj)
        {
            UpdateStateFromVM(obj?.Window);
            // For a knowledge graph view, the provenance-selection states of its query results
            // manager are refreshed as well, because they depend on the selection in that view.
            if (obj?.Window is KnowledgeGraphViewVM kgViewVM)
            {
                QueryResultsManager queryResultsMgr = kgViewVM.GraphContent?.QueryResultsMgr;
                queryResultsMgr?.SetSelectionContainsOnlyProvenanceRecordsRelatedState(KnowledgeGraphConstants.SelectionContainsOnlyProvenanceRecordsState);
                queryResultsMgr?.SetSelectionContainsOnlyProvenanceSourceRowsState(KnowledgeGraphConstants.SelectionContainsOnlyProvenanceSourceRowsState);
            }
        }

        /// <summary>
        /// The call is queued because the data connection lookup and the state setters must run on
        /// the worker thread. When no data connection is found, every state keeps its previous
        /// value instead of being deactivated.
        /// </summary>
        private void UpdateStateFromVM(object vm)
        {
            QueuedTask.Run(async () =>
            {
                CIMDataConnection dc = await Utilities.DataConnectionHelper.GetDataConnectionFromVM(vm);
                if (dc is not null)
                {
                    this.SetUserCanEditServiceState(dc);

                    // A map pane, or a Contents pane whose view is not a TOCControl, checks portal
                    // access from the layer's data connection. Every other window uses the general
                    // portal check.
                    if (vm is MapPaneViewModel
                        || (vm is ContentsDockPaneViewModel cdpVM && cdpVM.Contents?.ContentsView is not TOCControl))
                    {
                        // The query services, and therefore the data sources displayed for the Add
                        // and More dialogs, are for the selected graph(s).
                        UpdateAndGetCanAccessAssociatedPortalFromLayerDataConnection(dc);
                    }
                    else
                    {
                        UpdateAndGetCanAccessAssociatedPortal(dc);
                    }
                }
            });
        }

        /// <summary>
        /// Activates UserCanEditServiceState only when the service reports that the user can edit.
        /// A null connection, or a false answer, deactivates the state.
        /// </summary>
        private void SetUserCanEditServiceState(CIMDataConnection dc)
        {
            Interop.ThrowOnWrongThread();
            bool userCanEdit = false;
            if (dc is not null)
            {
                // dc can be null for a selection of a layer which is not a knowledge graph
                userCanEdit = KGService_UserCanEdit(dc.ToXml());
            }
            if (userCanEdit)
            {
                // Knowledge services can be edited by users who are editors of the service
                // or can modify the service, i.e., publishers.
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.UserCanEditServiceState);
            }
            else
            {
                FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.UserCanEditServiceState);
            }
        }

        /// <summary>
        /// If no workspace connection can be derived, the method returns and the portal state keeps
        /// its last value. Otherwise a FileSystem workspace always counts as accessible, and any
        /// other workspace is accessible only when the user is signed in to the portal URL the
        /// service reports.
        /// </summary>
        private static void UpdateAndGetCanAccessAssociatedPortalFromLayerDataConnection(CIMDataConnection dc)
        {
            CIMWorkspaceConnection wc = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dc);
            if (wc is not null)
            {
                if (wc.WorkspaceFactory == WorkspaceFactory.FileSystem)
                {
                    // Knowledge graph layers are URL type data, and URL-type workspaces are not considered part of a portal.
                    FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
                    return;
                }
                string serviceURL = KnowledgeGraphService.GetPortalURL(wc.ToXml());
                if (InternalCoreModule.GetSignOn().GetIsSignedIn(serviceURL, true))
                {
                    FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
                }
                else
                {
                    FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
                }
            }
        }

        /// <summary>
        /// Mirrors its return value into CanAccessAssociatedPortal. FileSystem workspaces return
        /// true at once, with no portal query.
        /// </summary>
        internal static bool UpdateAndGetCanAccessAssociatedPortal(CIMDataConnection dc)
        {
            Interop.ThrowOnWrongThread();
            CIMWorkspaceConnection wc = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dc);
            if (wc is not null && wc.WorkspaceFactory == WorkspaceFactory.FileSystem)
            {
                // Knowledge graph layers are URL type data, and URL-type workspaces are not considered part of a portal.
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
                return true;
            }
            // .Result blocks this worker thread until the portal check completes, and a null
            // answer counts as no access.
            bool canAccess = Utilities.IsConnectedToAssociatedPortal(dc.ToXml()).Result ?? false;
            if (canAccess)
            {
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
                return canAccess;
            }
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
            return canAccess;
        }

        /// <summary>
        /// Mirrors GetServerCompatibleState into ServerCompatibleState and returns the same value,
        /// so callers can both read the result and update the UI state in one call.
        /// </summary>
        internal static bool UpdateAndGetServerCompatibleState(CIMDataConnection dc)
        {
            Interop.ThrowOnWrongThread();
            bool isServerCompatible = GetServerCompatibleState(dc);
            if (isServerCompatible)
            {
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.ServerCompatibleState);
                return isServerCompatible;
            }
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.ServerCompatibleState);
            return isServerCompatible;
        }

        internal static void UpdateIsArcGisManaged(CIMWorkspaceConnection dc)
        {
            Interop.ThrowOnWrongThread();
            // A null answer from GetIsArcGisManaged is treated as false, which deactivates the
            // state.
            if (DataModelHelper.GetIsArcGisManaged(dc) ?? false)
            {
                FrameworkApplication.State.Activate(KnowledgeGraphConstants.ServiceIsArcGisManaged);
            }
            else
            {
                FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.ServiceIsArcGisManaged);
            }
        }

        /// <summary>
        /// Returns false for a null connection without calling the service. Otherwise the answer
        /// comes from KGService_ServerVersionSupported on the connection's XML.
        /// </summary>
        internal static bool GetServerCompatibleState(CIMDataConnection dc)
        {
            Interop.ThrowOnWrongThread();
            bool isServerCompatible = false;
            if (dc is not null)
            {
                // dc can be null for a selection of a layer which is not a knowledge graph
                isServerCompatible = KGService_ServerVersionSupported(dc.ToXml());
            }
            return isServerCompatible;
        }

        internal KnowledgeGraphContainer KnowledgeGraphContainer
        {
            get
            {
                // Fetched from the item cache on every access. It is null when the cached
                // container is missing or is not a KnowledgeGraphContainer.
                return (ItemCacheFactory.Current.GetProjectItemContainer(KnowledgeGraphConstants.KnowledgeGraphContainerID) as KnowledgeGraphContainer);
            }
        }
                
        /// <summary>
        /// Looks up the project item by the investigation's URI, which is compared against each
        /// item's InvestigationCimPath.
        /// </summary>
        internal KnowledgeGraphInvestigationProjectItem GetInvestigationProjectItemForInvestigation(KnowledgeGraphInvestigation investigation)
        {
            if (investigation is null)
                return null;

            string investigationCIMPath = investigation.URI;
            return GetInvestigationProjectItem(investigationCIMPath);
        }

        /// <summary>
        /// Linear search that returns the first item whose InvestigationCimPath equals cimPath,
        /// using ordinal, case-sensitive string comparison. A null or empty path, or no match,
        /// returns null.
        /// </summary>
        internal KnowledgeGraphInvestigationProjectItem GetInvestigationProjectItem(string cimPath)
        {
            if (string.IsNullOrEmpty(cimPath))
                return null;

            foreach (KnowledgeGraphInvestigationProjectItem investigationProjectItem in this.KnowledgeGraphContainer)
            {
                if (investigationProjectItem.InvestigationCimPath.Equals(cimPath))
                    return investigationProjectItem;
            }
            return null;
        }

        /// <summary>
        /// Always returns a read-only list, which is empty for a null investigation.
        /// </summary>
        internal IList<IKnowledgeGraphInvestigationPane> GetInvestigationPanes(KnowledgeGraphInvestigation investigation)
        {
            List<IKnowledgeGraphInvestigationPane> panes = new List<IKnowledgeGraphInvestigationPane>();

            if (investigation == null)
                return panes.AsReadOnly();

            // get the panes that are associated to this investigation
            var investigatigonPanes = FrameworkApplication.Panes.OfType<IKnowledgeGraphInvestigationPane>();
            foreach (var pane in investigatigonPanes)
            {
                // Each pane is matched through the InvestigationURI entry in its view properties,
                // which is compared with the investigation's URI.
                string investigationURI = (pane.ViewState as CIMGenericView).ViewProperties["InvestigationURI"] as string;

                if (investigation.URI.Equals(investigationURI))
                    panes.Add(pane);
            }
            return panes.AsReadOnly();
        }

        /// <summary>
        /// Must run on the worker thread. A COMException from the service is converted by
        /// TranslateCOMException and rethrown, so callers see the translated exception instead of
        /// the raw COM error.
        /// </summary>
        internal static string KGService_GetDataConnectionFromServiceURI(string serviceURI)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                return KnowledgeGraphService.QueryKnowledgeGraphDataConnection(serviceURI);
            }
            catch (COMException com)
            {
                throw TranslateCOMException(com);
            }
        }

        /// <summary>
        /// Uses the same thread check and COM-exception translation as the data connection query
        /// above.
        /// </summary>
        internal static bool KGService_CurrentPortalSupportsCustomDocumentGeometryName()
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            try
            {
                return KnowledgeGraphService.CurrentPortalSupportsCustomDocumentGeometryName();
            }
            catch (COMException com)
            {
                throw TranslateCOMException(com);
            }
        }
        #endregion Private members

        #region IKnowledgeLinkChartServices

        /// <summary>
        /// Layout definitions held in a dictionary keyed by string.
        /// </summary>
        internal Dictionary<string, LinkChartLayout> LinkChartLayouts { get; private set; }

        internal LinkChartLayout ActiveLinkChartLayout
        {
            get => _activeLinkChartLayout;
            set
            {
                // SetProperty returns false when the value has not changed. Assigning the current
                // layout again therefore neither updates the layout control nor recomputes the
                // layout states.
                if (SetProperty(ref _activeLinkChartLayout, value, () => ActiveLinkChartLayout))
                {
                    // Update the button on the layout panel
                    UpdateLinkChartLayoutControl();
                    UpdateLinkChartLayoutStates();
                }
            }
        }

        /// <summary>
        /// Custom basemap id that SetLinkChartDefaultBasemapLayer passes to the basemap operation
        /// alongside Basemap.Light.
        /// </summary>
        internal string CachedCustomBasemapId
        { 
            get
            {
                return _cachedCustomBasemapId;
            }
            set 
            {
                _cachedCustomBasemapId = value;
            } 
        } 

        /// <summary>
        /// A null map is ignored. The basemap update runs with a progressor that is disposed when
        /// the block exits.
        /// </summary>
        internal void SetLinkChartDefaultBasemapLayer(Map linkChartMap)
        {
            if (linkChartMap == null)
                return;

            try
            {
                using var progDlg = new ProgressorSource(Properties.Resources.Lch_UpdatingLinkChartBasemapLayer);

                // Reset the Basemap layer 
                var op = new LinkChartUpdateBasemapOperation(linkChartMap, Basemap.Light ,_cachedCustomBasemapId, progDlg.Progressor);
                // InternalDo runs the operation directly. Any exception is swallowed, so a failed
                // basemap reload never stops the caller.
                op.InternalDo();
            }
            catch (Exception)
            {
                // Continue onwards even if the basemap reload fails
            }
        }

        internal static Core.IInternalMappingItemInfo InternalMappingItemInfo
        {
            get
            {
                // Null when the mapping module is not found or does not implement the interface.
                return FrameworkApplication.FindModule("esri_mapping") as Core.IInternalMappingItemInfo;
            }
        }
            
        internal static ExpandPaneViewModel GetExpandPaneViewModel()
        {
            // Null when the expand pane is not registered or is of another type, so callers use ?.
            // on the result.
            return FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_linkChart_expandPane") as ExpandPaneViewModel;
        }

        internal void InitializeKnowledgeLinkChartService()
        {
            // Registers this module to receive service callbacks such as progress and relationship
            // counts. Nothing is registered when the service is missing or does not support
            // registration.
            if (ServiceManager.Find<IKnowledgeLinkChartService>() is IDesktopServiceRegisterSync register)
                register.Advise(this);
        }

        internal static void ShowModalInfo(string title, string detail)
        {
            if (!FrameworkApplication.TestMode)
            {
                _ = MessageBox.Show(detail, title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // In test mode no dialog is shown. Instead one pipe-separated trace line is
                // written, with line endings in detail turned into spaces so each message stays on
                // a single line.
                Trace.WriteLine($"|ModalInfo|{title}|{detail.ReplaceLineEndings(" ")}|");
            }
        }

        internal static void ShowModalWarning(string title, string detail)
        {
            if (!FrameworkApplication.TestMode)
            {
                // The localized Warning text is appended to the title, separated by a space.
                _ = MessageBox.Show(detail, title + " " + Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                Trace.WriteLine($"|ModalWarn|{title}|{detail.ReplaceLineEndings(" ")}|");
            }
        }

       private static void DoShowModalError(string title, string detail)
        {
            if (!FrameworkApplication.TestMode)
            {
                // An empty detail is replaced by a generic unexpected-error text in the dialog,
                // and the title gets the localized Failed suffix. The trace line in test mode uses
                // detail as given.
                _ = MessageBox.Show(string.IsNullOrEmpty(detail)?Properties.Resources.Error_Unexpected:detail, title + " " + Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                Trace.WriteLine($"|ModalError|{title}|{detail.ReplaceLineEndings(" ")}|");
            }
        }

        internal static void ShowModalError(string title, string detail)
        {
            // Log the error to the file system
            try
            {
                // Logging errors are swallowed so the dialog is still shown even when writing the
                // event log fails.
                EventLog.Write(EventLog.EventType.Error, detail, "KnowledgeLinkChartModule", title, 0, false);
            }
            catch (Exception) { }
            DoShowModalError(title, detail);
        }

        internal static void ShowModalError(string title, Exception ex)
        {
            // Log the exception including the stack trace to the file system
            try
            {
                // The log entry keeps both the message and the stack trace. The dialog receives
                // only the message.
                EventLog.Write(EventLog.EventType.Error, $"Exception message:\n{ex.Message}\nStack trace:\n{ex.StackTrace}", "KnowledgeLinkChartModule", title, 0, false);
            }
            catch (Exception) { }
            // For the modal message, only show the exception message, not the stack trace
            DoShowModalError(title, ex.Message);
        }

        /// <summary>
        /// Reports whether refreshing the data model might clear the error. Type-not-in-data-model
        /// and openCypher exceptions always qualify. Otherwise two specific error codes are
        /// checked, first on an inner COMException if there is one, else on the exception's own
        /// HResult.
        /// </summary>
        internal static bool DataModelRefreshMayFixTheError(Exception ex)
        {
            static bool ErrorCodeMayIndicateObsoleteDataModel(int errorCode)
            {
                if ((errorCode == unchecked((int)0x80040351))
                    || (errorCode == unchecked((int)0x8004E004)))
                {
                    return true;
                }
                return false;
            }

            if (ex is KnowledgeGraphTypeNotInDataModelException || ex is KnowledgeGraphOpenCypherQueryException)
            {
                return true;
            }
            else if (ex.InnerException is COMException comException)
            {
                if (ErrorCodeMayIndicateObsoleteDataModel(comException.ErrorCode))
                {
                    return true;
                }
            }
            else if (ErrorCodeMayIndicateObsoleteDataModel(ex.HResult))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancellations stay silent. That covers an inner COMException carrying E_ABORT, or, when
        /// there is no inner COMException, an OperationCanceledException or an E_ABORT HResult.
        /// Every other error is traced between begin/end markers and shown as a logged modal error.
        /// </summary>
        internal static void HandleCommandError(Exception ex, string title, string method)
        {
            var inner = ex.InnerException as COMException;
            // When an inner COMException exists, only its code decides whether the error is a
            // cancellation, and the outer exception's type is not examined.
            if (inner is not null)
            {
                // 0x80004004 E_ABORT
                if (inner.ErrorCode == unchecked((int)0x80004004))
                    return;
            }
            else
            {
                if (ex is OperationCanceledException)
                    return;

                // 0x80004004 E_ABORT
                if (ex.HResult == unchecked((int)0x80004004))
                    return;
            }

            Trace.WriteLine($"--- {method} : begin ---\n{ex.Message}\n--- {method} : end ---");
            ShowModalError(title, ex);
        }
        /// <summary>
        /// Uses the edit operation's name as the dialog title.
        /// </summary>
        private void HandleCommandError(Exception ex, EditOperation op, string method)
        {
            HandleCommandError(ex, op.Name, method);
        }

        #region IKnowledgeLinkChartServices Sync
        /// <summary>
        /// Each row of Counts holds a relationship name, a to-entity count, a from-entity count and
        /// a truncated flag, and null cells fall back to an empty name, 0 or false. A null Counts
        /// makes the loop condition false at once, so the pane receives an empty list.
        /// </summary>
        async void IKnowledgeLinkChartServiceSync.OnRelationshipCountsDone(object[,] Counts)
        {
            var relationshipCounts = new List<RelationshipCountItem>();

            for (int i = 0; i < Counts?.GetLength(0); i++)
            {
                var relName = (string)(Counts[i, 0] ?? string.Empty);
                var toEntityCount = (long)(Counts[i, 1] ?? 0L);
                var fromEntityCount = (long)(Counts[i, 2] ?? 0L);
                var truncated = (bool)(Counts[i, 3] ?? false);

                // Rows with a blank name are dropped and do not reach the pane.
                if (!string.IsNullOrWhiteSpace(relName))
                {
                    relationshipCounts.Add(
                        new RelationshipCountItem(relName, toEntityCount, fromEntityCount, truncated));
                }
            }

            // The expand pane is a UI element, so it is updated on the UI thread. Nothing is
            // updated if the pane is not found.
            await Utilities.ThreadHelper.RunOnUIThread(() =>
            {
                GetExpandPaneViewModel()?.UpdateRelationshipCounts(relationshipCounts);
            });
        }

        /// <summary>
        /// Maps each find-path step to its localized label, and any step not listed here shows "?".
        /// </summary>
        private string FindPathMetaStepStr(FindPathMetaStep step)
        {
            return step switch
            {
                FindPathMetaStep.Initialize =>
                    LinkChartRes.FindPathStepInitialize,

                FindPathMetaStep.Query_nodes_within_diameter =>
                    LinkChartRes.FindPathStepQueryNodesWithinDiameter,

                FindPathMetaStep.Compute_shortest_paths =>
                    LinkChartRes.FindPathStepComputeShortestPaths,

                FindPathMetaStep.Update_Link_Chart_Graph =>
                    LinkChartRes.FindPathStepUpdateLinkChartGraph,

                FindPathMetaStep.Finalize =>
                    LinkChartRes.FindPathStepFinalize,

                _ => "?"
            };
        }

        /// <summary>
        /// These resource strings are format patterns that OnFindNewRelationshipsProgress fills in.
        /// An unknown step yields "?", which has no placeholders.
        /// </summary>
        private string FindNewRelationshipsMetaStepStr(FindNewRelationshipsMetaStep step)
        {
            return step switch
            {
                FindNewRelationshipsMetaStep.DiscoverNewRelationships =>
                    LinkChartRes.FindNewRelationshipsStepDiscoverNewRelationships,

                FindNewRelationshipsMetaStep.AddNewRelationshipsTotheLinkChart =>
                    LinkChartRes.FindNewRelationshipsStepAddNewRelationshipsTotheLinkChart,

                _ => "?"
            };
        }

        void IKnowledgeLinkChartServiceSync.OnFindPathProgress(long key, FindPathMetaStep step, string detailMsg)
        {
            // The step number shown to the user is one-based, so a step whose underlying value is
            // 2 is displayed as step 3.
            int step1 = 1 + (int)step;
            string msg = $"{LinkChartRes.FindPathStep} {step1}: {FindPathMetaStepStr(step)} {detailMsg}";
            OnProgress(key, msg);
        }
        void IKnowledgeLinkChartServiceSync.OnFindNewRelationshipsProgress(long key, FindNewRelationshipsMetaStep step, long countNewRelationships, string topConnectedEntityDisplayName, long countNewRelationshipsTopConnectedEntity)
        {
            // The pattern receives three arguments in this order: the new relationship count, the
            // top connected entity's display name, and that entity's count.
            string msg = string.Format(FindNewRelationshipsMetaStepStr(step), countNewRelationships, topConnectedEntityDisplayName, countNewRelationshipsTopConnectedEntity);
            OnProgress(key, msg);
        }

        void IKnowledgeLinkChartServiceSync.OnComputeCommunityProgress(long key, long count, long total)
        {
            string msg = string.Empty;
            // A negative count or total clears the status. For example, 5 and 20 produce "5 / 20",
            // while -1 and 20 produce an empty string.
            if (count >= 0 && total >= 0)
            {
                msg = $"{count} / {total}";
            }
            OnProgress(key, msg);
        }

        void IKnowledgeLinkChartServiceSync.OnStoppedEditOperationWithTopologyChange(string mapPath)
        {
            LinkChart lchart = null;
            // The first link chart whose MapPath matches is picked under the lock. The
            // notification is sent after the lock is released, so the handler does not run while
            // the lock is held.
            lock (_linkChartLock)
            {
                foreach(var entry in KnowledgeGraphModule.Current._linkCharts) 
                {
                    // The service responds even if nothing needed updating, so ignore if not for our chart
                    if (entry.Value?.MapPath == mapPath)
                    {
                        lchart = entry.Value;
                        break;
                    }
                }
            }

            if (lchart is not null)
            {
                // LinkChart listens for this event to show the correct wait cursor and update LinkChartGraph
                lchart.NotifyTopologyUpdate();
            }
        }
        #endregion IKnowledgeLinkChartServices Sync

        /// <summary>
        /// Sets the status of the progressor registered under key. A key with no registered
        /// progressor, for example one already removed, is silently ignored.
        /// </summary>
        private void OnProgress(long key, string msg)
        {
            lock (_updatersLock)
            {
                if (_updaters.TryGetValue(key, out Progressor progressor))
                {
                    progressor.Status = msg;
                }
            }
        }
        #endregion IKnowledgeLinkChartServices
    }
}
