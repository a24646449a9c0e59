/*
 * Exposes the cache, tiling, scene, vector tile, point cloud and server extension options of the
 * web layer sharing view model as bindable properties. Most getters read a text flag from a
 * FacadeManifest property set chosen by service kind (dynamic, image, vector tile by value or
 * feature manifest) and turn "true"/"false" text into a bool, with a fixed default when the
 * manifest or the property is missing. Setters write the text back, usually call SetModified, and
 * raise change notifications for dependent properties so the view re-evaluates enablement,
 * tooltips and share status. Gating properties combine service-kind flags with DockPaneVM.IsPortal
 * and DockPaneVM.PortalVersion. Capability toggles ask the user to confirm before they turn on
 * by-reference feature access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using Geometry = System.Windows.Media.Geometry;
using System.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Sharing
{
	#region WebLayerViewModel
	internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
	{
		/// <summary>
		/// Picks the tooltip by service kind in a fixed priority: hosted tile, then dynamic map
		/// (split by map service versus map image item type), image, elevation; any other kind
		/// falls back to the hosted tile text.
		/// </summary>
		public string ManuBuildCacheTooltip
		{
			get
			{
				if (HostedTileService)
					return Properties.Resources.WTLManuBuildCacheTooltip;

				if (DynamicMapService)
				{
					if (GetServiceItemType() == ServiceItemType.ServiceItemTypeMapService)
						return Properties.Resources.MapServiceManuBuildCacheTooltip;
					else
						return Properties.Resources.MapImageManuBuildCacheTooltip;
				}

				if (ImageService)
					return Properties.Resources.ImageServiceManuBuildCacheTooltip;

				if (ElevationService)
					return Properties.Resources.ElevationServiceManuBuildCacheTooltip;

				return Properties.Resources.WTLManuBuildCacheTooltip;
			}
		}

		public string LocalBuildCacheTooltip
		{
			get
			{
				// DisableLocalCache is checked first, so an elevation service with local caching
				// disabled shows the disabled text, not the elevation text.
				if (DisableLocalCache)
					return Properties.Resources.LocalCacheNonHostedServerDisableTooltip;

				if (ElevationService)
					return Properties.Resources.ElevationServiceLocalBuildCacheTooltip;

				return Properties.Resources.WTLLocalBuildCacheTooltip;
			}
		}

		public string CacheLocallyInfo
		{
			get
			{
				if (ElevationService)
					return SharingPaneViewRes.ElevationServiceCacheLocallyInfo;
				
				return SharingPaneViewRes.CacheLocallyInfo;
			}
		}

		public bool IsTilingSchemeEnabled
		{
			get
			{
				// Vector tile services are enabled when IsPortal105OrGreater is set or when not
				// publishing to a portal. Other services stay editable unless an orphaned cache
				// exists or is still being checked, and even then they stay editable unless
				// UseExistingCache is chosen. Example: HasOrphanedCache true with UseExistingCache
				// selected gives false.
				if (VectorTileService)
				{
					if (IsPortal105OrGreater || !DockPaneVM.IsPortal)
						return true;

					return false;
				}

				return ((!HasOrphanedCache && !CheckingOrphanCache) || (DrawServiceOption != DrawingOption.UseExistingCache));
			}
		}

		#region Orphan Cache

		public bool HasOrphanedCache
		{
			get
			{
				// The raw _hasOrphanedCache flag counts only for dynamic map and image services;
				// for any other kind this reads false whatever the flag holds.
				return _hasOrphanedCache && (DynamicMapService || ImageService);
			}
		}

		public bool AllowOrphaneCache
		{
			get
			{
				// Reusing an orphaned cache is offered only when neither an offline service
				// definition nor overwrite is in effect.
				return (!OfflineServiceDefinition && !Overwrite);
			}
		}

		public bool UsingOrphaneCache
		{
			get
			{
				return DrawServiceOption == DrawingOption.UseExistingCache;
			}
		}

		public bool AutoSwitchUsingOrphaneCache { get; set; }

		public Visibility ShowHasOrphanedCache
		{
			get { return _showHasOrphanedCache; }
			set
			{
				SetProperty(ref _showHasOrphanedCache, value, () => ShowHasOrphanedCache);
			}
		}

		public Visibility ShowNoOrphanedCache
		{
			get { return _showNoOrphanedCache; }
			set
			{
				SetProperty(ref _showNoOrphanedCache, value, () => ShowNoOrphanedCache);
			}
		}


		public string HasOrphanedCacheMessage
		{
			get
			{
				// The wording depends on PublishToStandaloneServer; the layer Name fills the first
				// placeholder of the chosen format.
				string msgFormat = PublishToStandaloneServer ? Resources.HasStandaloneServerOrphanedCacheMessage : Resources.HasOrphanedCacheMessage;
				return String.Format(msgFormat, Name);
			}
		}

		public string NoOrphanedCacheMessage
		{
			get
			{
				return String.Format(Resources.NoOrphanedCacheMessage, Name);
			}
		}
		#endregion Orphan Cache

		#region Compact
		public bool HasMosaic { get { return _hasMosaic; } }

		#endregion Compact

		#region Server Cache Location
		public bool ServerCacheDirectoryLoaded { get; set; } = false;
		public ObservableCollection<SelectionItemViewMode> ServerCacheDirectories
		{
			get { return _serverCacheDirectories; }
		}
		public string LongestCacheDirectory { get; set; } = "";

		public SelectionItemViewMode SelectedCacheDirectory
		{
			get
			{
				// Reads the stored location from the dynamic manifest for dynamic map services or
				// the image manifest for image services. The key is "cacheStoreId" when the
				// selected federated server has IsEndeavour set, and "cacheDir" otherwise.
				object oaValue = null;
				FacadeManifest manifest = null;
				if (DynamicMapService && DynamicManifest != null)
				{
					manifest = DynamicManifest;
				}
				else if (ImageService && ImageServiceManifest != null)
				{
					manifest = ImageServiceManifest;
				}

				if (manifest != null)
					oaValue = manifest.GetProperty(SelectedFederatedServer != null && SelectedFederatedServer.IsEndeavour ? "cacheStoreId" : "cacheDir",
						ePropertySet.ePropertySetConfigurationProperties, "");
				// Convert.ToString turns a missing (null) property into an empty string, so a
				// missing value drops through to the fallbacks below.
				string saValue = System.Convert.ToString(oaValue);
				SelectionItemViewMode retVal = null;
				// Resolution order: the directory whose KeyValue matches the stored value, else
				// the first loaded directory, else a new item wrapping the raw stored value, which
				// may be empty. Example: stored "d2" with a list of [d1, d3] returns d1.
				if (!String.IsNullOrWhiteSpace(saValue) && ServerCacheDirectories.Count > 0)
				{
					retVal = ServerCacheDirectories.FirstOrDefault(x => x.KeyValue == saValue);
				}
				if (retVal != null) return retVal;
				if (ServerCacheDirectories.Count > 0) return ServerCacheDirectories[0];
				return new SelectionItemViewMode(saValue, saValue);
			}
			set
			{
				// Null selections are ignored. The KeyValue is written under the same key rule as
				// the getter, but into the manifest from GetCurrentManifest. Notifications and
				// SetModified happen only when that manifest exists.
				if (value == null) return;
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest != null)
				{
					manifest.SetProperty(SelectedFederatedServer != null && SelectedFederatedServer.IsEndeavour ? "cacheStoreId" : "cacheDir",
						ePropertySet.ePropertySetConfigurationProperties, value.KeyValue, "");
					NotifyPropertyChanged(() => SelectedCacheDirectory);
					NotifyPropertyChanged(() => SelectedCacheDirectoryText);
					SetModified(true);
				}
			}
		}

		public string SelectedCacheDirectoryText
		{
			get
			{
				return SelectedCacheDirectory?.DisplayName;
			}
			// The setter discards its input, so the text always reflects SelectedCacheDirectory.
			set { }
		}

		#endregion

		#region Export Tile
		public bool ExportTilesAllowed
		{
			get
			{
				// The flag is stored as lowercase text. Anything other than "true" in any casing
				// reads as false, and so does a missing manifest or property.
				bool exportTilesAllowedValue = false;
				object exportTilesAllowed = null;
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest != null)
				{
					exportTilesAllowed = manifest.GetProperty("exportTilesAllowed", ePropertySet.ePropertySetConfigurationProperties, "");
				}
				if (exportTilesAllowed != null)
				{
					string exportTilesAllowedString = exportTilesAllowed.ToString().ToLower();
					if (exportTilesAllowedString.Equals("true"))
					{
						exportTilesAllowedValue = true;
					}
				}
				return exportTilesAllowedValue;
			}
			set
			{
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest != null)
				{
					manifest.SetProperty("exportTilesAllowed", ePropertySet.ePropertySetConfigurationProperties,
						value.ToString().ToLower(), "");
					SetModified(true);
				}
				// The notification is raised even when no manifest was available, so the view
				// re-reads the value and sees false.
				NotifyPropertyChanged(() => this.ExportTilesAllowed);
			}
		}

		public int MaxExportTilesCount
		{
			get
			{
				// The initial 1 is always overwritten. Convert.ToInt32 maps a missing (null)
				// property to 0, and 0 is then replaced by 100000, so the getter never returns 0.
				// A stored text that is not a number makes Convert.ToInt32 throw FormatException.
				int MaxExportTilesCountValue = 1;
				object maxExportTilesCount = null;
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest != null)
				{
					maxExportTilesCount = manifest.GetProperty("MaxExportTilesCount",
						ePropertySet.ePropertySetConfigurationProperties, "");
				}
				MaxExportTilesCountValue = Convert.ToInt32(maxExportTilesCount);
				if (MaxExportTilesCountValue == 0)
				{
					MaxExportTilesCountValue = 100000;
				}
				return MaxExportTilesCountValue;
			}
			set
			{
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest != null)
				{
					manifest.SetProperty("MaxExportTilesCount",
						ePropertySet.ePropertySetConfigurationProperties, value.ToString(), "");
					SetModified(true);
				}
			}
		}

		#endregion Export Tile

		#region Vector Tile

		public bool DisableConfig
		{
			get
			{
				// True whenever _parent is non-null.
				return _parent != null;
			}
		}

		public string SelectedTilingFormat
		{
			get
			{
				// Only an explicit "Indexed" staging value other than "true" yields Flat. A
				// missing flag, or any service that is not a vector tile service, reports Indexed.
				if (VectorTileService)
				{
					object indexed = VectorTileManifest.GetProperty("Indexed", ePropertySet.ePropertySetStagingSettings, "");
					if (indexed != null && !indexed.ToString().ToLower().Equals("true"))
					{
						return SharingPaneViewRes.Flat;
					}
					else
					{
						return SharingPaneViewRes.Indexed;
					}
				}
				else
				{
					return SharingPaneViewRes.Indexed;
				}
			}
			set
			{
				if (VectorTileService)
				{
					// Any value other than the Flat text maps to indexed = true. The two
					// notifications below are raised even for non-vector-tile services, where
					// nothing is written.
					bool indexed = true;
					if (value.Equals(SharingPaneViewRes.Flat))
					{
						indexed = false;
					}
					VectorTileManifest.SetProperty("Indexed", ePropertySet.ePropertySetStagingSettings, indexed.ToString().ToLower(), "");
					SetModified(true);
				}
				NotifyPropertyChanged(() => IsIndexPolygonEnabled);
				NotifyPropertyChanged(() => IndexPolygonsTooltip);
			}
		}

		public SelectionItemViewMode IndexPolygonLocation
		{
			get { return _indexPolygonLocation; }
			set
			{
				// The returned task is not awaited, so the setter returns once validation reaches
				// its first await, and the validation result arrives later.
				SetIndexPolygonLocation(value);
			}
		}

		public async Task SetIndexPolygonLocation(SelectionItemViewMode value)
		{
			// The new location is stored and announced before validation runs, so bindings show it
			// ahead of ValidIndexPolygon and the message that ValidateIndexPolygonLocation may
			// update.
			SetProperty(ref _indexPolygonLocation, value, () => IndexPolygonLocation);
			await ValidateIndexPolygonLocation();
		}

		public List<SelectionItemViewMode> IndexPolygonLayerList
		{
			get
			{
				// Every read calls GetIndexPolygonLayerList before returning
				// _indexPolygonLayerList.
				GetIndexPolygonLayerList();
				return _indexPolygonLayerList;
			}
			set
			{
				SetProperty(ref _indexPolygonLayerList, value, () => IndexPolygonLayerList);
			}
		}

		public bool IsIndexPolygonEnabled
		{
			get
			{
				// True only for a by-value vector tile service cached on the client with the
				// Indexed tiling format. Example: vector tile, not by reference, client cache,
				// Indexed gives true; the same with server cache gives false.
				if (VectorTileServiceByRef) return false;
				//Index polygon is meaningful only when caching by value for vt service.
				if (VectorTileService && VectorTileCacheOnServer) return false;

				return VectorTileService && !string.IsNullOrWhiteSpace(SelectedTilingFormat) && SelectedTilingFormat.Equals(SharingPaneViewRes.Indexed);
			}
		}

		public string IndexPolygonsTooltip
		{
			get
			{
				// Server caching or by-reference publishing is checked before general enablement,
				// so these cases get their own explanation rather than the generic disabled text.
				if (VectorTileCacheOnServer || VectorTileServiceByRef)
					return SharingPaneViewRes.IndexPolygonsCacheOnServerDisableTooltip;

				if (!IsIndexPolygonEnabled)
					return SharingPaneViewRes.IndexPolygonsDisableTooltip;

				return SharingPaneViewRes.IndexPolygonsTooltip;
			}
		}

		public string IndexPolygonLocationText
		{
			get
			{
				return IndexPolygonLocation?.DisplayName;
			}
			set
			{
				// With no current location, the text becomes a new item. When the current item is
				// the browse placeholder, that item is edited in place without going through the
				// IndexPolygonLocation setter, so no validation starts. Otherwise the text is
				// matched by DisplayName in the layer list, and falls back to a new free-text
				// item.
				if (IndexPolygonLocation == null)
				{
					IndexPolygonLocation = new SelectionItemViewMode(value, value);
				}
				else if (IndexPolygonLocation == _indexPolygonBrowseLocation)
				{
					IndexPolygonLocation.DisplayName = value;
					IndexPolygonLocation.KeyValue = value;
				}
				else
				{
					// Reading IndexPolygonLayerList here calls GetIndexPolygonLayerList again
					// before the lookup.
					IndexPolygonLocation = IndexPolygonLayerList.Find(x => x.DisplayName == value);
					if (IndexPolygonLocation == null)
					{
						IndexPolygonLocation = new SelectionItemViewMode(value, value);
					}
				}
				NotifyPropertyChanged(() => IndexPolygonLocation);
			}
		}

		public Visibility ValidIndexPolygon
		{
			get { return _validIndexPolygon; }
			set
			{
				SetProperty(ref _validIndexPolygon, value, () => ValidIndexPolygon);
			}
		}

		public string InvalidIndexPolygonPathMessage
		{
			get { return _invalidIndexPolygonPathMessage; }
			set
			{
				SetProperty(ref _invalidIndexPolygonPathMessage, value, () => InvalidIndexPolygonPathMessage);
			}
		}

		#endregion Vector Tile

		#region scene
		public bool SceneCacheOnServer
		{
			get
			{
				// SceneCacheOnServer and SceneCacheOnClient share the "CookTilesLocally" staging
				// flag of _featureManifest: the server option reads flag not "true", the client
				// option reads flag "true". With no manifest or no flag, server is true and client
				// false, so exactly one of the pair reads true.
				if (_featureManifest == null)
				{
					return true;
				}
				object cacheOnServer = _featureManifest.GetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "");

				if (cacheOnServer == null)
				{
					return true;
				}
				return cacheOnServer.ToString().ToLower() != "true";
			}
			set
			{
				// Only a true assignment writes the flag; assigning false leaves the manifest
				// unchanged and relies on the paired option being set true.
				if (value)
				{
					if (_featureManifest != null)
					{
						_featureManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings,
							"false", "");
					}
				}

				// When HasInvalidPublicLayer reports true after the change, sharing with everyone
				// is switched off on DockPaneVM.
				if (HasInvalidPublicLayer()) DockPaneVM.Everyone = false;


				NotifyPropertyChanged(() => SceneCacheOnServer);
				NotifyPropertyChanged(() => CheckSceneBuddyFeature);
				NotifyPropertyChanged(() => SupportDaylightSavings);
				// Share validity and the two tooltips are re-raised only on a true assignment, the
				// only case that changed the manifest.
				if (value)
				{
					NotifyPropertyChanged(() => ValidToShare);
					NotifyPropertyChanged(() => AnalyzeTooltip);
					NotifyPropertyChanged(() => ShareTooltip);
				}
				SetModified(true);
			}
		}


		public bool SceneCacheOnClient
		{
			get
			{
				if (_featureManifest == null)
				{
					return false;
				}
				object cacheOnServer = _featureManifest.GetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "");
				if (cacheOnServer == null)
				{
					return false;
				}
				return cacheOnServer.ToString().ToLower() == "true";
			}
			set
			{
				if (value)
				{
					if (_featureManifest != null)
					{
						_featureManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings,
							"true", "");
					}
				}
				NotifyPropertyChanged(() => SceneCacheOnClient);
				NotifyPropertyChanged(() => CheckSceneBuddyFeature);
				NotifyPropertyChanged(() => SupportPreferredTimeZone);
				NotifyPropertyChanged(() => SupportDaylightSavings);
				NotifyPropertyChanged(() => IsFeatureOrMap);
				if (value)
				{
					NotifyPropertyChanged(() => ValidToShare);
					NotifyPropertyChanged(() => AnalyzeTooltip);
					NotifyPropertyChanged(() => ShareTooltip);
				}
				SetModified(true);
			}
		}

		public bool ShowSceneCacheOption
		{
			get
			{
				// The scene cache option shows when either the cache choice or texture compression
				// applies, and never when sharing an SLPK.
				return (SupportSceneCacheOption || SupportCompressTexture) && !IsShareSLPK;
			}
		}

		public bool SupportSceneCacheOption
		{
			get
			{
				// Hidden for portal versions below "5.1" and whenever AvoidCopyingData is set.
				if (DockPaneVM.PortalVersion < new Version("5.1"))
					return false;

				return !AvoidCopyingData;
			}
		}

		public bool SupportCompressTexture
		{
			get
			{
				// Only multipatch scenes qualify; on a portal the version must be at least "10.3",
				// while non-portal targets have no version limit.
				return Is3DMultiPatch && (!DockPaneVM.IsPortal || (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("10.3")));
			}
		}

		public bool CreateCompressedTexture
		{
			get
			{
				// A missing manifest reads true, but a manifest without the property reads false.
				// The setter writes "true"/"false" only when a manifest exists.
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest == null)
				{
					return true;
				}
				var cur = manifest.GetProperty("createCompressedTexture", ePropertySet.ePropertySetStagingSettings, "");
				return (cur?.ToString()?.ToLower() ?? "false") == "true";
			}
			set
			{
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest == null)
				{
					return;
				}
				manifest.SetProperty("createCompressedTexture", ePropertySet.ePropertySetStagingSettings,
					value ? "true" : "false", "");
			}
		}

		public bool SupportConfigScene
		{
			get
			{
				// False only when an SLPK is shared and the layer is a voxel layer at the same
				// time.
				return !IsShareSLPK || !Is3DVoxel;
			}
		}

		public bool SupportSceneExportData
		{
			get
			{
				if (Is3DVoxel)
				{
					return false;
				}
				// SceneExportData is not supported with portal below 10.3
				return !DockPaneVM.IsPortal || DockPaneVM.PortalVersion >= new Version("10.3");
			}
		}

		public bool SceneExportData
		{
			get
			{
				// Same pattern as CreateCompressedTexture, using the "sceneExportData" staging
				// property.
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest == null)
				{
					return true;
				}
				var cur = manifest.GetProperty("sceneExportData", ePropertySet.ePropertySetStagingSettings, "");
				return (cur?.ToString()?.ToLower() ?? "false") == "true";
			}
			set
			{
				FacadeManifest manifest = GetCurrentManifest();
				if (manifest == null)
				{
					return;
				}
				manifest.SetProperty("sceneExportData", ePropertySet.ePropertySetStagingSettings,
					value ? "true" : "false", "");
			}
		}

		public bool EnableSceneCacheOnServer
		{
			get
			{
				// Point cloud, SLPK, voxel layers and portals without scene service support never
				// allow server caching. Non-building layers are then allowed, and building layers
				// need PortalVersion "8.2" or later, whether or not the target is a portal.
				if (IsPointCloud || IsShareSLPK || !DockPaneVM.IsSceneServiceSupportedPortal || Is3DVoxel)
					return false;

				return !Is3DBuilding || ((!DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("8.2")) ||
					(DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("8.2")));
			}
		}

		public bool SupportSceneTimeZone
		{
			get
			{
				//caching to client doesn't support timezone settings for point cloud.
				return !IsShareSLPK && (SceneCacheOnServer || (SceneCacheOnClient && (Is3DBuilding ||
					Is3DMultiPatch || Is3DObject || Is3DPoint)));
			}
		}

		#endregion scene

		#region vector tile

		public bool ShowVectorTileBuddyFeature
		{
			get
			{
				// The buddy feature option shows for by-reference vector tile services and for
				// by-value services cached on the server.
				return (VectorTileServiceByRef || VectorTileCacheOnServer);
			}
		}
		public bool VectorTileCacheOnServer
		{
			get
			{
				// When server caching is not available this forces the client choice: server reads
				// false and VectorTileCacheOnClient reads true. Otherwise both read the shared
				// "CookTilesLocally" flag of _vectorTileByValueManifest, and a missing manifest or
				// flag means server caching.
				if (!EnableVectorTileCacheOnServer)
				{
					return false;
				}
				if (_vectorTileByValueManifest == null)
				{
					return true;
				}
				object cacheOnServer = _vectorTileByValueManifest.GetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "");

				if (cacheOnServer == null)
				{
					return true;
				}
				return cacheOnServer.ToString().ToLower() != "true";
			}
			set
			{
				if (value)
				{
					if (_vectorTileByValueManifest != null)
					{
						_vectorTileByValueManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings,
							"false", "");
					}
				}
				// When HasInvalidPublicLayer reports true, DockPaneVM.Everyone is cleared.
				if (HasInvalidPublicLayer()) DockPaneVM.Everyone = false;
				NotifyPropertyChanged(() => VectorTileCacheOnServer);
				NotifyPropertyChanged(() => CheckVectorTileBuddyFeature);
				NotifyPropertyChanged(() => IsIndexPolygonEnabled);
				NotifyPropertyChanged(() => ShowVectorTileBuddyFeature);
				NotifyPropertyChanged(() => IndexPolygonsTooltip);
				// Share status is refreshed only on a true assignment, the one that writes the
				// flag.
				if (value)
				{
					UpdateShareStatus();
				}
				SetModified(true);
			}
		}
		public bool VectorTileCacheOnClient
		{
			get
			{
				if (!EnableVectorTileCacheOnServer)
				{
					return true;
				}
				if (_vectorTileByValueManifest == null)
				{
					return false;
				}
				object cacheOnServer = _vectorTileByValueManifest.GetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "");
				if (cacheOnServer == null)
				{
					return false;
				}
				return cacheOnServer.ToString().ToLower() == "true";
			}
			set
			{
				if (value)
				{
					if (_vectorTileByValueManifest != null)
					{
						_vectorTileByValueManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings,
							"true", "");
					}
				}
				NotifyPropertyChanged(() => VectorTileCacheOnClient);
				NotifyPropertyChanged(() => CheckVectorTileBuddyFeature);
				NotifyPropertyChanged(() => IsIndexPolygonEnabled);
				NotifyPropertyChanged(() => ShowVectorTileBuddyFeature);
				NotifyPropertyChanged(() => IndexPolygonsTooltip);
				if (value)
				{
					UpdateShareStatus();
				}
				SetModified(true);
			}
		}

		public bool EnableVectorTileCacheOnServer
		{
			get
			{
				// Needs an online target, PortalVersion "8.3" or later and a selection that is not
				// limited to 3D non-scene content.
				return !OfflineServiceDefinition && DockPaneVM.PortalVersion >= new Version("8.3") && !For3DNonSceneOnly;
			}
		}

		public bool ShowVectorTileCacheOption
		{
			get
			{
				// Hidden only on portals whose version is "8.2" or lower; non-portal targets
				// always show it.
				return (!DockPaneVM.IsPortal || !(DockPaneVM.PortalVersion <= new Version("8.2")));
			}
		}

		public bool ShowVectorTileService
		{
			get
			{
				return !OfflineServiceDefinition && !For3DNonSceneOnly;
			}
		}

		public string CacheOnServerToolTip
		{
			get
			{
				// Point cloud and voxel layers get the disabled text first. Scene and vector tile
				// services then show a portal-unsupported text when their server caching is
				// unavailable. Every other case uses CacheOnServerMessage.
				if (IsPointCloud || Is3DVoxel)
					return SharingPaneViewRes.CacheOnServerDisableTooltip;

				if (SceneService)
				{
					if (!EnableSceneCacheOnServer)
						return SharingPaneViewRes.PortalUnsupportCacheOptionTooltip;
					else
						return CacheOnServerMessage;
				}
				if (VectorTileService)
				{
					if (!EnableVectorTileCacheOnServer)
						return SharingPaneViewRes.PortalUnsupportVTCacheOptionTooltip;
					else
						return CacheOnServerMessage;
				}
				return CacheOnServerMessage;
			}
		}
		#endregion vector tile

		#region point cloud scene service
		//point cloud layer property
		public double PointCloudLayerPointSize
		{
			get
			{
				// The point cloud values are read only for point cloud scene services; otherwise,
				// or when the property is missing, the defaults 0.0 here and 0.01 for the error
				// settings apply.
				double ret = 0.0;
				object pointSize = null;
				if (SceneService && IsPointCloud)
				{
					pointSize = FeatureManifest.GetProperty(
						"PCLPointSize", ePropertySet.ePropertySetStagingSettings, "");
					if (pointSize != null)
						ret = (double)pointSize;
				}
				return ret;
			}
			set
			{
				if (SceneService)
				{
					// The double is stored as an object, not as text, so the getter's unboxing
					// cast succeeds. This writes for any scene service, not only point clouds.
					FeatureManifest.SetProperty(
						"PCLPointSize", ePropertySet.ePropertySetStagingSettings, value, "");
					SetModified(true);
				}
			}
		}

		public double PointCloudLayerXYMaxError
		{
			get
			{
				double ret = 0.01;
				object maxError = null;
				if (SceneService && IsPointCloud)
				{
					maxError = FeatureManifest.GetProperty(
						"PCLXYMaxError", ePropertySet.ePropertySetStagingSettings, "");
					// Same read rule as the point size, with a 0.01 default when nothing is
					// stored.
					if (maxError != null)
						ret = (double)maxError;
				}
				return ret;
			}
			set
			{
				if (SceneService)
				{
					FeatureManifest.SetProperty(
						"PCLXYMaxError", ePropertySet.ePropertySetStagingSettings, value, "");
					SetModified(true);
				}
			}
		}

		public double PointCloudLayerZMaxError
		{
			get
			{
				double ret = 0.01;
				object maxError = null;
				if (SceneService && IsPointCloud)
				{
					maxError = FeatureManifest.GetProperty(
						"PCLZMaxError", ePropertySet.ePropertySetStagingSettings, "");
					// Same read rule as the point size, with a 0.01 default when nothing is
					// stored.
					if (maxError != null)
						ret = (double)maxError;
				}
				return ret;
			}
			set
			{
				if (SceneService)
				{
					FeatureManifest.SetProperty(
						"PCLZMaxError", ePropertySet.ePropertySetStagingSettings, value, "");
					SetModified(true);
				}
			}
		}
		#endregion point cloud scene service

		#region Scene Service By Reference
		public bool SupportByRefSceneService
		{
			get
			{
				// By-reference scene publishing needs a scene service on a portal at "5.3" or
				// later, and excludes point cloud, voxel and a single selected SLPK layer.
				if (!SceneService || !DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("5.3") ||
					IsPointCloud || Is3DVoxel || IsSingleSLPKSelected())
					return false;

				// CAD multipatch layers are excluded; building layers additionally need
				// PortalVersion "8.2" or later.
				if (Is3DMultiPatch && IsCADMultipatch)
					return false;

				return !Is3DBuilding || DockPaneVM.PortalVersion >= new Version("8.2");
			}
		}

		private bool IsSingleSLPKSelected()
		{
			// True only when exactly one layer item is selected and SharingUtilities.IsSLPKLayer
			// reports it as SLPK through the first tuple element.
			if (LayerItems == null || LayerItems.Count != 1)
				return false;

			return SharingUtilities.IsSLPKLayer(LayerItems[0].Layer).Item1;
		}

		public bool SceneServiceByRef
		{
			get
			{
				return SceneService && AvoidCopyingData;
			}
		}
		#endregion Scene Service By Reference

		#region SOE
		public bool ShowCapabilities
		{
			get
			{
				// The capabilities section shows if any one of the listed extension checks passes.
				return (SupportLRCapabilities ||
					SupportVersionManagerCapabilities ||
					SupportDRCapabilities ||
					SupportValidationCapabilities || ShowNetworkAnalystOption ||
					HasValidSOE() || CanShareWCSSOE || CanShareKMLSOE || SupportTopoMappingCapabilities);
			}
		}

		public bool SupportLRCapabilities
		{
			get
			{
				// Linear referencing requires copying to be avoided, no hosted map image layer,
				// and either a full configuration or by-reference features already enabled;
				// ShowSOEOptions makes the final decision.
				if ((!ConfigOnly || EnableByRefFeature) &&
					!_hostedMapImageLayer && AvoidCopyingData)
				{
					return ShowSOEOptions(LRServerExtension);
				}
				return false;
			}
		}

		public bool CanShareLRSOE
		{
			get
			{
				// Server-side support for the extension is checked separately from whether the
				// option is shown.
				return IsServerSupportSOE(LRServerExtension);
			}
		}


		public bool SupportDRCapabilities
		{
			get
			{
				if ((!ConfigOnly || EnableByRefFeature) &&
					!_hostedMapImageLayer && AvoidCopyingData)
				{
					return ShowSOEOptions(DRServerExtension);
				}
				return false;
			}
		}

		public bool CanShareDRSOE
		{
			get
			{
				return IsServerSupportSOE(DRServerExtension);
			}
		}

		public bool LREnabled
		{
			get { return _lrEnabled; }
			set
			{
				// Enabling while by-reference features are off asks for confirmation; the texts
				// depend on IsMapService. Cancel returns without storing anything, and OK turns
				// EnableByRefFeature on first. Turning the option off never prompts.
				if (value && !EnableByRefFeature)
				{
					if (DialogManager.ShowMessageBox(IsMapService ? Resources.LREnableFSMessage : Resources.LREnableWFLMessage, IsMapService ? Resources.EnableFeatrueServiceTitle : Resources.EnableWebFeatrueLayerTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
						return;
					EnableByRefFeature = true;
				}
				SetProperty(ref _lrEnabled, value, () => LREnabled);
				// IsModified is set on every accepted assignment, even when the value did not
				// change.
				IsModified = true;
			}
		}

		public bool DREnabled
		{
			get { return _drEnabled; }
			set
			{
				if (value && !EnableByRefFeature)
				{
					// Same confirmation flow as LREnabled, with the data reference texts.
					if (DialogManager.ShowMessageBox(IsMapService ? Resources.DREnableFSMessage : Resources.DREnableWFLMessage, IsMapService ? Resources.EnableFeatrueServiceTitle : Resources.EnableWebFeatrueLayerTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
						return;
					EnableByRefFeature = true;
				}
				SetProperty(ref _drEnabled, value, () => DREnabled);
				IsModified = true;
			}
		}

		public Visibility ShowInstantTypeChangeInfo
		{
			get { return _showInstantTypeChangeInfo; }
			set { SetProperty(ref _showInstantTypeChangeInfo, value, () => ShowInstantTypeChangeInfo); }
		}

		public bool VersionManagementEnabled
		{
			get { return _versionManagementEnabled; }
			set
			{
				// The instant type change info is hidden before the prompt, so it stays hidden
				// even when the user cancels.
				ShowInstantTypeChangeInfo = Visibility.Collapsed;
				if (value && !EnableByRefFeature)
				{
					if (DialogManager.ShowMessageBox(IsMapService ? Resources.VMEnableFSMessage : Resources.VMEnableWFLMessage, IsMapService ? Resources.EnableFeatrueServiceTitle : Resources.EnableWebFeatrueLayerTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
						return;
					// This assigns _enableByRefFeature directly rather than the EnableByRefFeature
					// property used by the LR and DR toggles.
					_enableByRefFeature = true;
				}

				// UpdateUnsupportShareInstance receives the new value before it is stored in
				// _versionManagementEnabled.
				UpdateUnsupportShareInstance(value);
				SetProperty(ref _versionManagementEnabled, value, () => VersionManagementEnabled);
				IsModified = true;
			}
		}

		public bool ValidationEnabled
		{
			get { return _validationEnabled; }
			set
			{
				// Same flow as VersionManagementEnabled: hide the info, confirm when needed, then
				// update share instance support and store the value.
				ShowInstantTypeChangeInfo = Visibility.Collapsed;
				if (value && !EnableByRefFeature)
				{
					if (DialogManager.ShowMessageBox(IsMapService ? Resources.VALEnableFSMessage : Resources.VALEnableWFLMessage, IsMapService ? Resources.EnableFeatrueServiceTitle : Resources.EnableWebFeatrueLayerTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
						return;
					_enableByRefFeature = true;
				}
				UpdateUnsupportShareInstance(value);
				SetProperty(ref _validationEnabled, value, () => ValidationEnabled);
				IsModified = true;
			}
		}


		public bool SupportVersionManagerCapabilities
		{
			get
			{
				// Same gate as the LR and DR options, and additionally excludes the map service
				// package type.
				if ((!ConfigOnly || EnableByRefFeature) &&
					!_hostedMapImageLayer && GetPackageType() != esriPackageType.esriPackageType_MapService && AvoidCopyingData)
				{
					return ShowSOEOptions(VersionManagementServerExtension);
				}
				return false;
			}
		}

		public bool CanShareVersionManagerSOE
		{
			get
			{
				return IsServerSupportSOE(VersionManagementServerExtension);
			}
		}

		public bool SupportValidationCapabilities
		{
			get
			{
				// Validation needs a portal at "6.4" or later and at least one entry in
				// _validLayerList, on top of the version management gate.
				if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("6.4"))
					return false;

				if ((!ConfigOnly || EnableByRefFeature) && _validLayerList.Count > 0 && !_hostedMapImageLayer && GetPackageType() != esriPackageType.esriPackageType_MapService && AvoidCopyingData)
				{
					return ShowSOEOptions(ValidationServerExtension);
				}
				return false;
			}
		}

		public bool SupportTopologyLayer
		{
			get
			{
				// Needs PortalVersion "8.2" or later, a dynamic map service that is not a map
				// service, and a SupportTopologyLayers staging value equal to "true" in any
				// casing.
				if (DockPaneVM.PortalVersion >= new Version("8.2") && DynamicMapService && !IsMapService && DynamicManifest != null)
				{
					object supportTopology = DynamicManifest.GetProperty(
						SupportTopologyLayers,
						ePropertySet.ePropertySetStagingSettings, "");

					if (supportTopology != null && supportTopology.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IncludeTopologyLayer
		{
			get
			{
				if (DynamicMapService && DynamicManifest != null)
				{
					// The flag lives in the regular properties under FeatureServerExtension, not
					// in the staging settings; a missing value reads false.
					object maxRecordCount =
						DynamicManifest.GetProperty(
							"includeTopologyLayer", ePropertySet.ePropertySetProps, FeatureServerExtension);
					if (maxRecordCount != null)
					{
						if (maxRecordCount.ToString().ToLower() == "true")
							return true;
						else
							return false;
					}
				}
				return false;
			}
			set
			{
				// Nothing is written, notified or marked modified unless a dynamic map service has
				// a manifest.
				if (DynamicMapService && DynamicManifest != null)
				{
					DynamicManifest.SetProperty(
						"includeTopologyLayer", ePropertySet.ePropertySetProps,
						value == true ? "true" : "false", FeatureServerExtension);
					NotifyPropertyChanged(() => IncludeTopologyLayer);
					SetModified(true);
				}
			}
		}



		public bool CanShareValidationSOE
		{
			get
			{
				// Same server support check as the other extensions, applied to the validation
				// extension.
				return IsServerSupportSOE(ValidationServerExtension);
			}
		}
		#endregion SOE
	}
	#endregion WebLayerViewModel
}
