using Newtonsoft.Json;

using System.Runtime.Serialization;

using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Project;

/// <summary>
/// Each value is a key in the stored project settings, with its value kept as a string; the
/// EnumMember string is the stored key.
/// </summary>
[JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
public enum AdvancedProjectParametersEnum
{
    /// <summary>
    /// Keys are looked up by string, so renaming a member is harmless but changing a string loses
    /// saved settings.
    /// </summary>
    [EnumMember(Value = "ProjectDowngrade")]
    ProjectDowngrade, // boolean-string for project downgrade
    /// <summary>
    /// Project Settings - Number of CPUS to use for processing
    /// </summary>
    [EnumMember(Value = "ResourcesCpus")]
    ResourcesCpus, // int-string for P4D Cpu Settings...Dont want to overload the name Cpu...Resources-Cpu...
    /// <summary>
    /// ResourcesCpus and ResourcesCpuPercent are separate keys and need not agree.
    /// </summary>
    [EnumMember(Value = "ResourcesCpuPercent")]
    ResourcesCpuPercent,
    /// <summary>
    /// ImageAltitudesAdjusted guards a one-time adjustment; clearing it lets the adjustment run
    /// again on already adjusted altitudes.
    /// </summary>
    [EnumMember(Value = "ImageAltitudesAdjusted")]
    ImageAltitudesAdjusted, // boolean-string for Image Altitude adjustments...makes sure ImageCenterAltitudesAdjust has only processed correctly once
    /// <summary>
    /// The base absolute height <see cref="double" />
    /// </summary>
    [EnumMember(Value = "BaseAbsoluteAltitude")]
    BaseAbsoluteAltitude, // double-string for base absolute height
    /// <summary>
    /// Stored as a double in string form, so it should be parsed with the same culture it was
    /// written with.
    /// </summary>
    [EnumMember(Value = "BaseGeoidHeight")]
    BaseGeoidHeight, // double-string for base geoid height
    [EnumMember(Value = "P4DInitialProcessingStepCompleted")]
    P4DInitialProcessingStepCompleted, // boolean-string that indicates initial local step in Pix4D was successful
    /// <summary>
    /// The two Last...UserState keys keep button state across runs; each exists so running one step
    /// does not reset the other's button.
    /// </summary>
    [EnumMember(Value = "LastDenseUserState")]
    LastDenseUserState, // boolean-string icon state for the Dense Processing Button - Used to keep the Dense Processing Button from resetting after running the Initial Processing Button
    [EnumMember(Value = "LastInitialUserState")]
    LastInitialUserState, // boolean-string icon state for the Initial Processing Button - Used to keep the Initial Processing Button from resetting after running the Processing Button
    [EnumMember(Value = "ClearProjectDataBeforeProcessing")]
    ClearProjectDataBeforeProcessing, // boolean-string value indicating whether or not we want to clear Project data before running Initial Processing
    [EnumMember(Value = "OMInitialProcessingStepCompleted")]
    OMInitialProcessingStepCompleted, // boolean indicating if the Adjust step is completed
    [EnumMember(Value = "OMClearImagesBeforeProcessing")]
    OMClearImagesBeforeProcessing, // boolean indicating whether to clear uploaded images before processing
    /// <summary>
    /// The Last...ProcessingTime keys hold measured durations of the steps named in their comments.
    /// </summary>
    [EnumMember(Value = "LastTotalProcessingTime")]
    LastTotalProcessingTime, // real-time measurement for Workflow end to end
    [EnumMember(Value = "LastAdjustProcessingTime")]
    LastAdjustProcessingTime, // real-time measurement for initial processing button step in Pix4D
    [EnumMember(Value = "LastDenseProcessingTime")]
    LastDenseProcessingTime, // real-time measurement for Pix4D dense processing step in Pix4D
    [EnumMember(Value = "LastOrthoProcessingTime")]
    LastOrthoProcessingTime, // real-time measurement for the process of orthorectification in ArcGIS Pro (Clip)
    [EnumMember(Value = "LastDsmProcessingTime")]
    LastDsmProcessingTime, // real-time measurement for process of creating the DSM in ArcGIS Pro (Clip)
    [EnumMember(Value = "LastDtmProcessingTime")]
    LastDtmProcessingTime, // real-time measurement for Last DTM processing step in ArcGIS Pro
    [EnumMember(Value = "LastDSMMeshProcessingTime")]
    LastDSMMeshProcessingTime,
    [EnumMember(Value = "LastMesh3DProcessingTime")]
    LastMesh3DProcessingTime,
    [EnumMember(Value = "LastPointCloudClassificationProcessingTime")]
    LastPointCloudClassificationProcessingTime,
    /// <summary>
    /// The OM... flags and the Sync..., Add..., Reload... and Reset... keys mark upgrade or sync
    /// steps meant to run once per project.
    /// </summary>
    [EnumMember(Value = "OMProjectUpgraded")]
    OMProjectUpgraded, // boolean indicating if the project has been upgraded, for properties that only exist in large projects
    [EnumMember(Value = "OMAddStatusFieldToFeatureClass")]
    OMAddStatusFieldToFeatureClass, // boolean indicating if the Feature Match step has had Status field added
    [EnumMember(Value = "OMSynchronizeMDImageIds")]
    OMSynchronizeMDImageIds, // boolean indicating if the Multi Depth files' image ids are syhchronized, should only run once...
    [EnumMember(Value = "GPSSourceAltered")]
    GPSSourceAltered, // boolean indicating that the GPS Source was of the wrong type...DNG, JPG...and needs to be corrected
    [EnumMember(Value = "UpdateCameraSerialNumber")]
    UpdateCameraSerialNumber, // boolean indicating that the Camera Serial Numbers need to be updated (removal of "null" all replacw with "")
    /// <summary>
    /// ClearShadedReliefOutputs is set for downgraded projects so hillshade layers are rebuilt.
    /// </summary>
    [EnumMember(Value = "ClearShadedReliefOutputs")]
    ClearShadedReliefOutputs, // boolean indicating that the Hillshade Layers need to be cleared and refreshed...for a downgraded project...3.0.0 -> 2.5.3
    [EnumMember(Value = "LastRunRadiometricQuantityType")]
    LastRunRadiometricQuantityType,
    [EnumMember(Value = "ImageToProjectGeoTransformation")]
    ImageToProjectGeoTransformation,
    [EnumMember(Value = "UseEnhancedFeatureNaming")]
    UseEnhancedFeatureNaming,
    [EnumMember(Value = "SyncControlResiduals")]
    SyncControlResiduals,
    [EnumMember(Value = "SyncImageCollectionProcessingParameters")]
    SyncImageCollectionProcessingParameters,
    [EnumMember(Value = "SyncCorrectionFeatureLayers")]
    SyncCorrectionFeatureLayers,
    [EnumMember(Value = "AddImageCentersAccuracyFields")]
    AddImageCentersAccuracyFields,
    /// <summary>
    /// New keys go at the end with a unique string.
    /// </summary>
    [EnumMember(Value = "ResetProjectToRealityProjectCreationState")]
    ResetProjectToRealityProjectCreationState,
    [EnumMember(Value = "ReloadRTKImageInfo")]
    ReloadRTKImageInfo,
}
