/*
 * Lets a task decide, from the project and the task responses performed so far, whether its
 * processing-state dependency is met.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal interface IProcessingStateDependentTask
    {
        Task<bool> ProcessingStateDependecyMetAsync(IOMDroneProject project, IReadOnlyList<OMProcessingTaskResponse> performedTasks);
    }
}
