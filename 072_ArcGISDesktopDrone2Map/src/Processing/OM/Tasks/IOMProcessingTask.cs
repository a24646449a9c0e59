/*
 * Defines the identifiers and the contract for the ortho-mapping processing tasks.
 * OMProcessingTaskId names each task, and each member carries an EnumMember string as its text
 * form, apart from its identifier, with the JSON converter set on the type. IOMProcessingTask is
 * the contract each task implements. MustRunAsync reports whether a task needs to run, and
 * RunAsync carries out the run with the project, a parameter object, the processor state, a
 * processing id and a cancellation token. That parameter object has the same interface type that
 * GetParametersFromOptions returns. The message properties and FatalOnFail describe how a run is
 * reported and how its failure counts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Each member's EnumMember string differs from its identifier, at least by spaces and
    /// sometimes by words, so a text search for one form will not find the other.
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum OMProcessingTaskId
    {
        [EnumMember(Value = "Create Mosaic Dataset")]
        CreateMosaicDataset,

        [EnumMember(Value = "Add Rasters")]
        AddRasters,

        [EnumMember(Value = "Remove Rasters")]
        RemoveRasters,

        [EnumMember(Value = "Filter Images")]
        FilterImages,

        [EnumMember(Value = "Calculate Statistics")]
        CalculateStatistics,

        [EnumMember(Value = "Estimate Camera Model")]
        EstimateCameraModel,

        [EnumMember(Value = "Refine Camera Model")]
        RefineCameraModel,

        [EnumMember(Value = "Synchronize Control")]   
        SynchronizeControl,

        [EnumMember(Value = "Detect Control")]
        DetectControl,

        [EnumMember(Value = "Persist Processing Information")]
        PersistProcessingInformation,

        [EnumMember(Value = "Pre-Processing")]
        PreProcessing,

        [EnumMember(Value = "Post-Processing Cleanup")]
        PostProcessingCleanup,

        [EnumMember(Value = "Compute Block Adjustment")]
        ComputeBlockAdjustment,

        [EnumMember(Value = "Reset Block Adjustment")]
        ResetBlockAdjustment,

        [EnumMember(Value = "Apply Block Adjustment")]
        ApplyBlockAdjustment,

        [EnumMember(Value = "Build Stereo Model")]
        BuildStereoModel,

        [EnumMember(Value = "Compute Depth Map")]        
        ComputeDepthMap,

        [EnumMember(Value = "Generate Thumbnails")]
        GenerateThumbnails,

        [EnumMember(Value = "Generate Block Adjustment Report HTML")]        
        GenerateBlockAdjustmentReportHTML,

        [EnumMember(Value = "Update Block Adjustment Report HTML")]
        UpdateBlockAdjustmentReportHTML,

        [EnumMember(Value = "Generate Block Adjustment Report PDF")]
        GenerateBlockAdjustmentReportPDF,

        /// <summary>
        /// The identifier says DenseMatching while the string leaves it out; its DSM counterpart is
        /// declared much further down, with a different number.
        /// </summary>
        [EnumMember(Value = "Generate DTM From Interpolated Point Cloud")]
        DtmFromDenseMatchingInterpolatedPointCloud,

        [EnumMember(Value = "Generate DSM From Dynamic Mosaic")]
        DsmFromDynamicMosaic,

        [EnumMember(Value = "Generate DTM From Dynamic Mosaic")]
        DtmFromDynamicMosaic,

        [EnumMember(Value = "Reconstruct Surface")]
        ReconstructSurface,

        [EnumMember(Value = "Generate Ortho From Dynamic Mosaic")]
        OrthoFromDynamicMosaic,

        [EnumMember(Value = "Process Image Collection")]
        ProcessImageCollection,

        /// <summary>
        /// Counting from CreateMosaicDataset at 0, Unknown gets the implicit value 27, so it is not
        /// the last member; later members take 28 onward, and inserting a member above any of them
        /// shifts their numbers.
        /// </summary>
        [EnumMember(Value = "Unknown")]
        Unknown,

        /// <summary>
        /// The string starts with Apply, while the identifier starts with GenerateAndApply.
        /// </summary>
        [EnumMember(Value = "Apply Sparse Point Cloud To Mosaic Dataset")]
        GenerateAndApplySparsePointCloudToMosaicDataset,

        /// <summary>
        /// The string names only DSM generation from solution points; the identifier also names
        /// applying it to the mosaic dataset.
        /// </summary>
        [EnumMember(Value = "Generate DSM From Solution Points")]
        GenerateAndApplySolutionPointsDSMToMosaicDataset,

        [EnumMember(Value = "Apply DSM To Mosaic Dataset")]
        ApplyDSMToMosaicDataset,

        [EnumMember(Value = "Create Elevation Source")]
        CreateElevationSource,

        /// <summary>
        /// The identifier ends in BlockAdjustedDSM, while the string reads Generate DSM From Block
        /// Adjustment.
        /// </summary>
        [EnumMember(Value = "Generate DSM From Block Adjustment")]
        DsmFromBlockAdjustedDSM,

        [EnumMember(Value = "Process Tiles")]
        ProcessTiles,

        [EnumMember(Value = "Synchronize Waterbody")]
        SynchronizeWaterbody,

        [EnumMember(Value = "Synchronize Correction Feature")]
        SynchronizeCorrectionFeature,

        [EnumMember(Value = "Generate Sparse Point Cloud From Dynamic Mosaic")]
        SparsePointCloudFromDynamicMosaic,

        [EnumMember(Value = "Generate DSM Point Cloud From Dynamic Mosaic")]
        DSMPointCloudFromDynamicMosaic,

        // The tasks below are named by the processing tasks; their stored names follow the names'
        // words, as the ones above do.
        [EnumMember(Value = "Generate DSM From Interpolated Point Cloud")]
        DsmFromDenseMatchingInterpolatedPointCloud,

        [EnumMember(Value = "Generate DSM From Surface Reconstruction Folder")]
        DsmFromSurfaceReconFolder,

        [EnumMember(Value = "Generate DTM From Surface Reconstruction Folder")]
        DtmFromSurfaceReconFolder,

        [EnumMember(Value = "Export Mosaic Dataset Items")]
        ExportMosaicDatasetItems,

        [EnumMember(Value = "Generate 3D Integrated Mesh")]
        Generate3DIntegratedMesh,

        [EnumMember(Value = "Generate 3D Processing LAS Point Cloud")]
        Generate3DProcessingLasPointCloud,

        /// <summary>
        /// This is a separate member from ApplyDSMToMosaicDataset, whose string is Apply DSM To
        /// Mosaic Dataset; the two strings differ only by the leading Generate And.
        /// </summary>
        [EnumMember(Value = "Generate And Apply DSM To Mosaic Dataset")]
        GenerateAndApplyDSMToMosaicDataset,

        [EnumMember(Value = "Generate And Apply Rapid DSM To Mosaic Dataset")]
        GenerateAndApplyRapidDSMToMosaicDataset,

        [EnumMember(Value = "Generate DSM Integrated Mesh")]
        GenerateDSMIntegratedMesh,

        [EnumMember(Value = "Generate DSM Processing LAS Point Cloud")]
        GenerateDSMProcessingLasPointCloud,

        [EnumMember(Value = "Generate Raw Point Cloud")]
        GenerateRawPointCloud,

        [EnumMember(Value = "Generate SLPK Point Cloud Product")]
        GenerateSLPKPointCloudProduct,
    }

    /// <summary>
    /// Adds ortho-mapping members to IDrone2MapProcessingTask; identity, messages, the fatal flag
    /// and the timestamp are all read-only here.
    /// </summary>
    internal interface IOMProcessingTask : IDrone2MapProcessingTask
    {
        /// <summary>
        /// Takes the OM-specific project type, while MustRunAsync accepts the general
        /// IDroneProject; the token lets the caller ask a long run to stop, and the outcome comes
        /// back as an OMProcessingTaskResponse.
        /// </summary>
        Task<OMProcessingTaskResponse> RunAsync(IOMDroneProject project,
            IOrthoMappingProcessingParameters parms, 
            IProcessorState processorState, 
            string processingId,
            CancellationToken token);

        /// <summary>
        /// Receives only the general project interface, so an implementation needs a cast to reach
        /// OM-only project members.
        /// </summary>
        Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState);

        /// <summary>
        /// Ties the task to one OMProcessingTaskId member.
        /// </summary>
        OMProcessingTaskId TaskId { get; }

        /// <summary>
        /// Together with the two lines below, gives read-only texts for the start, failure and
        /// completion of a run.
        /// </summary>
        string StartingMessage { get; }
        string FailedMessage { get; }
        string CompletedMessage { get; }

        /// <summary>
        /// A read-only flag that tells callers whether a failure of this task is fatal.
        /// </summary>
        bool FatalOnFail { get; }

        // the parameters required by this task - the task execution engine calls this method to build the appropriate set of parmeters
        IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options);

        /// <summary>
        /// The interface fixes neither the time zone of this DateTime nor when it is set, so each
        /// implementation decides both.
        /// </summary>
        DateTime Timestamp { get; }
    }
}
