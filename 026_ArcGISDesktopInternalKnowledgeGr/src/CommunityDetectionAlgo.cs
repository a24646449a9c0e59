/*
 * Numbers five community detection algorithms from 0 to 4, in the same order as the first five
 * members of CommunityDetectionAlgorithm.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public enum CommunityDetectionAlgo
    {
        Louvain = 0,
        GirvanNewman = 1,
        Biconnected = 2,
        WeaklyConnected = 3,
        StronglyConnected = 4
    }
}
