/*
 * Holds the geoprocessing and model builder options as user-scoped settings of the .NET settings
 * system, read and written through the one shared Default instance. Each property maps to a
 * setting keyed by its own name and goes through the base indexer, which loads the saved value on
 * the first read and boxes or unboxes it to the property's type. A setter only changes the value
 * in memory; it reaches the user's settings file only when Save is called on the instance.
 */
using System.Configuration;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Properties
{
  /// <summary>The geoprocessing options as the user saved them (GPOptions loads and saves them by name); no file gives
  /// other defaults than the types' own.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// Synchronized returns the new instance marked as synchronized, so its indexer locks on each
    /// read and write and the cast back to Settings holds; every reader of Default shares this one
    /// object.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>
    /// User-scoped, so the value is kept per user; until one is saved, the default string "False"
    /// is converted to the bool false on the first read.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool GpProgressCloseOnCompletion
    {
      // The key given to the indexer is the property's own name, so renaming the property changes
      // the key and a value saved under the old name no longer loads; the cast unboxes and throws
      // if the stored value has another type.
      get => (bool)this[nameof(GpProgressCloseOnCompletion)];
      set => this[nameof(GpProgressCloseOnCompletion)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool LogOperations
    {
      get => (bool)this[nameof(LogOperations)];
      set => this[nameof(LogOperations)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool LogLineage
    {
      get => (bool)this[nameof(LogLineage)];
      set => this[nameof(LogLineage)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool RemoveOverwrittenLayers
    {
      get => (bool)this[nameof(RemoveOverwrittenLayers)];
      set => this[nameof(RemoveOverwrittenLayers)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool OverwriteOutput
    {
      get => (bool)this[nameof(OverwriteOutput)];
      set => this[nameof(OverwriteOutput)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShortenedDataPath
    {
      get => (bool)this[nameof(ShortenedDataPath)];
      set => this[nameof(ShortenedDataPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool BrowseToParameterValue
    {
      get => (bool)this[nameof(BrowseToParameterValue)];
      set => this[nameof(BrowseToParameterValue)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool BrowseToParameterType
    {
      get => (bool)this[nameof(BrowseToParameterType)];
      set => this[nameof(BrowseToParameterType)] = value;
    }

    /// <summary>
    /// An int setting; the string "0" converts to 0 when nothing is saved, and nothing here limits
    /// its range.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int FieldsSorting
    {
      get => (int)this[nameof(FieldsSorting)];
      set => this[nameof(FieldsSorting)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool FieldsShowAlias
    {
      get => (bool)this[nameof(FieldsShowAlias)];
      set => this[nameof(FieldsShowAlias)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutoOpenDetails
    {
      get => (bool)this[nameof(AutoOpenDetails)];
      set => this[nameof(AutoOpenDetails)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableUndo
    {
      get => (bool)this[nameof(EnableUndo)];
      set => this[nameof(EnableUndo)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AddHistoryItem
    {
      get => (bool)this[nameof(AddHistoryItem)];
      set => this[nameof(AddHistoryItem)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DisplayDisabledParams
    {
      get => (bool)this[nameof(DisplayDisabledParams)];
      set => this[nameof(DisplayDisabledParams)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowToastNotification
    {
      get => (bool)this[nameof(ShowToastNotification)];
      set => this[nameof(ShowToastNotification)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AnalysisForPro
    {
      get => (bool)this[nameof(AnalysisForPro)];
      set => this[nameof(AnalysisForPro)] = value;
    }

    /// <summary>
    /// Stored as an int like FieldsSorting; any value a caller writes, negatives included, is kept
    /// as it is.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int MaxConcurrentThreads
    {
      get => (int)this[nameof(MaxConcurrentThreads)];
      set => this[nameof(MaxConcurrentThreads)] = value;
    }

    /// <summary>
    /// A string setting; the cast hands back the stored string unchanged, and a stored null passes
    /// the cast.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string ScriptEditor
    {
      get => (string)this[nameof(ScriptEditor)];
      set => this[nameof(ScriptEditor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int StatsDisplayCount
    {
      get => (int)this[nameof(StatsDisplayCount)];
      set => this[nameof(StatsDisplayCount)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StatsAsMostUsed
    {
      get => (bool)this[nameof(StatsAsMostUsed)];
      set => this[nameof(StatsAsMostUsed)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int MaxSuggestions
    {
      get => (int)this[nameof(MaxSuggestions)];
      set => this[nameof(MaxSuggestions)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseSemanticSearch
    {
      get => (bool)this[nameof(UseSemanticSearch)];
      set => this[nameof(UseSemanticSearch)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AddOutputsToMap
    {
      get => (bool)this[nameof(AddOutputsToMap)];
      set => this[nameof(AddOutputsToMap)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AddToTopOfMapContents
    {
      get => (bool)this[nameof(AddToTopOfMapContents)];
      set => this[nameof(AddToTopOfMapContents)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowToggleToAddOutputs
    {
      get => (bool)this[nameof(ShowToggleToAddOutputs)];
      set => this[nameof(ShowToggleToAddOutputs)] = value;
    }

    /// <summary>
    /// Stored as an unsigned int; the default "0" converts to 0u.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public uint GPMessageLevels
    {
      // The cast is an unboxing, so the stored object must be a boxed uint; a boxed int here would
      // throw InvalidCastException.
      get => (uint)this[nameof(GPMessageLevels)];
      set => this[nameof(GPMessageLevels)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool OptionSettingsModified
    {
      get => (bool)this[nameof(OptionSettingsModified)];
      set => this[nameof(OptionSettingsModified)] = value;
    }

    /// <summary>
    /// Unlike the flags above, it has no DefaultSettingValue, so no default string is converted for
    /// it; the whole options object is stored as one setting under this name.
    /// </summary>
    [UserScopedSetting]
    public ArcGIS.Desktop.GeoProcessing.MBOptionSettings MBOptions
    {
      get => (ArcGIS.Desktop.GeoProcessing.MBOptionSettings)this[nameof(MBOptions)];
      set => this[nameof(MBOptions)] = value;
    }

    /// <summary>
    /// Like MBOptions: one object, one setting under its name, and no default string.
    /// </summary>
    [UserScopedSetting]
    public MBExtendedOptionSettings MBExtendedOptions
    {
      get => (MBExtendedOptionSettings)this[nameof(MBExtendedOptions)];
      set => this[nameof(MBExtendedOptions)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AddDisplayWithinModelBuilderGroupLayer
    {
      get => (bool)this[nameof(AddDisplayWithinModelBuilderGroupLayer)];
      set => this[nameof(AddDisplayWithinModelBuilderGroupLayer)] = value;
    }

    /// <summary>
    /// The last user-scoped flag; like the others, it changes on disk only after Save.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowHideMBToolBar
    {
      get => (bool)this[nameof(ShowHideMBToolBar)];
      set => this[nameof(ShowHideMBToolBar)] = value;
    }
  }
}
