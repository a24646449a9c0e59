/*
 * Holds per-user values for the extract locations dialogs and for search indexing, all reached
 * through the one shared Default instance. Each property reads and writes the
 * ApplicationSettingsBase indexer under its own name, so the key, the default string and the
 * getter's cast must all fit the property's declared type. A value that is set stays in memory in
 * that shared instance until the settings are saved through the base class; nothing in this class
 * saves them.
 */
using System.Configuration;

namespace ArcGIS.Desktop.Search.Properties
{
  /// <summary>The extract locations dialogs' user settings: their sizes, places and column widths (none kept yet reads 0 or empty, and the dialog keeps its own), and the search's indexing options.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// Synchronized makes the indexer lock on each get and set, so threads can share this instance.
    /// Every caller gets this same object, so a value set in one place is seen by every other
    /// reader before any save.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>
    /// This width is an int while the other sizes are doubles. The getter unboxes the stored value,
    /// so its cast must name the declared type exactly; casting a boxed int to double would throw
    /// InvalidCastException.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int LXT_CustomAttributes_Col1_Width
    {
      // nameof ties the storage key to the property name. Renaming the property therefore renames
      // the key, and a value saved under the old name would no longer be read back.
      get => (int)this[nameof(LXT_CustomAttributes_Col1_Width)];
      set => this[nameof(LXT_CustomAttributes_Col1_Width)] = value;
    }

    /// <summary>
    /// The placement is kept as one string that is not parsed here. The indexer converts the empty
    /// DefaultSettingValue to an empty string, not null.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_CustomAttributes_Placement
    {
      get => (string)this[nameof(LXT_CustomAttributes_Placement)];
      set => this[nameof(LXT_CustomAttributes_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_CustomLocations_Placement
    {
      get => (string)this[nameof(LXT_CustomLocations_Placement)];
      set => this[nameof(LXT_CustomLocations_Placement)] = value;
    }

    /// <summary>
    /// Each dialog's height and width are two separate settings, read and saved one by one. A
    /// stored height therefore says nothing about whether a width was stored with it.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ExportTemplateFileDetails_Height
    {
      get => (double)this[nameof(LXT_ExportTemplateFileDetails_Height)];
      set => this[nameof(LXT_ExportTemplateFileDetails_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ExportTemplateFileDetails_Width
    {
      get => (double)this[nameof(LXT_ExportTemplateFileDetails_Width)];
      set => this[nameof(LXT_ExportTemplateFileDetails_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_FeaturesToCustomLocationFile_Placement
    {
      get => (string)this[nameof(LXT_FeaturesToCustomLocationFile_Placement)];
      set => this[nameof(LXT_FeaturesToCustomLocationFile_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ImportTemplateFileDetails_Height
    {
      get => (double)this[nameof(LXT_ImportTemplateFileDetails_Height)];
      set => this[nameof(LXT_ImportTemplateFileDetails_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ImportTemplateFileDetails_Width
    {
      get => (double)this[nameof(LXT_ImportTemplateFileDetails_Width)];
      set => this[nameof(LXT_ImportTemplateFileDetails_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_OrganizeTemplates_Placement
    {
      get => (string)this[nameof(LXT_OrganizeTemplates_Placement)];
      set => this[nameof(LXT_OrganizeTemplates_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYPlainUnits_Height
    {
      get => (double)this[nameof(LXT_XYPlainUnits_Height)];
      set => this[nameof(LXT_XYPlainUnits_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYPlainUnits_Width
    {
      get => (double)this[nameof(LXT_XYPlainUnits_Width)];
      set => this[nameof(LXT_XYPlainUnits_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYUnits_Height
    {
      get => (double)this[nameof(LXT_XYUnits_Height)];
      set => this[nameof(LXT_XYUnits_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYUnits_Width
    {
      get => (double)this[nameof(LXT_XYUnits_Width)];
      set => this[nameof(LXT_XYUnits_Width)] = value;
    }
    /// <summary>
    /// The indexing options below are independent flags and values. Nothing in this class checks
    /// how they combine: for instance, IndexNetworkConnections can be True while EnableIndexing is
    /// False.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool EnableIndexing
    {
      get => (bool)this[nameof(EnableIndexing)];
      set => this[nameof(EnableIndexing)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool RunEvenLoggedOut
    {
      get => (bool)this[nameof(RunEvenLoggedOut)];
      set => this[nameof(RunEvenLoggedOut)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool IndexLocalContent
    {
      get => (bool)this[nameof(IndexLocalContent)];
      set => this[nameof(IndexLocalContent)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IndexNetworkConnections
    {
      get => (bool)this[nameof(IndexNetworkConnections)];
      set => this[nameof(IndexNetworkConnections)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SkipServerConnections
    {
      get => (bool)this[nameof(SkipServerConnections)];
      set => this[nameof(SkipServerConnections)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SkipServerConnectionOptionChanged
    {
      get => (bool)this[nameof(SkipServerConnectionOptionChanged)];
      set => this[nameof(SkipServerConnectionOptionChanged)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableIndexingLogging
    {
      get => (bool)this[nameof(EnableIndexingLogging)];
      set => this[nameof(EnableIndexingLogging)] = value;
    }

    /// <summary>
    /// The default "10" is converted to int when no user value is stored. No range is enforced
    /// here, so zero or a negative number is stored and returned as given.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("10")]
    public int MaxIndexingLogSize
    {
      get => (int)this[nameof(MaxIndexingLogSize)];
      set => this[nameof(MaxIndexingLogSize)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool HasUpdates
    {
      get => (bool)this[nameof(HasUpdates)];
      set => this[nameof(HasUpdates)] = value;
    }

    /// <summary>
    /// The folders are held as a single string with no splitting or checking here. The default is
    /// empty, not null.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string GlobalFolders
    {
      get => (string)this[nameof(GlobalFolders)];
      set => this[nameof(GlobalFolders)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PresetIndexFolders
    {
      get => (string)this[nameof(PresetIndexFolders)];
      set => this[nameof(PresetIndexFolders)] = value;
    }
  }
}
