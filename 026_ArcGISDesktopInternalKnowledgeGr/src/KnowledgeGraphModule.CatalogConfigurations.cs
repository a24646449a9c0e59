/*
 * Runs a knowledge graph data model sync and reports its outcome through notifications. It also
 * loads an assistant-generated graph query into the active investigation view, and creates new
 * data model visualization and filtered find paths configurations from the catalog. The sync
 * method activates the SyncIsRunning state, starts the sync asynchronously and waits on its status
 * key. It then fetches the results and gathers their error and warning text; its finally block
 * swaps the progress notification for a result notification and clears the state. Both catalog
 * methods take the investigation URI from the selected item or the project pane's current parent,
 * then build a uniquely named configuration on the QueuedTask thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.GraphQueryGeneration;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ItemInfoHelper = ArcGIS.Desktop.Internal.Core.ItemInfoHelper;
namespace ArcGIS.Desktop.Internal.KnowledgeGraph;
/// <summary>
/// Represents the KnowledgeGraphModule class.
/// </summary>
public sealed partial class KnowledgeGraphModule : ArcGIS.Desktop.Framework.Contracts.Module,
  Mapping.IInternalKnowledgeGraphModule,
  IKnowledgeGraphSync,
  IKnowledgeLinkChartServiceSync
{

    /// <summary>
    /// SyncDataModel
    /// </summary>
    /// <returns></returns>
    public async Task SyncDataModel()
    {
        // This id ties the progress notification to its later removal in the finally block; the
        // result notification gets a fresh id.
        string guid = System.Guid.NewGuid().ToString();
        string message = Resources.SyncFailed;
        string error = Resources.Error_Unexpected;

        // Stays true unless the try block runs to its end, so the catch path reports a failed sync
        // while the later flag passes !failed.
        bool failed = true;

        // These defaults describe an unexpected failure and are overwritten only on the success
        // path or in the catch.
        NotificationType notificationResult = NotificationType.Error;
        try
        {
            // The state is activated before any work and deactivated only in finally, so it is
            // cleared whether the sync succeeds or throws.
            FrameworkApplication.State.Activate(KnowledgeGraphConstants.SyncIsRunning);
            FrameworkApplication.AddNotification(new OpenNotificationDocPaneNotification
            {
                Title = Resources.SyncDataModel,
                Message = Resources.DataModelSyncProgress,
                ImageSource = System.Windows.Application.Current.Resources["GenericInformation32"] as System.Windows.Media.ImageSource,
            });
            NotificationManager.AddNotification(new NotificationItem(guid,
                true,
                Resources.DataModelSyncProgress + Environment.NewLine + Resources.KnowledgeGraph + ": " + serviceName,
                null,
                NotificationType.Information, Resources.SyncDM_Details, true));
            // The returned status key is polled by WaitForAsyncResults, and the result key it
            // yields is what fetches the final results below.
            esriDataSourcesGDB.IAsyncStatusKey asyncResult = KnowledgeGraphService.SyncDataModel_AsyncStart(proj.ID, dcXML);
            esriDataSourcesGDB.IAsyncResultKey syncResult = await WaitForAsyncResults(proj.ID, dcXML, asyncResult);
            // The list is recreated for each sync, so text from an earlier run does not leak into
            // this one.
            errorStringList = new List<string>();
            var results = KnowledgeGraphService.SyncDataModel_AsyncResult(proj.ID, dcXML, syncResult);
            if (results != null)
            {
                // Results are walked only when the summary reports an error or a warning.
                if (results.HasError || results.HasWarnings)
                {
                    results.GetError(out long errorCode, out string errorOut);
                    // The summary error is added only when it has text.
                    if (!string.IsNullOrEmpty(errorOut))
                    {
                        errorStringList.Add(string.Format(Resources.SyncErrorFormat, errorOut));
                    }
                    List<string> summaryWarnings = [];
                    results.GetAllWarnings(out Array warningCodes, out Array strs2);
                    // AddUniqueWarnings receives the parallel code and text arrays, so a repeated
                    // warning is listed once per target list.
                    AddUniqueWarnings(warningCodes, strs2, summaryWarnings);

                    List<string> errorsFromResults = new();
                    List<string> warningsFromResults = new();

                    // Each per-result error is formatted and added without an emptiness check, and
                    // per-result warnings are pooled across all results into one de-duplicated
                    // list.
                    for (var i = 0; i < results.SyncDataModelResultsCount; i++)
                    {
                        results[i].GetError(out errorCode, out errorOut);
                        errorsFromResults.Add(string.Format(Resources.SyncErrorFormat, errorOut));
                        results[i].GetAllWarnings(out Array codes, out Array strs);
                        AddUniqueWarnings(codes, strs, warningsFromResults);
                    }
                    // The lists are passed in this order: summary warnings, per-result errors,
                    // then per-result warnings.
                    AddErrorsAndWarnings(summaryWarnings);
                    AddErrorsAndWarnings(errorsFromResults);
                    AddErrorsAndWarnings(warningsFromResults);
                }
            }

            // The error header is chosen when the summary has an error or any text was collected;
            // otherwise the sync is reported complete.
            message = results.HasError || !Utilities.IsEmpty(errorStringList) ? Resources.SyncErrorHeader : Resources.SyncComplete;
            // Collected lines are joined with newlines to form the detail text of the result
            // notification.
            error = string.Join(Environment.NewLine, errorStringList);
            notificationResult = results.HasError || !Utilities.IsEmpty(errorStringList) ? NotificationType.Error : NotificationType.Information;
            failed = false;
        }
        catch (Exception ex)
        {
            // An exception replaces any partial outcome with the error header and uses the
            // exception message as the details.
            message = Resources.SyncErrorHeader;
            error = ex.Message;
            notificationResult = NotificationType.Error;

        }
        finally
        {
            FrameworkApplication.AddNotification(new OpenNotificationDocPaneNotification
            {
                Title = Resources.SyncDataModel,
                Message = message,
                ImageSource = notificationResult == NotificationType.Error
                   ? System.Windows.Application.Current.Resources["GenericError32"] as System.Windows.Media.ImageSource
                   : System.Windows.Application.Current.Resources["GenericInformation32"] as System.Windows.Media.ImageSource,
            });
            // The progress entry is removed by its id before the result entry is added, so only
            // one entry for this sync remains.
            NotificationManager.RemoveNotification(guid);
            NotificationManager.AddNotification(new NotificationItem(System.Guid.NewGuid().ToString(),
             true,
             message + Environment.NewLine + Resources.KnowledgeGraph + ": " + serviceName,
             null,
             notificationResult,
             error,
             !failed,
             default,
             Resources.RefreshDataModel_menu, () => ForceDataModelRefresh(finalWorkspaceConnection)));
            FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.SyncIsRunning);
        }
    }

    /// <summary>
    /// Runs the sync synchronously. On an exception it records the message in shortErrorString,
    /// sets showMore to false and failed to true, and returns null, so callers must handle a null
    /// result.
    /// </summary>
    esriDataSourcesGDB.ISyncDataModelResults RunSyncDataModel()
    {
        try
        {
            return KnowledgeGraphService.SyncDataModel(proj.ID, dcXML);
        }
        catch (Exception ex)
        {
            shortErrorString.Append(ex.Message);
            showMore = false;
            failed = true;
        }
        return null;
    }

    /// <summary>
    /// Feeds one list into two outputs. The short text is capped at lines_of_error lines in total,
    /// counted across calls through stringsAddedToShortErrorString, while errorString gets every
    /// line. With a cap of 5, 3 lines already added and a list of 4, two lines go to the short text
    /// and all four go to errorString.
    /// </summary>
    void AddSummarizedErrorsAndWarnings(List<string> stringList)
    {
        for (var j = 0; j < stringList.Count && stringsAddedToShortErrorString < lines_of_error; j++)
        {
            shortErrorString.Append(stringList[j]); shortErrorString.Append(Environment.NewLine);
            ++stringsAddedToShortErrorString;
        }
        for (var j = 0; j < stringList.Count; j++)
        {
            errorString.Add(stringList[j]);
        }
    }

    /// <summary>
    /// Shows the graph query generated by the assistant in the active investigation.
    /// </summary>
    public async void ShowGeneratedGraphQuery()
    {
        // The cast yields null for any pane that is not an investigation view, and the method then
        // stops after a warning.
        var view = FrameworkApplication.Panes.ActivePane as KnowledgeGraphViewVM;
        if (view == null)
        {
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.ActiveViewNotInvestigation, Resources.Warning,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return;
        }

        var conversationItem = AIAssistant.Instance.ActiveResponseResult as AIEnterpriseConversationItem;
        // The null-conditional chain gives null when the assistant has no active response, the
        // response is not an enterprise conversation item, or its context is not a graph query
        // generation response.
        string query = (conversationItem?.ResponseContext as GraphQueryGenerationResponse)?.GraphQuery;
        if (string.IsNullOrEmpty(query))
        {
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.NoQueryFound, Resources.Warning,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return;
        }

        // The search panel is switched to query mode and awaited before the query text is
        // assigned.
        await view.SearchPanelManager.SetSearchMode(InvestigationSearchMode.Query, false);
        view.SearchPanelManager.ExtendedQueryTerm = query;
    }

    #region Data Model Visualization Configurations
    public async void AddDataModelVisualizationConfigurationFromCatalog()
    {
        // A selected project item takes precedence; the pane's current parent is consulted only
        // when there is no selected item with item info.
        var item = CoreModule.Current.GetSelectedItem(false, true);
        string investigationUri = string.Empty;

        if (item != null && item.ProjectItem?.ItemInfoValue != null)
        {
            var itemInfo = item.ProjectItem.ItemInfoValue;
            // The null-forgiving operator only silences the compiler; a missing property still
            // yields null, which the IsNullOrEmpty check below rejects.
            investigationUri = ItemInfoHelper.GetPropertyValue(ref itemInfo, KnowledgeGraphConstants.IIV_investigationURI)!;
        }
        else
        {
            var pane = FrameworkApplication.Panes.ActivePane as ProjectPaneVM;

            if (pane != null)
            {
                KnowledgeGraphDataModelVisualizationConfigurationsProjectItem? dmvTableProjectItem = pane.CurrentParentItem as KnowledgeGraphDataModelVisualizationConfigurationsProjectItem;
                if (dmvTableProjectItem != null)
                {
                    var itemInfo = dmvTableProjectItem.ItemInfoValue;
                    investigationUri = ItemInfoHelper.GetPropertyValue(ref itemInfo, KnowledgeGraphConstants.IIV_investigationURI)!;
                }
            }
        }

        string serviceURI = string.Empty;
        CIMWorkspaceConnection? dataConnection = null;
        // A data connection is available only when the selected item is itself the visualization
        // configurations item and has a connection; otherwise serviceURI stays empty.
        if (item?.ProjectItem is KnowledgeGraphDataModelVisualizationConfigurationsProjectItem dmvProjectItem && dmvProjectItem.DataConnection != null)
        {
            serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dmvProjectItem.DataConnection);
            dataConnection = dmvProjectItem.DataConnection;
        }

        var project = Project.Current;
        // Nothing happens without an investigation URI or an open project, and the user is not
        // told.
        if (!String.IsNullOrEmpty(investigationUri) && project != null)
        {
            await QueuedTask.Run(() =>
            {
                try
                {
                    var existingNames = KGService_GetAllDMVConfigNames(project.ID, investigationUri);
                    string defaultName = Resources.DataModel_DefaultDataModelDesignName;

                    int k = 1;
                    // The base name is suffixed with 1, 2, 3 and so on until it is free. If the
                    // base is D and D and D1 exist, D is taken, D1 is taken, and D2 is used.
                    while (existingNames.Contains(defaultName))
                    {
                        //Keep making up new names that aren't found in the list (existing names);
                        defaultName = Resources.DataModel_DefaultDataModelDesignName + (k);
                        ++k;
                    }
                    CIMKGDataModelVisualization cimDmv;
                    var tempDMV = new DataModelVisualizationConfiguration(serviceURI);

                    if (dataConnection != null)
                    {
                        var lst = DataModelHelper.GetReservedPropertyNames(dataConnection);
                        var dataModelDescription = DataModelHelper.GetDataModelTypeGraph(dataConnection);
                        // Any existing reserved names are cleared so the configuration holds
                        // exactly the names read from the connection; a null list leaves it empty.
                        tempDMV.SystemReservedPropertyNames.Clear();
                        if (lst != null)
                            tempDMV.SystemReservedPropertyNames.AddRange(lst);
                        // The merge fills the temporary configuration from the connected data
                        // model, and that content is converted to the CIM form under the unique
                        // name.
                        tempDMV.MergeDataModel(dataModelDescription, DesignerRefreshOperation.Initialize);
                        cimDmv = tempDMV.GetCIMDataModelVisualizationConfiguration(defaultName);
                    }
                    else
                    {
                        // Without a connection, an empty configuration is created whose entity and
                        // relationship arrays are empty rather than null.
                        cimDmv = new CIMKGDataModelVisualization();
                        cimDmv.ConfigurationName = defaultName;
                        cimDmv.EntityTypes = [];
                        cimDmv.RelationshipTypes = [];
                    }
                    KGService_AddDMVConfig(project.ID, investigationUri, cimDmv);
                    // Listeners are notified with the investigation URI and the new name only
                    // after the configuration has been stored, and the project is then marked
                    // dirty.
                    var msg = new DataModelVisualizationConfigurationChangedEventArgs(investigationUri, CRUDOperation.Added, [defaultName]);
                    DataModelVisualizationConfigurationChangedEvent.Publish(msg);
                    var pjt = Project.Current;
                    pjt?.SetDirty(true);
                }
                catch (Exception ex)
                {
                    // Failures inside the queued work are only traced, so the caller gets no
                    // result or exception.
                    Trace.TraceError(ex.Message);
                }
            });
        }
    }
    #endregion

    #region FFP Configuration
    public async void AddFFPConfigurationFromCatalog()
    {
        var item = CoreModule.Current.GetSelectedItem(false, true);
        string investigationUri = string.Empty;

        if (item != null && item.ProjectItem?.ItemInfoValue != null)
        {
            var itemInfo = item.ProjectItem.ItemInfoValue;
            investigationUri = ItemInfoHelper.GetPropertyValue(ref itemInfo, KnowledgeGraphConstants.IIV_investigationURI)!;
        }
        else
        {
            // This is the same fallback as for visualization configurations, but it looks for the
            // filtered find paths configurations item as the pane's parent.
            var pane = FrameworkApplication.Panes.ActivePane as ProjectPaneVM;

            if (pane != null)
            {
                KnowledgeGraphFilteredFindPathsConfigurationsProjectItem? ffpTableProjectItem = pane.CurrentParentItem as KnowledgeGraphFilteredFindPathsConfigurationsProjectItem;
                if (ffpTableProjectItem != null)
                {
                    var itemInfo = ffpTableProjectItem.ItemInfoValue;
                    investigationUri = ItemInfoHelper.GetPropertyValue(ref itemInfo, KnowledgeGraphConstants.IIV_investigationURI)!;

                }
            }
        }
        var project = Project.Current;
        if (!String.IsNullOrEmpty(investigationUri) && project != null)
        {

            await QueuedTask.Run(() =>
            {
                try
                {
                    var existingNames = KGService_GetAllFilteredFindPathsConfigNames(project.ID, investigationUri);
                    string defaultName = Resources.Ffp_DefaultFilteredFindPathsConfigurationName;

                    int k = 1;
                    // Unique names are generated the same way as above: with the base E and E
                    // present, the new name becomes E1.
                    while (existingNames.Contains(defaultName))
                    {
                        //Keep making up new names that aren't found in the list (existing names);
                        defaultName = Resources.Ffp_DefaultFilteredFindPathsConfigurationName + (k);
                        ++k;
                    }
                    var cimFFP = new CIMFilteredFindPathsConfiguration();
                    cimFFP.Name = defaultName;

                    // All collections are initialized empty so the new configuration starts with
                    // no origins, destinations, filters or directions instead of nulls.
                    cimFFP.OriginEntities = [];
                    cimFFP.DestinationEntities = [];
                    cimFFP.PathFilters = [];
                    cimFFP.TraversalDirections = [];

                    // The configuration is stored on Project.Current read at this point, not on
                    // the project captured earlier.
                    Utilities.FFPConfigHelper.AddFFPConfigurations(ArcGIS.Desktop.Core.Project.Current,
                                     investigationUri,
                                     [cimFFP]);

                }
                catch (Exception ex)
                {
                    // Errors are only traced here as well; no change event is published in this
                    // method.
                    Trace.TraceError(ex.Message);
                }
            });
        }
    }
    #endregion
}
