using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using KnowledgeLinkChartLayoutAlgorithm = ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class KnowledgeGraphModule
  {
    /// <summary>True when the name is a keyword of the query language (no workspace); on the worker thread.</summary>
    internal static bool KGService_IsSQLKeyword(string name) => KGService_Call(s => s.IsSqlKeyword(name));

    /// <summary>
    /// Applies the new layout to the link chart of the layer, the view going to the laid out chart
    /// (as the ribbon's layout command applies a chosen layout).
    /// </summary>
    internal static Task ApplyLayoutToLinkChartMap(KnowledgeGraphLayer knowledgeGraphLayer, KnowledgeLinkChartLayoutAlgorithm originalLayout,
                                                   KnowledgeLinkChartLayoutAlgorithm newLayout)
      => ApplyLayoutToLinkChartMap(knowledgeGraphLayer, originalLayout, newLayout, false);

    /// <summary>The link chart of the map's knowledge graph layer (null for a map without one).</summary>
    internal static LinkChart GetLinkChart(Map map)
      => GetLinkChart(map?.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>().FirstOrDefault());

    #region Default data models of the open projects

    /// <summary>
    /// A project's default data models: the catalog path of the investigation that the project's
    /// default filtered find paths configuration is made for.
    /// </summary>
    internal sealed class ProjectDataModels
    {
      internal string Investigation { get; set; } = string.Empty;
    }

    /// <summary>
    /// The default data models by project URI, filled when a project opens.
    /// </summary>
    private readonly Dictionary<string, ProjectDataModels> _dataModelsMap = new Dictionary<string, ProjectDataModels>();

    /// <summary>
    /// Records the project's default data models under its URI: its first investigation that has
    /// no filtered find paths configuration yet (none leaves the investigation empty, so nothing is
    /// made for it).
    /// </summary>
    private static void GetDefaultDataModelsFromProject(Project project, Dictionary<string, ProjectDataModels> dataModelsMap)
    {
      if (project == null || dataModelsMap == null)
        return;
      var dataModels = new ProjectDataModels();
      foreach (var investigation in project.GetItems<KnowledgeGraphInvestigationProjectItem>())
      {
        if (string.IsNullOrEmpty(investigation.InvestigationCimPath))
          continue;
        try
        {
          if (KGService_GetAllFilteredFindPathsConfigNames(project.ID, investigation.InvestigationCimPath).Any())
            continue;
        }
        catch (Exception)
        {
          continue;
        }
        dataModels.Investigation = investigation.InvestigationCimPath;
        break;
      }
      dataModelsMap[project.URI] = dataModels;
    }

    /// <summary>
    /// Whether the link analysis (filtered find paths) can run here: the knowledge graph service
    /// the module finds through the service manager is there.
    /// </summary>
    private static bool GetKnowledgeLink()
    {
      try
      {
        return KnowledgeLinkChartService != null;
      }
      catch (Exception)
      {
        return false;
      }
    }

    #endregion

    #region Data model refresh notifications

    private static void ShowNotificationThatSchemaWasReceived() =>
      AddRefreshNotification(Resources.RefreshDataModel_SchemaReceived, "GenericInformation32");

    private static void ShowNotificationThatSchemaRefreshSucceeded() =>
      AddRefreshNotification(Resources.RefreshDataModel_Succeeded, "GenericInformation32");

    private static void ShowNotificationThatRefreshSchemaFailed() =>
      AddRefreshNotification(Resources.RefreshFailed, "GenericError32");

    /// <summary>
    /// A toast titled with the refresh command; the image is the application's resource of that
    /// key, where it has one.
    /// </summary>
    private static void AddRefreshNotification(string message, string imageKey)
    {
      if (FrameworkApplication.TestMode)
        return;
      FrameworkApplication.AddNotification(new Notification
      {
        Title = Resources.RefreshDataModel,
        Message = message,
        ImageSource = Application.Current?.Resources[imageKey] as ImageSource
      });
    }

    #endregion

    #region Link chart expansion with a progressor

    /// <summary>
    /// The progressor of the command that runs on this thread; InvokeCore hands it to the
    /// command (none outside RunCommandWithAutoRefreshDataModel).
    /// </summary>
    [ThreadStatic]
    private static CancelableProgressor _commandProgressor;

    /// <summary>
    /// Runs the batched expansion of the kind with the progressor of the command's dialog, under
    /// the kind's edit operation strings (those ExpandLinkChartAsync shows).
    /// </summary>
    private ExpansionResult ExpandLinkChartAsyncUsingProgressor(CancelableProgressor cps, List<string> relationshipTypeNames, ExpansionKind kind)
    {
      string cmdName, cmdProgressMsg, cmdCancelMsg, cmdErrorMsg;
      switch (kind)
      {
        case ExpansionKind.Connect:
          cmdName = LocalResources.LinkChartRes.ConnectLinkChartTitle;
          cmdProgressMsg = LocalResources.LinkChartRes.ProgressConnectingLinkChart;
          cmdCancelMsg = LocalResources.LinkChartRes.CancelConnectLinkChart;
          cmdErrorMsg = LocalResources.LinkChartRes.ErrorConnectLinkChart;
          break;
        case ExpansionKind.Expand:
          cmdName = LocalResources.LinkChartRes.ExpandLinkChartTitle;
          cmdProgressMsg = LocalResources.LinkChartRes.ProgressExpandingLinkChart;
          cmdCancelMsg = LocalResources.LinkChartRes.CancelExpandLinkChart;
          cmdErrorMsg = LocalResources.LinkChartRes.ErrorExpandLinkChart;
          break;
        case ExpansionKind.FindBetween:
          cmdName = LocalResources.LinkChartRes.FindBetweenLinkChartTitle;
          cmdProgressMsg = LocalResources.LinkChartRes.ProgressFindBetweenLinkChart;
          cmdCancelMsg = LocalResources.LinkChartRes.CancelFindBetweenLinkChart;
          cmdErrorMsg = LocalResources.LinkChartRes.ErrorFindBetweenLinkChart;
          break;
        default:
          cmdName = LocalResources.LinkChartRes.SelectBetweenLinkChartTitle;
          cmdProgressMsg = LocalResources.LinkChartRes.ProgressSelectBetweenLinkChart;
          cmdCancelMsg = LocalResources.LinkChartRes.CancelSelectBetweenLinkChart;
          cmdErrorMsg = LocalResources.LinkChartRes.ErrorSelectBetweenLinkChart;
          break;
      }
      var previous = _commandProgressor;
      _commandProgressor = cps;
      try
      {
        return ExpandLinkChart(kind, relationshipTypeNames, cmdName, cmdProgressMsg, cmdCancelMsg, cmdErrorMsg);
      }
      finally
      {
        _commandProgressor = previous;
      }
    }

    #endregion

    #region Layout helpers

    /// <summary>
    /// A new link chart may take the path origins as the roots of its tree layout unless roots
    /// were chosen for it already.
    /// </summary>
    private static bool MayAssignOriginsAsRootTreeNodes(LinkChart linkChart)
    {
      return linkChart == null || linkChart.RootNodeOIDs == null || linkChart.RootNodeOIDs.Length == 0;
    }

    /// <summary>
    /// Lays the chronological chart out again after entities were collapsed or uncollapsed, so
    /// its bounding box holds the changed events, and redraws its time overlays. The extents are
    /// the engine's answer for this call only (the argument is a copy).
    /// </summary>
    private static void UpdateChronoLayoutBoundingBox(LayoutExtents layoutExtents, LinkChart linkChart)
    {
      var linkChartRef = linkChart.ToLinkChartStruct();
      KnowledgeLinkChartService.ApplyLayout(ref linkChartRef, Array.Empty<long>(), out layoutExtents);
      KnowledgeLinkChartService.UpdateChronoLayoutOverlays(ref linkChartRef);
    }

    /// <summary>
    /// Lays the geographic chart out again after entities were collapsed or uncollapsed, so the
    /// nonspatial entities are placed within the bounding box of the spatial ones.
    /// </summary>
    private static void UpdateGeographicLayoutBoundingBox(LayoutExtents layoutExtents, LinkChart linkChart)
    {
      var linkChartRef = linkChart.ToLinkChartStruct();
      KnowledgeLinkChartService.ApplyLayout(ref linkChartRef, Array.Empty<long>(), out layoutExtents);
    }

    /// <summary>
    /// Leaving a chronological layout while relationships are collapsed: collapses them again,
    /// so the collapsed relationships of the new layout are drawn as one.
    /// </summary>
    private static void ReapplyTCModifier(KnowledgeGraphLayer knowledgeGraphLayer, List<MapMember> featureLayers)
    {
      var linkChart = GetLinkChart(knowledgeGraphLayer);
      if (linkChart == null || !linkChart.CollapseRelationships)
        return;
      var linkChartRef = linkChart.ToLinkChartStruct();
      KnowledgeLinkChartService.CollapseAllRelationships(ref linkChartRef);
    }

    /// <summary>
    /// Going to a chronological layout: the chart's time overlays (the events on their time
    /// lines) are made again for the layers that hold rows.
    /// </summary>
    private static void UpdateChronologicalItems(KnowledgeGraphLayer knowledgeGraphLayer, List<MapMember> featureLayers)
    {
      var linkChart = GetLinkChart(knowledgeGraphLayer);
      if (linkChart == null || featureLayers == null || featureLayers.Count == 0)
        return;
      var linkChartRef = linkChart.ToLinkChartStruct();
      KnowledgeLinkChartService.UpdateChronoLayoutOverlays(ref linkChartRef);
    }

    #endregion

    #region Link charts of the layers

    /// <summary>
    /// Drops the layer's link chart from the charts the module keeps, when it is the one given.
    /// </summary>
    internal void RemoveLinkChart(Layer layer, LinkChart linkChart)
    {
      if (layer is null || linkChart is null)
        return;
      lock (_linkChartLock)
      {
        if (_linkCharts.TryGetValue(layer.URI, out var kept) && ReferenceEquals(kept, linkChart))
          _linkCharts.Remove(layer.URI);
      }
    }

    /// <summary>
    /// The selection of the investigation view that the context menu was opened on: the active
    /// pane's, else the first open view's (empty with none).
    /// </summary>
    private static Task<NamedObjectSelection> GetNamedObjectSelectionFromMappedIV()
    {
      var knowledgeGraphView = FrameworkApplication.Panes?.ActivePane as KnowledgeGraphViewVM
        ?? FrameworkApplication.Panes?.OfType<KnowledgeGraphViewVM>().FirstOrDefault();
      return SelectFromIV(knowledgeGraphView);
    }

    #endregion

    #region Time events of a link chart

    /// <summary>
    /// The time event definitions a link chart's types could give: parallel arrays, one entry a
    /// definition (the entity type, or the relationship type where that is empty, with its start
    /// and end properties).
    /// </summary>
    internal struct PotentialEventDefinitions
    {
      public string[] entityType;
      public string[] relationshipType;
      public string[] startProperty;
      public string[] endProperty;
    }

    internal static PotentialEventDefinitions KGService_GetPotentialEventDefinitionsFromLinkChart(LinkChartRef linkChartRef)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        KnowledgeLinkChartService.GetPotentialEventDefinitions(ref linkChartRef, out var entityType, out var relationshipType, out var startProperty, out var endProperty);
        return new PotentialEventDefinitions
        {
          entityType = entityType ?? Array.Empty<string>(),
          relationshipType = relationshipType ?? Array.Empty<string>(),
          startProperty = startProperty ?? Array.Empty<string>(),
          endProperty = endProperty ?? Array.Empty<string>()
        };
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        throw TranslateCOMException(ex);
      }
    }

    #endregion

    #region Data model sync of a file knowledge graph

    /// <summary>
    /// Whether the user may change the knowledge graph's files: a connection to a folder or file
    /// on disk (not a service), which the user can edit and which is not read-only.
    /// </summary>
    private static bool HasFileSystemEditPermissions(Project project, string dataConnectionXML)
    {
      if (project == null || string.IsNullOrEmpty(dataConnectionXML))
        return false;
      var workspaceConnection = XmlUtil.FromXml<CIMWorkspaceConnection>(dataConnectionXML);
      var path = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(workspaceConnection);
      if (string.IsNullOrEmpty(path))
        return false;
      if (Uri.TryCreate(path, UriKind.Absolute, out var uri) && !uri.IsFile)
        return false;
      if (!File.Exists(path) && !Directory.Exists(path))
        return false;
      if ((File.GetAttributes(path) & FileAttributes.ReadOnly) != 0)
        return false;
      return KnowledgeGraphService.UserCanEdit(dataConnectionXML);
    }

    /// <summary>
    /// Syncs the data model with no dialog: failures and warnings go to the notifications and the
    /// log; a clean sync refreshes the data model of the views on that connection.
    /// </summary>
    private static async Task SyncDataModelSilentlyAsync(CIMWorkspaceConnection workspaceConnection)
    {
      if (workspaceConnection == null || Project.Current is not Project project)
        return;
      var dataConnectionXML = workspaceConnection.ToXml();
      try
      {
        var serviceName = KnowledgeGraphService.GetServiceNameFromDataConnection(dataConnectionXML);
        var syncResult = await QueuedTask.Run(() => KnowledgeGraphService.SyncDataModel(project, serviceName));
        if (syncResult != null && (syncResult.HasError || syncResult.HasWarnings))
        {
          syncResult.GetError(out long errorCode, out string errorDescription);
          var messages = new List<string>();
          if (!string.IsNullOrEmpty(errorDescription))
            messages.Add(errorDescription);
          syncResult.GetAllWarnings(out Array datasetTypes, out Array warnings);
          ConvertWarnings(datasetTypes, warnings, messages);
          foreach (var message in messages)
            EventLog.Write(syncResult.HasError ? EventLog.EventType.Error : EventLog.EventType.Warning, $"SyncDataModelSilentlyAsync: {message}");
          if (syncResult.HasError)
          {
            ShowNotificationThatRefreshSchemaFailed();
            return;
          }
        }
        await OnRefreshAll(() => Task.FromResult(false), () => { }, dataConnectionXML);
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, $"SyncDataModelSilentlyAsync, unexpected error. {ex.Message}");
        ShowNotificationThatRefreshSchemaFailed();
      }
    }

    #endregion

    #region Opening the investigation view and the details pages of a context menu

    /// <summary>
    /// Opens the investigation view of the selected catalog item (the investigation, its graph or a
    /// type in it, or the contents' tree node): an open view of the same investigation is activated,
    /// else a new one is made from the selection.
    /// </summary>
    internal static void OnKnowledgeGraphViewOpen() => OnKnowledgeGraphViewOpenInternal(null, null, null);

    /// <summary>An entity or relationship type item opens the view of its investigation, as the graph does.</summary>
    internal static void OnKnowledgeGraphViewOpenItem(object item = null) => OnKnowledgeGraphViewOpen();

    internal static void OnKnowledgeGraphViewOpenItemTOC() => OnKnowledgeGraphViewOpen();

    internal static void OnKnowledgeGraphViewOpenFolder() => OnKnowledgeGraphViewOpen();

    internal static void OnKnowledgeGraphViewOpenInternal() => OnKnowledgeGraphViewOpen();

    /// <summary>The view of the investigation item (its name, graph and path), or of the selection where they are null.</summary>
    internal static void OnKnowledgeGraphViewOpenInternal(string investigationName, string graphName, KnowledgeGraphInvestigationProjectItem item)
    {
      string path = item?.InvestigationCimPath ?? KnowledgeGraphViewVM.GetInvestigationUri();
      var pane = string.IsNullOrEmpty(path) ? null : FrameworkApplication.Panes.Find(KnowledgeGraphConstants.KnowledgeGraphViewID)
        .OfType<KnowledgeGraphViewVM>().FirstOrDefault(view => view.InvestigationCimPath == path);
      pane ??= KnowledgeGraphViewVM.CreatePane(investigationName, graphName, path, RunTOCQueryOnInitialization.Yes);
      pane?.Activate();
    }

    /// <summary>The open link charts of the services (the active map's left out where asked).</summary>
    internal static List<LinkChart> GetAssociatedLinkCharts(HashSet<string> kgServiceURIs, bool excludeActiveMap) =>
      GetAssociatedLinkCharts(kgServiceURIs, excludeActiveMap, ItemState.Open);

    /// <summary>A map definition set outside the undo stack, without an update hint.</summary>
    internal static void SetMapDefinitionInternal_NotUndoable(ArcGIS.Desktop.Mapping.Map map, CIMMap updatedMap) =>
      SetMapDefinitionInternal_NotUndoable(map, updatedMap, MapUpdateHint.None);

    /// <summary>A link chart updated without a progressor (nothing to cancel it).</summary>
    private Task<(bool, bool)> UpdateLinkChartAsync(LinkChart linkChart) => UpdateLinkChartAsync(linkChart, null);

    /// <summary>The active link chart's layout applied again, its extent kept where asked.</summary>
    internal static async Task ReapplyLayoutToLinkChartMap(bool preserveExtent)
    {
      var linkChart = Current.GetActiveLinkChart();
      var kgLayer = linkChart?.KnowledgeGraphLayer;
      if (kgLayer == null)
        return;
      var algorithm = linkChart.ActiveLayout.Algorithm;
      await ApplyLayoutToLinkChartMap(kgLayer, algorithm, algorithm, preserveExtent);
    }

    /// <summary>A layout applied without a progress dialog (the API's call): the extent is not kept.</summary>
    internal Task ApplyLayoutToLinkChartInternal(KnowledgeGraphLayer knowledgeGraphLayer, KnowledgeLinkChartLayoutAlgorithm originalLayout,
      KnowledgeLinkChartLayoutAlgorithm newLayout) => ApplyLayoutToLinkChartInternal(knowledgeGraphLayer, originalLayout, newLayout, false, null);

    /// <summary>The graph model registered for an investigation (on its opening or its loading); null before.</summary>
    internal KnowledgeGraphModel GetKnowledgeGraph(string investigationPath)
    {
      if (string.IsNullOrEmpty(investigationPath))
        return null;
      lock (_knowledgeGraphsDictionary_LOCK)
        return _knowledgeGraphs.TryGetValue(investigationPath, out var model) ? model : null;
    }

    private static KnowledgeGraphModel RegisterKnowledgeGraph(string investigationPath, CIMWorkspaceConnection dataConnection)
    {
      var model = new KnowledgeGraphModel
      {
        DataConnection = dataConnection,
        Title = Project.Current?.GetItems<KnowledgeGraphInvestigationProjectItem>().FirstOrDefault(i => i.InvestigationCimPath == investigationPath)?.Name
      };
      lock (Current._knowledgeGraphsDictionary_LOCK)
      {
        if (Current._knowledgeGraphs.TryGetValue(investigationPath, out var registered))
          return registered;
        Current._knowledgeGraphs[investigationPath] = model;
      }
      return model;
    }

    /// <summary>Registers the investigation's graph model, its connection read from the service (on the calling thread), unless registered.</summary>
    internal static void LoadKnowledgeGraph(string investigationPath)
    {
      if (string.IsNullOrEmpty(investigationPath) || Current.GetKnowledgeGraph(investigationPath) != null)
        return;
      var xml = KnowledgeGraphService.GetDataConnection(Project.Current.ID, investigationPath);
      RegisterKnowledgeGraph(investigationPath, string.IsNullOrEmpty(xml) ? null : XmlUtil.FromXml<CIMWorkspaceConnection>(xml));
    }

    /// <summary>The investigation's graph model, registered first with its connection where not yet.</summary>
    internal static async Task<KnowledgeGraphModel> GetKnowledgeGraphAsync(string investigationPath)
    {
      var model = Current.GetKnowledgeGraph(investigationPath);
      if (model != null || string.IsNullOrEmpty(investigationPath))
        return model;
      var dataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(investigationPath);
      return RegisterKnowledgeGraph(investigationPath, dataConnection);
    }

    /// <summary>Opening an investigation's graph: its model is registered with its connection.</summary>
    internal static Task OpenKnowledgeGraphAsync(string investigationPath) => GetKnowledgeGraphAsync(investigationPath);

    /// <summary>
    /// The object IDs by type turned into the graph's IDs by type (the engine's translation of the
    /// connection's object IDs); a type without object IDs gets an empty list.
    /// </summary>
    internal static Dictionary<string, List<object>> ConvertTypeOIDDict_to_TypeIDDict(string dataConnectionXml, Dictionary<string, List<long>> typesAndOIDs) =>
      (typesAndOIDs ?? new Dictionary<string, List<long>>()).ToDictionary(kvp => kvp.Key,
        kvp => ArcGIS.Core.Internal.Interop.TransformObjectIDsToIDs(dataConnectionXml, kvp.Key, (kvp.Value ?? new List<long>()).ToArray()).ToList());

    /// <summary>
    /// A new data loading configuration of the selected catalog item's investigation: its view is
    /// opened (or activated) and the load table editor opened on it, where the configuration is made
    /// and saved.
    /// </summary>
    internal static async Task InternalCreateDataLoadingConfigurationAsync()
    {
      var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
      if (selectedItem == null || FindInvestigationParent(selectedItem)?.ProjectItem is not KnowledgeGraphInvestigationProjectItem investigation)
        return;
      await OpenKnowledgeGraphAsync(investigation.InvestigationCimPath);
      OnKnowledgeGraphViewOpenInternal(investigation.Name, investigation.KnowledgeGraphName, investigation);
      OnLoadTableViewOpen();
    }

    internal static void GetDocumentsDetailsPageAndARI(object item, out DocumentsDetailsPage page, out AggregatedResultInstance ari) =>
      GetDetailsPageAndARI(item, out page, out ari);

    internal static void GetRelationshipsDetailsPageAndARI(object item, out RelationshipsDetailsPage page, out AggregatedResultInstance ari) =>
      GetDetailsPageAndARI(item, out page, out ari);

    /// <summary>
    /// The page and the instance of a context menu's target, as for the properties page: the page
    /// holding the right-clicked instance, or an instance whose parent is the page; else both null.
    /// </summary>
    private static void GetDetailsPageAndARI<TPage>(object item, out TPage page, out AggregatedResultInstance ari) where TPage : DetailsViewPageBase
    {
      page = null;
      ari = null;
      if (item is TPage itemPage && itemPage.ContextMenuItem is AggregatedResultInstance menuInstance)
      {
        page = itemPage;
        ari = menuInstance;
      }
      else if (item is AggregatedResultInstance instance && instance.Parent is TPage parentPage)
      {
        page = parentPage;
        ari = instance;
      }
    }

    #endregion
  }

  /// <summary>
  /// The data model sync as KnowledgeGraphModule.DataModelSync.cs calls it: for a project, by the service's name.
  /// </summary>
  internal static class KnowledgeGraphServiceSyncExtensions
  {
    internal static esriDataSourcesGDB.ISyncDataModelResults SyncDataModel(this IKnowledgeGraphService service, Project project, string serviceName)
    {
      return service.SyncDataModel(project.ID, serviceName);
    }
  }
}
