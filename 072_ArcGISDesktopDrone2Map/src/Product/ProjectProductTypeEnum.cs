/*
 * Lists the kinds of product a project can hold, from rasters and tables to meshes, point clouds,
 * reports, notes and inspection layers, and gives each one a text form through EnumMember. The
 * converter attribute makes Json.NET use that converter for this type, and the EnumMember Value,
 * not the member name, is the text that EnumMember-aware serialization writes. Numeric values
 * follow declaration order, so ProjectArea is zero and is the default value.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

using ArcGIS.Desktop.Drone2Map.Util;


namespace ArcGIS.Desktop.Drone2Map.Product;

/// <summary>
/// Member names and their text often differ, so code matching stored strings must go by the
/// EnumMember values; changing a Value alters the text written for that member, while renaming a
/// member alone leaves its text as it is.
/// </summary>
[JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
public enum ProjectProductTypeEnum
{
    [EnumMember(Value = "Project Area")]
    ProjectArea,
    [EnumMember(Value = "Correction Feature")]
    CorrectionFeature,
    [EnumMember(Value = "Multipatch Correction Feature")]
    MultipatchCorrectionFeature,
    [EnumMember(Value = "Solution Point Table")]
    SolutionPointTable,
    [EnumMember(Value = "Solution Table")]
    SolutionTable,
    [EnumMember(Value = "Tiepoint Table")]
    TiepointTable,
    [EnumMember(Value = "Orthomosaic")]
    Orthomosaic,
    [EnumMember(Value = "DSM")]
    Dsm,
    [EnumMember(Value = "DTM")]
    Dtm,
    [EnumMember(Value = "DSM Hillshade")]
    DsmHillshade,
    [EnumMember(Value = "DTM Hillshade")]
    DtmHillshade,
    [EnumMember(Value = "DSM Shaded Relief")]
    DsmShadedRelief,
    [EnumMember(Value = "DTM Shaded Relief")]
    DtmShadedRelief,
    /// <summary>
    /// The text here is Block Adjust DSM, which does not follow the member name
    /// OrthorectificationDsm, so a search by name will not find stored strings for it.
    /// </summary>
    [EnumMember(Value = "Block Adjust DSM")]
    OrthorectificationDsm,
    /// <summary>
    /// The text Ndvi keeps mixed case, unlike the NDVI Index Layer members further down; the two
    /// spellings belong to separate members.
    /// </summary>
    [EnumMember(Value = "Ndvi")]
    Ndvi,
    /// <summary>
    /// Clipped members put Clipped at the front of the name but Clip at the end of the text, so
    /// ClippedDsm is written as DSM Clip.
    /// </summary>
    [EnumMember(Value = "Orthomosaic Clip")]
    ClippedOrthomosaic,
    [EnumMember(Value = "DSM Clip")]
    ClippedDsm,
    [EnumMember(Value = "DTM Clip")]
    ClippedDtm,
    [EnumMember(Value = "DSM Hillshade Clip")]
    ClippedDsmHillshade,
    [EnumMember(Value = "DTM Hillshade Clip")]
    ClippedDtmHillshade,
    [EnumMember(Value = "DSM Shaded Relief Clip")]
    ClippedDsmShadedRelief,
    [EnumMember(Value = "DTM Shaded Relief Clip")]
    ClippedDtmShadedRelief,
    [EnumMember(Value = "DSM Contours Clip")]
    ClippedDsmContours,
    [EnumMember(Value = "DTM Contours Clip")]
    ClippedDtmContours,
    [EnumMember(Value = "Ndvi Clip")]
    ClippedNdvi,
    [EnumMember(Value = "FGDB Table")]
    FgdbTable,
    [EnumMember(Value = "Image Centers")]
    ImageCenters,
    [EnumMember(Value = "Flight Lines")]
    FlightLines,
    [EnumMember(Value = "DSM Contours")]
    DsmContours,
    [EnumMember(Value = "DTM Contours")]
    DtmContours,
    [EnumMember(Value = "Cameras")]
    Cameras,
    [EnumMember(Value = "Frame")]
    Frame,
    [EnumMember(Value = "External Camera Calibration")]
    ExternalCameraCalibration,
    [EnumMember(Value = "Orthomosaic Tiles")]
    OrthomosaicTiles,
    [EnumMember(Value = "OM Workspace Mosaic Dataset")]
    OMWorkspaceMosaicDataset,
    [EnumMember(Value = "Dynamic Mosaic Dataset")]
    DynamicMosaicDataset,
    [EnumMember(Value = "Ortho Tile Mosaic Dataset")]
    OrthoTileMosaicDataset,
    [EnumMember(Value = "SURE Ortho Tile Mosaic Dataset")]
    SUREOrthoTileMosaicDataset,
    [EnumMember(Value = "DEMFromLas")]
    DemFromLas,
    [EnumMember(Value = "SLPK Point Cloud")]
    SlpkPointCloud,
    [EnumMember(Value = "Ply Mesh")]
    PlyMesh,
    [EnumMember(Value = "Ply Point Cloud")]
    PlyPointCloud,
    [EnumMember(Value = "Xyz Point Cloud")]
    XyzPointCloud,
    [EnumMember(Value = "Dxf Mesh")]
    DxfMesh,
    [EnumMember(Value = "Fbx Mesh")]
    FbxMesh,
    [EnumMember(Value = "Obj Mesh")]
    ObjMesh,
    /// <summary>
    /// Member Osgb is written as Osgb Mesh; OSGB Mesh 3D, OSGB Mesh DSM, Osgb 3D Mesh and Osgb DSM
    /// Mesh below are each separate text values with their own members.
    /// </summary>
    [EnumMember(Value = "Osgb Mesh")]
    Osgb,
    [EnumMember(Value = "Las Point Cloud")]
    LasPointCloud,
    [EnumMember(Value = "SLPK Mesh 3D")]
    SlpkMesh3D,
    [EnumMember(Value = "3D Tiles Mesh")]
    ThreeDTilesMesh,
    [EnumMember(Value = "DAE Mesh 3D")]
    DAEMesh3D,
    [EnumMember(Value = "OBJ Mesh 3D")]
    OBJMesh3D,
    [EnumMember(Value = "OSGB Mesh 3D")]
    OSGBMesh3D,
    /// <summary>
    /// MergedLasPointCloud is written as Merged Point Cloud, without the Las of its name.
    /// </summary>
    [EnumMember(Value = "Merged Point Cloud")]
    MergedLasPointCloud,
    [EnumMember(Value = "SLPK Mesh DSM")]
    SlpkMeshDSM,
    [EnumMember(Value = "3D Tiles Mesh DSM")]
    ThreeDTilesMeshDSM,
    [EnumMember(Value = "DAE Mesh DSM")]
    DAEMeshDSM,
    [EnumMember(Value = "OBJ Mesh DSM")]
    OBJMeshDSM,
    [EnumMember(Value = "OSGB Mesh DSM")]
    OSGBMeshDSM,
    [EnumMember(Value = "Adjustment Report")]
    AdjustmentReport,
    [EnumMember(Value = "Adjustment Report PDF")]
    AdjustmentReportPDF,
    [EnumMember(Value = "Adjustment Report Contents")]
    AdjustmentReportContents,
    [EnumMember(Value = "3D PDF")]
    Pdf3D,
    [EnumMember(Value = "Clip Area")]
    ClipArea,
    [EnumMember(Value = "Elevation Profile")]
    ElevationProfile,
    /// <summary>
    /// The name ends in Output but the text is only OM Block Adjustment Info.
    /// </summary>
    [EnumMember(Value = "OM Block Adjustment Info")]
    OMBlockAdjustmentInfoOutput,
    [EnumMember(Value = "OM Surface Reconstruction")]
    OMSurfaceReconstruction,
    /// <summary>
    /// Unknown sits mid-list, so its numeric value comes from its position: counting from
    /// ProjectArea at 0 it is 67, and default(ProjectProductTypeEnum) is ProjectArea, not Unknown;
    /// adding a member above it raises its number and every later one.
    /// </summary>
    [EnumMember(Value = "Unknown")]
    Unknown,
    [EnumMember(Value = "GCP")]
    Gcp,
    [EnumMember(Value = "Map Notes Text")]
    MapNotesText,
    [EnumMember(Value = "Map Notes Point")]
    MapNotesPoint,
    [EnumMember(Value = "Map Notes Polygon")]
    MapNotesPolygon,
    [EnumMember(Value = "Map Notes Line")]
    MapNotesLine,
    [EnumMember(Value = "Mensuration Point")]
    MensurationPoint,
    [EnumMember(Value = "Mensuration Polygon")]
    MensurationPolygon,
    [EnumMember(Value = "Mensuration Line")]
    MensurationLine,
    [EnumMember(Value = "NDVI Index Layer")]
    NDVIIndexLayer,
    [EnumMember(Value = "Green NDVI Index Layer")]
    GreenNDVIIndexLayer,
    [EnumMember(Value = "Red-Edge NDVI Index Layer")]
    RedEdgeNDVIIndexLayer,
    [EnumMember(Value = "SAVI Index Layer")]
    SAVIIndexLayer,
    [EnumMember(Value = "TSAVI Index Layer")]
    TSAVIIndexLayer,
    [EnumMember(Value = "MSAVI Index Layer")]
    MSAVIIndexLayer,
    [EnumMember(Value = "NDVI Index Layer Clip")]
    ClippedNDVIIndexLayer,
    [EnumMember(Value = "Green NDVI Index Layer Clip")]
    ClippedGreenNDVIIndexLayer,
    [EnumMember(Value = "Red-Edge NDVI Index Layer Clip")]
    ClippedRedEdgeNDVIIndexLayer,
    [EnumMember(Value = "SAVI Index Layer Clip")]
    ClippedSAVIIndexLayer,
    [EnumMember(Value = "TSAVI Index Layer Clip")]
    ClippedTSAVIIndexLayer,
    [EnumMember(Value = "MSAVI Index Layer Clip")]
    ClippedMSAVIIndexLayer,
    [EnumMember(Value = "Clipped Orthomosaic Native Raster")]
    ClippedOrthomosaicNativeRaster,
    [EnumMember(Value = "Sparse Point Cloud")]
    SparsePointCloud,
    [EnumMember(Value = "SLPK Mesh")]
    SlpkMesh,
    [EnumMember(Value = "Osgb DSM Mesh")]
    OsgbDSM,
    [EnumMember(Value = "Osgb 3D Mesh")]
    Osgb3D,
    [EnumMember(Value = "Elevation Source")]
    ElevationSource,
    [EnumMember(Value = "Waterbody")]
    Waterbody,
    [EnumMember(Value = "SLPK Mesh DSM Clip")]
    ClippedSlpkMeshDSM,
    [EnumMember(Value = "SLPK Mesh 3D Clip")]
    ClippedSlpkMesh3D,
    [EnumMember(Value = "SLPK Point Cloud Clip")]
    ClippedSlpkPointCloud,
    [EnumMember(Value = "Catalog Dataset")]
    CatalogDataset,
    /// <summary>
    /// The text is Inspection AOIS, with a capital final S that the member name InspectionAOIs
    /// lacks; stored strings follow the Value.
    /// </summary>
    [EnumMember(Value = "Inspection AOIS")]
    InspectionAOIs,
    [EnumMember(Value = "Inspection Points")]
    InspectionPoints,
    [EnumMember(Value = "Inspection Lines")]
    InspectionLines,
    [EnumMember(Value = "Inspection Report")]
    InspectionReport,
    /// <summary>
    /// The four UserAdded members use their names, without spaces, as text, unlike the spaced text
    /// of the members around them.
    /// </summary>
    [EnumMember(Value = "UserAddedOrthomosaic")]
    UserAddedOrthomosaic,
    [EnumMember(Value = "UserAddedOMWorkspaceMosaicDataset")]
    UserAddedOMWorkspaceMosaicDataset,
    [EnumMember(Value = "UserAddedDsm")]
    UserAddedDsm,
    [EnumMember(Value = "UserAddedDtm")]
    UserAddedDtm,
    [EnumMember(Value = "Detected Control")]
    DetectedControl,
    [EnumMember(Value = "DSM Point Cloud")]
    DSMPointCloud,
    /// <summary>
    /// MergedDSMLasPointCloud is written as Merged DSM Point Cloud, dropping Las just as
    /// MergedLasPointCloud does.
    /// </summary>
    [EnumMember(Value = "Merged DSM Point Cloud")]
    MergedDSMLasPointCloud,
    [EnumMember(Value = "SLPK DSM Point Cloud")]
    SlpkDSMPointCloud,
    [EnumMember(Value = "SLPK DSM Point Cloud Clip")]
    ClippedSlpkDSMPointCloud,
    /// <summary>
    /// These two clipped point cloud members put Clipped at the front of the text, like Clipped
    /// Orthomosaic Native Raster, rather than ending with Clip as SLPK DSM Point Cloud Clip does.
    /// </summary>
    [EnumMember(Value = "Clipped DSM Point Cloud")]
    ClippedDSMPointCloud,
    [EnumMember(Value = "Clipped Las Point Cloud")]
    ClippedLasPointCloud,
    [EnumMember(Value = "PLY 3D Gaussian Splats")]
    Ply3DGaussianSplats,
    [EnumMember(Value = "3D Tiles 3D Gaussian Splats")]
    ThreeDTiles3DGaussianSplats,
    /// <summary>
    /// The point clouds of processing (the raw dense point cloud and the point clouds the 3D and
    /// DSM products are made from), the zLAS point cloud and the images exported from the mosaic
    /// dataset's items.
    /// </summary>
    [EnumMember(Value = "Raw Point Cloud")]
    RawPointCloud,
    /// <summary>
    /// Members added at the end, as here, leave every earlier member's numeric value unchanged;
    /// inserting one higher up would shift all that follow it.
    /// </summary>
    [EnumMember(Value = "Processing LAS Point Cloud 3D")]
    ProcessingLasPointCloud3D,
    [EnumMember(Value = "Processing LAS Point Cloud DSM")]
    ProcessingLasPointCloudDSM,
    [EnumMember(Value = "zLAS Point Cloud")]
    ZLasPointCloud,
    [EnumMember(Value = "Mosaic Item Images")]
    MosaicItemImages,
}
