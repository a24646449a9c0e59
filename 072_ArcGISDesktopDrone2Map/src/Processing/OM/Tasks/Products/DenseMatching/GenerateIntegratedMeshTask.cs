/*
 * Abstract base for tasks that turn a dense-matching point cloud into one or more integrated mesh
 * products through the SURE processing service. Subclasses supply the source point cloud product,
 * the mesh product types they can produce and the cloud type sent to the service. ExecuteAsync
 * resolves dependencies, gathers orientation and spatial reference files and the orthomosaic GSD,
 * then makes one service call covering every enabled mesh format. It then registers each enabled
 * mesh type's result as a project output and deletes the service's output folder. MustRunAsync and
 * CanRunAsync gate the task on at least one enabled mesh product and a non-empty source point
 * cloud folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
	/// <summary>
	/// Registered as a licensed task with required predecessors, and kept out of the project
	/// processing history by its marker interface.
	/// </summary>
	internal abstract class GenerateIntegratedMeshTask : OMProcessingTaskWithOutputDependencies, IHasRequiredTasks, IOMDoNotAddToProjectProcessingHistoryTask, ILicensedTask
	{

        /// <summary>
        /// Only the Advanced license level is listed, so lower levels are not offered this task.
        /// </summary>
        private readonly List<Drone2MapLicenseLevelEnum> _supportedLicenseLevels = new List<Drone2MapLicenseLevelEnum>()
        {
            Drone2MapLicenseLevelEnum.Advanced
        };

        public IReadOnlyList<Drone2MapLicenseLevelEnum> SupportedLicenseLevels => _supportedLicenseLevels;

	    /// <summary>
	    /// The output folder of this product becomes the service's LasFolder, and CanRunAsync
	    /// requires that folder to hold at least one file.
	    /// </summary>
	    protected abstract ProjectProductTypeEnum SourcePointCloudProductType { get; }

        /// <summary>
        /// Walked in list order by both loops in ExecuteAsync and by MustRunAsync, so its order
        /// decides which ThreeDTiles overimpose setting wins when both tile types are enabled.
        /// </summary>
        protected abstract List<ProjectProductTypeEnum> MeshProductTypes { get; }

        /// <summary>
        /// Sent unchanged to the service as CloudType.
        /// </summary>
        protected abstract ServiceContracts.SurePointCloudType Type { get; }

        /// <summary>
        /// The 3D and DSM variant of each product share one service format. Formats are OR-ed
        /// together, so enabling SlpkMesh3D and OBJMeshDSM yields SLPK | OBJ.
        /// </summary>
        protected Dictionary<ProjectProductTypeEnum,ServiceContracts.SureMeshFormats> ProductTypeToMeshFormat = new Dictionary<ProjectProductTypeEnum, ServiceContracts.SureMeshFormats>()
        {
            {ProjectProductTypeEnum.SlpkMesh3D , ServiceContracts.SureMeshFormats.SLPK},
            {ProjectProductTypeEnum.SlpkMeshDSM , ServiceContracts.SureMeshFormats.SLPK},
            {ProjectProductTypeEnum.ThreeDTilesMesh , ServiceContracts.SureMeshFormats.ThreeDTiles},
            {ProjectProductTypeEnum.ThreeDTilesMeshDSM , ServiceContracts.SureMeshFormats.ThreeDTiles},
            {ProjectProductTypeEnum.DAEMesh3D , ServiceContracts.SureMeshFormats.DAE},
            {ProjectProductTypeEnum.DAEMeshDSM , ServiceContracts.SureMeshFormats.DAE},
            {ProjectProductTypeEnum.OBJMesh3D , ServiceContracts.SureMeshFormats.OBJ},
            {ProjectProductTypeEnum.OBJMeshDSM , ServiceContracts.SureMeshFormats.OBJ},
            {ProjectProductTypeEnum.OSGBMesh3D , ServiceContracts.SureMeshFormats.OSGB},
            {ProjectProductTypeEnum.OSGBMeshDSM , ServiceContracts.SureMeshFormats.OSGB}
        };

        public abstract IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning { get; }


        /// <summary>
        /// Failures are reported as errors on the returned response rather than thrown; only the
        /// per-output block catches exceptions.
        /// </summary>
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams,string processingId, CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);

            // All three conditions must hold; otherwise the task only reports
            // InvalidParametersSentToTask.
            if (project is LoggingAndGpSupport lgp && procParams is GenerateIntegratedMeshParameters generateMeshParameters && project.ProjectOutputs != null)
            {
                var dependencyMap = GenerateDependencyMap(project);

                //check if we have any missing dependencies
                if (dependencyMap.MissingDependencies.Any())
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                    // The second error carries the names of the missing dependencies,
                    // comma-separated, after the generic message.
                    response.AddError(string.Join(",", dependencyMap.MissingDependencies));
                    return response;
                }

                var pointCloudPO = dependencyMap.GetOutput(this.SourcePointCloudProductType);
                
                var surfaceReconFolder = dependencyMap.GetOutputPathForProduct(ProjectProductTypeEnum.OMSurfaceReconstruction);
                
                //Dense matching point cloud output path
                string pointCloudFolder = pointCloudPO.OutputPath;

                // GSD comes from the Orthomosaic's processing settings and may be null, which
                // stops the task in the prerequisite check below.
                var imageGsd = OMTaskUtils.Instance.GetProcessingGsdForProjectOutput(project, ProjectProductTypeEnum.Orthomosaic);

                string oriFile = string.Empty;
                string srsFile = string.Empty;

                // A null result leaves both paths empty, which File.Exists rejects, so the check
                // below covers that case too.
                var result = await OMTaskUtils.Instance.PrepareDenseMatchingTaskAsync(project);

                if (result != null)
                {
                    oriFile = result.Item1;
                    srsFile = result.Item2;
                }

                //if we are missing any pre-requisites, then bail out now
                if (!Directory.Exists(surfaceReconFolder) || 
                    !File.Exists(oriFile) || 
                    !File.Exists(srsFile) ||
                    !imageGsd.HasValue)
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                    return response;
                }

                // Quality stays empty and Scenario is fixed to "DEFAULT". The null-forgiving Gsd
                // access is guarded by the HasValue check above.
                var pParams = new ServiceContracts.SureProcessingParameters
                {
                    Quality = string.Empty,
                    LasFolder = pointCloudFolder,
                    CloudType = this.Type,
                    Gsd = imageGsd!.Value,
                    OrientationFile = oriFile,
                    Scenario = "DEFAULT",
                    SpatialReferenceFile = srsFile,
                    SurfaceReconFolder = surfaceReconFolder,
                    UseGPU = OMTaskUtils.Instance.UseGPU(project)
                };

                // Both flags start false and only the loop below can turn them on.
                var meshParams = new ServiceContracts.SureMeshGenerationParameters
                {
                    EnhanceMesh = false,
                    ThreeDTilesOverimpose = false
                };

                // Starts with no format; each enabled mesh type ORs in its own.
                var formats = ServiceContracts.SureMeshFormats.NONE;

                //if any of our options indicate it to be true, then set it so.
                foreach (var meshType in this.MeshProductTypes)
                {
                    // Only enabled mesh types add a format or read the overimpose setting.
                    if (project.EnabledOutputProductTypes.Any(x => x.Type == meshType))
                    {
                        formats |= GetSureMeshFormatByProductType(meshType);


                        // ThreeDTilesMesh and ThreeDTilesMeshDSM both write the same flag, so when
                        // both are enabled the one later in MeshProductTypes overwrites the other.
                        if (meshType == ProjectProductTypeEnum.ThreeDTilesMesh)
                        {
                            meshParams.ThreeDTilesOverimpose = lgp.GetOutputProductSetting<bool>(
                                ProjectProductTypeEnum.ThreeDTilesMesh,
                                "3dTilesOverimpose");
                        }

                        if (meshType == ProjectProductTypeEnum.ThreeDTilesMeshDSM)
                        {
                            meshParams.ThreeDTilesOverimpose = lgp.GetOutputProductSetting<bool>(
                                ProjectProductTypeEnum.ThreeDTilesMeshDSM,
                                "3dTilesOverimpose");
                        }
                    }

                  
                    // Checked for every mesh type, enabled or not. A single true setting turns
                    // enhancement on for the whole call, and nothing resets it.
                    if (lgp.GetOutputProductSetting<bool>(meshType, "enhanceMesh"))
                    {
                        meshParams.EnhanceMesh = true;
                    }
                }
                meshParams.MeshFormats = formats;

                meshParams.SpatialReferenceXML = project.ProjectSpatialReference.ToXml();

                // One call produces every requested format at once; its result is inspected for
                // success and an output path.
                var generateMeshResult = Drone2MapProcessingService.Instance.GenerateSUREIntegratedMesh(this, pParams,meshParams);

                if (generateMeshResult == null || !generateMeshResult.GetSuccess())
                {
                    // The service's own response text is preferred; the generic message is used
                    // only when there is no result or no response text.
                    var errorText = generateMeshResult?.GetResponse() ??
                                    OMProcessingTasks.AnErrorOccurredGeneratingThe3dMesh;
                    response.AddError(errorText);
                    return response;
                }

                var meshOutputFolder = generateMeshResult.GetOutputPath();

                if (Directory.Exists(meshOutputFolder))
                {
                    //create our output mesh product(s)
                    foreach (var meshType in this.MeshProductTypes)
                    {
                        //process only if we are enabled to do so
                        if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == meshType) != null)
                        {
                          
                            // Skipped with an error if the workspace engine does not return a
                            // MeshOutput for this type.
                            if (Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(meshType) is MeshOutput meshPO)
                            {
                                // The horizontal wkid is always recorded; vwkid is added only when
                                // the spatial reference has a vertical coordinate system.
                                meshPO.AddProperty("wkid", project.ProjectSpatialReference.Wkid.ToString());
                                if (project.ProjectSpatialReference.HasVcs)
                                {
                                    meshPO.AddProperty("vwkid", project.ProjectSpatialReference.VcsWkid.ToString());
                                }

                                try
                                {
                                    //the folder holding the output of this mesh type
                                    var meshTypeFolder = Path.Combine(meshOutputFolder, meshPO.MeshTypeName);

                                    // If the service made no subfolder for this mesh type, nothing
                                    // is added and no error is recorded for it.
                                    if (Directory.Exists(meshTypeFolder))
                                    {
                                        // OBJ meshes are folders of files, so the source path is
                                        // the first subdirectory. Other formats are single package
                                        // files matched by the output's default extension.
                                        if (meshPO is OMOBJMesh3D || meshPO is OMOBJMeshDSM )
                                        {
                                            //this points to the directory containing the 3D obj mesh
                                            meshPO.SourceProductPath = Directory
                                                .GetDirectories(meshTypeFolder).FirstOrDefault();
                                        }
                                        else
                                        {
                                            //this points to the package file like an SLPK file
                                            var firstFile = Directory.GetFiles(meshTypeFolder)
                                                ?.FirstOrDefault(x => x.EndsWith(meshPO.DefaultExtension));
                                            // When no file matches, SourceProductPath is left as
                                            // it was, and the existence check below decides
                                            // whether this is an error.
                                            if (!string.IsNullOrWhiteSpace(firstFile) && File.Exists(firstFile))
                                            {
                                                //if this is an SLPK file, then we can point our mesh path to the newly created slpk file
                                                meshPO.SourceProductPath = firstFile;
                                            }
                                        }

                                        // The path may be a file (package formats) or a directory
                                        // (OBJ); either must exist on disk before the output is
                                        // added.
                                        if (!string.IsNullOrWhiteSpace(meshPO.SourceProductPath) && (File.Exists(meshPO.SourceProductPath) || Directory.Exists(meshPO.SourceProductPath)))
                                        {
                                            // A failed add skips this type without adding it to
                                            // the response, and the loop moves on.
                                            if (!await project.AddOutputAsync(meshPO, true, true))
                                            {
                                                //addOutputAsync logs an error already
                                                continue;
                                            }

                                            response.AddOutput(meshPO);
                                        }
                                        else
                                        {
                                            response.AddError(OMProcessingTasks.AnErrorOccurredGeneratingThe3dMesh);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception affects only this mesh type; the error is
                                    // logged and recorded, and the loop continues with the next
                                    // type.
                                    Drone2MapLogger.Error(ex, nameof(GenerateIntegratedMeshTask), nameof(ExecuteAsync));
                                    response.AddError(OMProcessingTasks.AnErrorOccurredGeneratingThe3dMesh);
                                }
                            }
                            else
                            {
                                response.AddError(OMProcessingTasks.AnErrorOccurredGeneratingThe3dMesh);
                            }
                         
                        }
                    }

                    try
                    {
                        // The entire service output folder is removed recursively once every mesh
                        // type has been handled.
                        Directory.Delete(meshOutputFolder, true);
                    }
                    catch
                    {
                        //failing to remove the temporary folder is not an error
                    }
                }
                else
                {
                    // A success reported by the service with no output folder on disk is still
                    // treated as a failure.
                    response.AddError(OMProcessingTasks.AnErrorOccurredGeneratingThe3dMesh);
                }
            }
            else
            {
                response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
            }

            return response;
        }


		public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
		{
			// Returns null when options is null; the type check in ExecuteAsync then rejects the
			// missing parameters.
			return options?.GenerateIntegratedMeshParameters;
		}

		/// <summary>
		/// Returns true as soon as any mesh type this task produces is enabled. A null project or
		/// null enabled list gives false.
		/// </summary>
		public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            if (project?.EnabledOutputProductTypes != null)
            {
                foreach (var prod in MeshProductTypes)
                {
                    if (project.EnabledOutputProductTypes.Any(x => x.Type == prod))
                        return Task.FromResult(true);
                }
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// The base check runs first. A project that is not an IOMDroneProject can never run this
        /// task.
        /// </summary>
        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (await base.CanRunAsync(project, processorState))
            {
                if (project is IOMDroneProject omProject)
                {
                    var sourceProductPO = omProject.ProjectOutputs.FirstOrDefault(x => x.Type == SourcePointCloudProductType);
                    // Directory.GetFiles looks only at the top level, so a source folder holding
                    // only subfolders counts as empty and the task logs a warning and declines.
                    if (sourceProductPO == null || !Directory.Exists(sourceProductPO.OutputPath) ||
                        Directory.GetFiles(sourceProductPO.OutputPath).Length == 0)
                    {
                        //log why we can't run the task
                        project.Log(OMProcessingTasks.NoSourcePointCloudCouldBeFoundToGenerateIntegratedMesh,
                            ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks the type up in ProductTypeToMeshFormat; for example, ThreeDTilesMeshDSM gives
        /// ThreeDTiles.
        /// </summary>
        private ServiceContracts.SureMeshFormats GetSureMeshFormatByProductType(ProjectProductTypeEnum type)
        {
            if (ProductTypeToMeshFormat.ContainsKey(type))
            {
                return ProductTypeToMeshFormat[type];
            }

            // Any type not in the map falls back to SLPK.
            return ServiceContracts.SureMeshFormats.SLPK;
        }
    }
}
