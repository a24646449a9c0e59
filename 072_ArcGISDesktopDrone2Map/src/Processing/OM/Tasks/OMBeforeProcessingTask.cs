/*
 * Runs before ortho-mapping to decide whether the image collection's orthorectification must be
 * reset, and repairs geometry of flagged vector inputs for SURE-processed projects. ExecuteAsync
 * first checks whether the DSM output exists on disk. If that passes, it compares the current
 * method with the one stored on the workspace mosaic dataset. A missing DSM or a mismatch makes it
 * call ApplyDSMAsync with None. It then stops early unless 3D products will be made, the project
 * is SURE-processed, or ProcessingOptions is null. The task takes no parameters and always reports
 * that it must run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    class OMBeforeProcessingTask : OMProcessingTask, ISilentProcessingTask, IOMProcessingTask,
        IDrone2MapProcessingTask, IOMDoNotAddToProjectProcessingHistoryTask, IDetectControlOnlyTask
    {
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms, IOMDroneProject project, IProcessorState processorState,
            string processingId, CancellationToken token)
        {
            // Nothing below changes the response, so every return path yields the same step
            // identifiers and no outputs.
            var response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
            // Without a project there is nothing to check or repair.
            if (project == null) 
            {
                return response;
            }

            bool enableRepairGeometryParm = false;
            // The method may be null; null and None both skip the DSM existence check below.
            var orthoMethod = DerivativeProductService.Instance.ImageCollectionProcessor.GetImageCollectionOrthorectificationMethod(project);
            if (orthoMethod != null && orthoMethod != OrthorectificationMethodEnum.None)
            {
                var dsmPath = project.ProjectOutputs.FirstOrDefault(x=> x.Type == ProjectProductTypeEnum.OrthorectificationDsm)?.OutputPath;
                // A null path, meaning no OrthorectificationDsm output, fails both checks, so a
                // missing output counts the same as a missing file or folder.
                if (!Directory.Exists(dsmPath) && !File.Exists(dsmPath))
                {
                    enableRepairGeometryParm = true;
                }
            }

            // If the stored value does not match the current settings trigger the edit
            if (enableRepairGeometryParm == false)
            {
                // Only read when the DSM check did not already set the flag; an empty or absent
                // stored value leaves the flag false.
                string asBeddEnableFootprintsRepair = project.GetOutputProductSetting<string>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
                    "orthorectMethod");
                if (!string.IsNullOrEmpty(asBeddEnableFootprintsRepair))
                {
                    // Example: stored text naming the current method leaves the flag false; text
                    // naming a different member sets it, as does any parsed member when
                    // orthoMethod is null; text that fails to parse also sets it.
                    if (Enum.TryParse(asBeddEnableFootprintsRepair, out OrthorectificationMethodEnum asbeddMethod))
                    {
                        if (asbeddMethod != orthoMethod)
                        {
                            enableRepairGeometryParm = true;
                        }
                    }
                    else
                    {
                        enableRepairGeometryParm = true;
                    }
                }
            }

            if (enableRepairGeometryParm)
            {
                // Resets the collection to no orthorectification; it passes
                // CancellationToken.None, so the task's token cannot stop this call.
                await DerivativeProductService.Instance.ImageCollectionProcessor.ApplyDSMAsync(project, OrthorectificationMethodEnum.None, CancellationToken.None);
            }

            // Ends here when options exist, no 3D products will be generated and the project is
            // not SURE-processed; with null ProcessingOptions the code falls through to the SURE
            // check.
            if (project.ProcessingOptions != null && !OutputProductUtils.Instance.ProjectWillGenerate3DProducts(project) &&
                !Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
            {
                return response;
            }

            // Repair needs the project as an IGeoprocessingProject; otherwise this stage does
            // nothing.
            if (Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project) && project is IGeoprocessingProject igp)
            {
                var items = project.ProjectOutputs
                    .Where(x => (x as IProjectVectorInputDataOutput)?.IsRepairBeforeProcessing == true).ToList();

                foreach (var projectOutput in items)
                {
                    // Each repair is isolated: a failure is logged and the loop moves on, so one
                    // bad dataset neither stops the rest nor fails the task.
                    try
                    {
                        await DatasetUtils.Instance.RepairGeometryAsync(igp, projectOutput.OutputPath, Properties.GeoprocessingLabels.ValidatingProcessingGeometries + " " +
                                                                                                       Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(projectOutput));
                    }
                    catch(Exception ex)
                    {
                        Drone2MapLogger.Error(ex, "OMBeforeProcessingTask", "ExecuteAsync");
                    }
                }
            }

            return response;
        } 

        public override OMProcessingTaskId TaskId
        {
            get { return OMProcessingTaskId.PreProcessing; }
        }

        /// <summary>
        /// The step represented by the derived product type.
        /// </summary>
        public override OMProductStepEnum ProductStep
        {
            get => OMProductStepEnum.NonProduct;
        }

        /// <summary>
        /// The message to show when this task is started.
        /// </summary>
        public override string StartingMessage =>
            string.Empty;

        /// <summary>
        /// The message to show when this task fails.
        /// </summary>
        public override string FailedMessage =>
            string.Empty;

        /// <summary>
        /// The message to show when this task is completed.
        /// </summary>
        public override string CompletedMessage =>
            string.Empty;


        /// <summary>
        /// Generate parameters for this task to execute. These parameters are used when Executed.
        /// </summary>
        /// <param name="options">Options passed from the controller from project and UI.</param>
        /// <returns>Parameters object or null</returns>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // ExecuteAsync never reads parms, so null is enough.
            return null;
        }

        /// <summary>
        /// This method should check the project to determine if this task must run - even if it has been completed previously.
        /// </summary>
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // Always true, so this task runs on every pass even after an earlier completion.
            return Task.FromResult(true);
        }
    }
}
