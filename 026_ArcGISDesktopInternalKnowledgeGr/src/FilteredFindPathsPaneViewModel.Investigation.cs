/*
 * Keeps the pane's lists of investigations and their find-paths configurations in step with
 * investigation events, and turns property filters into an OID-based filter expression.
 * OnInvestigationStateChanged changes _investigationInfos and _configurationInfos under
 * _configurationInfoLock, matching entries to the event's map by investigation CIM path, and sends
 * UI work such as command refreshes through the application dispatcher.
 * GetOidsByTypeWithAppliedPropertyFilters starts a query on a QueuedTask and blocks the calling
 * thread until a signal task handed to that query completes or the progressor is canceled. It then
 * joins the OIDs gathered per type into one expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Behaviors;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.KnowledgeGraph;
using esriDataSourcesGDB;
using mitaDor;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal partial class FilteredFindPathsPaneViewModel : DockPane, IKnowledgeGraphQueryCallback
	{
		/// <summary>
		/// In the forced refresh each step is awaited in order: configurations are reset, the pane
		/// is rebuilt from the current pane on a QueuedTask, and only then are configuration infos
		/// reloaded for _serviceURI with the forced flag set.
		/// </summary>
		private async Task OnInvestigationStateChanged(InvestigationEventArgs arg)
        {
            switch (arg.InvestigationEventAction)
            {
                case InvestigationEventAction.ForcedRefresh_Relay:
                    ResetConfigurationCommand.Execute(null);
                    await QueuedTask.Run(SetupFromCurrentPaneAsync);
                    await RefreshConfigurationInfosAsync(this._serviceURI, true);

                    break;
                case InvestigationEventAction.Rename:
                    // Renames the investigation entry and every configuration whose CIM path
                    // equals the event map's URI, so both lists show the new name; EventValue must
                    // be a string or the cast throws.
                    lock (this._configurationInfoLock)
                    {
                        var investigationInfo = this._investigationInfos.FirstOrDefault(investigation =>
                            investigation.InvestigationCimPath.CompareTo(arg.Map.URI) == 0);

                        if (investigationInfo != null)
                            investigationInfo.InvestigationName = (string)arg.EventValue;

                        foreach (var configurationInfo in this._configurationInfos.Where(info =>
                                     info.InvestigationCimPath.CompareTo(arg.Map.URI) == 0))
                            configurationInfo.InvestigationName = (string)arg.EventValue;
                    }

                    // Invoke runs synchronously on the UI thread after the lock is released, so
                    // the rename command's enabled state is checked again against the new names.
                    Application.Current.Dispatcher.Invoke(
                        () => RefreshConfigurationSetNameCommand.RaiseCanExecuteChanged(), DispatcherPriority.Normal);

                    break;
                case InvestigationEventAction.Removing:
                    lock (this._configurationInfoLock)
                    {
                        var investigationInfoToRemove = this._investigationInfos.FirstOrDefault(investigation =>
                            investigation.InvestigationCimPath.CompareTo(arg.Map.URI) == 0);

                        if (investigationInfoToRemove != null)
                            this._investigationInfos.Remove(investigationInfoToRemove);

                        // ToList copies the matches first, because removing items from
                        // _configurationInfos while the lazy Where still enumerates it could break
                        // the enumeration.
                        var configurationsToRemove = this._configurationInfos.Where(info =>
                            info.InvestigationCimPath.CompareTo(arg.Map.URI) == 0).ToList();

                        foreach (var configurationToRemove in configurationsToRemove)
                        {
                            // When the selected configuration is among those removed, a counter is
                            // raised on the UI thread before the removal.
                            if (configurationToRemove == this._currentConfigurationInfo)
                                Application.Current.Dispatcher.Invoke(() => ++this._removingConfigurationCounter,
                                    DispatcherPriority.Normal);

                            this._configurationInfos.Remove(configurationToRemove);
                        }
                    }

                    break;
                case InvestigationEventAction.Adding:
                    lock (this._configurationInfoLock)
                    {
                        // Adds an investigation only when the current project holds a matching
                        // investigation item and no entry already has that CIM path, so a repeated
                        // Adding event creates no duplicate. With no current project, the lookup
                        // yields null and nothing is added. The new entry's configuration name is
                        // empty.
                        var investigationProjectItem = Project.Current?.GetItems<KnowledgeGraphInvestigationProjectItem>()
                            .FirstOrDefault(projectItem =>
                                projectItem.InvestigationCimPath.CompareTo(arg.Map.URI) == 0);

                        if (investigationProjectItem != null && this._investigationInfos.All(investigation =>
                                investigation.InvestigationCimPath.CompareTo(arg.Map.URI) != 0))
                        {
                            string serviceURI =
                                Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(
                                    investigationProjectItem.DataConnection);
                            this._investigationInfos.Add(new FilteredFindPathsConfigurationInfo(serviceURI,
                                investigationProjectItem.InvestigationCimPath, investigationProjectItem.Name,
                                string.Empty));
                        }
                    }

                    break;
                // Plain data source events are ignored; only the completed project item event
                // below acts on a change.
                case InvestigationEventAction.SetDataSource:
                case InvestigationEventAction.SetDataSource_Relay:
                    break;
                case InvestigationEventAction.SetDataSourceCompleteProjectItem:
                    // EventValue must be a list whose first item is a CIMWorkspaceConnection and
                    // whose second is a string; any other shape ends the case without action.
                    List<object> dataSource = arg.EventValue as List<object>;

                    if (dataSource == null || dataSource.Count < 2)
                        break;

                    CIMWorkspaceConnection workspaceConnection = dataSource[0] as CIMWorkspaceConnection;

                    if ((workspaceConnection == null) || !(dataSource[1] is string))
                        break;

                    await HandleDataSourceChange(workspaceConnection);
                    break;
            }
        }

		/// <summary>
		/// Returns null when the user cancels. Otherwise it returns an OR of per-type IN clauses
		/// over the OIDs that passed the filters, or an empty string when none were found. Example:
		/// result {Person: {1, 2}, Org: {5}} gives ("Person" IN (1, 2)) OR ("Org" IN (5)), in the
		/// dictionary's enumeration order.
		/// </summary>
		private string GetOidsByTypeWithAppliedPropertyFilters(LocalQuery lc, Dictionary<string, List<object>> idsByType, Dictionary<string, string> expressionsByType, string cypherVariableName, bool returnEntities)
        {
            Dictionary<string, HashSet<long>> result = new();

            CancelableProgressorSource cancelableProgressor = new CancelableProgressorSource("Applying Property Filters", "Cancel");

            // A task that is never started here, handed to the query helper as its finished
            // signal; the wait below ends when it completes.
            Task finishedTaskSignal = new Task(() => { });

            // When cancellation is requested it stops all queries; it ignores rows of a canceled
            // query. It records each entity or relationship that has an OID in result under its
            // type name, and the HashSet drops a repeated OID.
            void Handler(int queryID, IGraphRow graphRow, QueryHelper qh) {
                if(cancelableProgressor.CancellationTokenSource.IsCancellationRequested) {
                    qh.CancelAllQueries();
                    return;
                }

                try {
                    if (qh.IsQueryCancelled(queryID))
                        return;

                    if (qh.GetQueryRefObj(queryID) is List<object> queryRefData && queryRefData.Count > 0) {
                        var queryType = queryRefData[0];
                        if (queryType is QueryHelper.QueryType && (QueryHelper.QueryType)queryType == QueryHelper.QueryType.GetEntitiesOrRelationshipsByIdsAndTypeExpressions) {
                            switch (graphRow[0]) {
                                case IGraphEntityValue graphEntity:
                                    if(!graphEntity.HasOID)
                                        break;

                                    if (result.TryGetValue(graphEntity.TypeName, out HashSet<long> entityOIDSet))
                                        entityOIDSet.Add(graphEntity.OID);
                                    else
                                        result.Add(graphEntity.TypeName, new HashSet<long> { graphEntity.OID });

                                    break;
                                case IGraphRelationshipValue graphRel:
                                    if(!graphRel.HasOID)
                                        break;

                                    if(result.TryGetValue(graphRel.TypeName, out HashSet<long> relOIDSet))
                                        relOIDSet.Add(graphRel.OID);
                                    else
                                        result.Add(graphRel.TypeName, new HashSet<long> { graphRel.OID });

                                    break;
                            }

                            return;
                        }
                    }

                    // A row whose reference data is not this query type stops all queries, as does
                    // any exception, which is also logged.
                    qh.CancelAllQueries();
                } catch (Exception e) {
                    qh.CancelAllQueries();
                    LogError(e, "Get entities/relationships with property filters.", "GetOidsByTypeWithAppliedPropertyFilters");
                }
            }

            var t = QueuedTask.Run(() => lc.QueryHelper.GetEntitiesOrRelationshipsByIdsAndTypeExpressions(idsByType, expressionsByType, cypherVariableName, returnEntities, finishedTaskSignal));

            // Blocks this thread. Task.Delay with an infinite timeout completes only when the
            // progressor's token is canceled, so WaitAny returns on cancellation or on the
            // finished signal, whichever comes first.
            Task.WaitAny(Task.Delay(Timeout.Infinite, cancelableProgressor.CancellationTokenSource.Token), finishedTaskSignal);

            if (cancelableProgressor.Progressor.IsCanceled) {
                return null;
            } else {
                string result_expression = "";

                foreach (var resultEntry in result) {
                    // The first clause has no " OR " prefix; each later clause is appended with
                    // it.
                    if (string.IsNullOrEmpty(result_expression))
                        result_expression += "(\"" + resultEntry.Key + "\" IN (" + string.Join(", ", resultEntry.Value) + "))";
                    else
                        result_expression += " OR (\"" + resultEntry.Key + "\" IN (" + string.Join(", ", resultEntry.Value) + "))";
                }

                return result_expression;
            }
        }
	}
}
