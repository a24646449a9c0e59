/*
 * Exposes a read-only list of product types for removal before a task runs.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal interface IRemoveOutputsBeforeRunTask
    {
        public IReadOnlyList<ProjectProductTypeEnum> RemoveOutputs { get; }
    }
}
