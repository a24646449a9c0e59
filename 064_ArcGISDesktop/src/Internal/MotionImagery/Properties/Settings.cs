/*
 * Keeps the motion imagery part's per-user settings in one typed class on top of the .NET settings
 * framework. Each property reads and writes the base indexer under its own property name, so the
 * property name is also the stored key, and casts the boxed value back to string, int or bool.
 * When no stored value exists, the framework converts the DefaultSettingValue text to the
 * property's type. All access goes through the shared Default instance.
 */
using System.Configuration;

namespace ArcGIS.Desktop.Internal.MotionImagery.Properties
{
  /// <summary>
  /// The part's user settings, read and written by name (Constants.Key_*) by the options pages and used
  /// as the defaults of a map's FMV workspace. The Use* flags say whether a Custom* place replaces the
  /// project's default one. Plain defaults: off, zero, empty.
  /// </summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// Synchronized marks the instance so the base indexer locks around each read and write, and it
    /// returns that same object, which is why the cast to Settings succeeds. A second Settings
    /// instance would load its own copy of the values, so a change made through one is not seen
    /// through the other until it reloads.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>
    /// nameof ties the stored key to the property name, so renaming the property changes the key,
    /// and a value saved under the old name is no longer read. The empty default makes the getter
    /// return an empty string rather than null when nothing is stored.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomImageryExportFolder { get => (string)this[nameof(CustomImageryExportFolder)]; set => this[nameof(CustomImageryExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomImageryExportMosaicDataset { get => (string)this[nameof(CustomImageryExportMosaicDataset)]; set => this[nameof(CustomImageryExportMosaicDataset)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomLiveStreamBufferSaveFolder { get => (string)this[nameof(CustomLiveStreamBufferSaveFolder)]; set => this[nameof(CustomLiveStreamBufferSaveFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomMISBExportFolder { get => (string)this[nameof(CustomMISBExportFolder)]; set => this[nameof(CustomMISBExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomMISBExportGeodatabase { get => (string)this[nameof(CustomMISBExportGeodatabase)]; set => this[nameof(CustomMISBExportGeodatabase)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomPowerPointExportFolder { get => (string)this[nameof(CustomPowerPointExportFolder)]; set => this[nameof(CustomPowerPointExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomVMTIExportGeodatabase { get => (string)this[nameof(CustomVMTIExportGeodatabase)]; set => this[nameof(CustomVMTIExportGeodatabase)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomVideoExportFolder { get => (string)this[nameof(CustomVideoExportFolder)]; set => this[nameof(CustomVideoExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string CustomVideoSearchGeodatabase { get => (string)this[nameof(CustomVideoSearchGeodatabase)]; set => this[nameof(CustomVideoSearchGeodatabase)] = value; }

    /// <summary>
    /// The getter unboxes with (int), which needs the stored object to be exactly an int. The
    /// setter only ever stores an int, and the default text "0" becomes int 0, so a user with no
    /// saved value reads 0.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int DateTimeFormat { get => (int)this[nameof(DateTimeFormat)]; set => this[nameof(DateTimeFormat)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int ImageFormat { get => (int)this[nameof(ImageFormat)]; set => this[nameof(ImageFormat)] = value; }

    /// <summary>
    /// Bool defaults are the text "False", which the framework parses to false, so every Is* flag
    /// starts off until a user value is stored.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsAddMultipleFrameExportsToMosaicDatasetEnabled { get => (bool)this[nameof(IsAddMultipleFrameExportsToMosaicDatasetEnabled)]; set => this[nameof(IsAddMultipleFrameExportsToMosaicDatasetEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsAddSingleFrameExportsToMapEnabled { get => (bool)this[nameof(IsAddSingleFrameExportsToMapEnabled)]; set => this[nameof(IsAddSingleFrameExportsToMapEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsAddSingleFrameExportsToMosaicDatasetEnabled { get => (bool)this[nameof(IsAddSingleFrameExportsToMosaicDatasetEnabled)]; set => this[nameof(IsAddSingleFrameExportsToMosaicDatasetEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsClearCacheOnCloseEnabled { get => (bool)this[nameof(IsClearCacheOnCloseEnabled)]; set => this[nameof(IsClearCacheOnCloseEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsFrameDroppingEnabled { get => (bool)this[nameof(IsFrameDroppingEnabled)]; set => this[nameof(IsFrameDroppingEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsHardwareVideoDecodingEnabled { get => (bool)this[nameof(IsHardwareVideoDecodingEnabled)]; set => this[nameof(IsHardwareVideoDecodingEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsLiveStreamBufferSavingEnabled { get => (bool)this[nameof(IsLiveStreamBufferSavingEnabled)]; set => this[nameof(IsLiveStreamBufferSavingEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsLiveStreamBufferingEnabled { get => (bool)this[nameof(IsLiveStreamBufferingEnabled)]; set => this[nameof(IsLiveStreamBufferingEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsNorthArrowGroundBased { get => (bool)this[nameof(IsNorthArrowGroundBased)]; set => this[nameof(IsNorthArrowGroundBased)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsPlatformLabelDisplayed { get => (bool)this[nameof(IsPlatformLabelDisplayed)]; set => this[nameof(IsPlatformLabelDisplayed)] = value; }

