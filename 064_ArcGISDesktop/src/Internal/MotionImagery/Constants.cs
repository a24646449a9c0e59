/*
 * Holds the string keys of the motion imagery settings as constants. Each value is its constant's
 * name without the Key_ prefix, and the constants are listed in ordinal order of their values, so
 * capitals sort before lower-case letters (VMTI comes before Video). Nothing here is computed at
 * run time: every member is a compile-time string, and the class has no state and no methods.
 */
namespace ArcGIS.Desktop.Internal.MotionImagery
{
  /// <summary>
  /// The names under which the motion imagery settings and workspace values are stored: each key is
  /// the name of its Settings property, so Settings.Default[key] and FMVWorkspace share them.
  /// </summary>
  internal static class Constants
  {
    /// <summary>
    /// Because these are const, the compiler copies each value into every place that reads it. A
    /// changed value is only seen by code rebuilt after the change. Renaming a value without
    /// renaming the Settings property of the same name breaks lookups that use the new key.
    /// </summary>
    internal const string Key_CustomImageryExportFolder = "CustomImageryExportFolder";
    internal const string Key_CustomImageryExportMosaicDataset = "CustomImageryExportMosaicDataset";
    internal const string Key_CustomLiveStreamBufferSaveFolder = "CustomLiveStreamBufferSaveFolder";
    internal const string Key_CustomMISBExportFolder = "CustomMISBExportFolder";
    internal const string Key_CustomMISBExportGeodatabase = "CustomMISBExportGeodatabase";
    internal const string Key_CustomPowerPointExportFolder = "CustomPowerPointExportFolder";
    internal const string Key_CustomVMTIExportGeodatabase = "CustomVMTIExportGeodatabase";
    internal const string Key_CustomVideoExportFolder = "CustomVideoExportFolder";
    /// <summary>
    /// A new key goes in its ordinal place, with the Key_ prefix on the constant's name only and
    /// not on its value.
    /// </summary>
    internal const string Key_CustomVideoSearchGeodatabase = "CustomVideoSearchGeodatabase";
    internal const string Key_DateTimeFormat = "DateTimeFormat";
    internal const string Key_ImageFormat = "ImageFormat";
    internal const string Key_IsAddMultipleFrameExportsToMosaicDatasetEnabled = "IsAddMultipleFrameExportsToMosaicDatasetEnabled";
    internal const string Key_IsAddSingleFrameExportsToMapEnabled = "IsAddSingleFrameExportsToMapEnabled";
    internal const string Key_IsAddSingleFrameExportsToMosaicDatasetEnabled = "IsAddSingleFrameExportsToMosaicDatasetEnabled";
    internal const string Key_IsClearCacheOnCloseEnabled = "IsClearCacheOnCloseEnabled";
    internal const string Key_IsFrameDroppingEnabled = "IsFrameDroppingEnabled";
    internal const string Key_IsHardwareVideoDecodingEnabled = "IsHardwareVideoDecodingEnabled";
    internal const string Key_IsLiveStreamBufferSavingEnabled = "IsLiveStreamBufferSavingEnabled";
    /// <summary>
    /// IsLiveStreamBufferSavingEnabled stands above this key because 'S' sorts before 'i' in
    /// ordinal order.
    /// </summary>
    internal const string Key_IsLiveStreamBufferingEnabled = "IsLiveStreamBufferingEnabled";
    internal const string Key_IsNorthArrowGroundBased = "IsNorthArrowGroundBased";
    internal const string Key_IsPlatformLabelDisplayed = "IsPlatformLabelDisplayed";
    internal const string Key_MetadataRefreshPeriod = "MetadataRefreshPeriod";
    internal const string Key_NorthArrowOverrideColor = "NorthArrowOverrideColor";
    internal const string Key_PointTemplateLayerFile = "PointTemplateLayerFile";
    internal const string Key_PolygonTemplateLayerFile = "PolygonTemplateLayerFile";
    internal const string Key_PolylineTemplateLayerFile = "PolylineTemplateLayerFile";
    internal const string Key_ReversePlaybackCacheSize = "ReversePlaybackCacheSize";
    internal const string Key_StepBackwardInterval = "StepBackwardInterval";
    internal const string Key_StepForwardInterval = "StepForwardInterval";
    internal const string Key_StepUnit = "StepUnit";
    internal const string Key_TimeSyncUpdateFrequency = "TimeSyncUpdateFrequency";
    internal const string Key_UseCustomVideoSearchGeodatabase = "UseCustomVideoSearchGeodatabase";
    internal const string Key_UseNorthArrowOverrideColor = "UseNorthArrowOverrideColor";
    internal const string Key_UsePreciseEndpoints = "UsePreciseEndpoints";
    /// <summary>
    /// UseVMTIStyle and VMTIStyle differ only by the Use prefix. Each is its own stored name, so
    /// one cannot be read in place of the other.
    /// </summary>
    internal const string Key_UseVMTIStyle = "UseVMTIStyle";
    internal const string Key_VMTILabelElementMetadataSelectors = "VMTILabelElementMetadataSelectors";
    internal const string Key_VMTIStyle = "VMTIStyle";
    internal const string Key_VMTISymbologyMetadataSelector = "VMTISymbologyMetadataSelector";
    /// <summary>
    /// This is the last key in ordinal order, so a new key whose value sorts after this one goes
    /// below it.
    /// </summary>
    internal const string Key_VMTIVideoDisplayAttribute = "VMTIVideoDisplayAttribute";
  }
}
