/*
 * Holds the web layer sharing pane's bindable properties and its start-up sequence. Most getters
 * work out visibility, enabled state or text from the service-type flags (feature, map image, SDS
 * feature, image, scene, vector tile), the portal version and offline-SD mode. Several read and
 * write "true"/"false" strings stored as staging settings in the current manifest. Setters raise
 * change notifications for dependent properties so bound controls re-read them. InitAsync runs a
 * fixed order of setup steps, branches to config-only, image-service or web-layer init, then
 * applies defaults and checks before clearing the busy flag; the InitializeDefault* helpers mostly
 * write backing fields directly, so they switch service type without raising notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Sharing
{
	// ---------------------------------------------------------------------------
	//  Web Layer page
	// ---------------------------------------------------------------------------
	internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
	{
		#region Properties

		public bool VectorTileContainsMGDB
		{
			get => _vectorTileContainsMGDB;
			set => SetProperty(ref _vectorTileContainsMGDB, value, () => VectorTileContainsMGDB);
		}

		public bool MapServiceContainsMGDB
		{
			get => _mapserviceContainsMGDB;
			set => SetProperty(ref _mapserviceContainsMGDB, value, () => MapServiceContainsMGDB);
		}

		/// <summary>
		/// Besides its own change, the setter raises IsTilingSchemeEnabled and EnableAnalyzeShare,
		/// because EnableAnalyzeShare has no backing field and is false while this flag is set.
		/// </summary>
		public bool CheckingOrphanCache
		{
			get { return _checkingOrphanCache; }
			set
			{
				SetProperty(ref _checkingOrphanCache, value, () => CheckingOrphanCache);
				NotifyPropertyChanged(() => IsTilingSchemeEnabled);
				NotifyPropertyChanged(() => EnableAnalyzeShare);
			}
		}

		/// <summary>
		/// True only when all five gates pass: not refreshing, not busy, valid to share, not
		/// checking the orphan cache and not creating a manifest. The CheckingOrphanCache and
		/// CreatingManifest setters notify this property for that reason.
		/// </summary>
		public override bool EnableAnalyzeShare
		{
			get
			{
				return
					!IsRefreshing &&
					!IsBusy &&
					ValidToShare &&
					!CheckingOrphanCache &&
					!CreatingManifest;
			}
		}

		/// <summary>
		/// Image services pick between a standalone-server tip and a web image layer tip; otherwise
		/// map services get their own tip and everything else falls back to the map image tip.
		/// </summary>
		public string UsingExistingCacheInfotip
		{
			get
			{
				if (ImageService)
					return PublishToStandaloneServer ? Properties.Resources.ImageServiceExistingCacheInfotip : Properties.Resources.WebImageLayerExistingCacheInfotip;
				else if (IsMapService)
					return Properties.Resources.MapServiceExistingCacheInfotip;
				else
					return Properties.Resources.MapImageExistingCacheInfotip;
			}
		}

		/// <summary>
		/// False for an offline service definition, and also when drawing is set to use an existing
		/// cache.
		/// </summary>
		public bool AllowChangeCacheOption
		{
			get { return !OfflineServiceDefinition && DrawServiceOption != DrawingOption.UseExistingCache; }
		}

		/// <summary>
		/// Stored as the "useMapServiceLayerID" staging setting. The getter lowercases the stored
		/// value, so "True" gives true and any other text gives false; with no manifest or no
		/// setting it defaults to true. The setter does nothing, and raises no change, when there
		/// is no current manifest.
		/// </summary>
		public bool AssignLayerTableID
		{
			get
			{
				var manifest = GetCurrentManifest();
				if (manifest != null)
				{
					var setting = manifest.GetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, "");
					if (setting != null)
						return setting.ToString().ToLower() == "true";
				}
				return true;
			}
			set
			{
				var manifest = GetCurrentManifest();
				if (manifest != null)
				{
					manifest.SetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, value ? "true" : "false");
					NotifyPropertyChanged(() => AssignLayerTableID);

				}
			}
		}

		/// <summary>
		/// Map image layers qualify only when not hosted; feature, vector tile and SDS feature
		/// services always qualify.
		/// </summary>
		public bool ShowServiceLayerTableID
		{
			get
			{
				return FeatureService || (DynamicMapService && !_hostedMapImageLayer) || VectorTileService || SDSFeatureService;
			}
		}

		/// <summary>
		/// Backed by the "usesSnapshot" staging setting, compared case-insensitively, and defaults
		/// to false when the manifest or the setting is missing.
		/// </summary>
		public bool CreateASnapshotForBDAW
		{
			get
			{
				var manifest = GetCurrentManifest();
				if (manifest != null)
				{
					var setting = manifest.GetProperty("usesSnapshot", ePropertySet.ePropertySetStagingSettings, "");
					if (setting != null)
						return setting.ToString().ToLower() == "true";
				}
				return false;
			}
			set
			{
				var manifest = GetCurrentManifest();
				if (manifest != null)
				{
					manifest.SetProperty("usesSnapshot", ePropertySet.ePropertySetStagingSettings, value ? "true" : "false");
					NotifyPropertyChanged(() => CreateASnapshotForBDAW);
				}
			}
		}


		/// <summary>
		/// Shares the "usesSnapshot" key with CreateASnapshotForBDAW, so the setter writes the
		/// negated string and notifies both properties. With no manifest the getter returns true,
		/// since the other property falls back to false.
		/// </summary>
		public bool UsesMVOrBaseTable
		{
			get
			{
				return !CreateASnapshotForBDAW;
			}
			set
			{
				var manifest = GetCurrentManifest();
				if (manifest != null)
				{
					manifest.SetProperty("usesSnapshot", ePropertySet.ePropertySetStagingSettings, value ? "false" : "true");
					NotifyPropertyChanged(() => UsesMVOrBaseTable);
					NotifyPropertyChanged(() => CreateASnapshotForBDAW);
				}
			}
		}

		/// <summary>
		/// Checks run in order and return early. Standalone servers are excluded. An online share
		/// needs a portal at version 9.2 or later, and the service must be SDS feature or by-ref
		/// map image. Only then is the "HasBDAW" staging setting read, defaulting to false. For
		/// example, an online portal at 9.1 returns false before the manifest is consulted.
		/// </summary>
		public bool ShowCreateSnapshot
		{
			get
			{
				if (PublishToStandaloneServer) return false; //Not applicable for StandAlone server

				if (!OfflineServiceDefinition && (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("9.2")))
				{
					return false;
				}
				if (!SDSFeatureService && !(DynamicMapService && AvoidCopyingData)) return false; // only applicable for SDS feature service or by-ref

				var manifest = GetCurrentManifest();

				if (manifest != null)
				{
					var setting = manifest.GetProperty("HasBDAW", ePropertySet.ePropertySetStagingSettings, "");
					if (setting != null)
						return setting.ToString().ToLower() == "true";
				}
				return false;
			}
		}

		/// <summary>
		/// Adds two limits to ShowCreateSnapshot: an SDS feature service also needs portal 10.3 or
		/// later, and any selected federated server must be hosted. With no federated server
		/// selected, that second limit passes.
		/// </summary>
		public bool ShowCreateSnapshotOption
		{
			get
			{
				if (ShowCreateSnapshot && !(SDSFeatureService && DockPaneVM.PortalVersion < new Version("10.3")) && (SelectedFederatedServer == null || SelectedFederatedServer.IsHosted))
					return true;

				return false;
			}
		}

		public bool CreatingManifest
		{
			get { return _creatingManifest; }
			set
			{
				SetProperty(ref _creatingManifest, value, () => CreatingManifest);
				NotifyPropertyChanged(() => EnableAnalyzeShare);
			}
		}

		/// <summary>
		/// The setter also notifies IsServiceTypeForSaveConnectedSD, which depends on this flag.
		/// </summary>
		public bool SDSFeatureService
		{
			get { return _sdsFeatureService; }
			set
			{
				SetProperty(ref _sdsFeatureService, value, () => SDSFeatureService);
				NotifyPropertyChanged(() => IsServiceTypeForSaveConnectedSD);
			}
		}

		/// <summary>
		/// One of the two inputs to ShowSDSFeatureService, so the setter notifies it.
		/// </summary>
		public bool HasBDAWLayer
		{
			get { return _hasBDAWLayer; }
			set
			{
				SetProperty(ref _hasBDAWLayer, value, () => HasBDAWLayer);
				NotifyPropertyChanged(() => ShowSDSFeatureService);
			}
		}

		public bool HasNoDocDbLayer
		{
			get { return _hasNoDocDbLayer; }
			set
			{
				SetProperty(ref _hasNoDocDbLayer, value, () => HasNoDocDbLayer);
				NotifyPropertyChanged(() => ShowSDSFeatureService);
			}
		}

		/// <summary>
		/// Requires an online portal share. Either a BDAW layer on portal 10.1 or later qualifies,
		/// or a no-DocDB layer where the portal supports it and is at 2025.2 or later. For example,
		/// portal 10.1 with only a no-DocDB layer returns false.
		/// </summary>
		public bool ShowSDSFeatureService
		{
			get
			{
				return !OfflineServiceDefinition && DockPaneVM.IsPortal
					&& ((HasBDAWLayer && DockPaneVM.PortalVersion >= new Version("10.1"))
					|| (HasNoDocDbLayer && DockPaneVM.IsNoDocDBSupported && DockPaneVM.PortalVersion >= new Version("2025.2")));
			}
		}

		public FacadeManifest SDSFeatureManifest
		{
			get { return _sdsFeatureManifest; }
		}

		/// <summary>
		/// The map image check comes before the SDS check, so the map image config list wins if
		/// both flags are set. Other service types get null, which bound lists must tolerate.
		/// </summary>
		public ObservableCollection<CDWLayerInfoItemViewModel> CDWLayerInfoConfig
		{
			get
			{
				if (DynamicMapService)
					return _cdwLayerInfoMILConfigs;
				if (SDSFeatureService)
					return _cdwLayerInfoSDSConfigs;
				return null;
			}
		}

		public string CDWLayerOptionInfoTip
		{
			get
			{
				return SDSFeatureService
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.CDWLayerOptionFeatureNoSnapshotInfotip
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.CDWLayerOptionMILInfotip;
			}
		}

		/// <summary>
		/// SetPortalVersionForOfflineSD runs on every assignment, even when the value is unchanged.
		/// </summary>
		public OfflineSDVersionTypeOption OfflineSDVersionType
		{
			get => _offlineSDVersionType;
			set
			{
				SetProperty(ref _offlineSDVersionType, value, () => OfflineSDVersionType);
				SetPortalVersionForOfflineSD();
			}
		}

		public string CDWDataSourceOptionHeader
		{
			get
			{
				return ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.Option;
			}
		}

		/// <summary>
		/// Hidden once service layer IDs are in use. Otherwise hidden for image, elevation, voxel,
		/// point cloud or SLPK scene, client-cached vector tile and 3D tiles services.
		/// </summary>
		public override bool ShowServiceLayerIDs
		{
			get
			{
				if (UseServiceLayerIDs)
					return false;

				return !(ImageService || ElevationService || (SceneService && (Is3DVoxel || IsPointCloud || IsShareSLPK)) || (VectorTileService && VectorTileCacheOnClient) || Tiles3DService);
			}
		}

		/// <summary>
		/// Every assignment sets _changedAvoidWriteCIMSymbols, even when the value does not change,
		/// so later code can tell the option was set explicitly.
		/// </summary>
		public bool AvoidWriteCIMSymbolsToWebLayer
		{
			get { return _avoidWriteCIMSymbolsToWebLayer; }
			set
			{
				SetProperty(ref _avoidWriteCIMSymbolsToWebLayer, value, () => AvoidWriteCIMSymbolsToWebLayer);
				this._changedAvoidWriteCIMSymbols = true;
			}
		}

		/// <summary>
		/// The first clause reduces to "offline SD, or portal 8.2 or later". The list of valid
		/// layers must be non-empty unless the service is SDS feature.
		/// </summary>
		public bool ShowAvoidWriteCIMSymbols
		{
			get
			{
				//Feature
				//MapImage by-ref
				//MapService tiled cache on server
				//SDS feature
				//not for scenes
				//only when service has valid outputs

				return (OfflineServiceDefinition || (!OfflineServiceDefinition && DockPaneVM.PortalVersion >= new Version("8.2")))
						&& (FeatureService || (DynamicMapService && AvoidCopyingData && EnableByRefFeature) || (VectorTileService && VectorTileCacheOnServer) || SDSFeatureService)
						&& !(ConfigOnly && _activeMap != null && _activeMap.IsScene)
						&& (_validLayerList.Count > 0 || SDSFeatureService)
						&& !For3DNonSceneOnly;
			}
		}

		/// <summary>
		/// CanEnableWFS and AllowDrawFromCache both depend on this flag, so the setter notifies
		/// both.
		/// </summary>
		public bool HasCatalogLayer
		{
			get { return _hasCatalogLayer; }
			set
			{
				SetProperty(ref _hasCatalogLayer, value, () => HasCatalogLayer);
				NotifyPropertyChanged(() => CanEnableWFS);
				NotifyPropertyChanged(() => AllowDrawFromCache);
			}
		}

		/// <summary>
		/// Notifies CanEnableWFS, which depends on this flag.
		/// </summary>
		public bool HasOrientedImageryLayer
		{
			get { return _hasOrientedImageryLayer; }
			set
			{
				SetProperty(ref _hasOrientedImageryLayer, value, () => HasOrientedImageryLayer);
				NotifyPropertyChanged(() => CanEnableWFS);
			}
		}

		public bool ShowOverwriteOfflineSD
		{
			get
			{
				return OfflineServiceDefinition && (DynamicMapService || FeatureService);
			}
		}

		private bool _writeOverwriteOfflineSD;

		/// <summary>
		/// Plain field access with no change notification, so code-side writes are not pushed to
		/// bound controls.
		/// </summary>
		public bool WriteOverwriteOfflineSD
		{
			get
			{
				return _writeOverwriteOfflineSD;
			}
			set
			{
				_writeOverwriteOfflineSD = value;
			}
		}

		public string WriteOverwriteOfflineSDTitle
		{
			get
			{
				return PublishToStandaloneServer
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.WriteOverwriteOfflineMapServiceSD
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.WriteOverwriteOfflineSD;
			}
		}

		public string WriteOverwriteOfflineSDInfo
		{
			get
			{
				return PublishToStandaloneServer
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.WriteOverwriteOfflineMapServiceSDInfo
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.WriteOverwriteOfflineSDInfo;
			}
		}

		public bool ShowPointCloudParameter
		{
			get
			{
				return IsPointCloud && !IsShareSLPK;
			}
		}

		/// <summary>
		/// False only when a catalog layer is present and the portal is 2023.2 or later. For
		/// example, a catalog layer on portal 2023.1 still allows drawing from cache.
		/// </summary>
		public bool AllowDrawFromCache
		{
			get
			{
				// Disable "draw using the tile cache" and "draw using an existing cache" if the data is a DDL.
				return !HasCatalogLayer ||
						!(DockPaneVM.PortalVersion >= new Version("2023.2"));
			}
		}

		/// <summary>
		/// The disabled tooltip is shared with DrawFromExistingCacheTooltip whenever
		/// AllowDrawFromCache is false.
		/// </summary>
		public string DrawFromCacheTooltip
		{
			get
			{
				return AllowDrawFromCache
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.DrawFromCacheTooltip
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.DisableDrawCachTooltip;
			}
		}

		public string DrawFromExistingCacheTooltip
		{
			get
			{
				return AllowDrawFromCache
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.DrawFromExistingCacheTooltip
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.DisableDrawCachTooltip;
			}
		}

		public bool ExtractedCacheService { get; set; }

		public ExtractedCacheType ExtractedCacheFileType { get; set; }

		public string ExtractedCacheServiceType { get; set; }

		private FacadeManifest _extractedCacheManifest;
		public FacadeManifest ExtractedCacheManifest
		{
			get { return _extractedCacheManifest; }
		}

		/// <summary>
		/// This and ExtractedCacheElevation act as a pair through the shared
		/// ExtractedCacheServiceType string. Setting true switches the type; setting false changes
		/// nothing but still raises the notification.
		/// </summary>
		public bool ExtractedCacheTile
		{
			get { return ExtractedCacheServiceType == ExtractedCacheTileService; }
			set
			{
				if (value)
					ExtractedCacheServiceType = ExtractedCacheTileService;
				NotifyPropertyChanged(() => ExtractedCacheTile);
			}
		}

		public bool ExtractedCacheElevation
		{
			get { return ExtractedCacheServiceType == ExtractedCacheElevationService; }
			set
			{
				if (value)
					ExtractedCacheServiceType = ExtractedCacheElevationService;
				NotifyPropertyChanged(() => ExtractedCacheElevation);
			}
		}

		public bool ExtractedCache3DTilesIntegratedMesh { get; set; }

		public bool ExtractedCache3DTiles3DObject { get; set; }

		/// <summary>
		/// The layers-extent wording applies only to a map image service built from a link chart.
		/// </summary>
		public string UseMapExtentHeader
		{
			get
			{
				return DynamicMapService && IsLinkChart ? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.UseLayersExtent : ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.UseMapExtent;
			}
		}

		public string UseMapExtentTooltip
		{
			get
			{
				return DynamicMapService && IsLinkChart ? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.UseLayersExtentTooltip : ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.UseMapExtentTooltip;
			}
		}

		public bool KnowledgeGraphLayerService { get; set; }

		private FacadeManifest _knowledgeGraphLayerManifest;
		public FacadeManifest KnowledgeGraphLayerManifest
		{
			get { return _knowledgeGraphLayerManifest; }
		}

		public bool VideoService { get; set; } = false;

		private FacadeManifest _videoServiceManifest;
		public FacadeManifest VideoServiceManifest
		{
			get
			{
				return _videoServiceManifest;
			}
			set
			{
				_videoServiceManifest = value;
			}
		}

		public bool SDVideoResultion { get; set; } = true;

		public bool HDVideoResultion { get; set; } = false;

		public bool FHDVideoResultion { get; set; } = false;

		/// <summary>
		/// The Gaussian splat name replaces the generic 3D tiles name whenever IsGaussianSplat is
		/// true.
		/// </summary>
		public string Tiles3DTypeName
		{
			get
			{
				return IsGaussianSplat
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.GaussianSplatLayer
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.Tiles3D;
			}
		}

		public bool ShowLayerImageService => _showLayerImageService;

		/// <summary>
		/// Needs the layer image service flag, a portal connection and an online share.
		/// </summary>
		public bool SupportLayerImageServiceUI => _showLayerImageService && DockPaneVM.IsPortal && !OfflineServiceDefinition;

		public string Tiles3DCacheOnClientInfo
		{
			get
			{
				return IsGaussianSplat
					? ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.GaussianSplatCacheOnClientInfo
					: ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.Tiles3DCacheOnClientInfo;
			}
		}
		#endregion

		#region Methods

		#region Init
		/// <summary>
		/// Returns false with no state touched when there is no active sharing session; Reset runs
		/// only after that check. Input parameters, map view, service-ID use, tiling schemes,
		/// portal fields and offline-SD state are set before any branch reads them. Pane properties
		/// are skipped only for an image service with a target server. In that case, an overwrite
		/// with a target server returns PostBaseInitAsync's result directly, bypassing every step
		/// from InitializedManifest onward, including ConcludeInitAsync.
		/// </summary>
		public virtual async Task<bool> InitAsync(bool configOnly = false, bool selectionOnly = false, ServiceItemViewModel configService = null, bool overwrite = false, WebMapViewModel parent = null, bool imageService = false, bool isLERC = false, string rasterPath = "", string mapPath = "", string targetServer = "", string targetServerUrl = "", ItemInfoValue? overwriteServiceIvv = null, bool saveSD = false, bool offlineSD = false, string serviceDefinitionSaveLocation = "")
		{
			SharingSession activeSharingSession = SharingModule.GetActiveSharingSession();
			if (activeSharingSession == null)
				return false;
			Reset();
			SetInputParams(configOnly, selectionOnly, configService, overwrite, parent, rasterPath, targetServer, targetServerUrl, saveSD, offlineSD, serviceDefinitionSaveLocation);
			SetMapView();
			await CheckUseServiceID();
			ResetTilingSchemeList();
			SetDockPanePortalFields();
			await InitForOfflineSD();
			UpdateValidFederateServerInfo("MapServer;ImageServer");
			await CheckDefaultDMap107Server();
			if (!imageService || string.IsNullOrWhiteSpace(targetServer))
			{
				InitPaneProperties();
			}
			if (ConfigOnly)
			{
				await InitConfigOnly();

			}
			else
			{
				// imagery services (and associated tile caches and elevation services) have
				// their own 'init'
				if (imageService)
				{
					SetPackageType(esriPackageType.esriPackageType_WebLayer);
					if (!string.IsNullOrWhiteSpace(targetServer))
					{
						if (!await BaseInitAsync(targetServer, targetServerUrl, overwriteServiceIvv))
							return false;
						if (overwriteServiceIvv.HasValue)
						{
							return await PostBaseInitAsync();
						}
					}
					if (!await InitImageService(isLERC, overwriteServiceIvv))
						return false;
				}
				else
				{
					if (!await InitWebLayer())
						return false;
				}
			}
			// InitializedManifest is set before NotifyConfigUIChange so the refreshed UI sees the
			// manifest as ready.
			InitializedManifest = true;
			NotifyConfigUIChange();
			// PostBaseInitAsync runs only when an image manifest was created during the branch
			// above.
			if (_imageManifest != null)
				await PostBaseInitAsync();
			SetIsOnlyHostedService();
			SetActiveConfig();
			SetOfflineSDDefaults();
			// Portal folders are copied from the parent only for a new online share, not for
			// offline SDs or overwrites.
			if (!OfflineServiceDefinition)
			{
				if (!Overwrite)
				{
					SetPortalFolders(parent);
				}
			}
			// The index polygon layer list is cleared before the catalog and hosted-table checks
			// run.
			_indexPolygonLayerList = null;
			await CheckCatalogLayer();
			await CheckHostedTableOnlyMap();
			UpdateSharingPaneMessage();

			//Reset Caching info
			NotifyCachingEstimates(-1, -1);
			//Update FS Config UI
			UpdateFSConfigUI();
			// Runs last, so init ends with the pane neither busy nor modified, whatever the
			// earlier steps set.
			ConcludeInitAsync();
			return true;
		}

		/// <summary>
		/// Records the item's ID and thumbnail, both null when no item is given. The type is
		/// lowercased before matching, so "Feature Service" gives FeatureServer and "Image Service"
		/// gives ImageServer. Any other type, or a null item, gives MapServer.
		/// </summary>
		internal ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType SetOverwriteServiceType(ItemInfoValue? iiv)
		{
			OverwriteItemItemID = iiv?.guid;
			OverwriteItemThumbnailUrl = iiv?.thumbnailPath;
			return (iiv?.type.ToLower() == "feature service")
				? ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.FeatureServer
				: (iiv?.type.ToLower() == "image service")
				? ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.ImageServer
				: ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.MapServer;
		}

		/// <summary>
		/// Takes the service item from Item2 and the folder item from Item3; the tuple's bool in
		/// Item1 is not read here.
		/// </summary>
		internal static void SetIIV(out ItemInfoValue? iiv, Tuple<bool, ItemInfoValue, ItemInfoValue> browseOverwriteServiceRetTuple, out ItemInfoValue? folderIiv)
		{
			iiv = browseOverwriteServiceRetTuple.Item2;
			folderIiv = browseOverwriteServiceRetTuple.Item3;
		}

		/// <summary>
		/// The folder is taken from the item's workspaceFactoryID and becomes an empty string when
		/// the item or that value is null.
		/// </summary>
		private void SetOverwriteImageServiceItemDetails(ItemInfoValue? overwriteServiceIvv, out ItemInfoValue? iiv, out string folder)
		{
			iiv = overwriteServiceIvv;
			OverwriteItemItemID = iiv?.guid;
			OverwriteItemThumbnailUrl = iiv?.thumbnailPath;
			folder = iiv?.workspaceFactoryID ?? string.Empty;
		}

		/// <summary>
		/// Image services write the name under "OverWriteImageName" and other services under
		/// "OverWriteMapName"; nothing is written without a current manifest.
		/// </summary>
		internal void SetManifestMapName(bool imageService)
		{
			FacadeManifest facadeManifest = GetCurrentManifest();
			if (facadeManifest != null)
				facadeManifest.SetProperty(imageService ? "OverWriteImageName" : "OverWriteMapName", ePropertySet.ePropertySetStagingSettings, _overwriteMapName);
		}

		/// <summary>
		/// Only by-ref overwrites, meaning non-hosted overwrite items, load the image service
		/// configuration properties.
		/// </summary>
		private async Task PopulateByRefImageServiceConfigurationPropertiesAsync(ItemInfoValue? iiv)
		{
			if (Overwrite && !_overwriteItem._isHosted)
			{
				await PopulateImageServiceConfigurationPropertiesAsync(iiv);
			}
		}


		/// <summary>
		/// Only image services get their pane title reformatted with the overwritten item's title.
		/// </summary>
		private void SetDisplayTitles(bool imageService, string serviceName, string overwriteTitle)
		{
			DisplayName = serviceName;
			OverwriteDisplayName = overwriteTitle;
			if (imageService)
			{
				Title = string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteWebLayerTitleFormat, OverwriteDisplayName);
			}
		}

		/// <summary>
		/// The message is chosen in order: a non-hosted feature service overwrite gets the by-ref
		/// warning, a table-only feature service gets the table warning, any other by-ref item gets
		/// the by-ref warning, and the rest get the web layer warning. Cancel is the default
		/// button. The final string argument differs between image services and all other types.
		/// </summary>
		private MessageBoxResult ShowOverwriteWarningMessage(ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType serviceType)
		{
			var msg = (!_overwriteItem._isHosted && serviceType == ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.FeatureServer)
				? Properties.Resources.OverwriteMIByRefLayerWarningMessage
				: ((_tableOnly && serviceType == ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.FeatureServer)
					? Properties.Resources.OverwriteWebTableWarningMessage
					: (_overwriteItem._byRef
						? Properties.Resources.OverwriteMIByRefLayerWarningMessage
						: Properties.Resources.OverwriteWebLayerWarningMessage));
			var caption = (_tableOnly && serviceType == ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.FeatureServer)
				? Properties.Resources.OverwriteWebTableCaption
				: Properties.Resources.OverwriteWebLayerCaption;
			return ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(null, msg, caption, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel,
				serviceType == ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.ImageServer
					? "120002530"
					: "120001929");
		}

		private string SetOverwriteServiceName()
		{
			return _overwriteItem._serviceName;
		}

		private static string SetOverwriteTitle(ItemInfoValue? iiv)
		{
			return iiv?.title;
		}

		private void SetOverwriteDefaultPortalRootFolder()
		{
			PortalFolderDisplayName = GetPortalRootFolderName();
		}

		/// <summary>
		/// The incoming folder argument is ignored and replaced by the name looked up from the
		/// portal using the item owner and folder ID. That name is then copied to Folder, the
		/// display name and the overwrite item. The folder selection index is reset to -1 and the
		/// dropdown is closed.
		/// </summary>
		private async Task<string> SetOverwritePortalFolder(string folder)
		{
			folder = await SharingUtilities.GetPortalFolderNameAsync(DockPaneVM.ActivePortalURL, OverwrittenItemOwner, _overwriteItem._folderID);
			Folder = folder;
			PortalFolderDisplayName = Folder;
			_overwriteItem._folderName = folder;
			PortalFolderSelectedIndex = -1;
			if (PortalFolderIsDropDownOpen)
				PortalFolderIsDropDownOpen = false;
			return folder;
		}

		/// <summary>
		/// Reads "isCachedMap" from the parameter list in Item3. The flag changes only when that
		/// parameter is found, and only the exact lowercase "true" sets it.
		/// </summary>
		private void SetOverwriteIsCached(Tuple<bool, string, string, string, string> t)
		{
			string str;
			if (SharingUtilities.GetParameterFromList(t.Item3, "isCachedMap", out str))
				_overwriteItem._isCachedMap = (str == "true");
		}

		/// <summary>
		/// A null or empty service folder name shows the server root folder label.
		/// </summary>
		private void SetOverwriteServerFolderDisplayName()
		{
			ServerFolderSelectedIndex = -1;
			if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
			{
				ServerFolderDisplayName = ArcGIS.Desktop.Sharing.Properties.Resources.ServerFolderRoot;
			}
			else
			{
				ServerFolderDisplayName = _overwriteItem._serviceFolderName;
			}
		}

		/// <summary>
		/// Ordinal string comparison, so owner names that differ only in case count as a non-owner
		/// overwrite.
		/// </summary>
		private void SetNonOwnerOverwrite()
		{
			NonOwnerOverwrite = (OverwrittenItemOwner != DockPaneVM.SignedUserName);
		}

		private void SetOverwritePortalURL()
		{
			OverwrittenPortalURL = DockPaneVM.ActivePortalURL;
			this.OverwrittenAccount = DockPaneVM.SignedUserName;
		}

		/// <summary>
		/// Turns client-side scene caching on only when server caching is unavailable and the
		/// portal is 5.1 or later; it never turns it off.
		/// </summary>
		private void SetSceneCacheOnClient()
		{
			if (!EnableSceneCacheOnServer && DockPaneVM.PortalVersion >= new Version("5.1"))
				SceneCacheOnClient = true;
		}

		/// <summary>
		/// Only ever sets the flag to true; it is never cleared here.
		/// </summary>
		private void SetIsOnlyHostedService()
		{
			if (ConfigOnly || IsScene || Overwrite)
				IsOnlyHostedService = true;
		}

		private void ConcludeInitAsync()
		{
			IsModified = false;
			IsBusy = false;
		}

		private void SetPortalFolders(WebMapViewModel parent)
		{
			if (parent != null)
				PortalFolders = parent.PortalFolders;
		}
		/// <summary>
		/// An SDS feature service is always treated as by-ref. Other types take the by-ref flag
		/// from the overwrite item, or false if there is none. The layer type is updated only for
		/// map image and image services; other types keep their current selection.
		/// </summary>
		private void SetOverwriteByRef()
		{
			if (SDSFeatureService)
			{
				AvoidCopyingData = true;
				SelectedLayerType = SharingLayerTypeOption.SharingLayerType_SDS_Feature;
			}
			else
			{
				AvoidCopyingData = _overwriteItem != null ? _overwriteItem._byRef : false;
				if (this.DynamicMapService)
					SelectedLayerType = AvoidCopyingData ? SharingLayerTypeOption.SharingLayerType_MapImage_ByRef : SharingLayerTypeOption.SharingLayerType_MapImage_ByValue;
				else if (this.ImageService)
					SelectedLayerType = AvoidCopyingData ? SharingLayerTypeOption.SharingLayerType_Imagery_ByRef : SharingLayerTypeOption.SharingLayerType_Imagery_ByValue;
			}
		}

		/// <summary>
		/// Writes backing fields so no notifications fire; _imageService and _elevationService are
		/// left as they are.
		/// </summary>
		private void InitializeDefaultToFeatureService()
		{
			_featureService = true;
			_hostedTileService = false;
			_vectorTileService = false;
			_sceneService = false;
			_dynamicMapService = false;
			_sdsFeatureService = false;
			Tiles3DService = false;
			_selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Feature;
			IsOnlyHostedService = true;
		}
		/// <summary>
		/// Unlike the feature service default, this leaves IsOnlyHostedService unchanged.
		/// </summary>
		private void InitializeDefaultToSDSFeatureService()
		{
			_sdsFeatureService = true;
			_featureService = false;
			_hostedTileService = false;
			_vectorTileService = false;
			_sceneService = false;
			_dynamicMapService = false;
			Tiles3DService = false;
			_selectedLayerType = SharingLayerTypeOption.SharingLayerType_SDS_Feature;
		}

		/// <summary>
		/// Without a portal connection the cache is built locally.
		/// </summary>
		private void SetCachingOption()
		{
			if (!DockPaneVM.IsPortal)
				CacheOption = CacheOption.LocalBuildCache;
		}

		/// <summary>
		/// _elevationManifest must already be set, since both the by-ref flag and the LERC
		/// tolerance are read from it. The two copy flags are always opposites, and the layer type
		/// follows the by-ref flag.
		/// </summary>
		private void InitializeDefaultToElevationService()
		{
			_avoidCopyingData = _elevationManifest.GetByReferenceFlag();
			_copyingData = !_avoidCopyingData;
			_lercTolerance = _elevationManifest.GetSVCManifest().CacheSchema.TileImageInfo.LERCError;
			_selectedLayerType = _avoidCopyingData ? SharingLayerTypeOption.SharingLayerType_Elevation_ByRef : SharingLayerTypeOption.SharingLayerType_Elevation_ByValue;
		}
		/// <summary>
		/// Switches from image to elevation service and defaults the layer type to elevation by-ref
		/// without changing the copy flags.
		/// </summary>
		private void InitializeDefaultToImageServiceLERC()
		{
			_elevationService = true;
			_featureService = false;
			_hostedTileService = false;
			_vectorTileService = false;
			_sceneService = false;
			_dynamicMapService = false;
			_imageService = false;
			Tiles3DService = false;
			_selectedLayerType = SharingLayerTypeOption.SharingLayerType_Elevation_ByRef;
		}
		/// <summary>
		/// The stored MaximumSourceCellSize is unboxed as a double, so it must be held as one. Tags
		/// are joined with commas before SetTags.
		/// </summary>
		private void InitImageServiceNameTags()
		{
			object maxSource = _imageManifest.GetProperty("MaximumSourceCellSize", ePropertySet.ePropertySetConfigurationProperties, "");
			if (maxSource != null)
				this._maxSourceCellSize = (double)maxSource;
			_imageManifest.SetServiceName(this.DisplayName);
			// if we are sharing as a layer image service then all properties will be carried from the layer
			// thumbnail and item description are exceptions though, so fetch from the manifest
			if (!ShowLayerImageService)
			{
				GISClient.SVCManifest svcManifest = _imageManifest.GetSVCManifest();
				if (svcManifest != null)
				{
					Summary = svcManifest.ItemInfo.Snippet;
					if (svcManifest.ItemInfo.Tags != null)
					{
						SetTags(string.Join(",", svcManifest.ItemInfo.Tags));
					}
				}
			}
		}
		/// <summary>
		/// An existing imagery by-ref or by-value choice is kept; any other layer type is replaced
		/// with imagery by-ref. For example, a prior map image by-value choice becomes imagery
		/// by-ref with _avoidCopyingData set to true.
		/// </summary>
		private void InitializeDefaultToImageService()
		{
			// default image service settings before init
			_featureService = false;
			_hostedTileService = false;
			_vectorTileService = false;
			_sceneService = false;
			_dynamicMapService = false;
			_elevationService = false;
			_imageService = true;
			Tiles3DService = false;
			if (_selectedLayerType != SharingLayerTypeOption.SharingLayerType_Imagery_ByRef && _selectedLayerType != SharingLayerTypeOption.SharingLayerType_Imagery_ByValue)
			{
				_selectedLayerType = SharingLayerTypeOption.SharingLayerType_Imagery_ByRef;
			}
			_avoidCopyingData = _selectedLayerType == SharingLayerTypeOption.SharingLayerType_Imagery_ByRef;
			_copyingData = ! _avoidCopyingData;
		}

		private void InitializeDefaultHostedWebTileLayer()
		{
			_hostedTileService = true;
			_vectorTileService = false;
			_featureService = false;
			_sceneService = false;
			_dynamicMapService = false;
			Tiles3DService = false;
			_selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Tile;
		}

		/// <summary>
		/// By-ref feature access is enabled only when the layer is both by-ref and editable. For
		/// example, byRef true with editableMapImage false gives map image by-ref with by-ref
		/// feature access disabled.
		/// </summary>
		protected void InitializeDefaultToMIL(bool byRef, bool editableMapImage)
		{
			_hostedTileService = false;
			_vectorTileService = false;
			_featureService = false;
			_sceneService = false;
			_dynamicMapService = true;
			_enableByRefFeature = byRef && editableMapImage;
			_avoidCopyingData = byRef;
			_copyingData = !byRef;
			Tiles3DService = false;
			_selectedLayerType = byRef ? SharingLayerTypeOption.SharingLayerType_MapImage_ByRef : SharingLayerTypeOption.SharingLayerType_MapImage_ByValue;
		}

		/// <summary>
		/// The by-value flags and layer type are set before the scene server manifest is requested,
		/// so they are already in place when GetManifest runs.
		/// </summary>
		private async Task InitSceneServiceByVal()
		{
			_avoidCopyingData = false;
			_copyingData = true;
			_selectedLayerType = SharingLayerTypeOption.SharingLayerType_Scene_ByValue;
			await GetManifest(ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.SceneServer, ServiceSubType(),
				GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0, "");
		}
		#endregion

		#endregion
	}
}
