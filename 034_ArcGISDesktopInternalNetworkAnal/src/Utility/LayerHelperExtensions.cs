using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Analysis layer helpers: the solve types a layer can be made for, and a layer's path through
  /// its group ancestors (the form the geoprocessing tools take a layer by).
  /// </summary>
  internal static class LayerHelperExtensions
  {
    private const string LayerPathDelimiter = "\\";

    /// <summary>
    /// Every solve type that a layer is made for (all but Mixed, None and Custom).
    /// </summary>
    internal static NASolveType[] GetConcreteSolveTypes()
      => Enum.GetValues<NASolveType>()
        .Where(solveType => solveType != NASolveType.Mixed && solveType != NASolveType.None && solveType != NASolveType.Custom)
        .ToArray();

    internal static bool IsAnyFleetRoutingAnalysisType(this NASolveType solveType)
      => solveType == NASolveType.VehicleRoutingProblem || solveType == NASolveType.LastMileDelivery || solveType == NASolveType.WasteCollection;

    /// <summary>The generic vehicle routing problem (not one of the fleet routing types made for one purpose).</summary>
    internal static bool IsGenericFleetRoutingAnalysisType(this NASolveType solveType)
      => solveType == NASolveType.VehicleRoutingProblem;

    /// <summary>The fleet routing types made for one purpose (not the generic vehicle routing problem).</summary>
    internal static bool IsSpecificFleetRoutingAnalysisType(this NASolveType solveType)
      => solveType == NASolveType.LastMileDelivery || solveType == NASolveType.WasteCollection;

    /// <summary>
    /// The map's layer of that ID at any depth, null where there is none.
    /// </summary>
    internal static Layer FindLayerByID(this Map map, int layerID)
      => layerID < 0 ? null : ((ILayerContainerInternal)map)?.FindLayer(layerID, true);

    /// <summary>
    /// The names of the layer's group ancestors and its own, joined by backslashes; an empty
    /// string where the map has no layer of that ID.
    /// </summary>
    internal static string FindLayerAncestorsAndSelfPath(this Map map, int layerID)
    {
      Layer layer = map?.FindLayerByID(layerID);
      if (layer == null)
        return string.Empty;
      var names = new List<string>();
      for (Layer ancestorOrSelf = layer; ancestorOrSelf != null; ancestorOrSelf = ancestorOrSelf.Parent as Layer)
        names.Insert(0, ancestorOrSelf.Name);
      return string.Join(LayerPathDelimiter, names);
    }

    internal static bool IsLayerValid(this Layer layer) => layer != null && layer.Valid;

    /// <summary>A network dataset layer or an analysis layer.</summary>
    internal static bool IsNetworkLayer(this Layer layer) => layer is NetworkDatasetLayer || layer is NetworkAnalystLayer;

    internal static IReadOnlyList<Layer> GetLayersAsFlattenedList(this IReadOnlyList<Layer> layers)
      => LayerContainerUtil.Flatten(layers ?? []);

    /// <summary>The map's network layers at any depth (only the valid ones when asked).</summary>
    internal static Layer[] GetNetworkLayers(this Map map, bool onlyValidNetworkLayers)
      => map?.GetLayersAsFlattenedList().Where(lyr => lyr.IsNetworkLayer() && (!onlyValidNetworkLayers || lyr.IsLayerValid())).ToArray() ?? [];

    internal static NetworkAnalystLayer[] GetNetworkAnalystLayers(this Map map)
      => map?.GetLayersAsFlattenedList().OfType<NetworkAnalystLayer>().ToArray() ?? [];

    /// <summary>The map's layers of those IDs that it has, in the order of the IDs.</summary>
    internal static Layer[] FindLayersByIDs(this Map map, IEnumerable<int> layerIDs)
      => layerIDs?.Select(map.FindLayerByID).Where(lyr => lyr != null).ToArray() ?? [];

    /// <summary>
    /// The network layers selected in the contents of the active view of the map, each selected
    /// sublayer standing for the network layer that holds it (only the valid ones when asked).
    /// </summary>
    internal static IEnumerable<Layer> GetNetworkLayersAssociatedWithSelection(this Map map, bool onlyValidNetworkLayers)
    {
      var mapView = MapView.Active;
      if (map == null || mapView?.Map != map)
        return [];
      return mapView.GetSelectedLayers()
        .Select(lyr => { while (lyr != null && !lyr.IsNetworkLayer()) lyr = lyr.Parent as Layer; return lyr; })
        .Where(lyr => lyr != null && (!onlyValidNetworkLayers || lyr.IsLayerValid()))
        .Distinct().ToArray();
    }

    internal static IEnumerable<NetworkAnalystLayer> GetNetworkAnalystLayersAssociatedWithSelection(this Map map, bool onlyValidNetworkLayers)
      => map.GetNetworkLayersAssociatedWithSelection(onlyValidNetworkLayers).OfType<NetworkAnalystLayer>();

    /// <summary>The analysis types whose locations are consolidated uniformly by street (arc routing).</summary>
    internal static bool HasLocationTypeThatRequiresUniformConsolidationByArc(this NASolveType solveType)
      => solveType == NASolveType.WasteCollection;

    internal static SelectionSetInternal ToSelectionSetInternal(this SelectionSet selection)
      => SelectionSetInternal.FromMapMemberIDSetInternal(selection.InternalIDSet);

    /// <summary>
    /// The analysis layer whose locations are consolidated by street that has a location class
    /// selected in the active map, that class and its selected IDs; no layer, None and no IDs
    /// where there is none.
    /// </summary>
    internal static Task<(NetworkAnalystLayer, ArcGIS.Desktop.Internal.Mapping.NAClassType, HashSet<long>)> QueryArcRoutingSelectionExpandContextAsync()
      => QueuedTask.Run(() =>
      {
        var selection = MapView.Active?.Map?.GetSelection();
        if (selection != null)
          foreach (var (layer, oids) in selection.ToSelectionSetInternal().GetLayerSelection())
            if (layer is FeatureLayer && layer.Parent is NetworkAnalystLayer naLayer && naLayer.SolveType.HasLocationTypeThatRequiresUniformConsolidationByArc())
              foreach (var naClassType in Enum.GetValues<ArcGIS.Desktop.Internal.Mapping.NAClassType>())
                if (naClassType != ArcGIS.Desktop.Internal.Mapping.NAClassType.None && ((IInternalNetworkAnalystLayer)naLayer).FindSubDataLayer(naClassType) == layer)
                  return (naLayer, naClassType, oids.ToHashSet());
        return ((NetworkAnalystLayer)null, ArcGIS.Desktop.Internal.Mapping.NAClassType.None, new HashSet<long>());
      });
  }
}
