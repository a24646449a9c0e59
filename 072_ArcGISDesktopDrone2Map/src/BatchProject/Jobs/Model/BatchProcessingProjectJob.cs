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
    internal abstract class BatchProcessingProjectJob : Job, IDraggable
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
    }
}
