/*
 * Declares the application's per-user settings as typed properties over ApplicationSettingsBase,
 * reached through one shared Default instance. Every property reads and writes the base indexer
 * under a key equal to its own name, and casts the stored object back to the declared type. Values
 * are loaded from the user's settings file on first access. A setting with no stored value takes
 * its DefaultSettingValue string, converted to the property's type, and one without that attribute
 * starts as null. Assignments change the loaded values only; they reach the file when Save is
 * called on the instance.
 */
using System.Collections.Specialized;
using System.Configuration;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core.Properties
{
  /// <summary>The core's user settings (the user's settings file of the application): the start, the default project items, the recent projects, the catalog and the portal projects.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// The only instance the class creates, built once with the type. It is passed through
    /// Synchronized so its values may be read and written from more than one thread. Callers share
    /// it, so a value set in one place is seen everywhere, even before any save.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>
    /// UserScopedSetting makes the value per user and writable. The default string "False" is
    /// converted to bool false while the user file holds no value. The same pattern, an attribute
    /// and then a getter and setter on the indexer, holds for every property below.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool CloseStartPage
    {
      // nameof ties the storage key to the property name. Renaming the property renames the key,
      // so a value already saved under the old name is no longer read and the default comes back.
      // The cast unboxes, and it must match the declared type.
      get => (bool)this[nameof(CloseStartPage)];
      // The indexer setter raises SettingChanging, which a handler can cancel. If it is not
      // cancelled, the setter stores the value and raises PropertyChanged, so bound UI sees the
      // change; nothing is written to disk here.
      set => this[nameof(CloseStartPage)] = value;
    }

    /// <summary>
    /// A run of true defaults starts here. Each bool is its own key, so these new-item settings are
    /// read and saved independently of one another.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateFolders
    {
      get => (bool)this[nameof(CreateFolders)];
      set => this[nameof(CreateFolders)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateNewDefaultFileGeodatabase
    {
      get => (bool)this[nameof(CreateNewDefaultFileGeodatabase)];
      set => this[nameof(CreateNewDefaultFileGeodatabase)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateNewDefaultFolder
    {
      get => (bool)this[nameof(CreateNewDefaultFolder)];
      set => this[nameof(CreateNewDefaultFolder)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateNewDefaultToolbox
    {
      get => (bool)this[nameof(CreateNewDefaultToolbox)];
      set => this[nameof(CreateNewDefaultToolbox)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateNewFolder
    {
      get => (bool)this[nameof(CreateNewFolder)];
      set => this[nameof(CreateNewFolder)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateNewProjectFolder
    {
      get => (bool)this[nameof(CreateNewProjectFolder)];
      set => this[nameof(CreateNewProjectFolder)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CreateProjectBackups
    {
      get => (bool)this[nameof(CreateProjectBackups)];
      set => this[nameof(CreateProjectBackups)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool HideNewPortalProjectWizard
    {
      get => (bool)this[nameof(HideNewPortalProjectWizard)];
      set => this[nameof(HideNewPortalProjectWizard)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ListObjectsOwnedByUser
    {
      get => (bool)this[nameof(ListObjectsOwnedByUser)];
      set => this[nameof(ListObjectsOwnedByUser)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool OpenLastProject
    {
      get => (bool)this[nameof(OpenLastProject)];
      set => this[nameof(OpenLastProject)] = value;
    }

    /// <summary>
    /// Defaults to false, as does UserUpdatedOptInOneDrive further down. The two are separate keys,
    /// and nothing here changes one when the other is set.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool OptInOneDrive
    {
      get => (bool)this[nameof(OptInOneDrive)];
      set => this[nameof(OptInOneDrive)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool PortalProjectOfflineLocationClearCacheOnClose
    {
      get => (bool)this[nameof(PortalProjectOfflineLocationClearCacheOnClose)];
      set => this[nameof(PortalProjectOfflineLocationClearCacheOnClose)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool RepairDefaultItemHideDialog
    {
      get => (bool)this[nameof(RepairDefaultItemHideDialog)];
      set => this[nameof(RepairDefaultItemHideDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool RestoreBrowseDialogLocation
    {
      get => (bool)this[nameof(RestoreBrowseDialogLocation)];
      set => this[nameof(RestoreBrowseDialogLocation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool RestoreCatalogLocation
    {
      get => (bool)this[nameof(RestoreCatalogLocation)];
      set => this[nameof(RestoreCatalogLocation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool RetrieveSizeDate
    {
      get => (bool)this[nameof(RetrieveSizeDate)];
      set => this[nameof(RetrieveSizeDate)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowAdvancedTooltips
    {
      get => (bool)this[nameof(ShowAdvancedTooltips)];
      set => this[nameof(ShowAdvancedTooltips)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowExpireWarnings
    {
      get => (bool)this[nameof(ShowExpireWarnings)];
      set => this[nameof(ShowExpireWarnings)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowStartPage
    {
      get => (bool)this[nameof(ShowStartPage)];
      set => this[nameof(ShowStartPage)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowTooltips
    {
      get => (bool)this[nameof(ShowTooltips)];
      set => this[nameof(ShowTooltips)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UserUpdatedOptInOneDrive
    {
      get => (bool)this[nameof(UserUpdatedOptInOneDrive)];
      set => this[nameof(UserUpdatedOptInOneDrive)] = value;
    }

    /// <summary>
    /// A plain int with default 0. The property accepts any int, so no range is enforced here.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int CatalogItemDisplayName
    {
      get => (int)this[nameof(CatalogItemDisplayName)];
      set => this[nameof(CatalogItemDisplayName)] = value;
    }

    /// <summary>
    /// The default string "5" becomes the int 5 only while the user file holds no value for this
    /// key. Once a value is saved, that value is returned instead.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("5")]
    public int CreateProjectBackupsIntervalMinutes
    {
      get => (int)this[nameof(CreateProjectBackupsIntervalMinutes)];
      set => this[nameof(CreateProjectBackupsIntervalMinutes)] = value;
    }

    /// <summary>
    /// Defaults to 30, and the next setting to 10. The two are independent values, and nothing here
    /// keeps one above the other.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("30")]
    public int PortalProjectConflictsDialogOpenTimerDuration
    {
      get => (int)this[nameof(PortalProjectConflictsDialogOpenTimerDuration)];
      set => this[nameof(PortalProjectConflictsDialogOpenTimerDuration)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("10")]
    public int PortalProjectConflictsDialogWarningMessageTimerDuration
    {
      get => (int)this[nameof(PortalProjectConflictsDialogWarningMessageTimerDuration)];
      set => this[nameof(PortalProjectConflictsDialogWarningMessageTimerDuration)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int PortalProjectUsageOption
    {
      get => (int)this[nameof(PortalProjectUsageOption)];
      set => this[nameof(PortalProjectUsageOption)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int RecentProjectsListSort
    {
      get => (int)this[nameof(RecentProjectsListSort)];
      set => this[nameof(RecentProjectsListSort)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int RecentProjectsListView
    {
      get => (int)this[nameof(RecentProjectsListView)];
      set => this[nameof(RecentProjectsListView)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("10")]
    public int SaveProProjectLimit
    {
      get => (int)this[nameof(SaveProProjectLimit)];
      set => this[nameof(SaveProProjectLimit)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("25")]
    public int SearchResultsPageSize
    {
      get => (int)this[nameof(SearchResultsPageSize)];
      set => this[nameof(SearchResultsPageSize)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int StartProjectMode
    {
      get => (int)this[nameof(StartProjectMode)];
      set => this[nameof(StartProjectMode)] = value;
    }

    /// <summary>
    /// The default is the empty string, so a first read gives an empty string rather than null. The
    /// same holds for every string setting with this attribute.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultFolder
    {
      get => (string)this[nameof(DefaultFolder)];
      set => this[nameof(DefaultFolder)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultGeodatabase
    {
      get => (string)this[nameof(DefaultGeodatabase)];
      set => this[nameof(DefaultGeodatabase)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultProject
    {
      get => (string)this[nameof(DefaultProject)];
      set => this[nameof(DefaultProject)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultToolbox
    {
      get => (string)this[nameof(DefaultToolbox)];
      set => this[nameof(DefaultToolbox)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string DeviceLocationUserSettings
    {
      get => (string)this[nameof(DeviceLocationUserSettings)];
      set => this[nameof(DeviceLocationUserSettings)] = value;
    }

    /// <summary>
    /// Starts empty. This class only stores the text, so its format is up to whoever writes it.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string MainWindowPlacement
    {
      get => (string)this[nameof(MainWindowPlacement)];
      set => this[nameof(MainWindowPlacement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PortalProjectGeodatabaseCustomPath
    {
      get => (string)this[nameof(PortalProjectGeodatabaseCustomPath)];
      set => this[nameof(PortalProjectGeodatabaseCustomPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PortalProjectHomeFolderCustomPath
    {
      get => (string)this[nameof(PortalProjectHomeFolderCustomPath)];
      set => this[nameof(PortalProjectHomeFolderCustomPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PortalProjectOfflineLocationDownloadPath
    {
      get => (string)this[nameof(PortalProjectOfflineLocationDownloadPath)];
      set => this[nameof(PortalProjectOfflineLocationDownloadPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PortalProjectSavePointsLocation
    {
      get => (string)this[nameof(PortalProjectSavePointsLocation)];
      set => this[nameof(PortalProjectSavePointsLocation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string PortalProjectToolboxCustomPath
    {
      get => (string)this[nameof(PortalProjectToolboxCustomPath)];
      set => this[nameof(PortalProjectToolboxCustomPath)] = value;
    }

    /// <summary>
    /// Has no DefaultSettingValue, so reads return null until a collection is assigned; code that
    /// adds to it must assign a new StringCollection first. Changing items of the returned
    /// collection alters the loaded value in place, without raising PropertyChanged.
    /// </summary>
    [UserScopedSetting]
    public StringCollection PinnedProjectTemplates
    {
      get => (StringCollection)this[nameof(PinnedProjectTemplates)];
      set => this[nameof(PinnedProjectTemplates)] = value;
    }

    /// <summary>
    /// Also null until assigned, and held apart from the recent-project lists below.
    /// </summary>
    [UserScopedSetting]
    public StringCollection PinnedProjects
    {
      get => (StringCollection)this[nameof(PinnedProjects)];
      set => this[nameof(PinnedProjects)] = value;
    }

    [UserScopedSetting]
    public StringCollection RecentProjectTemplates
    {
      get => (StringCollection)this[nameof(RecentProjectTemplates)];
      set => this[nameof(RecentProjectTemplates)] = value;
    }

    /// <summary>The recent projects list of the start page, as its manager serializes it.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string NewRecentProjects
    {
      // One string holding the whole list. Its format is whatever the serializing manager writes,
      // and this class passes it through unchanged.
      get => (string)this[nameof(NewRecentProjects)];
      set => this[nameof(NewRecentProjects)] = value;
    }

    /// <summary>The size the history item's details window was last left at.</summary>
    [UserScopedSetting, DefaultSettingValue("480,360")]
    public System.Windows.Size HistoryItemPopupSize
    {
      // The Size type converter turns the default "480,360" into width 480 and height 360. The
      // cast then unboxes the stored Size struct.
      get => (System.Windows.Size)this[nameof(HistoryItemPopupSize)];
      set => this[nameof(HistoryItemPopupSize)] = value;
    }

    [UserScopedSetting]
    public StringCollection RecentProjects
    {
      // A StringCollection separate from NewRecentProjects above. It also reads as null until
      // assigned, and nothing here keeps the two in step.
      get => (StringCollection)this[nameof(RecentProjects)];
      set => this[nameof(RecentProjects)] = value;
    }

    /// <summary>
    /// The default "Prompt" is converted by name to the Prompt member of
    /// RepairDefaultItemPreferenceType. If that member were renamed, the default could no longer be
    /// converted on reads that fall back to it.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("Prompt")]
    public RepairDefaultItemPreferenceType RepairGeodatabasePreference
    {
      get => (RepairDefaultItemPreferenceType)this[nameof(RepairGeodatabasePreference)];
      set => this[nameof(RepairGeodatabasePreference)] = value;
    }

    /// <summary>
    /// Each of the three repair preferences is stored under its own key, and all three start at
    /// Prompt.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("Prompt")]
    public RepairDefaultItemPreferenceType RepairHomeFolderPreference
    {
      get => (RepairDefaultItemPreferenceType)this[nameof(RepairHomeFolderPreference)];
      set => this[nameof(RepairHomeFolderPreference)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Prompt")]
    public RepairDefaultItemPreferenceType RepairToolboxPreference
    {
      get => (RepairDefaultItemPreferenceType)this[nameof(RepairToolboxPreference)];
      set => this[nameof(RepairToolboxPreference)] = value;
    }

    /// <summary>
    /// A flag paired with FavoritesCustomPath below. The two are separate keys, so the path may
    /// hold a value while the flag is false, and the reverse.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StoreFavoritesInCustomPath
    {
      get => (bool)this[nameof(StoreFavoritesInCustomPath)];
      set => this[nameof(StoreFavoritesInCustomPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string FavoritesCustomPath
    {
      get => (string)this[nameof(FavoritesCustomPath)];
      set => this[nameof(FavoritesCustomPath)] = value;
    }

    /// <summary>
    /// The same flag-and-path pairing as the favorites settings above, here for the favorites cache
    /// folder.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StoreFavoritesCacheFolderInCustomPath
    {
      get => (bool)this[nameof(StoreFavoritesCacheFolderInCustomPath)];
      set => this[nameof(StoreFavoritesCacheFolderInCustomPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string FavoritesCacheFolderCustomPath
    {
      get => (string)this[nameof(FavoritesCacheFolderCustomPath)];
      set => this[nameof(FavoritesCacheFolderCustomPath)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowLocationUnits
    {
      get => (bool)this[nameof(ShowLocationUnits)];
      set => this[nameof(ShowLocationUnits)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool BrowseDetails
    {
      get => (bool)this[nameof(BrowseDetails)];
      set => this[nameof(BrowseDetails)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ExpandFolders
    {
      get => (bool)this[nameof(ExpandFolders)];
      set => this[nameof(ExpandFolders)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool IsDetailsView
    {
      get => (bool)this[nameof(IsDetailsView)];
      set => this[nameof(IsDetailsView)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool HideMetadata
    {
      get => (bool)this[nameof(HideMetadata)];
      set => this[nameof(HideMetadata)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool HideMetadataInDialog
    {
      get => (bool)this[nameof(HideMetadataInDialog)];
      set => this[nameof(HideMetadataInDialog)] = value;
    }

    /// <summary>
    /// The defaults "1" and "2" convert to the doubles 1.0 and 2.0. This pane's pair and the
    /// dialog's pair below are stored apart and may differ.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("1")]
    public double MetadataPaneWidth
    {
      get => (double)this[nameof(MetadataPaneWidth)];
      set => this[nameof(MetadataPaneWidth)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("2")]
    public double MetadataListViewWidth
    {
      get => (double)this[nameof(MetadataListViewWidth)];
      set => this[nameof(MetadataListViewWidth)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("1")]
    public double DetailsWidthInDialog
    {
      get => (double)this[nameof(DetailsWidthInDialog)];
      set => this[nameof(DetailsWidthInDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("2")]
    public double ListViewWidthInDialog
    {
      get => (double)this[nameof(ListViewWidthInDialog)];
      set => this[nameof(ListViewWidthInDialog)] = value;
    }

    /// <summary>The locations the browse dialog went to.</summary>
    [UserScopedSetting]
    public System.Collections.Specialized.StringCollection BrowseDialogLocations
    {
      // Fully qualified, but the same StringCollection type as the other lists. It is null until
      // assigned, and it keeps its entries in the order callers add them.
      get => (System.Collections.Specialized.StringCollection)this[nameof(BrowseDialogLocations)];
      set => this[nameof(BrowseDialogLocations)] = value;
    }

    /// <summary>
    /// Defaults to true, as does the next setting; each is read and written independently.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool DisplayIanaTimeZones
    {
      get => (bool)this[nameof(DisplayIanaTimeZones)];
      set => this[nameof(DisplayIanaTimeZones)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool DisplayLongTimeZones
    {
      get => (bool)this[nameof(DisplayLongTimeZones)];
      set => this[nameof(DisplayLongTimeZones)] = value;
    }
  }
}
