namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Threading.Tasks;
  using System.Windows;
  using ArcGIS.Core;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Data;
  using ArcGIS.Core.Internal.CIM;
  using ArcGIS.Desktop.Catalog;
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.Editing;
  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Framework.Contracts;
  using ArcGIS.Desktop.Framework.Dialogs;
  using ArcGIS.Desktop.Framework.Events;
  using ArcGIS.Desktop.Framework.Threading.Tasks;
  using ArcGIS.Desktop.Internal.Core;
  using ArcGIS.Desktop.Internal.Mapping;
  using ArcGIS.Desktop.Internal.Mapping.Controls;
  using ArcGIS.Desktop.Internal.Mapping.Events;
  using ArcGIS.Desktop.KnowledgeGraph;
  using ArcGIS.Desktop.Layouts;
  using ArcGIS.Desktop.Layouts.Events;
  using ArcGIS.Desktop.Mapping;
  using ArcGIS.Desktop.Mapping.Events;
  using ArcGIS.Desktop.Search;

  /// <summary>
  /// Represents a KnowledgeGraph Addin OnRamp.
  /// </summary>
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
  {
    /// <summary>
    /// The graph layer that is currently active in a map.
    /// </summary>
    /// <param name="mapView">The map view to look for the active knowledge graph layer.</param>
    /// <returns>Returns the <see cref="KnowledgeGraphLayer" /> currently active in a map.</returns>
    internal static KnowledgeGraphLayer? GetActiveKnowledgeGraphLayer(MapView? mapView = null)
    {
      KnowledgeGraphLayer? kgLayer = null;
      Map? map = null;

      if (mapView is null)
      {
        // If there are multple knowledge graph layers selected return null to pass through
        if (MappingInternal.ActiveTOC?.SelectedLayers?.OfType<KnowledgeGraphLayer>().Count() > 1)
          return null;

        // Any KG selected on the map?
        kgLayer = MappingInternal.ActiveTOC?.SelectedLayers?.OfType<KnowledgeGraphLayer>().FirstOrDefault();
        map = MappingInternal?.ActiveMapView?.Map;
      }
      else
      {
        // Any KG selected on the map?
        if (mapView.GetSelectedLayers().OfType<KnowledgeGraphLayer>().Count() == 1)
          kgLayer = mapView.GetSelectedLayers().OfType<KnowledgeGraphLayer>().FirstOrDefault();
        else
        {
          // Is there only one KG in the whole map?
          var singleKgLayer = mapView.Map?.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>()?.Safe();
          if (singleKgLayer is not null && singleKgLayer.Count() == 1)
            kgLayer = singleKgLayer.First();
        }
        map = mapView.Map;
      }

      // Give up and just use a link chart?
      if (kgLayer is null)
      {
        lock (_linkChartLock)
        {
          // Any KG displayed on the map?
          // Note: the URI is the layer (name) + KG data connection URI - not the full URI
          var displayedKGLayersOpen = map?.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>()?.Safe();
          if (displayedKGLayersOpen != null)
          {
            // Falls back to the first layer in the map that already has a link chart registered
            // under its layer URI.
            kgLayer = displayedKGLayersOpen.Where(l => Current._linkCharts.TryGetValue(l.URI, out _)).FirstOrDefault();
          }
        }
      }

      return kgLayer;
    }

    /// <summary>
    /// Adds a knowledge graph layer URI and link chart association to the dictionary.
    /// </summary>
    /// <param name="layer">The internal knowledge graph layer.</param>
    /// <param name="linkChart">The link chart associated to the knowledge graph layer.</param>
    /// <param name="forceUpdate">Whether the link chart should be updated if it exists already.</param>
    internal void AddLinkChart(Layer layer, LinkChart linkChart, bool forceUpdate = false)
    {
      // Entries without a service URI or name are never stored, because the association and name
      // lookups match on those values.
      if (layer is null || linkChart is null || string.IsNullOrWhiteSpace(linkChart.ServiceURI) || string.IsNullOrWhiteSpace(linkChart.Name))
        return;

      lock (_linkChartLock)
      {
        // The key is the layer URI, so one layer keeps one link chart. Without forceUpdate, the
        // first link chart added for a layer stays.
        if (!_linkCharts.TryAdd(layer.URI, linkChart))
        {
          if (forceUpdate)
            _linkCharts[layer.URI] = linkChart;
        }
      }
    }

    /// <summary>
    /// Get a link chart in the dictionary by matching on the given name.
    /// </summary>
    /// <param name="name">The link chart's name to find.</param>
    /// <returns>Returns a <see cref="LinkChart" /> with the matching name.</returns>
    internal LinkChart? GetLinkChartByName(string name)
    {
      LinkChart? lc = null;
      // Null or whitespace input returns null without taking the lock.
      if (!string.IsNullOrWhiteSpace(name))
      {
        lock (_linkChartLock)
        {
          lc = _linkCharts
            .Where(lc => string.Compare(lc.Value.Name, name) == 0)
            .Select(lc => lc.Value)
            .FirstOrDefault();
        }
      }
      return lc;
    }

    /// <summary>
    /// Get a link chart in the dictionary by matching on the map path.
    /// </summary>
    /// <param name="mapPath">The map path to find.</param>
    /// <returns>Returns a <see cref="LinkChart" /> with the matching map path.</returns>
    internal LinkChart? GetLinkChartByMapPath(string mapPath)
    {
      LinkChart? lc = null;
      if (!string.IsNullOrWhiteSpace(mapPath))
      {
        lock (_linkChartLock)
        {
          lc = _linkCharts
            .Where(lc => string.Compare(lc.Value.MapPath, mapPath) == 0)
            .Select(lc => lc.Value)
            .FirstOrDefault();
        }
      }
      return lc;
    }

    /// <summary>
    /// Get a link chart in the dictionary by matching on the path.
    /// </summary>
    /// <param name="path">The (link chart URI) path to find.</param>
    /// <returns>Returns a <see cref="LinkChart" /> with the matching link chart path URI.</returns>
    internal LinkChart? GetLinkChartByPath(string path)
    {
      LinkChart? lc = null;
      if (!string.IsNullOrWhiteSpace(path))
      {
        lock (_linkChartLock)
        {
          lc = _linkCharts
            .Where(lc => string.Compare(lc.Value.URI, path) == 0)
            .Select(lc => lc.Value)
            .FirstOrDefault();
        }
      }
      return lc;
    }

    /// <summary>
    /// Gets the link chart documents associated to the knowledge graphs.
    /// </summary>
    /// <param name="kgServiceURIs">The knowledge graph service URI's.</param>
    /// <returns>A <see cref="List{T}" /> of link chart documents.</returns>
    internal List<LinkChart> GetAssociatedLinkCharts(HashSet<string> kgServiceURIs)
    {
      List<LinkChart> res;
      lock (_linkChartLock)
      {
        // ToList must stay inside the lock. A deferred query would enumerate the dictionary after
        // the lock is released.
        res = _linkCharts
          .Where(p => kgServiceURIs.Contains(p.Value.ServiceURI))
          .Select(p => p.Value)
          .Safe()
          .ToList();
      }
      return res;
    }

    /// <summary>
    /// Gets the link chart URI's associated to the knowledge graph.
    /// </summary>
    /// <param name="kgServiceURI">The knowledge graph service URI's.</param>
    /// <returns>A <see cref="List{T}" /> of link chart URI's.</returns>
    internal List<string> GetAssociatedLinkChartURIs(string kgServiceURI)
    {
      List<string> res;
      lock (_linkChartLock)
      {
        // This returns the dictionary keys, which are knowledge graph layer URIs.
        // GetAssociatedLinkChartMaps compares them with the layer URIs of each map.
        res = _linkCharts
          .Where(p => string.Compare(kgServiceURI, p.Value.ServiceURI) == 0)
          .Select(p => p.Key)
          .Safe()
          .ToList();
      }
      return res;
    }

    /// <summary>
    /// Gets the active map path.
    /// </summary>
    /// <returns>Returns the active map path.</returns>
    internal static string? GetActiveMapPath()
    {
      // Only a contents pane, table pane or map pane counts as a map context. With any other
      // active window this returns null, and callers then exclude no map.
      if (FrameworkApplication.ActiveWindow is ContentsDockPaneViewModel
        || FrameworkApplication.ActiveWindow is ITablePane
        || FrameworkApplication.ActiveWindow is IMapPane)
      {
        return MappingInternal.ActiveMapView?.Map?.URI;
      }
      return null;
    }

    /// <summary>
    /// Gets the link chart documents associated to the knowledge graphs.
    /// </summary>
    /// <param name="kgServiceURIs">The knowledge graph service URI's.</param>
    /// <param name="excludeActiveMap">Whether to get the active map link chart documents.</param>
    /// <param name="state">The open or closed state of the items.</param>
    /// <returns>A <see cref="List{T}" /> of link chart documents.</returns>
    internal static List<LinkChart>? GetAssociatedLinkCharts(HashSet<string> kgServiceURIs, bool excludeActiveMap, ItemState state)
    {
      var map = excludeActiveMap ? GetActiveMapPath() : null;

      // All link chart documents associated these KG services
      var associatedLinkCharts = Current.GetAssociatedLinkCharts(kgServiceURIs);

      // Open documents
      List<LinkChart>? res = null;
      // Any other state leaves res null, and null is returned.
      switch (state)
      {
        case ItemState.Open:
          {
            res = new List<LinkChart>();

            // Get all open map panels, 1 instance per map path and remove common maps
            var allDisplayedMaps = FrameworkApplication.Panes?.OfType<IMapPane>()?.Safe()?.Cast<Pane>()?.Where(p => p.ContentID is not null)?.GroupBy(p => p.ContentID)?.Select(g => g.FirstOrDefault());
            if (allDisplayedMaps is not null)
            {
              foreach (var mapPane in allDisplayedMaps)
              {
                if (mapPane is not null)
                {
                  // Only link chart associated with knowledge graph services and view name
                  var lc = associatedLinkCharts.Find(lc => string.Compare(lc.MapPath, mapPane.ContentID) == 0);
                  // Compare returns 0 for the active map path, which drops it. When map is null,
                  // nothing is dropped, because MapPath was already matched to a non-null content
                  // ID.
                  if (lc is not null && string.Compare(lc.MapPath, map) != 0)
                    res.Add(lc);
                }
              }
            }
          }
          break;
        case ItemState.Closed:
          // Closed returns every associated link chart without looking at panes.
          res = associatedLinkCharts;
          break;
      }
      if (res is not null)
        res.Sort((lc1, lc2) => { return string.Compare(lc1.Name, lc2.Name); });
      return res;
    }

    /// <summary>
    /// Gets the associated maps with the knowledge graph link charts associated to the knowledge graph.
    /// </summary>
    /// <param name="kgServiceURI">The knowledge graph service URI.</param>
    /// <returns>Returns a <see cref="List{T}" /> of maps with the associated knowledge graph layers.</returns>
    internal static List<Map> GetAssociatedLinkChartMaps(string kgServiceURI)
    {
      List<Map> mapPaths = new();

      var associatedLinkChartURIs = Current?.GetAssociatedLinkChartURIs(kgServiceURI);
      // No link charts for this service gives an empty list, not null.
      if (associatedLinkChartURIs.IsEmpty())
        return mapPaths;

      // Get all map panels
      foreach (var map in MappingInternal.Maps)
      {
        // Maps that are not displayed are skipped even if they hold an associated layer.
        if (IsDisplayed(map))
        {
          // Create the possible KG layers
          if (map.GetLayersAsFlattenedList().Where(l => l is KnowledgeGraphLayer).Select(l => l.URI).Safe().Intersect(associatedLinkChartURIs).Any())
            mapPaths.Add(map);
        }
      }

      mapPaths.Sort((m1, m2) => { return string.Compare(m1.Name, m2.Name); });
      return mapPaths;
    }

    /// <summary>
    /// Gets the associated knowledge graph investigations with the knowledge graph network.
    /// </summary>
    /// <param name="kgServiceURIs">The knowledge graph service URIs.</param>
    /// <returns>Returns a list of <see cref="KnowledgeGraphInvestigationProjectItem" /> with the associated knowledge graphs.</returns>
    internal static List<KnowledgeGraphInvestigationProjectItem>? GetAssociatedInvestigations(HashSet<string> kgServiceURIs)
    {
      var project = CoreModule.CurrentProject;
      if (project == null)
        return null;

      List<KnowledgeGraphInvestigationProjectItem> res = new();
      var kgDataConnections = project.GetItems<KnowledgeGraphInvestigationProjectItem>().ToList();
      if (kgDataConnections is not null)
      {
        foreach (var kgDataConnection in kgDataConnections)
        {
          var serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(kgDataConnection.DataConnection);
          // Investigations whose data connection yields no service URI are left out.
          if (serviceURI is not null && kgServiceURIs.Contains(serviceURI))
            res.Add(kgDataConnection);
        }
      }
      res.Sort((i1, i2) => { return string.Compare(i1.Name, i2.Name); });
      return res;
    }

    /// <summary>
    /// Gets the loaded and displayed maps.
    /// </summary>
    /// <param name="mapTypes">The map types.</param>
    /// <param name="excludeActiveMap">Whether to exclude the active map.</param>
    /// <returns>Returns all loaded and displayed Maps.</returns>
    internal static IEnumerable<Map> GetLoadedDisplayedMaps(HashSet<MapType> mapTypes, bool excludeActiveMap = false)
    {
      var skipMap = excludeActiveMap ? GetActiveMapPath() : null;
      // A null skipMap never compares equal to a non-null map URI, so no map is skipped.
      return MappingInternal.Maps.Where(m => mapTypes.Contains(m.MapType) && IsDisplayed(m) && string.Compare(m.URI, skipMap) != 0).Safe();
    }

    /// <summary>
    /// Gets the displayed maps.
    /// </summary>
    /// <param name="mapTypes">The map types.</param>
    /// <param name="excludeActiveMap">Whether to exclude the active map.</param>
    /// <returns>Returns all displayed Maps.</returns>
    internal static IEnumerable<MapProjectItem> GetDisplayedMaps(HashSet<MapType> mapTypes, bool excludeActiveMap = false)
    {
      // All item project paths
      HashSet<string>? allDisplayedMapPaths;

      // Get any associated document project item paths
      var project = CoreModule.CurrentProject;
      if (project != null)
      {
        allDisplayedMapPaths =
          new HashSet<string>(FrameworkApplication.Panes?.OfType<IMapPane>()?.Safe()?.Cast<Pane>()?.Where(p => p.ContentID is not null)?.Select(g => g.ContentID)
          .ToList());
        if (excludeActiveMap)
        {
          var map = GetActiveMapPath();
          if (map is not null)
            allDisplayedMapPaths.Remove(map);
        }
        // A project map counts as displayed when its Path equals the content ID of an open map
        // pane.
        return project.GetMaps().Where(mapProjectItem => mapTypes.Contains(mapProjectItem.MapType) && allDisplayedMapPaths.Contains(mapProjectItem.Path)).Safe();
      }
      else
        return new List<MapProjectItem>();
    }

    /// <summary>
    /// Gets the associated and displayed maps sorted by name.
    /// </summary>
    /// <param name="mapTypes">The map types.</param>
    /// <param name="excludeActiveMap">Whether to exclude the active map.</param>
    /// <returns>Returns all associated and displayed Maps sorted by name.</returns>
    internal static IEnumerable<MapProjectItem> GetSortedDisplayedMaps(HashSet<MapType> mapTypes, bool excludeActiveMap = false)
    {
      return GetDisplayedMaps(mapTypes, excludeActiveMap).OrderBy(m => m.Name);
    }

    /// <summary>
    /// Gets the associated and displayed maps with the knowledge graphs.
    /// Maps are loaded in the TOC and in the map panels.
    /// </summary>
    /// <param name="possibleKgServiceURIs">The possible knowledge graph service URIs.</param>
    /// <param name="excludeActiveMap">Whether to exclude the active map.</param>
    /// <returns>Returns a list of Map document items.</returns>
    internal static async Task<List<MapProjectItem>> GetKnowledgeGraphDisplayedMaps(HashSet<string> possibleKgServiceURIs, bool excludeActiveMap = false)
    {
      // All item project paths
      HashSet<string>? allDisplayedMapPaths =
        new(FrameworkApplication.Panes?.OfType<IMapPane>()?.Safe()?.Cast<Pane>()?.Where(p => p.ContentID is not null)?.Select(g => g.ContentID)
        .ToList());
      // The active map is removed from the path set before the queued task runs, so its path is
      // never matched.
      if (excludeActiveMap)
      {
        var map = GetActiveMapPath();
        if (map is not null)
          allDisplayedMapPaths.Remove(map);
      }

      List<MapProjectItem> res = new();
      await QueuedTask.Run(() =>
      {
        var project = CoreModule.CurrentProject;
        var kgService = KnowledgeGraphService;

        if (project is not null && kgService is not null)
        {
          foreach (var mapProjectItem in project.GetMaps())
          {
            // Scene maps are never returned, even when they hold a matching graph layer.
            if (mapProjectItem is not null && mapProjectItem.MapType != MapType.Scene && allDisplayedMapPaths.Contains(mapProjectItem.Path))
            {
              string[]? layerNames = null;
              string[]? dataConnectionURIs = null;
              string[]? wktStrings = null;
              // The three out arrays run in parallel: dataConnectionURIs[idx] and wktStrings[idx]
              // belong to the layer named layerNames[idx] in this map.
              kgService.AllKnowledgeLayerNamesDCsURIsInMap(ArcGIS.Desktop.Core.Project.Current.ID, mapProjectItem.Path, ref layerNames, ref dataConnectionURIs, ref wktStrings);
              for (int idx = 0, count = layerNames.Length; idx < count; idx++)
              {
                // Each entry is serialized CIM XML. It must be upgraded and deserialized into a
                // knowledge graph data connection before a service URI can be read, and entries
                // that yield no service URI are skipped.
                var serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(XmlUtil.UpgradeAndDeserializeCIMObject(dataConnectionURIs[idx]) as CIMKnowledgeGraphDataConnection);
                if (serviceURI is not null && possibleKgServiceURIs.Contains(serviceURI))
                {
                  res.Add(mapProjectItem);
                  // Stop at the first matching layer so a map with several layers from the wanted
                  // graphs is added only once.
                  break;
                }
              }
            }
          }
        }
      });
      // Sorting happens after the await, once every matching map has been collected.
      res.Sort((m1, m2) => { return string.Compare(m1.Name, m2.Name); });
      return res;
    }

    /// <summary>
    /// Gets the associated knowledge graph views with the knowledge graph network.
    /// </summary>
    /// <param name="kgServiceURI">The knowledge graph service URI.</param>
    /// <returns>Returns a list of <see cref="KnowledgeGraphViewVM" /> with the associated knowledge graphs.</returns>
    internal static async Task<List<KnowledgeGraphViewVM>> GetKnowledgeGraphViews(string kgServiceURI)
    {
      List<KnowledgeGraphViewVM> graphViews = new();
      await QueuedTask.Run(() =>
      {
        foreach (var pane in FrameworkApplication.Panes)
        {
          // Views are matched on the service URI of their data connection. The panes are read
          // inside the queued task.
          if (pane is KnowledgeGraphViewVM graphView && Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(graphView.DataConnection) == kgServiceURI)
          {
            graphViews.Add(graphView);
          }
        }
      });
      graphViews.Sort((v1, v2) => { return string.Compare(v1.Model.Title, v2.Model.Title); });
      return graphViews;
    }

    /// <summary>
    /// Updates the link chart layout control.
    /// </summary>
    internal void UpdateLinkChartLayoutControl()
    {
      var layout = ActiveLinkChartLayout;
      if (layout is not null)
      {
        // These values are read before the UI-thread call so the closure uses only captured
        // copies. The plug-in wrapper is then updated on the UI thread.
        var img = layout.Image;
        var tooltip = layout.Tooltip;
        var displayName = layout.DisplayName;
        Utilities.ThreadHelper.RunOnUIThread(() =>
        {
          var wrapper = FrameworkApplication.GetPlugInWrapper(LinkChartConstants.LinkChartLayoutButtonID, true);
          if (wrapper is not null)
          {
            wrapper.LargeImage = img;
            wrapper.Tooltip = tooltip;
            wrapper.TooltipHeading = displayName;
            // The caption is always the default resource text. Only the image, tooltip and heading
            // follow the active layout.
            wrapper.Caption = Properties.Resources.Lch_LinkChartDefaultLayoutCaption;
          }
        });
      }
    }

    /// <summary>
    /// Updates the link chart layout states.
    /// </summary>
    internal void UpdateLinkChartLayoutStates()
    {
      var layout = ActiveLinkChartLayout;
      if (layout is not null)
      {
        var pane = FrameworkApplication.Panes?.ActivePane;
        // Each state is set either on or off, so a flag from an earlier layout does not stay on
        // the pane. With no active layout, both states are left as they are.
        if (layout.IsGeographicLayout)
          pane?.State.Activate(KnowledgeGraphConstants.HasLinkChartGeographicLayoutState);
        else
          pane?.State.Deactivate(KnowledgeGraphConstants.HasLinkChartGeographicLayoutState);

        if (layout.IsChronologicalLayout)
          pane?.State.Activate(KnowledgeGraphConstants.HasLinkChartChronologicLayoutState);
        else
          pane?.State.Deactivate(KnowledgeGraphConstants.HasLinkChartChronologicLayoutState);
      }
    }
  }
}
