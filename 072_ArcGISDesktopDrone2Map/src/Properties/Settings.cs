/*
 * Exposes the application's per-user options as typed properties over the ApplicationSettingsBase
 * store. Each getter casts the stored value, and each setter writes it back under the property's
 * own name. Default gives one shared synchronized instance. Each DefaultSettingValue string is
 * converted to its property's type when no user value has been saved.
 */
using System.Configuration;

namespace ArcGIS.Desktop.Drone2Map.Properties
{
    /// <summary>
    /// The user settings of the application (stored per user by the settings provider).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access to its settings is serialized across
        /// threads; callers reach it through Default.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The key is the property's nameof, so renaming a property changes its stored key, and a
        /// value saved under the old name is no longer read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoAddLayersToLocalCatalogDataset
        {
            // The cast must match the declared type; here the default "False" becomes false.
            get => (bool)this[nameof(AutoAddLayersToLocalCatalogDataset)];
            set => this[nameof(AutoAddLayersToLocalCatalogDataset)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoAddLayersToWebCatalogDataset
        {
            get => (bool)this[nameof(AutoAddLayersToWebCatalogDataset)];
            set => this[nameof(AutoAddLayersToWebCatalogDataset)] = value;
        }

        /// <summary>
        /// Like the other string settings, it defaults to an empty string rather than null, so the
        /// string cast of the default succeeds.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CatalogDatasetSharedStorageFolder
        {
            get => (string)this[nameof(CatalogDatasetSharedStorageFolder)];
            set => this[nameof(CatalogDatasetSharedStorageFolder)] = value;
        }

        /// <summary>
        /// "0.02" is converted to a double. The XY and Z accuracies share this default but are
        /// stored and changed separately.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.02")]
        public double ControlXYAccuracy
        {
            get => (double)this[nameof(ControlXYAccuracy)];
            set => this[nameof(ControlXYAccuracy)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.02")]
        public double ControlZAccuracy
        {
            get => (double)this[nameof(ControlZAccuracy)];
            set => this[nameof(ControlZAccuracy)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CustomElevationSource
        {
            get => (string)this[nameof(CustomElevationSource)];
            set => this[nameof(CustomElevationSource)] = value;
        }

        /// <summary>
        /// CustomTemplate and ProjectTemplate are separate settings, both empty by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CustomTemplate
        {
            get => (string)this[nameof(CustomTemplate)];
            set => this[nameof(CustomTemplate)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultBasemap
        {
            get => (string)this[nameof(DefaultBasemap)];
            set => this[nameof(DefaultBasemap)] = value;
        }

        /// <summary>
        /// The local and web catalog dataset paths are kept apart, and each has its own auto-add
        /// flag above, both off by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultLocalCatalogDatasetPath
        {
            get => (string)this[nameof(DefaultLocalCatalogDatasetPath)];
            set => this[nameof(DefaultLocalCatalogDatasetPath)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultSharingTags
        {
            get => (string)this[nameof(DefaultSharingTags)];
            set => this[nameof(DefaultSharingTags)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultWebCatalogDatasetPath
        {
            get => (string)this[nameof(DefaultWebCatalogDatasetPath)];
            set => this[nameof(DefaultWebCatalogDatasetPath)] = value;
        }

        /// <summary>
        /// The merge and delete flags for DSM and true ortho tiles are four independent settings:
        /// merging defaults to true and deleting to false.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DeleteDsmTiles
        {
            get => (bool)this[nameof(DeleteDsmTiles)];
            set => this[nameof(DeleteDsmTiles)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DeleteTrueOrthoTiles
        {
            get => (bool)this[nameof(DeleteTrueOrthoTiles)];
            set => this[nameof(DeleteTrueOrthoTiles)] = value;
        }

        /// <summary>
        /// The logging level is stored as text, with "INFO" as the default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("INFO")]
        public string LoggingLevel
        {
            get => (string)this[nameof(LoggingLevel)];
            set => this[nameof(LoggingLevel)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool MergeDsmTiles
        {
            get => (bool)this[nameof(MergeDsmTiles)];
            set => this[nameof(MergeDsmTiles)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool MergeTrueOrthoTiles
        {
            get => (bool)this[nameof(MergeTrueOrthoTiles)];
            set => this[nameof(MergeTrueOrthoTiles)] = value;
        }

        /// <summary>
        /// Batch projects and ordinary projects each remember their own folder.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string NewBatchProjectFolder
        {
            get => (string)this[nameof(NewBatchProjectFolder)];
            set => this[nameof(NewBatchProjectFolder)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string NewProjectFolder
        {
            get => (string)this[nameof(NewProjectFolder)];
            set => this[nameof(NewProjectFolder)] = value;
        }

        /// <summary>
        /// The project and source image coordinate systems are stored as separate strings, both
        /// empty by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProjectCoordinateSystem
        {
            get => (string)this[nameof(ProjectCoordinateSystem)];
            set => this[nameof(ProjectCoordinateSystem)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProjectTemplate
        {
            get => (string)this[nameof(ProjectTemplate)];
            set => this[nameof(ProjectTemplate)] = value;
        }

        /// <summary>
        /// Declared double with the default 1, so the getter unboxes a double.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double ResourceCPUPercentage
        {
            get => (double)this[nameof(ResourceCPUPercentage)];
            set => this[nameof(ResourceCPUPercentage)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowFlightAltitudeAccuracyWarning
        {
            get => (bool)this[nameof(ShowFlightAltitudeAccuracyWarning)];
            set => this[nameof(ShowFlightAltitudeAccuracyWarning)] = value;
        }

        /// <summary>
        /// Both warning flags default to true.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowNoProductsWarning
        {
            get => (bool)this[nameof(ShowNoProductsWarning)];
            set => this[nameof(ShowNoProductsWarning)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SourceImageCoordinateSystem
        {
            get => (string)this[nameof(SourceImageCoordinateSystem)];
            set => this[nameof(SourceImageCoordinateSystem)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SourceImageLocation
        {
            get => (string)this[nameof(SourceImageLocation)];
            set => this[nameof(SourceImageLocation)] = value;
        }

        /// <summary>
        /// Declared long; the default "200" is converted to 200 and the getter unboxes it as a
        /// long.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public long TemperatureUnit
        {
            get => (long)this[nameof(TemperatureUnit)];
            set => this[nameof(TemperatureUnit)] = value;
        }
    }
}
