/*
 * Removes rasters from the workspace mosaic dataset as one step of orthomapping processing.
 * ExecuteAsync first checks the task's dependencies. It then reads a one-shot advanced project
 * parameter that forces removal of every image. Finally it runs the removal on the queued thread
 * and marks changes made when the removal succeeds. MustRunAsync says whether the step is needed:
 * either that parameter is set or the image collection reports images to remove. RemoveOutputs and
 * ClearStates expose the product types and task states linked to those changes, with RemoveOutputs
 * built once and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class RemoveRastersTask : OMProcessingTaskWithOutputDependencies, IOMAdjustImagesProcessingTask, IRemoveOutputsOnChangesMade, IDetectControlOnlyTask
    {
        /// <summary>
        /// Stays null until RemoveOutputs is first read; after that it holds the combined list.
        /// </summary>
        private List<ProjectProductTypeEnum> _removeOutputs;

        /// <summary>
        /// Task states returned through ClearStates for this task's changes.
        /// </summary>
        private static readonly List<OMProcessingTaskId> _clearStatesOnChangesMade = new List<OMProcessingTaskId>()
        {
            OMProcessingTaskId.CalculateStatistics,
            OMProcessingTaskId.EstimateCameraModel,
            OMProcessingTaskId.ComputeBlockAdjustment,
            OMProcessingTaskId.ApplyBlockAdjustment,
            OMProcessingTaskId.BuildStereoModel,
            OMProcessingTaskId.SparsePointCloudFromDynamicMosaic,
        };

        /// <summary>
        /// Product types returned through RequiredTypesForRunning.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset,    
            ProjectProductTypeEnum.ImageCenters
        };

        /// <inheritdoc />
        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        protected override bool RunAsQueuedTask => true;

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.RemoveRasters;

        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms, IOMDroneProject project,
            IProcessorState processorState, string processingId, CancellationToken token)
        {
            // The response is created first so every exit path, including the error paths, returns
            // the same object.
            var response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), this.ProductStep, this.TaskId);

            if (parms is RemoveRastersParameters removeRasterParams)
            {
                var dependencyMap = base.GenerateDependencyMap(project);
                // If any dependency is missing, two errors are added: a general message and the
                // missing items joined by commas. The method then returns without touching the
                // mosaic dataset.
                if (dependencyMap.MissingDependencies.Any())
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                    response.AddError(string.Join(",", dependencyMap.MissingDependencies));
                    return response;
                }

                var clearingImagesString =
                    project.GetAdvancedProjectParameter(AdvancedProjectParametersEnum.OMClearImagesBeforeProcessing);
                // bool.TryParse accepts only true or false, in any letter case and with
                // surrounding spaces allowed. So " True " turns the flag on, while "yes" or "1"
                // fails to parse and is ignored.
                if (!string.IsNullOrWhiteSpace(clearingImagesString) &&
                    bool.TryParse(clearingImagesString, out var clearingImages) && clearingImages)
                {
                    // The request to clear everything is copied onto the caller's parameter
                    // object. The advanced parameter is then removed, so the request applies to
                    // this one run only and ClearImages returns false afterwards.
                    removeRasterParams.RemoveAllImages = true;
                    project.GetAdvancedProjectParameter(AdvancedProjectParametersEnum.OMClearImagesBeforeProcessing);
                    ((IDroneProject)project).RemoveAdvancedProjectParameter(AdvancedProjectParametersEnum
                        .OMClearImagesBeforeProcessing, false);
                }

                // The asynchronous removal is started inside QueuedTask.Run, and its own result is
                // awaited there, so success reflects the removal's outcome.
                var success =
                    await QueuedTask.Run(async () =>
                        await OMImageCollectionMosaicDatasetSupport.Instance.RemoveRastersAsync(project,
                            removeRasterParams));
                // A failed removal records an error but does not flag changes, so nothing is
                // reported as modified.
                if (!success)
                {
                    response.AddError(OMProcessingTasks.FailedToRemoveRastersFromMosaicDataset);
                }
                else
                {
                    response.SetChangesMade(true);
                }
            }
            else
            {
                // Any other parameter type, including null, ends here.
                response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
            }

            return response;
        }


        #region IRemoveOutputsOnChangesMade

        /// <inheritdoc />
        public IReadOnlyList<ProjectProductTypeEnum> RemoveOutputs
        {
            get
            {
                // The list is built on the first read only. Later reads return the same instance
                // even if the OMTaskUtils lists change afterwards.
                if (_removeOutputs == null)
                {
                    IReadOnlyList<ProjectProductTypeEnum> preReqTypes = OMTaskUtils.Instance.MosaicDatasetCloudProducts;
                    IReadOnlyList<ProjectProductTypeEnum> cameraStepTypes =
                        OMTaskUtils.Instance.ComputeCameraModelProducts;
                    IReadOnlyList<ProjectProductTypeEnum> denseTypes = OMTaskUtils.Instance.DenseProducts;

                    // The list is sized to hold the three source lists in order: mosaic dataset
                    // cloud products, then camera model products, then dense products. Duplicates
                    // across them are kept. For example, lists of 2, 3 and 1 entries give 6 slots,
                    // filled at indexes 0–1, 2–4 and 5.
                    var totalCountTypes = preReqTypes.Count + cameraStepTypes.Count + denseTypes.Count;
                    var resultantList = new List<ProjectProductTypeEnum>(totalCountTypes);
                    // SetCount raises Count to the full size so that AsSpan covers every slot.
                    // Without it the span would be empty and the first write would throw.
                    CollectionsMarshal.SetCount(resultantList, totalCountTypes);
                    var resultantSpan = CollectionsMarshal.AsSpan(resultantList);
                    var i = 0;
                    foreach (var type in preReqTypes)
                    {
                        resultantSpan[i++] = type;
                    }

                    foreach (var type in cameraStepTypes)
                    {
                        resultantSpan[i++] = type;
                    }

                    foreach (var type in denseTypes)
                    {
                        resultantSpan[i++] = type;
                    }

                    _removeOutputs = resultantList;
                }

                return _removeOutputs;
            }
        }

        public IReadOnlyList<OMProcessingTaskId> ClearStates => _clearStatesOnChangesMade;

        #endregion IRemoveOutputsOnChangesMade

        public override string StartingMessage => OMProcessingTasks.RemoveRasters;

        public override string FailedMessage => OMProcessingTasks.RemoveRastersFailed;

        public override string CompletedMessage => OMProcessingTasks.RastersRemoved;

        public override bool FatalOnFail => false;

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // A null options object yields null, which then fails the type test in ExecuteAsync.
            return options?.RemoveRastersParameters;
        }

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        /// <inheritdoc />
        public override async Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // The cheap parameter check runs first. The image collection is read only when the
            // flag is not set.
            var resultantVal = ClearImages(project);
            if (!resultantVal)
            {
                resultantVal = await AreThereImagesToRemoveAsync(project);
            }

            return resultantVal;
        }

        /// <summary>
        /// Uses the same test as ExecuteAsync but only reads the parameter and leaves it in place.
        /// </summary>
        private bool ClearImages(IDroneProject project)
        {
            var clearingImagesString =
                project.GetAdvancedProjectParameter(AdvancedProjectParametersEnum.OMClearImagesBeforeProcessing);
            if (!string.IsNullOrWhiteSpace(clearingImagesString) &&
                bool.TryParse(clearingImagesString, out var clearingImages) && clearingImages)
            {
                return true;
            }

            return false;
        }

        private async Task<bool> AreThereImagesToRemoveAsync(IDroneProject project)
        {
            // Takes the output path of the first workspace mosaic dataset output. The result is
            // null when there is no such output.
            var mosaicDataset = project.ProjectOutputs.FirstOrDefault(x =>
                x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset)?.OutputPath;
            // The && short-circuits, so no queued work runs when there is no mosaic dataset path.
            // A null list of images to remove counts as zero, so the result is false.
            return !string.IsNullOrWhiteSpace(mosaicDataset) &&
                   await QueuedTask.Run(() =>
                   {
                       ID2MImageCollectionImageInterop[] imageCollection = OMImageCollectionUtils.Instance.GetImageCollection(project);
                       return (OMImageCollectionUtils.Instance.GetImagesToRemove(project, imageCollection)?.Count ??
                               0) > 0;
                   });
        }
    }
}
