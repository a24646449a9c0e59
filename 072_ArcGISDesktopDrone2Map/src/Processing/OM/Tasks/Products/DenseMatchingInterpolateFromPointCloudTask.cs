/*
 * Checks that a dense-matching point cloud exists on disk before an interpolation task may run,
 * and after a successful run tags each produced output with the source cloud's ProcId. CanRunAsync
 * adds its checks after the base check passes. Both methods look up the first project output whose
 * type equals PointCloudSource. OnTaskRunSuccessfully runs the base handling first, then writes
 * the tags and saves the project file.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
    internal abstract class DenseMatchingInterpolateFromPointCloudTask : InterpolateFromPointCloudTask, ISUREProductTask, ISurfaceReconProjectFolderTask
    {
        /// <summary>
        /// Fixed to the DSM point cloud, so both output lookups below target that type.
        /// </summary>
        public override ProjectProductTypeEnum PointCloudSource => ProjectProductTypeEnum.DSMPointCloud;

        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (await base.CanRunAsync(project, processorState))
            {
                IOMDroneProject omProject = project as IOMDroneProject;
                // Non-OM projects and projects not using SURE processing are rejected without the
                // missing-cloud warning that the later checks log.
                if (omProject == null || !Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
                    return false;

                IProjectOutput cloudOutput = omProject.ProjectOutputs.FirstOrDefault(x => x.Type == PointCloudSource);
                string outputPath = cloudOutput?.OriginatingProductPath;

                // The originating product path is preferred; the output path is used only when
                // that is null or blank.
                if (String.IsNullOrWhiteSpace(outputPath))
                    outputPath = cloudOutput?.OutputPath;

                if (String.IsNullOrWhiteSpace(outputPath))
                {
                    project.Log(OMProcessingTasks.NoDSMPointCloudForInterpolation, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                    return false;
                }

                if (!System.IO.File.Exists(outputPath))
                {
                    // A path that is not a file must be an existing directory holding at least one
                    // file of any kind, counted only at its top level.
                    if (!System.IO.Directory.Exists(outputPath) || System.IO.Directory.GetFiles(outputPath).Length == 0)
                    {
                        project.Log(OMProcessingTasks.NoDSMPointCloudForInterpolation, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        protected override async Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response, System.Threading.CancellationToken token)
        {
            await base.OnTaskRunSuccessfully(project, parm, response, token);
            if (project == null)
            {
                return;
            }
            if (response?.Outputs != null)
            {
                var source = project.ProjectOutputs.FirstOrDefault(x => x.Type == PointCloudSource);
                if (source?.Properties?.ContainsKey("ProcId") == true)
                {
                    foreach (var o in response.Outputs)
                    {
                        o.AddProperty("CloudSourceProcId", source.Properties["ProcId"]);
                    }
                }
            }
            // The save happens whether or not any tags were written, including when the response
            // has no outputs.
            project.SaveProjectFile();
        }
    }
}
