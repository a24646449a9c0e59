/*
 * Backs the Drone2Map general options property page, which lets a user edit the shared `Options`
 * object and a few application-wide settings, then write them out. `InitializeAsync` builds the
 * relay commands and fills the basemap list from the active portal; each command either edits
 * `Options` directly or opens a dialog and stores the chosen path or item. Usage-program,
 * error-report, region, help and edit-toolbar choices are held in private fields, each paired with
 * a modified flag. `CommitAsync` writes only the flagged values before the base commit.
 * `Uninitialize` disconnects and nulls every command, so commands exist only between those two
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ServiceContracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Camera;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using log4net;
using Newtonsoft.Json;
using EUEIResources = ArcGIS.Desktop.Drone2Map.Properties.EUEIResources;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
    /// <summary>
    /// Editable values live in the base page's `Options`; the fields below cache registry-backed
    /// settings until `CommitAsync` decides which ones to write.
    /// </summary>
    internal class GeneralOptionsViewModel : PropertyPageBase<GeneralOptions>
    {
        #region Variables

        private bool _isEueiCheckboxEnabled;
        private bool _isErrorReportCheckboxEnabled;
        /// <summary>
        /// Both check states are read from the registry when the page object is built, so they show
        /// the stored values until the user toggles them.
        /// </summary>
        private bool _isEueiChecked = FrameworkApplication.RegSettings.IsEueiEnabled;
        private bool _isErrorReportChecked = FrameworkApplication.RegSettings.IsErrorReportEnabled;
        /// <summary>
        /// Set only by the `IsEueiChecked` setter; without it `CommitAsync` leaves the registry
        /// value alone even if the stored and cached values differ.
        /// </summary>
        private bool _isEueiModified;
        /// <summary>
        /// A default pair (null key and value) means no region has been resolved yet; the
        /// `SelectedRegion` getter fills it lazily.
        /// </summary>
        private KeyValuePair<string, string> _region;
        /// <summary>
        /// Raised by the region, usage-program and error-report setters, and by the region getter
        /// when the user's stored region is invalid; `CommitAsync` writes the region only when this
        /// is set and a key exists.
        /// </summary>
        private bool _regionChanged;
        /// <summary>
        /// True when the administrator's registry region is valid, which disables the region choice
        /// and selects its tooltip.
        /// </summary>
        private bool _isEueiRegionByAdmin;
        private string _eueiRegion;
        private bool _isEueiLocked;
        private bool _isErrorReportLocked;
        private bool _isErrorReportModified;
        private bool _isHelpModified;
        private bool _isEditToolbarModified;
        /// <summary>
        /// Drives the busy state shown while a chosen elevation source is being validated.
        /// </summary>
        private bool _isReadingElevationSource;
        private ObservableCollection<PortalItem> _basemaps;
        /// <summary>
        /// Null until `UseLocalHelp` is first read, when it is loaded from `HelpUtils`.
        /// </summary>
        private bool? _useLocalHelp;
        private bool _areHelpSettingsEnabled = true;
        /// <summary>
        /// Null means the user has made no choice, and `ShowEditTool` then reports the live toolbar
        /// state.
        /// </summary>
        private bool? _showEditToolbar;

        #endregion

        public string UserInterfaceNotifications => Internal.Core.Properties.Resources.UserInterfaceNotifications;
        public string UserInterfaceNotificationsPlaySound => Internal.Core.Properties.Resources.UserInterfaceNotificationsPlaySound;
        public string UserInterfaceNotificationsPlaySoundTooltip => Internal.Core.Properties.Resources.UserInterfaceNotificationsPlaySoundTooltip;
        public string UserInterfaceAnnouncementsCheckOnStartup => Internal.Core.Properties.Resources.UserInterfaceAnnouncementsCheckOnStartup;
        public string UserInterfaceAnnouncementsCheckOnStartupTooltip => Internal.Core.Properties.Resources.UserInterfaceAnnouncementsCheckOnStartupTooltip;
        public string AdminLockTip => Internal.Core.Properties.Resources.AdminLockTip;
        public string UserInterfaceAnnouncementsShowToasts => Internal.Core.Properties.Resources.UserInterfaceAnnouncementsShowToasts;
        /// <summary>
        /// Each read builds a new command that can always execute.
        /// </summary>
        public ICommand HelpCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    FrameworkApplication.ShowHelpTopic("120001709");
                }, () => true, true, true);
            }
        }
        /// <summary>
        /// Each read builds a new command for the error-report help topic.
        /// </summary>
        public ICommand ErrorReportHelpCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    FrameworkApplication.ShowHelpTopic("120005074");
                }, false);
            }
        }
        /// <summary>
        /// These commands stay null until `InitializeAsync` creates them and are nulled again in
        /// `Uninitialize`, so a binding evaluated outside that window sees null.
        /// </summary>
        public RelayCommand ExportCameraDatabaseCommand { get; private set; }
        public RelayCommand ImportCameraDatabaseCommand { get; private set; }
        public RelayCommand DeleteCameraDatabaseCommand { get; private set; }
        public RelayCommand ResetDrone2MapSettingsToDefaultCommand { get; private set; }
        public RelayCommand ResetSharingTagsToDefaultCommand { get; private set; }
        public string CurrentTag { get; set; } = string.Empty;
        public RelayCommand CustomElevationSourceCommand { get; private set; }
        public RelayCommand ClearCustomElevationSourceCommand { get; private set; }
        public RelayCommand ClearDefaultLocalCatalogCommand { get; private set; }
        public RelayCommand ClearDefaultWebCatalogCommand { get; private set; }
        public RelayCommand ClearSharedStorageFolderCommand { get; private set; }
        public RelayCommand BrowseToLocalGDBCommand { get; private set; }
        public RelayCommand CreateNewLocalCatalogCommand { get; private set; }
        public RelayCommand BrowseToWebGDBCommand { get; private set; }
        public RelayCommand CreateNewWebCatalogCommand { get; private set; }
        public RelayCommand BrowseToSharedStorageFolderCommand { get; private set; }
        /// <summary>
        /// Constructor -- simply override any of the properties and all changes will be tracked properly.
        /// </summary>
        internal GeneralOptionsViewModel()
        {
            // Only an administrator region that passes the framework's validity check counts as
            // admin-set.
            _isEueiRegionByAdmin = FrameworkApplication.IsEueiRegionValid(FrameworkApplication.RegSettings.EueiRegionByAdmin);
            _eueiRegion = FrameworkApplication.EueiRegion;
            _isEueiLocked = FrameworkApplication.RegSettings.IsEueiLocked;
            _isErrorReportLocked = FrameworkApplication.RegSettings.IsErrorReportLocked;
        }

        /// <summary>
        /// Read from the service on every access rather than cached.
        /// </summary>
        public bool IsAdvancedLicense => Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed;

        /// <summary>
        /// Called to initialize the property page -- note that even if this page is never activated, it is still required
        /// to fully commit changes since it is one of the pages that the user sees.
        ///
        /// This is called after the info is initialized so you can get the current values from the Current object.
        /// </summary>
        protected internal override async Task InitializeAsync()
        {
            // Any exception is logged and swallowed, so commands created after the failing step
            // stay null and the basemap list may be empty or partly filled.
            try
            {
                await base.InitializeAsync();
                ExportCameraDatabaseCommand = new RelayCommand(() => UserCameraDatabase.Instance.BrowseToExportCameraDatabase(), true);
                ImportCameraDatabaseCommand = new RelayCommand(() =>
                {
                    UserCameraDatabase.Instance.BrowseImportCameraDatabase();
                    // After an import the camera editor dock pane is closed, so it is not left
                    // open over the replaced database.
                    UIUtils.CloseDockPane("esri_drone2map_cameraEditorDockPane");
                }, true);
                DeleteCameraDatabaseCommand = new RelayCommand(() =>
                {
                    UserCameraDatabase.Instance.DeleteCameraDatabase();
                    // Closed after a delete for the same reason as after an import.
                    UIUtils.CloseDockPane("esri_drone2map_cameraEditorDockPane");
                }, true);
                ResetDrone2MapSettingsToDefaultCommand = new RelayCommand(() =>
                {
                    // Nothing is reset unless the user answers Yes to the warning.
                    var result = UIUtils.ShowMessageBox(Messages.ResetAllDrone2MapSettingsToDefaultQuestion, Strings.ResetToDefaults, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.Yes)
                    {
                        Drone2MapModule.Instance.ClearApplicationDefaults();
                        // Drone2Map defaults are cleared first, and then the ArcGIS editing
                        // toolbar setting, which lies outside them, is reset separately.
                        ResetNonDrone2MapGeneralSetting();
                    }
                }, true);
                ResetSharingTagsToDefaultCommand = new RelayCommand(() =>
                {
                    // Only the sharing tags in `Options` are reset; no confirmation is shown.
                    Options.SetSharingTagsToDefaults();
                }, true);

                CustomElevationSourceCommand = new RelayCommand(
                    () => Drone2MapModule.NonAwaitCall(CustomElevationSourceAsync), true);
                ClearCustomElevationSourceCommand = new RelayCommand(() => ClearCustomElevationSource(),
                    () => !string.IsNullOrWhiteSpace(Options?.CustomElevationSource),  true, true);

                // Enabled only while a default local catalog path is set; the argument passed to
                // the command is ignored.
                ClearDefaultLocalCatalogCommand = new RelayCommand(args => ClearLocalCatalog(),
                    () => !string.IsNullOrWhiteSpace(Options?.DefaultLocalCatalogPath), true, true);
                ClearDefaultWebCatalogCommand = new RelayCommand(args => ClearWebCatalog(),
                    () => !string.IsNullOrWhiteSpace(Options?.DefaultWebCatalogPath), true, true);
                // The returned task is discarded, so the browse runs on after the command returns.
                BrowseToLocalGDBCommand = new RelayCommand(() => BrowseToLocalCatalogAsync(), true);
                CreateNewLocalCatalogCommand = new RelayCommand(() => CreateNewLocalCatalogAsync(), true);
                BrowseToWebGDBCommand = new RelayCommand(BrowseToWebCatalog, true);
                CreateNewWebCatalogCommand = new RelayCommand(() => CreateNewWebCatalogAsync(), true);
                BrowseToSharedStorageFolderCommand = new RelayCommand(BrowseToSharedStorageFolder, true);
                ClearSharedStorageFolderCommand = new RelayCommand(() => ClearSharedStorageFolder(),
                    () => !string.IsNullOrWhiteSpace(Options?.DefaultCatalogDatasetSharedStorageFolder), true, true);
                // Basemaps are loaded last, after every command exists, because this step awaits
                // the portal.
                await SetupBasemapDataAsync();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(GeneralOptionsViewModel), nameof(InitializeAsync),
                    ApplicationLoggerType.Main);
            }
        }

        /// <summary>
        /// Sets both the live editing module and the page property, so the page shows true and a
        /// later commit writes true instead of an earlier pending choice.
        /// </summary>
        private void ResetNonDrone2MapGeneralSetting()
        {
            //Reset ArcGIS editing toolbar
            Drone2MapModule.EditingInternal.ShowToolbar = true;
            ShowEditTool = true;
        }

        /// <summary>
        /// Called to commit changes to the property page
        ///
        /// Only commit the changes that are tracked (showing * in the label).
        /// Some pages provide a single button (in which case nothing is tracked, so just commit the setting).
        /// </summary>
        protected internal override Task CommitAsync()
        {
            // The CPU share is stored per project, so it is written only when the current project
            // is an `IOMDroneProject`.
            var droneProject = Drone2MapModule.Instance.D2MService.CurrentD2MProject as IOMDroneProject;
            if (droneProject != null)
            {
                // Both start at 100, so if the first calculation throws they stay equal and no
                // project parameter is written.
                var resonderPercentage = 100;
                var resourceCPUPercentage = 100;
                try
                {
                    // Rounds the chosen CPU count up to a whole percentage of the maximum; for
                    // example 5 of 8 CPUs gives 62.5, which becomes 63.
                    resonderPercentage = (int)Math.Ceiling(((double)Options.ResourcesCPUs / Options.MaxCPUs) * 100);
                    // The saved setting holds a fraction, so 0.75 becomes 75 for the comparison.
                    resourceCPUPercentage = (int)Math.Ceiling(Settings.Default.ResourceCPUPercentage * 100);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(GeneralOptionsViewModel), nameof(CommitAsync),
                        ApplicationLoggerType.Main);
                }

                // The project parameter is written only when the percentage differs from the saved
                // one, and it is stored as a fraction, so 63 is written as 0.63.
                if (resourceCPUPercentage != resonderPercentage)
                {
                    droneProject.SetAdvancedProjectParameter(AdvancedProjectParametersEnum.ResourcesCpuPercent, resonderPercentage / 100.0, true);
                }
            }


            if (_isEueiModified)
            {
                FrameworkApplication.RegSettings.IsEueiEnabled = _isEueiChecked;
            }

            if (_isErrorReportModified)
            {
                FrameworkApplication.RegSettings.IsErrorReportEnabled = _isErrorReportChecked;
            }

            // A null key means no region could be matched, and the stored region is then left as
            // it was.
            if (_regionChanged && _region.Key != null)
            {
                FrameworkApplication.EueiRegion = _region.Key;
            }

            if (_isHelpModified)
            {
                // The nullable choice is written as 1 for local help and 0 for online help, after
                // which the framework rereads its settings so the change takes effect.
                HelpUtils.WriteHelpKey(Convert.ToInt32(_useLocalHelp));
                FrameworkApplication.RereadSettings();
            }

            // Written only after the user changed the value, so the live toolbar state is not
            // overwritten by a value it already has.
            if (_isEditToolbarModified && _showEditToolbar.HasValue)
            {
                Drone2MapModule.EditingInternal.ShowToolbar = _showEditToolbar.Value;
            }

            // The base commit persists the shared `Options` object after the settings above have
            // been written.
            return base.CommitAsync();
        }

        private async Task SetupBasemapDataAsync()
        {
            // `??=` keeps the same collection and read-only wrapper across reinitialization, so
            // existing bindings stay attached.
            _basemaps ??= new ObservableCollection<PortalItem>();
            Basemaps ??= new ReadOnlyObservableCollection<PortalItem>(_basemaps);
            var portal = ArcGISPortalManager.Current.GetActivePortal();
            if (portal == null)
            {
                // With no active portal the list stays empty and no basemap is selected, not even
                // the fallback below.
                return;
            }
            var items = await portal.GetBasemapsAsync();
            // Portal items are appended; because `Uninitialize` clears the collection, a later
            // initialization does not duplicate entries.
            _basemaps.AddRange(items);

            if (Options.DefaultBasemapMode == DefaultBasemapMode.Custom)
            {
                try
                {
                    // In custom mode the saved setting is JSON naming a portal item ID; the
                    // matching item is selected, and if none matches the selection becomes null
                    // and the fallback below applies.
                    var bMapSetting = JsonConvert.DeserializeObject<BasemapSetting>(Settings.Default.DefaultBasemap);
                    if (bMapSetting != null)
                    {
                        Options.SelectedBasemap = _basemaps.FirstOrDefault(x => x.ItemID == bMapSetting.CustomBasemapItemId);
                    }
                }
                catch
                {
                    //It's okay if this fails - this just is what lets us keep the user at
                    //where they were from when Settings got persisted.
                }
            }
            // Falls back to the first basemap; an empty list leaves the selection null.
            if (Options.SelectedBasemap == null)
            {
                Options.SelectedBasemap = _basemaps.FirstOrDefault();
            }
        }

        private async Task CustomElevationSourceAsync()
        {
            // The dialog allows one open-mode selection filtered to elevation-source items.
            BrowseEnvironment browseEnvironment = new BrowseEnvironment($@"esri_browseDialogFilters_composite_elevationSource")
            {
                Title = Strings.ChooseSource,
                IsSaveMode = false,
                IsMultipleSelect = false,
                SaveLocation = false
            };

            // display the dialog
            BrowseDialog.ShowDialog(browseEnvironment);
            var browseItem = browseEnvironment.SelectedItems?.FirstOrDefault();
            // The selection is read before the environment is uninitialized.
            browseEnvironment.Uninitialize();
            // A cancelled dialog, or an item without info, ends the method before the busy flag is
            // raised.
            if (browseItem?.ItemInfoValue == null) return; // no browse item or no info value to get a data connection from

            try
            {
                // Raised before the awaited work so the page shows it is busy during validation.
                IsReadingElevationSource = true;
                var dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(browseItem.ItemInfoValue);
                if (!string.IsNullOrWhiteSpace(dataConnectionXML))
                {
                    // Ensure it's a valid elevation source
                    var isValidlayer = await QueuedTask.Run(() =>
                        ElevationSurfaceLayerUtil.IsDataConnectionValidElevationSource(
                            dataConnectionXML, string.Empty));

                    if (isValidlayer)
                    {
                        var itemInfoValue = browseItem.ItemInfoValue;
                        var itemInfoSerialized =
                            ItemInfoHelper.ItemInfoService.SerializeItemInfo(ref itemInfoValue);
                        // Both name and serialized item are stored only when serialization
                        // produced text; otherwise nothing changes and the `finally` block clears
                        // the busy flag.
                        if (!string.IsNullOrWhiteSpace(itemInfoSerialized))
                        {
                            Options.CustomElevationSourceName = browseItem.Title;
                            Options.CustomElevationSource = itemInfoSerialized;
                            IsReadingElevationSource = false;
                        }
                    }
                    else
                    {
                        IsReadingElevationSource = false;
                        // An item that is not a valid elevation source is rejected with an error
                        // box, and `Options` keeps its previous source.
                        UIUtils.ShowMessageBox(Messages.SelectedItemCannotBeUsedAsAnElevationSource,
                            Strings.ElevationSource, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the connection or validating it is logged and reported
                // with the same message as an invalid source.
                IsReadingElevationSource = false;
                Drone2MapLogger.Error(ex, nameof(GeneralOptionsViewModel), nameof(CustomElevationSourceAsync),
                    ApplicationLoggerType.Main);
                UIUtils.ShowMessageBox(Messages.SelectedItemCannotBeUsedAsAnElevationSource, Strings.ElevationSource,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Clears the busy flag on every path left open above, such as a blank connection
                // string or an empty serialization.
                if (_isReadingElevationSource)
                {
                    IsReadingElevationSource = false;
                }
            }
        }

        /// <summary>
        /// The source becomes empty and the name null; nothing happens when `Options` is null.
        /// </summary>
        private void ClearCustomElevationSource()
        {
            if (Options != null)
            {
                Options.CustomElevationSource = string.Empty;
                Options.CustomElevationSourceName = null;
            }
        }

        private void ClearLocalCatalog()
        {
            if (Options != null)
            {
                Options.DefaultLocalCatalogPath = string.Empty;
            }
        }

        private void ClearWebCatalog()
        {
            if (Options != null)
            {
                Options.DefaultWebCatalogPath = string.Empty;
            }
        }

        private void ClearSharedStorageFolder()
        {
            if (Options != null)
            {
                Options.DefaultCatalogDatasetSharedStorageFolder = string.Empty;
            }
        }

        private async Task BrowseToLocalCatalogAsync()
        {
            // A cancelled browse returns an empty path, which leaves the options unchanged.
            var path = FileUtils.Instance.Browse("esri_browseDialogFilters_catalogdataset", CatalogDatasetStrings.BrowseToGDB, "");
            if (Options != null && !string.IsNullOrEmpty(path))
            {
                var catalog = new CatalogDataset(path);
                // The catalog must be initialized before its `CatalogType` is known, and
                // `SetDefaultCatalog` checks that type.
                await catalog.InitializeAsync();
                SetDefaultCatalog(catalog, CatalogDatasetTypeEnum.Local);
            }
        }

        private async Task CreateNewLocalCatalogAsync()
        {
            //Dont show warning here for new catalog but after validation
            var path = CatalogDatasetService.Instance.CreateCatalogDataset(CatalogDatasetTypeEnum.Local, false);
            // An empty path means no catalog was created, so the default stays as it was.
            if (!string.IsNullOrEmpty(path))
            {
                var catalog = new CatalogDataset(path);
                await catalog.InitializeAsync();
                SetDefaultCatalog(catalog, CatalogDatasetTypeEnum.Local);
            }
        }

        private void CreateNewLocalCatalogCallback(CatalogDataset catalog)
        {
            SetDefaultCatalog(catalog, CatalogDatasetTypeEnum.Local);
        }

        /// <summary>
        /// Same flow as the local browse, except the catalog must turn out to be a web catalog.
        /// </summary>
        private async void BrowseToWebCatalog()
        {
            var path = FileUtils.Instance.Browse("esri_browseDialogFilters_catalogdataset", CatalogDatasetStrings.BrowseToGDB, "");
            if (Options != null && !string.IsNullOrEmpty(path))
            {
                var catalog = new CatalogDataset(path);
                await catalog.InitializeAsync();
                SetDefaultCatalog(catalog, CatalogDatasetTypeEnum.Web);
            }
        }
        private async Task CreateNewWebCatalogAsync()
        {
            //Dont show warning here for new catalog but after validation
            var path = CatalogDatasetService.Instance.CreateCatalogDataset(CatalogDatasetTypeEnum.Web, false);
            if (!string.IsNullOrEmpty(path))
            {
                var catalog = new CatalogDataset(path);
                await catalog.InitializeAsync();
                SetDefaultCatalog(catalog, CatalogDatasetTypeEnum.Web);
            }
        }

        private void CreateNewWebCatalogCallback(CatalogDataset catalog)
        {
            SetDefaultCatalog(catalog, CatalogDatasetTypeEnum.Web);
        }

        private void BrowseToSharedStorageFolder()
        {
            // The chosen folder is stored as given; nothing checks its contents.
            var path = FileUtils.Instance.Browse("esri_browseDialogFilters_folders", CatalogDatasetStrings.BrowseToSharedStorageFolder, "");
            if (Options != null && !string.IsNullOrEmpty(path))
            {
                Options.DefaultCatalogDatasetSharedStorageFolder = path;
            }
        }

        /// <summary>
        /// Accepts the catalog only when its actual type matches the requested slot; for example,
        /// browsing to a web catalog for the local slot shows an error naming Web, and the path is
        /// not stored.
        /// </summary>
        private void SetDefaultCatalog(CatalogDataset catalog, CatalogDatasetTypeEnum type)
        {
            if (type == CatalogDatasetTypeEnum.Local)
            {
                if (catalog.CatalogType == CatalogDatasetTypeEnum.Local)
                {
                    Options.DefaultLocalCatalogPath = catalog.CatalogPath;
                }
                else
                {
                    UIUtils.ShowMessageBox($"{Strings.CannotImport} {CatalogDatasetStrings.Web} {Strings.Catalog}", CatalogDatasetStrings.DefaultLocalCatalog, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else if (type == CatalogDatasetTypeEnum.Web)
            {
                if (catalog.CatalogType == CatalogDatasetTypeEnum.Web)
                {
                    Options.DefaultWebCatalogPath = catalog.CatalogPath;
                }
                else
                {
                    UIUtils.ShowMessageBox($"{Strings.CannotImport} {CatalogDatasetStrings.Local} {Strings.Catalog}", CatalogDatasetStrings.DefaultWebCatalog, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        protected internal override void Uninitialize()
        {
            // The basemap collection is cleared but kept, so the read-only wrapper stays valid for
            // the next initialization.
            _basemaps?.Clear();
            // Each command is disconnected and then nulled, releasing its handlers before the page
            // goes away.
            ExportCameraDatabaseCommand?.Disconnect();
            ImportCameraDatabaseCommand?.Disconnect();
            DeleteCameraDatabaseCommand?.Disconnect();
            ResetSharingTagsToDefaultCommand?.Disconnect();
            ResetDrone2MapSettingsToDefaultCommand?.Disconnect();
            CustomElevationSourceCommand?.Disconnect();
            ClearCustomElevationSourceCommand?.Disconnect();
            ClearDefaultLocalCatalogCommand?.Disconnect();
            ClearDefaultWebCatalogCommand?.Disconnect();
            ClearSharedStorageFolderCommand?.Disconnect();
            BrowseToLocalGDBCommand?.Disconnect();
            CreateNewLocalCatalogCommand?.Disconnect();
            BrowseToWebGDBCommand?.Disconnect();
            CreateNewWebCatalogCommand?.Disconnect();
            BrowseToSharedStorageFolderCommand?.Disconnect();
            ExportCameraDatabaseCommand = null;
            ImportCameraDatabaseCommand = null;
            DeleteCameraDatabaseCommand = null;
            ResetSharingTagsToDefaultCommand = null;
            ResetDrone2MapSettingsToDefaultCommand = null;
            CustomElevationSourceCommand = null;
            ClearCustomElevationSourceCommand = null;
            ClearDefaultLocalCatalogCommand = null;
            ClearDefaultWebCatalogCommand = null;
            ClearSharedStorageFolderCommand = null;
            BrowseToLocalGDBCommand = null;
            CreateNewLocalCatalogCommand = null;
            BrowseToWebGDBCommand = null;
            CreateNewWebCatalogCommand = null;
            BrowseToSharedStorageFolderCommand = null;
            // The base cleanup runs last, after every command created by this page has been
            // released.
            base.Uninitialize();
        }

        public bool IsReadingElevationSource
        {
            get { return _isReadingElevationSource; }
            set
            {
                // `SetProperty` raises change notification so the busy indicator updates.
                SetProperty(ref _isReadingElevationSource, value, nameof(IsReadingElevationSource));
            }
        }

        /// <summary>
        /// Passed straight through from the logger, so the page offers whatever levels the logger
        /// defines.
        /// </summary>
        public IReadOnlyList<LoggingLevel> LoggingLevels => Drone2MapLogger.LoggingLevels;

        public ReadOnlyObservableCollection<PortalItem> Basemaps { get; private set; }

        /// <summary>
        /// Builds a new list on each read, with Celsius first and Fahrenheit second.
        /// </summary>
        public IReadOnlyList<string> TemperatureUnits => new List<string>()
        {
            Strings.Celsius,
            Strings.Fahrenheit
        };
        #region EUEI and Error Report properties

        /// <summary>
        /// Each read returns a new command for the usage-program help topic.
        /// </summary>
        public ICommand EueiHelpCmd => new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002447"), false);

        /// <summary>
        /// Reads the flag cached by the `IsEueiEnabled` getter, so it reflects the lock only after
        /// that getter has run; before that the flag is false and the blocked message shows.
        /// </summary>
        public string EueiTooltip => _isEueiCheckboxEnabled ? null : Internal.Core.Properties.Resources.EueiBlockedByAdmin;

        public bool IsEueiEnabled
        {
            get
            {
                // The getter also refreshes the cached flag that the tooltip depends on.
                _isEueiCheckboxEnabled = !_isEueiLocked;
                return _isEueiCheckboxEnabled;
            }
        }

        public bool IsErrorReportEnabled
        {
            get
            {
                // Refreshes the cached flag used by `ErrorReportTooltip` in the same way.
                _isErrorReportCheckboxEnabled = !_isErrorReportLocked;
                return _isErrorReportCheckboxEnabled;
            }
        }

        public bool IsErrorReportChecked
        {
            get { return _isErrorReportChecked; }
            set
            {
                // Toggling error reports also flags the region, so `CommitAsync` rewrites the
                // current region even when the user never touched it.
                IsModified = true;
                _regionChanged = true;
                _isErrorReportModified = true;
                _isErrorReportChecked = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(IsEueiRegionEnabled)));
            }
        }

        public bool IsEueiChecked
        {
            get { return _isEueiChecked; }
            set
            {
                // Mirrors the error-report setter: it marks the page, the region and this setting
                // as modified.
                IsModified = true;
                _regionChanged = true;
                _isEueiModified = true;
                _isEueiChecked = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(IsEueiRegionEnabled)));
            }
        }

        /// <summary>
        /// Read from the framework each time; keys are region identifiers matched against the
        /// stored region.
        /// </summary>
        public Dictionary<string, string> EueiRegions => FrameworkApplication.EueiRegions;

        public string ErrorReportTooltip => _isErrorReportCheckboxEnabled ? null : Internal.Core.Properties.Resources.ErrorReportBlockedByAdmin;

        /// <summary>
        /// Chooses one of four tooltips from the two flags, usage-program locked and region set by
        /// an administrator; when neither applies the region is editable.
        /// </summary>
        public string EueiRegionTooltip
        {
            get
            {
                var eueiRegionTooltip = "";
                if (!_isEueiLocked && !_isEueiRegionByAdmin)
                {
                    eueiRegionTooltip = EUEIResources.EueiRegionEnabledTooltip;
                }
                else if (_isEueiLocked && !_isEueiRegionByAdmin)
                {
                    eueiRegionTooltip = EUEIResources.EueiRegionForCrashDumpEnabledTooltip;
                }
                else if (_isEueiLocked && _isEueiRegionByAdmin)
                {
                    eueiRegionTooltip = EUEIResources.EueiRegionCrashDumpOnlyDisabledTooltip;
                }
                else if (!_isEueiLocked && _isEueiRegionByAdmin)
                {
                    eueiRegionTooltip = EUEIResources.EueiRegionDisabledTooltip;
                }

                return eueiRegionTooltip;
            }
        }

        public KeyValuePair<string, string> SelectedRegion
        {
            get
            {
                // The default pair is the marker for not yet resolved, so the lookup runs only
                // once per page unless a region is never found.
                if (_region.Equals(default(KeyValuePair<string, string>)))
                {
                    // Matches the current framework region by key without regard to case.
                    _region = EueiRegions.FirstOrDefault(x => String.Compare(x.Key, _eueiRegion, true) == 0);
                    if (_region.Key == null)
                    {
                        var defaultRegion = FrameworkApplication.DefaultEueiRegion;
                        // When the current region matches nothing, the framework default is used;
                        // if the user's own stored region is invalid, the default is also marked
                        // for saving on commit.
                        _region = EueiRegions.FirstOrDefault(x => String.Compare(x.Key, defaultRegion.ToString(), true) == 0);
                        if (!FrameworkApplication.IsEueiRegionValid(FrameworkApplication.RegSettings.EueiRegionByCurrentUser))
                        {
                            _regionChanged = true;
                            IsModified = true;
                        }
                    }
                }

                return _region;
            }
            set
            {
                // Marks the page modified even when the same region is chosen again.
                IsModified = true;
                _regionChanged = true;
                SetProperty(ref _region, value, nameof(SelectedRegion));
            }
        }

        public bool IsEueiRegionEnabled
        {
            get
            {
                // Disabled when an administrator set the region, or when both usage-program and
                // error reports are locked; for example, unlocked usage with a locked error report
                // leaves it enabled.
                var result = !_isEueiRegionByAdmin;
                if (result && _isEueiLocked && _isErrorReportLocked)
                {
                    result = false;
                }

                return result;
            }
        }
        #endregion

        #region Help Page
        public bool AreHelpSettingsEnabled
        {
            get { return _areHelpSettingsEnabled; }
            set
            {
                // Uses the expression-based overload, which derives the notified property name
                // from the lambda.
                SetProperty(ref _areHelpSettingsEnabled, value, () => AreHelpSettingsEnabled);
            }
        }

        /// <summary>
        /// Computed each read from `AreHelpSettingsEnabled`, which is refreshed only when local
        /// help is first loaded.
        /// </summary>
        public bool IsAdminLocked => !AreHelpSettingsEnabled;

        public bool UseOnlineHelp
        {
            get
            {
                // Defined as the inverse of local help, so setting it goes through `UseLocalHelp`
                // and marks help as modified.
                return !UseLocalHelp;
            }
            set
            {
                UseLocalHelp = !value;
            }
        }

        public bool UseLocalHelp
        {
            get
            {
                if (_useLocalHelp.HasValue)
                {
                    return _useLocalHelp.Value;
                }

                // The first read loads both the help mode and whether administrators allow
                // changing it.
                _useLocalHelp = HelpUtils.GetUseLocalHelp();
                AreHelpSettingsEnabled = HelpUtils.GetAreHelpSettingsEnabled();
                return _useLocalHelp.Value;
            }
            set
            {
                // No change notification is raised here, so `UseOnlineHelp` bindings do not
                // refresh from this setter.
                _useLocalHelp = value;
                _isHelpModified = true;
            }
        }

        public bool IsHelpInstalled
        {
            // Checked again on every read.
            get { return HelpUtils.IsLocalHelpInstalled(); }
        }
        #endregion

        #region Edit Toolbar Page
        /// <summary>
        /// Gets or sets the value that indicates if the edit toolbar is shown.
        /// </summary>
        public bool ShowEditTool
        {
            get
            {
                if (_showEditToolbar.HasValue)
                {
                    return _showEditToolbar.Value;
                }
                // With no pending choice, the current toolbar state from the editing module is
                // shown.
                return Drone2MapModule.EditingInternal.ShowToolbar;
            }
            set
            {
                // The first assignment always counts as a change because the field starts null,
                // even if it equals the live toolbar state.
                if (!_showEditToolbar.HasValue || _showEditToolbar.Value != value)
                {
                    SetProperty(ref _showEditToolbar, value, nameof(ShowEditTool));
                    _isEditToolbarModified = true;
                }
            }
        }
        #endregion
    }
}
