/*
 * Builds the parameter sets for the remote ortho and reality mapping geoprocessing tasks that an
 * ortho mapper session runs on its host portal. Most Prepare methods start from
 * CreateDefaultOMTaskParams and add task-specific top-level parameters. They gather optional
 * settings in a context dictionary, which AddDefaultContext completes before it is serialized to
 * JSON under the "context" key. The result goes to a task-info factory with a caption, the service
 * task name and an optional callback. The Add helpers fill and return the dictionary they are
 * given, so the same helper serves both a standalone task and the consolidated orthomosaic task.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    partial class OrthoMapper
    {
        private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
        {
            /// <summary>
            /// Below function adds default params expected in the context string for most tasks and additionals if specified in app config.
            /// </summary>
            private Dictionary<string, object> AddDefaultContext(Dictionary<string, object> context)
            {
                // note: We intentionally use tokens and not workspace URL in the below to support secure indexing service url (that may go through ArcGIS Online) 
                var wksItem = OrthoUtils.GetPortalItemDefaults(this.WorkspaceInfo);
                context.Add("project", wksItem.OMWksPortalProjectID); // Hosting project item id (serverGUID)
                context.Add("workspace", OrthoUtils.GetRecommendedPortalWksItemName(wksItem, ""));
                context.Add("logging", 1);
                // "50%" is the default handed to the lookup; the key is only added when the lookup
                // yields a non-empty string, so an empty result leaves the service to pick its own
                // factor.
                var factor = OrthoUtils.GetParallelProcessingFactor(this.WorkspaceInfo, "50%");
                if (!string.IsNullOrEmpty(factor))
                {
                    context.Add("parallelProcessingFactor", factor);
                }
                return context;
            }

            /// <summary>
            /// Picks the service category for mapping tasks: a reality-mapping workspace wins
            /// first, then a portal user who may run reality but not ortho mapping, and otherwise
            /// ortho mapping is used.
            /// </summary>
            private esriRemoteTaskType RealityTaskType()
            {
                // This is mouthful of flags but this cannot normally happen.
                // Reasons: Since ortho mapping is primary in product stack, the license is always correct for ortho, not reality.
                // Workspace is only created in orthomapping.
                if (WorkspaceInfo.GetIsRealityMapping())
                {
                    return esriRemoteTaskType.RealityMapping;
                }

                // Since ortho mapping based products includes reality mapping, we use ortho mapping by default.
                // Among the product dealt by this add-in, the one with reality only is ImageServer, which is also handled by above if-statement.
                // Checking reality mapping is not really necessary, but it is for safety.
                if (!DataSourcesRasterModule.ActivePortal.UserCanDoOrthoMapping && DataSourcesRasterModule.ActivePortal.UserCanDoRealityMapping)
                {
                    return esriRemoteTaskType.RealityMapping;
                }

                return esriRemoteTaskType.OrthoMapping;
            }

            /// <summary>
            /// Mirrors RealityTaskType's decision order, returning the analysis variant of the
            /// category instead of the mapping variant.
            /// </summary>
            private esriRemoteTaskType AnalysisTaskType()
            {
                if (WorkspaceInfo.GetIsRealityMapping())
                {
                    return esriRemoteTaskType.RealityAnalysis;
                }

                if (!DataSourcesRasterModule.ActivePortal.UserCanDoOrthoMapping && DataSourcesRasterModule.ActivePortal.UserCanDoRealityMapping)
                {
                    return esriRemoteTaskType.RealityAnalysis;
                }

                return esriRemoteTaskType.OrthoAnalysis;
            }

            // Prepares RM task info (same as RM when executed, does not refresh ortho catalog)
            private GPToolInfo CreateRMTaskInfo(string caption, string taskName, Dictionary<string, string> taskParams, Func<bool, IGPResult, Task<bool>> callback = null, Func<string, string> progress = null)
            {
                // Unlike the session's other task builders, the type is fixed to RealityMapping
                // here rather than taken from RealityTaskType or AnalysisTaskType, so the
                // workspace and user capabilities do not affect it.
                return OrthoMapper.CreateTaskInfo(caption, this.HostPortal, esriRemoteTaskType.RealityMapping, taskName, taskParams, callback, progress);
            }

            private GPToolInfo PrepareDeleteImageCollectionTaskInfo()
            {
                // No context JSON is attached, so the default project, workspace and logging
                // entries are not sent for this task.
                var taskParams = CreateDefaultOMTaskParams();
                return OrthoMapper.CreateTaskInfo(OrthoMappingResources.DeleteImageCollection, this.HostPortal, AnalysisTaskType(), "DeleteImageCollection", taskParams, null, null);
            }

            private GPToolInfo PrepareResetImageCollectionTaskInfo()
            {
                // The context holds only the defaults from AddDefaultContext, serialized from a
                // fresh empty dictionary; the type follows RealityTaskType, so a reality workspace
                // gets a reality mapping task.
                return OrthoMapper.PrepareResetImageCollectionTaskInfo(this.HostPortal, this.RealityTaskType(), this.ImageCollectionPath, "", OrthoUtils.ToJSONString(this.AddDefaultContext(new Dictionary<string, object>())));
            }

            private async Task<GPToolInfo> PrepareComputeSensorModelTaskInfoAsync(INativePropertySet blkAdjParams, string mode)
            {
                var maskPolys = OrthoUtils.GetValue(blkAdjParams, "MaskPolygons", "");
                // A mask given as a layer reference is resolved to its source path before being
                // turned into a URI; an absent mask stays the empty default.
                maskPolys = await DataSourcesRasterModule.GetSourcePathIfCIMLayerPathAsync(maskPolys);

                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                taskParams.Add("mode", mode);
                // "mode" and "locationAccuracy" travel as top-level task parameters, while the
                // tuning values below go inside the JSON context.
                taskParams.Add("locationAccuracy", OrthoUtils.GetLocationAccuracyValue(blkAdjParams));

                // Set optional context params
                var dictionary = new Dictionary<string, object>
                {
                    {"polygonMask", OrthoMapper.MakeServiceOrDataPathURI(maskPolys)},
                    {"maxResidual", OrthoUtils.GetDblValAsStr(blkAdjParams, "MaximumResidual", 5.0)},
                    {"initPointResolution", OrthoUtils.GetDblValAsStr(blkAdjParams, "InitialTiePointResolutionFactor", 8.0)}
                };
                // Appends pointDensity, pointSimilarity and pointDistribution to the same context,
                // with "#" for any value that is not set.
                AddPointGenContextParams(blkAdjParams, dictionary);

                // Prepare adjustOptions (workaround for missing CA and forcing batch)
                List<string> adjustOpionsList = new List<string>();
                string cameraCalOptions = GetCameraCalibrationOptions(blkAdjParams);
                // Scanned aerial workspaces always run in batch; digital aerial ones run in batch
                // except in "Refine" mode. For example, AerialDigital with mode "Quick" adds "#
                // batch true", while with "Refine" it takes the else branch.
                var type = this.WorkspaceInfo.GetType();
                if (type == esriOrthoWksType.AerialScanned ||                                                                          // Pairwise optimization is recommended for large frame
                    (type == esriOrthoWksType.AerialDigital && mode != "Refine"))                                               // not for refine
                {
                    adjustOpionsList.Add("# batch true");
                }
                else
                {
                    // Outside the batch cases an empty calibration setting is replaced by "#", so
                    // in every path the options list ends up with at least one entry.
                    if (string.IsNullOrEmpty(cameraCalOptions))
                    {
                        cameraCalOptions = "#";                                                                                 // This sets to "no camera calibration". 
                    }
                }
                if (!string.IsNullOrEmpty(cameraCalOptions))
                {
                    // In the batch branch the calibration options are appended after the batch
                    // flag only when they are non-empty.
                    adjustOpionsList.Add(cameraCalOptions);
                }
                if (adjustOpionsList.Count > 0)
                {
                    dictionary.Add("adjustOptions", adjustOpionsList);
                }

                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(dictionary)));

                // For mode "Quick" the caption becomes the block adjustment text followed by the
                // quick label in parentheses; any other mode uses the plain text.
                var caption = OrthoMappingResources.ComputingBlockAdj + (mode == "Quick" ? " (" + OrthoMappingResources.AdjQuick + ")" : "");
                // The callback ignores the geoprocessing result and passes its bool argument to
                // ConnectOrDisconnectLayerAsync for the image collection layer, returning that
                // task as the callback's outcome.
                return CreateOMTaskInfo(caption, "ComputeSensorModel", taskParams, (pre0post1, _) =>
                {
                    return ConnectOrDisconnectLayerAsync(this.ImageCollectionPath, pre0post1);
                });
            }

            private async Task<GPToolInfo> PrepareGenerateDEMTaskInfoAsync(INativePropertySet genDEMParams, bool dsm, string pointCloudFolder,
                INativePropertySet genPCParams, string outputDEMUrl)
            {
                // The source resolution is used twice: as the base for the output cell size and as
                // the multiplier that turns the ground spacing factor into a distance.
                var gsd = OrthoUtils.GetSourceResolution(this.WorkspaceInfo);
                var cellsize = OrthoUtils.GetCellsizeAsGPValueString(genDEMParams, gsd);
                var fillDEM = OrthoUtils.GetValue(genDEMParams, "FillDEM", "");
                // A fill DEM given as a layer reference is resolved to its source path before
                // being converted into a URI.
                fillDEM = await DataSourcesRasterModule.GetSourcePathIfCIMLayerPathAsync(fillDEM);

                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                taskParams.Add("outputDEM", OrthoMapper.MakeServiceURI(outputDEMUrl));
                taskParams.Add("cellSize", cellsize);
                // dsm chooses both the surface type and, below, whether ground classification
                // options are sent; a DSM sends "#" because no ground classification is requested.
                taskParams.Add("surfaceType", dsm ? "DSM" : "DTM");
                taskParams.Add("matchingMethod", OrthoUtils.GetValue(genPCParams, "MatchingMethod", "#"));
                taskParams.Add("classifyGroundOptions", dsm ? "#" : OrthoUtils.GetClassifyGroundOptsAsStr(genDEMParams, true));

                // Set optional context params
                var dictionary = new Dictionary<string, object>
                {
                    {"maxObjectSize", "#"},
                    {"groundSpacing", (OrthoUtils.GetValue(genPCParams, "DSMGroundSpacing", 3.0) * gsd).ToString()},
                    {"minAngle", OrthoUtils.GetDblValAsStr(genPCParams, "MinimumIntersectionAngle", 10.0)},
                    {"maxAngle", OrthoUtils.GetDblValAsStr(genPCParams, "MaximumIntersectionAngle", 90.0)},
                    {"minOverlap", OrthoUtils.GetDblValAsStr(genPCParams, "MinimumAreaOverlap", 0.5)},
                    {"maxOmegaPhiDif", OrthoUtils.GetDblValAsStr(genPCParams, "MaximumOmegaPhiDifference", 8.0)},
                    {"maxGSDDif", OrthoUtils.GetDblValAsStr(genPCParams, "MaximumGSDDifference", 2.0)},
                    {"numImagePairs", OrthoUtils.GetValue(genPCParams, "NumberOfImagePairs", 2).ToString()},
                    {"adjQualityThreshold", OrthoUtils.GetDblValAsStr(genPCParams, "AdjustmentQualityThreshold", 0.2)},
                    {"regenPointCloud", string.IsNullOrEmpty(pointCloudFolder)},
                    {"pointCloudFolder", pointCloudFolder},
                    {"method", OrthoUtils.GetValue(genDEMParams, "InterpolationMethod", "#")},
                    {"smoothingMethod", OrthoUtils.GetValue(genDEMParams, "SmoothingMethod", "#")},
                    {"fillDEM", OrthoMapper.MakeServiceOrDataPathURI(fillDEM)}
                };

                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(dictionary)));

                // The task type is fixed to OrthoMapping here rather than chosen by
                // RealityTaskType, and the layer callback targets the output DEM URL instead of
                // the image collection.
                return OrthoMapper.CreateTaskInfo(OrthoMappingResources.GeneratingDEM, this.HostPortal, esriRemoteTaskType.OrthoMapping, "GenerateDEM", taskParams, (pre0post1, _) =>
                {
                    return ConnectOrDisconnectLayerAsync(outputDEMUrl, pre0post1);
                });
            }

            private async Task<GPToolInfo> PrepareGenerateOrthomosaicTaskInfoAsync(INativePropertySet genDOMParams, bool addDOMAsOvr,
                INativePropertySet compMCParams, INativePropertySet compSLParams, INativePropertySet compCCParams, string outputDOMUrl)
            {
                // Prepare cell size string
                var cellsize = OrthoUtils.GetCellsizeAsGPValueString(genDOMParams, OrthoUtils.GetSourceResolution(this.WorkspaceInfo));

                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                taskParams.Add("outputOrthoImage", OrthoMapper.MakeServiceURI(outputDOMUrl));
                // The interpolated bools become the strings "True" or "False", so a seamline or
                // color correction parameter set passed in asks the service to redo that step
                // within this run.
                taskParams.Add("regenSeamlining", $"{compSLParams != null}");
                taskParams.Add("recomputeColorCorrection", $"{compCCParams != null}");

                // Set optional context params
                var context = new Dictionary<string, object>
                {
                    { "cellSize", cellsize },
                    { "resamplingMethod", OrthoUtils.GetValue(genDOMParams, "Resampling", "BILINEAR")}
                };
                if (addDOMAsOvr)
                {
                    context.Add("orthoMosaicAsOvr", true);
                }
                if (compMCParams != null)
                {
                    // Candidate, seamline and color correction settings are merged into this one
                    // context, so their keys must stay distinct from each other and from the keys
                    // added by AddDefaultContext.
                    this.AddComputeMosaicCandidatesContextParams(compMCParams, context);
                }
                if (compSLParams != null)
                {
                    // With true, the seamline method goes into the context, because this
                    // consolidated task has no top-level parameter for it.
                    this.AddComputeSeamlineContextParams(compSLParams, context, true);
                }
                if (compCCParams != null)
                {
                    // With true, the color correction primary settings, including the resolved
                    // target image, also go into the context.
                    await this.AddComputeColorCorrectionContextParamsAsync(compCCParams, context, true);
                }
                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(context)));

                // The callback connects or disconnects the layer for the output orthomosaic URL,
                // forwarding its bool argument and ignoring the result.
                return CreateOMTaskInfo(OrthoMappingResources.GeneratingOM, "GenerateOrthomosaic", taskParams, (pre0post1, _) =>
                {
                    return ConnectOrDisconnectLayerAsync(outputDOMUrl, pre0post1);
                });
            }

            /// <summary>
            /// Flags candidate computation and passes the overlap and loss limits; NaN is the
            /// default when a value is missing, and range checks are left to the service.
            /// </summary>
            private Dictionary<string, object> AddComputeMosaicCandidatesContextParams(INativePropertySet compMCParams, Dictionary<string, object> context)
            {
                context.Add("computeCandidate", true);
                context.Add("maxOverlap", OrthoUtils.GetDblValAsStr(compMCParams, "MaximumAreaOverlap", double.NaN));    // limit check down stream
                context.Add("maxLoss", OrthoUtils.GetDblValAsStr(compMCParams, "MaximumAreaLossAllowed", double.NaN));   // limit check down stream
                return context;
            }

            private GPToolInfo PrepareComputeSeamlinesTaskInfo(INativePropertySet compSLParams, INativePropertySet compMCParams)
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                // Standalone seamline computation sends the method as a top-level parameter, so
                // the context builder below is called with false to avoid adding it a second time.
                this.AddComputeSeamlinesPrimaryParams(compSLParams, taskParams);

                // Set optional context params
                var context = this.AddComputeSeamlineContextParams(compSLParams, new Dictionary<string, object>(), false);
                if (compMCParams != null)
                {
                    this.AddComputeMosaicCandidatesContextParams(compMCParams, context);
                }
                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(context)));

                return CreateOMTaskInfo(OrthoMappingResources.GeneratingSeamlines, "ComputeSeamlines", taskParams, null);
            }

            /// <summary>
            /// Defaults to "VORONOI" when no computation method is set; the same helper feeds
            /// either top-level parameters or, through a temporary dictionary, the consolidated
            /// context.
            /// </summary>
            private Dictionary<string, string> AddComputeSeamlinesPrimaryParams(INativePropertySet compSLParams, Dictionary<string, string> taskParams)
            {
                taskParams.Add("seamlinesMethod", OrthoUtils.GetValue(compSLParams, "ComputationMethod", "VORONOI"));
                return taskParams;
            }

            private Dictionary<string, object> AddComputeSeamlineContextParams(INativePropertySet compSLParams, Dictionary<string, object> context, bool isConsolidatedDOMGen)
            {
                // Set optional context params
                if (isConsolidatedDOMGen)
                {
                    // The primary parameters are built in a temporary string dictionary and copied
                    // key by key, because the context holds objects rather than strings.
                    foreach (KeyValuePair<string, string> kvp in this.AddComputeSeamlinesPrimaryParams(compSLParams, new Dictionary<string, string>()))
                    {
                        context.Add(kvp.Key, kvp.Value);
                    }
                }
                context.Add("minRegionSize", OrthoUtils.GetValue(compSLParams, "MinimumRegionSize", 100).ToString()); // paramName differs (removed "Computation")
                context.Add("pixelSize", OrthoUtils.GetDblValAsStr(compSLParams, "Cellsize", double.NaN));  // limit check down stream
                context.Add("blendType", OrthoUtils.GetValue(compSLParams, "BlendType", "#"));
                context.Add("blendWidth", OrthoUtils.GetDblValAsStr(compSLParams, "BlendWidth", double.NaN));              // limit check down stream
                context.Add("blendUnit", OrthoUtils.GetValue(compSLParams, "BlendWidthUnits", "#"));   // paramName differs (removed "Computation")
                context.Add("requestSizeType", OrthoUtils.GetValue(compSLParams, "RequestSizeType", "#"));
                // -1 marks a missing request size and is sent as "#". For example, an unset value
                // gives "#", while 512 gives "512".
                var requestSize = OrthoUtils.GetValue(compSLParams, "RequestSize", -1);
                context.Add("requestSize", requestSize == -1 ? "#" : requestSize.ToString());
                // Defaults here are 100 for region size, 0.05 for thinness ratio and 20 for sliver
                // size; NaN defaults leave pixel size and blend width for the service to check.
                context.Add("minThinnessRatio", OrthoUtils.GetDblValAsStr(compSLParams, "MinimumThinessRatio", 0.05));      // limit check down stream
                context.Add("maxSliverSize", OrthoUtils.GetValue(compSLParams, "MaximumSliverSize", 20).ToString());        // paramName differs (removed "Computation")
                return context;
            }

            private async Task<GPToolInfo> PrepareComputeColorCorrectionTaskInfoAsync(INativePropertySet compCBParams, INativePropertySet compMCParams)
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                // The color correction method, dodging surface and target image go in as top-level
                // parameters, and the context below is therefore built with false.
                await this.AddComputeColorCorrectionPrimaryParamsAsync(compCBParams, taskParams);

                // Set optional context params
                var context = await this.AddComputeColorCorrectionContextParamsAsync(compCBParams, new Dictionary<string, object>(), false);
                if (compMCParams != null)
                {
                    // When candidate parameters are given, the standalone color correction also
                    // recomputes mosaic candidates using the same context.
                    this.AddComputeMosaicCandidatesContextParams(compMCParams, context);
                }
                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(context)));

                return CreateOMTaskInfo(OrthoMappingResources.ColorBalancing, "ComputeColorCorrection", taskParams, null);
            }

            /// <summary>
            /// Awaits layer-to-source resolution of the target raster before building its URI;
            /// balancing method and surface type default to "#".
            /// </summary>
            private async Task<Dictionary<string, string>> AddComputeColorCorrectionPrimaryParamsAsync(INativePropertySet compCBParams,
                Dictionary<string, string> taskParams)
            {
                var targetRaster = OrthoUtils.GetValue(compCBParams, "TargetRaster", "");
                targetRaster = await DataSourcesRasterModule.GetSourcePathIfCIMLayerPathAsync(targetRaster);

                taskParams.Add("colorCorrectionMethod", OrthoUtils.GetValue(compCBParams, "BalancingMethod", "#"));
                taskParams.Add("dodgingSurface", OrthoUtils.GetValue(compCBParams, "ColorSurfaceType", "#"));
                taskParams.Add("targetImage", OrthoMapper.MakeServiceOrDataPathURI(targetRaster));
                return taskParams;
            }

            private async Task<Dictionary<string, object>> AddComputeColorCorrectionContextParamsAsync(INativePropertySet compCBParams, Dictionary<string, object> context, bool isConsolidatedDOMGen)
            {
                // Set optional context params
                if (isConsolidatedDOMGen)
                {
                    // The awaited primary dictionary is copied into the context only for the
                    // consolidated orthomosaic task, mirroring the seamline helper.
                    foreach (KeyValuePair<string, string> kvp in await this.AddComputeColorCorrectionPrimaryParamsAsync(compCBParams, new Dictionary<string, string>()))
                    {
                        context.Add(kvp.Key, kvp.Value);
                    }
                }
                // Statistics options are sent only when RecalculateStats is true; otherwise the
                // context gains no keys here.
                if (OrthoUtils.GetValue(compCBParams, "RecalculateStats", false))
                {
                    // overwriteStats is true only for Satellite workspaces, per the note; skip
                    // counts default to "1" and are sent as strings.
                    context.Add("overwriteStats", (this.WorkspaceInfo.GetType() == esriOrthoWksType.Satellite)); // note: only Satellite images can write out and reuse AOI-ed stats for more accurate CC.
                    context.Add("skipRows", OrthoUtils.GetValue(compCBParams, "NumberOfRowsToSkip", "1"));
                    context.Add("skipCols", OrthoUtils.GetValue(compCBParams, "NumberOfColumnsToSkip", "1"));
                }
                return context;
            }

            private async Task<GPToolInfo> PrepareComputeControlPointsTaskInfoAsync(INativePropertySet compCPsParams)
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                var referenceImage = OrthoUtils.GetValue(compCPsParams, "ReferenceImage", "");
                // A reference image given as a layer reference is resolved to its source path
                // first; an unset image stays the empty default before URI conversion.
                referenceImage = await DataSourcesRasterModule.GetSourcePathIfCIMLayerPathAsync(referenceImage);

                taskParams.Add("referenceImage", OrthoMapper.MakeServiceOrDataPathURI(referenceImage));
                taskParams.Add("imageLocationAccuracy", OrthoUtils.GetValue(compCPsParams, "LocationAccuracy", "#"));

                // Set optional context params
                var dictionary = this.AddPointGenContextParams(compCPsParams, new Dictionary<string, object>());
                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(dictionary)));

                return CreateOMTaskInfo(OrthoMappingResources.ComputingGCPs, "ComputeControlPoints", taskParams, null);
            }

            /// <summary>
            /// Shared by block adjustment and control point computation; each value defaults to "#"
            /// and the dictionary passed in is returned after it is filled.
            /// </summary>
            private Dictionary<string, object> AddPointGenContextParams(INativePropertySet pntGenParams, Dictionary<string, object> context)
            {
                context.Add("pointDensity", OrthoUtils.GetValue(pntGenParams, "PointDensity", "#"));
                context.Add("pointSimilarity", OrthoUtils.GetValue(pntGenParams, "PointSimilarity", "#"));
                context.Add("pointDistribution", OrthoUtils.GetValue(pntGenParams, "PointDistribution", "#"));
                return context;
            }

            private GPToolInfo PrepareQueryControlPointsTaskInfo()
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                // No context JSON is attached, so the query carries only the default parameters
                // plus this filter.
                taskParams.Add("where", "");

                return CreateOMTaskInfo(OrthoMappingResources.QueryControlPoints, "QueryControlPoints", taskParams, null);
            }

            private GPToolInfo PrepareEditControlPointsTaskInfo(string inputCPs)
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                // inputCPs is passed through unchanged as a string, and like the query task no
                // context JSON is attached.
                taskParams.Add("inputControlPoints", inputCPs);

                return CreateOMTaskInfo(OrthoMappingResources.SyncControlPoints, "EditControlPoints", taskParams, null);
            }

            private GPToolInfo PrepareMatchControlPointsTaskInfo(string inputCPs)
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();
                taskParams.Add("inputControlPoints", inputCPs);
                // Similarity is fixed to "HIGH", and the context holds nothing beyond the defaults
                // added by AddDefaultContext.
                taskParams.Add("similarity", "HIGH");

                var context = new Dictionary<string, object>();
                taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(context)));

                return CreateOMTaskInfo(OrthoMappingResources.MatchControlPoints, "MatchControlPoints", taskParams, null);
            }

            private GPToolInfo PrepareGenerateReportTaskInfo()
            {
                // Create the taskParams dictionary
                var taskParams = CreateDefaultOMTaskParams();

                // The caption resource text has its trailing periods trimmed before it is used as
                // the task caption.
                return CreateOMTaskInfo(OrthoMappingResources.GeneratingAdjReport.TrimEnd('.'), "GenerateReport", taskParams, null);
            }


            private GPToolInfo PrepareQueryCameraInfoTaskInfo(string sql)
            {
                // Create the taskParams dictionary
                var taskParams = new Dictionary<string, string>
            {
                { "query", sql }
            };

                return CreateOMTaskInfo(OrthoMappingResources.QueryCameraInfos, "QueryCameraInfo", taskParams, null);
            }
        }
    }
}
