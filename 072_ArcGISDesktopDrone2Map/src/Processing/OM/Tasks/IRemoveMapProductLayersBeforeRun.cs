/*
 * Exposes a read-only list of product types whose map layers relate to removal before a run.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal interface IRemoveMapProductLayersBeforeRun
    {
        public IReadOnlyList<ProjectProductTypeEnum> LayerRemovalProducts { get; }
    }
}
