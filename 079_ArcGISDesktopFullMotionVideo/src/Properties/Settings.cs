/*
 * Declares the add-in's user-scoped settings, each property forwarding to the
 * ApplicationSettingsBase indexer under its own name. When a user has no saved value, the
 * property's DefaultSettingValue text is converted to the property's type on first read. Most
 * default places come as a Use... flag beside a path text. QLTConfiguration holds the quick-launch
 * key list that QuickLaunchDictionary reads.
 */
using System.Configuration;

namespace ArcGIS.Desktop.FullMotionVideo.Properties
{
  /// <summary>
  /// The part's user settings: video stepping, buffering, the date and time formats, the north arrow
  /// and VMTI display, the default export and video search places, and the quick launch toolbar's
  /// button list (an XML list of button keys). The options page writes them by name.
  /// Colors are CIMColor XML; an empty text stands for no color.
  /// </summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// The one shared instance. Synchronized marks it for thread-synchronized use, and the cast is
    /// needed because Synchronized is declared to return SettingsBase.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>
    /// Every property reads and writes the indexer under nameof of itself. Renaming a property
    /// therefore changes the stored key, and a value saved under the old name is no longer read.
    /// Each getter's cast expects the stored value to have the property's type.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int StepUnit { get => (int)this[nameof(StepUnit)]; set => this[nameof(StepUnit)] = value; }

    [UserScopedSetting, DefaultSettingValue("1")]
    public int StepIntervalForward { get => (int)this[nameof(StepIntervalForward)]; set => this[nameof(StepIntervalForward)] = value; }

