using System;
using System.Collections.Generic;
using System.Linq;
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
  }
}
