using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The module's network layer lookups: which network layer of a map the commands work on, its
  /// type and path (its URI, as the service takes it), and the service calls that take them.
  /// </summary>
  public partial class NetworkAnalysisFacilityModule
  {
    /// <summary>The current project's id, as the service calls take it.</summary>
    internal int CurrentProjectID => Project.Current.GetID();

    /// <summary>The map's selected utility network layer, else its first one.</summary>
    internal UtilityNetworkLayer GetUNLayer(Map map) => map == null ? null : GetSelectedUtilityNetworkLayerInMap(map);

    /// <summary>The map's selected trace network layer, else its first one.</summary>
    internal TraceNetworkLayer GetTNLayer(Map map) => map == null ? null : GetSelectedTraceNetworkLayerInMap(map);

    internal string GetUtilityNetworkLayerPath(Map map) => (GetUNLayer(map) ?? FindUtilityNetworkLayer(map))?.URI ?? string.Empty;

    internal string GetTraceNetworkLayerPath(Map map) => (GetTNLayer(map) ?? FindTraceNetworkLayer(map))?.URI ?? string.Empty;

    /// <summary>
    /// A utility network when the map holds one, else a trace network when it holds one, else
    /// unknown.
    /// </summary>
    internal esriBaseNetworkLayerType GetBaseNetworkLayerType(Map map)
    {
      if (!string.IsNullOrEmpty(GetUtilityNetworkLayerPath(map)))
        return esriBaseNetworkLayerType.esriBNLTUtilityNetwork;
      if (!string.IsNullOrEmpty(GetTraceNetworkLayerPath(map)))
        return esriBaseNetworkLayerType.esriBNLTTraceNetwork;
      return esriBaseNetworkLayerType.esriBNLTUnknown;
    }

    internal string GetBaseNetworkLayerPath(Map map, esriBaseNetworkLayerType baseNetworkLayerType)
    {
      switch (baseNetworkLayerType)
      {
        case esriBaseNetworkLayerType.esriBNLTUtilityNetwork:
          return GetUtilityNetworkLayerPath(map);
        case esriBaseNetworkLayerType.esriBNLTTraceNetwork:
          return GetTraceNetworkLayerPath(map);
        default:
          return string.Empty;
      }
    }

    /// <summary>The path of the map's network layer, of whichever kind the map holds.</summary>
    internal string GetBaseNetworkLayerPath(Map map) => GetBaseNetworkLayerPath(map, GetBaseNetworkLayerType(map));

    internal (esriBaseNetworkLayerType, string) GetBaseNetworkLayerTypeAndPath(Map map)
    {
      var type = GetBaseNetworkLayerType(map);
      return (type, GetBaseNetworkLayerPath(map, type));
    }

    /// <summary>
    /// The feature layers and/or tables under the network layer with the given path.
    /// </summary>
    internal List<MapMember> GetLayers(Map map, string networkLayerPath, bool skipFeatures, bool skipTables)
    {
      var members = new List<MapMember>();
      if (map == null || string.IsNullOrEmpty(networkLayerPath))
        return members;

      if (!(map.GetLayersAsFlattenedList().FirstOrDefault(layer => layer.URI == networkLayerPath) is CompositeLayer networkLayer))
        return members;

      if (!skipFeatures)
        members.AddRange(networkLayer.GetLayersAsFlattenedList().OfType<FeatureLayer>());
      if (!skipTables && networkLayer is IStandaloneTableContainer tableContainer)
        members.AddRange(tableContainer.StandaloneTables);
      return members;
    }

    /// <summary>
    /// Whether the active map's network layer reads from a workspace of the given kind.
    /// </summary>
    internal bool CheckWorkspaceType(WorkspaceFactory workspaceFactory)
    {
      var map = MappingInternal.ActiveMapView?.Map;
      Layer networkLayer = (Layer)GetUNLayer(map) ?? GetTNLayer(map);
      return networkLayer != null
        && (networkLayer as IInternalMapMember).DataConnection is CIMStandardDataConnection connection
        && connection.WorkspaceFactory == workspaceFactory;
    }

    /// <summary>The map's layers (their ids) that draw the network class with the given id.</summary>
    internal Task<int[]> QueryLayersByClassIDAsync(Map map, int classID)
    {
      return QueuedTask.Run(() => FacilityNetworkAnalystService.QueryLayersByClassID(CurrentProjectID, map.URI, classID));
    }

    internal Task<string> GetClassNameByClassIDAsync(MapViewInternal mapView, string baseNetworkLayerPath, int classID)
    {
      return QueuedTask.Run(() => FacilityNetworkAnalystService.GetClassNameByClassID(CurrentProjectID, mapView.Map.URI, baseNetworkLayerPath, classID));
    }

    /// <summary>
    /// Selects the feature in the layers with the given ids; addToSelection adds it to the
    /// selection whatever the combination method.
    /// </summary>
    internal Task SetSelectionAsync(Map map, long oid, int[] layerIDs, SelectionCombinationMethod combinationMethod,
      bool addToSelection, Progressor progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        var selection = map.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>()
          .Where(layer => layerIDs.Contains(((IInternalMapMember)layer).ID))
          .ToDictionary(layer => (MapMember)layer, layer => new List<long> { oid });
        map.SetSelection(SelectionSet.FromDictionary(selection),
          addToSelection ? SelectionCombinationMethod.Add : combinationMethod);
      }, progressor);
    }

    /// <summary>
    /// Zooms to (isFlash: the zoom command flashes the element next) or pans to the network
    /// element in the first layer that draws its class.
    /// </summary>
    internal async Task ZoomOrPanToAsync(Map map, MapViewInternal mapView, bool isFlash, int classID, long oid, Progressor progressor = null)
    {
      int[] layerIDs = await QueryLayersByClassIDAsync(map, classID);
      if (mapView == null || NAFacilityUtil.IsEmpty(layerIDs))
        return;

      var layer = map.GetLayersAsFlattenedList().FirstOrDefault(item => ((IInternalMapMember)item).ID == layerIDs[0]);
      if (layer == null)
        return;
      if (isFlash)
        mapView.ZoomToFeature(layer, new[] { oid });
      else
        mapView.PanToFeature(layer, new[] { oid });
    }
  }
}
