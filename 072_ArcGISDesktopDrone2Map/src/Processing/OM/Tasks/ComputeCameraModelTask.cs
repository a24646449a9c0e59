/*
 * Runs the ComputeCameraModel geoprocessing tool on the project's workspace mosaic dataset and
 * serves as a shared base whose subclasses pick estimate or refine mode through IsEstimate and
 * IsRefine. ExecuteAsync checks inputs and dependencies, clears control residuals and makes sure
 * the camera model data directory exists. It then clears the DSM from the mosaic dataset, builds a
 * positional parameter array and a processor environment list, and runs the tool. On success it
 * marks the mosaic dataset as block adjusted, stores the GSD, syncs mosaic ids, registers the
 * three solution and tie point tables as outputs, and syncs camera parameters. OnMessage turns
 * certain tool progress messages into locked or unlocked progress events, and the report hooks
 * decide whether HTML and PDF reports are produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Camera;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Shared task for both initial aerial triangulation and refinement
    /// </summary>
    internal abstract class ComputeCameraModelTask : OMProcessingTaskWithOutputDependencies, ITriggerReportGenerationTask, IOMAdjustImagesProcessingTask, IClearProcessingStatesOnChangesMadeTask, ITriggerSolutionTableImageSync, IRemoveOutputsBeforeRunTask, ITriggerMosaicDatasetImageSync, IEnforceGigapixelLimit
    {
        /// <summary>
        /// Selects "REFINE" or "NO_REFINE" for the fifth tool parameter; IsEstimate below selects
        /// "ESTIMATE" or "NO_ESTIMATE" for the fourth.
        /// </summary>
        public abstract bool IsRefine(IOMDroneProject project);
        
        public abstract bool IsEstimate(IOMDroneProject project);

        /// <summary>
        /// Messages that switch progress to indeterminate (-1) and lock it until a message from the
        /// unlock list arrives.
        /// </summary>
        private readonly List<string> _indeterminateProgressMessages = new()
        {
            Properties.OMProcessingTasks.IDS_ANALYZING_CONTROLPOINTS,
        };
        
        private readonly List<string> _unlockProgressMessages = new()
        {
            Properties.OMProcessingTasks.IDS_APPLYING_BA
        };

        /// <summary>
        /// Matches by exact string equality; a message in neither list publishes nothing. A lock is
        /// published as progress -1 with IsLocked true, and an unlock as null progress with
        /// IsLocked false.
        /// </summary>
        public void OnMessage(string message)
        {
            if (_indeterminateProgressMessages.Contains(message))
            {
                DroneProcessingProgressChangedEvent.Publish(new DroneProcessingProgressChangedArgs(-1)
                {
                    IsLocked = true
                });
            }
            else if (_unlockProgressMessages.Contains(message))
            {
                DroneProcessingProgressChangedEvent.Publish(new DroneProcessingProgressChangedArgs(null)
                {
                    IsLocked = false
                });
            }
        }

        public override string StartingMessage => OMProcessingTasks.ComputingCameraModel;

        public override string FailedMessage => OMProcessingTasks.ComputeCameraModelFailed;

        public override string CompletedMessage => OMProcessingTasks.ComputedCameraModel;

        public abstract int AdjustImagesStepOrder { get; }

        public abstract IReadOnlyList<OMProcessingTaskId> ClearStates { get; }

        /// <summary>
        /// Built on first access and then cached for the life of the instance.
        /// </summary>
        private List<ProjectProductTypeEnum> _removeOutputs = null;
        /// <summary>
        /// Concatenates the mosaic dataset cloud, camera model and dense product lists in that
        /// order, and duplicates across the lists are kept.
        /// </summary>
        public IReadOnlyList<ProjectProductTypeEnum> RemoveOutputs
        {
            get
            {
                if (_removeOutputs == null)
                {
                    _removeOutputs = new();

                    _removeOutputs.AddRange(OMTaskUtils.Instance.MosaicDatasetCloudProducts);
                    _removeOutputs.AddRange(OMTaskUtils.Instance.ComputeCameraModelProducts);
                    _removeOutputs.AddRange(OMTaskUtils.Instance.DenseProducts);
                }
                return _removeOutputs;
            }
        }

        /// <summary>
        /// Every failure path adds errors to the response and returns it rather than throwing. The
        /// tool only runs after validation, dependency, directory, mosaic dataset and control
        /// checks pass.
        /// </summary>
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);

            // The project must be LoggingAndGpSupport because lgp is later used for logging and
            // for running the GP tool, and the parameters must be ComputeCameraModelParameters
            // because igp supplies most tool arguments.
            if (project is not LoggingAndGpSupport lgp || project == null ||
                procParams is not ComputeCameraModelParameters igp || project.ProjectOutputs == null)
            {
                response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
                return response;
            }
            var dp = project as IOMDroneProject;
            // The dependency map resolves the mosaic dataset and control outputs used below; the
            // missing ones are reported as a comma-joined list.
            var depSet = GenerateDependencyMap(project);

            if (depSet.MissingDependencies.Any())
            {
                response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                response.AddError(string.Join(",", depSet.MissingDependencies));
                return response;
            }

            // A failure while clearing residuals is only logged and the run continues; the
            // ResidualsCleared metadata is added only when clearing succeeds.
            try
            {
                OMTaskUtils.Instance.ClearControlResiduals(project);
                response.AddMetadata("ResidualsCleared", true);
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(ComputeCameraModelTask), nameof(ExecuteAsync));
            }

            bool errored = false;
            var imgsDir = dp.CameraModelDataDirectory;
            // A failed create sets errored, and the existence check that follows also fails, so
            // both directory errors can appear in one response.
            if (!Directory.Exists(imgsDir))
            {
                try
                {
                    Directory.CreateDirectory(imgsDir);
                }
                catch (Exception e)
                {
                    var errorMessage = $"Could not create camera model directory at {imgsDir}";
                    lgp.Log(errorMessage, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Error);
                    Drone2MapLogger.Error(errorMessage, nameof(ComputeCameraModelTask), nameof(RunAsync));
                    Drone2MapLogger.Error(e, nameof(ComputeCameraModelTask), nameof(RunAsync));
                    response.AddError(OMProcessingTasks.CouldNotCreateCameraModelDataDirectory);
                    errored = true;
                }
            }
            if (!Directory.Exists(dp.CameraModelDataDirectory))
            {
                response.AddError(OMProcessingTasks.CameraModelDataDirectoryNotFound);
                errored = true;
            }

            if (errored)
            {
                return response;
            }

            // Each table output gets its path from the project here; the same objects are passed
            // to the tool by path and later registered as project outputs on success.
            var solutionTableOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.SolutionTable);
            solutionTableOutput.SourceProductPath = project.GetOutputProductPath(solutionTableOutput);

            var solutionPointTableOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.SolutionPointTable);
            solutionPointTableOutput.SourceProductPath = project.GetOutputProductPath(solutionPointTableOutput);

            var tiePointTableOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.TiepointTable);
            tiePointTableOutput.SourceProductPath = project.GetOutputProductPath(tiePointTableOutput);

            // Without the workspace mosaic dataset output there is nothing to adjust, so the task
            // stops before touching the dataset.
            if (depSet.GetOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset) is not OMWorkspaceMosaicDatasetOutput mdOutput)
            {
                response.AddError(OMProcessingTasks.CouldNotCreateMosaicDataset);
                return response;
            }

            // The DSM is cleared before the control output is checked, so a missing control output
            // returns after the dataset has already been changed.
            await Drone2MapProcessingService.Instance.ClearDSMFromMosaicDatasetAsync(project, mdOutput);

            if (depSet.GetOutput(ProjectProductTypeEnum.Gcp) is not OMControlOutput controlOutput)
            {
                response.AddError(OMProcessingTasks.ProjectControlCouldNotBeLocated);
                return response;
            }

            // prepare arguments
            var useGCPs = dp.ControlPointCollection.Count > 0 && dp.ImageLinksCollection.Count > 0;
            // Linked GCPs decide which GPS accuracy type an RTK project falls back to.
            var gcpsWereLinked = dp.ControlPointCollection.HasLinkedGCPs;
            var gpsType = igp.GpsAccuracyType;
            // Only an RTK project that requests the fixed type is remapped. With linked GCPs it
            // becomes the default type; without them it stays fixed.
            if(project.IsRtkProject && gpsType == ComputeCameraModelParameters.FixedGpsAccuracyType)
            {
                // RTK Kinematic GPS not supported on Estimation of Camera Model
                gpsType = gcpsWereLinked ? ComputeCameraModelParameters.DefaultGpsAccuracyType : ComputeCameraModelParameters.FixedGpsAccuracyType;
            }

            // Coefficient string sent as the last tool parameter; segments are appended with ";"
            // separators.
            var italicCoefficients = "# batch true";

            // Sensor Calibration Options
            var sensorCalibrationArgs = OMTaskUtils.Instance.BuildSensorCalibrationOptions(project, igp);
            // A separator is added only before a non-blank segment. For example, an empty
            // calibration string and a quality string "X" give "# batch true;X".
            var delim = !string.IsNullOrWhiteSpace(sensorCalibrationArgs) ? ";" : "";

            var sensorQualityArgs = OMTaskUtils.Instance.BuildSensorAccuracyOptions(project);
            var delim2 = !string.IsNullOrWhiteSpace(sensorQualityArgs) ? ";" : "";

            italicCoefficients = $"{italicCoefficients}{delim}{sensorCalibrationArgs}{delim2}{sensorQualityArgs}";

            // For example, UseImageOrientations true, RefineSize 2, no brute-force flag and no
            // rolling shutter camera give "AdjustTiePoints 0;EstimateOPK 0;InitialSkipLevels
            // 0;SkipLevels 0;rollingShutter 0".
            var options = $"AdjustTiePoints 0";
            if (igp.UseImageOrientations)
            {
                options += ";EstimateOPK 0";
            }
            else
            {
                options += ";EstimateOPK 1";
            }
            // Only RefineSize 2 adds the zero skip levels; any other value leaves them unset.
            if (igp.RefineSize == 2)
            {
                options += ";InitialSkipLevels 0;SkipLevels 0";
            }
            // Developer registry switch that defaults to false when absent.
            if (D2MRegistryUtils.GetDevBoolValue(nameof(ComputeCameraModelParameters.BruteForceMatching), false))
            {
                options += ";InitialMatcherType BF;MatcherType BF";
            }
            // Enabled when at least one camera has RollingShutter set to exactly 1; null values
            // count as off.
            var rollingShutter = project.CameraParameters.Any(x => x.RollingShutter.HasValue && x.RollingShutter.Value == 1);
            options += $";rollingShutter {(rollingShutter ? 1 : 0)}";

            italicCoefficients = $"{italicCoefficients};{options}";

            var refine = IsRefine(project);
            var estimatePassed = IsEstimate(project);
            // The tool reads arguments by position, so the order must not change. "#" and "" hold
            // places for unused inputs. The GCP path is passed only when both control points and
            // image links exist; otherwise an empty string is passed.
            var parameters = Geoprocessing.MakeValueArray(
                //1
                mdOutput.OutputPath,
                // PAN-42971 - we removed this parameter from the buildcameramodels.js script - just sending through named the same
                "#",
                //3
                gpsType,
                //4
                estimatePassed ? "ESTIMATE" : "NO_ESTIMATE",
                //5
                refine ? "REFINE" : "NO_REFINE",
                //6
                "APPLY",
                //7
                igp.MaximumResidual,
                //8
                igp.InitialTiepointResolution,
                //9
                tiePointTableOutput.SourceProductPath,
                //10
                solutionTableOutput.SourceProductPath,
                //11
                solutionPointTableOutput.SourceProductPath,
                //12 //has to be there, even if empty, because initialCoefficientsFile is an expected position
                "",
                //13
                "#",
                //14
                "#",
                //15
                igp.RemoveOffStripImages,
                //16
                useGCPs ? depSet.GetOutputPathForProduct(ProjectProductTypeEnum.Gcp) : string.Empty,
                //17
                italicCoefficients);

            // processorType is always sent, and gpuID "0" is added only in GPU mode.
            var computeCameraModelEnvs = new List<KeyValuePair<string, string>>();

            var useGpu = OMTaskUtils.Instance.UseGPU();
            computeCameraModelEnvs.Add(new KeyValuePair<string, string>("processorType", useGpu ? "GPU" : "CPU"));
            if (useGpu)
            {
                computeCameraModelEnvs.Add(new KeyValuePair<string, string>("gpuID", "0"));
            }

            // RefreshProjectItems is passed so project items reflect the tool's new outputs.
            var gpToolInfo = new GPToolInfo(StartingMessage, "management.ComputeCameraModel", ProjectWorkflowCategory.Processing, parameters, GPExecuteToolFlags.RefreshProjectItems, computeCameraModelEnvs);
            var gpr = await lgp.ExecuteGPToolAsync(gpToolInfo);

            // Both block adjustment task ids are recorded as performed because the tool is run
            // with "APPLY", so a single run covers computing and applying the adjustment.
            if (gpr is { Success: true })
            {
                response.AddPerformedTask(OMProcessingTaskId.ComputeBlockAdjustment);
                response.AddPerformedTask(OMProcessingTaskId.ApplyBlockAdjustment);
                mdOutput.AddProperty("BlockAdjusted", true);
                // The adjustment changes the dataset, so it no longer reports mosaic candidates as
                // computed.
                mdOutput.RemoveProperty(MosaicDatasetOutputProperties.MosaicCandidatesComputed);
                response.SetChangesMade(true);
                // ATGsd is stored only when the lookup returns a result that contains ImageGSD.
                var props = Drone2MapProcessingService.Instance.GetProcessingGSDInfo(mdOutput.OutputPath, solutionPointTableOutput.SourceProductPath);
                if (props != null && props.ContainsKey("ImageGSD"))
                {
                    var gsd = props.GetValue("ImageGSD");
                    mdOutput.AddProperty("ATGsd", gsd);
                }
                
                var outputsToAdd = new List<IProjectOutput>
                    {
                        solutionTableOutput,
                        solutionPointTableOutput,
                        tiePointTableOutput
                    };

                // Mosaic ids are synced to project images before the new tables are registered.
                await OMImageCollectionMosaicDatasetSupport.Instance.SynchronizeMosaicIdsToProjectImagesAsync(project);

                // Outputs are added on the queued worker thread one at a time, in the order
                // solution table, solution point table, tie point table.
                await QueuedTask.Run(async () =>
                {
                    foreach (var output in outputsToAdd)
                    {
                        await OutputProductUtils.Instance.AddOutputAsync(response, project, output, true, false, true);
                    }
                });

                // Camera parameters are synced last, after the tool has written its solution.
                CameraUtils.Instance.SynchronizeProjectCameraParameters(project);
            }
            else
            {
                // A null result or a null error list is tolerated; any tool errors are copied as
                // text.
                if(gpr?.Errors != null)
                {
                    foreach(var error in gpr.Errors)
                    {
                        response.AddError(error.Text);
                    }
                }

                // Ensures a failed run always ends as an error, even when the tool reported no
                // error text.
                if (!response.IsError)
                {
                    response.AddError(OMProcessingTasks.ComputeCameraModelFailed);
                }
            }
            return response;
        }

        /// <summary>
        /// Flags the first DSMPointCloud output, if it is a DSMPointCloudOutput, to be recreated,
        /// then defers to the base handling.
        /// </summary>
        protected override Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm,
            OMProcessingTaskResponse response, CancellationToken token)
        {
            // mark this POC as a valid update session
            var pCloud = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.DSMPointCloud);
            if (pCloud != null)
            {
                if (pCloud is DSMPointCloudOutput pco)
                {
                    pco.SaveRecreateParameter(true);
                }
            }
            return base.OnTaskRunSuccessfully(project, parm, response, token);
        }

        /// <summary>
        /// A failure of this task is treated as fatal.
        /// </summary>
        public override bool FatalOnFail
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns null when no options are given.
        /// </summary>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return options?.ComputeCameraModelParameters;
        }

        /// <summary>
        /// Dependencies that must resolve before the task may run.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new()
        {
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
            ProjectProductTypeEnum.Gcp,
            ProjectProductTypeEnum.ImageCenters
        };
        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning
        {
            get
            {
                return _requiredTypesForRunning;
            }
        }

        /// <summary>
        /// A null or errored response yields false; any other response yields true.
        /// </summary>
        public virtual Task<bool> ShouldGenerateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            if (response?.IsError ?? true)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Same rule as HTML generation: false for a null or errored response, otherwise true.
        /// </summary>
        public virtual Task<bool> ShouldUpdateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            if (response?.IsError ?? true)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        public virtual Task<bool> ShouldGeneratePDFReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // Depends only on whether the PDF adjustment report type is enabled, not on the
            // response. A null project yields false.
            var pdfRptType = project?.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.AdjustmentReportPDF);
            return Task.FromResult(pdfRptType != null);
        }
    }
}
