/*
 * Decides how the sharing pane's web-layer share button behaves and builds the preview tree of
 * content items that a share would create. GetShareTooltip picks the button text.
 * GetDisabledTooltip and IsValidToShare check largely the same portal-version, dataset,
 * federated-server, WFS and cache conditions: the first returns the blocking message and the
 * second returns a bool, so a condition changed in one usually needs the same change in the other.
 * ChangeWebLayerTypeAsync clears the service-type flags, sets the ones for the chosen service and
 * server type, and loads a manifest. UpdateNewContent reads those flags and rebuilds the tree
 * under _rootFolderItem while holding lock (_locks).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Security.Cryptography.X509Certificates;
using ArcGIS.Core.Data;
using System.Timers;


using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Sharing.Properties;
using eSVCServiceType = ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ESRI.ArcGIS.ItemIndex;
using System.Web;
using System.Linq.Expressions;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
	internal partial class WebLayerViewModel: PackageViewModelBase, IMultiSelectTreeViewModel
    {

		/// <summary>
		/// Returns the first match in a fixed order. Saving a service definition comes before
		/// selection-only sharing, which comes before an extracted cache and then an image service;
		/// otherwise the generic text is used. For selection-only sharing, the single or multiple
		/// wording counts TableItems when _tableOnly is set and LayerItems otherwise, and a count
		/// of zero or one counts as single.
		/// </summary>
		public override string GetShareTooltip()
		{
			if (SaveServiceDefinition)
			{
				return Resources.SaveAsServiceDefinitionTooltip;
			}
			if (SelectionOnly)
			{
				if (_tableOnly)
				{
					if (TableItems.Count <= 1)
						return Resources.ShareSingleSelectTableTooltip;
					else
						return Resources.ShareMultiSelectTableTooltip;
				}
				else
				{
					if (LayerItems.Count <= 1)
						return Resources.ShareSingleSelectWebLayerTooltip;
					else
						return Resources.ShareMultiSelectWebLayerTooltip;
				}
			}
			if (ExtractedCacheService)
				return Resources.ShareExtractedCacheTooltip;
			if (_imageService)
				return Resources.ShareImageAsWebLayerTooltip;

			return Resources.ShareWebLayerTooltip;
		}

		/// <summary>
		/// Returns the first reason sharing is blocked, checked in this order, and falls back to
		/// the base class. Version objects compare each component as a number. For example, an
		/// image service on a portal reporting 3.9 gets the unsupported-portal text, because minor
		/// 9 is less than 10; the server checks further down are never reached.
		/// </summary>
		public override string GetDisabledTooltip()
		{
			//overwrite
			if (Overwrite && !ValidToOverwrite)
			{
				// An overwrite that fails validation takes priority over every other message.
				return OverwriteErrorTooltip;
			}

			if (ImageService)
			{
				// Image services need a portal (IsPortal) at version 3.10 or later.
				if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("3.10"))
				{
					return Resources.ShareUnsupportedPortalTooltip;
				}
			}

			if (ElevationService && DockPaneVM.PortalVersion < new Version("3.10"))
			{
				return Resources.ShareUnsupportedPortalTooltip;
			}

            if (SceneService)
            {
				// Minimum portal versions depend on the dataset: point clouds need 5.1 and
				// buildings need 6.4. For voxels, only the Is3DVoxelSceneLayerSupported flag
				// decides.
				if ((IsPointCloud && DockPaneVM.PortalVersion < new Version("5.1")) ||
					(Is3DBuilding && DockPaneVM.PortalVersion < new Version("6.4")) ||
					(Is3DVoxel && !Is3DVoxelSceneLayerSupported))
					return Resources.PortalUnSupportedDatasetMessage;
            }

			// This test runs whenever the map is a scene with a voxel dataset, even if
			// SceneService is off. A scene in global viewing mode also blocks voxel layers.
			if (IsScene && Is3DVoxel)
			{
				if (!Is3DVoxelSceneLayerSupported)
					return Resources.PortalUnSupportedDatasetMessage;

				if (DockPaneVM.CurrentMapView.MapViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal)
					return Resources.VoxelSceneLayerUnsupportedInGlobalScene;
			}

            // 3D object datasets in a scene are blocked when Is3DObjectScenLayerSupported is
            // false.
            if (IsScene && Is3DObject)
            {
                if (!Is3DObjectScenLayerSupported)
                    return Resources.PortalUnSupportedDatasetMessage;
            }

			// These types publish to a federated server, which must be writable and reachable. No
			// server check runs when no server is selected.
			if (ImageService || DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
			{
				if (SelectedFederatedServer is not null)
				{
					if (SelectedFederatedServer.IsReadOnly || !SelectedFederatedServer.IsServerAccessible)
					{
						// Reachability is tested first, so a server that is both read-only and
						// unreachable is reported as inaccessible.
						if (SelectedFederatedServer.IsServerAccessible)
							return Resources.ReadOnlyFederatedServerTooltip;
						else
							return Resources.InAccessibleFederatedServerTooltip;
					}
				}
			}

			if ((FeatureService && HostWFSEnabled) || (DynamicMapService && WFSEnabled))
			{
				string warningMsg = string.Empty;
				// WFS needs a namespace, a prefix, and a prefix that IsValidPrefixName accepts.
				// Here only the bool result decides the message.
				if (EmptyWFSNamespace || EmptyWFSPrefix || !IsValidPrefixName(WFSPrefix, ref warningMsg))
				{
					return Resources.InvalidWFSProperties;
				}
			}

			if (IsMapService && DockPaneVM.PortalVersion < new Version("3.10"))
			{
				return Resources.UnSupportStandaloneServerTooltip;
			}

			if ((DynamicMapService) || (ImageService))
			{
				// Reusing an existing cache needs an orphaned cache to be present.
				// HasOrphanedCache is refreshed by CheckOrphanedCache during UpdateOnNameChanged.
				if (DrawServiceOption == DrawingOption.UseExistingCache && !HasOrphanedCache)
				{
					return Resources.NoOrphanedCacheDisableTooltip;
				}
			}

			if (SDSFeatureService)
			{
				// Sharing an SDS feature service needs at least one hosted server in
				// ValidFederatedServerInfos.
				var firstValidServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);
				if (firstValidServer is null)
					return Resources.NoHostingServerMessage;
			}

			if (Tiles3DService && !IsPortalSupport3DTiles())
				return Resources.PortalUnSupportedDatasetMessage;

			return base.GetDisabledTooltip();
		}

		/// <summary>
		/// Gives the bool counterpart of GetDisabledTooltip. Offline service definitions, map
		/// services and image services sent to a standalone server take a separate path that skips
		/// the sign-in and server checks. Two checks differ from the tooltip: the knowledge graph
		/// check appears only here, and the voxel global-scene check applies only when SceneService
		/// is set.
		/// </summary>
		public override bool IsValidToShare()
		{
			if (OfflineServiceDefinition || IsMapService || (ImageService && PublishToStandaloneServer))
			{
				// On this path only the portal version and the orphaned-cache rule are checked
				// before the base validation.
				if (DockPaneVM.PortalVersion < new Version("3.10"))
					return false;
				if (DrawServiceOption == DrawingOption.UseExistingCache && !HasOrphanedCache)
					return false;
				return base.IsValidToShare();
			}
			// Every other path requires a signed-in user.
			if (!DockPaneVM.IsSignedIn)
				return false;
			//overwrite
			if (Overwrite)
			{
				// Because && binds tighter than ||, sharing is blocked when the portal differs, or
				// when all three of these hold: the user differs from the overwritten item's
				// account, non-owner overwrite is set, and the user lacks the admin role. For
				// example, on the same portal, another user without admin rights and with
				// NonOwnerOverwrite set gets false.
				if (!SharingUtilities.IsSamePortal(OverwrittenPortalURL, DockPaneVM.ActivePortalURL) ||
					OverwrittenAccount != DockPaneVM.SignedUserName && (NonOwnerOverwrite && !DockPaneVM.HasAdminRole))
					return false;
			}

			if (ImageService)
			{
				if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("3.10"))
				{
					return false;
				}
			}

			if (ElevationService && DockPaneVM.PortalVersion < new Version("3.10"))
			{
				return false;
			}

            if (SceneService)
            {
				if ((IsPointCloud && DockPaneVM.PortalVersion < new Version("5.1")) ||
					(Is3DBuilding && DockPaneVM.PortalVersion < new Version("6.4")) ||
					(Is3DVoxel && (!Is3DVoxelSceneLayerSupported || DockPaneVM.CurrentMapView.MapViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal)))
					return false;
			}

            if (SceneService && Is3DObject && !Is3DObjectScenLayerSupported)
            {
				return false;
            } 
			if (ImageService || DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
			{
				//cannot select read-only servers
				if (SelectedFederatedServer is not null)
				{
					// A selected server that is either read-only or unreachable blocks sharing.
					if (SelectedFederatedServer.IsReadOnly || !SelectedFederatedServer.IsServerAccessible)
					{
						return false;
					}
				}
			}

			if ((FeatureService && HostWFSEnabled) || (DynamicMapService && WFSEnabled))
			{
				string warningMsg = string.Empty;
				if (EmptyWFSNamespace || EmptyWFSPrefix || !IsValidPrefixName(WFSPrefix, ref warningMsg))
				{
					return false;
				}
			}

			if ((DynamicMapService) || (ImageService))
			{
				if (DrawServiceOption == DrawingOption.UseExistingCache && !HasOrphanedCache)
				{
					return false;
				}
			}

			if (SDSFeatureService)
			{
				//if no federated hosting server found not allowed
				var firstValidServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);
				if (firstValidServer is null)
					return false;
			}
			if (Tiles3DService && !IsPortalSupport3DTiles())
				return false;

			//Knowledge graph layer service
			if (KnowledgeGraphLayerService)
			{
				// Knowledge graph layers need a portal (IsPortal) whose reported version is at
				// least 2024.2 when compared component by component.
				if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("2024.2"))
				{
					return false;
				}
			}
			return base.IsValidToShare();
		}


		public override bool IsOverwrite()
		{
			return Overwrite;
		}

		/// <summary>
		/// Holds semaphoreLock while the base name update and the orphaned-cache check run in
		/// sequence, so concurrent callers wait their turn. The release sits in finally, so an
		/// exception from either call still frees the semaphore.
		/// </summary>
		public override async Task UpdateOnNameChanged()
		{
			await semaphoreLock.WaitAsync();
			try
			{
				await base.UpdateOnNameChanged();
				await CheckOrphanedCache();
			}
			finally
			{
				semaphoreLock.Release();
			}
		}

		public override async Task UpdateOnServerFolderNameChanged()
		{
			// The base folder update runs outside the semaphore. Only the following
			// UpdateOnNameChanged call takes it.
			await base.UpdateOnServerFolderNameChanged();
			await UpdateOnNameChanged();
		}

		#region Protected Methods
		/// <summary>
		/// Rebuilds the preview tree for the chosen folder and name. An empty folder places items
		/// directly under _rootFolderItem; a non-empty one places them in a single new subfolder
		/// under the root. The lock is released around the awaited UpdateValidLayerList call,
		/// because C# does not allow await inside a lock block. The result therefore comes from two
		/// separate locked sections.
		/// </summary>
		async public virtual Task UpdateNewContent(string folder, string name)
		{
			//No Need to call CreateServiceFolder as web site only allow one level of folder and no folder management
			//foldername is empty if no folder is selected
			int serverConnectionID = SharingModule.GetServerConnectionID();

			// Stays unknown when none of the type flags below are set.
			ServiceItemType serviceType = ServiceItemType.ServiceItemTypeUnknown;
			ServiceFolderItemViewModel subFolderItem = null;

			if (ImageService)
			{
				// When the root is a standalone-server node but this share does not go to a
				// standalone server, the root is replaced with a My Content folder node.
				lock (_locks)
				{
					//NOT Publish to standalone server, so "My Contents" folder is used
					if (!PublishToStandaloneServer && _rootFolderItem.ItemType == ServiceItemType.ServiceItemTypeStandaloneServer)
					{
						_rootFolderItem = new ServiceFolderItemViewModel(null, null, true, Resources.MyContent);
					}
				}

				// For an image service shown without a layer, the tree comes from
				// GetNewContentItems and the method returns early. The shared layer-building code
				// below is skipped.
				if (PublishToStandaloneServer || !EnableTileLERCCompression)
				{
					if (!ShowLayerImageService)
					{
						lock (_locks)
						{
							_rootFolderItem.ItemSelection.ClearSelection();
							_rootFolderItem.Children.Clear();
							NewServiceItem.Clear();

							NewServiceItem.Add(_rootFolderItem);

							if (folder.Length > 0)
							{
								subFolderItem = new ServiceFolderItemViewModel(_rootFolderItem, _rootFolderItem, true, folder);
								subFolderItem.Children.Clear();
							}

							// The raster path is passed only for image services. A null result
							// leaves the root cleared, with no children, as the only entry in
							// NewServiceItem.
							var newContentItemList = GetNewContentItems(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								folder, name,
								ImageService ? _rasterDataPath : "");

							if (newContentItemList is null)
								return;

							if (folder.Length == 0)
							{
								foreach (var serverItem in newContentItemList)
								{
									_rootFolderItem.Children.Add(serverItem);
								}
							}
							else
							{
								if (subFolderItem is not null)
								{
									foreach (var serverItem in newContentItemList)
									{
										subFolderItem.Children.Add(serverItem);
									}
									_rootFolderItem.Children.Add(subFolderItem);
								}
							}
						}

						return;
					}
				}
				// An image service becomes an image layer item when ShowLayerImageService is set,
				// and a scene layer item otherwise.
				serviceType = ShowLayerImageService ? ServiceItemType.ServiceItemTypeImageLayer : ServiceItemType.ServiceItemTypeSceneLayer;
			}

			// supportShowID is passed to AddLayerToServiceItem for the main item only. It is true
			// for tile, feature, map and SDS services.
			bool supportShowID = false;
			if (HostedTileService)
			{
				supportShowID = true;
				serviceType = ServiceItemType.ServiceItemTypeWebTileLayer;
			}
			else if (SceneService)
			{
				serviceType = ServiceItemType.ServiceItemTypeWebSceneLayer;
			}
			else if (FeatureService)
			{
				serviceType = _tableOnly ? ServiceItemType.ServiceItemTypeWebTableLayer : ServiceItemType.ServiceItemTypeWebFeatureLayer;
				supportShowID = true;
			}
			else if (DynamicMapService)
			{
				// The map item type comes from the virtual GetServiceItemType, so a derived class
				// can change it.
				serviceType = GetServiceItemType();
				supportShowID = true;
			}
			else if (ElevationService)
			{
				serviceType = ServiceItemType.ServiceItemTypeElevationServiceLayer;
			}
			else if (VectorTileService)
			{
				serviceType = ServiceItemType.ServiceItemTypeVectorTileServiceLayer;
			}
            else if (SDSFeatureService)
            {
				serviceType = ServiceItemType.ServiceItemTypeSDSFeatureService;
				supportShowID = true;
			}
            else if (Tiles3DService)
            {
				serviceType = ServiceItemType.ServiceItemType3DTilesService;
            }

			lock (_locks)
			{
				if (folder.Length > 0)
				{
					subFolderItem = new ServiceFolderItemViewModel(_rootFolderItem, _rootFolderItem, true, folder);
					subFolderItem.Children.Clear();
				}

				// The extra feature service is cleared on every rebuild, so an item from an
				// earlier call is not added again.
				_additionalFeatureService = null;
				// A by-reference map share that enables feature access gets a companion web
				// feature layer item, unless the item type is a plain map service.
				if (DynamicMapService && serviceType != ServiceItemType.ServiceItemTypeMapService && EnableByRefFeature && AvoidCopyingData)
				{
					_additionalFeatureService = new ServiceItemViewModel(_rootFolderItem,
						folder.Length > 0 ? subFolderItem : _rootFolderItem,
						true, name, ServiceItemType.ServiceItemTypeWebFeatureLayer, "", "", "");
				}
			}

			//initialize the validlayerlist, validtable list etc
			await UpdateValidLayerList();

			// UpdateValidLayerList has just filled _validLayerList and _validTableList, so the
			// tree is built from them in a fresh locked section.
			lock (_locks)
			{
				// Clearing the selection and children first means repeated calls replace the tree
				// instead of adding to it. NewServiceItem always ends up holding only the root.
				_rootFolderItem.ItemSelection.ClearSelection();
				_rootFolderItem.Children.Clear();
				NewServiceItem.Clear();
				NewServiceItem.Add(_rootFolderItem);
				var serviceItem = new ServiceItemViewModel(_rootFolderItem,
					folder.Length > 0 ? subFolderItem : _rootFolderItem,
					true, name, serviceType, "", "", "");

				if (serviceType == ServiceItemType.ServiceItemTypeWebSceneLayer)
				{
					// The first matching dataset flag sets the scene subtype. When no flag
					// matches, SubType is left unset.
					if (IsPointCloud)
						serviceItem.SubType = "SceneServicePointCloud";
					else if (Is3DMultiPatch)
						serviceItem.SubType = "3DMultiPatch";
					else if (Is3DPoint)
						serviceItem.SubType = "3DPoint";
					else if (Is3DLine)
						serviceItem.SubType = "3DLine";
					else if (Is3DPolygon)
						serviceItem.SubType = "3DPolygon";
					else if (Is3DBuilding)
						serviceItem.SubType = "Building";
					else if (IsIntegratedMesh)
						serviceItem.SubType = "IntegratedMesh";
					else if (Is3DVoxel)
						serviceItem.SubType = "3DVoxel";
				}
				else if(serviceType == ServiceItemType.ServiceItemType3DTilesService)
				{
					if (IsGaussianSplat)
					{
						// Gaussian splat is the only case that also changes the displayed type
						// name.
						serviceItem.SubType = "GaussianSplat";
						serviceItem.TypeName = Resources.ContentTypeGaussianSplatLayer;
					}
					else if (IsIntegratedMesh)
						serviceItem.SubType = "IntegratedMesh";
					else
						serviceItem.SubType = "3DObject";
				}
				else if (serviceType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
				{
					serviceItem.SubType = "ElevationServer";
				}

				ServiceItemViewModel localTileItem = null;

				//image raster data
				if (ElevationService)
				{
					string dataName = "";
					// A raster path with band information after '|' is shown by its first part;
					// for example, "dem|1" shows as "dem". A path without '|' splits into one
					// element, and its file name is shown instead, so "data/dem.tif" shows as
					// "dem.tif".
					string[] bandStrArray = _rasterDataPath.Split('|');
					//if the raster path has a |, means there is some band info after the raster path
					if (bandStrArray.Length > 1)
					{
						//raster display name
						dataName = bandStrArray[0];
					}
					else
						dataName = Path.GetFileName(_rasterDataPath);

					var dataItem = new ServiceDataItemViewModel(_rootFolderItem, serviceItem, true, 
						dataName, _rasterDataPath);
					serviceItem.Children.Add(dataItem);

					// With a locally built cache, a tile package item is added that holds the same
					// dataItem instance as the service item.
					if (CacheOption == CacheOption.LocalBuildCache)
					{
						localTileItem = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, ServiceItemType.ServiceItemTypeTPK, "", "", "");
						
						//share the raster data
						localTileItem.Children.Add(dataItem);
					}
				}

				bool takeCacheOnServer = false;
				ServiceItemViewModel tilePackageItem = null;
				ServiceItemViewModel extractedData = null;
				// For scene services there are three cases. With the cache on the server, the
				// package slot holds a map image layer or a feature layer, and avoiding data
				// copies adds an extracted feature layer. When not on a portal and the SLPK is
				// larger than the configured threshold, no package is made. Otherwise an SLPK item
				// is made.
				if (SceneService)
				{
					if (SceneCacheOnServer)
					{
						takeCacheOnServer = true;
						tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, (AvoidCopyingData ? ServiceItemType.ServiceItemTypeMapImageLayer : ServiceItemType.ServiceItemTypeWebFeatureLayer), "", "", "");
						if (AvoidCopyingData)
							extractedData = new ServiceItemViewModel(_rootFolderItem,
									folder.Length > 0 ? subFolderItem : _rootFolderItem,
									true, name, ServiceItemType.ServiceItemTypeWebFeatureLayer, "", "", "");
					}
                    else if (!DockPaneVM.IsPortal && SLPKFileSize > 0 && SLPKFileSize > SharingUtilities.ReadSLPKPPublishingFileThresholdBytes())
                    {
						tilePackageItem = null; //do not create an slpk item if the file size is larger than the threshold and you are connected to an AGOL portal.
					}
                    else
                    {
						tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemTypeSLPK, "", "", "");

					}

					if (tilePackageItem is not null)
						tilePackageItem.Children.Clear();
				}
				else if (Tiles3DService)
				{
					tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemType3DTilesPackage, "", "", "");
				}
				else if(HostedTileService)
				{
					// A hosted tile service gets one tile package item only for a local cache that
					// is not split into several TPKX files.
					if (CacheOption == CacheOption.LocalBuildCache && !UseMultipleTPKXs())
					{
						tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, ServiceItemType.ServiceItemTypeTPK, "", "", "");
					}
                }
				else if(VectorTileService)
				{
					// For vector tiles there are three cases. By reference, the package slot holds
					// a map image or feature layer plus an extracted feature layer. With the cache
					// on the server, it holds a feature layer. Otherwise it holds a VTPK package.
					if (VectorTileServiceByRef)
					{
						takeCacheOnServer = true;
						tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, (AvoidCopyingData ? ServiceItemType.ServiceItemTypeMapImageLayer : ServiceItemType.ServiceItemTypeWebFeatureLayer), "", "", "");
						extractedData = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, ServiceItemType.ServiceItemTypeWebFeatureLayer, "", "", "");
					}
					else if(VectorTileCacheOnServer)
					{
						takeCacheOnServer = true;
						tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, ServiceItemType.ServiceItemTypeWebFeatureLayer, "", "", "");
					}
					else
					{
						tilePackageItem = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, ServiceItemType.ServiceItemTypeVTPK, "", "", "");
					}
				}

				// Each valid layer is offered to the main item, the package item and the extracted
				// item, each with its own dictionary passed by ref. The package and extracted
				// items may be null here. takeCacheOnServer is the show-ID flag for those two.
				var serviceLayerItems = new Dictionary<string, ServiceLayerItemViewModel>();
				var tilePackageLayerItems = new Dictionary<string, ServiceLayerItemViewModel>();
				var extractedDataLayerItems = new Dictionary<string, ServiceLayerItemViewModel>();
				foreach (var layer in _validLayerList)
				{
					AddLayerToServiceItem(ref serviceItem, layer, supportShowID, ref serviceLayerItems);

					AddLayerToServiceItem(ref tilePackageItem, layer, takeCacheOnServer, ref tilePackageLayerItems);
					AddLayerToServiceItem(ref extractedData, layer, takeCacheOnServer, ref extractedDataLayerItems);
				}

				if (Tiles3DService)
				{
                    // For 3D tiles, LayerItems are added directly: as 3D tiles layers under the
                    // service item, and as feature service layers under the package.
                    foreach (var item in LayerItems)
                    {
						var serviceLayerItemModel = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, item.Layer, ServiceType.LayerServiceType3DTilesService, null, false, false, false, Overwrite);
						serviceItem.Children.Add(serviceLayerItemModel);
						if (tilePackageItem is not null)
						{
							tilePackageItem.Children.Add(new ServiceLayerItemViewModel(_rootFolderItem, tilePackageItem, true, item.Layer, ServiceType.LayerServiceTypeFeatureService, null, false, false, false, Overwrite));
						}
					}
                }

				// Only entries that are a Layer or a StandaloneTable are added. None are added
				// when no companion feature service was created above.
				foreach (object theObject in _additionalFSItemList)
				{
					var theLayer = theObject as Layer;
					var theTable = theObject as StandaloneTable;
					if (_additionalFeatureService is not null)
					{
						if (theLayer is not null)
						{
							_additionalFeatureService.Children.Add(new ServiceLayerItemViewModel(_rootFolderItem, _additionalFeatureService, true, theLayer, ServiceType.LayerServiceTypeFeatureService, null, false, false, UseServiceLayerIDs, Overwrite));

						}
						else if(theTable is not null)
						{
							_additionalFeatureService.Children.Add(new ServiceLayerItemViewModel(_rootFolderItem, _additionalFeatureService, true, theTable, ServiceType.LayerServiceTypeFeatureService, null, false, false, UseServiceLayerIDs, Overwrite));
						}
					}
				}
				// Valid tables are added only under the main service item, never under package or
				// extracted items.
				foreach (var table in _validTableList)
				{
					var tableVM = new ServiceLayerItemViewModel(_rootFolderItem,
						serviceItem, true,
						table, ServiceType.LayerServiceTypeFeatureService, null, false, false, UseServiceLayerIDs, Overwrite);

					serviceItem.Children.Add(tableVM);
				}

				//other settings
				var otherServices = new List<ServiceItemViewModel>();
				// The precedence is (map service that is not a plain map service) or image
				// service. Each extension item needs its enabled flag and its share capability,
				// and WCS also needs WCSLayerCreated.
				if (DynamicMapService && serviceType != ServiceItemType.ServiceItemTypeMapService 
					|| ImageService)
				{
					if (WMSEnabled && CanShareWMSSOE)
					{
						var wmsService = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemTypeWMSLayer, "", "", "");
						wmsService.Children.Clear();

						otherServices.Add(wmsService);
					}
					if (WCSEnabled && CanShareWCSSOE && WCSLayerCreated)
					{
						var wcsService = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemTypeWCSLayer, "", "", "");
						wcsService.Children.Clear();

						otherServices.Add(wcsService);
					}
					if (WFSEnabled && CanShareWFSSOE)
					{
						var wfsService = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemTypeWFS, "", "", "");
						wfsService.Children.Clear();

						otherServices.Add(wfsService);
					}
					if (OGCEnabled && CanShareOGCSOE)
					{
						var ogcService = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemTypeOGC, "", "", "");
						ogcService.Children.Clear();

						otherServices.Add(ogcService);
					}

					// The network analysis item is added only when ShowSOEOptions accepts
					// NAServerExtension.
					if (NAEnabled)
					{
						//show up when the soe has been registered or the extensions
						//are added but the addin has not been timeout
						if (ShowSOEOptions(NAServerExtension))
						{
							var naService = new ServiceItemViewModel(_rootFolderItem,
								folder.Length > 0 ? subFolderItem : _rootFolderItem,
								true, name, ServiceItemType.ServiceItemTypeNALayer, "", "", "");
							naService.Children.Clear();

							otherServices.Add(naService);
						}
					}
				}
				else if (FeatureService && HostWFSEnabled)
				{
					// Hosted feature services can add only a WFS item.
					var wfsService = new ServiceItemViewModel(_rootFolderItem,
							folder.Length > 0 ? subFolderItem : _rootFolderItem,
							true, name, ServiceItemType.ServiceItemTypeWFS, "", "", "");
					wfsService.Children.Clear();

					otherServices.Add(wfsService);

				}

				//add services to server
				if (folder.Length == 0)
				{
					// Children are added in a fixed order: service, local tile package, package,
					// extracted data, companion feature service, then the extension services. The
					// tree shows them in this order.
					_rootFolderItem.Children.Add(serviceItem);

					if (localTileItem is not null)
						_rootFolderItem.Children.Add(localTileItem);

					if (tilePackageItem is not null)
						_rootFolderItem.Children.Add(tilePackageItem);

					if (extractedData is not null)
						_rootFolderItem.Children.Add(extractedData);

					if (_additionalFeatureService is not null)
						_rootFolderItem.Children.Add(_additionalFeatureService);

					foreach (var otherService in otherServices)
					{
						_rootFolderItem.Children.Add(otherService);
					}
				}
				else
				{
					if (subFolderItem is not null)
					{
						subFolderItem.Children.Add(serviceItem);
						if (localTileItem is not null)
							subFolderItem.Children.Add(localTileItem);

						if (tilePackageItem is not null)
							subFolderItem.Children.Add(tilePackageItem);

						if (extractedData is not null)
							subFolderItem.Children.Add(extractedData);

						if (_additionalFeatureService is not null)
							subFolderItem.Children.Add(_additionalFeatureService);

						foreach (var otherService in otherServices)
						{
							subFolderItem.Children.Add(otherService);
						}

						// The subfolder is attached to the root only after it is filled. It is
						// never null here, because a non-empty folder always creates it in the
						// second locked section.
						_rootFolderItem.Children.Add(subFolderItem);
					}
				}

				// Runs after the tree is complete, so the overwrite status is computed against the
				// new items.
				if (AllowCompareWebLayer)
				{
					//initializes the overwriteLayerItemStatus based on overwrite web layer list
					UpdateOverwriteLayerItemStatus();
				}
			}//end of lock
		}
		/// <summary>
		/// By default a map share is shown as a map image layer.
		/// </summary>
		protected virtual ServiceItemType GetServiceItemType()
		{
			return ServiceItemType.ServiceItemTypeMapImageLayer;
		}
		#endregion

		/// <summary>
		/// Switches the pane to a new web layer type. It first clears the service-type, data-copy
		/// and by-reference feature flags, then sets the flags for the requested service and server
		/// type. A full server means a by-reference share. _copyingData and the extension flags are
		/// not cleared here, so branches that do not set them keep their earlier values.
		/// </summary>
		public async Task ChangeWebLayerTypeAsync(eSVCServiceType serviceType, string serviceSubType,
			GISClient.esriSVCServerType serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline,
			bool byRef = true, bool enableFeature = true, bool enableWMS = false, bool enableLR = false,
			bool enabledDR = false, bool enableVal = false, bool enableTopoMapping = false, bool enableOGC = false)
		{
			_featureService = false;
			_hostedTileService = false;
			_vectorTileService = false;
			_sceneService = false;
			_dynamicMapService = false;
			_avoidCopyingData = false;
			_enableByRefFeature = false;
			_imageService = false;
			_elevationService = false;
			_sdsFeatureService = false;
			// Tiles3DService is cleared through its property rather than a backing field.
			Tiles3DService = false;

			if (serviceType == eSVCServiceType.FeatureServer)
			{
				if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
				{
					_sdsFeatureService = true;
					_avoidCopyingData = true;
					_copyingData = false;
				}
				else
				{
					_featureService = true;
				}
			}
			else if (serviceType == eSVCServiceType.MapServer)
			{
				if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
				{
					_dynamicMapService = true;
					_avoidCopyingData = byRef;
					_copyingData = !_avoidCopyingData;
					// Feature access and the LR, DR and validation options stay on only for
					// by-reference map shares. Topo mapping, WMS and OGC follow their arguments
					// regardless of byRef.
					_enableByRefFeature = byRef && enableFeature;
					WMSEnabled = enableWMS;
					OGCEnabled = enableOGC;
					_lrEnabled = enableLR && byRef;
					_drEnabled = enabledDR && byRef;
					_validationEnabled = enableVal && byRef;
					_topoMappingEnabled = enableTopoMapping;
				}
				else
				{
					_hostedTileService = true;
				}
			}
			else if (serviceType == eSVCServiceType.SceneServer)
			{
				if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
				{
					_avoidCopyingData = true;
					_copyingData = !_avoidCopyingData;
					_enableByRefFeature = true;
				}
				else
				{
					_avoidCopyingData = false;
					_copyingData = !_avoidCopyingData;
				}
				_sceneService = true;
				// The serviceSubType argument is replaced by the value from ServiceSubType()
				// before the scene setup runs and before it is passed to SetCurrentManifest.
				serviceSubType = ServiceSubType();
				await SetSceneService();
			}
			else if (serviceType == eSVCServiceType.VectorTileServer)
			{
				if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
				{
					_avoidCopyingData = true;
					_copyingData = !_avoidCopyingData;
					_enableByRefFeature = true;
				}
				else
				{
					_avoidCopyingData = false;
					_copyingData = !_avoidCopyingData;
				}
				_vectorTileService = true;
				// Vector tiles load their own manifest and index polygon layers, then return
				// early. SetCurrentManifest and UpdateCDWLayerInfo are not called for this type.
				await InitVectorTileManifest();
				await PopulateIndexPolygonLayerList();
				return;
			}
			else if (serviceType == eSVCServiceType.ImageServer)
			{
				// Only the subtype "ImageServiceLERC" selects an elevation service; any other
				// subtype, including null, selects an image service.
				if (serviceSubType == "ImageServiceLERC")
					_elevationService = true;
				else
					_imageService = true;
				_avoidCopyingData = byRef;
				_copyingData = !_avoidCopyingData;
			}

			// Every type except vector tiles ends here, with the manifest loaded first and the CDW
			// layer info updated after it.
			await SetCurrentManifest(serviceType, serviceSubType, serverType, "");
			UpdateCDWLayerInfo();
		}

	}
}
