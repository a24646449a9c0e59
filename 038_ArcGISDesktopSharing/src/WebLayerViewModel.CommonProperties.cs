/*
 * Keeps the web layer sharing view model's configuration state in step with the service type the
 * user selects. Each Set*Service method runs only when its service type is on. It marks the
 * manifest uninitialized if none exists yet, awaits SetCurrentManifest with a server type and
 * optional tiling scheme XML, runs initialization steps, and then calls NotifyConfigUIChange so
 * bound properties are read again. For scenes, default layer publishing properties arrive as JSON
 * from the active sharing session, are stored in LayerConfigs, mirrored into LayerConfigsVM, and
 * written back before being serialized. Snapshot layer options are saved into the current
 * manifest's staging settings.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using System.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	#region Common Properties
	internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
	{
		/// <summary>
		/// Raises change notifications for the service-type, capability and extension flags so
		/// bindings re-read them, then hands off to the other notify and update helpers at the end.
		/// </summary>
		protected void NotifyConfigUIChange()
		{
			NotifyPropertyChanged("FeatureService");
			NotifyPropertyChanged("SceneService");
			NotifyPropertyChanged("HostedTileService");
			NotifyPropertyChanged("VectorTileService");
			NotifyPropertyChanged("ImageService");
			NotifyPropertyChanged("SDSFeatureService");
			NotifyPropertyChanged("CanModifyFSEdit");
			NotifyPropertyChanged("CanModifyEditFSAll");
			NotifyPropertyChanged("CanModifyEditFSUpdate");
			NotifyPropertyChanged("CanModifyEditFSAdd");
			NotifyPropertyChanged("FSEditCapability");
			NotifyPropertyChanged("FSEditCapabilityAll");
			NotifyPropertyChanged("FSEditCapabilityUpdateOnly");
			NotifyPropertyChanged("FSEditCapabilityAddOnly");
			NotifyPropertyChanged("CanModifyFSExportData");
			NotifyPropertyChanged("CanModifyFSSync");
			NotifyPropertyChanged("SupportByRefSceneService");
			NotifyPropertyChanged("SupportDynamicMapServer");
			NotifyPropertyChanged("SupportHostWFS");
			NotifyPropertyChanged("PublishToStandaloneServer");
			NotifyPropertyChanged("ShowConfigPooling");
			NotifyPropertyChanged("IsCandidateToSaveConnectedSD");
			NotifyPropertyChanged("IsServiceTypeForSaveConnectedSD");
			NotifyPropertyChanged("ShowPublicDataCollection");
			NotifyPropertyChanged("ShowCreateSnapshot");
			NotifyPropertyChanged("ShowSDSFeatureService");
			NotifyPropertyChanged("ShowCreateSnapshotOption");
			NotifyPropertyChanged("SupportTableOnlyMapServer");

			// Cache and tiling properties are notified only when at least one tile, vector tile,
			// elevation, image or map manifest exists; with none, they are left alone.
			if (_tileManifest != null || VectorTileManifest != null || _elevationManifest != null || _imageManifest != null || _dynamicManifest != null)
			{
				NotifyPropertyChanged("HasOrphanedCache");
				NotifyPropertyChanged("IsTilingSchemeEnabled");
				NotifyPropertyChanged("DrawServiceOption");
				NotifyPropertyChanged("HasOrphanedCacheMessage");
				// These two visibilities are set directly and never both Visible. An orphaned
				// cache on a map image service gives Visible and Collapsed; if neither map image
				// nor image service is on, both are Collapsed.
				ShowHasOrphanedCache = HasOrphanedCache && (DynamicMapService || ImageService) ? Visibility.Visible : Visibility.Collapsed;
				ShowNoOrphanedCache = !HasOrphanedCache && (DynamicMapService || ImageService) ? Visibility.Visible : Visibility.Collapsed;
				NotifyPropertyChanged("CeilingCacheLevel");
				NotifyPropertyChanged("FloorCacheLevel");
				NotifyPropertyChanged("MinScale");
				NotifyPropertyChanged("MinScaleImage");
				NotifyPropertyChanged("MinScaleLevel");
				NotifyPropertyChanged("MinScaleName");
				NotifyPropertyChanged("MaxScale");
				NotifyPropertyChanged("MaxScaleImage");
				NotifyPropertyChanged("MaxScaleLevel");
				NotifyPropertyChanged("MaxScaleName");
				NotifyPropertyChanged("CacheSize");
				NotifyPropertyChanged("CacheOption");
				NotifyPropertyChanged("MinCellSize");
				NotifyPropertyChanged("MaxCellSize");
				NotifyPropertyChanged("ShowTilingScheme");

				NotifyPropertyChanged("ShowCacheTileOptions");
				// The check runs before its notification below, so the binding reads the value
				// after the check.
				CheckWebTileLayerMismatchSpatialRef();
				NotifyPropertyChanged("ShowWebTileLayerMismatchSpatialRef");

				NotifyPropertyChanged("SelectedTilingSchema");
				NotifyPropertyChanged("ShowMapImageCacheOption");
				NotifyPropertyChanged("ShowTilingSchemeName");
				NotifyPropertyChanged("SelectedTileFormat");
				NotifyPropertyChanged("TileCompression");
				NotifyPropertyChanged("EnableTileCompression");
				NotifyPropertyChanged("IsIndexPolygonEnabled");
				NotifyPropertyChanged("IndexPolygonsTooltip");
				NotifyPropertyChanged("SupportAreaOfInterest");
				NotifyPropertyChanged("AllowChangeTilingSchemaFormat");
			}

			NotifyPropertyChanged("ShowNetworkAnalystOption");
			NotifyPropertyChanged("ShowAdditionalOutputLayerOptions");
			NotifyPropertyChanged("SupportLRCapabilities");
			NotifyPropertyChanged("SupportVersionManagerCapabilities");
			NotifyPropertyChanged("SupportDRCapabilities");
			NotifyPropertyChanged("SupportValidationCapabilities");
			NotifyPropertyChanged("SupportTopoMappingCapabilities");
			NotifyPropertyChanged("CanShareNASOE");
			NotifyPropertyChanged("CanShareLRSOE");
			NotifyPropertyChanged("CanShareDRSOE");
			NotifyPropertyChanged("CanShareValidationSOE");
			NotifyPropertyChanged("CanShareVersionManagerSOE");
			NotifyPropertyChanged("CanShareWFSSOE");
			NotifyPropertyChanged("CanShareWCSSOE");
			NotifyPropertyChanged("CanShareOGCSOE");
			NotifyPropertyChanged("CanShareKMLSOE");
			NotifyPropertyChanged("ShowCapabilities");
			NotifyPropertyChanged("ServerCacheDirectoryTooltip");
			NotifyPropertyChanged("SupportSceneExportData");
			NotifyConfigParameter();
			NotifyFeatureProperties();
			NotifyTileProperties();
			UpdateSceneCacheOption();
			UpdateVectorTileCacheOption();
		}

		/// <summary>
		/// Asks the active sharing session for default layer publishing properties of the active
		/// map view and deserializes the returned JSON into LayerConfigs. With no session, nothing
		/// changes.
		/// </summary>
		private async Task SetLayerConfigItemsAsync()
		{
			var sharingSession = SharingModule.GetActiveSharingSession();
			if (sharingSession == null)
				return;

			string layerUris = "";
			string tableUris = "";
			// URIs are gathered only in config-only or selection-only mode; otherwise both strings
			// stay empty. Layers with URIs A and B give "A|B".
			if (ConfigOnly || SelectionOnly)
			{
				foreach (var item in LayerItems)
				{
					if (layerUris != "")
						layerUris += "|";

					layerUris += item.Layer.URI;
				}

				foreach (var item in TableItems)
				{
					if (tableUris != "")
						tableUris += "|";

					tableUris += item.Table.URI;
				}
			}

			try
			{
				var propertyString = await sharingSession.CreateDefaultLayerPublishingProps(ArcGIS.Desktop.Core.Project.Current.GetID(), SharingModule.MappingInternal.ActiveMapView.MapURI, layerUris, tableUris);
				// A blank result leaves the previous LayerConfigs in place.
				if (!string.IsNullOrWhiteSpace(propertyString))
					LayerConfigs = System.Text.Json.JsonSerializer.Deserialize<LayerConfigItems>(propertyString);
			}
			catch
			{
				// Any failure, in the session call or in deserialization, keeps the old
				// LayerConfigs and shows an error dialog unless running in test mode.
				if (!FrameworkApplication.TestMode)
					ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Properties.Resources.CreateLayerPublishingPropsFailMessage,
						Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Matches LayerConfigsVM to configItems by URL while holding _locks. Entries whose URL has
		/// gone are removed, the rest are updated in place, and new layers are appended. With
		/// updateVM false the list is cleared first, so every entry is rebuilt.
		/// </summary>
		private void UpdateLayerConfigsVM(LayerConfigItems configItems, bool updateVM)
		{
			if (configItems == null)
				return;

			lock (_locks)
			{
				if (!updateVM)
					LayerConfigsVM.Clear();

				try
				{
					// A selection whose URL no longer appears in the new configuration is cleared.
					if (SelectedLayerConfig != null && configItems.layers.Find(x => (x.uri == SelectedLayerConfig.URL)) == null)
						SelectedLayerConfig = null;

					// The loop walks backwards so that RemoveAt does not shift entries not yet
					// visited.
					for (int i = LayerConfigsVM.Count - 1; i >= 0; i--)
					{
						var layerConfigItem = configItems.layers.Find(x => (x.uri == LayerConfigsVM[i].URL));
						if (layerConfigItem == null)
							LayerConfigsVM.RemoveAt(i);
						else
						{
							LayerConfigsVM[i].UpdateLayerInfo(layerConfigItem, false);
						}
					}

					// Only URLs missing after reconciliation are added, so existing order is kept.
					// With entries [A,B] and config [B,C], A is removed, B is updated and C is
					// appended, giving [B,C].
					foreach (var item in configItems.layers)
					{
						if (LayerConfigsVM.FirstOrDefault(x => x.URL == item.uri) == null)
							LayerConfigsVM.Add(new LayerConfigItemVM(item, this));
					}
				}
				catch
				{
					if (!FrameworkApplication.TestMode)
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Properties.Resources.UpdateLayerPublishingPropsFailMessage,
						Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
				}
			}

		}
		/// <summary>
		/// Works only for scenes. Dispatcher.Invoke runs the reconciliation on the UI thread and
		/// waits for it, so the selection check below sees the updated list.
		/// </summary>
		private async Task UpdateLayerConfigItemsAsync(bool update = false)
		{
			if (!IsScene)
				return;

			await SetLayerConfigItemsAsync();
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				UpdateLayerConfigsVM(LayerConfigs, update);
			}));

			if (LayerConfigsVM.Count > 0 && SelectedLayerConfig == null)
				SelectedLayerConfig = LayerConfigsVM.ElementAt(0);
		}

		/// <summary>
		/// Fills a child view model's LayerConfigsVM with the parent's entries for the layer URIs
		/// in LayerItems. It does nothing without a parent.
		/// </summary>
		private void UpdateWebMapLayerItemConfigs(bool update = false)
		{
			if (_parent == null)
				return;

			if (!update)
				LayerConfigsVM.Clear();

			// The selection is dropped if the parent no longer holds an entry with its URL.
			if (SelectedLayerConfig != null && _parent.LayerConfigsVM.FirstOrDefault(x => x.URL == SelectedLayerConfig.URL) == null)
				SelectedLayerConfig = null;

			// Removes entries whose URL no longer matches any layer in LayerItems.
			for (int i = LayerConfigsVM.Count - 1; i >= 0; i--)
			{
				if (LayerItems.FirstOrDefault(u => u.Layer.URI == LayerConfigsVM[i].URL) == null)
					LayerConfigsVM.RemoveAt(i);
			}

			foreach (var item in LayerItems)
			{
				var webLayerItem = _parent.LayerConfigsVM.FirstOrDefault(u => u.URL == item.Layer.URI);
				// A layer is added only if it is not already listed and the parent has an entry
				// for it; layers without a parent entry are skipped.
				if (LayerConfigsVM.FirstOrDefault(u => u.URL == item.Layer.URI) == null && webLayerItem != null)
					LayerConfigsVM.Add(webLayerItem);
			}

			if (SelectedLayerConfig == null && LayerConfigsVM.Count > 0)
				SelectedLayerConfig = LayerConfigsVM.ElementAt(0);
		}

		/// <summary>
		/// For scenes outside config-only mode, copies the user's include choices from the field
		/// view models back into LayerConfigs.
		/// </summary>
		private async Task WriteBackLayerConfigsAsync()
		{
			if (!IsScene)
				return;

			if (!ConfigOnly)
			{
				// to ensure that the layer config has been refreshed, temporally invoke this function again.
				await UpdateLayerConfigItemsAsync(true);
				// The refresh above passes update true, so existing view model entries, with the
				// user's choices, are kept rather than rebuilt.
				foreach (var item in LayerConfigsVM)
				{
					var layerItem = LayerConfigs.layers.FirstOrDefault(u => u.uri == item.URL);
					if (layerItem != null)
					{
						foreach (var field in layerItem.fields)
						{
							var layerField = item.LayerFields.FirstOrDefault(u => u.FieldName == field.fieldName);
							// Only fields whose cache presence is optional take the user's choice;
							// every other field keeps the value from the session.
							if (layerField != null && field.cachePresence == LayerFieldVM.CachePresentStateOptional)
								field.includeField = layerField.IncludeField;
						}
					}
				}
			}
		}

		private string SaveLayerConfigsAsJson()
		{
			string layerConfig = "";
			try
			{
				// A serialization failure returns an empty string, so callers treat "" as the
				// failure signal.
				layerConfig = System.Text.Json.JsonSerializer.Serialize<LayerConfigItems>(LayerConfigs);
			}
			catch
			{
				return "";
			}
			return layerConfig;
		}

		private string SaveCDWLayerOptionAsJson()
		{
			// Returns "" when the snapshot option is hidden or the service is neither a map image
			// nor a server feature service.
			if (!ShowCreateSnapshot)
				return "";

			string propValue = "";
			if (DynamicMapService || SDSFeatureService)
			{
				List<CDWLayerOptionInfo> cdwLayerOptions = new List<CDWLayerOptionInfo>();
				foreach (var cdwLayerOption in CDWLayerInfoConfig)
					cdwLayerOptions.Add(new CDWLayerOptionInfo(cdwLayerOption.LayerURL, CreateASnapshotForBDAW ? CDWLayerInfoItemViewModel.CDWOptionSnapshot : cdwLayerOption.SelectedOption == null ? cdwLayerOption.OptionItems[0].KeyValue : cdwLayerOption.SelectedOption.KeyValue));

				try
				{
					propValue = System.Text.Json.JsonSerializer.Serialize<List<CDWLayerOptionInfo>>(cdwLayerOptions);
				}
				catch
				{
					return "";
				}
			}

			return propValue;
		}

		/// <summary>
		/// Writes the snapshot layer options JSON to the current manifest's "cdwLayerInfo" staging
		/// setting. With no manifest or empty JSON, nothing is written.
		/// </summary>
		private void SaveCDWLayerInfo()
		{
			if (!DynamicMapService && !SDSFeatureService)
				return;

			var manifest = GetCurrentManifest();
			if (manifest == null)
				return;

			string propValue = SaveCDWLayerOptionAsJson();
			if (string.IsNullOrWhiteSpace(propValue))
				return;

			manifest.SetProperty("cdwLayerInfo", ePropertySet.ePropertySetStagingSettings, propValue, "");
		}

		/// <summary>
		/// Opens an XML file browse dialog and returns true only when the chosen path exists. The
		/// ref path is set even when the check fails.
		/// </summary>
		private bool BrowseTilingSchemeFile(ref string tilingSchemeFile)
		{
			// browse tiling scheme file
			Internal.Core.BrowseEnvironment browseSchemeOption = new Internal.Core.BrowseEnvironment("esri_browseDialogFilters_xmlFiles");
			browseSchemeOption.Title = Properties.Resources.LoadTilingSchemeTitle;
			browseSchemeOption.IsSaveMode = false;
			browseSchemeOption.SaveLocation = true;
			browseSchemeOption.IsMultipleSelect = false;
			if (BrowseDialog.ShowDialog(browseSchemeOption) != true)
				return false;

			var item = browseSchemeOption.SelectedItems.FirstOrDefault();
			// When no item is selected, the path falls back to the text typed into the dialog.
			tilingSchemeFile = item == null ? browseSchemeOption.SelectedText : item.Path;
			tilingSchemeFile = tilingSchemeFile.Trim();// remove space characters from start/end of the path
			// A missing file shows an error, skipped in test mode, and returns false.
			if (!File.Exists(tilingSchemeFile))
			{
				if (!FrameworkApplication.TestMode)
					ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(string.Format(Properties.Resources.FileDoesNotExistMsg, tilingSchemeFile),
						Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Picks a browse filter for a vector tile, elevation or general tiling scheme service. It
		/// returns false and leaves iiv unchanged on cancel, or when the selection is not an
		/// IItemInternal.
		/// </summary>
		private bool BrowseExistingTilingSchemeService(ref ItemInfoValue iiv)
		{
			// browse online hosted layer service for the existing tiling scheme service
			Internal.Core.BrowseEnvironment browseSchemeOption = new Internal.Core.BrowseEnvironment(VectorTileService ? "esri_browseDialogFilters_services_tilingscheme_vectortile" :
				ElevationService ? "esri_browseDialogFilters_services_tilingscheme_elevationservice" : "esri_browseDialogFilters_services_tilingscheme");
			browseSchemeOption.Title = Properties.Resources.LoadTilingSchemeTitle;
			if (BrowseDialog.ShowDialog(browseSchemeOption) != true)
				return false;

			var item = browseSchemeOption.SelectedItems.FirstOrDefault() as Internal.Core.IItemInternal;
			if (item != null)
			{
				iiv = item.ItemInfoValue;
				return true;
			}

			return false;
		}

		/// <summary>
		/// When a hosted feature service is selected, InitializedManifest is cleared only if no
		/// feature manifest exists yet, and set again once SetCurrentManifest succeeds.
		/// IsOnlyHostedService becomes true even if that call fails.
		/// </summary>
		private async Task SetFeatureService()
		{
			if (FeatureService)
			{
				if (_featureManifest == null)
					InitializedManifest = false;

				if (await SetCurrentManifest(eSVCServiceType.FeatureServer, "", GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline))
				{
					InitializedManifest = true;

					// Both checks are awaited before InitialFSConfiguration, so the configuration
					// sees their results.
					await CheckCatalogLayer();
					await CheckHostedTableOnlyMap();

					InitialFSConfiguration();
					InitialOGCProperties();
					NotifyConfigUIChange();
				}
				IsOnlyHostedService = true;
			}
			else
				InitializedManifest = true;

			UpdateShareStatus();
		}

		/// <summary>
		/// Unlike the other setters, this one neither resets InitializedManifest when the type is
		/// off nor calls UpdateShareStatus.
		/// </summary>
		private async Task SetSDSFeatureService()
		{
			if (SDSFeatureService)
			{
				bool isInitializingSDS = false;
				if (_sdsFeatureManifest == null)
				{
					isInitializingSDS = true;
					InitializedManifest = false;
				}

				if (await SetCurrentManifest(eSVCServiceType.FeatureServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer))
				{
					InitializedManifest = true;
					InitialFSConfiguration();

					// Edit capability is switched on only when the manifest is first created and
					// HasNoDocDbLayer holds, so later calls keep the user's setting.
					if (isInitializingSDS && HasNoDocDbLayer)
						FSEditCapability = true;

					UpdateCDWLayerInfo();
				}
			}
		}

		private async Task SetTileService()
		{
			if (HostedTileService)
			{
				string tilingSchemeXmlStr = "";
				// The tiling scheme XML is built only when the tile manifest is first created;
				// otherwise an empty string is passed.
				if (_tileManifest == null)
				{
					InitializedManifest = false;
					tilingSchemeXmlStr = await InitTileTilingScheme();
				}

				if (await SetCurrentManifest(eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, tilingSchemeXmlStr))
				{
					// set the first time publish cache.
					if (OfflineServiceDefinition)
						CacheOption = CacheOption.ManualBuildCache;

					InitializedManifest = true;
					InitSelectedTilingScheme();
					ResetEstimateCache();
					NotifyConfigUIChange();
					// Estimates are first reset and then notified with -1 for both values.
					NotifyCachingEstimates(-1, -1);  // this is only useful when the tiling scheme does not add additional levels during the caching
				}
				IsOnlyHostedService = true;
			}
			else
				InitializedManifest = true;

			UpdateShareStatus();
		}

		/// <summary>
		/// UpdateCustomSOE and UpdateShareStatus run whether or not a map image service is
		/// selected.
		/// </summary>
		private async Task SetDynamicService()
		{
			if (DynamicMapService)
			{
				await CheckCatalogLayer();

				string tilingSchemeXmlStr = "";
				if (_dynamicManifest == null)
				{
					InitializedManifest = false;
					tilingSchemeXmlStr = await InitTileTilingScheme();
				}

				if (await SetCurrentManifest(eSVCServiceType.MapServer, "", GISClient.esriSVCServerType.esriSVCServerType_FullServer, tilingSchemeXmlStr))
				{
					InitializedManifest = true;
					await CheckSpecialData();

					InitialFSConfiguration();
					InitialOGCProperties();

					InitSelectedTilingScheme();
					// The orphaned cache check runs after the tiling scheme is initialized and
					// before estimates are reset.
					await CheckOrphanedCache();
					ResetEstimateCache();
					UpdateCDWLayerInfo();
					NotifyConfigUIChange();
				}
				IsOnlyHostedService = false;
			}
			else
				InitializedManifest = true;

			UpdateCustomSOE();
			UpdateShareStatus();
		}

		private async Task SetSceneService()
		{
			if (SceneService)
			{
				// By-reference scenes use a full server and gate initialization on
				// _dynamicManifest; hosted scenes use the lightweight online type and gate on
				// _featureManifest.
				if (SceneServiceByRef)
				{
					if (_dynamicManifest == null)
						InitializedManifest = false;

					if (await SetCurrentManifest(eSVCServiceType.SceneServer, GetServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_FullServer))
					{
						InitializedManifest = true;

						InitialFSConfiguration();
						NotifyConfigUIChange();
					}
					IsOnlyHostedService = false;
				}
				else
				{
					if (_featureManifest == null)
						InitializedManifest = false;

					if (await SetCurrentManifest(eSVCServiceType.SceneServer, GetServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline))
					{
						InitializedManifest = true;

						InitialFSConfiguration();
						NotifyConfigUIChange();
					}
					IsOnlyHostedService = true;
				}
			}
			else
				InitializedManifest = true;

			UpdateShareStatus();
		}

		private async Task SetVectorTileService()
		{

			if (VectorTileService)
			{
				string tilingSchemeXmlStr = string.Empty;
				// By-reference and by-value vector tiles keep separate manifests. AvoidCopyingData
				// picks which one must exist and also picks the server type below.
				if ((AvoidCopyingData && _vectorTileByRefManifest == null) || (!AvoidCopyingData && _vectorTileByValueManifest == null))
				{
					InitializedManifest = false;
					tilingSchemeXmlStr = await InitTileTilingScheme();
				}

				if (await SetCurrentManifest(eSVCServiceType.VectorTileServer, "",
					AvoidCopyingData ? GISClient.esriSVCServerType.esriSVCServerType_FullServer : GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, tilingSchemeXmlStr))
				{
					InitializedManifest = true;
					await ValidateVectorTileLayerTilingScheme();
					InitSelectedTilingScheme();
					if (VectorTileServiceByRef)
						await CheckSpecialData();

					InitialFSConfiguration();

					GetTileCachePath(VectorTileManifest);

					// When caching on the server is not enabled, caching on the client is forced
					// on.
					if (!EnableVectorTileCacheOnServer)
						VectorTileCacheOnClient = true;

					NotifyConfigUIChange();
				}
				IsOnlyHostedService = true;
			}
			else
				InitializedManifest = true;

			UpdateShareStatus();
		}

		private async Task SetImageService()
		{
			if (ImageService && ShowLayerImageService)
			{
				// Returns early once an image manifest exists, so the image service is initialized
				// and metadata loaded only once. It never changes InitializedManifest or share
				// status.
				if (_imageManifest != null)
					return;

				await InitImageService(false, null);
				await LoadMapOrLayerMetadata();
			}
		}
	}
	#endregion
}
