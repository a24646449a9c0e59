using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// The processing tasks of the engine, as a project's processing state stores them (by name).
    /// Unknown stands for a task that this version doesn't know (the stored name is kept with it).
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum OMProcessingTaskId
    {
        AddRasters,
        ApplyBlockAdjustment,
        ApplyDSMToMosaicDataset,
        BuildStereoModel,
        CalculateStatistics,
        ComputeBlockAdjustment,
        CreateMosaicDataset,
        DetectControl,
        DsmFromBlockAdjustedDSM,
        DsmFromDenseMatchingInterpolatedPointCloud,
        DsmFromSurfaceReconFolder,
        DtmFromDenseMatchingInterpolatedPointCloud,
        DtmFromSurfaceReconFolder,
        EstimateCameraModel,
        ExportMosaicDatasetItems,
        FilterImages,
        Generate3DIntegratedMesh,
        Generate3DProcessingLasPointCloud,
        GenerateAndApplyDSMToMosaicDataset,
        GenerateAndApplyRapidDSMToMosaicDataset,
        GenerateAndApplySolutionPointsDSMToMosaicDataset,
        GenerateAndApplySparsePointCloudToMosaicDataset,
        GenerateDSMIntegratedMesh,
        GenerateDSMProcessingLasPointCloud,
        GenerateRawPointCloud,
        GenerateSLPKPointCloudProduct,
        PersistProcessingInformation,
        PostProcessingCleanup,
        PreProcessing,
        ProcessImageCollection,
        RefineCameraModel,
        RemoveRasters,
        SparsePointCloudFromDynamicMosaic,
        SynchronizeControl,
        SynchronizeCorrectionFeature,
        SynchronizeWaterbody,
        Unknown
    }
}
