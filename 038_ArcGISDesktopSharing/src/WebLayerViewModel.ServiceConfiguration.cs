/*
 * Fills the sharing view model's service configuration from staged service manifests and drives
 * analysis and sharing. Each of the three Populate methods runs only when its service type is on
 * and its manifest exists. They copy enabled extension flags into fields and pick a federated
 * server that matches the manifest's URL, or else the first hosted one; for overwrites of cached
 * map image services they also restore scale and cache settings. SetDefaultSyncOptions defers to
 * the parcel fabric variant when a parcel layer is among the valid layers. ResetEx returns flags,
 * manifests and lists to defaults, and AnalyzeInternal, which Analyze wraps, runs the session
 * analyzer behind a progress dialog.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
	internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
	{
		/// <summary>
		/// Returns at once unless a dynamic map service is selected and its manifest exists. Each
		/// extension found and enabled in the manifest turns its flag on; a missing or disabled
		/// extension leaves the flag as it was, so flags here only go from false to true and
		/// ResetEx is what clears them.
		/// </summary>
		protected async Task PopulateMapImageServiceConfigurationPropertiesAsync(ItemInfoValue? iiv)
		{
			if (!DynamicMapService || DynamicManifest == null)
				return;

			GISClient.SVCExtension featureServerExtension = DynamicManifest.GetExtension(WebLayerViewModel.FeatureServerExtension);
			if (featureServerExtension != null && featureServerExtension.Enabled == true)
			{
				EnableByRefFeature = true;
			}
			//WMS enabled
			GISClient.SVCExtension wmsServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.WMSServerExtension);
			if (wmsServiceExtension != null && wmsServiceExtension.Enabled == true)
			{
				_wmsEnabled = true;
			}
			//WFS enabled
			GISClient.SVCExtension wfsServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.WFSServerExtension);
			if (wfsServiceExtension != null && wfsServiceExtension.Enabled == true)
			{
				_wfsEnabled = true;
			}
			//WCS enabled
			GISClient.SVCExtension wcsServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.WCSServerExtension);
			if (wcsServiceExtension != null && wcsServiceExtension.Enabled == true)
			{
				_wcsEnabled = true;
			}
			//ogcEnabled enabled
			GISClient.SVCExtension oGCServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.OGCServerExtension);
			if (oGCServiceExtension != null && oGCServiceExtension.Enabled == true)
			{
				_ogcEnabled = true;
			}
			//kml enabled
			GISClient.SVCExtension kmlServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.KMLServerExtension);
			if (kmlServiceExtension != null && kmlServiceExtension.Enabled == true)
			{
				_kmlEnabled = true;
			}
			//NA enabled
			GISClient.SVCExtension naServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.NAServerExtension);
			if (naServiceExtension != null && naServiceExtension.Enabled == true)
			{
				NAEnabled = true;
			}

			GISClient.SVCExtension lrServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.LRServerExtension);
			if (lrServiceExtension != null && lrServiceExtension.Enabled == true)
			{
				_lrEnabled = true;
			}

			GISClient.SVCExtension vmextension = DynamicManifest.GetExtension(WebLayerViewModel.VersionManagementServerExtension);
			if (vmextension != null && vmextension.Enabled == true)
			{
				_versionManagementEnabled = true;
			}

			GISClient.SVCExtension drServiceExtension = DynamicManifest.GetExtension(WebLayerViewModel.DRServerExtension);
			if (drServiceExtension != null && drServiceExtension.Enabled == true)
			{
				_drEnabled = true;
			}
			//validation enabled
			GISClient.SVCExtension valExtension = DynamicManifest.GetExtension(WebLayerViewModel.ValidationServerExtension);
			if (valExtension != null && valExtension.Enabled == true)
			{
				_validationEnabled = true;
			}

			// The manifest's by-reference setting decides the data mode. For 3D content that is
			// not scene-only, by reference is forced and the overwrite warning shown whenever the
			// manifest is by value or the by-reference feature is off; otherwise a by-value
			// manifest switches to copying data. A by-reference manifest outside the 3D case
			// leaves the current choice untouched.
			bool byref = DynamicManifest.GetSVCManifest().ByReference;
			if (For3DNonSceneOnly)
			{
				// Always share by reference and enable the by reference feature
				if (!byref || !EnableByRefFeature)
				{
					_avoidCopyingData = true;
					_copyingData = false;
					_enableByRefFeature = true;
					_selectedLayerType = SharingLayerTypeOption.SharingLayerType_MapImage_ByRef;
					Show3DLayerOverwriteWarning = Visibility.Visible;
					NotifyPropertyChanged(() => Show3DLayerOverwriteWarning);
				}
			}
			else if (!byref)
			{
				_avoidCopyingData = false;
				_copyingData = true;
				_selectedLayerType = SharingLayerTypeOption.SharingLayerType_MapImage_ByValue;
			}

			// Any exception from the lookup or server check is caught and ignored, so
			// configuration continues with whatever server selection was reached.
			try
			{
				string serviceServerUrl = DynamicManifest.GetSVCManifest().ItemInfo.Url;
				// For non-map services the server is matched case-insensitively against each valid
				// server's URL or admin URL, falling back to the first hosted server; for map
				// services the current selection is kept. If the result is null, the connection ID
				// keeps its value.
				if (!IsMapService)
				{
					_selectedFederatedServer = ValidFederatedServerInfos.Where(o => o.URL.Equals(serviceServerUrl, StringComparison.OrdinalIgnoreCase)
					|| o.AdminURL.Equals(serviceServerUrl, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

					if (_selectedFederatedServer == null)
					{
						_selectedFederatedServer = ValidFederatedServerInfos.Where(x => x.IsHosted == true).FirstOrDefault();
					}
				}
				if (_selectedFederatedServer != null)
				{
					_serverConnectionID = _selectedFederatedServer.Index;
					// Server details are checked once; IsServerChecked skips the call on later
					// passes.
					if (!_selectedFederatedServer.IsServerChecked)
					{
						await SharingUtilities.CheckFedratedServerInfo(_selectedFederatedServer, "");
					}
				}
			}
			catch
			{
			}
			// KeepExistingMapCache is cleared first and set true again only on the cached
			// overwrite path below.
			DynamicManifest.GetSVCManifest().KeepExistingMapCache = false;
			// Example: overwriting with any draw option other than DrawDynamically makes this
			// true; a new share, or an overwrite that draws dynamically, makes it false.
			_isOverwriteCachedMapImageService = (DrawServiceOption != DrawingOption.DrawDynamically && Overwrite);
			if (IsOverwriteCachedMapImageService)
			{
				// Without a cache schema, tile cache info or spatial reference the method returns
				// here, which also skips the DrawServiceOption update at the end.
				if (DynamicManifest.GetSVCManifest().CacheSchema == null
					|| DynamicManifest.GetSVCManifest().CacheSchema.TileCacheInfo == null || DynamicManifest.GetSVCManifest().CacheSchema.TileCacheInfo.SpatialReference == null)
				{
					//can't identify the tiling service schema
					return;
				}
				// Scales are captured before the tiling scheme load and written back afterwards,
				// so the configured range stays what it was before the load.
				object objMinScale = DynamicManifest.GetProperty("minScale", ePropertySet.ePropertySetConfigurationProperties, "");
				object objMaxScale = DynamicManifest.GetProperty("maxScale", ePropertySet.ePropertySetConfigurationProperties, "");
				if (iiv != null)
				{
					// The scheme file path is recorded only when an existing item was supplied and
					// loading its scheme succeeded.
					bool blnLoadTilingSchemeSchemeFromService = await LoadTilingSchemeFromService(iiv.Value);
					if (blnLoadTilingSchemeSchemeFromService)
						_overwriteCachedMapImageServiceTilingServiceFilePath = DynamicManifest.GetProperty("TileCacheSchemaFile", ePropertySet.ePropertySetStagingSettings, "")?.ToString();
				}
				DynamicManifest.SetProperty("minScale", ePropertySet.ePropertySetConfigurationProperties, objMinScale, "");
				DynamicManifest.SetProperty("maxScale", ePropertySet.ePropertySetConfigurationProperties, objMaxScale, "");
				// The current scale levels, scale texts and cache directory are copied into the
				// _overwriteCachedMapImageService fields as the overwrite baseline.
				_overwriteCachedMapImageServiceMinScaleLevel = MinScaleLevel;
				_overwriteCachedMapImageServiceMaxScaleLevel = MaxScaleLevel;
				_overwriteCachedMapImageServiceMaxScaleLevelText = MaxScale;
				_overwriteCachedMapImageServiceMinScaleLevelText = MinScale;
				// Overwriting keeps the existing map cache but not existing data, and switches to
				// manual cache building with a zero size estimate.
				DynamicManifest.GetSVCManifest().KeepExistingMapCache = true;
				DynamicManifest.GetSVCManifest().KeepExistingData = false;
				CacheOption = CacheOption.ManualBuildCache;
				EstimatedStorageText = "0";
				// An empty LOD selection is stored when none exists, so the staging setting is not
				// null after this path.
				if (DynamicManifest.GetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings, "") == null)
					DynamicManifest.SetProperty("SelectedLODLevels", ePropertySet.ePropertySetStagingSettings, "", "");
				_overwriteCachedMapImageServiceCacheDirectory = SelectedCacheDirectory.KeyValue;
				// The directory check completes before the saved directory is re-applied, and
				// caching status is fetched last.
				await CheckServerCacheDirectory();
				SetSelctedServerCacheDir(_overwriteCachedMapImageServiceCacheDirectory);
				await RetrieveCachingStatus();
			}
			else
			{
				DynamicManifest.GetSVCManifest().KeepExistingMapCache = false;
			}
			// On overwrite the draw option follows the item being replaced: a cached original
			// gives UseNewCache, anything else, including a null item, gives DrawDynamically.
			if (Overwrite == true)
			{
				//Use _overwriteItem._isCachedMap rather than IsCachedMapImageService which changed due to manifest changing
				if (_overwriteItem != null && _overwriteItem._isCachedMap)
				{
					DrawServiceOption = DrawingOption.UseNewCache;
				}
				else
				{
					DrawServiceOption = DrawingOption.DrawDynamically;
				}
			}
		}

		/// <summary>
		/// Same pattern for image services, but only the WMS and WCS flags are read. A by-value
		/// manifest switches the layer type to imagery by value only for new shares.
		/// </summary>
		protected async Task PopulateImageServiceConfigurationPropertiesAsync(ItemInfoValue? iiv)
		{
			if (!ImageService || ImageServiceManifest == null)
				return;

			//WMS enabled
			GISClient.SVCExtension wmsServiceExtension = ImageServiceManifest.GetExtension(WebLayerViewModel.WMSServerExtension);
			if (wmsServiceExtension != null && wmsServiceExtension.Enabled == true)
			{
				_wmsEnabled = true;
			}
			//WCS enabled
			GISClient.SVCExtension wcsServiceExtension = ImageServiceManifest.GetExtension(WebLayerViewModel.WCSServerExtension);
			if (wcsServiceExtension != null && wcsServiceExtension.Enabled == true)
			{
				_wcsEnabled = true;
			}

			bool byref = ImageServiceManifest.GetSVCManifest().ByReference;

			if (!Overwrite && !byref)
			{
				// Keep the by ref as true when overwrite
				SelectedLayerType = SharingLayerTypeOption.SharingLayerType_Imagery_ByValue;
			}

			try
			{
				string serviceServerUrl = ImageServiceManifest.GetSVCManifest().ItemInfo.Url;
				// The server lookup is skipped when publishing to a standalone server, keeping the
				// current selection.
				if (!PublishToStandaloneServer)
				{
					_selectedFederatedServer = ValidFederatedServerInfos.Where(o => o.URL.Equals(serviceServerUrl, StringComparison.OrdinalIgnoreCase)
					|| o.AdminURL.Equals(serviceServerUrl, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

					if (_selectedFederatedServer == null)
					{
						_selectedFederatedServer = ValidFederatedServerInfos.Where(x => x.IsHosted == true).FirstOrDefault();
					}
				}
				if (_selectedFederatedServer != null)
				{
					_serverConnectionID = _selectedFederatedServer.Index;
					if (!_selectedFederatedServer.IsServerChecked)
                    {
						await SharingUtilities.CheckFedratedServerInfo(_selectedFederatedServer, "");
					}
				}
			}
			catch
			{
			}

			// Awaits one short timer delay before updating the manifest flag.
			await Task.Delay(1);
			ImageServiceManifest.GetSVCManifest().KeepExistingMapCache = false;
			// Unlike the map image path, cached overwrite here depends on DrawMapImageFromCache,
			// and no cache settings are restored.
			_isOverwriteCachedMapImageService = (DrawMapImageFromCache && Overwrite);
		}

		/// <summary>
		/// Only selects the federated server, and does so with no standalone check; exceptions are
		/// ignored as in the other Populate methods.
		/// </summary>
		protected async Task PopulateSDSFeatureServiceConfigurationPropertiesAsync(ItemInfoValue? iiv)
		{
			if (!SDSFeatureService || SDSFeatureManifest == null)
				return;

			try
			{
				string serviceServerUrl = SDSFeatureManifest.GetSVCManifest().ItemInfo.Url;
				_selectedFederatedServer = ValidFederatedServerInfos.Where(o => o.URL.Equals(serviceServerUrl, StringComparison.OrdinalIgnoreCase)
				|| o.AdminURL.Equals(serviceServerUrl, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

				if (_selectedFederatedServer == null)
				{
					_selectedFederatedServer = ValidFederatedServerInfos.Where(x => x.IsHosted == true).FirstOrDefault();
				}
				if (_selectedFederatedServer != null)
				{
					_serverConnectionID = _selectedFederatedServer.Index;
					if (!_selectedFederatedServer.IsServerChecked)
					{
						await SharingUtilities.CheckFedratedServerInfo(_selectedFederatedServer, "");
					}
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// A null URI returns without changes. Replica tracking is queried on a QueuedTask with the
		/// current project's ID, and any exception there counts as not enabled.
		/// </summary>
		protected async Task SetDefaultParcelFabricSyncOptions(string pfLayerURI)
        {
			if (pfLayerURI == null)
				return;

			bool replicaTrackingEnabled = false;
			await QueuedTask.Run(() =>
			{
				try
                {
					replicaTrackingEnabled = SharingModule.SharingService.GetIsReplicaTrackingEnabled(Project.Current.GetID(), pfLayerURI);
				}
				catch
				{
					replicaTrackingEnabled = false;
				}
			});

			// With tracking on, sync is enabled with a version per downloaded map. Without it, a
			// staging setting equal to "true" (case-insensitive) sets versioning to none, and any
			// other value leaves the options as they are. This branch reads DynamicManifest, which
			// SetDefaultSyncOptions checks for null before calling.
			if (replicaTrackingEnabled)
			{
				FSSyncCapability = true;
				VersioningSyncOption = SyncVersionCreationRule.versionPerDownloadedMap;
			}
			else
			{
				object hasBranchVersionedRegisteredTable = DynamicManifest.GetProperty(HasBranchVersionedRegisteredTable, ePropertySet.ePropertySetStagingSettings, "");
				if (hasBranchVersionedRegisteredTable != null && hasBranchVersionedRegisteredTable.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
				{
					VersioningSyncOption = SyncVersionCreationRule.none;
				}
			}
		}

		/// <summary>
		/// Does nothing for scenes, scene services, a missing dynamic manifest, or an overwrite
		/// that already has sync on.
		/// </summary>
		protected async Task SetDefaultSyncOptions()
		{
			if (IsScene || SceneService || DynamicManifest == null)
				return;

			if (Overwrite && FSSyncCapability == true)
				return;

			List<Layer> validLayerList;
			// The list is copied under the lock so the loop can await without holding it; C# does
			// not allow await inside a lock block.
			lock (_locks)
			{
				validLayerList = _validLayerList.ToList();
			}
			foreach (var layer in validLayerList)
			{
				// The first parcel layer decides the defaults and ends the method, so the
				// branch-versioned check below runs only when no parcel layer exists.
				if (layer is ParcelLayer)
				{
					await SetDefaultParcelFabricSyncOptions(layer.URI);
					return;
				}
			}

			// Reads the current manifest rather than DynamicManifest; a null manifest gives a null
			// value and nothing changes.
			object hasBranchVersionedRegisteredTable = GetCurrentManifest()?.GetProperty(HasBranchVersionedRegisteredTable, ePropertySet.ePropertySetStagingSettings, "");
			if (hasBranchVersionedRegisteredTable != null && hasBranchVersionedRegisteredTable.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
			{
				VersioningSyncOption = SyncVersionCreationRule.none;
			}
		}

		/// <summary>
		/// Restores defaults before a new sharing session; feature service is the only service type
		/// left on. The layer and table collections are cleared under _locks, the same lock
		/// SetDefaultSyncOptions takes to copy them.
		/// </summary>
		public override void ResetEx()
		{
			_parent = null;
			ShowConfig = false; // Whether config panel is visible
			ShowProperties = false; // Whether properties panel is visible

			ShowSuccess = Visibility.Collapsed; // Whether show success message
			ShowError = Visibility.Collapsed; // Whether show error message
			ShowOverwriteError = Visibility.Collapsed; // Whether show overwrite error message
			ShowLayerTypeWarning = Visibility.Collapsed; // Whether to show layer type warning
			ShowSharingPaneErrorMessage = Visibility.Collapsed; // Whether to show sharing pane error message
			ShowHostedTableMessage = Visibility.Collapsed;
			ShowHostedTableSOEMessage = Visibility.Collapsed;
			ShowHasOrphanedCache = Visibility.Collapsed;
			ShowNoOrphanedCache = Visibility.Collapsed;
			ShowInstantTypeChangeInfo = Visibility.Collapsed;
			_isSharing = false;
			_showMessages = false;
			IsScene = false;
			_hasMosaic = false;
			HasBDAWLayer = false;
			HasNoDocDbLayer = false;
			_hostedTileService = false;
			_vectorTileService = false;
			_featureService = true;
			_sceneService = false;
			_dynamicMapService = false;
			_imageService = false;
			_elevationService = false;
			SDSFeatureService = false;
			ExtractedCacheService = false;
			Tiles3DService = false;
			KnowledgeGraphLayerService = false;
			VideoService = false;
			_featureManifest = null;
			_tileManifest = null;
			_vectorTileManifest = null;
			_vectorTileByRefManifest = null;
			_vectorTileByValueManifest = null;
			_dynamicManifest = null;
			_imageManifest = null;
			_elevationManifest = null;
			_sdsFeatureManifest = null;
			_extractedCacheManifest = null;
			_knowledgeGraphLayerManifest = null;
			_videoServiceManifest = null;
			_avoidCopyingData = false;
			_copyingData = true;
			WMSEnabled = false;
			WFSEnabled = false;
			WCSEnabled = false;
			OGCEnabled = false;
			KMLEnabled = false;
			LREnabled = false;
			DREnabled = false;
			VersionManagementEnabled = false;
			ValidationEnabled = false;
			NAEnabled = false;
			TopoMappingEnabled = false;
			_enableByRefFeature = false;
			_serverConnectionID = -1; // default to the host itself
			SceneOnly = false;
			For3DNonSceneOnly = false;
			Show3DLayerOverwriteWarning = Visibility.Collapsed;
			AutoBuildSceneCache = true;
			ManualBuildSceneCache = false;
			lock (_locks)
			{
				LayerItems.Clear();
				TableItems.Clear();
				_validLayerList.Clear();
				_validTableList.Clear();
				_additionalFSItemList.Clear();
			}
			_panelHeader.Clear();
			SelectedIndex = 0;
			SceneConfigTabIndex = 0;
			VectorTileConfigTabIndex = 0;
			WebLayerConfigTabIndex = 0;
			IsExternalSharingProcess = SharingModule.RunningExternalSharingProcess;
			IsSharingProcessRunning = false;
			LayerConfigs.layers.Clear();
			PointLayerConfigs.Clear();
			LineLayerConfigs.Clear();
			PolygonLayerConfigs.Clear();
			_cdwLayerInfoMILConfigs.Clear();
			_cdwLayerInfoSDSConfigs.Clear();
			CurrentJobID = 0;
			_initializedManifest = false;
			// TilingSchemaList must hold at least one entry or this indexing throws; the first
			// entry becomes both the selected and the previous scheme.
			_selectedTilingSchema = TilingSchemaList[0];
			_previousSelectedTilingScheme = _selectedTilingSchema;
			_succeededLoadedTilingScheme = true;
			_selectedTilingSchemaName = "";
			_updatingLayers = false;
			ValidToOverwrite = true;
			_loadMDFromWebLayer = true;
			// The two metadata source flags are kept opposite: web layer true, map or layer false.
			_loadMDFromMapOrLayer = !_loadMDFromWebLayer;
			Is3DFGDB = false;
			Is3DMultiPatch = false;
			Is3DObject = false;
			Is3DLine = false;
			Is3DPoint = false;
			Is3DPolygon = false;
			IsPointCloud = false;
			Is3DBuilding = false;
			Is3DVoxel = false;
			IsIntegratedMesh = false;
			IsGaussianSplat = false;
			IsShareSLPK = false;
			SLPKFileSize = -1;
			SelectedLayerConfig = null;
			IsLocalScene = false;
			IsOnlyHostedService = false;
			_localCacheFolder = SharingUtilities.GetUserCacheLocation();
			ValidTempPath = Visibility.Collapsed;
			ValidIndexPolygon = Visibility.Collapsed;
			ShowWebTileLayerNoBasemap = Visibility.Collapsed;
			ShowWebTileLayerMismatchSpatialRef = Visibility.Collapsed;
			_hasOrphanedCache = false;
			_checkedOrphanedCacheFolder = "";
			_checkedOrphanedCacheName = "";
			_checkedOrphanedCacheUrl = "";
			_orphanedCacheTilingSchemeFile = "";
			NoValidFederatedServer = false;
			OverwrittenItemOwner = string.Empty;
			_isOverwriteCachedMapImageService = false;
			_overwriteCachedMapImageServiceCacheDirectory = string.Empty;
			_overwriteCachedMapImageServiceTilingServiceFilePath = string.Empty;
			_hasRetrievedCachingStatus = false;
			_isRetrievingCachingStatus = false;
			_cachingStatus = null;
			_tilesToCreate = 0;
			_estimatedStorageText = string.Empty;
			_selectedFederatedServer = null;
			CustomSOEsVM.Clear();
			WFSServiceProperties.Clear();
			WMSServiceProperties.Clear();
			WCSServiceProperties.Clear();
			ValidPrefix = Visibility.Collapsed;
			HostWFSEnabled = false;
			CustomizedHostWFSNamespace = false;
			CustomizedHostWFSPrefix = false;
			HostWFSProps.Clear();
			ServerCacheDirectories.Clear();
			HostedTableOnlyMap = false;
			ValidAOICacheWarning = Visibility.Collapsed;
			_buildTilesViewModel = null;
			_estimateCacheSizeViewModel = null;
			PublishToStandaloneServer = false;
			IsAdvancedConfigParametersExpanded = false;
			RestURL = Resources.URLDefaultMessage;
			LinkURL = "";
			_activeMap = null;
			_currentViewerID = -1;
			ServerCacheDirectoryLoaded = false;
			AutoSwitchUsingOrphaneCache = false;
			_serverConnectionID = -1; // default to the host itself
			ManualBuildCacheByOrphanedCache = false;
			_initializingFSConfig = false;
			_initializedTilingSchema = false;
			_initializedSDSFSConfig = false;
			_offlineSDVersionType = OfflineSDVersionTypeOption.OfflineSDVersionEnterprise10x;
			_multiTPKXThreasholdInGB = 100; // default
			_onlineSupport3DObject = true; // default

			// A per-user registry value can override the 100 GB default. Example: a stored value
			// of "250" gives 250; a value that does not convert leaves 100. A missing key or value
			// also keeps the default, and the key is closed after reading.
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ESRI\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Sharing");
			if (regKey != null)
			{
				object regValue = regKey.GetValue("MultiTPKXsThresholdSizeInGB");
				if (regValue != null)
				{
					try
					{
						_multiTPKXThreasholdInGB = Convert.ToDouble(regValue.ToString());
					}
					catch (Exception)
					{
					}
				}
				regKey.Close();
			}

			// True for offline service definitions, or for portals whose version is below 10.3,
			// such as 10.2.1; false otherwise.
			_avoidWriteCIMSymbolsToWebLayer = OfflineServiceDefinition || (DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new Version("10.3")); // set 10.2 on-premise default property
			_changedAvoidWriteCIMSymbols = false;
			WriteOverwriteOfflineSD = false;
			ExtractedCache3DTilesIntegratedMesh = true;
			ExtractedCache3DTiles3DObject = false;
			HasCatalogLayer = false;
			HasOrientedImageryLayer = false;
			_showLayerImageService = false;
		}

		public override async Task Analyze()
		{
			await AnalyzeInternal();
		}

		/// <summary>
		/// Returns false only when the name is too long or analysis throws; a missing session
		/// returns true without analyzing.
		/// </summary>
		public virtual async Task<bool> AnalyzeInternal()
		{
			CurrentJobID = -1;
			HideJobMessage();

			// Validate the length of the service name.
			if (!ValidateNameLength())
				return false;

			// Wait for the indicator to show
			if (!_isSharing) IsBusy = true;

			// This runs before the session check, so the flag is set even when no session exists.
			_hasAnalyzed = true;

			// The map view is activated first when the right one is not already active.
			if (!DockPaneVM.IsRightActiveMapView())
			{
				DockPaneVM.ActivateCurrentMapView();
				DockPaneVM.Activate();
			}

			SharingSession session = SharingModule.GetActiveSharingSession();
			if (session == null)
			{
				if (!_isSharing) IsBusy = false;
				return true;
			}

			// Old results are cleared and the results view refreshed before the new run.
			if (session.AnalyzeSession.AnalyzerResultsCollection.Count > 0)
				session.AnalyzeSession.AnalyzerResultsCollection.Clear();
			DockPaneVM.AnalyzerResultsVM.UpdateAnalyzeSession();// clear results and refresh

			// Show messages pane
			if (!_showMessages && !FrameworkApplication.TestMode)
			{
				// The messages panel header is added only once until ResetEx clears _showMessages,
				// and never in test mode.
				PanelHeader panel = new PanelHeader();
				panel.Text = Resources.Messages;
				SharingMapPanelHeader.Add(panel);
				_showMessages = true;
			}

			// Create the ProgressDialog
			ProgressDialog progDlg = new ProgressDialog(Resources.AnalyzingProgress, false);
			ProgressorSource progSrc = new ProgressorSource(progDlg);
			// The progressor is registered on the module as the active progress source for the
			// duration of the analysis.
			SharingModule.ActiveProgressSource = progSrc;
			progDlg.Show();
			try
			{
				// A standalone analysis first pushes the cache location, config and sharing info
				// and selects a result tab; during a share only the analyzer runs.
				if (!_isSharing)//analyze without share
				{
					SetUserCacheLocation(LocalCacheLocation, false);
					UpdateConfig();
					UpdateSharingInfo(true);
					// Example: saving a web layer gives tab 1; SLPK, extracted cache or knowledge
					// graph gives 2; anything else gives 3.
					SelectedIndex = _saveWebLayer ? 1 : (IsShareSLPK || ExtractedCacheService || KnowledgeGraphLayerService) ? 2 : 3;// if _saveWebLayer is true we only have the "Item" tab available
					DockPaneVM.AnalyzerResultsVM.IsAnalyzing = true;
					await session.Analyze(false, false, progSrc.Progressor);
					DockPaneVM.AnalyzerResultsVM.IsAnalyzing = false;
				}
				else //handle instant share with analyze
				{
					DockPaneVM.AnalyzerResultsVM.IsAnalyzing = true;
					await session.Analyze(false, false, progSrc.Progressor);
					DockPaneVM.AnalyzerResultsVM.IsAnalyzing = false;
				}
				progDlg.Hide();
				return true;
			}
			catch (Exception)
			{
				// On failure the analyzing flag and dialog are reset and false is returned; the
				// finally block still clears IsBusy for standalone runs.
				DockPaneVM.AnalyzerResultsVM.IsAnalyzing = false;
				progDlg.Hide();
				return false;
			}
			finally
			{
				if (!_isSharing) IsBusy = false;
			}
		}

		public override async Task StageSD()
		{
			// Set the stage and share by overwrite to true
			SaveServiceDefinition = true;

			// Staging and sharing both go through Share_Internal, differing only in this argument
			// and the SaveServiceDefinition flag set above.
			await Share_Internal(true);
		}

		public override async Task Share()
		{
			await Share_Internal(false);
		}
	}	
}
