using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
    /// <summary>
    /// IDrone2MapProcessingService Processing Interface.
    /// </summary>
    [System.Runtime.InteropServices.Guid("DC833B52-B180-4458-9C08-DEB2181A9B7C")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDrone2MapProcessingService
    {
        /// <summary>
        /// For an IUnknown interface the method order fixes the vtable slots, so new methods belong
        /// only at the end.
        /// </summary>
        void GenerateShadedReliefRasterFxn(string demPath, CreateShadedReliefParameters parms, string outAfr);
        INativePropertySet GetRasterProperties(string rasterPath);
        void MergeTiles(string tilesFolder, string outFilePath, MergeRasterTilesParameters MergeRasterTilesParameters, BuildPyramidAndStatisticsParameters pyramidsAndStatsParmas);
        void MergeTrueOrthoTiles(string orthoTilesFolder, string outFilePath, MergeRasterTilesParameters MergeRasterTilesParameters, BuildPyramidAndStatisticsParameters pyramidsAndStatsParmas);
        INativePropertySet GetProcessingGSDInfo(string mdPath, string solutionPointsPath);
        void ApplyDSMToMosaicDataset(string mdPath, string dsmPath);
        void ClearMosaicDatasetDSM(string mdPath);
        void TilesToFunctionRaster(string tiffFolder, string outFunctionRasterPath);
        void DSMToDTM(string rasterPath, string outDTM);
        /// <summary>
        /// VariantBool marshals as a two-byte VARIANT_BOOL, where true is -1, unlike the one-byte
        /// bools elsewhere in these contracts.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)] bool IsCUDASupported();
        /// <summary>
        /// zEnabled has no MarshalAs attribute, so it uses the default four-byte BOOL marshaling.
        /// </summary>
        void CreatePolygonProcessingFeatureClass(string fgdbPath, string fcName, string srXML, bool zEnabled, string dataFieldName);
        void CreateMultipatchProcessingFeatureClass(string fgdbPath, string fcName, string srXML, bool zEnabled, string dataFieldName);
        void DisconnectAllLayersForPixelEditorSave(int repositoryID, string excludeLayerURI, bool disconnect);
        void AddGeometryFieldsToControlFeatureClassShare(string dataConnectionXML);
        void DisconnectFGDBWorkspace(string fgdbPath);
        void DisconnectLayer(int repositoryID, string layerURI, bool disconnect);
        
        /// <summary>
        /// This is the last slot in the vtable, so it must stay after every earlier member.
        /// </summary>
        CUDACapabilitiesEnum GetCUDAComputeCapability();

        /// <summary>
        /// Surface reconstruction's waterbody and correction features: sets the shapefile folder in the surface
        /// reconstruction project of the folder given, or clears it.
        /// </summary>
        void ApplySUREWaterbody(string surfaceReconFolder, string waterbodyShpFolder);
        void ClearSUREWaterbody(string surfaceReconFolder);
        void ApplySURECorrectionFeatures(string surfaceReconFolder, string correctionFeatureShpFolder);
        void ClearSURECorrectionFeatures(string surfaceReconFolder);

        /// <summary>
        /// Surface reconstruction's integrated mesh: written in the formats asked for; the callback
        /// gets the name of each step of the run as it starts.
        /// </summary>
        ISureProcessingResult GenerateSUREIntegratedMesh(SureProcessingParameters processingParameters, SureMeshGenerationParameters meshParameters, IDrone2MapProcessingCallback callback);

        /// <summary>
        /// Classifies the points of the LAS files in the folder, in place, with the options given.
        /// </summary>
        void ClassifyPointCloud(string lasFolder, string classifyOptions);

        /// <summary>
        /// Surface reconstruction's point cloud of the parameters' cloud type (the raw cloud from the
        /// adjusted images, the DSM and 3D clouds from the raw one); the callback gets the name of
        /// each step of the run as it starts.
        /// </summary>
        ISureProcessingResult GenerateSUREPointCloud(SureProcessingParameters processingParameters, IDrone2MapProcessingCallback callback);
    }
}
