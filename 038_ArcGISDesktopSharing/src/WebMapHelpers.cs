/*
 * Prepares a map for sharing as a web map by filling in service manifests and the active sharing
 * session's SharingInfo. CreateManifestFiles goes through each validated service item and writes
 * its staging, folder, metadata, layer-list and sharing properties into that item's manifest. It
 * then saves the session draft, passes it the collected manifest paths, and copies web item
 * details, sharing choices and a JSON object of feature flags into SharingInfo.
 * UpdateMiscConfigProperties rebuilds only that JSON object, adding overwrite fields when
 * Overwrite is set. Both methods stop early when there is no active session, and both apply their
 * edits by assigning SharingInfo back to the session. TableItem gives each standalone table a
 * sequence number drawn from a static counter shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Mapping;

using GISClient;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebMapViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Create a manifest file for each validated service item
        /// </summary>
        /// <returns>a boolean value indicates if manifest files are successfully created</returns>
        public async Task<bool> CreateManifestFiles(bool analyzeOnly)
        {
            // With no active session nothing can be staged, so the method returns false before it
            // touches any manifest.
            var sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return false;

            // Builds a comma-separated list of group IDs from the group check boxes. For example,
            // if A and C are selected and B is not, the selected list becomes "A,C" and the
            // unselected list becomes "B".
            var sharedSelectedGroupIDs = "";
            var sharedUnselectedGroupIDs = "";
            if (DockPaneVM.GroupItems != null)
            {
                foreach (var groupItem in DockPaneVM.GroupItems)
                {
                    if (groupItem.Selected)
                    {
                        // A comma is added only once the list already holds an entry, so the
                        // result never starts with a separator.
                        if (sharedSelectedGroupIDs != "")
                            sharedSelectedGroupIDs += ",";
                        sharedSelectedGroupIDs += groupItem.GroupID;
                    }
                    else
                    {
                        if (sharedUnselectedGroupIDs != "")
                            sharedUnselectedGroupIDs += ",";
                        sharedUnselectedGroupIDs += groupItem.GroupID;
                    }
                }
            }
            // The selected list is passed by ref so CheckNonOwnedSharedGroupIDs can change it,
            // together with the group IDs that were originally shared on the overwritten item.
            // Whatever value it leaves is then used for every manifest and for SharingInfo.
            CheckNonOwnedSharedGroupIDs(_overwriteOrigSharedGroupIDs, ref sharedSelectedGroupIDs);

            // Holds the path of each manifest that gets configured, and is later handed to
            // UpdateSharingInfo.
            List<string> manifestPaths = new List<string>();
            if (ServiceItemsVM != null)
            {
                for (int i = 0; i < ServiceItemsVM.Count; i++)
                {
                    ServiceItemViewModel service = ServiceItemsVM[i];
                    // Only items that passed validation and do not already exist as a service get
                    // a manifest. Any other item adds nothing to manifestPaths.
                    if (service.IsValid && !service.ExistService)
                    {
                        // the service item has not been staged, create a default manifest for it
                        if (service.ServiceManifest == null)
                            await CreateDefaultManifest(service);

                        // This is checked again because CreateDefaultManifest may still leave the
                        // manifest null. Such items are skipped silently.
                        if (service.ServiceManifest != null)
                        {
                            // The service name is set first, then the manifest path is refreshed,
                            // and only then is that path recorded for UpdateSharingInfo.
                            service.ServiceManifest.SetServiceName(service.Name);
                            UpdateManifestPath(service);
                            manifestPaths.Add(service.ManifestPath);

                            // These three values are set only for web-type manifests, and each
                            // depends on the item type. A 3D tiles item gets its own name as
                            // Tiles3DServiceName while every other type gets "". A table service
                            // item gets TableOnly "true".
                            if (service.ServiceManifest.GetServiceType() == eSVCServiceType.ePackageServiceTypeWeb)
                            {
                                service.ServiceManifest.SetProperty("Tiles3DServiceName", ePropertySet.ePropertySetStagingSettings, service.ItemType == ServiceItemType.ServiceItemType3DTilesService ? service.Name : "");
                                service.ServiceManifest.SetProperty("avoidDataProjection", ePropertySet.ePropertySetStagingSettings, service.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer ? "true" : "false");
                                service.ServiceManifest.SetProperty("TableOnly", ePropertySet.ePropertySetStagingSettings, service.ItemType == ServiceItemType.ServiceItemTypeTableService ? "true" : "false");
                            }
                            if (service.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
                                service.ServiceManifest.SetProperty("SceneServiceName", ePropertySet.ePropertySetStagingSettings, service.Name);
                            // Map image layers are marked editable when the user enabled editing
                            // or when Is3DServiceItem reports the item as 3D.
                            if (service.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
                                service.ServiceManifest.SetProperty("IsEdit", ePropertySet.ePropertySetStagingSettings, (service.IsEdit || Is3DServiceItem(service)) ? "true" : "false");
                            // Tiles are cooked locally only for elevation layers that are not
                            // being shared to a portal.
                            if (service.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer && !DockPaneVM.IsPortal)
                                service.ServiceManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "true");
                            if (service.ItemType == ServiceItemType.ServiceItemTypeVideoService)
                                service.ServiceManifest.SetProperty("VideoServiceName", ePropertySet.ePropertySetStagingSettings, service.Name);

                            // Items on a server keep two folders: the portal folder goes into a
                            // staging property and the server folder becomes the service folder.
                            // Other items use the portal folder as the service folder.
                            if (IsServiceItemOnServer(service))
                            {
                                service.ServiceManifest.SetProperty("PortalFolderName", ePropertySet.ePropertySetStagingSettings, service.PortalFolder);
                                service.ServiceManifest.SetServiceFolder(service.ServerFolder);
                            }
                            else
                                service.ServiceManifest.SetServiceFolder(service.PortalFolder);

                            var svcManifest = service.ServiceManifest.GetSVCManifest();

                            if (svcManifest != null)
                            {
                                // The summary and tags of the web map replace the item's own
                                // values, unless the user customized them for that item.
                                if (!service.IsCustomizedSummary)
                                    svcManifest.ItemInfo.Snippet = Summary;
                                if (!service.IsCustomizedTags)
                                    svcManifest.ItemInfo.Tags = NewTags.ToArray();
                            }

                            // Both lists are pipe-separated. Layer children go through
                            // AddLayerItemToList, which can append to either list.
                            var packageLayers = "";
                            var packageTables = "";
                            foreach (var child in service.Children)
                            {
                                var serviceLayer = child as ServiceLayerItemViewModel;
                                var serviceTable = child as ServiceDataItemViewModel;
                                if (serviceLayer != null)
                                    AddLayerItemToList(serviceLayer, ref packageLayers, ref packageTables);
                                else if (serviceTable != null)
                                {
                                    // Table children append their DataPath to packageLayers, not
                                    // to packageTables. For example, a current value of "x" plus a
                                    // table at "t" gives "x|t".
                                    if (packageLayers != "")
                                        packageLayers += "|";
                                    packageLayers += serviceTable.DataPath;
                                }
                            }
                            service.ServiceManifest.SetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings, packageLayers);
                            service.ServiceManifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, packageTables);

                            if (service.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer && !DockPaneVM.IsPortal) // WebScene: CIMPortalPackage path not updated, so remove tables; JSAPI QueryHelper will find Table Service without listing table dataPaths
                            {
                                // These empty values replace the PackageTableList that was written
                                // just above.
                                service.ServiceManifest.SetProperty("DependantLayerList", ePropertySet.ePropertySetStagingSettings, "");
                                service.ServiceManifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, "");
                                service.ServiceManifest.SetProperty("DropNonReferencedTables", ePropertySet.ePropertySetStagingSettings, "TRUE");
                            }
                            if (service.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
                                service.ServiceManifest.GetSVCManifest().InitCacheLevels.CacheMethod = "0";
                            // This is a configuration property, not a staging setting. It is "0"
                            // when the user chose to build the scene cache manually and "1"
                            // otherwise.
                            if (service.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer && service.ServiceManifest.GetServiceType() == eSVCServiceType.ePackageServiceTypeWeb)
                                service.ServiceManifest.SetProperty("AutoBuildSceneCache", ePropertySet.ePropertySetConfigurationProperties, service.ManualBuildSceneCache ? "0" : "1");

                            // Every manifest gets the same organization and everyone flags, the
                            // same selected group IDs and the same categories.
                            service.ServiceManifest.SetSharingOptions(true, DockPaneVM.MyOrganization, DockPaneVM.Everyone, sharedSelectedGroupIDs, MyCategories.ToArray());

                            if (service.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer || service.ItemType == ServiceItemType.ServiceItemTypeHostedMapService)
                            {
                                var tileServiceSpatialReferenceWKID = service.ServiceManifest.GetSVCManifest().CacheSchema.TileCacheInfo.SpatialReference.WKID;
                            }

                            // CIM symbols are written only for web feature layers and editable map
                            // image layers, and only when they are supported and not turned off.
                            // Every other item gets "false".
                            bool writeCIMSymbolsToWebMap = false;
                            if (service.ItemType == ServiceItemType.ServiceItemTypeWebFeatureLayer || ((service.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer) && service.IsEdit))
                            {
                                // Write CIM Symbols property
                                if (SupportCIMSymbols && !AvoidWriteCIMSymbolsToWebMap)
                                    writeCIMSymbolsToWebMap = true;
                            }
                            service.ServiceManifest.SetProperty("WriteCIMSymbolsToWebLayer", ePropertySet.ePropertySetStagingSettings, writeCIMSymbolsToWebMap ? "true" : "false");
                        }
                    }
                }
            }
            // The draft is renamed and saved after all manifests are configured, and only then is
            // the session told about the manifest paths. Only after that does the method read
            // SharingInfo.
            sharingSession.UpdateServiceSDDraftFileName();
            sharingSession.SaveAsSDDraft("");
            sharingSession.UpdateSharingInfo(manifestPaths.ToArray());

            //update the SharingInfo
            var newInfo = sharingSession.SharingInfo;
            newInfo.map20CIMPath = DockPaneVM.CurrentMapView.MapURI;
            // The web item name is the cleaned map name, prefixed with the folder and a backslash
            // when a folder is set. Whitespace in it is replaced further down.
            var webItemName = SharingUtilities.UpdateFileName(Name);
            if (Folder.Length > 0)
                newInfo.webItemName = Folder + "\\" + webItemName;
            else
                newInfo.webItemName = webItemName;
            newInfo.viewerID = _currentViewerID;
            // Sharing with the organization is false whenever there is no organization, whatever
            // the MyOrganization toggle says.
            newInfo.shareWithMyOrganization = DockPaneVM.HasOrganization ? DockPaneVM.MyOrganization : false;
            newInfo.shareWithEveryone = DockPaneVM.Everyone;
            newInfo.sharedGroupIDs = sharedSelectedGroupIDs;
            newInfo.selectedCategories = MyCategories.ToArray();
            newInfo.summary = Summary;
            newInfo.tags = GetTags(); // set the web item's tags
            newInfo.overwriteFlag = Overwrite ? 1 : 0;
            // Layer configs are serialized here with System.Text.Json, and only for scenes. For
            // other maps layerPublishingProps is left as it was.
            if (IsScene && LayerConfigs != null)
            {
                var layers = System.Text.Json.JsonSerializer.Serialize(LayerConfigs);
                newInfo.layerPublishingProps = layers;
            }
            // This is true only for a scene whose view is in global viewing mode. Local scenes and
            // 2D maps give false.
            newInfo.isViewingModeGlobalScene = IsScene && DockPaneVM.CurrentMapView.MapViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal;
            // The title keeps the raw map name, while webItemName has each whitespace character
            // replaced by DefaultReplaceChar on the next line.
            newInfo.webItemTitle = Name; // use map's name as the title
            newInfo.webItemName = new string(newInfo.webItemName.Select(x => char.IsWhiteSpace(x) ? SharingUtilities.DefaultReplaceChar : x).ToArray());

            // Indoor content is skipped when there is no sub service or when the mode is neither
            // by-reference nor copy visualization. If SelectedConfigMode is null, both comparisons
            // are true, so the content is skipped and the web map export is avoided.
            bool skipGenRuntimeContent = !HasSubService || (SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationByRefVisualizationMode && SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationCopyVisualizationMode);
            bool avoidSharingExportWebMap = (SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationByRefVisualizationMode && SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationCopyVisualizationMode);
            var miscConfig = new
            {
                ShareIndoorsLocalServices = await QueuedTask.Run(() =>
                {
                    // The licence check runs through QueuedTask. Any exception is treated as
                    // unlicensed, so sharing continues with the flag set to false.
                    try
                    {
                        return SharingModule.SharingService.IsIndoorsLicensed();
                    }
                    catch
                    {
                        return false;
                    }
                }),
                SkipIndoorContent = skipGenRuntimeContent,
                AvoidSharingExportWebMap = avoidSharingExportWebMap,
                EnableBDAW = IsBDAWSupported,
                EnableNoSQLDocDB = IsNoSQLDocDbSupported,
                EnableVideoService = SupportVideoService,
                EnableShareVideoService = SupportShareVideoService,
                EnableParquet = IsParquetSupported
            };
            // The anonymous object is serialized with Newtonsoft.Json, so each of its property
            // names becomes a JSON key in miscConfigProps.
            newInfo.miscConfigProps = JsonConvert.SerializeObject(miscConfig);

            // The staging folder is resolved only for a real share, not for analysis. If that
            // fails, the method returns false without reaching the final SharingInfo assignment.
            if (!analyzeOnly)
            {
                if (!Internal.Core.LocationOptionsManager.GetStagingLocation(ref newInfo.stagingFolder, false, true))
                    return false;
            }

            // Assigning the value back is what applies all the changes above to the session.
            sharingSession.SharingInfo = newInfo;

            return true;
        }

        /// <summary>
        /// Recomputes only the miscConfigProps JSON and writes it into the session's SharingInfo.
        /// It returns quietly when there is no active session.
        /// </summary>
        public async Task UpdateMiscConfigProperties()
        {
            var sharingSession = SharingModule.GetActiveSharingSession();
            if (sharingSession == null)
                return;

            // These use the same rules as CreateManifestFiles, so the two methods agree on the
            // skip and avoid flags for a given config mode.
            bool skipGenRuntimeContent = !HasSubService || (SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationByRefVisualizationMode && SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationCopyVisualizationMode);
            bool avoidSharingExportWebMap = (SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationByRefVisualizationMode && SelectedConfigMode?.ConfigMode != ConfigurationMode.ConfigurationCopyVisualizationMode);
            bool shareIndoorsLocalServices = await QueuedTask.Run(() => { try { return SharingModule.SharingService.IsIndoorsLicensed(); } catch { return false; } });

            string miscConfig;
            // When overwriting, the JSON also carries the target item's ID, owner, folder,
            // reserved keyword and archive choice. KeepExistingForms is true only for a plain map,
            // meaning neither a scene nor a link chart. Otherwise the JSON carries IsScene
            // instead. In both forms, ToggleToHosted is true only when there is no local layer but
            // at least one local table, and EnableWriteCIMSymbols is true only when CIM symbols
            // are supported and not turned off.
            if (Overwrite)
            {
                miscConfig = JsonConvert.SerializeObject(new
                {
                    OverwriteWebItemID = OverwrittenItemID,
                    OverwriteWebItemOwner = OverwrittenItemOwner,
                    OverwriteWebItemOwnerFolder = OverwrittenItemOwnerFolder,
                    OverwriteWebItemReservedKeyword = OverwrittenItemReservedKeyword,
                    ArchiveExistingWebMap = ArchiveWebMap,
                    HasUpdateSharing = UpdateSharing,
                    SharingItemIDs = UpdateSharingItemIDs,
                    SharingItemOwners = UpdateSharingItemOwners,
                    ShareIndoorsLocalServices = shareIndoorsLocalServices,
                    SkipIndoorContent = skipGenRuntimeContent,
                    AvoidSharingExportWebMap = avoidSharingExportWebMap,
                    EnableBDAW = IsBDAWSupported,
                    EnableNoSQLDocDB = IsNoSQLDocDbSupported,
                    EnableWriteCIMSymbols = SupportCIMSymbols ? !AvoidWriteCIMSymbolsToWebMap : false,
                    LocalSceneTilingSchemeIsWGS84 = IsGlobalSceneTilingSchemeWGS84(),
                    GlobalScene = DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneGlobal,
                    KeepExistingForms = !IsScene && !IsLinkChart && KeepExistingForms,
                    EnableVideoService = SupportVideoService,
                    EnableShareVideoService = SupportShareVideoService,
                    EnableParquet = IsParquetSupported,
                    ToggleToHosted = !HasLocalLayer && _localTables.Count > 0
                });
            }
            else
                miscConfig = JsonConvert.SerializeObject(new
                {
                    ShareIndoorsLocalServices = shareIndoorsLocalServices,
                    SkipIndoorContent = skipGenRuntimeContent,
                    AvoidSharingExportWebMap = avoidSharingExportWebMap,
                    EnableBDAW = IsBDAWSupported,
                    EnableNoSQLDocDB = IsNoSQLDocDbSupported,
                    HasUpdateSharing = UpdateSharing,
                    SharingItemIDs = UpdateSharingItemIDs,
                    SharingItemOwners = UpdateSharingItemOwners,
                    EnableWriteCIMSymbols = SupportCIMSymbols ? !AvoidWriteCIMSymbolsToWebMap : false,
                    LocalSceneTilingSchemeIsWGS84 = IsGlobalSceneTilingSchemeWGS84(),
                    IsScene,
                    GlobalScene = DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneGlobal,
                    EnableVideoService = SupportVideoService,
                    EnableShareVideoService = SupportShareVideoService,
                    EnableParquet = IsParquetSupported,
                    ToggleToHosted = !HasLocalLayer && _localTables.Count > 0
                });

            // Only miscConfigProps is replaced, which discards whatever JSON CreateManifestFiles
            // stored there. The other SharingInfo fields keep their values.
            var newInfo = sharingSession.SharingInfo;
            newInfo.miscConfigProps = miscConfig;
            sharingSession.SharingInfo = newInfo;
        }
    }

    /// <summary>
    /// Defines a simple ViewModel to hold an index for standalone tables
    /// </summary>
    internal class TableItem : PropertyChangedBase
    {
        /// <summary>
        /// Static counter used to index the tables.
        /// </summary>
        public static int NextTableIndex = 0;

        private StandaloneTable _table;
        private int _index;
        private ServiceType _layerServiceType;

        /// <summary>
        /// Each new TableItem takes the next number from the shared counter.
        /// </summary>
        public TableItem(StandaloneTable table)
        {
            _table = table;

            // Interlocked.Increment changes the counter atomically and returns the new value, so
            // indexes start at 1. For example, the first two tables created get 1 and 2, even when
            // they are built on different threads.
            _index = Interlocked.Increment(ref NextTableIndex);
        }

        /// <summary>
        /// StandaloneTable associated with this TableItem
        /// </summary>
        public StandaloneTable Table
        {
            get { return _table; }
        }
    }
}
