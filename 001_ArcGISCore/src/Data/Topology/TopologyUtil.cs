/*
 * Internal integer codes for topology element kinds: node 1, edge 2.
 */
namespace ArcGIS.Core.Data.Topology {
  internal static class TopologyUtil {
        internal const int TOPOLOGY_TYPE_NODE = 1;
        internal const int TOPOLOGY_TYPE_EDGE = 2;
    }
}
