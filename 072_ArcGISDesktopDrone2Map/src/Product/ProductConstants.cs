/*
 * Holds string constants that name product kinds, layers, tables and file formats. Blank lines
 * split them into four groups: specific products, storage formats, broader categories, and
 * fallback values. Each value is a C# const, so the compiler writes the string itself into every
 * place that uses it. Any comparison or lookup therefore sees the string, not the field name. The
 * strings mix spacing, case and word order, so callers must match each value exactly.
 */
namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Holds only public const string fields and has no instance members, so it is used only
    /// through its type name.
    /// </summary>
    internal class ProductConstants
    {
        public const string c_InspectionReport = "Inspection Report";
        public const string c_InspectionLines = "Inspection Lines";
        public const string c_InspectionPoints = "Inspection Points";
        /// <summary>
        /// The value ends in upper-case "AOIS" while the field name ends in "AOIs". The == operator
        /// on strings is ordinal and case-sensitive, so only the exact value matches.
        /// </summary>
        public const string c_InspectionAOIs = "Inspection AOIS";
        public const string c_MapNotesText = "Map Notes Text";
        public const string c_MapNotesPoint = "Map Notes Point";
        public const string c_MapNotesLine = "Map Notes Line";
        public const string c_MapNotesPolygon = "Map Notes Polygon";
        /// <summary>
        /// These values start with "OM". The mosaic dataset value at 16 also contains the word
        /// "Workspace", which the field name leaves out.
        /// </summary>
        public const string c_OMBlockAdjustmentInfo = "OM Block Adjustment Info";
        public const string c_OMSurfaceReconstruction = "OM Surface Reconstruction";
        public const string c_OMMosaicDataset = "OM Workspace Mosaic Dataset";
        public const string c_AdjustmentReport = "Adjustment Report";
        public const string c_AdjustmentReportPDF = "Adjustment Report PDF";
        public const string c_AdjustmentReportContents = "Adjustment Report Contents";
        public const string c_OrthomosaicNative = "Orthomosaic Native";
        /// <summary>
        /// The elevation values are upper-case "DSM" and "DTM", while the vegetation value at 30 is
        /// mixed-case "Ndvi".
        /// </summary>
        public const string c_Dsm = "DSM";
        public const string c_Dtm = "DTM";
        public const string c_DsmHillshade = "DSM Hillshade";
        public const string c_DtmHillshade = "DTM Hillshade";
        public const string c_DsmShadedRelief = "DSM Shaded Relief";
        public const string c_DtmShadedRelief = "DTM Shaded Relief";
        public const string c_DsmContours = "DSM Contours";
        public const string c_DtmContours = "DTM Contours";
        public const string c_BlockAdjustDsm = "Block Adjust DSM";
        /// <summary>
        /// "Ndvi" differs in case and wording from "NDVI Index Layer" at 62, so the two never
        /// compare equal.
        /// </summary>
        public const string c_Ndvi = "Ndvi";
        /// <summary>
        /// "Orthomosaic Tiles" is also the value of c_OrthoTileMD at 106, so a lookup keyed by this
        /// string cannot tell those two constants apart.
        /// </summary>
        public const string c_OrthomosaicTiles = "Orthomosaic Tiles";
        public const string c_SlpkPointCloud = "SLPK Point Cloud";
        public const string c_PointCloudLas = "Las Point Cloud";
        public const string c_SparsePointCloudProductType = "Sparse Point Cloud";
        /// <summary>
        /// The value "Merged Point Cloud" has no "Las" in it, unlike the field name.
        /// </summary>
        public const string c_MergedPointCloudLas = "Merged Point Cloud";
        public const string c_PlyPointCloud = "Ply Point Cloud";
        public const string c_XyzPointCloud = "Xyz Point Cloud";
        public const string c_DxfMesh = "Dxf Mesh";
        public const string c_FbxMesh = "Fbx Mesh";
        public const string c_ObjMesh = "Obj Mesh";
        public const string c_PlyMesh = "Ply Mesh";
        public const string c_OsgbMesh = "Osgb Mesh";
        /// <summary>
        /// "Osgb DSM Mesh" and "OSGB Mesh DSM" at 56 differ in word order and case, so they are
        /// distinct strings.
        /// </summary>
        public const string c_OsgbDSM = "Osgb DSM Mesh";
        public const string c_Osgb3D = "Osgb 3D Mesh";
        public const string c_Pdf3D = "3D PDF";
        public const string c_SlpkMesh = "SLPK Mesh";
        /// <summary>
        /// The 3D and DSM mesh variants add " 3D" or " DSM" to a base name. For example, "SLPK
        /// Mesh" becomes "SLPK Mesh 3D" here and "SLPK Mesh DSM" at 52.
        /// </summary>
        public const string c_SlpkMesh3D = "SLPK Mesh 3D";
        public const string c_3DTilesMesh = "3D Tiles Mesh";
        public const string c_DAEMesh3D = "DAE Mesh 3D";
        public const string c_OBJMesh3D = "OBJ Mesh 3D";
        public const string c_OSGBMesh3D = "OSGB Mesh 3D";
        public const string c_SlpkMeshDSM = "SLPK Mesh DSM";
        public const string c_3DTilesMeshDSM = "3D Tiles Mesh DSM";
        public const string c_DAEMeshDSM = "DAE Mesh DSM";
        public const string c_OBJMeshDSM = "OBJ Mesh DSM";
        public const string c_OSGBMeshDSM = "OSGB Mesh DSM";
        public const string c_TexturedMesh = "Textured Mesh";
        public const string c_Folder = "Folder";
        public const string c_ClipArea = "Clip Area";
        public const string c_ElevationProfile = "Elevation Profile";
        public const string c_SpectralIndexLayer = "Spectral Index Layer";
        public const string c_NdviIndexLayer = "NDVI Index Layer";
        public const string c_GreenNdviIndexLayer = "Green NDVI Index Layer";
        public const string c_RedEdgeNdviIndexLayer = "Red-Edge NDVI Index Layer";
        public const string c_SaviIndexLayer = "SAVI Index Layer";
        public const string c_TSaviIndexLayer = "TSAVI Index Layer";
        public const string c_MSaviIndexLayer = "MSAVI Index Layer";
        public const string c_MensurationPoint = "Mensuration Point";
        public const string c_MensurationLine = "Mensuration Line";
        public const string c_MensurationPolygon = "Mensuration Polygon";
        /// <summary>
        /// Clipped index layers add " Clip" to the matching unclipped value. For example, "NDVI
        /// Index Layer" at 62 becomes "NDVI Index Layer Clip".
        /// </summary>
        public const string c_ClippedNdviIndexLayer = "NDVI Index Layer Clip";
        public const string c_ClippedGreenNdviIndexLayer = "Green NDVI Index Layer Clip";
        public const string c_ClippedRedEdgeNdviIndexLayer = "Red-Edge NDVI Index Layer Clip";
        public const string c_ClippedSaviIndexLayer = "SAVI Index Layer Clip";
        public const string c_ClippedTSaviIndexLayer = "TSAVI Index Layer Clip";
        public const string c_ClippedMSaviIndexLayer = "MSAVI Index Layer Clip";
        /// <summary>
        /// This value puts "Clipped" at the front instead of adding " Clip" at the end.
        /// </summary>
        public const string c_ClippedOrthomosaicNativeRaster = "Clipped Orthomosaic Native Raster";
        public const string c_ElevationSource = "Elevation Source";
        public const string c_Waterbody = "Waterbody";
        /// <summary>
        /// Here " Clip" follows "Orthomosaic", which matches c_OrthomosaicType at 160 rather than
        /// "Orthomosaic Native" at 20.
        /// </summary>
        public const string c_ClippedOrthomosaic = "Orthomosaic Clip";
        public const string c_ClippedDsm = "DSM Clip";
        public const string c_ClippedDtm = "DTM Clip";
        public const string c_ClippedDsmHillshade = "DSM Hillshade Clip";
        public const string c_ClippedDtmHillshade = "DTM Hillshade Clip";
        public const string c_ClippedDsmShadedRelief = "DSM Shaded Relief Clip";
        public const string c_ClippedDtmShadedRelief = "DTM Shaded Relief Clip";
        public const string c_ClippedDsmContours = "DSM Contours Clip";
        public const string c_ClippedDtmContours = "DTM Contours Clip";
        public const string c_ClippedNdvi = "Ndvi Clip";
        public const string c_ClippedSlpkDSMMesh = "SLPK Mesh DSM Clip";
        public const string c_ClippedSlpk3DMesh = "SLPK Mesh 3D Clip";
        public const string c_ClippedSlpkPointCloud = "SLPK Point Cloud Clip";
        /// <summary>
        /// This is "SLPK DSM Point Cloud" at 122 with " Clip" added.
        /// </summary>
        public const string c_ClippedSlpkDSMPointCloud = "SLPK DSM Point Cloud Clip";
        /// <summary>
        /// The user-added values have no spaces, unlike most others in the list.
        /// </summary>
        public const string c_UserAddedOrthomosaic = "UserAddedOrthomosaic";
        public const string c_UserAddedDsm = "UserAddedDsm";
        public const string c_UserAddedDtm = "UserAddedDtm";
        public const string c_UserAddedOMWorkspaceMosaicDataset = "UserAddedOMWorkspaceMosaicDataset";
        public const string c_ImageCenters = "Image Centers";
        public const string c_FlightLines = "Flight Lines";
        /// <summary>
        /// The table values are short: "Cameras" here and "Frame" at 104.
        /// </summary>
        public const string c_CameraTable = "Cameras";
        public const string c_ExternalCameraCalibration = "External Camera Calibration";
        public const string c_BlockAdjustmentInfo = "Block Adjustment Info";
        public const string c_ProcessingTileInfo = "Processing Tile Info";
        public const string c_FrameTable = "Frame";
        public const string c_DynamicMosaicDataset = "Dynamic Mosaic Dataset";
        public const string c_OrthoTileMD = "Orthomosaic Tiles";
        public const string c_OrthoTileMosaicDataset = "Ortho Tile Mosaic Dataset";
        public const string c_SUREOrthoTileMosaicDataset = "SURE Ortho Tile Mosaic Dataset";
        /// <summary>
        /// "DSMTiles" and "DTMTiles" have no space, unlike "Orthomosaic Tiles".
        /// </summary>
        public const string c_DSMTileMD = "DSMTiles";
        public const string c_DTMTileMD = "DTMTiles";
        public const string c_DemFromLas = "DEMFromLas";
        public const string c_SolutionPointTable = "Solution Point Table";
        public const string c_SolutionTable = "Solution Table";
        public const string c_TiepointTable = "Tiepoint Table";
        public const string c_ProjectArea = "Project Area";
        public const string c_CorrectionFeature = "Correction Feature";
        public const string c_MultipatchCorrectionFeature = "Multipatch Correction Feature";
        public const string c_CatalogDataset = "Catalog Dataset";
        public const string c_DetectedControl = "Detected Control";
        public const string c_DSMPointCloud = "DSM Point Cloud";
        public const string c_MergedDSMPointCloudLas = "Merged DSM Point Cloud";
        public const string c_SlpkDSMPointCloud = "SLPK DSM Point Cloud";
        /// <summary>
        /// These two values put "Clipped" at the front instead of adding " Clip" at the end.
        /// </summary>
        public const string c_ClippedLasPointCloud = "Clipped Las Point Cloud";
        public const string c_ClippedDSMPointCloud = "Clipped DSM Point Cloud";
        public const string c_Ply3DGaussianSplats = "PLY 3D Gaussian Splats";
        public const string c_3DTiles3DGaussianSplats = "3D Tiles 3D Gaussian Splats";
        public const string c_ClippedRaster = "Clipped Raster";
        public const string c_ClippedVector = "Clipped Vector";
        public const string c_VirtualRaster = "Virtual Raster";
        public const string c_ClippedMesh = "Clipped Mesh";
        /// <summary>
        /// The value is "Virtual Point Cloud". That matches the wording of c_VirtualRaster at 129
        /// rather than the "Clipped" values around it.
        /// </summary>
        public const string c_ClippedPointCloud = "Virtual Point Cloud";
        public const string c_ClippedVirtualRaster = "Clipped Virtual Raster";

        /// <summary>
        /// This group names storage formats. Spacing and case vary: "PointCloud" has no space,
        /// "Mosaic Dataset" has one, and "PDF" and "JSON" are upper-case.
        /// </summary>
        public const string c_Raster = "Raster";
        public const string c_Mrf = "Mrf";
        public const string c_Vector = "Vector";
        public const string c_PointCloud = "PointCloud";
        public const string c_Mesh = "Mesh";
        public const string c_Tiles = "Tiles";
        public const string c_Shapefile = "Shapefile";
        public const string c_Html = "Html";
        public const string c_Csv = "Csv";
        public const string c_MosaicDataset = "Mosaic Dataset";
        /// <summary>
        /// "PDF" is a different string from "3D PDF" at 45.
        /// </summary>
        public const string c_Pdf = "PDF";
        public const string c_Json = "JSON";

        /// <summary>
        /// This group names broader categories. Several repeat a word from the specific values,
        /// such as "Osgb" and "Contours".
        /// </summary>
        public const string c_FgdbTable = "FGDB Table";
        public const string c_RasterLayer = "Raster Layer";
        public const string c_ProcessingPointCloud = "Processing Point Cloud";
        public const string c_Control = "Control";
        public const string c_Contours = "Contours";
        public const string c_MapNotes = "Map Notes";
        public const string c_Clip = "Clip";
        public const string c_Osgb = "Osgb";
        public const string c_File = "File";
        public const string c_GaussianSplats = "Gaussian Splats";
        public const string c_Gcp = "GCP";

        /// <summary>
        /// "Unknown" is the fallback product name. The value at 160 is the plain orthomosaic type
        /// name.
        /// </summary>
        public const string c_ProductUnknown = "Unknown";
        public const string c_OrthomosaicType = "Orthomosaic";
    }
}
