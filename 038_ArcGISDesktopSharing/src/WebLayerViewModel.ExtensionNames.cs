/*
 * Part of the web layer sharing view model: named string constants for server extensions, layer
 * and server capability flags and cached service types, plus private helpers used while a share is
 * configured. The helpers keep time zone choices consistent with what the service supports, and
 * decide whether a locally built hosted tile cache is big enough to be split into several TPKX
 * files, writing that decision onto the staging manifest. They also scan the shared
 * `_validLayerList` for catalog, oriented imagery and in-memory layers. Other helpers build the
 * nested service item tree from map layers and flatten it back into `LayerItems` and `TableItems`.
 * `CheckCatalogLayer` awaits `UpdateValidLayerList` before scanning; `CheckInMemoryDB` reads the
 * list as it stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using Newtonsoft.Json.Linq;


namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        #region Web Tiled Layer Parameters

		internal static string FeatureServerExtension = "FeatureServer";

		internal static string WMSServerExtension = "WMSServer";

		internal static string WCSServerExtension = "WCSServer";

		internal static string WFSServerExtension = "WFSServer";

		internal static string OGCServerExtension = "OGCFeatureServer";

		internal static string KMLServerExtension = "KmlServer";

		internal static string LRServerExtension = "LRServer";

		internal static string VersionManagementServerExtension = "VersionManagementServer";

		internal static string ValidationServerExtension = "ValidationServer";

		internal static string NAServerExtension = "NAServer";

		internal static string DRServerExtension = "DRServer";

		internal static string TopoMappingServerExtension = "TopographicProductionServer";

		internal static string TraceNetworkServerExtension = "TraceNetworkServer";

		internal static string UtilityNetworkServerExtension = "UtilityNetworkServer";

		internal static string HasLinearReferencingCapableLayers = "HasLinearReferencingCapableLayers";

		internal static string HasNetworkAnalysisLayers = "HasNetworkAnalysisLayers";

		internal static string HasNetworkDatasetLayers = "HasNetworkDatasetLayers";

		internal static string HasParcelFabricLayers = "HasParcelFabricLayers";

		internal static string HasBranchVersionedRegisteredTable = "HasBranchVersionedRegisteredTable";

		internal static string HasReviewerValidationLayers = "HasReviewerValidationLayers";

		internal static string HasAttributeValidationLayers = "HasAttributeValidationLayers";

		internal static string HasTraceNetworkLayer = "HasTraceNetworkLayer";

		internal static string HasTraceNetworkFeatureLayers = "HasTraceNetworkFeatureLayers";

		internal static string SupportTopologyLayers = "SupportTopologyLayers";

		internal static string ServerSupportsDataReviewerSOE = "ServerSupportsDataReviewerSOE";

		internal static string ServerSupportsUtilityNetworkSOEs = "ServerSupportsUtilityNetworkSOEs";

		internal static string ServerSupportsValidationSOE = "ServerSupportsValidationSOE";

		internal static string ServerSupportsVersionManagementSOE = "ServerSupportsVersionManagementSOE";

		internal static string ServerSupportsNetworkAnalystSOE = "ServerSupportsNetworkAnalystSOE";

		internal static string ServerSupportsLinearReferencingSOE = "ServerSupportsLinearReferencingSOE";

		internal static string ServerSupportsParcelFabricSOE = "ServerSupportsParcelFabricSOE";

		internal static string ServerSupportsTopoMappingSOE = "ServerSupportsTopoMappingSOE";

		internal static string ServerSupportsTraceNetworkSOEs = "ServerSupportsTraceNetworkSOEs";

		internal static string ExtractedCacheSceneService = "SceneServer";

		internal static string ExtractedCacheVectorTileService = "VectorTileServer";

		internal static string ExtractedCacheTileService = "MapServer";

		internal static string ExtractedCacheElevationService = "ImageServer";

		internal static string ExtractedCache3DTilesService = "3DTilesServer";
		#endregion

		#region private

		/// <summary>
		/// Drops time zone choices the current service type cannot hold, then raises change
		/// notifications so bound controls pick up the cleared values.
		/// </summary>
		private void UpdateTimezoneUI()
		{
			// A stored unknown zone id is reset to null when unknown zones are not supported, so
			// it never reaches a service that rejects it.
			if (!SupportUnknownTimeZone && TimeZoneId == _unknownZoneId)
			{
				TimeZoneId = null;
			}
			if (!SupportPreferredTimeZone && !string.IsNullOrEmpty(PreferredTimeZoneId))
			{
				PreferredTimeZoneId = null;
			}
			
			NotifyPropertyChanged("TimeZoneId");
			NotifyPropertyChanged("PreferredTimeZoneId");
			NotifyPropertyChanged("SupportPreferredTimeZone");
			NotifyPropertyChanged("TimeZoneInfo");
			// `SupportUnknownTimeZone` is re-announced only when `SelectedIndex` is 1 and the
			// service is a dynamic map, a by-reference vector tile or a by-reference scene
			// service.
			if (base.SelectedIndex == 1) 
			{
				if (DynamicMapService || VectorTileServiceByRef || SceneServiceByRef)
				{
					NotifyPropertyChanged("SupportUnknownTimeZone");
				}
			}
		}

		/// <summary>
		/// Returns true only when every gate passes: hosted tile service, not a portal, local cache
		/// build, a manifest present, a known size dimension, and a size in gigabytes at or above
		/// `_multiTPKXThreasholdInGB`.
		/// </summary>
		private bool UseMultipleTPKXs()
		{
			if (!HostedTileService)
				return false;
			if (DockPaneVM.IsPortal)
				return false;
			if (CacheOption != CacheOption.LocalBuildCache)
				return false;

			FacadeManifest manifest = GetCurrentManifest();
			if (manifest == null)
				return false;

			double cacheSize = 0;
			enumCacheExtentDimension dimension = enumCacheExtentDimension.dimensionUnknown;
			// The manifest fills both the size and its unit through the ref arguments; the unit
			// starts as unknown so an unfilled unit fails the check below.
			manifest.GetEstimatedCacheSize(false, ref cacheSize, ref dimension);
			// The dimension of estimated cache size is approximation.
			// To counteract it, we divide it by an estimation ratio.
			cacheSize = cacheSize / _roughEstimateRatio;

			// Normalizes to gigabytes. For example, an estimate of 2 TB becomes 2 /
			// `_roughEstimateRatio` * 1024. Any dimension not named here is left unchanged and
			// read as gigabytes.
			if (dimension == enumCacheExtentDimension.dimensionTerraByte)
			{
				cacheSize = cacheSize * 1024;
			}
			else if (dimension == enumCacheExtentDimension.dimensionMegaByte)
			{
				cacheSize = cacheSize / 1024;
			}
			else if (dimension == enumCacheExtentDimension.dimensionKiloByte)
			{
				cacheSize = cacheSize / (1024 * 1024);
			}
			else if (dimension == enumCacheExtentDimension.dimensionUnknown)
			{
				// An unknown unit cannot be compared with the threshold, so splitting is not used.
				return false;
			}


			if (cacheSize >= _multiTPKXThreasholdInGB)
				return true;
			return false;
		}

		/// <summary>
		/// Writes the split decision as the "UseMultiTPKXs" staging setting, always "true" or
		/// "false", for hosted tile services that are not being saved as a service definition.
		/// </summary>
		private void SetMultiTPKXsFlag(FacadeManifest manifest)
		{
			if (!HostedTileService || SaveServiceDefinition)
				return;

			if (manifest == null)
				return;

			// set this additional flag on the manifest
			manifest.SetProperty("UseMultiTPKXs", ePropertySet.ePropertySetStagingSettings, UseMultipleTPKXs() ? "true" : "false", "");
		}

        /// <summary>
        /// Only feature and map services are checked. The valid layer list is refreshed first so
        /// the flags match the current map.
        /// </summary>
        public async Task CheckCatalogLayer()
        {
            if (!FeatureService && !DynamicMapService) // neither feature service nor map service
                return;

            await UpdateValidLayerList();
            // Both flags are reset before the scan, so removing the last catalog or oriented
            // imagery layer clears them.
            this.HasCatalogLayer = false;
            this.HasOrientedImageryLayer = false;
            foreach (var layer in _validLayerList)
            {
                if (layer is ArcGIS.Desktop.Internal.Mapping.CatalogLayer)
                    this.HasCatalogLayer = true;
                else if (layer is OrientedImageryLayer)
                    this.HasOrientedImageryLayer = true;
            }
            // When either layer type is present, WFS hosting is switched off.
            if (this.HasCatalogLayer || this.HasOrientedImageryLayer)
            {
                if (HostWFSEnabled)
                    HostWFSEnabled = false;
            }
        }

		/// <summary>
		/// Image and elevation services return early and leave `HasInMemoryDB` at its previous
		/// value.
		/// </summary>
		private void CheckInMemoryDB()
		{
			if (ImageService || ElevationService)
				return;

			HasInMemoryDB = false;
			// The scan holds `_locks` and stops at the first layer that uses an in-memory
			// database.
			lock (_locks)
			{
				foreach (var layer in _validLayerList)
				{
					if (!SharingUtilities.HasInMemoryDB(layer))
						continue;

                    HasInMemoryDB = true;
                    break;
				}
			}
		}

		/// <summary>
		/// Gaussian splat content on a portal needs both the version threshold in the code and the
		/// portal's 3D tiles flag. Other content on a portal needs only the flag. Off a portal the
		/// answer is always true.
		/// </summary>
		private bool IsPortalSupport3DTiles()
		{
			if (IsGaussianSplat)
			{
				if (DockPaneVM.IsPortal)
					return DockPaneVM.PortalVersion >= new System.Version("2026.1") && DockPaneVM.IsPortalSupport3DTiles;
				return true;
			}
			if (DockPaneVM.IsPortal)
				return DockPaneVM.IsPortalSupport3DTiles;
			return true;
		}

        /// <summary>
        /// Adds one layer to the service tree. `groupLayers` maps a group layer URI to its tree
        /// item and is shared across calls, so each group item is created once. Image service layer
        /// items get nothing added.
        /// </summary>
        private void AddLayerToServiceItem(ref ServiceItemViewModel serviceItem, Layer layer, bool supportShowID, ref Dictionary<string, ServiceLayerItemViewModel> groupLayers)
        {
            if (serviceItem == null || layer == null)
                return;

            if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer ||
                serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapService)
            {
                // Walks up the ancestors, collecting group layers until it reaches one that
                // already has an item.
                var lytParent = layer.Parent as Layer;

                List<Layer> groups = new List<Layer>();

                while (lytParent != null)
                {
                    if (groupLayers.TryGetValue(lytParent.URI, out var groupLayer))
                    {
                        break;
                    }
                    groups.Add(lytParent);
                    lytParent = lytParent.Parent as Layer;
                }

                // Creates the missing group items from the outermost inward, so each parent item
                // exists before its child is attached. For layer L inside group B inside group A,
                // with an empty map, `groups` is [B, A]: A goes under `serviceItem`, B under A,
                // then L under B. A later sibling of L stops the walk at B and is added straight
                // under B.
                for (var i = groups.Count() - 1; i >= 0; i--)
                {
                    if (groups[i].Parent is Layer)
                    {
                        // A group whose parent URI has no item is skipped without an item, and
                        // layers beneath it are then not added either.
                        if (groupLayers.TryGetValue((groups[i].Parent as Layer).URI, out var parentLayerItem))
                        {
                            // IDs are shown only when the caller allows it and
                            // `UseServiceLayerIDs` is set. Scene services pass `LayerConfigs`; map
                            // services pass null.
                            var groupLayerItem = new ServiceLayerItemViewModel(_rootFolderItem, parentLayerItem, true, groups[i],
                                IsScene ? ServiceType.ServiceTypeScene : ServiceType.ServiceTypeMap, IsScene ? LayerConfigs : null, false, false, supportShowID && UseServiceLayerIDs, Overwrite);
                            parentLayerItem.Children.Add(groupLayerItem);
                            groupLayers.Add(groups[i].URI, groupLayerItem);
                        }
                    }
                    else
                    {
                        var groupLayerItem = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, groups[i],
                            IsScene ? ServiceType.ServiceTypeScene : ServiceType.ServiceTypeMap, IsScene ? LayerConfigs : null, false, false, supportShowID && UseServiceLayerIDs, Overwrite);
                        serviceItem.Children.Add(groupLayerItem);
                        groupLayers.Add(groups[i].URI, groupLayerItem);
                    }
                }

                if (layer.Parent is Layer)
                {
                    if (groupLayers.TryGetValue((layer.Parent as Layer).URI, out var parentLayerItem))
                    {
                        var layerItem = new ServiceLayerItemViewModel(_rootFolderItem, parentLayerItem, true, layer,
                            IsScene ? ServiceType.ServiceTypeScene : ServiceType.ServiceTypeMap, IsScene ? LayerConfigs : null, false, false, supportShowID && UseServiceLayerIDs, Overwrite);
                        parentLayerItem.Children.Add(layerItem);
                        return;
                    }
                }
                else
                {
                    var layerItem = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, layer,
                        IsScene ? ServiceType.ServiceTypeScene : ServiceType.ServiceTypeMap, IsScene ? LayerConfigs : null, false, false, supportShowID && UseServiceLayerIDs, Overwrite);
                    serviceItem.Children.Add(layerItem);
                    return;
                }
            }
            else if (serviceItem.ItemType != ServiceItemType.ServiceItemTypeImageServiceLayer)
            {
                var layerItem = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, layer,
                        IsScene ? ServiceType.ServiceTypeScene : ServiceType.ServiceTypeMap, IsScene ? LayerConfigs : null, false, false, supportShowID && UseServiceLayerIDs, Overwrite);
                serviceItem.Children.Add(layerItem);
            }
        }


		/// <summary>
		/// Flattens the tree recursively. Group layers add only their descendants, never
		/// themselves. Any non-group item whose type is not a layer is added as a table.
		/// </summary>
		private void AddLayerItemToList(ServiceLayerItemViewModel layerItem)
		{
			if (layerItem.layer is GroupLayer) // it's group layer
			{
				foreach (var child in layerItem.Children)
				{
					AddLayerItemToList(child as ServiceLayerItemViewModel);
				}
			}
			else
			{
				if (layerItem.ItemType == ServiceItemType.ServiceItemTypeLayer)
				{
					LayerItems.Add(new LayerItem(layerItem.layer));
				}
				else
				{
					TableItems.Add(new TableItem(layerItem.table));
				}
			}
		}

		/// <summary>
		/// True for scene, dynamic map, feature, vector tile and SDS feature services.
		/// </summary>
		private bool SupportFeatureCapability()
		{
			return SceneService || DynamicMapService || FeatureService || VectorTileService || SDSFeatureService;
		}

		/// <summary>
		/// Builds a comma-separated list in the fixed order FHD, HD, SD. For example, FHD and SD
		/// selected gives "FHD,SD", and none selected gives an empty string.
		/// </summary>
		private string GetVideoResultions()
		{
			string result = string.Empty;
			if (FHDVideoResultion)
				result = "FHD";
			if (HDVideoResultion)
			{
				if (!string.IsNullOrEmpty(result))
					result += ","; 
				result += "HD";
			}
			if (SDVideoResultion)
			{
				if (!string.IsNullOrEmpty(result))
					result += ","; 
				result += "SD";
			}

			return result;
		}
		#endregion
	}
}
