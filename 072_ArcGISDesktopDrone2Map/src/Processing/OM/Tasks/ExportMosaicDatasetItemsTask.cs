/*
 * Runs the ExportMosaicDatasetItems geoprocessing tool on the project's workspace mosaic dataset
 * and registers the exported table as a new project output. CanRunAsync and the base-class
 * dependency map both gate execution on the OMWorkspaceMosaicDataset product. ExecuteAsync
 * resolves the dataset path, clears and recreates the export folder, builds the tool arguments and
 * environments, and then runs the tool through the project's GP support. Success needs the tool to
 * succeed, the expected file to exist on disk and the project to accept the new output. Subclasses
 * change only the image format, the distortion option and the product type.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal abstract class ExportMosaicDatasetItemsTask : OMProcessingTaskWithOutputDependencies, IOMAdjustImagesProcessingTask
    {
        /// <summary>
        /// The only product the dependency map must resolve before this task can run; a missing one
        /// stops ExecuteAsync before any files are touched.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning =
            new List<ProjectProductTypeEnum>
            {
                ProjectProductTypeEnum.OMWorkspaceMosaicDataset
            };

        public async Task<bool> CanRunAsync(IDroneProject project)
        {
            // The property pattern is false for a null project as well as for one with the flag
            // off, so the base check runs only for an eligible project, with an empty processor
            // state.
            var toReturn = project is { IsMosaicDatasetItemsExportProcessing: true };
            if (toReturn)
                toReturn = await CanRunAsync(project, EmptyProcessorState.Instance);
            return toReturn;
        }

        public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.AdjustImages;
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;
        public override string StartingMessage => OMProcessingTasks.PreparingImagesForProcessing;
        public override string FailedMessage => OMProcessingTasks.PrepareImagesForProcessingFailed;
        public override string CompletedMessage => OMProcessingTasks.PreparedImagesForProcessing;
        /// <summary>
        /// Passed as the tool's output format argument; the thermal subclass overrides it with
        /// TIFF.
        /// </summary>
        public virtual string OutputFormat => "JPEG";
        public override bool FatalOnFail => true;
        /// <summary>
        /// Chooses the last tool argument: false (the default) sends NOTREMOVE, true sends REMOVED.
        /// </summary>
        protected virtual bool RemoveImageDistortion => false;
        internal virtual ProjectProductTypeEnum ExportOutputProductType =>
            ProjectProductTypeEnum.MosaicItemImages;

        /// <summary>
        /// Position within the adjust-images step, computed by OMTaskUtils from this instance
        /// rather than fixed here.
        /// </summary>
        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning =>
            _requiredTypesForRunning;

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.ExportMosaicDatasetItems;

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project,
            IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
        {
            var toReturn = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);
            // Both conditions are needed: GP execution goes through the LoggingAndGpSupport cast,
            // and outputs are added to the project later. Otherwise the response carries
            // InvalidParametersSentToTask.
            if (project is LoggingAndGpSupport support && project.ProjectOutputs is not null)
            {
                var dependencyMap = GenerateDependencyMap(project);
                // Reports the generic error first and then the missing dependency names joined by
                // commas, e.g. two missing products give a single second message "A,B".
                if (dependencyMap.MissingDependencies.Any())
                {
                    toReturn.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                    toReturn.AddError(string.Join(@",", dependencyMap.MissingDependencies));
                    return toReturn;
                }
                
                var workspaceMosaicDataset =
                    dependencyMap.GetOutputPathForProduct(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);

                // The output object is created before the tool runs so that its product path fixes
                // where the tool must write. That path's folder becomes the tool's output folder.
                var exportOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ExportOutputProductType);
                var frameAndCameraTableOutputPath = project.GetOutputProductPath(exportOutput);

                var outputDir = Path.GetDirectoryName(frameAndCameraTableOutputPath);
                // The folder is deleted recursively and then recreated so that files from an
                // earlier run cannot remain next to the new export or satisfy the File.Exists
                // check below.
                if(Directory.Exists(outputDir))
                    Directory.Delete(outputDir, true);
                FileUtils.Instance.EnsureDirectoryExists(outputDir);

                // The arguments are positional for the tool: dataset, output folder, file name
                // prefix "img_", a query string that selects which items are exported, the format,
                // and fixed options ending with the distortion flag.
                var argArray = Geoprocessing.MakeValueArray(new List<object>
                {
                    workspaceMosaicDataset,
                    outputDir,
                    "img_", 
                    "CATEGORY = 1",
                    OutputFormat,
                    "#",
                    "NONE",
                    "DEFAULT",
                    "#",
                    "IMAGESPACE",
                    RemoveImageDistortion ? "REMOVED" : "NOTREMOVE"
                }.ToArray());

                var environments = Geoprocessing.MakeEnvironmentArray(
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, "NONE", "NONE", null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, true
                );
                
                var gpInfo = new GPToolInfo(StartingMessage, "management.ExportMosaicDatasetItems", 
                    ProjectWorkflowCategory.Processing, argArray, GPExecuteToolFlags.None, environments);
                var gpResponse = await support.ExecuteGPToolAsync(gpInfo);
                // The tool's own errors are copied first, and FailedMessage is added only when
                // none arrived. A failed run therefore always ends in an error even if the tool
                // gave no message.
                if (!gpResponse.Success || !File.Exists(frameAndCameraTableOutputPath))
                {
                    foreach (var gpMessage in gpResponse.Errors) toReturn.AddError(gpMessage.Text);
                    if (!toReturn.IsError) toReturn.AddError(FailedMessage);
                }
                else
                {
                    exportOutput.SourceProductPath = frameAndCameraTableOutputPath;
                    // The path is set before AddOutputAsync so that the output's copy step can use
                    // it. If the project rejects the output, FailedMessage is reported instead of
                    // an output.
                    if (await project.AddOutputAsync(exportOutput, true, true))
                    {
                        toReturn.AddOutput(exportOutput);
                    }
                    else
                    {
                        toReturn.AddError(FailedMessage);
                    }
                }
            }
            else
            {
                toReturn.AddError(OMProcessingTasks.InvalidParametersSentToTask);
            }
            

            return toReturn;
        }
    }
}
