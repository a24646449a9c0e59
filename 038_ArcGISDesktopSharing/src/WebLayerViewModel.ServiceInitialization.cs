/*
 * Sets up the web-layer sharing view model for the kind of service being published: it chooses
 * defaults, fetches the service manifest and, when overwriting, checks and loads the existing
 * portal item. SetConfigService handles configuration of an already chosen service item by
 * dispatching on its item type. InitWebLayer is the main publishing path: it needs an active
 * sharing session, picks the federated server, runs the overwrite browse and
 * ValidateOverwriteItem, then calls InitWebLayerManifest, which picks a scene, map, SDS feature,
 * image or hosted feature branch. UpdateOverwriteItem runs after the manifest exists, because it
 * fills configuration properties from the overwritten item. The methods share the view model's
 * state (_overwriteItem, the manifests, _selectedFederatedServer and many service flags), and
 * helpers below adjust cache directories, CDW layer options and UI notifications.
 */
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Reset to false by InitWebLayer just before InitWebLayerManifest, and set to true there
        /// only when InitImageService fails; InitWebLayerManifest returns no value, so InitWebLayer
        /// reads this flag afterwards to learn whether to stop.
        /// </summary>
        private bool _webLayerManifestInitFailed;

        #region partial methods

        /// <summary>
        /// Configures the view model for the item in _configServiceItemVM, chosen by its ItemType.
        /// serviceType starts as FeatureServer and is replaced only by the branches whose init
        /// calls return or output one. The 3D tiles and video branches, and any unlisted item type,
        /// leave it as FeatureServer, so they never reach SetDefaultSyncOptions at the end.
        /// </summary>
        private async Task SetConfigService()
        {
            var serviceType = eSVCServiceType.FeatureServer;

            // Item details and the manifest path are set before the type dispatch, so every item
            // type gets them, including types that match no branch.
            SetItemDetails(_configServiceItemVM);
            Set_ManifestPath(_configServiceItemVM);

            // Web feature layers and table services take the same feature service defaults and the
            // same OGC loading.
            if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer ||
                _configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeTableService)
            {
                InitializeDefaultToFeatureService();
                serviceType = InitServiceTypeWebFeatureLayer(_configServiceItemVM);
                LoadFeatureServiceOGCService();
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeWebTileLayer)
            {
                InitializeDefaultHostedWebTileLayer();
                serviceType = InitServiceTypeWebTileLayer(_configServiceItemVM);
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
            {
                InitSceneServiceCheckBoxes();
                serviceType = InitServiceTypeWebSceneLayer(_configServiceItemVM);

                // Awaited before the tab check below, which reads SceneServiceByRef and
                // Is3DBuilding.
                await CheckSceneServiceTypeAsync();

                if (SceneServiceByRef && Is3DBuilding)
                {
                    // Tab index 1 is selected only for a referenced 3D building scene service; all
                    // other scene services keep the current tab.
                    SceneConfigTabIndex = 1;
                }
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
            {
                // LERC image defaults come first and elevation defaults follow after the service
                // type is read, so the elevation settings are applied last.
                InitializeDefaultToImageServiceLERC();// Elevation/LERC by default (same codes)
                InitServiceTypeElevationServiceLayer(_configServiceItemVM, out serviceType, out string serviceSubType);

                InitializeDefaultToElevationService(); // initialize a Elevation service

                SetCachingOption();

                CheckWebTileLayerMismatchSpatialRef();
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
            {
                // byRef comes from the item and decides the first argument of
                // InitializeDefaultToMIL.
                InitServiceItemTypeMapImageLayer(_configServiceItemVM, out serviceType, out bool byRef);

                InitializeDefaultToMIL(byRef, false);// MapImageLayer by default  
                LoadCustomSOE(false);
                // null is passed because this configuration path has no overwrite item value.
                await PopulateMapImageServiceConfigurationPropertiesAsync(null);

                InitialOGCProperties();
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemType3DTilesService)
            {
                await Init3DTileService();
            }
            else if (_configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeVideoService)
            {
                InitService(_configServiceItemVM);
            }

            // Sync defaults are only applied to map services.
            if (serviceType == eSVCServiceType.MapServer)
            {
                await SetDefaultSyncOptions();
            }
        }

        /// <summary>
        /// Prepares an image service, either a plain one or an elevation one when isLERC is true,
        /// and returns false to abort. That happens when there is no active session, when an
        /// overwrite check fails or the user declines, or when UpdateOverwriteItem rejects. The sub
        /// type is "ImageServiceLERC" for isLERC and "" otherwise, and it selects one of the two
        /// manifest branches below. For example, isLERC false gives "", so the plain image branch
        /// fetches an ImageServer manifest with the tile tiling scheme.
        /// </summary>
        private async Task<bool> InitImageService(bool isLERC, ItemInfoValue? overwriteServiceIvv)
        {
            if (SharingModule.GetActiveSharingSession() == null)
            {
                return false;
            }

            await SetImageServiceProps(isLERC);

            var serviceType = eSVCServiceType.ImageServer;

            //Image Service
            var serviceSubType = isLERC ? "ImageServiceLERC" : "";

            // A federated server is fetched only when none has been chosen yet, so one that was
            // already picked is kept.
            if (_selectedFederatedServer == null)
            {
                await SetSelectedFederatedServer(false, true);
            }

            ItemInfoValue? overwriteIIV = null;

            if (Overwrite)
            {
                // A true result from the portal version check stops the overwrite.
                if (CheckOverwritePortalVersion())
                {
                    return false;
                }

                // Overwriting needs the existing service's item value, because it supplies the
                // item details and the folder below.
                if (!overwriteServiceIvv.HasValue || overwriteServiceIvv == null)
                {
                    return false;
                }

                SetOverwritePortalURL();

                // Gives the overwrite item value and its folder name, both used by the validation
                // step.
                SetOverwriteImageServiceItemDetails(overwriteServiceIvv, out overwriteIIV, out string overFolder);

                if (!ShowLayerImageService)
                {
                    // Image Service may contain multiple layers, can't check here.
                    // For layer Image Service, it has special check to prevent registering same service under different types
                    if (!await ValidateOverwriteItem(overwriteIIV, serviceType, serviceSubType, overFolder))
                    {
                        return false;
                    }
                }
            }

            if (serviceType == eSVCServiceType.ImageServer && serviceSubType == "")
            {
                InitializeDefaultToImageService();
                var tilingScheme = await InitTileTilingScheme();

                // The server type is FullServer on a portal and ArcGISServer otherwise. The
                // connection ID comes from the overwritten item's _connectionID only when
                // overwriting on a portal, and from GetServerConnectionID in every other case.
                await GetManifest(eSVCServiceType.ImageServer, "", DockPaneVM.IsPortal ? esriSVCServerType.esriSVCServerType_FullServer : esriSVCServerType.esriSVCServerType_ArcGISServer,
                    DockPaneVM.IsPortal && Overwrite ? Convert.ToInt32(_overwriteItem._connectionID) : GetServerConnectionID(), tilingScheme);

                // Name tags and the base initialization need a manifest, but the by-reference
                // configuration below is filled whether or not one was returned.
                if (_imageManifest != null)
                {
                    InitImageServiceNameTags();

                    await PostBaseInitAsync();
                }

                await PopulateByRefImageServiceConfigurationPropertiesAsync(overwriteIIV);

                //Web Tile Layer tile schemes mismatch default spatial reference
                CheckWebTileLayerMismatchSpatialRef();
            }
            else if (serviceType == eSVCServiceType.ImageServer && serviceSubType == "ImageServiceLERC")
            {
                InitializeDefaultToImageServiceLERC();

                // Place Initial Tiling Scheme before manifests
                await InitialElevationTilingScheme();

                // Elevation uses the elevation tiling scheme field prepared just above, not the
                // tile scheme used by the plain image branch.
                await GetManifest(eSVCServiceType.ImageServer, serviceSubType, DockPaneVM.IsPortal ? esriSVCServerType.esriSVCServerType_FullServer : esriSVCServerType.esriSVCServerType_ArcGISServer, GetServerConnectionID(),
                    _initialElevationTilingScheme);// Elevation

                // Elevation defaults are applied only when an elevation manifest was returned; the
                // caching option and spatial reference check run either way.
                if (_elevationManifest != null)
                {
                    InitializeDefaultToElevationService();
                }

                SetCachingOption();

                //Web Tile Layer tile schemes mismatch default spatial reference
                CheckWebTileLayerMismatchSpatialRef();
            }

            // Runs after the manifest is fetched, because UpdateOverwriteItem fills configuration
            // properties from the overwritten item.
            if (Overwrite)
            {
                if (!await UpdateOverwriteItem(overwriteIIV))
                {
                    return false;
                }
                // Passes true here, while InitWebLayer passes false for the same step.
                SetManifestMapName(true);
            }

            // Set Image Service Layer visibility
            InitAOIVisibility();
            // The area of interest list is loaded last, after visibility is set and after any
            // overwrite update.
            await GetAreaOfInterestList();

            return true;
        }

        /// <summary>
        /// Checks that the chosen portal item can be overwritten and loads its details into the
        /// view model. Each failed check shows an error box (except in TestMode) and returns false.
        /// The order is: CanOverwriteWebLayer result, owner and admin role, the fetched service
        /// info and its name, a connection ID that converts to int, then folder, title and a final
        /// confirmation. It returns true only when every step passes and the user confirms; in
        /// TestMode the confirmation is skipped.
        /// </summary>
        internal async Task<bool> ValidateOverwriteItem(ItemInfoValue? overwriteIIV, eSVCServiceType serviceType, string serviceSubType, string folder)
        {
            var activeSession = SharingModule.GetActiveSharingSession();

            if (activeSession == null)
            {
                return false;
            }

            // The web table caption is used only for table-only feature services; every other case
            // uses the web layer caption.
            var errorMsgCaption = _tableOnly && serviceType == eSVCServiceType.FeatureServer ? Resources.OverwriteWebTableCaption : Resources.OverwriteWebLayerCaption;

            // The result is a tuple: Item1 is whether overwriting is allowed, Item2 holds existing
            // SOE data, Item3 a parameter list, Item4 an optional message and Item5 an optional
            // map name.
            var backgroundItem = await activeSession.CanOverwriteWebLayer(OverwrittenPortalURL, "", OverwriteItemItemID, serviceType, serviceSubType);

            if (backgroundItem == null)
            {
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(Resources.CannotOverwriteErrorMessage, errorMsgCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }

            if (!backgroundItem.Item1)
            {
                if (!FrameworkApplication.TestMode)
                {
                    // A blank message from the check falls back to the generic cannot-overwrite
                    // text.
                    if (string.IsNullOrWhiteSpace(backgroundItem.Item4))
                    {
                        DialogManager.ShowMessageBox(Resources.CannotOverwriteErrorMessage, errorMsgCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        DialogManager.ShowMessageBox(backgroundItem.Item4, errorMsgCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                return false;
            }

            // The owner is stored only when the parameter list has one, before
            // SetNonOwnerOverwrite is called.
            if (SharingUtilities.GetParameterFromList(backgroundItem.Item3, "owner", out string owner))
            {
                OverwrittenItemOwner = owner;
            }

            SetNonOwnerOverwrite();

            // A non-owner can go on only when the portal user has the admin role.
            if (NonOwnerOverwrite && !DockPaneVM.HasAdminRole)
            {
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(Resources.NonOwnerCannotOverwriteErrorMessage, errorMsgCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }

            // When a map name is returned, image services take the current map view's map name
            // instead; with no map name, _overwriteMapName is left unchanged.
            if (backgroundItem.Item5 != null)
            {
                if (!ImageService)
                {
                    _overwriteMapName = backgroundItem.Item5;
                }
                else
                {
                    _overwriteMapName = DockPaneVM.CurrentMapView.Map.Name;
                }
            }

            _overwriteItem = await activeSession.GetServiceInfoFromID(OverwrittenPortalURL, OverwriteItemItemID);

            // Categories are cleared on every call and refilled only from a fetched item, so a
            // failed fetch leaves them empty.
            MyCategories.Clear();
            if (_overwriteItem != null)
            {
                MyCategories.AddRange(SharingUtilities.SanitizeCategories(_overwriteItem._selectedCategories));
            }

            if (_overwriteItem == null || string.IsNullOrWhiteSpace(_overwriteItem._serviceName))
            {
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(Resources.OverwriteNoNameWebLayerErrorMessage, errorMsgCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }

            try
            {
                // The converted value is discarded; the call only tests that _connectionID parses
                // as an int. For example "12" passes and "abc" throws, which shows the invalid
                // connection error. Later code converts it again without a try.
                var t = Convert.ToInt32(_overwriteItem._connectionID);
            }
            catch
            {
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(Resources.OverwriteInvalidConnectionErrorMessage, errorMsgCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }

            SetOverwriteServerFolderDisplayName();

            // Existing SOEs and the cached state come from the same CanOverwriteWebLayer tuple
            // used above.
            ExtractExistingSOEs(backgroundItem.Item2);

            SetOverwriteIsCached(backgroundItem);

            // Items with a folder ID are matched to the portal folder named by folder; others use
            // the root folder.
            if (!string.IsNullOrWhiteSpace(_overwriteItem._folderID))
            {
                await SetOverwritePortalFolder(folder);
            }
            else
            {
                SetOverwriteDefaultPortalRootFolder();
            }

            var title = SetOverwriteTitle(overwriteIIV);
            var serviceName = SetOverwriteServiceName();

            if (!FrameworkApplication.TestMode &&
                ShowOverwriteWarningMessage(serviceType) != MessageBoxResult.OK)
            {
                return false;
            }

            // The first argument is true only for image server overwrites.
            SetDisplayTitles(serviceType == eSVCServiceType.ImageServer, serviceName, title);

            // Existing layer info is loaded only after the user has confirmed.
            LoadExistedServiceLayerInfo();

            return true;
        }

        /// <summary>
        /// Second overwrite step, run after the manifest exists; returns true at once when not
        /// overwriting. It applies by-reference and config settings, asks the user about
        /// unsupported extensions and a changed instance type, then fills configuration properties
        /// for the first of map, image or SDS feature service that is active. A declined prompt
        /// returns false. TestMode skips both prompts.
        /// </summary>
        internal async Task<bool> UpdateOverwriteItem(ItemInfoValue? overwriteIIV)
        {
            if (!Overwrite)
            {
                return true;
            }

            SetOverwriteByRef();

            await UpdateOverwriteConfig(1);

            var unsupport = GetUnsupportExtensions();

            // The message adds the unsupported extensions text with "Server" removed and in upper
            // case, so a value such as "KmlServer" shows as "KML".
            if (!string.IsNullOrEmpty(unsupport) && !FrameworkApplication.TestMode &&
                DialogManager.ShowMessageBox(Resources.OverwriteMissExtWarningFormat + unsupport.Replace("Server", "").ToUpper(), Resources.OverwriteWebLayerCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
            {
                return false;
            }

            // Warn instance type changing
            if (IsOverwriteInstanceTypeChanged() &&
                !FrameworkApplication.TestMode &&
                DialogManager.ShowMessageBox(Resources.InstanceTypeChangedOverwriteWebLayerMsg, Resources.OverwriteWebLayerCaption, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return false;
            }

            if (DynamicMapService)
            {
                await PopulateMapImageServiceConfigurationPropertiesAsync(overwriteIIV);
            }
            else if (ImageService)
            {
                await PopulateImageServiceConfigurationPropertiesAsync(overwriteIIV);
            }
            else if (SDSFeatureService)
            {
                await PopulateSDSFeatureServiceConfigurationPropertiesAsync(overwriteIIV);
            }

            // Custom SOEs load with true on the overwrite path, while the first-time paths pass
            // false.
            LoadCustomSOE(true);

            return true;
        }

        /// <summary>
        /// Main setup for publishing a web layer; returns false to abort. It needs an active
        /// session, then picks the federated server and checks versioned data. When overwriting, it
        /// lets the user browse to the existing service and validates it. Then it sets display
        /// titles and the area of interest, builds the manifest through InitWebLayerManifest and,
        /// when overwriting outside TestMode, applies UpdateOverwriteItem.
        /// </summary>
        private async Task<bool> InitWebLayer()
        {
            var activeSession = SharingModule.GetActiveSharingSession();

            if (activeSession == null)
            {
                return false;
            }

            await CheckTheGlobalWebSceneDefault(false);

            var serviceType = GetEServiceType(activeSession);

            // Whether the selected 3D layers support by-reference publishing is passed on to
            // InitWebLayerManifest for the scene branch.
            var is3DLayerSupportByRef = SetSelectionOnlyLayerItems();

            //Important
            await SetSelectedFederatedServer(false, false);

            //check mutiple branch versioned geodatabase
            await CheckBDAWDataset();

            var defaultToMapImage = false;
            ItemInfoValue? overwriteIIV = null;

            if (Overwrite)
            {
                if (CheckOverwritePortalVersion())
                {
                    return false;
                }

                SetOverwritePortalURL();

                //Check the existing service item and determine the categories and tags for the UI
                if (!FrameworkApplication.TestMode)
                {
                    var overFolder = string.Empty;

                    var bs = BrowseOverwriteService();

                    // A null browse result or a false Item1 (no service chosen) ends the setup
                    // quietly without an error box.
                    if (bs == null)
                    {
                        return false;
                    }

                    if (!bs.Item1)
                    {
                        return false;
                    }

                    SetIIV(out overwriteIIV, bs, out ItemInfoValue? siv);

                    // The second item value supplies the folder name; a null name becomes an empty
                    // string.
                    if (siv.HasValue && (siv != null))
                    {
                        overFolder = siv.Value.name == null ? "" : siv.Value.name;
                    }

                    // When overwriting, the service type of the existing item replaces the one
                    // worked out from the session.
                    serviceType = SetOverwriteServiceType(overwriteIIV);

                    if (!await ValidateOverwriteItem(overwriteIIV, serviceType, "", overFolder))
                    {
                        return false;
                    }
                }
            }

            if (!Overwrite)
            {
                // Only new publications may switch to a map image by reference; both values are
                // passed by ref and may change.
                DefaultToMILByRef(ref serviceType, ref defaultToMapImage, false);
            }

            var isMapOrSingleLayer = IsMapOrSingleLayer(SelectionOnly);

            await SetDisplayTitles(isMapOrSingleLayer);

            // Set Image Service Layer visibility
            InitAOIVisibility();
            await GetAreaOfInterestList();

            // Reset before each run so that a failure from an earlier run does not stop this one.
            _webLayerManifestInitFailed = false;
            await InitWebLayerManifest(overwriteIIV, serviceType, defaultToMapImage, is3DLayerSupportByRef);

            if (_webLayerManifestInitFailed)
            {
                return false;
            }

            // Here the overwrite update is skipped entirely in TestMode, while InitImageService
            // calls it and only its prompts are skipped.
            if (Overwrite && !FrameworkApplication.TestMode)
            {
                if (!await UpdateOverwriteItem(overwriteIIV))
                {
                    return false;
                }
                SetManifestMapName(false);
            }

            return true;
        }

        /// <summary>
        /// Picks defaults and fetches the manifest for the service type. Branches are tried in
        /// order: SceneOnly first whatever serviceType is, then MapServer, then SDS feature
        /// service, then ImageServer, and otherwise a hosted feature service (LightweightOnline,
        /// connection 0). Apart from the image failure return, every branch ends with sync defaults
        /// for map services and a refresh of the CDW layer info.
        /// </summary>
        internal async Task InitWebLayerManifest(ItemInfoValue? overwriteIIV, eSVCServiceType serviceType, bool defaultToMapImage, bool is3DLayerSupportByRef)
        {
            if (SceneOnly)
            {
                if (IsTiles3DLayer)
                {
                    await Init3DTileService();
                }
                else
                {
                    InitSceneServiceCheckBoxes();

                    await CheckSceneServiceTypeAsync();

                    // LEGACY: See BUG-000122144. Don't support publish by ref at 10.8 with voxel data (pbf)
                    if (!FrameworkApplication.TestMode &&
                        DockPaneVM.IsPortal &&
                        DockPaneVM.PortalVersion >= new System.Version("5.3") && // Begin support Point Cloud 5.3
                        !IsPointCloud &&
                        !Is3DVoxel &&
                        is3DLayerSupportByRef &&
                        !((Is3DBuilding && DockPaneVM.PortalVersion < new System.Version("8.2"))) && // Begin support Building 8.2
                        !IsSingleSLPKSelected())
                    {
                        //Use by refence only if the services is not hosted
                        await InitSceneServiceByRef();
                    }
                    else
                    {
                        await InitSceneServiceByVal();
                    }
                    // Client caching is set after either the by-reference or the by-value path.
                    SetSceneCacheOnClient();

                    if (SelectionOnly) // add layers in the next time
                    {
                        await UpdateLayerConfigItemsAsync(false);
                    }

                    if (SceneServiceByRef && Is3DBuilding)
                    {
                        SceneConfigTabIndex = 1;
                    }
                }
            }
            else if (serviceType == eSVCServiceType.MapServer)
            {
                //Overwrite the exsiting on Portal without accessing local map service, there is no way to know whether the layers were hosted originally or on the fly created vector type maps.
                if (Overwrite &&
                    (_overwriteItem == null || !_overwriteItem._isHosted))
                {
                    defaultToMapImage = true;
                }

                if (defaultToMapImage)
                {
                    // The by-reference argument is true only for 3D content that is not
                    // scene-only, and never when overwriting.
                    InitializeDefaultToMIL(For3DNonSceneOnly && !Overwrite, false);

                    // Place Initial Tiling Scheme before manifests
                    var tilingScheme = await InitTileTilingScheme();

                    // The overwritten item's connection ID is used when one exists; otherwise the
                    // selected server's ID.
                    await GetManifest(eSVCServiceType.MapServer, "", esriSVCServerType.esriSVCServerType_FullServer,
                        (Overwrite && _overwriteItem != null) ? Convert.ToInt32(_overwriteItem._connectionID) : GetServerConnectionID(), tilingScheme);

                    await CheckSpecialData();

                    LoadCustomSOE(false);

                    if (!Overwrite)
                    {
                        //Only dynamic map services can be published by reference
                        await PopulateMapImageServiceConfigurationPropertiesAsync(overwriteIIV);
                    }
                }
                else
                {
                    // A hosted web tile layer uses the LightweightOnline server type with
                    // connection 0, not a federated server.
                    InitializeDefaultHostedWebTileLayer();

                    // Place Initial Tiling Scheme before manifests for Web Tile Layer by value
                    var tilingScheme = await InitTileTilingScheme();

                    await GetManifest(eSVCServiceType.MapServer, "", esriSVCServerType.esriSVCServerType_LightweightOnline, 0, tilingScheme);

                    //Web Tile Layer tile schemes mismatch default spatial reference
                    CheckWebTileLayerMismatchSpatialRef();
                }
            }
            //Hosted SDS Feature Service
            // As more databases will be provided by the geodatabase, so only allow to overwrite Hosted SDS Feature Service
            // Otherwise, the users don't know which database to choose during the republishing
            else if ((Overwrite && ShowSDSFeatureService &&
                      ((overwriteIIV != null && (overwriteIIV?.catalogPath.ToLower().Contains("/cdwfeaturelayers/") == true || overwriteIIV?.catalogPath.ToLower().Contains("/docdbfeaturelayers/") == true)) ||
                       FrameworkApplication.TestMode)) ||
                     (!Overwrite && ShowSDSFeatureService))
            {
                InitializeDefaultToSDSFeatureService();

                await GetManifest(eSVCServiceType.FeatureServer, "", esriSVCServerType.esriSVCServerType_FullServer,
                   (Overwrite && _overwriteItem != null) ? Convert.ToInt32(_overwriteItem._connectionID) : GetServerConnectionID(), "");

            }
            else if (serviceType == eSVCServiceType.ImageServer)
            {
                InitializeDefaultToImageService();
                // A failure sets the flag and returns early, skipping the sync defaults and CDW
                // layer update below.
                if (!await InitImageService(false, overwriteIIV))
                {
                    _webLayerManifestInitFailed = true;
                    return;
                }

                // When overwriting, these properties are filled later by UpdateOverwriteItem
                // instead.
                if (!Overwrite)
                {
                    await PopulateImageServiceConfigurationPropertiesAsync(overwriteIIV);
                }
            }
            else
            {
                InitializeDefaultToFeatureService();
                // Last fallback: a hosted feature service with no tiling scheme.
                await GetManifest(eSVCServiceType.FeatureServer, "", esriSVCServerType.esriSVCServerType_LightweightOnline, 0, "");
            }

            //Default To Sync if the service doesn't have a version manager
            if (serviceType == eSVCServiceType.MapServer)
            {
                await SetDefaultSyncOptions();
            }

            UpdateCDWLayerInfo();
        }

        /// <summary>
        /// Returns true only for a map service with a manifest whose three trace network staging
        /// properties each read "true" in any letter case. A missing property, or any other value,
        /// gives false.
        /// </summary>
        private bool SupportTraceNetworkExtension()
        {
            if (!DynamicMapService || DynamicManifest == null)
            {
                return false;
            }

            var hasTrace = DynamicManifest.GetProperty(HasTraceNetworkLayer, ePropertySet.ePropertySetStagingSettings);

            if (hasTrace == null || !hasTrace.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            var hasTraceFeature = DynamicManifest.GetProperty(HasTraceNetworkFeatureLayers, ePropertySet.ePropertySetStagingSettings);

            if (hasTraceFeature == null || !hasTraceFeature.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            var serverSupport = DynamicManifest.GetProperty(ServerSupportsTraceNetworkSOEs, ePropertySet.ePropertySetStagingSettings);

            if (serverSupport == null || !serverSupport.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only vector tile and map services are scanned. Their flags are reset, then the valid
        /// layers are read under _locks to record whether file or enterprise geodatabase data is
        /// present. The scan stops at the first match, so for vector tiles only one of the two
        /// flags can end up true, decided by which layer comes first.
        /// </summary>
        private async Task CheckSpecialData()
        {
            if (!VectorTileService && !DynamicMapService)
            {
                return;
            }

            if (VectorTileService)
            {
                VectorTileContainsFGDB = false;
                VectorTileContainsMGDB = false;
            }
            else
            {
                MapServiceContainsMGDB = false;
            }

            await UpdateValidLayerList();

            lock (_locks)
            {
                foreach (var layer in _validLayerList)
                {
                    // Shapefile is the fallback when the data connection is neither a standard nor
                    // a feature dataset connection, so such layers set no flag.
                    var wf = WorkspaceFactory.Shapefile;

                    if (((IInternalMapMember)layer).DataConnection is CIMStandardDataConnection)
                    {
                        wf = (((IInternalMapMember)layer).DataConnection as CIMStandardDataConnection).WorkspaceFactory;
                    }
                    else if (((IInternalMapMember)layer).DataConnection is CIMFeatureDatasetDataConnection)
                    {
                        wf = (((IInternalMapMember)layer).DataConnection as CIMFeatureDatasetDataConnection).WorkspaceFactory;
                    }

                    if (wf == WorkspaceFactory.FileGDB)
                    {
                        // For map services, file geodatabase layers are skipped and only
                        // enterprise geodatabase layers count.
                        if (!VectorTileService)
                        {
                            continue;
                        }

                        VectorTileContainsFGDB = true;
                        return;
                    }

                    if (wf == WorkspaceFactory.SDE)
                    {
                        if (VectorTileService)
                        {
                            VectorTileContainsMGDB = true;
                            return;
                        }

                        MapServiceContainsMGDB = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, meaning the orphan cache check runs, only for a map or image service that
        /// uses an existing cache.
        /// </summary>
        private bool SkipCheckingOrphanCache()
        {
            if (!DynamicMapService && !ImageService)
            {
                return true;
            }

            if (DrawServiceOption != DrawingOption.UseExistingCache)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the selected cache directory for path. An empty path changes nothing. With no
        /// known directories a new item is made with path as both key and display text. Otherwise
        /// the matching directory is chosen, or the first one when none matches.
        /// </summary>
        private void SetSelctedServerCacheDir(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            if (ServerCacheDirectories.Count == 0)
            {
                SelectedCacheDirectory = new SelectionItemViewMode(path, path);
                return;
            }

            var csd = ServerCacheDirectories.FirstOrDefault(x => x.KeyValue == path);

            if (csd != null)
            {
                SelectedCacheDirectory = csd;
                return;
            }

            SelectedCacheDirectory = ServerCacheDirectories[0];
        }

        /// <summary>
        /// Makes the manifest's cache directory one of the known server directories. The property
        /// key is "cacheStoreId" when the selected federated server IsEndeavour, and "cacheDir"
        /// otherwise. A blank or unknown value is replaced by the first directory's key.
        /// </summary>
        private void ValidateInitServerCacheDir()
        {
            var manifest = GetCurrentManifest();

            if (manifest == null)
            {
                return;
            }

            if (ServerCacheDirectories.Count == 0)
            {
                return;
            }

            var path = Convert.ToString(manifest.GetProperty((SelectedFederatedServer != null && SelectedFederatedServer.IsEndeavour) ?
                "cacheStoreId" : "cacheDir", ePropertySet.ePropertySetConfigurationProperties));

            SelectionItemViewMode csd = null;

            if (!string.IsNullOrWhiteSpace(path) && ServerCacheDirectories.Count > 0)
            {
                csd = ServerCacheDirectories.FirstOrDefault(x => x.KeyValue == path);
            }

            if (csd == null)
            {
                manifest.SetProperty((SelectedFederatedServer != null && SelectedFederatedServer.IsEndeavour) ?
                "cacheStoreId" : "cacheDir", ePropertySet.ePropertySetConfigurationProperties, ServerCacheDirectories[0].KeyValue);
            }

            // make sure "cacheDir" empty
            if (SelectedFederatedServer != null && SelectedFederatedServer.IsEndeavour)
            {
                // For that server kind, "cacheDir" is also cleared, so only "cacheStoreId" carries
                // the directory.
                manifest.SetProperty("cacheDir", ePropertySet.ePropertySetConfigurationProperties, "");
            }
        }

        /// <summary>
        /// Update the mapping.
        /// </summary>
        public void UpdateCDWLayerInfo()
        {
            if (!DynamicMapService && !SDSFeatureService)
            {
                return;
            }

            var manifest = GetCurrentManifest();

            if (manifest == null)
            {
                return;
            }

            var layerInitInfo = string.Empty;
            var baka = manifest.GetProperty("cdwLayerInitInfo", ePropertySet.ePropertySetStagingSettings);

            if (baka != null)
            {
                layerInitInfo = baka.ToString();
            }

            if (string.IsNullOrEmpty(layerInitInfo))
            {
                return;
            }

            // This parse is not wrapped, so its exceptions reach the caller; the option list below
            // is parsed inside a try.
            var cliList = System.Text.Json.JsonSerializer.Deserialize<List<CDWLayerTypeInfo>>(layerInitInfo);

            var layerInfo = string.Empty;

            var baka2 = manifest.GetProperty("cdwLayerInfo", ePropertySet.ePropertySetStagingSettings);

            if (baka2 != null)
            {
                layerInfo = baka2.ToString();
            }

            List<CDWLayerOptionInfo> lastCDWLayerOption = null;

            try
            {
                // A parse failure leaves lastCDWLayerOption null, and the saved selections are
                // then skipped.
                lastCDWLayerOption = System.Text.Json.JsonSerializer.Deserialize<List<CDWLayerOptionInfo>>(layerInfo);
            }
            catch
            {
                //don't fail
            }

            lock (_locks)
            {
                // The current items are copied before Clear so that those still present can be put
                // back.
                var lastItems = new List<CDWLayerInfoItemViewModel>();

                foreach (var c in CDWLayerInfoConfig)
                {
                    lastItems.Add(c);
                }

                CDWLayerInfoConfig.Clear();

                foreach (var item in cliList)
                {
                    // Names are read again from the active map on every rebuild, including for
                    // reused items.
                    var newName = GetDataName(item.URL);

                    var lastItem = lastItems?.Where(x => x.LayerURL == item.URL).FirstOrDefault();

                    if (lastItem == null)
                    {
                        CDWLayerInfoConfig.Add(new CDWLayerInfoItemViewModel(newName, item.URL, item.Type, SDSFeatureService));
                    }
                    else
                    {
                        lastItem.LayerName = newName;// update the dateset name
                        CDWLayerInfoConfig.Add(lastItem);
                    }
                }

                // Update user specific selections. Seems to be necessary to keep this independent from the prior loop
                if (ConfigOnly && lastCDWLayerOption != null)
                {
                    foreach (var item in lastCDWLayerOption)
                    {
                        var backagain = CDWLayerInfoConfig.Where(x => x.LayerURL == item.url).FirstOrDefault();

                        if (backagain != null)
                        {
                            // A saved policy is matched by KeyValue; when no option matches, the
                            // first option is chosen.
                            backagain.SelectedOption = backagain.OptionItems.Where(x => x.KeyValue == item.queryPolicy).FirstOrDefault();

                            if (backagain.SelectedOption == null)
                            {
                                backagain.SelectedOption = backagain.OptionItems[0];
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the name of the layer found in the active map for url, checking layers before
        /// standalone tables. It returns "" when there is no active map or nothing matches.
        /// </summary>
        private string GetDataName(string url)
        {
            if (_activeMap == null)
            {
                return "";
            }

            var table = _activeMap.FindLayer(url, true);

            if (table != null)
            {
                return table.Name;
            }

            var s = _activeMap.FindStandaloneTable(url);

            if (s != null)
            {
                return s.Name;
            }

            return "";
        }

        /// <summary>
        /// Raises change notifications for the feature service configuration and edit capability
        /// properties, so bound controls read them again after settings change.
        /// </summary>
        private void UpdateFSConfigUI()
        {
            NotifyPropertyChanged(nameof(ShowOldFSConfig));
            NotifyPropertyChanged(nameof(Show108FSConfig));
            NotifyPropertyChanged(nameof(ShowNewFSConfig));
            NotifyPropertyChanged(nameof(FSEditCapabilityCheckAdd));
            NotifyPropertyChanged(nameof(FSEditCapabilityCheckDelete));
            NotifyPropertyChanged(nameof(FSEditCapabilityCheckUpdate));
            NotifyPropertyChanged(nameof(FSEditCapabilityCheckUpdateAttribute));
            NotifyPropertyChanged(nameof(FSEditCapabilityCheckUpdateAll));
            NotifyPropertyChanged(nameof(IsAppendCapabilitySupported));
            NotifyPropertyChanged(nameof(IsTemplateEditingCapabilitySupported));
        }

        #endregion partial methods
    }
}
