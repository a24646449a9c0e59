using ArcGIS.Desktop.Drone2Map.Scheduling;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs
{
    /// <summary>
    /// The list of the batch project's processing jobs.
    /// </summary>
    internal class BatchProjectJobScheduler : JobScheduler
    {
        public static BatchProjectJobScheduler Instance { get; } = new BatchProjectJobScheduler();

        private BatchProjectJobScheduler()
        {
        }
    }
}
