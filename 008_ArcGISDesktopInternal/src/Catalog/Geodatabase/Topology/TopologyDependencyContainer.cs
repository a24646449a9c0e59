/*
 * Implements ITopologyDependencyContainer by passing both calls, with their arguments unchanged,
 * to static ItemInfoHelper methods.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    internal class TopologyDependencyContainer : ITopologyDependencyContainer
    {
        public Task<Tuple<bool, string>> ModifyTopologyFeatureClassRank(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, string featureClassName, int xyRank, int zRank)
        {
            return ItemInfoHelper.ModifyTopologyFeatureClassRank(iiv, featureClassName, xyRank, zRank);
        }

        public async Task<bool> IsNameUniqueFromChildrenAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, string name)
        {
            // Awaits the helper and returns its result, whereas the method above returns the
            // helper's task directly.
            return await ItemInfoHelper.GetIsTopologyNameUniqueFromItemInfoAsync(iiv, name);
        }
    }
}
