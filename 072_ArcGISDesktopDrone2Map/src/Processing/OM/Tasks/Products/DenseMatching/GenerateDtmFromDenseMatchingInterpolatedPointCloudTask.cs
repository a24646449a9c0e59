/*
 * Produces the Dtm output by interpolating the PointCloudSource point cloud, adding DTM-specific
 * rules to the inherited interpolation task. MustRunAsync decides whether to regenerate by
 * checking the existing Dtm output, the reconstruction settings, the input cloud's properties and
 * any missing dependent products. CanRunAsync confirms that the cloud exists on disk. Before the
 * run the cloud is classified when needed, after a successful run the Dtm output is tagged with
 * classification options, and a reset clears the cloud's classified flag.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Reality;
using ArcGIS.Desktop.Drone2Map.Services;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
    internal class GenerateDtmFromDenseMatchingInterpolatedPointCloudTask :
        DenseMatchingInterpolateFromPointCloudTask,
        ISUREProductTask,
        IResetDataBeforeRegeneration,
        IRemoveMapProductLayersBeforeRun,
        ICanRunStatelessProcessingTask,
        IOMFinalizationProcessingTask
    {
        /// <summary>
        /// The DSM point cloud is the only listed prerequisite, and RequiredTypesForRunning exposes
        /// this shared static list.
        /// </summary>
        private static readonly IReadOnlyList<ProjectProductTypeEnum> _requiredTypesForRunning =
            new List<ProjectProductTypeEnum> { ProjectProductTypeEnum.DSMPointCloud };

        /// <summary>
        /// The step's position among the finalization steps is looked up from OMTaskUtils on every
        /// read rather than stored.
        /// </summary>
        public int FinalizationStepOrder => OMTaskUtils.Instance.GetFinalizationProcessingPosition(this);

        public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.Dtm;
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.DtmFromDenseMatchingInterpolatedPointCloud;
        public override OMProductStepEnum ProductStep => OMProductStepEnum.Dtm;
        public override string StartingMessage => OMProcessingTasks.GeneratingDtm;
        public override string FailedMessage => OMProcessingTasks.GeneratingDtmFailed;
        public override string CompletedMessage => OMProcessingTasks.GeneratedDtm;

        /// <summary>
        /// Returns false only when the base task declines, or when the Dtm output exists with
        /// properties, the settings match, the input cloud has no properties and every enabled
        /// dependent product already exists. Every other path returns true.
        /// </summary>
        public async override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            if (!(await base.MustRunAsync(project, processor)))
                return false;
            
            // Holds the existing output of OutputProductType, which is Dtm.
            var dsmOuput = project.ProjectOutputs.FirstOrDefault(x => x.Type == OutputProductType);

            // With no previous output, or one without properties, there is nothing to compare
            // against, so the DTM must be built.
            if (dsmOuput?.Properties == null) return true;

            // A change in the surface reconstruction settings since the last build forces
            // regeneration.
            if (!RealityUtils.Instance.SurfaceReconstructionSettingsMatchCurrentProjectSettings(project as IOMDroneProject))
                return true;

            var requiredInputProduct = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == PointCloudSource);

            // The ProcId values are read as strings with empty as the fallback, so a missing key
            // or a null value compares as empty. The mismatch branch and the code after it both
            // return true, so whenever the input cloud has properties, the dependent-product check
            // below is not reached.
            if (requiredInputProduct?.Properties != null)
            {
                var parentProcIdUsedToCreateCurrentOutput = string.Empty;
                if (requiredInputProduct.Properties.TryGetValue("ProcId", out var parentProcId))
                {
                    parentProcIdUsedToCreateCurrentOutput = parentProcId?.ToString() ?? string.Empty;
                }

               
                var childProcIdUsedToCreateCurrentOutput = string.Empty;
                if (dsmOuput.Properties.TryGetValue("ProcId", out var childProcId))
                {
                    childProcIdUsedToCreateCurrentOutput = childProcId?.ToString() ?? string.Empty;
                }

                if (!childProcIdUsedToCreateCurrentOutput.Equals(parentProcIdUsedToCreateCurrentOutput))
                {
                    return true;
                }

                return true;
            }

            // When the input cloud has no properties, regeneration is still needed if shaded
            // relief or contours are enabled but have no output yet.
            List<ProjectProductTypeEnum> previousLayersToCheck = new List<ProjectProductTypeEnum>();
            previousLayersToCheck.Add(ProjectProductTypeEnum.DtmShadedRelief);
            previousLayersToCheck.Add(ProjectProductTypeEnum.DtmContours);

            foreach (var type in previousLayersToCheck)
            {
                if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == type) != null &&
                    project.ProjectOutputs.FirstOrDefault(x => x.Type == type) == null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The task can run only when the source cloud output exists and either its OutputPath or
        /// its OriginatingProductPath names an existing file or directory. A null project or a
        /// missing cloud gives false, and every check runs synchronously.
        /// </summary>
        public async Task<bool> CanRunAsync(IDroneProject project)
        {
            var dsmPointCloud =
                project?.ProjectOutputs?.FirstOrDefault(x => x.Type == PointCloudSource);
            if (dsmPointCloud != null)
            {
                if (Directory.Exists(dsmPointCloud.OutputPath) || File.Exists(dsmPointCloud.OutputPath))
                {
                    return true;
                }

                // Falls back to the originating product path when nothing exists at the output
                // path.
                if (Directory.Exists(dsmPointCloud.OriginatingProductPath) || File.Exists(dsmPointCloud.OriginatingProductPath))
                {
                    return true;
                }
            }

            return false;
        }
        
        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning =>
            _requiredTypesForRunning;

        /// <summary>
        /// A project-area output with a non-blank path is used as the mask. Otherwise the surface
        /// reconstruction area shape from RealityUtils is used.
        /// </summary>
        public override string GetMaskFeatureClass(IOMDroneProject project)
        {
            var explicitMask = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProjectArea);
            if (!string.IsNullOrWhiteSpace(explicitMask?.OutputPath))
                return explicitMask.OutputPath;

            return RealityUtils.Instance.GetSurfaceReconAreaShape(project);
        }

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(
            OMProcessingOptions options)
        {
            // Null options yield null parameters.
            return options?.GenerateDtmParameters;
        }
        
        /// <summary>
        /// Returns null unless the parameters are GenerateDtmParameters that carry
        /// DensePointCloudParameters. The surface type is copied, and the interpolation and
        /// smoothing methods are passed as their ToString text.
        /// </summary>
        protected override InterpolateFromPointCloudTask.CloudGpParameters GetCloudGpParameters(
            IOrthoMappingProcessingParameters parms)
        {
            if (parms is GenerateDtmParameters generateDtmParameters &&
                generateDtmParameters.DensePointCloudParameters != null)
            {
                var cgp = new InterpolateFromPointCloudTask.CloudGpParameters
                {
                    SurfaceType = generateDtmParameters.DensePointCloudParameters.SurfaceType,
                    InterpolationMethod = generateDtmParameters.DensePointCloudParameters.InterpolationMethod.ToString(),
                    SmoothingMethod = generateDtmParameters.DensePointCloudParameters.SmoothingMethod.ToString()
                };
              
                return cgp;
            }

            return null;
        }
        
        // Overriding to add CLassification on the Cloud before running GP task
        protected override async Task OnBeforeRunAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams,
            string processingId, CancellationToken token)
        {
            var requiredInputProduct = project.ProjectOutputs.FirstOrDefault(x=>x.Type == PointCloudSource);
            // Classification runs only when the cloud is unclassified or its classification is
            // marked dirty. A status message and a progress value of -1 are published first, and
            // the classification is awaited, so the base step starts only after it finishes.
            if (requiredInputProduct != null && OMTaskUtils.Instance.IsCloudUnclassifiedOrIsClassificationDirty(project, requiredInputProduct))
            {
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(OMProcessingTasks.ClassifyingPointCloud, MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Processing, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(-1);
                await Drone2MapProcessingService.Instance.ClassifyPointCloudAsync(project, requiredInputProduct);
            }
            // The base setup runs last in every case, including when no source cloud is found.
            await base.OnBeforeRunAsync(project, procParams, processingId, token);
        }

        /// <summary>
        /// Tags the Dtm entry of the response with a clsOpts property built from the project's
        /// current classification settings. Nothing happens when the response, its outputs or the
        /// Dtm entry is missing, and the base implementation is not called.
        /// </summary>
        protected override Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm,
            OMProcessingTaskResponse response, CancellationToken token)
        {
            var dsmPointDloud = response?.Outputs?.FirstOrDefault(x => x.Type == OutputProductType);
            if (dsmPointDloud != null)
            {
                var cOpts = DSMPointCloudOutput.BuildClassifyPropertyString(project);
                dsmPointDloud.AddProperty("clsOpts",cOpts);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears the classified flag on the source point cloud before regeneration. The as cast
        /// passes null when that output is missing or is not an OMLasOutput, and the final true
        /// argument is forwarded to OMTaskUtils unchanged.
        /// </summary>
        public System.Threading.Tasks.Task ResetDataForRegenerationAsync(IDroneProject project)
        {
            OMTaskUtils.Instance.ResetClassifiedFlagForPointCloud(
                project as IOMDroneProject,
                project.ProjectOutputs.FirstOrDefault(x => x.Type == PointCloudSource) as OMLasOutput, true);
           return Task.CompletedTask;
        }

        // Deal with Layers
        public IReadOnlyList<ProjectProductTypeEnum> LayerRemovalProducts { get; } =
            new List<ProjectProductTypeEnum> { ProjectProductTypeEnum.Dtm, ProjectProductTypeEnum.DtmShadedRelief };
    }
}