    [UserScopedSetting, DefaultSettingValue("1")]
    public int StepIntervalBackward { get => (int)this[nameof(StepIntervalBackward)]; set => this[nameof(StepIntervalBackward)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int BufferLength { get => (int)this[nameof(BufferLength)]; set => this[nameof(BufferLength)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int DateTimeFormatKey { get => (int)this[nameof(DateTimeFormatKey)]; set => this[nameof(DateTimeFormatKey)] = value; }

    /// <summary>
    /// Empty by default, in which case GeneralUtil.ParseUniversal falls back to DateTime.Parse with
    /// the current culture. Any other text makes it require an exact match with that format, and
    /// text that does not match throws.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string DateTimeFormat { get => (string)this[nameof(DateTimeFormat)]; set => this[nameof(DateTimeFormat)] = value; }

    /// <summary>
    /// After C# unescaping, the default is hh\:mm\:ss\.fff. The backslashes make the colons and the
    /// dot literal, so 1 h 2 min 3.5 s reads 01:02:03.500.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("hh\\:mm\\:ss\\.fff")]
    public string TimeFormat { get => (string)this[nameof(TimeFormat)]; set => this[nameof(TimeFormat)] = value; }

    /// <summary>
    /// Bool defaults are the text "False", converted on first read like every other default text
    /// here.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsFrameDroppingEnabled { get => (bool)this[nameof(IsFrameDroppingEnabled)]; set => this[nameof(IsFrameDroppingEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsSensorLabelDisplayed { get => (bool)this[nameof(IsSensorLabelDisplayed)]; set => this[nameof(IsSensorLabelDisplayed)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsNorthArrowGroundBased { get => (bool)this[nameof(IsNorthArrowGroundBased)]; set => this[nameof(IsNorthArrowGroundBased)] = value; }

    /// <summary>
    /// This flag goes with the color text below, which holds CIMColor XML and is empty by default.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseNorthArrowOverrideColor { get => (bool)this[nameof(UseNorthArrowOverrideColor)]; set => this[nameof(UseNorthArrowOverrideColor)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string NorthArrowOverrideColor { get => (string)this[nameof(NorthArrowOverrideColor)]; set => this[nameof(NorthArrowOverrideColor)] = value; }

    /// <summary>
    /// Each Use... flag defaults to False and its path to an empty text, so no default place is set
    /// until both are written.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedMetadataGDB { get => (bool)this[nameof(UseDefaultExportedMetadataGDB)]; set => this[nameof(UseDefaultExportedMetadataGDB)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedMetadataFolder { get => (bool)this[nameof(UseDefaultExportedMetadataFolder)]; set => this[nameof(UseDefaultExportedMetadataFolder)] = value; }

    /// <summary>
    /// A geodatabase path. GeneralUtil.ValidateGeodatabase accepts it only as an existing .gdb
    /// folder or an existing .sde file.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedMetadataGDB { get => (string)this[nameof(DefaultExportedMetadataGDB)]; set => this[nameof(DefaultExportedMetadataGDB)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedMetadataFolder { get => (string)this[nameof(DefaultExportedMetadataFolder)]; set => this[nameof(DefaultExportedMetadataFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int VMTILabel { get => (int)this[nameof(VMTILabel)]; set => this[nameof(VMTILabel)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int VMTIMinimumConfidence { get => (int)this[nameof(VMTIMinimumConfidence)]; set => this[nameof(VMTIMinimumConfidence)] = value; }

    /// <summary>
    /// Pairs with VMTIOverrideColor below in the same way as the north arrow flag and its color.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseVMTIOverrideColor { get => (bool)this[nameof(UseVMTIOverrideColor)]; set => this[nameof(UseVMTIOverrideColor)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VMTIOverrideColor { get => (string)this[nameof(VMTIOverrideColor)]; set => this[nameof(VMTIOverrideColor)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedVMTIGDB { get => (bool)this[nameof(UseDefaultExportedVMTIGDB)]; set => this[nameof(UseDefaultExportedVMTIGDB)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedVMTIGDB { get => (string)this[nameof(DefaultExportedVMTIGDB)]; set => this[nameof(DefaultExportedVMTIGDB)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedVideoFolder { get => (bool)this[nameof(UseDefaultExportedVideoFolder)]; set => this[nameof(UseDefaultExportedVideoFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedVideoFolder { get => (string)this[nameof(DefaultExportedVideoFolder)]; set => this[nameof(DefaultExportedVideoFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int ImageryFormat { get => (int)this[nameof(ImageryFormat)]; set => this[nameof(ImageryFormat)] = value; }

    /// <summary>
    /// Three separate flags, all off by default; none depends on the others here.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsAddSingleFrameToMapEnabled { get => (bool)this[nameof(IsAddSingleFrameToMapEnabled)]; set => this[nameof(IsAddSingleFrameToMapEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsAddSingleFrameToMDEnabled { get => (bool)this[nameof(IsAddSingleFrameToMDEnabled)]; set => this[nameof(IsAddSingleFrameToMDEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsAddMultipleFrameToMDEnabled { get => (bool)this[nameof(IsAddMultipleFrameToMDEnabled)]; set => this[nameof(IsAddMultipleFrameToMDEnabled)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedImageryFolder { get => (bool)this[nameof(UseDefaultExportedImageryFolder)]; set => this[nameof(UseDefaultExportedImageryFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedImageryMD { get => (bool)this[nameof(UseDefaultExportedImageryMD)]; set => this[nameof(UseDefaultExportedImageryMD)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedImageryFolder { get => (string)this[nameof(DefaultExportedImageryFolder)]; set => this[nameof(DefaultExportedImageryFolder)] = value; }

    /// <summary>
    /// A mosaic dataset path. GeneralUtil.ValidateMosaicDataset accepts it only when its parent
    /// passes the geodatabase check, e.g. C:\Data\Work.gdb\Frames, whose parent is
    /// C:\Data\Work.gdb.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedImageryMD { get => (string)this[nameof(DefaultExportedImageryMD)]; set => this[nameof(DefaultExportedImageryMD)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultExportedPowerPointFolder { get => (bool)this[nameof(UseDefaultExportedPowerPointFolder)]; set => this[nameof(UseDefaultExportedPowerPointFolder)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultExportedPowerPointFolder { get => (string)this[nameof(DefaultExportedPowerPointFolder)]; set => this[nameof(DefaultExportedPowerPointFolder)] = value; }

    /// <summary>
    /// A flag with its geodatabase path, like the export pairs above; both are off and empty by
    /// default.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseDefaultVideoSearchGDB { get => (bool)this[nameof(UseDefaultVideoSearchGDB)]; set => this[nameof(UseDefaultVideoSearchGDB)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultVideoSearchGDB { get => (string)this[nameof(DefaultVideoSearchGDB)]; set => this[nameof(DefaultVideoSearchGDB)] = value; }

    /// <summary>
    /// A folder path with no Use... flag beside it; empty by default.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string Export_FolderPath { get => (string)this[nameof(Export_FolderPath)]; set => this[nameof(Export_FolderPath)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool Export_IsCreateVideoFolders { get => (bool)this[nameof(Export_IsCreateVideoFolders)]; set => this[nameof(Export_IsCreateVideoFolders)] = value; }

    /// <summary>
    /// Empty by default, which QuickLaunchDictionary.ReadConfiguration turns into null, so every
    /// button is shown. Otherwise it holds the XML of a List&lt;string&gt; of record keys:
    /// &lt;ArrayOfString&gt;&lt;string&gt;ZoomToVideo&lt;/string&gt;&lt;/ArrayOfString&gt; shows
    /// that one button.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string QLTConfiguration { get => (string)this[nameof(QLTConfiguration)]; set => this[nameof(QLTConfiguration)] = value; }
  }
}
