using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that runs only after the tasks it names have run.
    /// </summary>
    internal interface IHasRequiredTasks : IOMProcessingTask
    {
        IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning { get; }
    }
}
