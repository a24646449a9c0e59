/*
 * Builds the GPToolInfo descriptions of the ortho mapping chain. The chain covers tie point,
 * control point and camera model steps, block adjustment and its application, and mosaic
 * candidates, pyramids, color balancing, seamlines and mosaic properties. It also covers
 * orthomosaic, point cloud and DEM products and reality surface reconstruction. Settings are read
 * from INativePropertySet parameter sets through OrthoUtils.GetValue with a default for each key,
 * and empty strings become "#" through GPValue. Output paths come from the workspace's recommended
 * folders and names and are handed back, through out parameters, dictionaries or URI lists filled
 * by reference, so the caller can register the outputs after the run. Apart from
 * LaunchComputeGCPsAsync, nothing here runs a tool: callers collect the infos and execute them in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoMapper
  {
    // The session's local geoprocessing steps: each builds one tool's positional parameters (the
    // tool's own order, "#" for a parameter left at the tool's default) on the workspace's image
    // collection, with the keys of the processing parameter sets that the remote tasks read too.
    private partial class OrthoMapperSession
    {
      /// <summary>A drone workspace whose adjustment parameters ask for it interpolates a DSM from the solution points.</summary>
      private bool GenerateSolutionDSM => OrthoUtils.GetValue(
        WorkspaceInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.BlockAdjustmentParams), "GenerateSolutionDSM", true);

      /// <summary>
      /// MakeValueArray turns the positional values into the value array of the tool info; no
      /// environments are set.
      /// </summary>
      private GPToolInfo CreateToolInfo(string caption, string toolName, params object[] parameters) =>
        new GPToolInfo(caption, toolName, Geoprocessing.MakeValueArray(parameters));

      /// <summary>
      /// The environment pairs, for example cellSize or extent, travel with the tool info; the null
      /// argument is left unset.
      /// </summary>
      private GPToolInfo CreateToolInfo(string caption, string toolName, IEnumerable<KeyValuePair<string, string>> environments, params object[] parameters) =>
        new GPToolInfo(caption, toolName, Geoprocessing.MakeValueArray(parameters), null, environments);

      /// <summary>
      /// For example, "" or null becomes "#" and "abc" stays "abc".
      /// </summary>
      private static string GPValue(string value) => string.IsNullOrEmpty(value) ? "#" : value;

      // The raster statistics environment: "STATISTICS <columns to skip> <rows to skip>".
      private static string GetCalculateStatisticsEnv(object numberOfColumnsToSkip, object numberOfRowsToSkip) =>
        string.Format("STATISTICS {0} {1}", numberOfColumnsToSkip ?? 1, numberOfRowsToSkip ?? 1);

      // Camera calibration options of the adjustment ("K P FocalLength PrincipalPoint" style flags);
      // empty when none of them is asked for.
      private static string GetCameraCalibrationOptions(INativePropertySet blkAdjParams)
      {
        // Each flag defaults to false when its key is missing. The options are added in a fixed
        // order: focal length, principal point, K, P. For example, focal length with K gives
        // "CalibrateF true;CalibrateK true", and callers turn an empty result into "#".
        var options = new List<string>();
        if (OrthoUtils.GetValue(blkAdjParams, "CalibrateFocalLength", false))
          options.Add("CalibrateF true");
        if (OrthoUtils.GetValue(blkAdjParams, "CalibratePrincipalPoint", false))
          options.Add("CalibratePP true");
        if (OrthoUtils.GetValue(blkAdjParams, "CalibrateK", false))
          options.Add("CalibrateK true");
        if (OrthoUtils.GetValue(blkAdjParams, "CalibrateP", false))
          options.Add("CalibrateP true");
        return string.Join(";", options);
      }

      /// <summary>
      /// A missing MaskPolygons key gives "" and so "#".
      /// </summary>
      private string GetMaskPolygons(INativePropertySet nps) => GPValue(OrthoUtils.GetValue(nps, "MaskPolygons", ""));

      /// <summary>
      /// Returns the tool together with its three output paths keyed by item type, so the caller
      /// can register them once the run succeeds.
      /// </summary>
      private Tuple<GPToolInfo, IDictionary<esriOrthoWksItemType, string>> PrepareComputeCameraModelToolInfo(INativePropertySet blkAdjParams, bool suppressInspectionAction)
      {
        // The camera model writes the adjustment's control points, solution table and solution
        // points in the state the run leads to.
        var nextState = suppressInspectionAction ? esriOrthoWksState.Adjustment_Estimated : esriOrthoWksState.Adjustment_RefinedPlus;
        IDictionary<esriOrthoWksItemType, string> itemPaths = new Dictionary<esriOrthoWksItemType, string>();
        // For example, suppressInspectionAction true asks for the Adjustment_Estimated paths;
        // otherwise the Adjustment_RefinedPlus paths are used.
        foreach (var itemType in new[] { esriOrthoWksItemType.ControlPoints, esriOrthoWksItemType.SolutionTable, esriOrthoWksItemType.SolutionPoints })
          itemPaths[itemType] = WorkspaceInfo.GetRecommendedPathForProcessData(nextState, itemType);

        // The outputs come last, in the order control points, solution table, solution points; the
        // gaps hold "#" defaults.
        var toolInfo = CreateToolInfo(OrthoMappingResources.ComputingBlockAdj, "management.ComputeCameraModel",
          ImageCollectionPath, "#", OrthoUtils.GetLocationAccuracyValue(blkAdjParams), "#", "#",
          GPValue(GetCameraCalibrationOptions(blkAdjParams)), "#", "#",
          itemPaths[esriOrthoWksItemType.ControlPoints], itemPaths[esriOrthoWksItemType.SolutionTable],
          itemPaths[esriOrthoWksItemType.SolutionPoints]);
        return Tuple.Create(toolInfo, itemPaths);
      }

      private GPToolInfo PrepareComputeTiePointsToolInfo(INativePropertySet blkAdjParams, string outputControlPoints, bool useMask)
      {
        // The mask polygons are sent only when useMask is set, otherwise "#"; a missing
        // similarity, density or distribution key gives "#".
        return CreateToolInfo(OrthoMappingResources.ComputingBlockAdj, "management.ComputeTiePoints",
          ImageCollectionPath, outputControlPoints, OrthoUtils.GetValue(blkAdjParams, "PointSimilarity", "#"),
          useMask ? GetMaskPolygons(blkAdjParams) : "#", "#",
          OrthoUtils.GetValue(blkAdjParams, "PointDensity", "#"), OrthoUtils.GetValue(blkAdjParams, "PointDistribution", "#"),
          OrthoUtils.GetLocationAccuracyValue(blkAdjParams));
      }

      private GPToolInfo PrepareComputeControlPointsToolInfo(INativePropertySet compGCPsParams, string referenceImage, string outputControlPoints)
      {
        // Location accuracy is read here directly from the "LocationAccuracy" key, not through
        // GetLocationAccuracyValue.
        return CreateToolInfo(OrthoMappingResources.ComputingGCPs, "management.ComputeControlPoints",
          ImageCollectionPath, referenceImage, outputControlPoints, OrthoUtils.GetValue(compGCPsParams, "PointSimilarity", "#"),
          GetMaskPolygons(compGCPsParams), "#", OrthoUtils.GetValue(compGCPsParams, "PointDensity", "#"),
          OrthoUtils.GetValue(compGCPsParams, "PointDistribution", "#"), "#", OrthoUtils.GetValue(compGCPsParams, "LocationAccuracy", "#"));
      }

      // Appends the input control points to the master set; with a target the result goes there,
      // otherwise into the master. The flags and the two tag names follow the tool's options.
      private GPToolInfo PrepareAppendControlPointsToolInfo(string masterControlPoints, string inputControlPoints, string outputControlPoints,
        string tag, bool getsCalc, bool addsCorresGCPOverlay, string gcpTag, string tpTag)
      {
        // Each flag maps to a keyword pair, for example getsCalc true to "CALCULATE" and false to
        // "NO_CALCULATE".
        return CreateToolInfo(OrthoMappingResources.ComputingGCPs, "management.AppendControlPoints",
          masterControlPoints, inputControlPoints, GPValue(outputControlPoints), GPValue(tag),
          getsCalc ? "CALCULATE" : "NO_CALCULATE", addsCorresGCPOverlay ? "OVERLAY" : "NO_OVERLAY", GPValue(gcpTag), GPValue(tpTag));
      }

      // Computes control points against the reference image into a temporary shapefile and appends
      // them to the control points; tempFolder receives the temporary folder to delete afterwards.
      private IEnumerable<GPToolInfo> PrepareComputeAndAppendGCPsToolInfos(INativePropertySet compGCPsParams, string controlPoints, out string tempFolder)
      {
        // The shapefile path and its folder come from OrthoUtils; the caller deletes the folder
        // through the out value.
        string tempCPs = OrthoUtils.GetTempShapeFilePath(WorkspaceInfo, true, out tempFolder);
        // A missing ReferenceImage key is passed on as "", not as "#".
        string referenceImage = OrthoUtils.GetValue(compGCPsParams, "ReferenceImage", "");
        // The order matters: the first tool writes the temporary points that the second reads. The
        // append gets an empty output, so the merged points stay in controlPoints, with CALCULATE
        // and OVERLAY set.
        return new List<GPToolInfo>
        {
          PrepareComputeControlPointsToolInfo(compGCPsParams, referenceImage, tempCPs),
          PrepareAppendControlPointsToolInfo(controlPoints, tempCPs, string.Empty, string.Empty, true, true, "", "")
        };
      }

      private GPToolInfo PrepareComputeBlockAdjustmentToolInfo(INativePropertySet blkAdjParams, string controlPoints, string solutionTable, string solutionPoints)
      {
        // Satellite images adjust their RPCs; every other collection is adjusted as frames.
        string transformation = WorkspaceInfo.GetType() == esriOrthoWksType.Satellite ? "RPC" : "FRAME";
        // MaximumResidual defaults to 5.0; the solution table is passed as given, while empty
        // solution points become "#".
        return CreateToolInfo(OrthoMappingResources.ComputingBlockAdj, "management.ComputeBlockAdjustment",
          ImageCollectionPath, controlPoints, transformation, solutionTable, GPValue(solutionPoints),
          OrthoUtils.GetDblValAsStr(blkAdjParams, "MaximumResidual", 5.0), GPValue(GetCameraCalibrationOptions(blkAdjParams)),
          OrthoUtils.GetLocationAccuracyValue(blkAdjParams));
      }

      private GPToolInfo PrepareApplyBlockAdjustmentToolInfo(string operation, string solutionTable, string solutionDEM, string controlPoints,
        string solutionPoints, bool isApplyAttitude, string zoffset, string zfactorGeoid, bool adjustTiePoints)
      {
        // Each optional path or value that is empty becomes "#"; the two booleans choose the
        // adjust and attitude keywords.
        return CreateToolInfo(OrthoMappingResources.ComputingBlockAdj, "management.ApplyBlockAdjustment",
          ImageCollectionPath, operation, GPValue(solutionTable), GPValue(solutionDEM), GPValue(zoffset), GPValue(zfactorGeoid),
          adjustTiePoints ? "ADJUST_CONTROL_POINTS" : "NO_ADJUST_CONTROL_POINTS", GPValue(controlPoints), GPValue(solutionPoints),
          isApplyAttitude ? "APPLY_ATTITUDE" : "NO_APPLY_ATTITUDE");
      }

      private GPToolInfo PrepareComputeMosaicCandidatesToolInfo(INativePropertySet compMCParams)
      {
        // The overlap and loss defaults are 0.6 and 0.05 when their keys are missing.
        return CreateToolInfo(OrthoMappingResources.GeneratingOM, "management.ComputeMosaicCandidates",
          ImageCollectionPath, OrthoUtils.GetDblValAsStr(compMCParams, "MaximumAreaOverlap", 0.6),
          OrthoUtils.GetDblValAsStr(compMCParams, "MaximumAreaLossAllowed", 0.05));
      }

      private GPToolInfo PrepareBuildPyramidAndStatsToolInfo(bool buildPyramids, bool calculateStatistics, bool overwrite, string query,
        IEnumerable<KeyValuePair<string, string>> environments)
      {
        // Apart from the collection, only the pyramid, statistics, overwrite and query values
        // vary; every other position is a fixed keyword or default, and an empty query becomes
        // "#".
        return CreateToolInfo(OrthoMappingResources.ColorBalancing, "management.BuildPyramidsAndStatistics", environments,
          ImageCollectionPath, "NONE", buildPyramids ? "BUILD_PYRAMIDS" : "NONE", calculateStatistics ? "CALCULATE_STATISTICS" : "NONE",
          "NONE", "", "NONE", 1, 1, "", "#", "NONE", "BILINEAR", "DEFAULT", "#", overwrite ? "OVERWRITE" : "SKIP_EXISTING", GPValue(query));
      }

      private GPToolInfo PrepareColorBalanceToolInfo(INativePropertySet compCBParams)
      {
        // A missing method or surface type gives "#", and so does an empty target raster.
        return CreateToolInfo(OrthoMappingResources.ColorBalancing, "management.ColorBalanceMosaicDataset",
          ImageCollectionPath, OrthoUtils.GetValue(compCBParams, "BalancingMethod", "#"), OrthoUtils.GetValue(compCBParams, "ColorSurfaceType", "#"),
          GPValue(OrthoUtils.GetValue(compCBParams, "TargetRaster", "")));
      }

      private GPToolInfo PrepareBuildSeamlineToolInfo(INativePropertySet bldSLParams)
      {
        // -1 marks a request size that was not set and is sent as "#"; any other value is sent as
        // its text, for example 1000 as "1000".
        var requestSize = OrthoUtils.GetValue(bldSLParams, "RequestSize", -1);
        // Missing keys fall back to VORONOI, a minimum region size of 100, a thinness ratio of
        // 0.05 and a sliver size of 20.
        return CreateToolInfo(OrthoMappingResources.GeneratingSeamlines, "management.BuildSeamlines",
          ImageCollectionPath, OrthoUtils.GetDblValAsStr(bldSLParams, "Cellsize", double.NaN), "NORTH_WEST", "#", "#", "#", "#",
          OrthoUtils.GetValue(bldSLParams, "ComputationMethod", "VORONOI"), OrthoUtils.GetDblValAsStr(bldSLParams, "BlendWidth", double.NaN),
          OrthoUtils.GetValue(bldSLParams, "BlendType", "#"), requestSize == -1 ? "#" : requestSize.ToString(),
          OrthoUtils.GetValue(bldSLParams, "RequestSizeType", "#"), OrthoUtils.GetValue(bldSLParams, "BlendWidthUnits", "#"), "#", "#", "#",
          OrthoUtils.GetValue(bldSLParams, "MinimumRegionSize", 100).ToString(), OrthoUtils.GetDblValAsStr(bldSLParams, "MinimumThinessRatio", 0.05),
          OrthoUtils.GetValue(bldSLParams, "MaximumSliverSize", 20).ToString());
      }

      // Sets the mosaic dataset's default color correction and blending (mosaic operator) and its
      // blend width; the other properties stay as they are ("#").
      private GPToolInfo PrepareSetMosaicDatasetPropsToolInfo(string colorCorrection, string blending, string blendWidth)
      {
        // The tool takes 42 positional values; all start as "#", and only index 0 (collection), 18
        // (blending), 19 (blend width) and 40 (color correction) are set, each empty one staying
        // "#".
        var parameters = Enumerable.Repeat<object>("#", 42).ToArray();
        parameters[0] = ImageCollectionPath;
        parameters[18] = GPValue(blending);
        parameters[19] = GPValue(blendWidth);
        parameters[40] = GPValue(colorCorrection);
        return CreateToolInfo(OrthoMappingResources.GeneratingOM, "management.SetMosaicDatasetProperties", parameters);
      }

      private async Task<string> GetOutputExtentAsync(INativePropertySet productParams)
      {
        // The product boundary (a feature class or a map layer's source) sets the output extent.
        string boundary = OrthoUtils.GetValue(productParams, "ProductBoundary", "");
        // Without a boundary this returns "#", which the DEM and orthomosaic builders test to
        // leave out the extent environment.
        if (string.IsNullOrEmpty(boundary))
          return "#";
        // The module resolves the boundary; a CIM layer path yields its source path.
        return await DataSourcesRasterModule.GetSourcePathIfCIMLayerPathAsync(boundary);
      }

      private GPToolInfo PrepareGenerateOrthomosaicToolInfo(INativePropertySet genDOMParams, string dem, string zfactor, string zoffset,
        string geoid, string outputExtent, out string orthomosaicName)
      {
        // The orthomosaic's path, made of the products' ortho folder and the recommended name, is
        // returned through the out value so the caller can register it.
        orthomosaicName = Path.Combine(WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Products_Orthos),
          WorkspaceInfo.GetRecommendedDefaultNameForItemType(esriOrthoWksItemType.ProductOrthomosaic));
        // The cell size is derived from the parameters together with the source resolution of the
        // images.
        var cellsize = OrthoUtils.GetCellsizeAsGPValueString(genDOMParams, OrthoUtils.GetSourceResolution(WorkspaceInfo));
        var envs = new List<KeyValuePair<string, string>>
        {
          new KeyValuePair<string, string>("cellSize", cellsize),
          new KeyValuePair<string, string>("resamplingMethod", OrthoUtils.GetValue(genDOMParams, "Resampling", "BILINEAR")),
          new KeyValuePair<string, string>("compression", OrthoUtils.GetValue(genDOMParams, "Compression", "#"))
        };
        // The extent environment is added only for a real extent, not for "" or "#".
        if (!string.IsNullOrEmpty(outputExtent) && outputExtent != "#")
          envs.Add(new KeyValuePair<string, string>("extent", outputExtent));
        // The helper adds pyramid settings to the environments when the parameters call for them.
        OrthoUtils.CheckAddPyramidSettings(genDOMParams, envs);
        // Without a DEM the images are orthorectified at a constant elevation.
        bool hasDEM = !string.IsNullOrWhiteSpace(dem);
        // With a DEM the values are "DEM", "#" and the DEM path; without one they are
        // "CONSTANT_ELEVATION", "0" and "#". Only a geoid value of exactly "1" gives "GEOID".
        return CreateToolInfo(OrthoMappingResources.GeneratingOM, "management.CreateOrthoCorrectedRasterDataset", envs,
          ImageCollectionPath, orthomosaicName, hasDEM ? "DEM" : "CONSTANT_ELEVATION", hasDEM ? "#" : "0", hasDEM ? dem : "#",
          GPValue(zfactor), GPValue(zoffset), geoid == "1" ? "GEOID" : "NONE");
      }

      private GPToolInfo PrepareInterpolateDEMFromPointCloudToolInfo(INativePropertySet genDEMParams, bool outputAppxDEM, string pointCloud,
        string outputExtent, string outputDEM)
      {
        // Extent and mask environments are added only when they are set.
        var envs = new List<KeyValuePair<string, string>>();
        if (!string.IsNullOrEmpty(outputExtent) && outputExtent != "#")
          envs.Add(new KeyValuePair<string, string>("extent", outputExtent));
        var mask = OrthoUtils.GetValue(genDEMParams, "Mask", "");
        if (!string.IsNullOrEmpty(mask))
          envs.Add(new KeyValuePair<string, string>("mask", mask));
        // An approximate DEM (from the solution points) takes the cell size as given; a product DEM
        // scales it by the source resolution.
        string cellsize = outputAppxDEM ? OrthoUtils.GetDblValAsStr(genDEMParams, "Cellsize", 5.0)
          : OrthoUtils.GetCellsizeAsGPValueString(genDEMParams, OrthoUtils.GetSourceResolution(WorkspaceInfo));
        // Missing keys fall back to TRIANGULATION and GAUSS5x5; "DSM" is sent only for an
        // approximate DEM, and an empty FillDEM becomes "#".
        return CreateToolInfo(OrthoMappingResources.GeneratingDEM, "management.InterpolateFromPointCloud", envs,
          pointCloud, outputDEM, cellsize, OrthoUtils.GetValue(genDEMParams, "InterpolationMethod", "TRIANGULATION"),
          OrthoUtils.GetValue(genDEMParams, "SmoothingMethod", "GAUSS5x5"), outputAppxDEM ? "DSM" : "#",
          GPValue(OrthoUtils.GetValue(genDEMParams, "FillDEM", "")));
      }

      private GPToolInfo PrepareInterpolateProductDEMFromPointCloudToolInfo(INativePropertySet genDEMParams, bool dsm, string pointCloud,
        string outputExtent, out string outputDEM)
      {
        // The path is the products' DEM folder plus the recommended name for a DSM or a DTM, and
        // it is returned through the out value.
        outputDEM = Path.Combine(WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Products_DEMs),
          WorkspaceInfo.GetRecommendedDefaultNameForItemType(dsm ? esriOrthoWksItemType.ProductDSM : esriOrthoWksItemType.ProductDTM));
        // Always builds a product DEM, so the cell size is scaled by the source resolution.
        return PrepareInterpolateDEMFromPointCloudToolInfo(genDEMParams, false, pointCloud, outputExtent, outputDEM);
      }

      // The point cloud and DEM steps of a product DEM. Locally the point cloud is generated once a
      // run (by the DSM step when both are made) into the workspace's point cloud folder and the DEM
      // interpolated from it; remotely the DEM goes to a new image service of the product. Null
      // when that service can't be created.
      private async Task<WksProdItemURI> PrepareDEMProductAsync(bool dsm, List<GPToolInfo> toolInfos, INativePropertySet processingParams,
        bool doCstmProcessing, bool doDTMProcessing, bool doDSMProcessing)
      {
        var product = dsm ? "DSM" : "DTM";
        var itemType = dsm ? esriOrthoWksItemType.ProductDSM : esriOrthoWksItemType.ProductDTM;
        // The DSM or DTM set, "DSMGenerationParameters" or "DTMGenerationParameters", is looked up
        // first; the shared "DEMGenerationParameters" set is the fallback.
        var genDEMParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, product + "GenerationParameters", null)
          ?? OrthoUtils.GetValue<INativePropertySet>(processingParams, "DEMGenerationParameters", null);
        var genPCParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "PointCloudGenerationParameters", null);
        // The DTM reuses the point cloud the DSM step of the same custom run generates.
        bool reusePointCloud = !dsm && doCstmProcessing && doDSMProcessing;
        string pointCloudFolder = WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Products_PointCloud);

        if (IsRemoteProcessingMode)
        {
          // When the service cannot be made this returns null without adding a step.
          var outputURI = await CreateAndSharePSAIS(product);
          if (outputURI == null)
            return null;
          // The task gets the point cloud folder only when reusing the point cloud, otherwise an
          // empty string.
          toolInfos.Add(await PrepareGenerateDEMTaskInfoAsync(genDEMParams, dsm, reusePointCloud ? pointCloudFolder : string.Empty, genPCParams, outputURI.ItemPath));
          return outputURI;
        }

        // The point cloud step goes before the interpolation that reads its folder.
        if (!reusePointCloud)
          toolInfos.Add(PrepareGeneratePointCloudToolInfo(genPCParams, pointCloudFolder));
        string outputExtent = await GetOutputExtentAsync(genDEMParams);
        toolInfos.Add(PrepareInterpolateProductDEMFromPointCloudToolInfo(genDEMParams, dsm, pointCloudFolder, outputExtent, out string outputDEM));
        // The local product's URI carries an empty ID.
        return new WksProdItemURI(outputDEM, itemType, "");
      }

      private GPToolInfo PrepareGeneratePointCloudToolInfo(INativePropertySet genPCParams, string outputFolder)
      {
        var gsd = OrthoUtils.GetSourceResolution(WorkspaceInfo);
        // The ground spacing is a multiple of the source resolution, for example the default 3.0
        // at a resolution of 0.5 gives 1.5; the other defaults are angles of 10 and 90, an overlap
        // of 0.5, 8 for omega/phi, 2 for GSD, 2 image pairs and a quality of 0.2.
        return CreateToolInfo(OrthoMappingResources.GeneratingDEM, "management.GeneratePointCloud",
          ImageCollectionPath, OrthoUtils.GetValue(genPCParams, "MatchingMethod", "#"), outputFolder, "PointCloud", "#",
          (OrthoUtils.GetValue(genPCParams, "DSMGroundSpacing", 3.0) * gsd).ToString(),
          OrthoUtils.GetDblValAsStr(genPCParams, "MinimumIntersectionAngle", 10.0), OrthoUtils.GetDblValAsStr(genPCParams, "MaximumIntersectionAngle", 90.0),
          OrthoUtils.GetDblValAsStr(genPCParams, "MinimumAreaOverlap", 0.5), OrthoUtils.GetDblValAsStr(genPCParams, "MaximumOmegaPhiDifference", 8.0),
          OrthoUtils.GetDblValAsStr(genPCParams, "MaximumGSDDifference", 2.0), OrthoUtils.GetValue(genPCParams, "NumberOfImagePairs", 2).ToString(),
          OrthoUtils.GetDblValAsStr(genPCParams, "AdjustmentQualityThreshold", 0.2));
      }

      // The reconstruction's options: its quality and scenario, the mesh export settings and the lidar
      // data the workspace refers to.
      private Dictionary<string, object> GetReconstructSurfaceOptions(INativePropertySet processingParams)
      {
        var sharedParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "SharedAdvancedProductGenerationParameters", null);
        // Quality and scenario default to HIGH and DRONE; the mesh settings come from the 3D mesh
        // parameter set.
        var options = new Dictionary<string, object>
        {
          { "quality", OrthoUtils.GetValue(sharedParams, "Quality", "HIGH") },
          { "scenario", OrthoUtils.GetValue(sharedParams, "Scenario", "DRONE") },
          { "meshSettings", OrthoUtils.ToMeshSettingsJO(OrthoUtils.GetValue<INativePropertySet>(processingParams, "ThreeDMeshGenerationParameters", null)) }
        };
        // The helper adds the workspace's lidar data references when there are any.
        OrthoUtils.CheckAddLidarDataRefsToOptions(WorkspaceInfo, options);
        return options;
      }

      private GPToolInfo PrepareReconstructSurfaceToolInfo(string realityProducts, INativePropertySet processingParams)
      {
        var sharedParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "SharedAdvancedProductGenerationParameters", null);
        // The same options supply the quality and scenario values and are also sent in full as the
        // final JSON value.
        var options = GetReconstructSurfaceOptions(processingParams);
        string advancedOptions = string.Empty;
        // The helper may add the rolling shutter flag through ref; left empty, it becomes "#".
        OrthoUtils.CheckAddRollingShutterFlag(sharedParams, ref advancedOptions);
        var envs = new List<KeyValuePair<string, string>>();
        OrthoUtils.CheckAddPyramidSettings(sharedParams, envs);
        // The results folder comes from OrthoUtils, and the product boundary is read from the
        // shared set.
        return CreateToolInfo(OrthoMappingResources.GeneratingDEM, "management.ReconstructSurface", envs,
          ImageCollectionPath, OrthoUtils.GetRMResultsFolderPath(WorkspaceInfo), realityProducts, options["quality"], options["scenario"],
          GPValue(OrthoUtils.GetValue(sharedParams, "ProductBoundary", "")), GPValue(advancedOptions), OrthoUtils.ToJSONString(options));
      }

      private GPToolInfo PrepareReconstructSurfaceTaskInfo(string realityProducts, INativePropertySet processingParams, List<WksProdItemURI> prodURIs)
      {
        // The task starts from the default parameters and adds the requested products.
        var taskParams = CreateDefaultOMTaskParams();
        taskParams.Add("products", realityProducts);
        // Each raster product goes to the image service made for it; the others stay in the results.
        foreach (var uri in prodURIs.Where(u => !string.IsNullOrEmpty(u.ItemPath)))
          taskParams.Add("output" + GetProductName(uri.ItemType), MakeServiceURI(uri.ItemPath));
        // The context sent is the reconstruction options with the default context added, as JSON.
        taskParams.Add("context", OrthoUtils.ToJSONString(AddDefaultContext(GetReconstructSurfaceOptions(processingParams))));
        // Before and after the task, the callback passes its pre0post1 value to
        // ConnectOrDisconnectLayerAsync with the non-empty product paths joined by ";".
        return CreateRMTaskInfo(OrthoMappingResources.GeneratingDEM, "ReconstructSurface", taskParams, (pre0post1, _) =>
          ConnectOrDisconnectLayerAsync(string.Join(";", prodURIs.Select(u => u.ItemPath).Where(p => !string.IsNullOrEmpty(p))), pre0post1));
      }

      // A raster product of the reconstruction: the tool writes it in its folder of the results;
      // its own generation set (by key) is kept with the product's processing parameters.
      private void AddRasterProductInfo(string paramsKey, string product, esriOrthoWksItemType itemType, ref List<GPToolInfo> toolInfos,
        ref List<WksProdItemURI> prodURIs, ref INativePropertySet processingParams)
      {
        // The product's own parameter set is found under paramsKey.
        var productParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, paramsKey, null);
        var envs = new List<KeyValuePair<string, string>>();
        OrthoUtils.CheckAddPyramidSettings(productParams, envs);
        string productPath = OrthoUtils.GetRMProductPathWithinResultsFolder(WorkspaceInfo, itemType, "");
        // A BuildPyramids step on the product path is added only when the set asks for pyramid
        // settings.
        if (envs.Count > 0)
          toolInfos.Add(CreateToolInfo(OrthoMappingResources.GeneratingDEM, "management.BuildPyramids", envs, productPath, -1, "NONE", "#", "DEFAULT", "#", "SKIP_EXISTING"));
        // The product URI is added with an empty ID whether or not a pyramid step was added.
        prodURIs.Add(new WksProdItemURI(productPath, itemType, ""));
      }

      // A scene product (mesh, Gaussian splats) of the reconstruction, in its folder of the results.
      private void AddSceneProductInfo(esriOrthoWksItemType itemType, ref List<GPToolInfo> toolInfos, ref List<WksProdItemURI> prodURIs,
        ref INativePropertySet processingParams)
      {
        // Scene products get no tool step; only their path in the results folder is recorded.
        prodURIs.Add(new WksProdItemURI(OrthoUtils.GetRMProductPathWithinResultsFolder(WorkspaceInfo, itemType, ""), itemType, ""));
      }

      // Remotely the GCPs are computed against the reference image by their own task before the
      // adjustment's; false where it fails.
      private async Task<bool> LaunchComputeGCPsAsync(INativePropertySet computeGCPsParams) =>
        await ExecuteGPToolsAsync(new[] { await PrepareComputeControlPointsTaskInfoAsync(computeGCPsParams) });
    }
  }
}
