using ArcGIS.Desktop.Drone2Map.Scheduling;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;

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

        /// <summary>
        /// Puts a job of the list at another place (a dragged entry dropped on another).
        /// </summary>
        internal void Move(Job job, int index)
        {
            int oldIndex = _jobs.IndexOf(job);
            if (oldIndex >= 0 && index >= 0 && index < _jobs.Count)
                _jobs.Move(oldIndex, index);
        }
    }
}
