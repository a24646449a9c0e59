/*
 * Keeps the module's table of link charts, held in _linkCharts under _linkChartLock and keyed by
 * knowledge graph layer path, in step with project, map, map view, portal, selection and editing
 * events. ManageSubscriptionToEvents attaches or detaches every handler. Opening a project
 * registers each link chart map, project item and map events add or delete entries, and closing
 * the project deletes all of them through KnowledgeLinkChartService. Saving project state, portal
 * sign-out, saving map view properties and changing a layer's data source write link chart state
 * to the CIM on the QueuedTask thread. Draw completion and map view initialization run
 * UpdateLinkChartAsync for charts flagged UpdateNeeded, then redraw the view.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Editing.Events;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Core.Events;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  
  /// <summary>
  /// The module.
  /// </summary>
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
  {
    #region Property Accessor/Setter

    /// <summary>
    /// Pass true to attach all handlers and false to detach them. Both directions can be repeated
    /// without doubling or breaking a subscription.
    /// </summary>
    private void ManageSubscriptionToEvents(bool subscribe)
    {
      if (subscribe)
      {
        // ??= subscribes only while no token is held, so a second subscribe call keeps the
        // existing subscription instead of adding another handler.
        _onProjectClosedToken ??= ProjectClosedEvent.Subscribe(OnProjectClosed);
        _onProjectOpenedToken ??= ProjectOpenedEvent.Subscribe(OnProjectOpened);
        _onProjectSavingToken ??= ProjectSavingEvent.Subscribe(OnProjectSaving);
        _onProjectItemsChangedToken ??= ProjectItemsChangedEvent.Subscribe(OnProjectItemChanged);
        _onMapRemovingEvent ??= MapRemovingInternalEvent.Subscribe(OnMapRemoving);
        _onMapPropertiesChangedToken ??= MapPropertyChangedEvent.Subscribe(OnMapPropertiesChanged);
        _onActiveMapViewChangedToken ??= ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
        _onMapViewClosedToken ??= MapClosedEvent.Subscribe(OnMapViewClosed);
        _onMapViewInitializedToken ??= MapViewInitializedEvent.Subscribe(OnMapViewInitialized);
        _onMapViewSavingActivePropertiesToken ??= MapViewSavingActiveProperties.Subscribe(OnMapViewSavingActiveProperties);
        _onPrePortalSignOutToken ??= PortalPreSignOutEvent.Subscribe(OnPortalPreSignOut);
        _onDrawCompleteToken ??= DrawCompleteEvent.Subscribe(OnDrawComplete);
        _onMapMemberPropertiesChangedToken ??= MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);
        _onMapMemberDataSourceChangingToken ??= MapMemberDataSourceChangingEvent.Subscribe(OnMapMemberDataSourceChanging);

        ((INotifyCollectionChanged)MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged -= SelectedLayersChanged;
        ((INotifyCollectionChanged)MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayersChanged;

        _onSelectionChangedToken ??= MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
        _onEditCompletedToken ??= EditCompletedEvent.Subscribe(OnEditCompleted);
      }
      else
      {
        // Each token is unsubscribed only if present and is then set to null, so a repeated
        // unsubscribe does nothing and a later subscribe creates fresh tokens.
        if (_onProjectClosedToken != null) ProjectClosedEvent.Unsubscribe(_onProjectClosedToken);
        _onProjectClosedToken = null;
        if (_onProjectOpenedToken != null) ProjectOpenedEvent.Unsubscribe(_onProjectOpenedToken);
        _onProjectOpenedToken = null;
        if (_onProjectSavingToken != null) ProjectSavingEvent.Unsubscribe(_onProjectSavingToken);
        _onProjectSavingToken = null;
        if (_onProjectItemsChangedToken != null) ProjectItemsChangedEvent.Unsubscribe(_onProjectItemsChangedToken);
        _onProjectItemsChangedToken = null;
        if (_onMapRemovingEvent != null) MapRemovingInternalEvent.Unsubscribe(_onMapRemovingEvent);
        _onMapRemovingEvent = null;
        if (_onMapPropertiesChangedToken != null) MapPropertyChangedEvent.Unsubscribe(_onMapPropertiesChangedToken);
        _onMapPropertiesChangedToken = null;
        if (_onActiveMapViewChangedToken != null) ActiveMapViewChangedEvent.Unsubscribe(_onActiveMapViewChangedToken);
        _onActiveMapViewChangedToken = null;
        if (_onPrePortalSignOutToken != null) PortalPreSignOutEvent.Unsubscribe(_onPrePortalSignOutToken);
        _onPrePortalSignOutToken = null;
        if (_onMapViewClosedToken != null) MapClosedEvent.Unsubscribe(_onMapViewClosedToken);
        _onMapViewClosedToken = null;
        if (_onMapViewInitializedToken != null) MapViewInitializedEvent.Unsubscribe(_onMapViewInitializedToken);
        _onMapViewInitializedToken = null;
        if (_onMapViewSavingActivePropertiesToken != null) MapViewSavingActiveProperties.Unsubscribe(_onMapViewSavingActivePropertiesToken);
        _onMapViewSavingActivePropertiesToken = null;
        if (_onDrawCompleteToken != null) DrawCompleteEvent.Unsubscribe(_onDrawCompleteToken);
        _onDrawCompleteToken = null;
        if (_onMapMemberPropertiesChangedToken != null) MapMemberPropertiesChangedEvent.Unsubscribe(_onMapMemberPropertiesChangedToken);
        _onMapMemberPropertiesChangedToken = null;
        if (_onMapMemberDataSourceChangingToken != null) MapMemberDataSourceChangingEvent.Unsubscribe(_onMapMemberDataSourceChangingToken);
        _onMapMemberDataSourceChangingToken = null;

        ((INotifyCollectionChanged)MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged -= SelectedLayersChanged;

        if (_onSelectionChangedToken != null) MapSelectionChangedEvent.Unsubscribe(_onSelectionChangedToken);
        _onSelectionChangedToken = null;
        if (_onEditCompletedToken != null) EditCompletedEvent.Unsubscribe(_onEditCompletedToken);
        _onEditCompletedToken = null;
      }
    }

    /// <summary>
    /// For each knowledge graph layer whose data source is changing, this finds the tracked chart
    /// by the layer's URI and, if that chart has a map path, sends the service an empty
    /// LinkChartRef for that map. Other map members are skipped.
    /// </summary>
    private async Task OnMapMemberDataSourceChanging(MapMemberCancelEventsArgs arg)
    {
      // Each time the data source of a knowledge graph layer is about to be replaced or removed,
      // the link chart data is saved to the CIM.
      foreach (MapMember mapmember in arg.MapMembers)
      {
        KnowledgeGraphLayer kglayer = mapmember as KnowledgeGraphLayer;
        if (kglayer != null)
        {
          // Each layer gets its own queued task, and that task is awaited before the next member
          // is examined, so the saves run one after another. Any exception from the lookup or the
          // save is discarded.
          await QueuedTask.Run(() =>
          {
            try
            {
              LinkChart lc;

              lc = GetLinkChartByPath(kglayer.URI);
              string mapPath = lc?.MapPath;
              if (mapPath != null)
              {
                // An empty ref is sent rather than the chart's current state. The last argument is
                // true here, while the save paths in OnProjectSaving and
                // OnMapViewSavingActiveProperties pass false.
                LinkChartRef lcref = new LinkChartRef(); // empty LinkChartRef

                KnowledgeLinkChartService?.SaveLinkChartDataToCIM(CoreModule.CurrentProject.ID, mapPath, lcref, true);
              }
            }
            catch { }
          });
        }
      }
    }

    /// <summary>
    /// EventHints and MapMembers are read as parallel lists. For example, if EventHints[2] is
    /// DataConnection, MapMembers[2] is the member examined.
    /// </summary>
    private async void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs obj)
    {
      for (int i = 0; i < obj.EventHints.Count; i++)
      {
        if (MapMemberEventHint.DataConnection == obj.EventHints[i])
        {
          KnowledgeGraphLayer kglayer = obj.MapMembers[i] as KnowledgeGraphLayer;
          if (kglayer != null)
          {
            await QueuedTask.Run(() =>
            {
              var path = kglayer.URI;
              var dc = kglayer.GetDataConnection() as CIMKnowledgeGraphDataConnection;
              // The service URI is derived from the layer's new data connection outside the lock,
              // so _linkChartLock covers only the lookup and the assignment of ServiceURI.
              var kgServiceUri = DataConnectionHelper.GetServiceURIFromDataConnection(dc);

              lock (_linkChartLock)
              {
                LinkChart lc = GetLinkChartByPath(path);
                if (lc != null)
                  lc.ServiceURI = kgServiceUri;
              }
            });
          }
        }
      }
    }

    /// <summary>
    /// Only a change to the map's name matters here. The new name is copied onto the link chart
    /// found by the map's URI, and maps that have no tracked chart are ignored.
    /// </summary>
    private void OnMapPropertiesChanged(MapPropertyChangedEventArgs eventArgs)
    {
      if (eventArgs == null || eventArgs.Maps == null || eventArgs.EventHints == null)
        return;
      if (!eventArgs.EventHints.Contains(MapEventHint.Name))
        return;

      foreach (var m in eventArgs.Maps)
      {
        if (m != null)
        {
          var lc = GetLinkChartByMapPath(m.URI);
          if (lc != null)
            lc.Name = m.Name;
        }
      }
    }

    private void OnMapViewClosed(MapClosedEventArgs obj)
    {
      // Handle Map view closed event: we close the linkchart overview view for a given map when the map is being closed for the last mapview
      if (obj?.MapPane?.MapView?.Map?.MapType != MapType.LinkChart)
        return;

      // Determine if the map view closed event was raised for the last map view of this map being closed by comparing
      // this closed map view to the list of mapviews for this map viewer.
      var map = obj.MapPane.MapView.Map;
      if (map == null)
        return;

      var viewerId = obj.MapPane.MapView.MapViewInternal.ViewerID;

      // If the map is not open anywhere, mapViews is null or empty and the count is zero.
      var mapViews = MappingInternal?.GetMapViews(map);
      // Worked cases: a count of 0 continues, and a count of 1 whose only view has the closing
      // viewer's ID continues. A count of 1 with a different viewer, or any count of 2 or more,
      // returns, because another view still shows the map.
      int mapViewCount = mapViews?.Count ?? 0;
      // Only proceed if we're closing the last map view or the map isn't open anywhere else
      if (mapViewCount != 0 && !(mapViewCount == 1 && mapViews[0].ViewerID == viewerId))
        return;

      // Project ID and map path are captured here, before the queued task, and the task then uses
      // these copies.
      var projectID = CoreModule.CurrentProject.ID;
      var mapPath = map.URI;
      var opManager = map.OperationManager;

      #region Remove overview centrality control pane if exists
      // The centrality pane for this map path is closed before the chart lookup, so the pane
      // closes even when no link chart is tracked for the map.
      CentralityViewModel.ClosePaneByMapPath(mapPath);
      #endregion

      #region Remove Overview from DB on Last MapView closed and unsaved
      var lc = GetLinkChartByMapPath(mapPath);
      if (lc == null)
        return;
      // Fire-and-forget: the handler does not wait for the service call, its out result is
      // discarded, and any exception is swallowed.
      _ = QueuedTask.Run(() =>
      {
        try
        {
          bool unused;
          KnowledgeLinkChartService.OnLastMapViewClosed(lc.ToLinkChartStruct(), projectID, mapPath, out unused);
        }
        catch (Exception)
        {
        }
      });
      #endregion
    }

    /// <summary>
    /// Runs after every completed draw of a link chart map. It uses the first knowledge graph layer
    /// in the map and performs a deferred update when the chart is marked UpdateNeeded.
    /// </summary>
    private async void OnDrawComplete(MapViewEventArgs arg)
    {
      var map = arg?.MapView?.Map;
      if (map == null)
        return;

      if (map.MapType != MapType.LinkChart)
        return;

      var layer = map.Layers?.OfType<KnowledgeGraphLayer>()?.FirstOrDefault();
      var lc = GetLinkChart(layer);

      // The ready event is published on every completed draw, even when lc is null, as the later
      // null check allows.
      LinkChartReadyEvent.Publish(new LinkChartReadyEventArgs(lc, layer));

      if (lc?.UpdateNeeded ?? false)
      {
        // If the update changed the topology, observers are told through NotifyTopologyUpdate. If
        // it changed anything at all, the view is redrawn on the QueuedTask thread.
        var (updated, requiresLayout) = await Current.UpdateLinkChartAsync(lc, CancelableProgressor.None);

        if (requiresLayout)
        {
            lc.NotifyTopologyUpdate();
        }

        if (updated)
        {
          await QueuedTask.Run(() =>
          {
            arg.MapView.Redraw(true);
          });
        }
      }
    }

    /// <summary>
    /// Data models are handled first, and only then are the project's link chart maps registered.
    /// </summary>
    private async void OnProjectOpened(ProjectEventArgs obj)
    {
      OnProjectOpenedDataModels(obj);
      await RegisterAllLinkChartsInProjectAsync();
    }

    /// <summary>
    /// Every MkLCRef overload ends in the private one below. A null map or item gives a null path
    /// and name to the service.
    /// </summary>
    internal LinkChartRef MkLCRef(Map map)
    {
      Project project = CoreModule.CurrentProject;
      return MkLCRef(KnowledgeLinkChartService, project.ID, map);
    }

    internal static LinkChartRef MkLCRef(IKnowledgeLinkChartService svc, int projectID, Map map)
    {
      return MkLCRef(svc, projectID, map?.URI, map?.Name);
    }

    internal static LinkChartRef MkLCRef(IKnowledgeLinkChartService svc, int projectID, MapProjectItem mapProjectItem)
    {
      return MkLCRef(svc, projectID, mapProjectItem?.Path, mapProjectItem?.Name);
    }

    private static LinkChartRef MkLCRef(IKnowledgeLinkChartService svc, int projectID, string mapUri, string mapName)
    {
      var linkChartRef = new LinkChartRef()
      {
        projectID = projectID,
        mapPath = mapUri,
        linkChartName = mapName,
      };

      // The service fills the remaining fields of the ref in place through the ref parameter.
      // RegisterAllLinkChartsInProjectAsync then keys the chart by the returned kgURI.
      svc.GetLinkChartInfos(ref linkChartRef);
      return linkChartRef;
    }

    /// <summary>
    /// Runs on the QueuedTask thread and holds _linkChartLock for the whole scan of the project's
    /// maps. It returns without change when there is no current project or no service.
    /// </summary>
    private async Task RegisterAllLinkChartsInProjectAsync()
    {
      await QueuedTask.Run(() =>
      {
        Project project = CoreModule.CurrentProject;
        IKnowledgeLinkChartService svc = KnowledgeLinkChartService;
        if (project == null || svc == null)
          return;

        // Only maps of type LinkChart are considered. Other map types and null items are passed
        // over.
        var query = project.GetMaps().GetEnumerator();
        lock (_linkChartLock)
        {
          while (query.MoveNext())
          {
            var item = query.Current;
            if (item != null && item.MapType == MapType.LinkChart)
            {
              LinkChartRef linkChartRef;

              try
              {
                linkChartRef = MkLCRef(svc, project.ID, item);
              }
              catch (Exception e)
              {
                try
                {
                  EventLog.Write(EventLog.EventType.Warning, $"Failed to Create Link Chart '{item.Path}' : {e.ToString()}", "KnowledgeLinkChartModule", "RegisterAllLinkChartsInProjectAsync", colorizeEntry: false);
                }
                catch (Exception) { }
              // A map whose ref cannot be built is logged and skipped, so one failing map does not
              // stop the others from registering.
              continue;
              }

              // An existing entry is never replaced. If two maps report the same kgURI, the first
              // one registered stays.
              if (!_linkCharts.ContainsKey(linkChartRef.kgURI))
              {
                var lc = LinkChart.FromLinkChartStruct(linkChartRef);
                _linkCharts.Add(linkChartRef.kgURI, lc);
              }
            }
          }
        }  //lock
      });
    }

    /// <summary>
    /// Portal sign-out reuses the project-save path. OnProjectSaving ignores its argument, so
    /// passing null is accepted.
    /// </summary>
    private Task OnPortalPreSignOut(PortalPreSignOutEventArgs obj) =>
        OnProjectSaving(null);

    private Task OnProjectSaving(ProjectEventArgs arg)
    {
      // The charts are copied into a list under the lock, so the lock is not held while the
      // service calls run on the QueuedTask thread.
      var linkCharts = new List<LinkChartRef>();
      lock (_linkChartLock)
      {
        // Collect all link charts to save them to the corresponding CIMMap instance
        foreach (var kvp in _linkCharts)
        {
          linkCharts.Add(kvp.Value.ToLinkChartStruct());
        }
      }

      return QueuedTask.Run(() =>
      {
        foreach (var lc in linkCharts)
        {
          KnowledgeLinkChartService?.SaveLinkChartDataToCIM(CoreModule.CurrentProject.ID, lc.mapPath, lc, false);
        }

        // After each tracked chart is saved under its own map path, one more call is made with a
        // null map path and an empty ref. This call happens even when no charts are tracked.
        LinkChartRef emptyRef = new();
        KnowledgeLinkChartService?.SaveLinkChartDataToCIM(CoreModule.CurrentProject.ID, null, emptyRef, false);
      });
    }

    private void OnMapViewSavingActiveProperties(MapViewEventArgs arg)
    {
      // Throws unless called on the thread that Interop requires, because the map and the service
      // are used directly without QueuedTask.Run.
      Interop.ThrowOnWrongThread();

      var map = arg?.MapView?.Map;

      if (map == null)
        return;

      if (map.MapType != MapType.LinkChart)
        return;

      // An unknown chart is logged, and the map still gets a default, empty ref saved to it.
      var lcr = new LinkChartRef();
      var lc = GetLinkChartByMapPath(map.URI);
      if (lc != null)
      {
        lcr = lc.ToLinkChartStruct();
      }
      else
      {
        try
        {
          // Link chart not found (!)
          EventLog.Write(EventLog.EventType.Warning, $"Unknown Link Chart: {map.URI}", "KnowledgeLinkChartModule", "OnMapViewSavingActiveProperties", colorizeEntry: false);
        }
        catch (Exception) { }
      }

      KnowledgeLinkChartService?.SaveLinkChartDataToCIM(CoreModule.CurrentProject.ID, map.URI, lcr, false);
    }

    /// <summary>
    /// Builds a fresh chart for a map and layer. CollapseRelationships starts as true, and all
    /// other settings keep LinkChart's defaults.
    /// </summary>
    internal LinkChart MakeDefaultLinkChartObject(int projectID, string mapPath, string mapName, string kglPath, string kgServiceURI) =>
        new LinkChart
        {
          ProjectID = projectID,
          URI = kglPath,
          MapPath = mapPath,
          Name = mapName,
          ServiceURI = kgServiceURI,
          CollapseRelationships = true  //default
        };

    /// <summary>
    /// Copies layout, centrality configuration, relationship collapsing, nonspatial display and
    /// service URI from sourceLC. The map path, name and layer path come from the arguments, and
    /// centrality is marked up to date.
    /// </summary>
    internal LinkChart MakeLinkChartObjectFromExisting(LinkChartRef sourceLC, string mapPath, string mapName, string kglPath)
    {
      return LinkChart.FromLinkChartStruct(new LinkChartRef
      {
        projectID = sourceLC.projectID,
        mapPath = mapPath,
        linkChartName = mapName,
        layoutParameters = sourceLC.layoutParameters,
        activeLayout = sourceLC.activeLayout,
        collapseRelationships = sourceLC.collapseRelationships,
        centralitytIsUpToDate = true,
        payload_CentralityConfiguration = sourceLC.payload_CentralityConfiguration,
        kgURI = kglPath,
        kgServiceURI = sourceLC.kgServiceURI,
        payload_NonspatialDataDisplay = sourceLC.payload_NonspatialDataDisplay
      });
    }

    /// <summary>
    /// Asks the service to delete every tracked chart. A failure for one chart is ignored so the
    /// rest are still deleted, and then the table is emptied while the lock is still held.
    /// </summary>
    private async Task DeleteLinkCharts()
    {
      await QueuedTask.Run(() =>
      {
        lock (_linkChartLock)
        {
          foreach (var kvp in _linkCharts)
          {
            var lcr = kvp.Value.ToLinkChartStruct();

            try
            {
              KnowledgeLinkChartService?.Delete(ref lcr);
            }
            catch { }
          }

          _linkCharts.Clear();
        }
      });
    }

    /// <summary>
    /// The second clear, after the await, also drops any chart added once DeleteLinkCharts released
    /// the lock. The active layout reference is reset as well.
    /// </summary>
    private async void OnProjectClosed(ProjectEventArgs eventArgs)
    {
      await DeleteLinkCharts();

      lock (_linkChartLock)
      {
        _linkCharts.Clear();
      }
      _activeLinkChartLayout = null;
    }

    /// <summary>
    /// A removed link chart map stops being tracked. Its service data is deleted only when
    /// UpdateNeeded is false, but its entry leaves the table in both cases. An added link chart map
    /// is built from the service's ref and tracked.
    /// </summary>
    private async void OnProjectItemChanged(ProjectItemsChangedEventArgs eventArgs)
    {
      // Untrack deleted LWCs
      if (eventArgs?.Action == NotifyCollectionChangedAction.Remove
          && eventArgs?.ProjectItem is MapProjectItem item
          && item.MapType == MapType.LinkChart)
      {
        // Lookup local LC by path.
        var lc = GetLinkChartByMapPath(item.Path);
        if (lc == null)
          return;

        // The key is read before the await, so the entry removed is the chart's layer path even if
        // the chart object changes meanwhile.
        var removedPath = lc.URI;
        if (lc.UpdateNeeded == false)
        {
          await DeleteLinkChart(lc);
        }

        lock (_linkChartLock)
        {
          _linkCharts.Remove(removedPath);
        }
      }

      // Track new LWCs
      else if (eventArgs?.Action == NotifyCollectionChangedAction.Add
               && eventArgs?.ProjectItem is MapProjectItem addedItem
               && addedItem.MapType == MapType.LinkChart )
      {
        await QueuedTask.Run(() =>
        {
          try
          {
            var addedLc = LinkChart.FromLinkChartStruct(MkLCRef(KnowledgeLinkChartService, Project.Current.ID, addedItem));

            var addedPath = addedLc.URI;

            lock (_linkChartLock)
            {
              // TryAdd keeps an entry already present under the same layer path, for example one
              // registered when the project opened.
              _linkCharts.TryAdd(addedPath, addedLc);
            }
          }
          catch (Exception e)
          {
            try
            {
              EventLog.Write(EventLog.EventType.Warning, $"Failed to update _linkCharts '{addedItem.Path}' : {e.ToString()}", "KnowledgeLinkChartModule", "OnProjectItemChanged", colorizeEntry: false);
            }
            catch (Exception) { }
          }
          return Task.CompletedTask;
        });
      }
    }

    /// <summary>
    /// Unlike the project item removal path, this deletes the chart's service data whether or not
    /// an update is pending, and then stops tracking it.
    /// </summary>
    private async Task OnMapRemoving(MapRemovingInternalEventArgs arg)
    {
      // Untrack deleted LWCs
      var lc = GetLinkChartByMapPath(arg.MapPath);
      if (lc != null)
      {
        var removedPath = lc.URI;
        await DeleteLinkChart(lc);

        lock (_linkChartLock)
        {
          _linkCharts.Remove(removedPath);
        }
      }
    }

    /// <summary>
    /// Applies the same deferred update as OnDrawComplete when a view first opens. Here the chart
    /// is looked up by the view's map, and the module's own UpdateLinkChartAsync overload is used.
    /// </summary>
    private async void OnMapViewInitialized(MapViewEventArgs obj)
    {
      var view = obj.MapView;
      if ((view == null) || (view?.Map == null))
        return;

      var lc = GetLinkChart(view?.Map);

      // Case: Link Chart -> Created by us for export only, non existent in the DB
      if (lc == null)
        return;

      //  Case Link Chart -> NEW. Doesn't exist in the DB
      if (lc.UpdateNeeded)
      {
        var (updated, requiresLayout) = await UpdateLinkChartAsync(lc);

        if (requiresLayout)
        {
          lc.NotifyTopologyUpdate();
        }

        if (updated)
        {
          await QueuedTask.Run(() =>
          {
            view.Redraw(true);
          });
        }
      }
    }


    /// <summary>
    /// Deletes one chart through the service and ignores failures. It does not touch _linkCharts,
    /// so callers remove the entry themselves.
    /// </summary>
    private async Task DeleteLinkChart(LinkChart linkChart)
    {
      await QueuedTask.Run(() =>
      {
        try
        {
          var lcr = linkChart.ToLinkChartStruct();
          KnowledgeLinkChartService?.Delete(ref lcr);
        }
        catch { }
      });
    }

    #endregion

    /// <summary>
    /// Refreshes application states for the newly active view. For link chart maps it also restores
    /// the active layout and the root nodes overlay.
    /// </summary>
    private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
    {
      if (obj?.OutgoingView?.Map is not null)
      {
        // Reset the server compatible state when moving to another view.
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.ServerCompatibleState);
      }

      var map = obj?.IncomingView?.Map;
      // A null map gives a null count, and the comparison is then false. For example, a selection
      // count of 1 or no map deactivates the state, while a count of 3 activates it.
      if (map?.SelectionCount >= 2)
        FrameworkApplication.State.Activate(
          "esri_knowledgeGraph_activeMapView_hasAtLeastTwoSelectionState");
      else
        FrameworkApplication.State.Deactivate(
          "esri_knowledgeGraph_activeMapView_hasAtLeastTwoSelectionState");

      if (map == null)
        return; // don't care about closed maps

      // The layer is fetched before the queued task and may be null. The null check inside the
      // task then skips all three state updates.
      var kgLayer = GetActiveKnowledgeGraphLayer(obj.IncomingView);
      await QueuedTask.Run(() =>
      {
        try
        {
          // Server compatibility, portal access and the ArcGIS-managed flag are all derived from
          // this one data connection. Any exception drops the remaining updates silently.
          var dataConnection = kgLayer?.GetDataConnection();
          if (dataConnection is not null)
          {
            UpdateAndGetServerCompatibleState(dataConnection);
            UpdateAndGetCanAccessAssociatedPortalFromLayerDataConnection(dataConnection);
            var cimdc = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection);
            UpdateIsArcGisManaged(cimdc);
          }
        }
        catch (Exception) { }

      });

      // Only deal with knowledge graph maps
      if (map.MapType == MapType.LinkChart)
      {
        // The chart is found through the active knowledge graph layer, not through the map, so a
        // link chart map without a tracked layer gets no layout or overlay update.
        var lc = GetLinkChart(kgLayer);
        if (lc != null)
        {
          UpdateActiveLayout(lc, true);
          ToggleRootNodesOverlay(lc, obj.IncomingView);
        }
      }
    }
  }
}
