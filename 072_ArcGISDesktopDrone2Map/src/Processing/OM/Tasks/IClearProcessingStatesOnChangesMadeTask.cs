using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task whose changes clear the processing states of the tasks it names.
    /// </summary>
    internal interface IClearProcessingStatesOnChangesMadeTask : IOMProcessingTask
    {
        IReadOnlyList<OMProcessingTaskId> ClearStates { get; }
    }
}
