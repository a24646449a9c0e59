/*
 * Runs the results list of a knowledge graph investigation view. It turns table-of-contents
 * selections, searches, custom queries, provenance selections and external ID sets into queries
 * sent through a QueryHelper, and streams the returned rows into a QueryResultsManager. Starting a
 * new query goes through PrepareForNewQuery, which cancels outstanding queries and clears results;
 * most entry points then record a QueryDetails object in _queryIssuedDetails so DoRefreshQuery can
 * replay the same request later. Rows arrive through the IKnowledgeGraphQueryCallback methods,
 * which use each query's reference object to route the row, and OnQueryDone runs completion work
 * only once no query is busy. Data and data model update events either patch the current results
 * or show a refresh message, and are deferred through _refreshOnVisible while the parent view is
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using quaraRel;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphConstants;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class KnowledgeGraphListViewModel : ViewModelBase, IKnowledgeGraphQueryCallback, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Owning investigation view. It supplies the data connection, instance ID, visibility, TOC
        /// and details content that almost every method here reads or updates.
        /// </summary>
        private IKnowledgeGraphViewVM _parent;
        private RelayCommand _cancelQueryCmd;
        private RelayCommand _refreshQueryCmd;
        /// <summary>
        /// Issues every query with this object as its callback and tracks each one by ID. The
        /// reference object it stores per query ID decides how rows and completions are routed in
        /// the callback methods.
        /// </summary>
        private QueryHelper _queryHelper;
        /// <summary>
        /// True while a search runs in two stages: first the search itself, then a context query
        /// over the search results. CheckForEndOfSearchQuery uses it to chain the second stage and
        /// clears it when the context stage ends.
        /// </summary>
        private bool _isContextualSearch = false;
        /// <summary>
        /// Last issued request, kept so DoRefreshQuery can replay it and data update handling can
        /// tell which types the current list covers. PrepareForNewQuery resets it to null, so each
        /// issuing path sets it afterwards.
        /// </summary>
        private QueryDetails _queryIssuedDetails;
        /// <summary>
        /// Shared by PrepareForNewQuery, OnQueryCallback and OnQueryError. Cancelling and clearing
        /// results therefore cannot interleave with the handling of a row or an error from a query
        /// that is being cancelled.
        /// </summary>
        private readonly object _cancellingQueryLock = new object();
        /// <summary>
        /// Search definition last received from a search request. ExecuteSearchOnCachedSearchDef
        /// reads it, and so does the context stage that runs after the search.
        /// </summary>
        private CIMKnowledgeGraphSearchDefinition _searchDef = null;
        private QueryResultsManager _queryResultsMgr = null;
        /// <summary>
        /// Backing field for QueryResultsAvailable. It latches to true after the first completed
        /// batch.
        /// </summary>
        private bool _queryResultsAvailable = false;
        private bool _disposed = false;
        /// <summary>
        /// Guard that makes EventSubscription idempotent, so repeated subscribe or unsubscribe
        /// calls do not register or remove handlers twice.
        /// </summary>
        private bool _hookedEvents = false;
        /// <summary>
        /// Set when a data or data model update arrives while the view is hidden.
        /// Parent_IsVisibleChanged consumes it and runs UpdateResults once the view becomes visible
        /// again.
        /// </summary>
        private bool _refreshOnVisible;
        /// <summary>
        /// Set only by a data model update that arrives while the view is hidden. UpdateResults
        /// then repopulates domains before it refreshes the list.
        /// </summary>
        private bool _dataModelRefreshedWhenNotVisible;
        /// <summary>
        /// Guards _documentID_DisplayName, which is written from row callbacks and read when
        /// document names and icons are applied to results.
        /// </summary>
        private readonly object _documentID_DisplayName_lock = new object();
        /// <summary>
        /// Maps a document entity ID to its document result value. It is filled by
        /// GetDocumentEntities rows and used to give provenance source rows and the details header
        /// a document display name and icon.
        /// </summary>
        private Dictionary<object, QueryResultValue_EntityDocument> _documentID_DisplayName =
            new Dictionary<object, QueryResultValue_EntityDocument>();

        PaneMessageControlManager _paneMessageControlMgr = new PaneMessageControlManager();
        #endregion Private Fields

        #region Constructor, Finalizer

        /// <summary>
        /// The helper and the results manager are both built from the parent's data connection, and
        /// this instance is passed as the query callback. Events are subscribed last, so the
        /// handlers only see fully initialized fields.
        /// </summary>
        public KnowledgeGraphListViewModel(IKnowledgeGraphViewVM parent)
        {
            this._parent = parent;
            this._queryHelper = new QueryHelper(this, parent.DataConnection);
            this.QueryResultsMgr = new QueryResultsManager(parent.DataConnection,
                KnowledgeGraphConstants.KnowledgeGraphQueryResultItemMenuID, true,
                parent.InvestigationCimPath, parent.InstanceID, parent.ShowDomainCodeDescription);
            EventSubscription(true);
        }

        /// <summary>
        /// Finalizer path: Dispose(false) only marks the instance disposed and does not touch
        /// managed event subscriptions or the results manager.
        /// </summary>
        ~KnowledgeGraphListViewModel()
        {
            Dispose(false);
        }

        #endregion Constructor, Finalizer

        /// <summary>
        /// Reacts to edits in the knowledge graph. Events for another workspace, or events that
        /// name this instance as ignored, are dropped. While the view is hidden, only a
        /// refresh-on-visible is scheduled. Otherwise the refresh strategy follows the status bar
        /// text mode of the current results.
        /// </summary>
        private void KnowledgeGraphModule_DataUpdate(object sender, DataUpdateEventArgs e)
        {
            // An event without a data connection passes this filter. Only events whose connection
            // string differs, compared case-insensitively, are skipped.
            if (e.DataConnection != null &&
                string.Compare(e.DataConnection.WorkspaceConnectionString,
                    _parent.DataConnection.WorkspaceConnectionString, StringComparison.OrdinalIgnoreCase) != 0)
                return;

            // Publishers can list instances in IgnoreEventClasses so that the originator of an
            // edit does not refresh itself.
            if (e.IgnoreEventClasses?.Contains(this) == true)
                return;

            // A hidden view does no work now; the flag makes Parent_IsVisibleChanged run a full
            // UpdateResults later instead of replaying this event.
            if (_parent.IsVisible == false)
            {
                _refreshOnVisible = true;
                return;
            }

            // In named object mode, the types of the parent's unique named objects are collected
            // into a set. A refresh is done only if the event touches at least one of them. For
            // example, results holding Person and Vehicle ignore an event that only touches
            // Document.
            if (QueryResultsMgr.StatusBarTextMode == StatusBarTextMode.NamedObjectMode)
            {
                var coll = _parent.QueryResultsManager?.UniqueNamedObjects?.Values
                    .Select(qrvno => qrvno.Type)
                    .ToHashSet();

                if (coll?.Any(e.ContainsType) == true)
                    DataRefresh_NamedObjects(e);
            }
            else if (QueryResultsMgr.StatusBarTextMode ==
                     StatusBarTextMode.SelectableObjectMode)
            {
                // Selectable object results, such as provenance groups, are not patched in place;
                // RefreshSelectableObjects re-notifies the parent and shows the refresh message.
                RefreshSelectableObjects();
            }
        }

        /// <summary>
        /// Applies one data update event to named object results. Updates are re-queried in place,
        /// and in row selection mode deletes are removed and adds matching the recorded TOC query
        /// are fetched. Any change that cannot be applied precisely leads to a "results may be out
        /// of date" pane message. The pending flag is released and loading state refreshed in
        /// finally, even on the early return.
        /// </summary>
        private void DataRefresh_NamedObjects(DataUpdateEventArgs e)
        {
            // Outstanding queries would otherwise keep appending rows to the list that is about to
            // be patched.
            _queryHelper.CancelAllQueries();

            // no queries to issue at this moment
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.UpdateIsLoading();

            try
            {
                // Determines if the refresh message is to be shown and refreshes updated, added and
                // deleted items in the current query results if qualified.
                var showSimpleRefreshMsg = false;

                // With no connection on the event, nothing can be matched precisely, so the else
                // branch only shows the refresh message.
                if (e.DataConnection is not null)
                {
                    // Update the list when the service is the same
                    if (!Utilities.DataConnectionHelper.IsSameService(e.DataConnection, _queryHelper.DataConnection))
                        return;

                    // Updated IDs are re-queried through RefreshList, whose rows take the
                    // RefreshList path in OnQueryCallback and replace the existing result values
                    // through UpdateQueryResult.
                    if (e.HasUpdates())
                    {
                        _queryHelper.SetQueryBatchProcessingPending(true);
                    
                        // Entity and relationship IDs go in one RefreshList call; meta-typed IDs
                        // get their own call with no relationship dictionary.
                        if (e.Updates.EntityTypedIDs.Any() || e.Updates.RelationshipTypedIDs.Any())
                        {
                            _queryHelper.RefreshList(e.Updates.EntityTypedIDs, e.Updates.RelationshipTypedIDs,
                                QueryResultsMgr.QueryLimit);
                        }

                        if (e.Updates.MetaTypedIDs.Any())
                        {
                            _queryHelper.RefreshList(e.Updates.MetaTypedIDs, null,QueryResultsMgr.QueryLimit);
                        }

                        _queryHelper.SetQueryBatchProcessingPending(false);
                    }

                    // Only in row selection mode does the list hold one named object per row, so
                    // deletes and adds can be applied directly; other result shapes just get the
                    // message.
                    if (QueryResultsMgr.RowSelectionMode)
                    {
                        // SELECTION MODE on

                        if (e.HasDeletes())
                        {
                            // Removed IDs are dropped from the results for all three typed ID
                            // groups, so deleted instances disappear without a full re-query.
                            QueryResultsMgr.DeleteResultItems(e.Deletes.EntityTypedIDs);
                            QueryResultsMgr.DeleteResultItems(e.Deletes.RelationshipTypedIDs);
                            QueryResultsMgr.DeleteResultItems(e.Deletes.MetaTypedIDs);
                        }

                        if (e.HasAdds())
                        {
                            // Added instances are fetched only when the list came from a TOC
                            // query, because only QueryDetails_TOC records which types and folders
                            // the list covers. Any other recorded query leads to the refresh
                            // message.
                            if (_queryIssuedDetails is QueryDetails_TOC tocQueryDetails)
                            {
                                // A whole-folder TOC query accepts every new entity or
                                // relationship. The limit is passed so the appended rows respect
                                // the current query limit.
                                if (tocQueryDetails.allEntities && !e.Adds.EntityTypedIDs.IsEmpty())
                                    _queryHelper.GetAllNewlyAddedEntities(e.Adds.EntityTypedIDs,
                                        QueryResultsMgr.QueryLimit);

                                if (tocQueryDetails.allRelationships && !e.Adds.RelationshipTypedIDs.IsEmpty())
                                    _queryHelper.GetNewlyAddedRelationship(e.Adds.RelationshipTypedIDs,
                                        0, QueryResultsMgr.QueryLimit);

                                // For type-specific TOC queries, the added IDs are filtered to the
                                // selected types. A copy of the event's dictionary is used so that
                                // removing keys does not change the event arguments. For example,
                                // adds {Person:[1,2], Car:[3]} with selected type Person become
                                // {Person:[1,2]}.
                                if (!tocQueryDetails.entityTypeNames.IsEmpty())
                                {
                                    var entityTypeNameArray =
                                        new Dictionary<string, List<object>>(e.Adds.EntityTypedIDs);
                                    foreach (var entityTypeName in entityTypeNameArray.Keys.ToArray())
                                    {
                                        if (!tocQueryDetails.entityTypeNames.Contains(entityTypeName))
                                            entityTypeNameArray.Remove(entityTypeName);
                                    }

                                    if (!entityTypeNameArray.IsEmpty())
                                        _queryHelper.GetAllNewlyAddedEntities(entityTypeNameArray,
                                            QueryResultsMgr.QueryLimit);
                                }

                                // Same filtering as for entity types, applied to relationship
                                // types.
                                if (!tocQueryDetails.relationshipTypeNames.IsEmpty())
                                {
                                    var relationshipTypeNameArray =
                                        new Dictionary<string, List<object>>(e.Adds.RelationshipTypedIDs);
                                    foreach (var relationshipTypeName in relationshipTypeNameArray.Keys
                                                 .ToArray())
                                    {
                                        if (!tocQueryDetails.relationshipTypeNames.Contains(
                                                relationshipTypeName))
                                            relationshipTypeNameArray.Remove(relationshipTypeName);
                                    }

                                    if (!relationshipTypeNameArray.IsEmpty())
                                        _queryHelper.GetNewlyAddedRelationship(relationshipTypeNameArray, 0,
                                            QueryResultsMgr.QueryLimit);
                                }

                                // Provenance TOC lists are not patched with new rows; the user is
                                // told to refresh instead.
                                if (tocQueryDetails.provenanceSource || tocQueryDetails.provenanceGroup)
                                {
                                    showSimpleRefreshMsg = true;
                                }
                            }
                            else
                                showSimpleRefreshMsg = true;
                        }

                        // need to report the changed records
                        if (e.HasUnknownChanges())
                        {
                            // Changes that the event cannot classify as adds, updates or deletes
                            // cannot be applied, so only the message is shown.
                            showSimpleRefreshMsg = true;
                        }
                    }
                    else if (e.HasAdds() || e.HasDeletes())
                    {
                        // SELECTION MODE off
                        showSimpleRefreshMsg = true;
                    }
                }
                else
                {
                    // No data connection on the event: the message is the only response.
                    showSimpleRefreshMsg = true;
                }

                // Show the pane message about editing and potential changes in the results only when appropriate.
                if (showSimpleRefreshMsg)
                {
                    // The message is shown with the true flag that every pane message call in this
                    // class uses.
                    PaneMessageControlMgr.ShowPaneMessage(Resources.EditsOccurredRefreshResults,
                        MessageType.Information, true);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including the early return for a different service and a
                // swallowed exception, so the pending flag is never left set.
                _queryHelper.SetQueryBatchProcessingPending(false);
                _parent.UpdateIsLoading();
            }
        }

        /// <summary>
        /// Enables the clear-selection pane state only when the results manager has at least one
        /// selected item; a null manager or null selection deactivates it.
        /// </summary>
        internal void UpdateClearSelectionStates()
        {
            if (QueryResultsMgr?.SelectedItems?.Any() == true)
            {
                FrameworkApplication.Panes?.ActivePane?.State?.Activate(
                    CanClearSelectionIvState);
            }
            else
            {
                FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(
                    CanClearSelectionIvState);
            }
        }

        /// <summary>
        /// Passes the state ID to the results manager, which decides whether to activate it from
        /// the current selection.
        /// </summary>
        internal void UpdateSelectionContainsOnlyProvenanceSourceRowsState()
        {
            QueryResultsMgr?.SetSelectionContainsOnlyProvenanceSourceRowsState(
                SelectionContainsOnlyProvenanceSourceRowsState);
        }

        /// <summary>
        /// Passes the "only provenance records" state ID to the manager's related-state setter.
        /// </summary>
        internal void UpdateSelectionContainsNoProvenanceRecordsState()
        {
            QueryResultsMgr?.SetSelectionContainsOnlyProvenanceRecordsRelatedState(
                SelectionContainsOnlyProvenanceRecordsState);
        }

        /// <summary>
        /// Delete is enabled only if the selection includes at least one named object; a selection
        /// of only other row kinds, or an empty selection, deactivates the state.
        /// </summary>
        internal void UpdateCanDeleteInstance()
        {
            if (QueryResultsMgr?.SelectedItems?.Any() == true)
            {
                if (QueryResultsMgr.SelectedItems.Any(x => x is QueryResultValue_NamedObject))
                {
                    FrameworkApplication.Panes?.ActivePane?.State?.Activate(
                        CanDeleteInstancesState);
                }
                else
                {
                    FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(
                        CanDeleteInstancesState);
                }
            }
            else
            {
                FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(
                    CanDeleteInstancesState);
            }
        }

        /// <summary>
        /// Reacts to schema changes for this view's workspace. Domains are repopulated before
        /// results are refreshed, so re-queried values can use the new coded value domains. While
        /// the view is hidden, both deferral flags are set so the domains are repopulated later.
        /// </summary>
        private async void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection cimwsc)
        {
            if (string.Compare(cimwsc.WorkspaceConnectionString,
                    _parent.DataConnection.WorkspaceConnectionString, StringComparison.OrdinalIgnoreCase) != 0)
                return;

            // Setting _dataModelRefreshedWhenNotVisible makes the deferred UpdateResults
            // repopulate domains before it refreshes the list.
            if (_parent.IsVisible == false)
            {
                _refreshOnVisible = true;
                _dataModelRefreshedWhenNotVisible = true;
                return;
            }

            // Order matters: domains are awaited first, then running queries are cancelled, then
            // the list is refreshed against the new data model.
            await QueryResultsMgr.PopulateDomains();
            _queryHelper.CancelAllQueries();
            UpdateResults();
        }

        /// <summary>
        /// Shared refresh used after data model changes and when a hidden view becomes visible. It
        /// runs on a worker thread and dispatches on the status bar text mode, the same way the
        /// data update handler does.
        /// </summary>
        private async void UpdateResults()
        {
            Utilities.ThreadHelper.EnsureWorkerThread();

            // The flag is cleared before the await, so a second call does not repopulate domains
            // again for the same deferred change.
            if (_dataModelRefreshedWhenNotVisible)
            {
                _dataModelRefreshedWhenNotVisible = false;
                await QueryResultsMgr.PopulateDomains();
            }

            if (QueryResultsMgr.StatusBarTextMode == StatusBarTextMode.NamedObjectMode)
            {
                RefreshNamedObjects();
            }
            else if (QueryResultsMgr.StatusBarTextMode ==
                     StatusBarTextMode.SelectableObjectMode)
            {
                RefreshSelectableObjects();
            }
        }

        /// <summary>
        /// Selectable object rows are not re-queried. The parent is told on the UI dispatcher that
        /// the selection view changed, and the user is asked to refresh.
        /// </summary>
        private void RefreshSelectableObjects()
        {
            // Dispatcher.Invoke blocks until the UI thread has run the notification, so the pane
            // message below follows it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _parent.InvokeSelectedItemsInViewChanged(QueryResultsMgr);
            });

            // Show the pane message about editing and potential changes in the results.
            PaneMessageControlMgr.ShowPaneMessage(Resources.EditsOccurredRefreshResults,
                MessageType.Information, true);
        }

        /// <summary>
        /// Re-validates every named object in the results against the current data model. Objects
        /// whose type still exists are re-queried, provenance entities are re-queried with the
        /// entities, and objects whose type no longer exists are removed or reported. Both the
        /// unique and the related named object collections are scanned.
        /// </summary>
        private void RefreshNamedObjects()
        {
            var deletesTypeIDs = new Dictionary<string, List<object>>();
            // Sorts one entity into the entity bucket if its type is in the data model, into the
            // provenance bucket if it is the provenance type, and otherwise into deletesTypeIDs.
            // Each bucket maps type name to a list of IDs and creates the list on first use.
            void checkAndRecord_EntityAndProvenance(KeyValuePair<object, QueryResultValue_NamedObject> kvp,
                string[] typeNameArray, Dictionary<string, List<object>> recordDict, string provenanceTypeName,
                Dictionary<string, List<object>> provenanceTypeIDs)
            {
                if (typeNameArray.Contains(kvp.Value.Type))
                {
                    if (recordDict.TryGetValue(kvp.Value.Type, out var ids))
                    {
                        ids.Add(kvp.Value.ID);
                    }
                    else
                        recordDict[kvp.Value.Type] = new List<object> { kvp.Value.ID };
                }
                else if (string.Equals(kvp.Value.Type, provenanceTypeName))
                {
                    if (provenanceTypeIDs.TryGetValue(kvp.Value.Type, out var ids))
                    {
                        ids.Add(kvp.Value.ID);
                    }
                    else
                        provenanceTypeIDs[kvp.Value.Type] = new List<object> { kvp.Value.ID };
                }
                else
                {
                    if (deletesTypeIDs.TryGetValue(kvp.Value.Type, out var ids))
                    {
                        ids.Add(kvp.Value.ID);
                    }
                    else
                        deletesTypeIDs[kvp.Value.Type] = new List<object> { kvp.Value.ID };
                }
            }
            // Same bucketing for relationships, which have no provenance case: known types are
            // refreshed and unknown types are queued for deletion.
            void checkAndRecord_Relationship(KeyValuePair<object, QueryResultValue_NamedObject> kvp,
                string[] typeNameArray, Dictionary<string, List<object>> recordDict)
            {
                if (typeNameArray.Contains(kvp.Value.Type))
                {
                    if (recordDict.TryGetValue(kvp.Value.Type, out var ids))
                    {
                        ids.Add(kvp.Value.ID);
                    }
                    else
                        recordDict[kvp.Value.Type] = new List<object> { kvp.Value.ID };
                }
                else
                {
                    if (deletesTypeIDs.TryGetValue(kvp.Value.Type, out var ids))
                    {
                        ids.Add(kvp.Value.ID);
                    }
                    else
                        deletesTypeIDs[kvp.Value.Type] = new List<object> { kvp.Value.ID };
                }
            }

            // For example, with entity types [Person] and provenance type Provenance, results
            // Person 1, Provenance 7 and Vehicle 2 end up as adds_entity {Person:[1]},
            // adds_provenance {Provenance:[7]} and deletes {Vehicle:[2]}.
            var adds_entityTypedIDs = new Dictionary<string, List<object>>();
            var adds_relationshipTypedIDs = new Dictionary<string, List<object>>();
            var adds_provenanceTypedIDs = new Dictionary<string, List<object>>();

            // Type names are read from the current data model, so a type removed by the schema
            // change no longer appears here.
            var entityTypeNameArray =
                DataModelHelper.GetDataModelEntityTypeNames(_parent.DataConnection);
            var relationshipTypeNameArray =
                DataModelHelper.GetDataModelRelationshipTypeNames(_parent.DataConnection);
            var provenanceTypeName =
                DataModelHelper.GetProvenanceTypeName(_parent.DataConnection);

            // ToList snapshots the collection, so changes made while iterating do not affect the
            // loop.
            foreach (var kvp in QueryResultsMgr.UniqueNamedObjects.ToList())
            {
                if (kvp.Value.Dataset == KnowledgeGraphItemType.Entity)
                {
                    checkAndRecord_EntityAndProvenance(kvp, entityTypeNameArray, adds_entityTypedIDs,
                        provenanceTypeName, adds_provenanceTypedIDs);
                }
                else if (kvp.Value.Dataset == KnowledgeGraphItemType.Relationship)
                {
                    checkAndRecord_Relationship(kvp, relationshipTypeNameArray, adds_relationshipTypedIDs);
                }
            }

            // Related named objects go through the same checks, so their stale types are also
            // removed.
            foreach (var kvp in QueryResultsMgr.RelatedNamedObjects.ToList())
            {
                if (kvp.Value.Dataset == KnowledgeGraphItemType.Entity)
                {
                    checkAndRecord_EntityAndProvenance(kvp, entityTypeNameArray, adds_entityTypedIDs,
                        provenanceTypeName, adds_provenanceTypedIDs);
                }
                else if (kvp.Value.Dataset == KnowledgeGraphItemType.Relationship)
                {
                    checkAndRecord_Relationship(kvp, relationshipTypeNameArray, adds_relationshipTypedIDs);
                }
            }

            // Now, all the types that are no longer in the data model are in `deletesTypeIDs`.
            if (!deletesTypeIDs.IsEmpty())
            {
                // Removed types can only be deleted from the list in row selection mode; otherwise
                // the user is told to refresh.
                if (QueryResultsMgr.RowSelectionMode)
                {
                    QueryResultsMgr.DeleteResultItems(deletesTypeIDs);

                    // The selection is cleared because it may refer to rows that were just
                    // removed.
                    QueryResultsMgr.ClearSelection();

                    // Removed type names are also dropped from the recorded TOC query, so a later
                    // DoRefreshQuery does not query types that no longer exist.
                    if (_queryIssuedDetails is QueryDetails_TOC tocQueryDetails)
                    {
                        foreach (var typeName in deletesTypeIDs.Keys)
                        {
                            tocQueryDetails.entityTypeNames.Remove(typeName);
                            tocQueryDetails.relationshipTypeNames.Remove(typeName);
                        }
                    }
                }
                else
                {
                    PaneMessageControlMgr.ShowPaneMessage(Resources.EditsOccurredRefreshResults,
                        MessageType.Information, true);
                }
            }

            // Record provenance types to the same dictionary as their bases.
            if (adds_entityTypedIDs.Any() || adds_relationshipTypedIDs.Any() || adds_provenanceTypedIDs.Any())
            {
                // Provenance IDs are merged into a copy of the entity dictionary, so both go in a
                // single RefreshList call beside the relationship IDs.
                var adds_TypedIDs = new Dictionary<string, List<object>>(adds_entityTypedIDs);
                if (adds_provenanceTypedIDs.Any())
                {
                    foreach (var kvp in adds_provenanceTypedIDs)
                        adds_TypedIDs.Add(kvp.Key, kvp.Value);
                }
                _queryHelper.RefreshList(adds_TypedIDs, adds_relationshipTypedIDs, QueryResultsMgr.QueryLimit);
            }
        }

        /// <summary>
        /// Handles a TOC selection change for this view instance only. Pending edits in the details
        /// pane are resolved first, sort info is cleared unless sorting is persisted, and then the
        /// list is re-queried for the new selection.
        /// </summary>
        private async void SelectedItemInTOCChangedEventHandler(Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint> e)
        {
            // The event is shared across open views; Item2 carries the instance ID of the view
            // whose TOC changed.
            if (e.Item2 != _parent.InstanceID)
                return;

            // prompt to save changes if the KG Details is in "create instance" mode and has
            // non-inital values.
            await _parent.DetailsContent.PendingChangesPrompt(false);

            if (!BackStageOptions.IsSortPersisted)
                QueryResultsMgr.ClearSortInfo();

            await RefreshAsync(e.Item1);
        }

        /// <summary>
        /// Cancelling, clearing messages and results, and resetting the recorded query happen under
        /// the lock. A row callback therefore cannot add a row from a cancelled query after the
        /// results have been cleared.
        /// </summary>
        internal void PrepareForNewQuery()
        {
            lock (_cancellingQueryLock)
            {
                _queryHelper.CancelAllQueries();
                PaneMessageControlMgr.ClearPaneMessage();
                QueryResultsMgr.ClearResults();
                _queryIssuedDetails = null;
            }
        }

        /// <summary>
        /// Selects the instances that a document reference points to. The TOC is cleared and
        /// switched to the by-type view, and the helper is called twice with the same input, first
        /// with true and then with false. No QueryDetails is recorded, so _queryIssuedDetails stays
        /// null after PrepareForNewQuery.
        /// </summary>
        internal void SelectEntityOrRelationshipFromDocumentRef(Dictionary<string,
            List<(object id, string propertyName, QueryResultValue_NamedObject provenance)>>
            entityOrRelationshipIDsWithPropertyNameAndProvenanceInstanceToBeSelected)
        {
            PrepareForNewQuery();
            // Row selection mode is set before any query is sent, so the first rows are handled as
            // one selectable named object per row.
            QueryResultsMgr.RowSelectionMode = true;
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.TocContent.ClearSelection();
            _parent.TocContent.SelectedTocViewType = KnowledgeGraphTOCType.ByType;
            _parent.UpdateIsLoading();

            try
            {
                // Both calls are made under one pending batch, and the pending flag is released
                // after both have been issued.
                _queryHelper.SelectEntityOrRelationshipFromDocumentRef(
                    entityOrRelationshipIDsWithPropertyNameAndProvenanceInstanceToBeSelected,
                    true);
                _queryHelper.SelectEntityOrRelationshipFromDocumentRef(
                    entityOrRelationshipIDsWithPropertyNameAndProvenanceInstanceToBeSelected,
                    false);
                // On success only the pending flag is released; the loading indicator is updated
                // when the queries finish, because OnQueryDone calls _parent.UpdateIsLoading.
                _queryHelper.SetQueryBatchProcessingPending(false);
            }
            catch (Exception ex)
            {
                // If issuing fails, the pending flag is released and the loading indicator is
                // refreshed here.
                _queryHelper.SetQueryBatchProcessingPending(false);
                _parent.UpdateIsLoading();
            }
        }

        /// <summary>
        /// Shows entity and relationship instances together with the provenance records to select
        /// for each. Both dictionaries are recorded for refresh, and the TOC is moved to the
        /// by-type view. OnQueryDone uses the same dictionaries to select the matching provenance
        /// record in the details pane.
        /// </summary>
        internal void SelectInstanceFromProvenanceSource(Dictionary<string,
                List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>
                entityInstancesWithProvenanceToBeSelected,
            Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>
                relationshipInstancesWithProvenanceToBeSelected)
        {
            PrepareForNewQuery();
            // Recorded after PrepareForNewQuery, which would otherwise reset it to null.
            _queryIssuedDetails = new QueryDetails_Provenance_SelectInstance(
                entityInstancesWithProvenanceToBeSelected, relationshipInstancesWithProvenanceToBeSelected);
            QueryResultsMgr.RowSelectionMode = true;
            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.NamedObjectMode;
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.TocContent.ClearSelection();
            _parent.TocContent.SelectedTocViewType = KnowledgeGraphTOCType.ByType;
            _parent.UpdateIsLoading();

            try
            {
                // Each dictionary is queried only when it is not empty; an empty input still goes
                // through setup and releases the pending flag.
                if (entityInstancesWithProvenanceToBeSelected.Any())
                {
                    _queryHelper.GetEntityInstancesPropertiesAndSelectProvenance(
                        entityInstancesWithProvenanceToBeSelected);
                }

                if (relationshipInstancesWithProvenanceToBeSelected.Any())
                {
                    _queryHelper.GetRelationshipInstancesPropertiesAndSelectProvenance(
                        relationshipInstancesWithProvenanceToBeSelected);
                }

                _queryHelper.SetQueryBatchProcessingPending(false);
            }
            catch (Exception ex)
            {
                _queryHelper.SetQueryBatchProcessingPending(false);
                _parent.UpdateIsLoading();
            }
        }

        /// <summary>
        /// Shows provenance sources grouped with counts, using selectable object rows and the
        /// provenance TOC view. The query parameters are recorded so a refresh can reissue them and
        /// OnQueryDone can match the selected source.
        /// </summary>
        internal void SelectProvenanceSources(List<Tuple<string, string, QueryResultValue_NamedObject>> queryParams)
        {
            PrepareForNewQuery();
            _queryIssuedDetails = new QueryDetails_Provenance_SelectSource(queryParams);
            QueryResultsMgr.RowSelectionMode = true;
            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.SelectableObjectMode;
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.TocContent.ClearSelection();
            _parent.TocContent.SelectedTocViewType = KnowledgeGraphTOCType.Provenance;
            _parent.UpdateIsLoading();

            try
            {
                // Each returned row is grouped by the provenance source and source type property
                // names in OnQueryCallback.
                _queryHelper.GetSelectedProvenanceSourcesWithCount(queryParams);

                _queryHelper.SetQueryBatchProcessingPending(false);
            }
            catch (Exception ex)
            {
                _queryHelper.SetQueryBatchProcessingPending(false);
                _parent.UpdateIsLoading();
            }
        }

        /// <summary>
        /// Shows newly created instances as named object rows. The query is recorded as
        /// QueryDetails_NewItems, which keeps its own copy of the ID lists for later refreshes.
        /// </summary>
        internal async Task SelectNewlyAddedEntities(Dictionary<string, List<object>> typedIDs_newlyAddedItems)
        {
            _isContextualSearch = false;
            _parent.ShowSearchInfo = _isContextualSearch;
            PrepareForNewQuery();

            QueryResultsMgr.RowSelectionMode = true;
            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.NamedObjectMode;
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.UpdateIsLoading();

            try
            {
                // InstanceIds object type will vary depending on the underlying geodatabase.
                _queryIssuedDetails = new QueryDetails_NewItems(typedIDs_newlyAddedItems);
                _queryHelper.GetAllNewlyAddedEntities(typedIDs_newlyAddedItems,
                    QueryResultsMgr.QueryLimit);
                _queryHelper.SetQueryBatchProcessingPending(false);
            }
            catch (Exception ex)
            {
                _queryHelper.SetQueryBatchProcessingPending(false);
                _parent.UpdateIsLoading();
            }

            // There is no other await, so the method completes synchronously.
            await Task.CompletedTask;
        }

        internal void Closing()
        {
        }

        /// <summary>
        /// Stops reacting to module and investigation events before cancelling queries, so a late
        /// event cannot start new queries after close.
        /// </summary>
        internal void Closed()
        {
            EventSubscription(false);
            _queryHelper.CancelAllQueries();
        }

        /// <summary>
        /// Sets up the results manager and, unless told not to, runs the initial TOC query. The
        /// folder and type context names decide between whole-folder queries and a single-type
        /// query. The choice is recorded as QueryDetails_TOC for later refreshes.
        /// </summary>
        internal async Task InitAsync(RunTOCQueryOnInitialization runTOCQuery,
            string selectedFolderContextName, string selectedTypeContextName)
        {
            QueryResultsMgr.InitAsync();

            // With RunTOCQueryOnInitialization.No, only the results manager is initialized and no
            // query is sent.
            if (runTOCQuery == RunTOCQueryOnInitialization.No)
            {
                await Task.FromResult(0);
                return;
            }

            PrepareForNewQuery();
            QueryResultsMgr.RowSelectionMode = true;
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.UpdateIsLoading();
            var queryDetailsTOC = new QueryDetails_TOC();
            _queryIssuedDetails = queryDetailsTOC;

            // This is true when either name is empty, so a folder with no type, or no context at
            // all, takes the folder branch.
            if (string.IsNullOrEmpty(selectedFolderContextName) ||
                (!string.IsNullOrEmpty(selectedFolderContextName) &&
                 string.IsNullOrEmpty(selectedTypeContextName)))
            {
                // For example, folder EntityTypes with an empty type queries all entities only,
                // and folder RelationshipTypes queries all relationships only.
                if (string.Equals(selectedFolderContextName, Resources.EntityTypes))
                {
                    queryDetailsTOC.allEntities = true;
                    _queryHelper.GetAllEntitiesInstances(null, QueryResultsMgr.QueryLimit);
                }
                else if (string.Equals(selectedFolderContextName, Resources.RelationshipTypes))
                {
                    queryDetailsTOC.allRelationships = true;
                    _queryHelper.GetAllRelationshipInstances(null,
                        QueryResultsMgr.QueryLimit);
                }
                else
                {
                    // any other folder context queries all entities and relationships
                    queryDetailsTOC.allEntities = true;
                    // An empty folder name also reaches this branch, so initialization with no
                    // context queries both entities and relationships.
                    queryDetailsTOC.allRelationships = true;
                    _queryHelper.GetAllEntitiesInstances(null, QueryResultsMgr.QueryLimit);
                    _queryHelper.GetAllRelationshipInstances(null, QueryResultsMgr.QueryLimit);
                }
            }
            else
            {
                // The domain holder is looked up as if a single type were selected, so coded value
                // domain information can be used when sorting by the simple display expression.
                var domainDataHolder = GetDomainDataHolderForSimpleDisplayExpressionProperty(
                    true, selectedTypeContextName);
                // Any folder other than EntityTypes is treated as a relationship folder for a
                // type-level context.
                if (string.Equals(selectedFolderContextName, Resources.EntityTypes))
                {
                    queryDetailsTOC.entityTypeNames.Add(selectedTypeContextName);
                    _queryHelper.GetInstancesByEntityTypeName(
                        selectedTypeContextName, QueryResultsMgr.QueryLimit,
                        QueryResultsMgr.ColumnSortInfos,
                        QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression
                            ? QueryResultsMgr.SortProperty
                            : null, domainDataHolder);
                }
                else
                {
                    queryDetailsTOC.relationshipTypeNames.Add(selectedTypeContextName);
                    _queryHelper.GetInstancesByRelationshipTypeName(
                        selectedTypeContextName, QueryResultsMgr.QueryLimit,
                        QueryResultsMgr.ColumnSortInfos,
                        QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression
                            ? QueryResultsMgr.SortProperty
                            : null, domainDataHolder);
                }
            }

            // The pending flag is released after all queries of the initial batch have been
            // issued.
            _queryHelper.SetQueryBatchProcessingPending(false);

            await Task.FromResult(0);
        }

        /// <summary>
        /// Re-queries the list for the current TOC selection. The selection is first reduced by
        /// OptimizeQuery, and sort properties are updated. The query paths then depend on the TOC
        /// view: provenance views query provenance records, and other views query graphs, folders,
        /// types or a saved query definition. Every issued part is recorded in a fresh
        /// QueryDetails_TOC for refresh and for data update handling.
        /// </summary>
        internal async Task RefreshAsync(List<KnowledgeGraphTreeBaseViewModel> selectedItemsInTOC)
        {
            _isContextualSearch = false;
            _parent.ShowSearchInfo = _isContextualSearch;

            // Results are cleared and TOC details are recorded even when nothing is selected, so
            // an empty selection leaves an empty list.
            PrepareForNewQuery();
            var queryDetailsTOC = new QueryDetails_TOC();
            _queryIssuedDetails = queryDetailsTOC;
            QueryResultsMgr.RowSelectionMode = true;
            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.NamedObjectMode;
            _parent.UpdateMultipleItemsIncludingQuerySelected();

            // Only an empty list returns here; a null selection continues, and OptimizeQuery
            // treats it as no items.
            if (selectedItemsInTOC?.Count == 0)
                return;

            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.UpdateIsLoading();

            try
            {
                // For example, selecting Entity A, the entity folder and Entity B reduces to just
                // the entity folder, and isSingleTypeSelected is false.
                var (isSingleTypeSelected, canIssueQuery, optimizedQuery) =
                    OptimizeQuery(selectedItemsInTOC, _parent.TocContent.SelectedTocViewType);
                await UpdateSortPropertiesAsync(selectedItemsInTOC, isSingleTypeSelected);

                // A blocked combination, such as a query definition together with other items,
                // issues nothing; the pending flag and loading state are reset before returning.
                if (!canIssueQuery)
                {
                    _queryHelper.SetQueryBatchProcessingPending(false);
                    _parent.UpdateIsLoading();
                    return;
                }

                var provenanceDone = false;
                if (_parent.TocContent.SelectedTocViewType == KnowledgeGraphTOCType.Provenance)
                {
                    // In the provenance view, only the first optimized item decides the query.
                    // When that item is neither a provenance node nor a by-property node,
                    // provenanceDone is still set and no query is sent.
                    if (optimizedQuery.All(p => p.Dataset != KnowledgeGraphItemType.QueryDefinition)
                    ) //cannot use current query if presented
                    {
                        queryDetailsTOC.allEntities = false;
                        queryDetailsTOC.allRelationships = false;
                        queryDetailsTOC.provenanceGroup = false;
                        queryDetailsTOC.provenanceSource = true;
                        provenanceDone = true;

                        // Provenance root, graph and investigation nodes list every provenance
                        // record as named object rows and are recorded as a provenance source
                        // query.
                        if (optimizedQuery.First() is KnowledgeGraphTreeNodeQueryViewModel_Provenance ||
                            optimizedQuery.First() is KnowledgeGraphTreeGraphViewModel ||
                            optimizedQuery.First() is KnowledgeGraphTreeInvestigationViewModel)
                        {
                            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.NamedObjectMode;
                            _queryHelper.GetAllProvenanceRecords(QueryResultsMgr.QueryLimit);
                        }
                        else if (optimizedQuery.First() is KnowledgeGraphTreeProvenanceByPropertyViewModel
                                     kgTreeProvenanceByPropertyViewModel)
                        {
                            // The by-property node lists provenance grouped by its property names
                            // as selectable rows. The names are copied into the TOC details so
                            // DoRefreshQuery can rebuild the same grouping.
                            queryDetailsTOC.provenanceSource = false;
                            queryDetailsTOC.provenanceGroup = true;
                            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.SelectableObjectMode;
                            queryDetailsTOC.provenanceGroups =
                                new List<string>(
                                kgTreeProvenanceByPropertyViewModel.ProvenancePropertyNames);
                            _queryHelper.GetAllProvenanceGroupedByProperty(
                                kgTreeProvenanceByPropertyViewModel.ProvenancePropertyNames,
                                QueryResultsMgr.QueryLimit);
                        }
                    }
                }
                else
                    queryDetailsTOC.provenanceSource = false;

                // Any non-provenance view, or a provenance view whose selection contains a query
                // definition, goes through the per-item loop.
                if (!provenanceDone)
                {
                    // A graph, file graph or investigation item queries both all entities and all
                    // relationships.
                    foreach (var selectedItemInTOC in optimizedQuery)
                        if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.Graph ||
                            selectedItemInTOC.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph ||
                            selectedItemInTOC.Dataset == KnowledgeGraphItemType.Investigation)
                        {
                            queryDetailsTOC.allEntities = true;
                            queryDetailsTOC.allRelationships = true;
                            _queryHelper.GetAllEntitiesInstances(selectedItemInTOC,
                                QueryResultsMgr.QueryLimit);
                            _queryHelper.GetAllRelationshipInstances(selectedItemInTOC,
                                QueryResultsMgr.QueryLimit);
                        }
                        else if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.EntityFolder)
                        {
                            queryDetailsTOC.allEntities = true;
                            _queryHelper.GetAllEntitiesInstances(selectedItemInTOC,
                                QueryResultsMgr.QueryLimit);
                        }
                        else if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.RelationshipFolder)
                        {
                            queryDetailsTOC.allRelationships = true;
                            _queryHelper.GetAllRelationshipInstances(selectedItemInTOC,
                                QueryResultsMgr.QueryLimit);
                        }
                        else
                        {
                            // Column sort info and a domain holder are used only when exactly one
                            // entity or relationship type is selected; with several types, null is
                            // passed for both.
                            var domainDataHolder = GetDomainDataHolderForSimpleDisplayExpressionProperty(
                                isSingleTypeSelected, selectedItemInTOC.Name);

                            if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.Entity)
                            {
                                queryDetailsTOC.entityTypeNames.Add(selectedItemInTOC.Name);
                                _queryHelper.GetInstancesByEntityTypeName(
                                    selectedItemInTOC, QueryResultsMgr.QueryLimit,
                                    isSingleTypeSelected ? QueryResultsMgr.ColumnSortInfos : null,
                                    QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression
                                        ? QueryResultsMgr.SortProperty
                                        : null, domainDataHolder);
                            }
                            else if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.Relationship)
                            {
                                queryDetailsTOC.relationshipTypeNames.Add(selectedItemInTOC.Name);
                                _queryHelper.GetInstancesByRelationshipTypeName(
                                    selectedItemInTOC, QueryResultsMgr.QueryLimit,
                                    isSingleTypeSelected ? QueryResultsMgr.ColumnSortInfos : null,
                                    QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression
                                        ? QueryResultsMgr.SortProperty
                                        : null, domainDataHolder);
                            }
                            else if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.QueriesFolder ||
                                     selectedItemInTOC.Dataset == KnowledgeGraphItemType.CollectionsFolder)
                            {
                                // Query and collection folders hold no instances, so only the
                                // pending state is reset.
                                _queryHelper.SetQueryBatchProcessingPending(false);
                                _parent.UpdateIsLoading();
                            }
                            else if (selectedItemInTOC.Dataset == KnowledgeGraphItemType.QueryDefinition)
                            {
                                // A saved query definition is made the current query of the view,
                                // and then it runs through the same request event that an external
                                // query request uses.
                                if (selectedItemInTOC is KnowledgeGraphTreeQueryDefinitionViewModel
                                    kgTreeQueryDefinitionViewModel)
                                {
                                    // Change-driven caching is suspended while the TOC's named
                                    // query becomes the current selection, and TOC selection
                                    // changes are suspended too, so the selection does not
                                    // re-enter this method.
                                    var useThisQueryDef = kgTreeQueryDefinitionViewModel.QueryDef;

                                    // suspend de-caching of cached query state whenever setting the TOC selected query
                                    _parent.SuspendQueryChangedEvent = true;
                                    _parent.SuspendTOCSelectionChanges = true;
                                    var saveResults =
                                        await _parent.SavedQueryManager
                                            .SetQuerySelectionToNamedQuery(useThisQueryDef.Name,
                                                _parent.InvestigationCimPath);
                                    _parent.SuspendTOCSelectionChanges = false;

                                    // There is a chance that the latest query state has an "overlap" with the TOC
                                    // selected query and supplied _queryIssuedDetails query as using `Name` is not 
                                    // precise. It is best to use the final state of latest query rather than the supplied.
                                    // Note: For searches the results query state still uses the last TOC selected query
                                    // for detail navigation
                                    if (saveResults.SaveQueryOutcome ==
                                        SavedQueryManager.SaveQueryOutcome.Success &&
                                        string.CompareOrdinal(useThisQueryDef.Name,
                                            saveResults.QueryDef.Name) == 0)
                                    {
                                        // The saved-query result is used only on success and on an
                                        // exact ordinal name match; otherwise the TOC's own
                                        // definition is kept.
                                        useThisQueryDef = saveResults.QueryDef;
                                    }

                                    // take it from just the set latest as the same latest from caching above
                                    _parent.SuspendSearchModeChangedEvent = true;
                                    // Search mode change events are suppressed while the current
                                    // definition is set, so setting it does not start a search
                                    // flow.
                                    _parent.SearchPanelManager.SetCurrentCIMSearchOrQueryDef(useThisQueryDef);
                                    _parent.SuspendSearchModeChangedEvent = false;

                                    _parent.SuspendQueryChangedEvent = false;

                                    // ensure query changed because now full query string is known
                                    _parent.FocusedProperty = "";
                                    // Setting an empty value first makes sure the change to the
                                    // binding path is seen as a change, even if it already held
                                    // that path.
                                    _parent.FocusedProperty =
                                        KnowledgeGraphViewVM.ExtendedQueryTermBindingPath;

                                    // The published request is received by
                                    // OnInvestigationExecuteQueryRequest in this same class, which
                                    // prepares a new query, records QueryDetails_Custom and sends
                                    // the Cypher text. A definition without query text only resets
                                    // the loading state.
                                    if (!string.IsNullOrEmpty(useThisQueryDef.OpenCypherQuery))
                                    {
                                        //set the query using the named QueryDef
                                        InvestigationExecuteQueryRequest.Publish(
                                            new InvestigationExecuteQueryRequestArgs(_parent as KnowledgeGraphViewVM,
                                                useThisQueryDef,
                                                ExecuteQuerySource.KGListViewModel));
                                    }
                                    else
                                    {
                                        _queryHelper.SetQueryBatchProcessingPending(false);
                                        _parent.UpdateIsLoading();
                                    }
                                }
                            }
                        }
                }

                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                // Issuing failures are swallowed after the loading state is refreshed; the finally
                // below still releases the pending flag.
                _parent.UpdateIsLoading();
            }
            finally
            {
                // Runs on every path, including the early return when canIssueQuery is false.
                _queryHelper.SetQueryBatchProcessingPending(false);
            }
        }

        /// <summary>
        /// Returns coded value domain data for the current sort property, for sorting a single
        /// selected type by its simple display expression. The result is non-null only when a
        /// single type with a simple display expression is selected, domain descriptions are shown,
        /// and the sort property has a coded value domain.
        /// </summary>
        private DomainDataHolder GetDomainDataHolderForSimpleDisplayExpressionProperty(
            bool isSingleTypeSelected, string selectedItemName)
        {
            DomainDataHolder domainDataHolder = null;
            if (isSingleTypeSelected && QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression)
            {
                domainDataHolder =
                    QueryResultsMgr.DomainHelper.GetDomainInformation(selectedItemName)
                        .TryGetValue(QueryResultsMgr.SortProperty, out var domainDataHolder2)
                        ? domainDataHolder2
                        : null;
            }

            // A missing holder stays null. A holder without a coded value domain makes the negated
            // nullable check true and returns null. Hiding domain descriptions returns null in
            // every case.
            if (!_parent.ShowDomainCodeDescription || !domainDataHolder?.HasCodedValueDomain == true)
                return null;

            return domainDataHolder;
        }

        /// <summary>
        /// The sort property is resolved from the first selected item's display name and dataset
        /// kind; an empty or null selection passes null and the kind's zero value.
        /// </summary>
        private async Task UpdateSortPropertiesAsync(List<KnowledgeGraphTreeBaseViewModel> selectedItemsInTOC,
            bool isSingleTypeSelected)
        {
            QueryResultsMgr.IsSingleTypeSelected = isSingleTypeSelected;
            await QueryResultsMgr.UpdateSortPropertyAsync(selectedItemsInTOC?.FirstOrDefault()?.DisplayName,
                selectedItemsInTOC?.FirstOrDefault()?.Dataset ?? 0);
        }

        /// <summary>
        /// Reduces a TOC multi-selection to the smallest set of query items and reports whether a
        /// query may be sent. Items covered by a selected folder or whole graph are removed, and
        /// combinations that mix query or collection folders or query definitions with other items
        /// are blocked. Returns (isSingleTypeSelected, canIssueQuery, items).
        /// </summary>
        internal static Tuple<bool, bool, List<KnowledgeGraphTreeBaseViewModel>> OptimizeQuery(
            List<KnowledgeGraphTreeBaseViewModel> selectedItemsInToC,
            KnowledgeGraphTOCType? selectedTocViewType)
        {
            var entityFolderSelection = false;
            var relationshipFolderSelection = false;
            var canIssueQuery = true;
            // True only for a selection of exactly one item that is an entity or relationship
            // type; folders, graphs and query definitions make it false.
            var isSingleTypeSelected = selectedItemsInToC?.Count == 1 &&
                                       selectedItemsInToC.All(s =>
                                           s.Dataset == KnowledgeGraphItemType.Entity ||
                                           s.Dataset == KnowledgeGraphItemType.Relationship);

            // Remove selection items that are covered by existing items on the list.
            var queryDefinitionSelected = false;
            var optimizedQueryItemsInList = new List<KnowledgeGraphTreeBaseViewModel>();
            // Utilities.Safe lets a null selection be looped over as no items.
            foreach (var tocItem in Utilities.Safe(selectedItemsInToC))
            {
                if (tocItem.Dataset == KnowledgeGraphItemType.QueryDefinition)
                {
                    queryDefinitionSelected = true;
                    optimizedQueryItemsInList.Add(tocItem);
                }
                else
                {
                    // In the provenance view, the first non-query-definition item is kept and the
                    // loop stops; later items are ignored.
                    if (selectedTocViewType == KnowledgeGraphTOCType.Provenance)
                    {
                        optimizedQueryItemsInList.Add(tocItem);
                        break;
                    }

                    // Once a query or collections folder has already been kept, any further item
                    // blocks the query. Such folders are kept through the final else branch.
                    if (canIssueQuery)
                        if (optimizedQueryItemsInList.Any(i =>
                                i.Dataset is KnowledgeGraphItemType.CollectionsFolder or
                                    KnowledgeGraphItemType.QueriesFolder))
                            canIssueQuery = false;

                    if (tocItem.Dataset == KnowledgeGraphItemType.QueryDefinition)
                    {
                        optimizedQueryItemsInList.Clear();
                        optimizedQueryItemsInList.Add(tocItem);
                    }
                    else if (tocItem.Dataset == KnowledgeGraphItemType.Graph ||
                             tocItem.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph ||
                             tocItem.Dataset == KnowledgeGraphItemType.Investigation)
                    {
                        //  kill all the others when graph or investigation found
                        optimizedQueryItemsInList.Clear();
                        // A graph-level item replaces everything collected so far, because it
                        // already covers every entity and relationship.
                        optimizedQueryItemsInList.Add(tocItem);

                        // Once the whole graph is selected, the remaining items are not needed.
                        // The loop stops unless a collections folder, queries folder or query
                        // definition is also selected, in which case the query is blocked.
                        if (!selectedItemsInToC.Any(i =>
                                i.Dataset is KnowledgeGraphItemType.CollectionsFolder or
                                    KnowledgeGraphItemType.QueryDefinition or
                                    KnowledgeGraphItemType.QueriesFolder))
                            break;

                        // Together with the whole graph, a collections folder, queries folder or
                        // query definition cannot be combined into one query, so the selection is
                        // blocked.
                        canIssueQuery = false;
                    }
                    else if (tocItem.Dataset == KnowledgeGraphItemType.EntityFolder)
                    {
                        // The entity folder covers all entity types, so entity items kept earlier
                        // are removed and later ones are skipped through entityFolderSelection.
                        optimizedQueryItemsInList.RemoveAll(s =>
                            s.Dataset == KnowledgeGraphItemType.Entity);
                        entityFolderSelection = true;
                        optimizedQueryItemsInList.Add(tocItem);
                    }
                    else if (tocItem.Dataset == KnowledgeGraphItemType.RelationshipFolder)
                    {
                        // The relationship folder likewise replaces any relationship items already
                        // kept and suppresses later ones.
                        optimizedQueryItemsInList.RemoveAll(s =>
                            s.Dataset == KnowledgeGraphItemType.Relationship);
                        relationshipFolderSelection = true;
                        optimizedQueryItemsInList.Add(tocItem);
                    }
                    else if (tocItem.Dataset == KnowledgeGraphItemType.Entity)
                    {
                        // Entity types are kept only when the entity folder has not been seen
                        // earlier in the loop.
                        if (!entityFolderSelection)
                            optimizedQueryItemsInList.Add(tocItem);
                    }
                    else
                    {
                        // Remaining items, including relationships and query or collections
                        // folders, are kept unless the relationship folder has been seen.
                        if (!relationshipFolderSelection)
                            optimizedQueryItemsInList.Add(tocItem);
                    }
                }
            }

            // For example, [QueryDefinition, Entity Person] leaves two items, so the query is
            // blocked; a lone query definition leaves one and may run.
            if (queryDefinitionSelected && 1 < optimizedQueryItemsInList.Count)
                canIssueQuery = false; // only one query definition allowed

            return new Tuple<bool, bool, List<KnowledgeGraphTreeBaseViewModel>>(isSingleTypeSelected, canIssueQuery,
                optimizedQueryItemsInList);
        }

        /// <summary>
        /// Starts a search for this investigation only. The info panel shows a searching state and
        /// contextual search is turned on. The definition is cached so the context stage and later
        /// refreshes can reuse it.
        /// </summary>
        private void OnInvestigationExecuteSearchRequest(InvestigationExecuteSearchRequestArgs obj)
        {
            if (obj?.Investigation != _parent)
                return;

            // Cached before PrepareForNewQuery, which does not reset _searchDef, so
            // ExecuteSearchOnCachedSearchDef can read it.
            _searchDef = obj.SearchDef;

            _parent.InfoPanelMessage = Resources.Kgv_IsSearching;
            _parent.ShowInfoPanel = true;
            _parent.ShowInfoPanelProgress = true;

            // Contextual mode makes CheckForEndOfSearchQuery run a context query over the results
            // once the search query ends.
            _isContextualSearch = true;
            _parent.ShowSearchInfo = _isContextualSearch;
            QueryResultsMgr.IsSingleTypeSelected = false;
            PrepareForNewQuery();

            ExecuteSearchOnCachedSearchDef();
        }

        /// <summary>
        /// Sends the cached search. When the graph supports search, the engine search runs with the
        /// filter scope and type names. Otherwise every property is searched by a query and pseudo
        /// context is built from each row. With isLimitQuery false, -1 is sent in place of the
        /// limit.
        /// </summary>
        private void ExecuteSearchOnCachedSearchDef(bool isLimitQuery = true)
        {
            if (_searchDef == null)
                return;

            var searchString = _searchDef.SearchString;
            // The search text is passed through VerifySearchTermEnhancement before it is used;
            // GetContextOnResults does the same for the context stage.
            searchString = searchString.VerifySearchTermEnhancement();

            // Recorded so DoRefreshQuery can restore _searchDef and rerun this method.
            _queryIssuedDetails = new QueryDetails_Search { searchDefinition = _searchDef };
            QueryResultsMgr.RowSelectionMode = true;
            QueryResultsMgr.StatusBarTextMode = StatusBarTextMode.NamedObjectMode;

            if (_parent.SearchPanelManager.IsSearchSupported)
            {
                // If queryLimit is -1 (i.e., No Data option is selected), the following `limitValue`
                // argument isn't really used by the graph engine. Instead, the pseudo-queryLimit is directly used.
                _queryHelper?.Search(searchString,
                    Utilities.Map_KnowledgeGraphSearchFilterScope_To_esriGraphSearchTarget(
                        _searchDef.FilterSetting.Scope),
                    isLimitQuery
                        ? _queryHelper.GetLimitValueFromQuasiLimitForSearch(QueryResultsMgr.QueryLimit)
                        : -1,
                    0,
                    _searchDef.FilterSetting.TypeNames);
            }
            else
            {
                // The fallback has no separate context query, so contextual mode is turned off
                // here. Context comes from CreatePseudoSearchContext when each row arrives with
                // QueryType.SearchAllPropertiesByQuery.
                _isContextualSearch = false;
                _queryHelper?.SearchAllPropertiesByQuery(_searchDef,
                    _queryHelper.GetLimitValueFromQuasiLimit(QueryResultsMgr.QueryLimit));
            }

            // The TOC selection is cleared because the list no longer reflects a TOC item.
            _parent.TocContent.ClearSelection();
            _parent.UpdateIsLoading();
        }

        /// <summary>
        /// Runs a saved or typed query for this investigation. The query is recorded as
        /// QueryDetails_Custom, and row selection mode is on only when the query returns one column
        /// of named objects. Results with other shapes use the column names supplied by
        /// OnQueryResultsColumns.
        /// </summary>
        private void OnInvestigationExecuteQueryRequest(InvestigationExecuteQueryRequestArgs obj)
        {
            if (obj?.Investigation != _parent)
                return;

            var queryDef = obj?.QueryDef;
            if (queryDef == null)
                return;

            _isContextualSearch = false;
            _parent.ShowSearchInfo = _isContextualSearch;
            QueryResultsMgr.IsSingleTypeSelected = false;
            PrepareForNewQuery();

            _queryIssuedDetails = new QueryDetails_Custom { queryDefinition = queryDef };
            // For example, a query returning only nodes gives selectable instance rows, while a
            // query returning a property and a count gives plain columns.
            QueryResultsMgr.RowSelectionMode =
                KnowledgeGraphModule.KnowledgeGraphQueryService.QueryHasOneColumnOfNamedObjects(
                    queryDef.OpenCypherQuery);
            _queryHelper?.SendDirectQuery(queryDef, QueryHelper.QueryType.DirectQuery, false);

            _parent.UpdateIsLoading();
        }

        /// <summary>
        /// Synchronous API to give user ability to query and show the knowledge graph instances
        /// that intersect with the input feature layer data objects (entities) and/or network
        /// layer data objects (relationships).
        /// </summary>
        /// <param name="idSet">Specify the feature layer data object IDs and/or network layer
        /// data object IDs.</param>
        public void ShowEntitiesAndRelationships(KnowledgeGraphLayerIDSet idSet)
        {
            // A null or empty ID set does nothing, and the current results are kept.
            if (idSet == null)
                return;

            if (idSet.IsEmpty)
                return;

            // The ID set is flattened into type name to object ID lists.
            var oid_typesAndOIDs = idSet.ToOIDDictionary();

            // At this point, KGV is on, and the connection was successfully made.
            // We use this connection to get very important pieces of information in the data set.
            var connection = _queryHelper.DataConnection;
            // The type names come from the helper's live connection, so types are classified
            // against the data model of the current source.
            var (entityTypeNames, relationshipTypeNames) = DataModelHelper.GetDataModelNamedObjectTypeNames(connection);
            var provenanceTypeName = DataModelHelper.GetProvenanceTypeName(connection);

            var entityDict = new Dictionary<string, List<long>>();
            var relationshipDict = new Dictionary<string, List<long>>();
            var provenanceDict = new Dictionary<string, List<long>>();

            // Each type goes to the first matching category: entity, relationship, then the
            // provenance type. Types in none of them are dropped. For example, {Person:[1,2],
            // Unknown:[5]} gives entityDict {Person:[1,2]} and nothing for Unknown.
            foreach (var (t, typelist) in oid_typesAndOIDs)
            {
                if (entityTypeNames != null && entityTypeNames.Contains(t))
                {
                    entityDict.Add(t, typelist);
                }
                else if (relationshipTypeNames != null && relationshipTypeNames.Contains(t))
                {
                    relationshipDict.Add(t, typelist);
                }
                else if (provenanceTypeName.Equals(t))
                {
                    provenanceDict.Add(t, typelist);
                }
            }

            ShowEntitiesAndRelationships(entityDict, relationshipDict, provenanceDict);
        }
        /// <summary>
        /// Synchronous API to give user ability to query and show the knowledge graph instances
        /// that intersect with the input feature layer data objects (entities) and/or network
        /// layer data objects (relationships).
        /// </summary>
        /// <param name="entity_typesAndOIDs">Entity IDs</param>
        /// <param name="relationship_typesAndOIDs">Relationship IDs</param>
        /// <param name="provenance_typesAndOIDs">Provenance IDs</param>
        public void ShowEntitiesAndRelationships(Dictionary<string, List<long>> entity_typesAndOIDs,
            Dictionary<string, List<long>> relationship_typesAndOIDs,
            Dictionary<string, List<long>> provenance_typesAndOIDs)
        {
            // This is an API which is allowed to be executed at any time while KGV is on.
            // KGV context search is turned off every time a different query is issued.
            // This must be placed at the start. (especially after PrepareForNewQuery())
            _isContextualSearch = false;
            _parent.ShowSearchInfo = _isContextualSearch;

            // Runs after the contextual flag is reset, then clears results and the recorded query
            // before the new query is built.
            PrepareForNewQuery();
            // The connection XML is what ConvertTypeOIDDict_to_TypeIDDict takes to turn object IDs
            // into graph IDs.
            var cimXML = _queryHelper.DataConnection.ToXml();

            // Provenance entries are added into the caller's entity dictionary, so they are
            // converted and queried as entities; the caller's dictionary is changed by this call.
            if(provenance_typesAndOIDs != null && provenance_typesAndOIDs.Any())
            {
                foreach (var (key, value) in provenance_typesAndOIDs)
                    entity_typesAndOIDs.Add(key, value);
            }

            // Both type-to-OID dictionaries are converted to type-to-graph-ID dictionaries before
            // the query text is built.
            var entityWithIDs = KnowledgeGraphModule.ConvertTypeOIDDict_to_TypeIDDict(cimXML, entity_typesAndOIDs);
            var relationshipWithIDs = KnowledgeGraphModule.ConvertTypeOIDDict_to_TypeIDDict(cimXML, relationship_typesAndOIDs);
            
            // The helper is read once into a local, and every query step below uses that same
            // instance.
            var queryHelper = _queryHelper;
            if (queryHelper != null)
            {
                StringBuilder query_builder = new StringBuilder();
                var bound_name_list = new List<string>();
                var bound_param_list = new List<IGraphValue>();
                // The entity part binds its IDs through bound_name_list and bound_param_list,
                // which the helper appends to in step with the query text.
                if (!entity_typesAndOIDs.IsEmpty())
                {
                    queryHelper.AppendQueryUsingTypeAndIDs(query_builder, entityWithIDs,
                        true, "x", "RETURN x",
                        bound_name_list, bound_param_list);
                }

                // The relationship part is built in its own builder and lists, so it can be added
                // after the entity part with a separator.
                if (!relationship_typesAndOIDs.IsEmpty())
                {
                    StringBuilder relationship_query_builder = new StringBuilder();
                    var relationship_bound_name_list = new List<string>();
                    var relationship_bound_param_list = new List<IGraphValue>();
                    queryHelper.AppendQueryUsingTypeAndIDs(relationship_query_builder, relationshipWithIDs, false,
                        "x", "RETURN x",
                        relationship_bound_name_list, relationship_bound_param_list);
                    // UNION ALL joins the two parts only when both produced text. Bound names and
                    // parameters are then concatenated in the same order as the text parts.
                    if (query_builder.Length != 0 && relationship_query_builder.Length != 0)
                        query_builder.Append(" UNION ALL ");
                    if (relationship_query_builder.Length != 0)
                    {
                        query_builder.Append(relationship_query_builder);
                        bound_name_list.AddRange(relationship_bound_name_list);
                        bound_param_list.AddRange(relationship_bound_param_list);
                    }
                }

                var final_query_text = query_builder.ToString();
                // Recorded with the bound values and provenance behavior, so DoRefreshQuery can
                // resend exactly this query.
                _queryIssuedDetails = new QueryDetails_CustomWithBoundParams
                {
                    queryText = final_query_text, boundNames = bound_name_list,
                    boundParams = bound_param_list,
                    provenanceBehavior = provenance_typesAndOIDs != null && provenance_typesAndOIDs.Any() ?
                        esriProvenanceBehavior.esriProvenanceInclude : esriProvenanceBehavior.esriProvenanceExclude
                };
                // Row selection mode follows the shape of the built text, just as for a user's
                // custom query.
                QueryResultsMgr.RowSelectionMode =
                    KnowledgeGraphModule.KnowledgeGraphQueryService.QueryHasOneColumnOfNamedObjects(
                        final_query_text);
                // Provenance records are included only when provenance IDs were passed; otherwise
                // they are excluded.
                queryHelper.SendDirectQuery(
                    final_query_text,
                    QueryHelper.QueryType.DirectQuery, true,
                    bound_name_list, bound_param_list,
                    provenance_typesAndOIDs != null && provenance_typesAndOIDs.Any() ?
                        esriProvenanceBehavior.esriProvenanceInclude : esriProvenanceBehavior.esriProvenanceExclude);
            }

            // Called even when no helper is available, so the loading indicator matches the
            // cleared state.
            _parent.UpdateIsLoading();
        }

        #region Commands -- RefreshQueryCmd, CancelQueryCmd

        /// <summary>
        /// Created lazily on first access, and the same instance is returned on every later access.
        /// </summary>
        public ICommand RefreshQueryCmd
        {
            get
            {
                // The command refreshes with no pre-query action, so the normal query limit
                // applies.
                if (_refreshQueryCmd == null)
                    _refreshQueryCmd = new RelayCommand(() => DoRefreshQuery(null),
                        true);

                return _refreshQueryCmd;
            }
        }

        /// <summary>
        /// Refresh the current query and calls preQuery before issuing the query to the knowledge graph, if not null.
        /// </summary>
        /// <param name="preQuery">
        /// Action invoked before the query is issued; when set, the query limit is not applied.
        /// </param>
        internal async void DoRefreshQuery(Action preQuery)
        {
            // update data source connection state
            if (_parent?.TocContent != null)
            {
                // The data model is looked up on the background queue. A null data model marks the
                // TOC's service as broken before the refresh is attempted.
                _parent.TocContent.IsServiceBroken =
                    await QueuedTask.Run(() =>
                        DataModelHelper.GetDataModel(_parent.DataConnection) == null);
            }

            _isContextualSearch = false;
            _parent.ShowSearchInfo = _isContextualSearch;

            // need to look up the TOC selected query (if any) for a manual refresh
            var saveQueryIssuedDetails = _queryIssuedDetails;
            // PrepareForNewQuery resets _queryIssuedDetails, so the saved value is put back right
            // after to know what to replay.
            PrepareForNewQuery();
            _queryIssuedDetails = saveQueryIssuedDetails;

            //Issue the query with the original query limit.
            //The pseudoQueryLimit already accounts for the updated original query limit.
            preQuery?.Invoke();
            // Runs after the pre-query action, so whatever the action changes is in place when the
            // queries are built. Every query that uses doQueryLimit gets -1 in place of the
            // manager's limit when an action was given.
            var doQueryLimit = preQuery == null;

            // The whole replay runs as one pending batch, released in finally on every path.
            _queryHelper.SetQueryBatchProcessingPending(true);
            _parent.UpdateIsLoading();

            try
            {
                // Each recorded query kind is rebuilt from its stored details. A null or unknown
                // record shows the "could not refresh" message.
                switch (_queryIssuedDetails)
                {
                    // A TOC record replays each flag and each recorded type. Type names removed by
                    // RefreshNamedObjects after a schema change are no longer present here.
                    case QueryDetails_TOC queryDetails:
                        if (queryDetails.allEntities)
                            _queryHelper.GetAllEntitiesInstances(null,
                                doQueryLimit ? QueryResultsMgr.QueryLimit : -1);
                        if (queryDetails.allRelationships)
                            _queryHelper.GetAllRelationshipInstances(null,
                                doQueryLimit ? QueryResultsMgr.QueryLimit : -1);
                        if (queryDetails.provenanceSource)
                            _queryHelper.GetAllProvenanceRecords(doQueryLimit ? QueryResultsMgr.QueryLimit : -1);
                        // The grouped provenance query uses the stored group property names.
                        if (queryDetails.provenanceGroup)
                            _queryHelper.GetAllProvenanceGroupedByProperty(queryDetails.provenanceGroups,
                                QueryResultsMgr.QueryLimit);
                        // The domain holder is used only when exactly one type name is recorded,
                        // which matches the single-type rule used when the query was first issued.
                        foreach (var typeName in queryDetails.entityTypeNames)
                        {
                            var domainDataHolder =
                                GetDomainDataHolderForSimpleDisplayExpressionProperty(
                                    queryDetails.entityTypeNames.Count == 1, typeName);
                            _queryHelper.GetInstancesByEntityTypeName(
                                typeName, doQueryLimit ? QueryResultsMgr.QueryLimit : -1,
                                QueryResultsMgr.ColumnSortInfos,
                                QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression
                                    ? QueryResultsMgr.SortProperty
                                    : null, domainDataHolder);
                        }

                        foreach (var typeName in queryDetails.relationshipTypeNames)
                        {
                            var domainDataHolder =
                                GetDomainDataHolderForSimpleDisplayExpressionProperty(
                                    queryDetails.relationshipTypeNames.Count == 1,
                                    typeName);
                            _queryHelper.GetInstancesByRelationshipTypeName(
                                typeName, doQueryLimit ? QueryResultsMgr.QueryLimit : -1,
                                QueryResultsMgr.ColumnSortInfos,
                                QueryResultsMgr.SelectedTypeHasSimpleDisplayExpression
                                    ? QueryResultsMgr.SortProperty
                                    : null, domainDataHolder);
                        }

                        break;

                    // Custom queries are resent from their stored definition.
                    case QueryDetails_Custom queryDetails:
                        _queryHelper.SendDirectQuery(queryDetails.queryDefinition,
                            QueryHelper.QueryType.DirectQuery, false);
                        break;

                    // Bound-parameter queries are resent with their stored text, names, parameters
                    // and provenance behavior.
                    case QueryDetails_CustomWithBoundParams queryDetails:
                        _queryHelper?.SendDirectQuery(
                            queryDetails.queryText,
                            QueryHelper.QueryType.DirectQuery, true,
                            queryDetails.boundNames, queryDetails.boundParams,
                            queryDetails.provenanceBehavior);
                        break;

                    // The stored definition is restored to _searchDef before the search runs
                    // again, because a newer search may have replaced it.
                    case QueryDetails_Search queryDetails:
                        _searchDef = queryDetails.searchDefinition;
                        ExecuteSearchOnCachedSearchDef(doQueryLimit);
                        break;

                    // The copy of the ID lists made when the record was created is what gets
                    // re-queried.
                    case QueryDetails_NewItems queryDetails:
                        _queryHelper.GetAllNewlyAddedEntities(queryDetails.newItems,
                            doQueryLimit ? QueryResultsMgr.QueryLimit : -1);
                        break;

                    // The provenance selection is re-queried from the stored dictionaries, and
                    // OnQueryDone selects the matching provenance again.
                    case QueryDetails_Provenance_SelectInstance queryDetails:
                        _queryHelper.SetQueryBatchProcessingPending(true);
                        if (queryDetails._entityInstancesWithProvenanceToBeSelected?.Any() == true)
                        {
                            _queryHelper.GetEntityInstancesPropertiesAndSelectProvenance(
                                queryDetails._entityInstancesWithProvenanceToBeSelected);
                        }

                        if (queryDetails._relationshipInstancesWithProvenanceToBeSelected?.Any() == true)
                        {
                            _queryHelper.GetRelationshipInstancesPropertiesAndSelectProvenance(
                                queryDetails._relationshipInstancesWithProvenanceToBeSelected);
                        }

                        _queryHelper.SetQueryBatchProcessingPending(false);
                        break;

                    // The provenance source query is resent from its stored parameters.
                    case QueryDetails_Provenance_SelectSource queryDetails:
                        _queryHelper.SetQueryBatchProcessingPending(true);
                        _queryHelper.GetSelectedProvenanceSourcesWithCount(queryDetails.queryParams);
                        _queryHelper.SetQueryBatchProcessingPending(false);
                        break;

                    // Reached when nothing was recorded, for example after a document reference
                    // selection, which records no details.
                    default:
                        PaneMessageControlMgr.ShowPaneMessage(Resources.CouldNotRefreshQuery,
                            MessageType.Information, true);
                        break;
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Releases the batch and refreshes loading state on every path, including
                // swallowed exceptions.
                _queryHelper.SetQueryBatchProcessingPending(false);
                _parent.UpdateIsLoading();
            }
        }

        /// <summary>
        /// Created lazily. DoCancelQuery is the action, and CanCancelQueryCmd is the availability
        /// check.
        /// </summary>
        public ICommand CancelQueryCmd
        {
            get
            {
                if (_cancelQueryCmd == null)
                    _cancelQueryCmd =
                        new RelayCommand(DoCancelQuery, CanCancelQueryCmd, true, true);

                return _cancelQueryCmd;
            }
        }

        /// <summary>
        /// Cancel is always available; cancelling when nothing runs has no effect on results here.
        /// </summary>
        private bool CanCancelQueryCmd()
        {
            return true;
        }

        /// <summary>
        /// Cancels every outstanding query. Rows that are still arriving are dropped by the
        /// cancelled check in OnQueryCallback.
        /// </summary>
        private void DoCancelQuery()
        {
            _queryHelper.CancelAllQueries();
        }

        #endregion Commands -- RefreshQueryCmd, CancelQueryCmd

        #region Public Properties

        /// <summary>
        /// Loading state is read from the helper rather than kept in a field.
        /// </summary>
        public bool IsLoading => _queryHelper.IsBusy();

        /// <summary>
        /// Setting a new manager moves the PropertyChanged and RefreshQueryRequested handlers from
        /// the old manager to the new one. Handlers are only moved when SetProperty reports a real
        /// change, so assigning the same manager does nothing.
        /// </summary>
        public QueryResultsManager QueryResultsMgr
        {
            get => _queryResultsMgr;
            set
            {
                var oldValue = _queryResultsMgr;
                if (SetProperty(ref _queryResultsMgr, value,
                        nameof(QueryResultsMgr)))
                {
                    if (oldValue != null)
                    {
                        oldValue.PropertyChanged -= QueryResultsMgr_PropertyChanged;
                        oldValue.RefreshQueryRequested -= QueryResultsMgr_RefreshQueryRequested;
                    }

                    if (_queryResultsMgr != null)
                    {
                        _queryResultsMgr.PropertyChanged += QueryResultsMgr_PropertyChanged;
                        _queryResultsMgr.RefreshQueryRequested += QueryResultsMgr_RefreshQueryRequested;
                    }
                }
            }
        }

        /// <summary>
        /// In test mode, subscriptions can be restored after Closed or Dispose removed them; the
        /// _hookedEvents guard prevents duplicates.
        /// </summary>
        internal void EnableEventsTestHelper()
        {
            if (FrameworkApplication.TestMode)
            {
                EventSubscription(true);
            }
        }

        /// <summary>
        /// The manager asks for a refresh, for example after changing the limit, and may pass an
        /// action to run first; that action turns off the query limit for the replay.
        /// </summary>
        private void QueryResultsMgr_RefreshQueryRequested(object sender,
            QueryResultsManager.RefreshQueryEventArgs e)
        {
            DoRefreshQuery(e?.PreQueryAction);
        }

        /// <summary>
        /// Keeps the pane states and the parent's view selection in step with the manager's
        /// selected items. Only SelectedItems changes are handled.
        /// </summary>
        void QueryResultsMgr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty or null selection turns off delete and clear-selection and sets the
            // parent's selection to null.
            if ("SelectedItems" == e.PropertyName)
            {
                // update canClearSelection state
                if (QueryResultsMgr.SelectedItems == null ||
                    QueryResultsMgr.SelectedItems.Count == 0)
                {
                    FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(
                        CanDeleteInstancesState);
                    FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(
                        CanClearSelectionIvState);
                    // Later code reads null as "nothing selected".
                    _parent.SelectedItemsInView = null;
                }
                else
                {
                    // For output that will trigger the KG Details pane getting updated
                    if (QueryResultsMgr.SelectedItems.Any(x => x is QueryResultValue_NamedObject))
                    {
                        FrameworkApplication.Panes?.ActivePane?.State?.Activate(
                            CanDeleteInstancesState);
                    }
                    else
                    {
                        FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(
                            CanDeleteInstancesState);
                    }

                    FrameworkApplication.Panes?.ActivePane?.State?.Activate(
                        CanClearSelectionIvState);
                    // The parent gets a snapshot list, so later changes to the manager's
                    // collection do not change it.
                    _parent.SelectedItemsInView = QueryResultsMgr.SelectedItems.ToList();
                }

                // The same "only provenance records" check is applied to two state IDs, and the
                // provenance-source-only state is also updated, before the parent is notified.
                QueryResultsMgr.SetSelectionContainsOnlyProvenanceRecordsRelatedState(
                    SelectionContainsOnlyProvenanceRecordsState);
                QueryResultsMgr.SetSelectionContainsOnlyProvenanceRecordsRelatedState(
                    IvSelectionContainsOnlyProvenanceRecordsState);
                QueryResultsMgr.SetSelectionContainsOnlyProvenanceSourceRowsState(
                    SelectionContainsOnlyProvenanceSourceRowsState);
                // The parent is notified last, after the pane states reflect the new selection.
                _parent.InvokeSelectedItemsInViewChanged(QueryResultsMgr);
            }
        }

        #endregion Public Properties

        #region IKnowledgeGraphQueryCallback Members

        /// <summary>
        /// Callback for each row of results returned for a query.
        /// </summary>
        /// <param name="queryID">
        /// ID of the query for which this result is intended.
        /// </param>
        /// <param name="pGraphRow">
        /// A row of results.
        /// </param>
        void IKnowledgeGraphQueryCallback.OnQueryCallback(int queryID,
            IGraphRow pGraphRow)
        {
            // Exceptions are only traced, so one bad row cannot stop the engine from delivering
            // the rest.
            try
            {
                // The row is handled under the same lock as PrepareForNewQuery, so a row cannot be
                // added after its query was cancelled and the results were cleared.
                lock (_cancellingQueryLock)
                {
                    // Rows from cancelled queries are dropped here, since the engine can still
                    // deliver rows after a cancel request.
                    if (_queryHelper.IsQueryCancelled(queryID))
                    {
                        return;
                    }

                    // The reference object stored for the query ID decides routing: a list whose
                    // first element is a QueryType with optional parameters after it, a
                    // SearchType, a bare QueryType, or anything else, which is added as a plain
                    // result.
                    var qp = _queryHelper.GetQueryRefObj(queryID);
                    if (qp is List<object>)
                    {
                        var resultsType = (List<object>)qp;
                        // The type check on the first element comes before the cast; an empty list
                        // would throw here and end in the trace handler.
                        if (resultsType[0] is QueryHelper.QueryType)
                        {
                            var queryType = (QueryHelper.QueryType)resultsType[0];
                            switch (queryType)
                            {
                                // Instance property, new relationship, provenance selection and
                                // document reference queries all add their rows as regular
                                // results.
                                case QueryHelper.QueryType.GetEntityInstancesProperties:
                                case QueryHelper.QueryType.GetRelationshipInstancesProperties:
                                case QueryHelper.QueryType.GetNewlyAddedRelationship:
                                case QueryHelper.QueryType.GetEntityInstancesPropertiesAndSelectProvenance:
                                case QueryHelper.QueryType.GetRelationshipInstancesPropertiesAndSelectProvenance:
                                case QueryHelper.QueryType.SelectEntityOrRelationshipFromDocumentRef:
                                    AddQueryResult(queryID, pGraphRow);
                                    break;

                                // Refresh rows replace the values of existing results instead of
                                // appending new rows.
                                case QueryHelper.QueryType.RefreshList:
                                    QueryResultsMgr.UpdateQueryResult(pGraphRow);
                                    break;

                                case QueryHelper.QueryType.GetAllProvenanceRecords:
                                    AddQueryResult(queryID, pGraphRow);
                                    break;

                                // Grouped provenance rows need the group property names stored at
                                // index 1; without them the row is skipped.
                                case QueryHelper.QueryType.GetAllProvenanceGroupedByProperty:
                                    var propertyNames = resultsType[1] as List<string>;

                                    if (propertyNames == null)
                                        break;

                                    AddqueryResultAsProvenanceGroupedResult(queryID, pGraphRow,
                                        propertyNames);
                                    break;

                                // Source-with-count rows are checked for the expected two-element
                                // reference object. They are then grouped by the data model's
                                // provenance source and source type property names.
                                case QueryHelper.QueryType.GetSelectedProvenanceSourcesWithCount:
                                    if (resultsType.Count != 2 ||
                                        resultsType[1] is not List<Tuple<string, string, QueryResultValue_NamedObject>>)
                                        break;

                                    // The property names are read from the connection's data model
                                    // for each row, not from the reference object.
                                    var sourcePropertyName =
                                        DataModelHelper.GetProvenancePropertyName(_queryHelper.DataConnection,
                                            ProvenancePropertyNameEnum.Source);
                                    var sourceTypePropertyName =
                                        DataModelHelper.GetProvenancePropertyName(
                                            _queryHelper.DataConnection,
                                            ProvenancePropertyNameEnum.SourceType);

                                    var propertyNamesForGroup = new List<string>
                                    {
                                        sourcePropertyName, sourceTypePropertyName
                                    };
                                    AddqueryResultAsProvenanceGroupedResult(queryID, pGraphRow,
                                        propertyNamesForGroup);
                                    break;

                                // Document entity rows do not become list rows. Each one is cached
                                // by ID so that UpdateDocumentNameAndIconInResultsList can apply
                                // document names and icons when the query is done.
                                case QueryHelper.QueryType.GetDocumentEntities:
                                    if (pGraphRow[0] is not IGraphEntityValue
                                        graphEntityValue)
                                        break;

                                    // Existing document instances are reused where
                                    // GetOrCreateInstance finds them, and their properties are
                                    // refreshed from the row.
                                    var document =
                                        QueryResultValue_EntityDocument.GetOrCreateInstance(
                                            graphEntityValue, null, QueryResultsMgr);
                                    document.UpdateDocumentProperties(graphEntityValue);

                                    // Assigning by ID means a document returned twice keeps the
                                    // last row's value.
                                    lock (_documentID_DisplayName_lock)
                                    {
                                        // every doc display name is identified by `ID` so no worries about `Type` in the results.
                                        _documentID_DisplayName[graphEntityValue.ID] = document;
                                    }

                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                    else if (qp is QueryHelper.SearchType)
                    {
                        // The main search stage adds result rows; any other search type is the
                        // context stage, and its rows add context to existing results.
                        var searchType = (QueryHelper.SearchType)qp;
                        if (searchType == QueryHelper.SearchType.Search)
                            AddQueryResult(queryID, pGraphRow);
                        else
                            AddQueryContext(queryID, pGraphRow);
                    }
                    else if (qp is QueryHelper.QueryType)
                    {
                        // For the property-search fallback, each row is also scanned for the
                        // search text to build pseudo context from its first value.
                        var queryType = (QueryHelper.QueryType)qp;
                        if (queryType == QueryHelper.QueryType.SearchAllPropertiesByQuery)
                        {
                            AddQueryResult(queryID, pGraphRow);
                            CreatePseudoSearchContext(pGraphRow[0] as IGraphValue);
                        }
                        else
                            AddQueryResult(queryID, pGraphRow);
                    }
                    else
                    {
                        // Reference objects of any other shape are treated as plain result rows.
                        AddQueryResult(queryID, pGraphRow);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are written to the trace output only; the query keeps running.
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// When the manager does not accept a grouped row, the query is cancelled and a search's
        /// end handling is run, just as in AddQueryResult.
        /// </summary>
        private void AddqueryResultAsProvenanceGroupedResult(int queryID, IGraphRow pGraphRow, List<string> propertyNames)
        {
            if (!QueryResultsMgr.AddQueryResultAsProvenanceGroupedRows(pGraphRow, propertyNames,
                    _parent.ShowDomainCodeDescription))
            {
                var qp = _queryHelper.GetQueryRefObj(queryID);
                _queryHelper.CancelQuery(queryID);
                CheckForEndOfSearchQuery(qp);
            }
        }

        /// <summary>
        /// The manager reports false when it does not take the row. The query is then cancelled so
        /// no more rows arrive, and CheckForEndOfSearchQuery chains the context stage as if the
        /// search had ended.
        /// </summary>
        private void AddQueryResult(int queryID, IGraphRow pGraphRow)
        {
            // The reference object is read before CancelQuery, so it is still available when the
            // search end check runs.
            if (!QueryResultsMgr.AddQueryResult(pGraphRow))
            {
                var qp = _queryHelper.GetQueryRefObj(queryID);
                _queryHelper.CancelQuery(queryID);
                CheckForEndOfSearchQuery(qp);
            }
        }

        /// <summary>
        /// Drives the two-stage contextual search. When the main Search query ends in contextual
        /// mode, the context query over the results is started. When the context query ends,
        /// contextual mode is turned off. Queries that are not searches are ignored.
        /// </summary>
        private void CheckForEndOfSearchQuery(object qp)
        {
            var isSearch = qp is QueryHelper.SearchType;
            if (isSearch)
            {
                var searchType = (QueryHelper.SearchType)qp;
                // Outside contextual mode, a search ending starts no context query.
                if (_isContextualSearch)
                {
                    if (searchType == QueryHelper.SearchType.Search)
                    {
                        GetContextOnResults();
                    }
                    else
                        _isContextualSearch = false;
                }
            }
        }

        /// <summary>
        /// When the manager does not accept context, the context query is cancelled without any
        /// search end handling.
        /// </summary>
        private void AddQueryContext(int queryID, IGraphRow pGraphRow)
        {
            if (!QueryResultsMgr.AddQueryContext(pGraphRow))
                _queryHelper.CancelQuery(queryID);
        }

        /// <summary>
        /// Callback for the query completion.
        /// </summary>
        /// <param name="queryID">
        /// ID of the query for which this result is intended.
        /// </param>
        /// <param name="wasCancelled">
        /// States whether the query was cancelled.
        /// </param>
        async void IKnowledgeGraphQueryCallback.OnQueryDone(int queryID, bool wasCancelled)
        {
            // The reference object is read before PopQuery removes the query, so the completion
            // work below can still use it.
            var qp = _queryHelper.GetQueryRefObj(queryID);
            _queryHelper.PopQuery(queryID);

            // While other queries are still running, nothing more is done. The completion work
            // below therefore runs once per batch, after the last query.
            if (_queryHelper.IsBusy())
            {
                return;
            }

            // The parent hears about completed data before selection and result notifications are
            // raised.
            _parent.DataUpdateCompleted();

            // New-results notification is raised only when nothing is selected, so an existing
            // selection is not disturbed.
            if (QueryResultsMgr.SelectedItems == null || QueryResultsMgr.SelectedItems.Count == 0)
                QueryResultsMgr.InvokeNewResultsAdded();

            // Latches availability; the setter ignores false.
            QueryResultsAvailable = true;
            _parent.UpdateIsLoading();

            // With results, the info panel is hidden. With none, the progress spinner stops and
            // the info panel shows the no-results message.
            if (QueryResultsMgr.ResultsCollection.Count > 0)
            {
                _parent.ShowInfoPanel = false;
            }
            else
            {
                _parent.ShowInfoPanelProgress = false;
                _parent.InfoPanelMessage = Resources.Kgv_SearchReturnedNoResultsMessage;
            }

            // Completion behavior depends on the last query's type, stored at index 0 of its list
            // reference object.
            if (qp is List<object> qpList && qpList.Count > 0)
            {
                if (qpList[0] is QueryHelper.QueryType)
                {
                    // perform any completion behaviour for query types
                    switch ((QueryHelper.QueryType)qpList[0])
                    {
                        // These provenance queries need no completion step.
                        case QueryHelper.QueryType.GetAllProvenanceRecords:
                        case QueryHelper.QueryType.GetAllProvenanceRelatedToPropertyValue:
                        case QueryHelper.QueryType.GetProvenanceFromIds:
                            break;

                        // After provenance selection queries, the selected instance's provenance
                        // record is found by type and ID and shown in the details pane. Nothing
                        // happens unless the first selected item is a named object whose type is
                        // in the stored dictionary.
                        case QueryHelper.QueryType.GetEntityInstancesPropertiesAndSelectProvenance:
                        case QueryHelper.QueryType.GetRelationshipInstancesPropertiesAndSelectProvenance:
                            if (qpList.Count < 2 ||
                                qpList[1] is not
                                    Dictionary<string, List<Tuple<QueryResultValue_NamedObject,
                                        QueryResultValue_NamedObject>>>
                                    instancesWithProvenanceToBeSelected)
                            {
                                break;
                            }

                            if (QueryResultsMgr?.SelectedItems?.FirstOrDefault() is not
                                    QueryResultValue_NamedObject selectedInstance ||
                                instancesWithProvenanceToBeSelected.ContainsKey(selectedInstance.Type) == false)
                            {
                                break;
                            }

                            // Find returns null when no entry matches the ID, and the
                            // null-conditional then passes null as the provenance record.
                            QueryResultValue_NamedObject correspondingProvenanceRecord =
                                instancesWithProvenanceToBeSelected[selectedInstance.Type]
                                    .Find(x => x.Item1.ID.Equals(selectedInstance.ID))?.Item2;
                            // The panel header index is set before the provenance page receives
                            // the record.
                            _parent.DetailsContent.SelectedPanelHeaderIndex = 6;
                            _parent.DetailsContent.ProvenanceDetailsPage
                                .SetSelectedProvenanceFromSource(correspondingProvenanceRecord);

                            break;

                        // After a provenance source query, document names and icons are requested,
                        // and the selected source's named object is shown in the source details
                        // page. This happens only if the first selected row is a provenance source
                        // that matches one of the stored parameters.
                        case QueryHelper.QueryType.GetSelectedProvenanceSourcesWithCount:
                            if (qpList.Count < 2 ||
                                qpList[1] is not
                                    List<Tuple<string, string, QueryResultValue_NamedObject>> selectedSources)
                            {
                                break;
                            }
                            else if (QueryResultsMgr?.SelectedItems?.FirstOrDefault() == null)
                            {
                                break;
                            }

                            QueryResultValue_SelectableObject selectableObject =
                                QueryResultsMgr.SelectedItems.FirstOrDefault();
                            // A source matches only when both its Source and its SourceTypeValue
                            // equal a stored tuple's first and second items.
                            if (!(selectableObject is QueryResultValue_SelectableProvenanceSource ps &&
                                  selectedSources.Any(x => x.Item1.Equals(ps.Source) &&
                                                           x.Item2.Equals(ps.SourceTypeValue))))
                            {
                                break;
                            }

                            // Starts a separate document entities query; its completion then
                            // applies names and icons to the list.
                            GetDocumentIconAndNameForProvenanceSource();

                            // The match was confirmed just above, so Find returns a real tuple
                            // here.
                            QueryResultValue_NamedObject selectedSourceObject =
                                selectedSources.Find(x =>
                                    x.Item1.Equals(ps.Source) &&
                                    x.Item2.Equals(ps.SourceTypeValue)).Item3;
                            _parent.DetailsContent.ProvenanceSourceDetailsPage.SetSelectedSource(
                                selectedSourceObject);
                            break;

                        // Grouped provenance results request document names and icons only when
                        // grouping used more than one property name; with one or none, nothing is
                        // requested.
                        case QueryHelper.QueryType.GetAllProvenanceGroupedByProperty:
                            if (qpList.Count != 2)
                                break;
                            else if (qpList[1] is not
                                     List<string> propertyNames)
                            {
                                break;
                            }
                            else if (propertyNames.Count <= 1)
                            {
                                break;
                            }

                            GetDocumentIconAndNameForProvenanceSource();
                            break;

                        // Completes the chain started by
                        // GetDocumentIconAndNameForProvenanceSource: the cached documents are now
                        // applied to the list rows.
                        case QueryHelper.QueryType.GetDocumentEntities:
                            UpdateDocumentNameAndIconInResultsList();
                            break;

                        // For document reference selections, the reference object has three
                        // elements, and the dictionary sits at index 1. The property that
                        // referenced the selected instance is highlighted in the properties page.
                        case QueryHelper.QueryType.SelectEntityOrRelationshipFromDocumentRef:
                            if (qpList.Count == 3)
                            {
                                if (qpList[1] is Dictionary<string,
                                            List<(object id, string propertyName, QueryResultValue_NamedObject
                                                provenance)>>
                                        entityOrRelationship_idsWithPropNameAndProvenance)
                                {
                                    if (QueryResultsMgr?.SelectedItems?.FirstOrDefault() != null)
                                    {
                                        // The type must be a key of the dictionary before the
                                        // lookup. Find then takes the first entry whose ID equals
                                        // the selected ID.
                                        if (QueryResultsMgr.SelectedItems?.FirstOrDefault() is QueryResultValue_NamedObject selected)
                                        {
                                            if (entityOrRelationship_idsWithPropNameAndProvenance.ContainsKey(
                                                    selected.Type) && selected != null)
                                            {
                                                // application of a bug workaround: multiple provenance source documents will
                                                // have the same attribute id/value if documents are copied and their attribute referencers are retained
                                                var propertyName =
                                                    entityOrRelationship_idsWithPropNameAndProvenance[selected.Type]
                                                        .Find(i => (i.id as object).Equals(selected.ID)).propertyName;

                                                // The property name is passed before the panel is
                                                // switched, so the properties page already shows it
                                                // when it appears.
                                                _parent.DetailsContent.PropertiesDetailsPage
                                                    .SetSelectedPropertiesFromProvenance(propertyName);
                                                // The panel index is changed on the UI dispatcher,
                                                // since this completion can run off the UI thread.
                                                Application.Current.Dispatcher.Invoke(() =>
                                                {
                                                    _parent.DetailsContent.SelectedPanelHeaderIndex = 3;
                                                });
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        default:
                            break;
                    }
                }
            }

            // The select-all state is awaited only when the current selection affects the ribbon.
            if (QueryResultsMgr.SelectionAffectsRibbon)
            {
                await QueryResultsMgr.UpdateSelectAllState();
            }

            // Query completion also ends a search stage, which starts or ends the contextual
            // chain.
            CheckForEndOfSearchQuery(qp);
        }

        /// <summary>
        /// Copies cached document display names and icons onto the document-type provenance source
        /// values in the results. It also replaces the details view name when that name is a cached
        /// document ID. Rows whose source has no cached document keep their values.
        /// </summary>
        private void UpdateDocumentNameAndIconInResultsList()
        {
            if (QueryResultsMgr.ResultsCollection.Count > 0)
            {
                foreach (var row in QueryResultsMgr.ResultsCollection)
                {
                    foreach (var val in row.Values)
                    {
                        // Only provenance sources of type Document have an entry in the cache.
                        if (val is QueryResultValue_SelectableProvenanceSource provenanceSource)
                        {
                            if (provenanceSource.SourceType == ProvenanceSourceType.Document)
                            {
                                // The lock is taken per value, so row callbacks that write the
                                // cache are not blocked for the whole scan.
                                lock (_documentID_DisplayName_lock)
                                {
                                    if (_documentID_DisplayName.TryGetValue(provenanceSource.Source,
                                            out var doc))
                                    {
                                        provenanceSource.ProvenanceSourceDocumentName =
                                            doc.DisplayExpressionValue;
                                        provenanceSource.DisplayIcon = doc.DisplayIcon;
                                    }
                                }
                            }
                        }
                    }
                }

                // update the details view name with the document name if it's available
                lock (_documentID_DisplayName_lock)
                {
                    // The details view name is used as a document ID lookup key; when it matches,
                    // the name is replaced by the document's display value.
                    if (!string.IsNullOrEmpty(_parent.DetailsContent.DetailsViewName) &&
                        _documentID_DisplayName.TryGetValue(_parent.DetailsContent.DetailsViewName,
                            out var doc))
                    {
                        _parent.DetailsContent.DetailsViewName = doc.DisplayExpressionValue;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the distinct document IDs of document-type provenance sources in the results
        /// and queries those documents without a limit. Their rows fill the cache through
        /// OnQueryCallback, and the completion updates the list.
        /// </summary>
        private void GetDocumentIconAndNameForProvenanceSource()
        {
            if (QueryResultsMgr.ResultsCollection.Count > 0)
            {
                // A fresh cache is started for each request, so documents from an earlier result
                // set do not stay.
                _documentID_DisplayName = new Dictionary<object, QueryResultValue_EntityDocument>();
                var docIds = new HashSet<object>();

                // The results are snapshotted with ToList before scanning.
                foreach (var row in QueryResultsMgr.ResultsCollection.ToList())
                {
                    foreach (var val in row.Values)
                    {
                        if (val is QueryResultValue_SelectableProvenanceSource provenanceSource)
                        {
                            if (provenanceSource.SourceType == ProvenanceSourceType.Document)
                            {
                                docIds.Add(provenanceSource.Source);
                            }
                        }
                    }
                }

                if (docIds != null && docIds.Any())
                {
                    // -1 is passed as the limit; nothing is queried when no document sources are
                    // present.
                    _queryHelper.GetDocumentEntities(docIds.ToList(), -1);
                }
            }
        }

        /// <summary>
        /// Starts the context stage of a contextual search. It collects the ID text of the first
        /// named object in each result row and searches the same text limited to those IDs. The ID
        /// count is passed as the limit, and the search scope comes from the parent.
        /// </summary>
        private void GetContextOnResults()
        {
            var objectIds = new List<string>();
            foreach (var row in QueryResultsMgr.ResultsCollection)
            {
                // Rows without a named object add no ID.
                var objects = row.Values.FirstOrDefault(val => val is QueryResultValue_NamedObject);
                if (objects is QueryResultValue_NamedObject qrvno)
                {
                    objectIds.Add((qrvno.ID).ToString());
                }
            }

            var rawSearchText = _searchDef?.SearchString;
            if (!string.IsNullOrEmpty(rawSearchText))
            {
                rawSearchText = rawSearchText.VerifySearchTermEnhancement();
                // Skipped when the cached search text is null or empty, so no context query runs
                // and contextual mode stays on until another search ends.
                _queryHelper.SearchContext(rawSearchText,
                    GetSearchScopeAsSearchTarget(),
                    objectIds.Count, 0, null, objectIds.ToArray());
            }
        }

        /// <summary>
        /// Builds search context for the property-search fallback, which has no engine context
        /// stage. The names of the properties whose value text contains the search string, ignoring
        /// case, are recorded for the instance. For example, properties [name, city] with values
        /// [Alice Smith, Paris] and search "smith" record [name].
        /// </summary>
        private void CreatePseudoSearchContext(IGraphValue graphValue)
        {
            object instanceID = null;
            var properties = new List<string>();
            var values = new List<string>();
            var instIds = new List<Object>();

            try
            {
                // Despite their names, values receives the property names and instIds receives the
                // property values; the two lists are read by the same index.
                if (graphValue is IGraphEntityValue entityValue)
                {
                    entityValue.GetAll(out var inputProperties, out var inputValues);
                    values.AddRange(inputProperties.Cast<string>().ToList());
                    instIds.AddRange(inputValues.OfType<object>().ToList());
                    instanceID = entityValue.ID;
                }
                else if (graphValue is IGraphRelationshipValue relationshipValue)
                {
                    relationshipValue.GetAll(out var inputProperties, out var inputValues);
                    values.AddRange(inputProperties.Cast<string>().ToList());
                    instIds.AddRange(inputValues.OfType<object>().ToList());
                    instanceID = relationshipValue.ID;
                }

                // Null values are skipped by OfType before this loop, and empty value strings are
                // skipped here.
                for (var ix = 0; ix < instIds.Count; ix++)
                {
                    var p = values[ix];
                    var v = (instIds[ix]).ToString();
                    if (!string.IsNullOrEmpty(v))
                    {
                        if (v.Contains(_searchDef?.SearchString, StringComparison.OrdinalIgnoreCase))
                        {
                            properties.Add(p);
                        }
                    }
                }

                // Context is added only for entity or relationship values; any other value leaves
                // instanceID null and adds nothing.
                if (instanceID != null)
                    QueryResultsMgr.AddQueryContext(instanceID, properties);
            }
            catch (Exception e)
            {
                Trace.TraceError(@"GetPseudoSearchContext() exception -- " + e.Message);
            }
        }

        /// <summary>
        /// Maps the parent's search scope to the engine's search target. Any scope not listed falls
        /// back to entities.
        /// </summary>
        private esriGraphSearchTarget GetSearchScopeAsSearchTarget()
        {
            return _parent.SearchScope switch
            {
                InvestigationSearchScope.Entities => esriGraphSearchTarget.esriGraphSearchTargetEntities,
                InvestigationSearchScope.Relationships => esriGraphSearchTarget.esriGraphSearchTargetRelationships,
                InvestigationSearchScope.Both => esriGraphSearchTarget.esriGraphSearchTargetBoth,
                InvestigationSearchScope.Provenance => esriGraphSearchTarget.esriGraphSearchTargetProvenance,
                _ => esriGraphSearchTarget.esriGraphSearchTargetEntities
            };
        }
        #endregion IKnowledgeGraphQueryCallback Members

        #region IDisposable

        /// <summary>
        /// Once true, it stays true; the setter ignores false, so bindings can tell that at least
        /// one batch has completed.
        /// </summary>
        public bool QueryResultsAvailable
        {
            get => _queryResultsAvailable;
            private set
            {
                // Set to true and never change back to false
                if (value == true)
                    SetProperty(ref _queryResultsAvailable, value,
                        nameof(QueryResultsAvailable));
            }
        }

        /// <summary>
        /// Explicit disposal also suppresses the finalizer, which would otherwise run
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. Only explicit disposal unsubscribes
        /// events and disposes the results manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The finalizer path skips this, because managed objects may already be finalized
                // at that point.
                if (disposing)
                {
                    EventSubscription(false);

                    QueryResultsMgr?.Dispose();
                }

                _disposed = true;
            }
        }

        #endregion IDisposable

        /// <summary>
        /// Column headers from the engine are applied only for direct queries, whose reference
        /// object is not a list, when results are not in row selection mode. Named object and
        /// built-in queries keep the manager's own columns.
        /// </summary>
        public void OnQueryResultsColumns(int queryID, string[] colNames)
        {
            if (!(_queryHelper.GetQueryRefObj(queryID) is List<object>) && !QueryResultsMgr.RowSelectionMode)
                QueryResultsMgr.SetQueryResultsColumns(colNames);
        }

        /// <summary>
        /// Errors from cancelled queries are ignored, and so is error code -1 from document
        /// reference selections. Every other error, including one met while checking, is shown as a
        /// pane error of the code and message on two lines.
        /// </summary>
        public void OnQueryError(int queryID, long errorCode, string errorMessage)
        {
            // errors of cancelled queries and the -1 error of document reference selections are not reported
            try
            {
                // Uses the cancel lock, so an error is not reported for a query that is being
                // cancelled.
                lock (_cancellingQueryLock)
                {
                    if (_queryHelper.IsQueryCancelled(queryID))
                    {
                        return;
                    }

                    var qp = _queryHelper.GetQueryRefObj(queryID);
                    if (qp is List<object> resultsType)
                    {
                        var queryType = default(QueryHelper.QueryType);
                        if (resultsType[0] is QueryHelper.QueryType)
                        {
                            queryType = (QueryHelper.QueryType)resultsType[0];
                            // Only the document reference selection query skips error -1; other
                            // query types report it.
                            if (queryType == QueryHelper.QueryType.SelectEntityOrRelationshipFromDocumentRef &&
                                errorCode == -1)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            // The message text is the error code, a line break and the engine's message.
            PaneMessageControlMgr.ShowPaneMessage($"{errorCode}\n{errorMessage}", MessageType.Error, true);
        }

        /// <summary>
        /// Setting a new manager raises property change only when the value differs.
        /// </summary>
        public PaneMessageControlManager PaneMessageControlMgr
        {
            get => _paneMessageControlMgr;
            set => SetProperty(ref _paneMessageControlMgr, value, nameof(PaneMessageControlMgr));
        }

        #region Deploy event handlers

        /// <summary>
        /// Adds or removes every module, investigation and visibility handler as one group. The
        /// _hookedEvents guard makes each direction run at most once in a row, so the constructor,
        /// Closed, Dispose and the test helper can all call it safely.
        /// </summary>
        private void EventSubscription(bool subscribe)
        {
            if (subscribe)
            {
                // if already hooked then don't hook them again
                if (_hookedEvents)
                    return;

                // Framework event subscriptions pass false as their second argument each time, and
                // the same handlers are removed in the unsubscribe branch.
                InvestigationViewTocSelectionChangedEvent.Subscribe(
                    SelectedItemInTOCChangedEventHandler, false);
                KnowledgeGraphModule.DataModelUpdateEvent +=
                    KnowledgeGraphModule_DataModelUpdateEvent;
                KnowledgeGraphModule.DataUpdateEvent += KnowledgeGraphModule_DataUpdate;

                InvestigationExecuteQueryRequest.Subscribe(OnInvestigationExecuteQueryRequest, false);
                InvestigationExecuteSearchRequest.Subscribe(OnInvestigationExecuteSearchRequest, false);
                InvestigationEvent.Subscribe(OnInvestigationEvent, false);

                // The visibility handler runs refreshes that were deferred while the view was
                // hidden.
                _parent.IsVisibleChanged += Parent_IsVisibleChanged;
                _hookedEvents = true;
            }
            else
            {
                // if not already hooked then don't unhook
                if (_hookedEvents == false)
                    return;

                InvestigationViewTocSelectionChangedEvent.Unsubscribe(
                    SelectedItemInTOCChangedEventHandler);
                KnowledgeGraphModule.DataModelUpdateEvent -=
                    KnowledgeGraphModule_DataModelUpdateEvent;
                KnowledgeGraphModule.DataUpdateEvent -= KnowledgeGraphModule_DataUpdate;

                InvestigationExecuteQueryRequest.Unsubscribe(OnInvestigationExecuteQueryRequest);
                InvestigationExecuteSearchRequest.Unsubscribe(OnInvestigationExecuteSearchRequest);
                InvestigationEvent.Unsubscribe(OnInvestigationEvent);

                _parent.IsVisibleChanged -= Parent_IsVisibleChanged;
                _hookedEvents = false;
            }
        }

        /// <summary>
        /// Runs a deferred refresh when this view instance becomes visible. Other instances and
        /// hide events are ignored.
        /// </summary>
        private void Parent_IsVisibleChanged(object sender, IsVisibleChangedArgs e)
        {
            if (e.InstanceID != _parent.InstanceID || !e.IsVisible)
                return;

            if (_refreshOnVisible)
            {
                _refreshOnVisible = false;
                // UpdateResults runs on the background queue, which matches its worker-thread
                // requirement; the flag is cleared first so one deferral leads to one refresh.
                QueuedTask.Run(() => UpdateResults(), TaskCreationOptions.None);
            }
        }

        /// <summary>
        /// Handles investigation events for this investigation path: a data source change repoints
        /// the connections and refreshes, and a display expression change recomputes sort
        /// properties for the matching selected type.
        /// </summary>
        private async Task OnInvestigationEvent(InvestigationEventArgs arg)
        {
            if (!_parent.InvestigationCimPath.Equals(arg.InvestigationPath))
            {
                return;
            }

            switch (arg.InvestigationEventAction)
            {
                case InvestigationEventAction.SetDataSource:
                    // The event value must be a list of at least two items, and the new connection
                    // is taken from the first one.
                    if (arg.EventValue is List<object> list and { Count: >= 2 })
                    {
                        if (list[0] is CIMWorkspaceConnection newDataConnection)
                        {
                            // The manager and the helper are both repointed before the refresh
                            // replays the recorded query on the new source.
                            QueryResultsMgr.DataConnection = newDataConnection;
                            _queryHelper.DataConnection = newDataConnection;

                            // Replays through the command, so the service-broken check and the
                            // recorded query both run against the new connection.
                            RefreshQueryCmd.Execute(null);
                        }
                    }

                    break;

                // The update applies only to this instance, when exactly one TOC item is selected
                // and its display name matches the updated type, ignoring case.
                case InvestigationEventAction.DisplayExpressionUpdated:
                    if (string.Equals(arg.InvestigationPath, _parent.InvestigationCimPath))
                    {
                        if (arg.EventValue is Tuple<string, uint?> args)
                        {
                            var (updatedtypename, updatedInstanceID) = args;

                            if (updatedInstanceID.HasValue &&
                                updatedInstanceID.Value == _parent.InstanceID)
                            {
                                if (_parent?.SelectedItemInTOC?.Count == 1)
                                {
                                    var item = _parent.SelectedItemInTOC[0];
                                    if (item != null &&
                                        string.Equals(item.DisplayName, updatedtypename,
                                            StringComparison.OrdinalIgnoreCase))
                                    {
                                        // This uses the same single-type rule as OptimizeQuery:
                                        // exactly one item, and it is an entity or relationship.
                                        var isSingleTypeSelected = _parent.SelectedItemInTOC?.Count == 1 &&
                                            _parent.SelectedItemInTOC.All(s =>
                                                s.Dataset == KnowledgeGraphItemType.Entity ||
                                                s.Dataset == KnowledgeGraphItemType.Relationship);

                                        await UpdateSortPropertiesAsync(_parent.SelectedItemInTOC,
                                            isSingleTypeSelected);
                                    }
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Base type of the recorded-query records. DoRefreshQuery and data update handling switch
        /// on the concrete type.
        /// </summary>
        private class QueryDetails
        {
        }

        /// <summary>
        /// Records a TOC-driven query. Flags mark whole-folder, all-provenance or
        /// grouped-provenance queries, and the lists hold the type names queried one by one.
        /// </summary>
        private class QueryDetails_TOC : QueryDetails
        {
            /// <summary>
            /// Set for the all-provenance-records query. Together with provenanceGroup, data update
            /// handling uses it to show the refresh message instead of patching rows.
            /// </summary>
            internal bool provenanceSource;
            internal bool allEntities;
            internal bool allRelationships;
            internal bool provenanceGroup;
            /// <summary>
            /// Type name lists start empty, so callers can add to them and check IsEmpty without
            /// null checks.
            /// </summary>
            internal List<string> entityTypeNames = new();
            internal List<string> relationshipTypeNames = new();

            /// <summary>
            /// Property names used to group provenance, copied from the TOC node when the query was
            /// issued.
            /// </summary>
            internal List<string> provenanceGroups = new();
        }

        /// <summary>
        /// Records a saved or typed query definition for replay.
        /// </summary>
        private class QueryDetails_Custom : QueryDetails
        {
            internal CIMKnowledgeGraphQueryDefinition queryDefinition;
        }

        /// <summary>
        /// Records a query built from ID sets, with its bound names and parameters kept in the
        /// order that matches the text.
        /// </summary>
        private class QueryDetails_CustomWithBoundParams : QueryDetails
        {
            internal string queryText;
            internal List<string> boundNames;
            internal List<IGraphValue> boundParams;
            /// <summary>
            /// Defaults to excluding provenance; ShowEntitiesAndRelationships sets it to include
            /// when provenance IDs were passed.
            /// </summary>
            internal esriProvenanceBehavior provenanceBehavior = esriProvenanceBehavior.esriProvenanceExclude;
        }

        /// <summary>
        /// Records the search definition, which DoRefreshQuery puts back into _searchDef before
        /// searching again.
        /// </summary>
        private class QueryDetails_Search : QueryDetails
        {
            internal CIMKnowledgeGraphSearchDefinition searchDefinition;
        }

        /// <summary>
        /// Records newly added IDs. The constructor copies the dictionary and each ID list, so
        /// later changes to the caller's collections do not change a replay.
        /// </summary>
        private class QueryDetails_NewItems : QueryDetails
        {
            internal Dictionary<string, List<object>> newItems;

            internal QueryDetails_NewItems(Dictionary<string, List<object>> newItems)
            {
                this.newItems = newItems.ToDictionary(
                    kvp => kvp.Key,
                    kvp => new List<object>(kvp.Value));
            }
        }

        /// <summary>
        /// Records the provenance selection inputs by reference; the caller's dictionaries are
        /// stored, not copied.
        /// </summary>
        private class QueryDetails_Provenance_SelectInstance : QueryDetails
        {
            internal Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>
                _entityInstancesWithProvenanceToBeSelected;

            internal Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>
                _relationshipInstancesWithProvenanceToBeSelected;

            internal QueryDetails_Provenance_SelectInstance(
                Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>
                    entityInstancesWithProvenanceToBeSelected,
                Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>
                    relationshipInstancesWithProvenanceToBeSelected)
            {
                _entityInstancesWithProvenanceToBeSelected = entityInstancesWithProvenanceToBeSelected;
                _relationshipInstancesWithProvenanceToBeSelected =
                    relationshipInstancesWithProvenanceToBeSelected;
            }
        }

        /// <summary>
        /// Records the provenance source parameters by reference; the same list is used for replay
        /// and for matching the selected source in OnQueryDone.
        /// </summary>
        private class QueryDetails_Provenance_SelectSource : QueryDetails
        {
            internal List<Tuple<string, string, QueryResultValue_NamedObject>> queryParams;

            public QueryDetails_Provenance_SelectSource(
                List<Tuple<string, string, QueryResultValue_NamedObject>> queryParams)
            {
                this.queryParams = queryParams;
            }
        }

        #endregion Deploy event handlers
    }
}
