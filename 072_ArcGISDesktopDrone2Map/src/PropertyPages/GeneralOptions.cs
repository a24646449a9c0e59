/*
 * Bridges stored application settings and a bindable options page. LoadOptions copies saved
 * values, and the framework's announcement and notification flags, into properties that raise
 * change notifications. Save writes back only the values that differ from what is stored. The
 * framework flags are compared with the values captured at load time in the *OriginalValue fields.
 * Sharing tags are compared with the snapshot that LoadSharingTags takes. LoadOptions has to run
 * before Save, because Save dereferences that snapshot. Application settings are saved once, and
 * the update event is published once, and only when at least one setting changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map.Model;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Framework;
using static ArcGIS.Desktop.Internal.Core.ItemInfoHelper;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using ServiceContracts;


namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
    /// <summary>
    /// LoadOptions and Save override members of PropertyPageOptions, and every setter here goes
    /// through its SetProperty or NotifyPropertyChanged so the bound view refreshes.
    /// </summary>
    internal class GeneralOptions : PropertyPageOptions
    {   
        /// <summary>
        /// These are the two codes stored in the TemperatureUnit setting. LoadOptions turns 200
        /// into Celsius and any other value, 201 included, into its own case or Celsius. Save
        /// writes only these two codes back.
        /// </summary>
        private const long MetricTemperatureUnit = 200;
        private const long USTemperatureUnit = 201;

        /// <summary>
        /// This holds the tag list as of the last load or save, and Save compares
        /// DefaultSharingTags against it. It stays null until LoadSharingTags runs, and Save reads
        /// its Tags without a null check.
        /// </summary>
        private SharingTags _originalSharingTags;
        public bool AnnouncementsVisible { get; } = true;

        #region Options
        public ObservableCollection<string> DefaultSharingTags { get; private set; } = new ObservableCollection<string>();
        /// <summary>
        /// This writes the JSON of the built-in default tags into the in-memory setting and then
        /// reloads the collection, which also resets the snapshot to those defaults. Any exception
        /// is swallowed and leaves the previous tags in place.
        /// </summary>
        internal void SetSharingTagsToDefaults()
        {
            try
            {
                Properties.Settings.Default.DefaultSharingTags = new SharingTags(Constants.c_DefaultSharingTags.ToList()).ToJson();
                LoadSharingTags();
            }
            catch { }
        }

        /// <summary>
        /// Null means the framework value has not been read yet. The getter fills it on first read,
        /// so a value set from the view is never overwritten by the framework value.
        /// </summary>
        private bool? _announcementsCheckStartup = null;
        public bool AnnouncementsCheckOnStartup
        {
            get 
            { 
                if (!_announcementsCheckStartup.HasValue) 
                    _announcementsCheckStartup = FrameworkApplication.ApplicationProperties.IsAnnoucementsEnabled; 

                return _announcementsCheckStartup.Value; 
            }
            set
            {
                // The two dependent properties are notified because both of their getters return
                // false whenever this flag is false.
                SetProperty(ref _announcementsCheckStartup, value);
                NotifyPropertyChanged(nameof(IsAnnouncementToastEnabled));
                NotifyPropertyChanged(nameof(AnnouncementsShowToasts));
            }
        }

        /// <summary>
        /// This is captured in LoadOptions. Save compares against it, not against the live
        /// framework value, to decide whether to write the flag back.
        /// </summary>
        private bool _announcementsCheckStartupOriginalValue;

        private bool? _notificationsPlaySound = null;
        public bool NotificationPlaySound
        {
            get
            {
                if (!_notificationsPlaySound.HasValue)
                    _notificationsPlaySound = FrameworkApplication.NotificationPlaySound;

                return _notificationsPlaySound.Value;
            }
            set
            {
                SetProperty(ref _notificationsPlaySound, value);
            }
        }

        private bool _notificationPlaySoundOriginalValue;

        private bool? _announcementsShowToasts = null;
        public bool AnnouncementsShowToasts
        {
            get
            {
                // When startup checking is off, this reports false without touching the backing
                // field, so the user's toast choice comes back if checking is turned on again. For
                // example, with startup on and toasts on at load, unchecking startup makes this
                // read false, so Save sees false against the original true and writes false to the
                // framework toast flag.
                if (!AnnouncementsCheckOnStartup)
                    return false;

                if (!_announcementsShowToasts.HasValue)
                    _announcementsShowToasts = FrameworkApplication.ApplicationProperties.IsAnnoucementToastsEnabled;

                return _announcementsShowToasts.Value;
            }
            set
            {
                SetProperty(ref _announcementsShowToasts, value);
            }
        }

        /// <summary>
        /// This is read live from the framework on every access and is never cached or written by
        /// this class.
        /// </summary>
        public bool AnnouncementsHasAdminLock
        {
            get
            {
                return FrameworkApplication.ApplicationProperties.IsAnnouncementsLocked;
            }
        }

        public bool IsAnnouncementToastEnabled
        { 
            get
            {
                // The toast option is editable only while startup checking is on and the toast
                // flag is not admin-locked. The separate announcements lock is not consulted here.
                if (!AnnouncementsCheckOnStartup)
                    return false;

                return !AnnouncementsHasAdminLockToast;
            }
        }

        public bool AnnouncementsHasAdminLockToast
        {
            get
            {
                return FrameworkApplication.ApplicationProperties.IsAnnouncementToastsLocked;
            }
        }

        private bool _announcementsShowToastsOriginalValue;

        /// <summary>
        /// This fills DefaultSharingTags from the JSON setting and falls back to the built-in
        /// defaults when the setting is blank or parses to null or to null Tags. A stored empty tag
        /// list counts as loaded, so it stays empty rather than reverting to defaults.
        /// </summary>
        internal void LoadSharingTags()
        {
            DefaultSharingTags.Clear();
            bool loaded = false;
            if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.DefaultSharingTags))
            {
                var tags = SharingTags.Parse(Properties.Settings.Default.DefaultSharingTags);
                if (tags?.Tags != null)
                {
                    DefaultSharingTags.AddRange(tags.Tags);
                    loaded = true;
                }
            }
            if (!loaded)
                DefaultSharingTags.AddRange(Constants.c_DefaultSharingTags);

            // ToList copies the current items, so later edits to DefaultSharingTags leave the
            // snapshot unchanged.
            _originalSharingTags = new SharingTags(DefaultSharingTags.ToList());
        }

        protected override void LoadOptions()
        {
            //save for comparison in save, only update on general options page
            _announcementsCheckStartupOriginalValue = this.AnnouncementsCheckOnStartup;
            // Reading through the getters triggers their lazy framework reads. The toast original
            // is false whenever startup checking is off, because of the AnnouncementsShowToasts
            // getter.
            _announcementsShowToastsOriginalValue = this.AnnouncementsShowToasts;
            _notificationPlaySoundOriginalValue = this.NotificationPlaySound;

            LoadSharingTags();

            //load default basemap
            if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.DefaultBasemap))
            {
                try
                {
                    // BasemapSetting also carries CustomBasemapItemId, but only Mode is applied
                    // here, and SelectedBasemap is left as it was.
                    var basemapSetting = JsonConvert.DeserializeObject<BasemapSetting>(Properties.Settings.Default.DefaultBasemap);
                    // A setting that fails to parse leaves the mode at its field default,
                    // OrgDefault, the same mode a blank setting selects.
                    this.DefaultBasemapMode = basemapSetting.Mode;
                }
                catch { }
            }
            else
                this.DefaultBasemapMode = DefaultBasemapMode.OrgDefault;

            //load custom elevation source
            if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.CustomElevationSource))
            {
                // When this setting is blank, neither CustomElevationSource nor its display name
                // is assigned, so both keep their previous values.
                CustomElevationSource = Properties.Settings.Default.CustomElevationSource;
                try
                {
                    ItemInfoValue itemInfo = new ItemInfoValue();
                    // The helper fills itemInfo through the ref parameter, and its title becomes
                    // the display name. If deserialization throws, the name keeps its earlier
                    // value.
                    ItemInfoService.DeserializeItemInfo(CustomElevationSource, ref itemInfo);
                    CustomElevationSourceName = itemInfo.title;
                }
                catch 
                { 
                } //nothing to do if this fails here
            }

            //logging
            LoggingLevel = Drone2MapLogger.LoggingLevels.FirstOrDefault(x => x.Id == Properties.Settings.Default.LoggingLevel) ?? Drone2MapLogger.DefaultLoggingLevel;

            //multiprocessing
            if (Properties.Settings.Default.ResourceCPUPercentage > 0.0)
                ResourcesCPUs = (int)(MaxCPUs * Properties.Settings.Default.ResourceCPUPercentage);
            else
            {
                // Save then computes 100 percent on both sides, so this reset alone does not make
                // Save commit. For positive stored fractions above, the count is truncated, so 0.3
                // of 8 CPUs gives 2.4 and then 2.
                ResourcesCPUs = MaxCPUs; //set it and save it to the settings cause it was 0...
                Properties.Settings.Default.ResourceCPUPercentage = 1.0;
            }

            switch(Properties.Settings.Default.TemperatureUnit)
            {
                case MetricTemperatureUnit:
                    TemperatureUnit = TemperatureUnitEnum.Celsius;
                    break;

                case USTemperatureUnit:
                    TemperatureUnit = TemperatureUnitEnum.Fahrenheit;
                    break;

                // Unknown codes, including a never-set setting, fall back to Celsius, and the next
                // Save writes 200 only if that differs from the stored code.
                default:
                    TemperatureUnit = TemperatureUnitEnum.Celsius;
                    break;
            }
            
            // The paths are assigned before the auto-add flags. A path setter may clear its
            // auto-add flag when the path is empty, but the stored flag assigned afterwards wins.
            DefaultLocalCatalogPath = Properties.Settings.Default.DefaultLocalCatalogDatasetPath;
            DefaultWebCatalogPath = Properties.Settings.Default.DefaultWebCatalogDatasetPath;
            DefaultCatalogDatasetSharedStorageFolder = Properties.Settings.Default.CatalogDatasetSharedStorageFolder;
            AutoAddLayersToLocalCatalog = Properties.Settings.Default.AutoAddLayersToLocalCatalogDataset;
            AutoAddLayersToWebCatalog = Properties.Settings.Default.AutoAddLayersToWebCatalogDataset;
            ShowFlightAltitudeAccuracyWarning = Properties.Settings.Default.ShowFlightAltitudeAccuracyWarning;
            ShowNoProductsSelectedWarning = Properties.Settings.Default.ShowNoProductsWarning;
            // Each merge flag is assigned before its delete flag, because the delete setters
            // ignore true while merge is off. In the reverse order, a stored delete value of true
            // would be dropped whenever the previous merge value was false.
            MergeDsmTiles = Properties.Settings.Default.MergeDsmTiles;
            MergeTrueOrthoTiles = Properties.Settings.Default.MergeTrueOrthoTiles;
            DeleteDsmTiles = Properties.Settings.Default.DeleteDsmTiles;
            DeleteTrueOrthoTiles = Properties.Settings.Default.DeleteTrueOrthoTiles;
        }

        private LoggingLevel _loggingLevel;
        public LoggingLevel LoggingLevel
        {
            get { return _loggingLevel; }
            set { SetProperty(ref _loggingLevel, value); }
        }

        private TemperatureUnitEnum _temperatureUnit;

        public TemperatureUnitEnum TemperatureUnit
        {
            get { return _temperatureUnit; }
            set { SetProperty(ref _temperatureUnit, value); }
        }

        /// <summary>
        /// Each setting is compared with its stored value and overwritten only on a difference.
        /// Many of those differences add an identifier to resultsEvents for subscribers, and every
        /// difference sets commit.
        /// </summary>
        public override void Save()
        {
            var commit = false;
            var resultsEvents = new List<D2MOptionsEnum>();

            //SharingTags
            var changed = false;
            // A count mismatch means changed. Otherwise both lists are sorted and compared item by
            // item, so reordering alone is not a change, while ["a","b"] against ["a","c"] is.
            if (_originalSharingTags.Tags.Count != DefaultSharingTags.Count)
                changed = true;
            else
            {
                var outer = _originalSharingTags.Tags.OrderBy(e => e);
                var inner = DefaultSharingTags.OrderBy(e => e);
                //outer/inner are already sorted
                changed = !outer.SequenceEqual(inner);
            }

            if (changed)
            {
                // The snapshot is renewed here so that a second Save without further edits finds
                // no tag change.
                _originalSharingTags = new SharingTags(DefaultSharingTags.ToList());
                Properties.Settings.Default.DefaultSharingTags = _originalSharingTags.ToJson();
                resultsEvents.Add(D2MOptionsEnum.General_DefaultWebCatalogDataset);
                commit = true;
            }

            //LoggingLevel
            if (LoggingLevel != null && Properties.Settings.Default.LoggingLevel != LoggingLevel.Id)
            {
                // A null LoggingLevel leaves the stored level untouched. Logging changes commit
                // but add no event identifier.
                Properties.Settings.Default.LoggingLevel = LoggingLevel.Id;
                commit = true;
            }

            // save basemap options
            try
            {
                // OrgDefault is stored as an empty string, which LoadOptions reads back as
                // OrgDefault. Any other mode is reserialized with SelectedBasemap's ItemID, or
                // null, and always commits, even when nothing changed.
                if (DefaultBasemapMode == DefaultBasemapMode.OrgDefault)
                {
                    if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.DefaultBasemap))
                    {
                        Properties.Settings.Default.DefaultBasemap = string.Empty;
                        commit = true;
                    }
                }
                else
                {
                    var basemapSetting = new BasemapSetting()
                    {
                        Mode = DefaultBasemapMode,
                        CustomBasemapItemId = SelectedBasemap?.ItemID
                    };
                    Properties.Settings.Default.DefaultBasemap = JsonConvert.SerializeObject(basemapSetting);
                    commit = true;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "GeneralOptions", "Save", ApplicationLoggerType.Main);
            }

            try
            {
                // This is an ordinal string comparison, so any text difference, or null against
                // empty, counts as a change.
                if (Properties.Settings.Default.CustomElevationSource != CustomElevationSource)
                {
                    Properties.Settings.Default.CustomElevationSource = CustomElevationSource;
                    commit = true;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "GeneralOptions", "Save", ApplicationLoggerType.Main);
            }
                        
            //multi cpu setting
            //the stored value is a fraction, so both sides are rounded up to whole percentages before comparing,
            //that way a user who selects all the CPUs available gets a stored value of exactly 1.0
            var savedCPUPercentage = 100;
            // For example, 3 of 8 CPUs gives 0.375, then 37.5, rounded up to 38, which is stored
            // as 0.38. The next load computes 8 * 0.38 = 3.04 and truncates it to 3, so the count
            // survives the round trip.
            var currentCPUPercentage = 100;
            try
            {
                var cpuFraction = ((double)ResourcesCPUs / MaxCPUs);
                currentCPUPercentage = (int)(Math.Ceiling(cpuFraction * 100.0));
                savedCPUPercentage = (int)(Math.Ceiling(Properties.Settings.Default.ResourceCPUPercentage * 100.0)); //ResourceCPUPercentage is in the range of 0.x so we need to convert it to a percentage
            }
            catch(Exception e)
            {
                Drone2MapLogger.Error(e, "GeneralOptions", "Save", ApplicationLoggerType.Main);
            }

            if (savedCPUPercentage != currentCPUPercentage)
            {
                // Dividing by 100.0 keeps the stored value a fraction, as LoadOptions expects.
                Properties.Settings.Default.ResourceCPUPercentage = currentCPUPercentage/100.0;
                commit = true;
            }

            //default temperature unit
            var temperatureUnitIndex = TemperatureUnit == TemperatureUnitEnum.Celsius ? MetricTemperatureUnit : USTemperatureUnit;
            // Celsius maps to 200 and every other unit maps to 201.
            if (temperatureUnitIndex != Properties.Settings.Default.TemperatureUnit)
            {
                Properties.Settings.Default.TemperatureUnit = temperatureUnitIndex;
                commit = true;
            }

            // The catalog, shared-folder and tile changes add identifiers for subscribers, while
            // the two warning flags only commit.
            if (DefaultLocalCatalogPath != Properties.Settings.Default.DefaultLocalCatalogDatasetPath)
            {
                Properties.Settings.Default.DefaultLocalCatalogDatasetPath = DefaultLocalCatalogPath;
                commit = true;
                resultsEvents.Add(D2MOptionsEnum.General_DefaultLocalCatalogDataset);
            }

            if (DefaultWebCatalogPath != Properties.Settings.Default.DefaultWebCatalogDatasetPath)
            {
                Properties.Settings.Default.DefaultWebCatalogDatasetPath = DefaultWebCatalogPath;
                commit = true;
                resultsEvents.Add(D2MOptionsEnum.General_DefaultWebCatalogDataset);
            }

            if (AutoAddLayersToLocalCatalog != Properties.Settings.Default.AutoAddLayersToLocalCatalogDataset)
            {
                Properties.Settings.Default.AutoAddLayersToLocalCatalogDataset = AutoAddLayersToLocalCatalog;
                commit = true;
                resultsEvents.Add(D2MOptionsEnum.General_AutoAddToLocalCatalogDataset);
            }

            if (AutoAddLayersToWebCatalog != Properties.Settings.Default.AutoAddLayersToWebCatalogDataset)
            {
                Properties.Settings.Default.AutoAddLayersToWebCatalogDataset = AutoAddLayersToWebCatalog;
                commit = true;
                resultsEvents.Add(D2MOptionsEnum.General_AutoAddToWebCatalogDataset);
            }

            if (DefaultCatalogDatasetSharedStorageFolder != Properties.Settings.Default.CatalogDatasetSharedStorageFolder)
            {
                Properties.Settings.Default.CatalogDatasetSharedStorageFolder = DefaultCatalogDatasetSharedStorageFolder;
                commit = true;
                resultsEvents.Add(D2MOptionsEnum.General_DefaultSharedStorageFolder);
            }

            if (ShowFlightAltitudeAccuracyWarning != Properties.Settings.Default.ShowFlightAltitudeAccuracyWarning)
            {
                Properties.Settings.Default.ShowFlightAltitudeAccuracyWarning = ShowFlightAltitudeAccuracyWarning;
                commit = true;
            }

            if (ShowNoProductsSelectedWarning != Properties.Settings.Default.ShowNoProductsWarning)
            {
                Properties.Settings.Default.ShowNoProductsWarning = ShowNoProductsSelectedWarning;
                commit = true;
            }

            if (DeleteTrueOrthoTiles != Properties.Settings.Default.DeleteTrueOrthoTiles)
            {
                Properties.Settings.Default.DeleteTrueOrthoTiles = DeleteTrueOrthoTiles;
                resultsEvents.Add(D2MOptionsEnum.General_DeleteOrthoTiles);
                commit = true;
            }

            if (MergeDsmTiles != Properties.Settings.Default.MergeDsmTiles)
            {
                Properties.Settings.Default.MergeDsmTiles = MergeDsmTiles;
                resultsEvents.Add(D2MOptionsEnum.General_MergeDsmTiles);
                commit = true;
            }

            if (DeleteDsmTiles != Properties.Settings.Default.DeleteDsmTiles)
            {
                Properties.Settings.Default.DeleteDsmTiles = DeleteDsmTiles;
                resultsEvents.Add(D2MOptionsEnum.General_DeleteDsmTiles);
                commit = true;
            }

            if (MergeTrueOrthoTiles != Properties.Settings.Default.MergeTrueOrthoTiles)
            {
                Properties.Settings.Default.MergeTrueOrthoTiles = MergeTrueOrthoTiles;
                resultsEvents.Add(D2MOptionsEnum.General_MergeOrthoTiles);
                commit = true;
            }

            //Announcements / Notifications
            var frameworkOptionChanged = false;
            // These three framework flags are compared with the values captured in LoadOptions, so
            // an outside change to them since load is overwritten only if the user also changed
            // the option here.
            if (this.AnnouncementsCheckOnStartup != _announcementsCheckStartupOriginalValue)
            {
                frameworkOptionChanged = true;
                FrameworkApplication.ApplicationProperties.IsAnnoucementsEnabled = this.AnnouncementsCheckOnStartup;
            }

            if (this.AnnouncementsShowToasts != _announcementsShowToastsOriginalValue)
            {
                frameworkOptionChanged = true;
                FrameworkApplication.ApplicationProperties.IsAnnoucementToastsEnabled = this.AnnouncementsShowToasts;
            }

            if (this.NotificationPlaySound != _notificationPlaySoundOriginalValue)
            {
                frameworkOptionChanged = true;
                FrameworkApplication.NotificationPlaySound = this.NotificationPlaySound;
            }

            if (frameworkOptionChanged)
            {
                // Framework settings are saved separately from this add-in's settings and publish
                // no event.
                ArcGIS.Desktop.Framework.Properties.Settings.Default.Save();
            }

            if (commit)
            {
                // There is one save and one event per Save call. The list can be empty, for
                // example when only the logging level or a warning flag changed.
                Properties.Settings.Default.Save();
                Drone2MapGeneralSettingsUpdatedEvent.Publish(resultsEvents);
            }
        }

        /// <summary>
        /// This is a display title derived from CustomElevationSource only in LoadOptions, and Save
        /// never writes it to settings.
        /// </summary>
        public string CustomElevationSourceName
        {
            get
            {
                return _customElevationSourceName;
            }
            set
            {
                base.SetProperty(ref _customElevationSourceName, value);
            }
        }

        private string _customElevationSourceName;
        private string _customElevationSource;

        /// <summary>
        /// customize by setting all followings for advanced mode.
        /// </summary>
        /// <value>If using web layer, it should be a url to the service. If using local raster file, it should be a file path string to the file. If using portal item, it should be json string. e.g. { "isPortalItem": true, "itemID": "2b54965d9bcc4f8294bf47cab03f462c", "portalUrl": "https://www.arcgis.com" }</value>
        public string CustomElevationSource
        {
            get
            {
                return _customElevationSource;
            }
            // Setting the source does not refresh CustomElevationSourceName. Save writes the
            // source to settings whenever it differs from the stored string.
            set
            {
                base.SetProperty(ref _customElevationSource, value);
            }
        }

        /// <summary>
        /// OrgDefault is the starting mode, so a basemap setting that fails to parse in LoadOptions
        /// leaves it in effect.
        /// </summary>
        private DefaultBasemapMode _defaultBasemapMode = DefaultBasemapMode.OrgDefault;

        public DefaultBasemapMode DefaultBasemapMode
        {
            get
            {
                return _defaultBasemapMode;
            }
            set
            {
                base.SetProperty(ref _defaultBasemapMode, value);
            }
        }

        private PortalItem _selectedBaseMap;

        /// <summary>
        /// Save reads only this item's ItemID, and only when the mode is not OrgDefault.
        /// LoadOptions does not set it.
        /// </summary>
        public PortalItem SelectedBasemap
        {
            get
            {
                return _selectedBaseMap;
            }
            set
            {
                base.SetProperty(ref _selectedBaseMap, value);
            }
        }

        /// <summary>
        /// This is read once, when the instance is built. LoadOptions scales the stored fraction by
        /// it, and Save divides by it.
        /// </summary>
        private readonly int _maxCpUs = Drone2MapProcessingService.Instance.SystemProcessors;

        /// <summary>
        /// This stays 1 until LoadOptions sets it from the stored fraction.
        /// </summary>
        private int _resourcesCPUs = 1;

        public int ResourcesCPUs
        {
            get { return _resourcesCPUs; }
            set { SetProperty(ref _resourcesCPUs, value); }
        }

        public int MaxCPUs
        {
            get { return _maxCpUs; }
        }

        private bool _showFlightAltitudeAccuracyWarning;
        public bool ShowFlightAltitudeAccuracyWarning
        {
            get { return _showFlightAltitudeAccuracyWarning; }
            set { SetProperty(ref _showFlightAltitudeAccuracyWarning, value); }
        }

        private bool _showNoProductsSelectedWarning;
        public bool ShowNoProductsSelectedWarning
        {
            get { return _showNoProductsSelectedWarning; }
            set { SetProperty(ref _showNoProductsSelectedWarning, value); }
        }

        private bool _mergeTrueOrthoTiles;
        public bool MergeTrueOrthoTiles
        {
            get { return _mergeTrueOrthoTiles; }
            set
            {
                SetProperty(ref _mergeTrueOrthoTiles, value);
                // Turning merge off clears the delete field directly rather than through its
                // setter. The notification below runs on every set, so the view re-reads the
                // delete flag in both directions.
                if (value == false)
                    _deleteTrueOrthoTiles = false;

                NotifyPropertyChanged(nameof(DeleteTrueOrthoTiles));
            }
        }

        private bool _deleteTrueOrthoTiles;
        public bool DeleteTrueOrthoTiles
        {
            get { return _deleteTrueOrthoTiles; }
            set
            {
                // Delete can be turned on only while merge is on. A rejected true returns without
                // any notification, while false always goes through.
                if (!_mergeTrueOrthoTiles && value)
                    return;

                SetProperty(ref _deleteTrueOrthoTiles, value);
            }
        }

        private bool _mergeDsmTiles;
        public bool MergeDsmTiles
        {
            get { return _mergeDsmTiles; }
            set
            {
                SetProperty(ref _mergeDsmTiles, value);
                // DSM tiles follow the same rule as true ortho tiles: turning merge off also
                // clears delete.
                if (value == false)
                    _deleteDsmTiles = false;

                NotifyPropertyChanged(nameof(DeleteDsmTiles));
            }
        }

        private bool _deleteDsmTiles;
        public bool DeleteDsmTiles
        {
            get { return _deleteDsmTiles; }
            set
            {
                // A request to turn on DSM tile deletion is ignored while DSM merging is off.
                if (!_mergeDsmTiles && value)
                    return;

                SetProperty(ref _deleteDsmTiles, value);
            }
        }

        private string _defaultLocalCatalogPath;
        public string DefaultLocalCatalogPath
        {
            get { return _defaultLocalCatalogPath; }
            set 
            { 
                SetProperty(ref _defaultLocalCatalogPath, value);
                // Only a null or empty path clears auto-add. A whitespace-only path does not, and
                // the property setter is used so the view is notified.
                if (_autoAddLayersToLocalCatalog && string.IsNullOrEmpty(value))
                {
                    AutoAddLayersToLocalCatalog = false;
                }
            }
        }

        private string _defaultWebCatalogPath;
        public string DefaultWebCatalogPath
        {
            get { return _defaultWebCatalogPath; }
            set 
            { 
                SetProperty(ref _defaultWebCatalogPath, value);
                if (_autoAddLayersToWebCatalog && string.IsNullOrEmpty(value))
                {
                    AutoAddLayersToWebCatalog = false;
                }
            }
        }

        private bool _autoAddLayersToLocalCatalog;
        public bool AutoAddLayersToLocalCatalog
        {
            // Nothing here blocks turning auto-add on while the path is empty. Only the path
            // setter enforces that pairing.
            get { return _autoAddLayersToLocalCatalog; }
            set { SetProperty(ref _autoAddLayersToLocalCatalog, value); }
        }

        private bool _autoAddLayersToWebCatalog;
        public bool AutoAddLayersToWebCatalog
        {
            get { return _autoAddLayersToWebCatalog; }
            set { SetProperty(ref _autoAddLayersToWebCatalog, value); }
        }

        private string _defaultCatalogDatasetSharedStorageFolder;
        public string DefaultCatalogDatasetSharedStorageFolder
        {
            get { return _defaultCatalogDatasetSharedStorageFolder; }
            set { SetProperty(ref _defaultCatalogDatasetSharedStorageFolder, value); }
        }
        #endregion
    }
}
