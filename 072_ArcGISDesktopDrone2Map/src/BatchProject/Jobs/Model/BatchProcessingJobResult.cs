using ArcGIS.Desktop.Drone2Map.Scheduling.Model;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Model {

    /// <summary>
    /// Represents the result of a batch processing job execution
    /// </summary>
    internal class BatchProcessingJobResult : ISchedulerResult {

        /// <summary>
        /// The result message
        /// </summary>
        public string Message;

        /// <summary>
        /// Whether the result represents an error
        /// </summary>
        public bool IsError;
    }
}
