/*
 * Copies a surface-reconstruction project's correction-feature and waterbody outputs into
 * shapefiles under the process folder's Data\shp tree once processing finishes. ExecuteAsync hands
 * the work to ExecuteAsyncInternal on a QueuedTask. ExecuteAsyncInternal builds the response and
 * persists only when the project's surface-reconstruction output is an
 * OMSurfaceReconstructionOutput. For each of the two output types, any earlier persisted folder is
 * deleted first. The CopyFeatures geoprocessing tool then runs only when the source path is set
 * and holds features. Folder failures are written to the log and are not added to the response.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ArcGIS.Desktop.Drone2Map.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class PersistProcessingInformationTask : OMProcessingTask, IOMFinalizationProcessingTask, ISilentProcessingTask, IOMDoNotAddToProjectProcessingHistoryTask, IDetectControlOnlyTask
    {
        /// <see cref="IOMProcessingTask.ProductStep"/>
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        public int FinalizationStepOrder => OMTaskUtils.Instance.GetFinalizationProcessingPosition(this);

        /// <see cref="IOMProcessingTask.TaskId"/>
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.PersistProcessingInformation;

        /// <see cref="IOMProcessingTask.StartingMessage"/>
        public override string StartingMessage => OMProcessingTasks.PersistProcessingInformation;

        /// <see cref="IOMProcessingTask.FailedMessage"/>
        public override string FailedMessage => OMProcessingTasks.PersistProcessingInformationFailed;

        /// <see cref="IOMProcessingTask.CompletedMessage"/>
        public override string CompletedMessage => OMProcessingTasks.PersistedProcessingInformation;

        /// <summary>
        /// See <see cref="IOMFinalizationProcessingTask"/>
        /// </summary>
        public int PostProcessingStepOrder => 3;

        /// <summary>
        /// The task takes nothing from the options; ExecuteAsyncInternal receives these parameters
        /// but never reads them.
        /// </summary>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return null;
        }

        /// <summary>
        /// Always true, so this task runs on every processing pass, whatever state the project is
        /// in.
        /// </summary>
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            return Task.FromResult(true);
        }

        protected override Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            // The processing state, id and token are not passed on; only the project and
            // parameters reach the worker method.
            return QueuedTask.Run(() => { return ExecuteAsyncInternal(project, parms); });
        }

        /// <summary>
        /// Deletes recursively. Any exception is logged and swallowed, so a locked folder does not
        /// stop the remaining output types from being handled.
        /// </summary>
        private void DeletePersistedOutput(string outputPath)
        {
            if (Directory.Exists(outputPath))
            {
                try
                {
                    Directory.Delete(outputPath, true);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(PersistProcessingInformationTask), nameof(DeletePersistedOutput), ApplicationLoggerType.Main);
                }
            }
        }

        private async Task PersistSUREProcessingInformationAsync(IOMDroneProject project, OMProcessingTaskResponse response)
        {
            // Running geoprocessing tools needs LoggingAndGpSupport, so a project that lacks it,
            // or that has no outputs, is left untouched.
            LoggingAndGpSupport? lgpProject = project as LoggingAndGpSupport;
            if (lgpProject?.ProjectOutputs == null)
            {
                return;
            }

            List<ProjectProductTypeEnum> outputTypes = 
                new()
                {
                    ProjectProductTypeEnum.CorrectionFeature,
                    ProjectProductTypeEnum.Waterbody
                };

            // For example, process folder P gives P\Data\shp\<type folder>\ps.shp, because every
            // type writes the same file name into its own folder.
            string shpsFolder = Path.Combine(project.ProcessFolder, "Data", "shp");            
            foreach (ProjectProductTypeEnum outputType in outputTypes)
            {
                IProjectOutput? output = project.ProjectOutputs.FirstOrDefault(x => x.Type == outputType);
                string shpFileName = "ps.shp";
                string shpOutputFolder = Path.Combine(shpsFolder, OMTaskUtils.Instance.GetPersistedShapeFolderName(outputType));
                string shpOutputPath = Path.Combine(shpOutputFolder, shpFileName);

                // Deleting before the checks means a stale shapefile from an earlier run is
                // removed even when the output is now missing or empty.
                DeletePersistedOutput(shpOutputFolder);                

                if (string.IsNullOrWhiteSpace(output?.OutputPath))
                {
                    continue;
                }

                //only run the copy if the output type feature class has features
                if (!await DatasetUtils.Instance.FeaturesExistAsync(output.OutputPath, ""))
                {
                    continue;
                }

                try
                {
                    // CopyFeatures writes into this folder, so a failure here skips this type
                    // instead of running a tool that cannot succeed.
                    Directory.CreateDirectory(shpOutputFolder);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(PersistProcessingInformationTask), nameof(PersistSUREProcessingInformationAsync), ApplicationLoggerType.Main);
                    continue;
                }

                IReadOnlyList<string> vals = Geoprocessing.MakeValueArray(output.OutputPath, shpOutputPath);
                // RefreshProjectItems lets the project pick up the new shapefile once the tool
                // completes.
                GPToolInfo tool = new(OMProcessingTasks.PersistProcessingInformation, "management.CopyFeatures", ProjectWorkflowCategory.Processing, vals, GPExecuteToolFlags.RefreshProjectItems, null);
                // Each copy is awaited, so the two types are persisted one after the other.
                await lgpProject.ExecuteGPToolAsync(tool);
            }
        }

        private async Task<OMProcessingTaskResponse> ExecuteAsyncInternal(IOMDroneProject project, IOrthoMappingProcessingParameters parms)
        {
            OMProcessingTaskResponse response = new(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
            if (project == null)
            {
                response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
                return response;
            }

            // The pattern check below is false when no such output exists, because FirstOrDefault
            // then yields null.
            IProjectOutput? output = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction);
            if (output is OMSurfaceReconstructionOutput)
            {
                await PersistSUREProcessingInformationAsync(project, response);
            }

            // The only error ever added is the null-project one, so a failed copy still returns a
            // response with IsError false.
            return response;
        }
    }
}
