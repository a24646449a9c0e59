using System;
using ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Model
{
    /// <summary>
    /// A batch job that processes one drone project of the batch; its entry can be dragged to
    /// another place in the list. How it runs no file names.
    /// </summary>
    internal abstract class BatchProcessingProjectJob : Job, IDraggable, IDroppable
    {
        protected BatchProcessingProjectJob(IDroneProject processingProject)
        {
            ProcessingProject = processingProject;
        }

        public IDroneProject ProcessingProject { get; }

        /// <summary>
        /// The type that a dragged entry is carried under; the drop side reads it under the same one.
        /// </summary>
        public Type DataType => typeof(BatchProcessingProjectJob);

        public int Index => BatchProjectJobScheduler.Instance.Jobs.IndexOf(this);

        /// <summary>
        /// Another job of the list that is not running can take this job's place.
        /// </summary>
        public bool CanDrop(IDraggable dragged, int index)
        {
            return dragged is BatchProcessingProjectJob job && job != this && !job.IsRunning && !IsRunning;
        }

        /// <summary>
        /// Moves the dropped job to this job's place in the list.
        /// </summary>
        public void Drop(object data, int index)
        {
            if (data is BatchProcessingProjectJob job && CanDrop(job, index))
                BatchProjectJobScheduler.Instance.Move(job, Index);
        }
    }
}
