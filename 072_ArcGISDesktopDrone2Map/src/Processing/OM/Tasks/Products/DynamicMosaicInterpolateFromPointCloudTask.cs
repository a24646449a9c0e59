/*
 * Allows an orthomosaic interpolation task to run only when raw .las files exist for the point
 * cloud output, and declares the tasks it requires. CanRunAsync runs the base check first, then
 * resolves the point cloud output's path to a folder and looks for .las files there. Each failure
 * after the project type check logs the same missing-cloud warning.
 */
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
    /// <summary>
    /// Base class for interpolating orthomosaic pixel values from a point cloud.
    /// </summary>
    internal abstract class DynamicMosaicInterpolateFromPointCloudTask : InterpolateFromPointCloudTask, IHasRequiredTasks
    {
        /// <summary>
        /// Static and shared by every instance and subclass; RequiredTasksForRunning returns it as
        /// listed.
        /// </summary>
        private static readonly IReadOnlyList<OMProcessingTaskId> _requireTasksForRunning = new List<OMProcessingTaskId>()
        {
            OMProcessingTaskId.BuildStereoModel,
            OMProcessingTaskId.ApplyBlockAdjustment
        };

        public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requireTasksForRunning;

        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (await base.CanRunAsync(project, processorState))
            {
                var omProject = project as IOMDroneProject;
                if (omProject == null)
                {
                    return false;
                }

                IProjectOutput cloudOutput = omProject.ProjectOutputs.FirstOrDefault(x => x.Type == this.PointCloudSource);
                if (cloudOutput == null)
                {
                    project.Log(OMProcessingTasks.NoDSMPointCloudForInterpolation, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                    return false;
                }

                //check for raw las files 
                string strPath = cloudOutput.OutputPath;

                // When the output path names a file rather than a folder, its parent folder is
                // searched instead. For example, a path to cloud.las resolves to the folder
                // containing it. A null path fails both tests and reaches the warning below.
                if (!System.IO.Directory.Exists(strPath) && System.IO.File.Exists(cloudOutput.OutputPath))
                {
                    strPath = System.IO.Path.GetDirectoryName(cloudOutput.OutputPath);
                }

                if (!System.IO.Directory.Exists(strPath))
                {
                    project.Log(OMProcessingTasks.NoDSMPointCloudForInterpolation, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                    return false;
                }

                // Only the top level of the folder is searched, so .las files in subfolders do not
                // count.
                if (System.IO.Directory.GetFiles(strPath, "*.las").Length == 0)
                {
                    project.Log(OMProcessingTasks.NoDSMPointCloudForInterpolation, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                    return false;
                }

                return true;
            }
            return false;
        }

    }
}
