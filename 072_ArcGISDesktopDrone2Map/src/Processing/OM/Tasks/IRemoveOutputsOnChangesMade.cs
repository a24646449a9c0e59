/*
 * Unlike IRemoveOutputsBeforeRunTask, this extends IOMProcessingTask and exposes a read-only list
 * of product types to remove.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal interface IRemoveOutputsOnChangesMade : IOMProcessingTask
    {
        IReadOnlyList<ProjectProductTypeEnum> RemoveOutputs { get; }
    }
}
