using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The module's circuit calls to the service on the active map's utility network layer.
  /// </summary>
  public partial class NetworkAnalysisFacilityModule
  {
    /// <summary>The verification's error code, message, and whether the circuit was deleted.</summary>
    internal Task<(int, string, bool?)> VerifyCircuit(string telecomDomainNetworkName, string circuitName)
    {
      return QueuedTask.Run(() =>
      {
        string path = GetUtilityNetworkLayerPath(MappingInternal.ActiveMapView?.Map);
        FacilityNetworkAnalystService.VerifyCircuit(CurrentProjectID, path, telecomDomainNetworkName, circuitName,
          out int errorCode, out string errorMessage, out bool isDeleted);
        return (errorCode, errorMessage, (bool?)isDeleted);
      });
    }

    /// <summary>
    /// The subcircuits of each of the circuits (by name), as pairs of subcircuit name and id;
    /// circuits without subcircuits are left out.
    /// </summary>
    internal Task<Dictionary<string, List<SubcircuitNameIDPair>>> GetCircuitAndSubcircuitPairings(string telecomDomainNetworkName,
      string[] circuitNames, string[] circuitIDs)
    {
      return QueuedTask.Run(() =>
      {
        string path = GetUtilityNetworkLayerPath(MappingInternal.ActiveMapView?.Map);
        FacilityNetworkAnalystService.GetCircuitSubcircuitPairs(CurrentProjectID, path, telecomDomainNetworkName, circuitNames, circuitIDs,
          out string[] outputCircuitNames, out string[] subcircuitNames, out string[] subcircuitIDs);

        var pairings = new Dictionary<string, List<SubcircuitNameIDPair>>();
        for (int i = 0; i < (outputCircuitNames?.Length ?? 0); i++)
        {
          if (!pairings.TryGetValue(outputCircuitNames[i], out var pairs))
            pairings[outputCircuitNames[i]] = pairs = new List<SubcircuitNameIDPair>();
          pairs.Add(new SubcircuitNameIDPair(subcircuitNames[i], subcircuitIDs[i]));
        }
        return pairings;
      });
    }
  }
}
