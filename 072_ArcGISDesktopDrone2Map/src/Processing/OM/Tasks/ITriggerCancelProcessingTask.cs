using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Interface to denote a processing task should determine if its changes should cancel the process.
    /// If so, the processing process will stop at the completion of that task.
    /// </summary>
    internal interface ITriggerCancelProcessingTask
    {
        /// <summary>
        /// Determines if the processing sequence should stop after this task
        /// </summary>
        /// <param name="project"></param>
        /// <param name="processorState">the iprocessorstate</param>
        /// <returns>true if the task deems the processing sequence should stop, otherwise false</returns>
        Task<bool> ShouldCancelProcessingAsync(IDroneProject project, IProcessorState processorState);
    }
}
