/*
 * Async helpers that set a topology feature class's XY and Z ranks, returning a flag with a
 * string, and check that a child name is unique.
 */
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    internal interface ITopologyDependencyContainer
    {
        Task<Tuple<bool, string>> ModifyTopologyFeatureClassRank(ItemInfoValue iiv, string featureClassName, int xyRank, int zRank);
        Task<bool> IsNameUniqueFromChildrenAsync(ItemInfoValue iiv, string name);
    }
}
