/*
 * Pairs a check of whether a task can be replaced with a method that gets its replacement
 * OMProcessingTask.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal interface IReplaceableTask
    {
        Task<bool> CanReplaceAsync(IDroneProject project, IProcessorState processorState);
        Task<OMProcessingTask> GetReplacementTaskAsync(IDroneProject project);
    }
}