    /// <summary>
    /// Like the other int settings, the period is stored as a plain number with no unit or range
    /// kept here. Nothing in this class stops 0 or a negative value from being written, and such a
    /// value is read back as written.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int MetadataRefreshPeriod { get => (int)this[nameof(MetadataRefreshPeriod)]; set => this[nameof(MetadataRefreshPeriod)] = value; }

    /// <summary>
    /// Stored as text rather than as a color type, so a user with no saved value reads an empty
    /// string.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string NorthArrowOverrideColor { get => (string)this[nameof(NorthArrowOverrideColor)]; set => this[nameof(NorthArrowOverrideColor)] = value; }

    /// <summary>
    /// The three template layer paths are plain strings. Nothing here checks that a file exists, so
    /// an empty or outdated path is read back unchanged.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string PointTemplateLayerFile { get => (string)this[nameof(PointTemplateLayerFile)]; set => this[nameof(PointTemplateLayerFile)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PolygonTemplateLayerFile { get => (string)this[nameof(PolygonTemplateLayerFile)]; set => this[nameof(PolygonTemplateLayerFile)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PolylineTemplateLayerFile { get => (string)this[nameof(PolylineTemplateLayerFile)]; set => this[nameof(PolylineTemplateLayerFile)] = value; }

    /// <summary>
    /// ReversePlaybackCacheSize, the two step intervals and StepUnit are stored separately, with no
    /// check that ties one to another. Changing one leaves the others as they were.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int ReversePlaybackCacheSize { get => (int)this[nameof(ReversePlaybackCacheSize)]; set => this[nameof(ReversePlaybackCacheSize)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int StepBackwardInterval { get => (int)this[nameof(StepBackwardInterval)]; set => this[nameof(StepBackwardInterval)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int StepForwardInterval { get => (int)this[nameof(StepForwardInterval)]; set => this[nameof(StepForwardInterval)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int StepUnit { get => (int)this[nameof(StepUnit)]; set => this[nameof(StepUnit)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int TimeSyncUpdateFrequency { get => (int)this[nameof(TimeSyncUpdateFrequency)]; set => this[nameof(TimeSyncUpdateFrequency)] = value; }

    /// <summary>
    /// Each Use* flag defaults to false, so a Custom* value can be stored while its flag is still
    /// off. The setters are independent: setting a Custom* value alone does not set its flag, and
    /// clearing a flag keeps the Custom* text.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomImageryExportFolder { get => (bool)this[nameof(UseCustomImageryExportFolder)]; set => this[nameof(UseCustomImageryExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomImageryExportMosaicDataset { get => (bool)this[nameof(UseCustomImageryExportMosaicDataset)]; set => this[nameof(UseCustomImageryExportMosaicDataset)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomLiveStreamBufferSaveFolder { get => (bool)this[nameof(UseCustomLiveStreamBufferSaveFolder)]; set => this[nameof(UseCustomLiveStreamBufferSaveFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomMISBExportFolder { get => (bool)this[nameof(UseCustomMISBExportFolder)]; set => this[nameof(UseCustomMISBExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomMISBExportGeodatabase { get => (bool)this[nameof(UseCustomMISBExportGeodatabase)]; set => this[nameof(UseCustomMISBExportGeodatabase)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomPowerPointExportFolder { get => (bool)this[nameof(UseCustomPowerPointExportFolder)]; set => this[nameof(UseCustomPowerPointExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomVMTIExportGeodatabase { get => (bool)this[nameof(UseCustomVMTIExportGeodatabase)]; set => this[nameof(UseCustomVMTIExportGeodatabase)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomVideoExportFolder { get => (bool)this[nameof(UseCustomVideoExportFolder)]; set => this[nameof(UseCustomVideoExportFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseCustomVideoSearchGeodatabase { get => (bool)this[nameof(UseCustomVideoSearchGeodatabase)]; set => this[nameof(UseCustomVideoSearchGeodatabase)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseNorthArrowOverrideColor { get => (bool)this[nameof(UseNorthArrowOverrideColor)]; set => this[nameof(UseNorthArrowOverrideColor)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UsePreciseEndpoints { get => (bool)this[nameof(UsePreciseEndpoints)]; set => this[nameof(UsePreciseEndpoints)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseVMTIStyle { get => (bool)this[nameof(UseVMTIStyle)]; set => this[nameof(UseVMTIStyle)] = value; }

    /// <summary>
    /// The VMTI selector and style values are opaque strings. This class does not parse them and
    /// passes the text through unchanged, so an empty string is returned as is.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string VMTILabelElementMetadataSelectors { get => (string)this[nameof(VMTILabelElementMetadataSelectors)]; set => this[nameof(VMTILabelElementMetadataSelectors)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VMTIStyle { get => (string)this[nameof(VMTIStyle)]; set => this[nameof(VMTIStyle)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VMTISymbologyMetadataSelector { get => (string)this[nameof(VMTISymbologyMetadataSelector)]; set => this[nameof(VMTISymbologyMetadataSelector)] = value; }

    /// <summary>
    /// Settings are found from the attributed properties of this class. A new setting therefore
    /// needs its own property here with both UserScopedSetting and DefaultSettingValue, and a
    /// default text that converts to the property's type.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int VMTIVideoDisplayAttribute { get => (int)this[nameof(VMTIVideoDisplayAttribute)]; set => this[nameof(VMTIVideoDisplayAttribute)] = value; }
  }
}
