/*
 * Supplies the sharing pane's data-bound tooltips, labels, option flags and service settings for a
 * web layer or service being shared. Most getters are computed on each read from the service-type
 * flags (DynamicMapService, SceneService, VectorTileService, ImageService, FeatureService,
 * AvoidCopyingData), the destination (PublishToStandaloneServer, DockPaneVM.IsPortal and
 * PortalVersion) and the package type, so they keep no state of their own. The instance-pool,
 * idle-timeout, tiles-on-demand, editor-tracking and sync-version properties read and write string
 * properties on the current service manifest, which makes that manifest the stored value rather
 * than a field. SelectedLayerType drives the rest: setting it clears every service flag, raises
 * the flag and copy mode for the chosen option, then marks the view model modified and refreshes
 * the sharing type and status.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using MapView = ArcGIS.Desktop.Mapping.MapView;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using MessageBox = System.Windows.MessageBox;
using ArcGIS.Desktop.Metadata;

namespace ArcGIS.Desktop.Sharing
{
	internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        /// <summary>
        /// True only when every gate passes and the dynamic manifest's staging settings report the
        /// topo-mapping extension as supported; any failed gate, including a missing manifest,
        /// yields false.
        /// </summary>
        public bool SupportTopoMappingCapabilities
        {
            get
            {
                // Requires a map image layer that is not table-only, not IsMapService, has a
                // dynamic manifest and targets a portal at version 8.3 or later; Version compares
                // by component, so 8.2 fails and 8.3 or 10.1 pass.
                if (!this._tableOnly && this.DockPaneVM.PortalVersion >= new Version("8.3") && this.DynamicMapService && !this.IsMapService && this.DynamicManifest != null)
                {
                    object property = this.DynamicManifest.GetProperty(ServerSupportsTopoMappingSOE, ePropertySet.ePropertySetStagingSettings, string.Empty);
                    // The stored value is compared as text, case-insensitively under the current
                    // culture, so "True" and "TRUE" pass, while a missing or null property or any
                    // other text falls through to false.
                    if (property != null && property.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
                        return true;
                }
                return false;
            }
        }

        public bool TopoMappingEnabled
        {
            get => this._topoMappingEnabled;
            set => this.SetProperty<bool>(ref this._topoMappingEnabled, value, (System.Linq.Expressions.Expression<Func<bool>>)(() => this.TopoMappingEnabled));
        }

        /// <summary>
        /// True curves are offered only for non-scene layers that reference registered data
        /// (AvoidCopyingData) and are shared to a portal.
        /// </summary>
        public bool SupportTrueCurve => !this.SceneService && this.DockPaneVM.IsPortal && this.AvoidCopyingData;

        public string DataOptionInfoTip
        {
            get
            {
                if (this.SceneService)
                    return SharingPaneViewRes.DataInfo_Scene;
                // && binds tighter than ||, so a map service package always gets the map service
                // text, while an image service package gets it only when publishing to a
                // standalone server; scene services are checked first and take priority over both.
                return this.GetPackageType() == esriPackageType.esriPackageType_MapService || this.GetPackageType() == esriPackageType.esriPackageType_ImageService && this.PublishToStandaloneServer ? SharingPaneViewRes.DataInfo_MapService : SharingPaneViewRes.DataInfo;
            }
        }

        public string DataOptionPortalInfo
        {
            get
            {
                if (!this.OfflineServiceDefinition)
                    return !this.For3DNonSceneOnly ? (!this.ShowLayerImageService ? SharingPaneViewRes.DataAndLayerTypeTooltipInfo : SharingPaneViewRes.DataAndLayerTypeWithImageTooltipInfo) : SharingPaneViewRes.DataAndLayerType3DTooltipInfo;
                // Offline service definitions get their own text, split only on whether the
                // content is 3D-only non-scene.
                return !this.For3DNonSceneOnly ? SharingPaneViewRes.DataInfo_OfflineWebLayer : SharingPaneViewRes.DataInfo_Offline3DWebLayer;
            }
        }

        public string LayerTypeAGOInfo => this.OfflineServiceDefinition ? SharingPaneViewRes.LayerTypeInfo_OfflineAGO : SharingPaneViewRes.LayerTypeTooltipInfo;

        public bool NAEnabled { get; set; }

        /// <summary>
        /// Hidden for hosted map image layers even when ShowSOEOptions would allow the extension;
        /// CanShareNASOE below asks only whether the server supports it.
        /// </summary>
        public bool ShowNetworkAnalystOption => !this._hostedMapImageLayer && this.ShowSOEOptions(NAServerExtension);

        public bool CanShareNASOE => this.IsServerSupportSOE(NAServerExtension);

        /// <summary>
        /// This and the two infotips below pick the non-portal resource text when
        /// DockPaneVM.IsPortal is false and the server text otherwise.
        /// </summary>
        public string CacheOnServerMessage => !this.DockPaneVM.IsPortal ? SharingPaneViewRes.CacheOnAGO : SharingPaneViewRes.CacheOnServer;

        public string SceneCacheOnServerInfotip => !this.DockPaneVM.IsPortal ? SharingPaneViewRes.SceneCacheOnAGOInfo : SharingPaneViewRes.SceneCacheOnServerInfo;

        public string VectorTileCacheOnServerInfotip => !this.DockPaneVM.IsPortal ? SharingPaneViewRes.VectorTileCacheOnAGOInfo : SharingPaneViewRes.VectorTileCacheOnServerInfo;

        public long TilesToCreate
        {
            get => this._tilesToCreate;
            set => this.SetProperty<long>(ref this._tilesToCreate, value, (System.Linq.Expressions.Expression<Func<long>>)(() => this.TilesToCreate));
        }

        public string EstimatedStorageText
        {
            get => this._estimatedStorageText;
            set => this.SetProperty<string>(ref this._estimatedStorageText, value, (System.Linq.Expressions.Expression<Func<string>>)(() => this.EstimatedStorageText));
        }

        public string ServerCacheDirectoryTooltip
        {
            get
            {
                // Overwriting a cached map image service while keeping its existing cache takes
                // priority and shows the disabled text; reusing an existing cache shows its own
                // disabled reason; every other case shows the normal directory tooltip.
                if (this.IsOverwriteCachedMapImageServiceAndKeepExistingMapCache)
                    return SharingPaneViewRes.CacheDirectoryDisabledTooltip;
                return this.DrawServiceOption == DrawingOption.UseExistingCache ? SharingPaneViewRes.CacheDirectoryForExistingCacheDisabledTooltip : SharingPaneViewRes.CacheDirectoryTooltip;
            }
        }

        public string LeftThumbTooltip
        {
            get
            {
                // While the left slider thumb sits at the service's existing minimum level it
                // shows the fixed "existing" text; once moved, it shows the new minimum scale
                // formatted into the NewMin resource.
                return !(this.MinScaleLevel == this.ServiceMinScaleLevel) ? string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.NewMin, (object)this.MinScale) : this.LeftFixedThumbTooltip;
            }
        }

        public string LeftFixedThumbTooltip
        {
            // Formats the stored minimum scale-level text captured for the cached service being
            // overwritten, not the current MinScale, so it stays fixed while the thumb moves.
            get => string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.ExistingMin, (object)this._overwriteCachedMapImageServiceMinScaleLevelText);
        }

        public string RightFixedThumbTooltip
        {
            get => string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.ExistingMax, (object)this._overwriteCachedMapImageServiceMaxScaleLevelText);
        }

        public string RightThumbTooltip
        {
            get
            {
                // Mirrors LeftThumbTooltip for the maximum: the new MaxScale is shown only after
                // MaxScaleLevel departs from ServiceMaxScaleLevel.
                return !(this.MaxScaleLevel == this.ServiceMaxScaleLevel) ? string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.NewMax, (object)this.MaxScale) : this.RightFixedThumbTooltip;
            }
        }

        public BuildTilesViewModel BuildTilesViewModel => this._buildTilesViewModel;

        public bool Is3DFGDB { get; set; }

        public bool Is3DMGDB { get; set; }

        public bool CanUpdateFSOperations
        {
            get
            {
                // Feature operations are locked for scene layers that reference data from the 3D
                // FGDB or MGDB sources, or that are configuration-only without the edit
                // capability.
                if (this.IsScene && this.AvoidCopyingData && (this.Is3DFGDB || this.Is3DMGDB || this.ConfigOnly && !this.FSEditCapability))
                    return false;
                // Outside that scene case, only a by-reference vector tile layer whose data
                // includes FGDB or MGDB content blocks the operations; every other combination
                // returns true.
                return !this.VectorTileServiceByRef || !this.VectorTileContainsFGDB && !this.VectorTileContainsMGDB;
            }
        }

        public string FSEditingTooltip
        {
            get
            {
                // When operations are blocked, the tooltip names the FGDB or MGDB cause: scenes go
                // by Is3DFGDB, vector tiles by VectorTileContainsFGDB, and any other layer type
                // gets the MGDB text.
                if (!this.CanUpdateFSOperations)
                    return this.IsScene ? (!this.Is3DFGDB ? SharingPaneViewRes.ReadOnlyFSDisableTooltip_MGDB : SharingPaneViewRes.ReadOnlyFSDisableTooltip_FGDB) : (!this.VectorTileService ? SharingPaneViewRes.ReadOnlyFSDisableTooltip_MGDB : (!this.VectorTileContainsFGDB ? SharingPaneViewRes.ReadOnlyFSDisableTooltip_MGDB : SharingPaneViewRes.ReadOnlyFSDisableTooltip_FGDB));
                // With operations allowed, map service packages get the feature-service variant of
                // the editing tooltip.
                return this.GetPackageType() != esriPackageType.esriPackageType_MapService ? SharingPaneViewRes.EnableEditingTooltip : SharingPaneViewRes.EnableEditingFeatureServiceTooltip;
            }
        }

        public string FSSyncTooltip
        {
            get
            {
                // Unlike FSEditingTooltip, non-scene layers choose here on VectorTileContainsFGDB
                // alone, without first checking VectorTileService.
                if (!this.CanUpdateFSOperations)
                    return this.IsScene ? (!this.Is3DFGDB ? SharingPaneViewRes.ReadOnlyFSDisableTooltip_MGDB : SharingPaneViewRes.ReadOnlyFSDisableTooltip_FGDB) : (!this.VectorTileContainsFGDB ? SharingPaneViewRes.ReadOnlyFSDisableTooltip_MGDB : SharingPaneViewRes.ReadOnlyFSDisableTooltip_FGDB);
                // Checks run in order: blocked operations first, then a disallowed sync change,
                // where non-portal scene services of 3D buildings or multipatch get the 3D reason,
                // layers with oriented imagery get the OIL reason, and anything else the generic
                // text.
                if (!this.CanModifyFSSync)
                {
                    if (this.SceneService && !this.DockPaneVM.IsPortal && (this.Is3DBuilding || this.Is3DMultiPatch))
                        return SharingPaneViewRes.SyncDisableFor3DTooltip;
                    return this.HasOrientedImageryLayer ? SharingPaneViewRes.SyncDisableForOILTooltip : SharingPaneViewRes.SyncModifyNotAllowedTooltip;
                }
                return SharingPaneViewRes.EnableSyncTooltip;
            }
        }

        public ObservableCollection<CustomSOEViewModel> CustomSOEsVM
        {
            get => this._customSOEsVM;
            // The setter assigns the field directly and raises no change notification, so a
            // binding on this property does not see the new collection until something else
            // notifies.
            set => this._customSOEsVM = value;
        }

        public bool IsMapService => this._isMapService;

        public string ConfigureButtonTooltip
        {
            get
            {
                // Same precedence as DataOptionInfoTip: map service packages, or image service
                // packages sent to a standalone server, get the service wording, and everything
                // else gets the web-layer menu wording.
                return this.GetPackageType() == esriPackageType.esriPackageType_MapService || this.GetPackageType() == esriPackageType.esriPackageType_ImageService && this.PublishToStandaloneServer ? SharingPaneViewRes.ConfigureServiceTooltip : SharingPaneViewRes.ConfigureWebLayerMenu;
            }
        }

        public string DrawingServiceMessage
        {
            get
            {
                return this.GetPackageType() == esriPackageType.esriPackageType_MapService ? SharingPaneViewRes.DrawingMapServiceMessage : SharingPaneViewRes.DrawingMapImageMessage;
            }
        }

        public string AllowGeometryUpdateTooltip
        {
            get
            {
                // Map service packages and by-reference vector tile layers share the map-service
                // wording for geometry updates.
                return this.GetPackageType() == esriPackageType.esriPackageType_MapService || this.VectorTileServiceByRef ? SharingPaneViewRes.AllowGeometryUpdatesMapServiceToolTip : SharingPaneViewRes.AllowGeometryUpdatesToolTip;
            }
        }

        public string ConfigureLayersTooltip
        {
            get
            {
                // Map service packages show the capabilities tooltip; otherwise table-only content
                // gets the properties wording instead of the layers wording.
                return this.GetPackageType() == esriPackageType.esriPackageType_MapService ? SharingPaneViewRes.ConfigCapabilitiesTooltip : (!this._tableOnly ? SharingPaneViewRes.ConfigLayersTooltip : SharingPaneViewRes.ConfigPropertiesTooltip);
            }
        }

        public string KeepTileCacheTooltipInfo
        {
            get => !this.PublishToStandaloneServer ? SharingPaneViewRes.KeepExistingMapCacheInfo : SharingPaneViewRes.KeepExistingServiceCacheInfo;
        }

        public string LoadMetadataFromService
        {
            get
            {
                // Standalone-server publishing takes priority; otherwise the web-table wording is
                // used only when the content is table-only and shared as a feature service.
                if (this.PublishToStandaloneServer)
                    return SharingPaneViewRes.LoadServiceMetadataOption;
                return !this._tableOnly || !this.FeatureService ? SharingPaneViewRes.LoadWebLayerMetadataOption : SharingPaneViewRes.LoadWebTableMetadataOption;
            }
        }

        public string LoadMetadataFromServiceTooltip
        {
            get
            {
                if (this.PublishToStandaloneServer)
                    return SharingPaneViewRes.LoadServiceMetadataToolTip;
                return !this._tableOnly || !this.FeatureService ? SharingPaneViewRes.LoadWebLayerMetadataTooltip : SharingPaneViewRes.LoadWebTableMetadataTooltip;
            }
        }

        public string LoadMetadataFromMap
        {
            get
            {
                // An image service that does not show the layer image service option loads dataset
                // metadata, and this check comes before the standalone-server check.
                if (this.ImageService && !this.ShowLayerImageService)
                    return SharingPaneViewRes.LoadDatasetMetadataOption;
                // When not publishing to a standalone server, table-only content gets the
                // standalone-table wording.
                if (!this.PublishToStandaloneServer)
                    return !this._tableOnly ? SharingPaneViewRes.LoadMapOrLayerMetadataOption : SharingPaneViewRes.LoadMapOrStandaloneTableMetadataOption;
                return SharingPaneViewRes.LoadMapMetadataOption;
            }
        }

        public string LoadMetadataFromMapTooltip
        {
            get
            {
                if (this.ImageService && !this.ShowLayerImageService)
                    return SharingPaneViewRes.LoadDatasetMetadataOptionToolTip;
                // Same order as LoadMetadataFromMap: the dataset case first, then portal versus
                // standalone server, then table-only versus layers.
                return !this.PublishToStandaloneServer ? (!this._tableOnly ? SharingPaneViewRes.LoadMapOrLayerMetadataTooltip : SharingPaneViewRes.LoadMapOrStandaloneTableMetadataTooltip) : SharingPaneViewRes.LoadMapMetadataForServiceToolTip;
            }
        }

        /// <summary>
        /// Dedicated versus shared is not stored in a field; it is read back from the manifest's
        /// "provider" property, and SharedInstance is simply its negation.
        /// </summary>
        public bool DedicatedInstance
        {
            get
            {
                // A by-reference vector tile layer that is neither a map image nor a by-reference
                // scene service counts as dedicated without reading any manifest.
                if (!this.DynamicMapService && !this.SceneServiceByRef && this.VectorTileServiceByRef)
                    return true;
                FacadeManifest currentManifest = this.GetCurrentManifest();
                // With no current manifest there is nothing to read, so the default is dedicated.
                if (currentManifest == null)
                    return true;
                // A missing or null provider becomes an empty string, and the value is lower-cased
                // so that "DMaps" written by SharedInstance matches "dmaps".
                string strA = (currentManifest.GetProperty("provider", ePropertySet.ePropertySetProps, string.Empty)?.ToString() ?? string.Empty).ToLower();
                // Only the two shared providers mean shared: "DMaps" gives false here and true for
                // SharedInstance, while an empty or "ArcObjects11" provider gives dedicated.
                return !(strA == "dmaps") && !(strA == "ArcObjectsRasterRendering".ToLower());
            }
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest == null)
                    return;
                // The non-short-circuit & still requires both sides: a qualifying service type and
                // value true; setting false changes nothing in the manifest and only sends the
                // notifications below.
                if ((this.DynamicMapService || this.SceneServiceByRef || this.VectorTileServiceByRef || this.ImageService) & value)
                {
                    currentManifest.SetProperty("provider", ePropertySet.ePropertySetProps, "ArcObjects11");
                    object property1 = currentManifest.GetProperty("MinInstances", ePropertySet.ePropertySetProps, string.Empty);
                    object property2 = currentManifest.GetProperty("MaxInstances", ePropertySet.ePropertySetProps, string.Empty);
                    // Default pool sizes are seeded only when both stored sizes are missing or at
                    // most zero; for example Min "0" with no Max gives 1 and 2, while Min "3" with
                    // Max "0" is left as it is.
                    if ((property1 == null || Convert.ToInt32(property1) <= 0) && (property2 == null || Convert.ToInt32(property2) <= 0))
                    {
                        currentManifest.SetProperty("MinInstances", ePropertySet.ePropertySetProps, "1");
                        currentManifest.SetProperty("MaxInstances", ePropertySet.ePropertySetProps, "2");
                    }
                }
                // Min and Max are notified too because their getters return 0 for shared
                // instances, so switching the mode changes what they report.
                this.NotifyPropertyChanged<bool>((System.Linq.Expressions.Expression<Func<bool>>)(() => this.DedicatedInstance));
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MinInstances));
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MaxInstances));
            }
        }

        public bool SharedInstance
        {
            get => !this.DedicatedInstance;
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest == null)
                    return;
                // Only a true value on a qualifying service type writes a provider: image services
                // get the raster-rendering provider and others get DMaps, both of which
                // DedicatedInstance reads as shared.
                if ((this.DynamicMapService || this.SceneServiceByRef || this.VectorTileServiceByRef || this.ImageService) & value)
                    currentManifest.SetProperty("provider", ePropertySet.ePropertySetProps, this.ImageService ? "ArcObjectsRasterRendering" : "DMaps");
                this.NotifyPropertyChanged<bool>((System.Linq.Expressions.Expression<Func<bool>>)(() => this.SharedInstance));
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MinInstances));
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MaxInstances));
            }
        }

        public int MinInstances
        {
            get
            {
                // Shared instances report 0 whatever the manifest holds, and non-qualifying
                // service types or a missing manifest or property fall back to 1.
                if (this.SharedInstance)
                    return 0;
                if (!this.DynamicMapService && !this.SceneServiceByRef && !this.VectorTileServiceByRef && !this.ImageService)
                    return 1;
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest == null)
                    return 1;
                object property = currentManifest.GetProperty("MinInstances", ePropertySet.ePropertySetProps, string.Empty);
                if (property == null)
                    return 1;
                // Convert.ToInt32 throws on stored text that is not a number, so the manifest
                // value must be numeric.
                int minInstances = Convert.ToInt32(property);
                // The read also repairs the manifest: a stored "-3" is rewritten as "0" and 0 is
                // returned.
                if (minInstances < 0)
                    currentManifest.SetProperty("MinInstances", ePropertySet.ePropertySetProps, "0");
                return minInstances < 0 ? 0 : minInstances;
            }
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (!this.DynamicMapService && !this.SceneServiceByRef && !this.VectorTileServiceByRef && !this.ImageService || currentManifest == null)
                    return;
                // The value is written only for dedicated instances, with negatives clamped to
                // "0"; MinimumMaxInstances is notified because it is derived from this value.
                if (this.DedicatedInstance)
                    currentManifest.SetProperty("MinInstances", ePropertySet.ePropertySetProps, value < 0 ? "0" : value.ToString());
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MinInstances));
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MinimumMaxInstances));
            }
        }

        public int MaxInstances
        {
            get
            {
                if (this.SharedInstance)
                    return 0;
                FacadeManifest currentManifest = this.GetCurrentManifest();
                // Unlike MinInstances, the service-type and manifest checks are combined here, and
                // the fallback is 2 instead of 1.
                if (!this.DynamicMapService && !this.SceneServiceByRef && !this.VectorTileServiceByRef && !this.ImageService || currentManifest == null)
                    return 2;
                object property = currentManifest.GetProperty("MaxInstances", ePropertySet.ePropertySetProps, string.Empty);
                if (property == null)
                    return 2;
                int maxInstances = Convert.ToInt32(property);
                // Zero or negative stored values are rewritten as "2" on read, so a stored "0"
                // reads back as 2.
                if (maxInstances <= 0)
                    currentManifest.SetProperty("MaxInstances", ePropertySet.ePropertySetProps, "2");
                return maxInstances <= 0 ? 2 : maxInstances;
            }
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (!this.DynamicMapService && !this.SceneServiceByRef && !this.VectorTileServiceByRef && !this.ImageService || currentManifest == null)
                    return;
                if (this.DedicatedInstance)
                    currentManifest.SetProperty("MaxInstances", ePropertySet.ePropertySetProps, value < 1 ? "1" : value.ToString());
                this.NotifyPropertyChanged<int>((System.Linq.Expressions.Expression<Func<int>>)(() => this.MaxInstances));
            }
        }

        /// <summary>
        /// Gives MinInstances but never less than 1: a minimum of 0 (including shared instances)
        /// yields 1, a minimum of 4 yields 4.
        /// </summary>
        public int MinimumMaxInstances => this.MinInstances <= 0 ? 1 : this.MinInstances;

        public int MaxIdleTimeout
        {
            get
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                // Unlike the instance properties, image services are not included here; -1 is
                // returned when the type does not qualify, the manifest is missing or no timeout
                // is stored.
                if (!this.DynamicMapService && !this.SceneServiceByRef && !this.VectorTileServiceByRef || currentManifest == null)
                    return -1;
                object property = currentManifest.GetProperty("IdleTimeout", ePropertySet.ePropertySetProps, string.Empty);
                return property != null ? Convert.ToInt32(property) : -1;
            }
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (!this.DynamicMapService && !this.SceneServiceByRef && !this.VectorTileServiceByRef || currentManifest == null)
                    return;
                // Written as text with no clamping or change notification.
                currentManifest.SetProperty("IdleTimeout", ePropertySet.ePropertySetProps, value.ToString());
            }
        }

        public bool DefaultDMap107Server
        {
            get => this._defaultDMap107Server;
            set => this.SetProperty<bool>(ref this._defaultDMap107Server, value, (System.Linq.Expressions.Expression<Func<bool>>)(() => this.DefaultDMap107Server));
        }

        public Visibility ShowHostedTableMessage
        {
            get => this._showHostedTableMessage;
            set => this.SetProperty<Visibility>(ref this._showHostedTableMessage, value, (System.Linq.Expressions.Expression<Func<Visibility>>)(() => this.ShowHostedTableMessage));
        }

        public Visibility ShowHostedTableSOEMessage
        {
            get => this._showHostedTableSOEMessage;
            set => this.SetProperty<Visibility>(ref this._showHostedTableSOEMessage, value, (System.Linq.Expressions.Expression<Func<Visibility>>)(() => this.ShowHostedTableSOEMessage));
        }

        public string HostedTableMessage
        {
            get => this._hostedTableMessage;
            set => this.SetProperty<string>(ref this._hostedTableMessage, value, (System.Linq.Expressions.Expression<Func<string>>)(() => this.HostedTableMessage));
        }

        public string HostedTableSOEMessage
        {
            get => this._hostedTableSOEMessage;
            set => this.SetProperty<string>(ref this._hostedTableSOEMessage, value, (System.Linq.Expressions.Expression<Func<string>>)(() => this.HostedTableSOEMessage));
        }

        public bool HostedTableOnlyMap { get; set; }

        public bool CreateTilesOnDemand
        {
            get
            {
                // Reads "cacheOnDemand" from the dynamic manifest when one exists, otherwise from
                // the image manifest; with neither, tiles are not created on demand.
                if (this._dynamicManifest == null && this._imageManifest == null)
                    return false;
                object cacheOnDemand = null;
                if (this._dynamicManifest != null)
                    cacheOnDemand = this._dynamicManifest.GetProperty("cacheOnDemand", ePropertySet.ePropertySetConfigurationProperties, string.Empty);
                else if (this._imageManifest != null)
                    cacheOnDemand = this._imageManifest.GetProperty("cacheOnDemand", ePropertySet.ePropertySetConfigurationProperties, string.Empty);
                // Only the text "true", in any case, counts as enabled; a missing property or any
                // other value is false.
                return cacheOnDemand != null && cacheOnDemand.ToString().ToLower() == "true";
            }
            set
            {
                if (this._dynamicManifest == null && this._imageManifest == null)
                    return;
                // The setter writes to the same manifest the getter reads, so the dynamic manifest
                // wins when both exist.
                if (this._dynamicManifest != null)
                    this._dynamicManifest.SetProperty("cacheOnDemand", ePropertySet.ePropertySetConfigurationProperties, value ? "true" : "false");
                else if (this._imageManifest != null)
                    this._imageManifest.SetProperty("cacheOnDemand", ePropertySet.ePropertySetConfigurationProperties, value ? "true" : "false");
                this.NotifyPropertyChanged<bool>((System.Linq.Expressions.Expression<Func<bool>>)(() => this.CreateTilesOnDemand));
                // Refreshes the area-of-interest cache warning after the value changes; with no
                // manifest the setter returns before reaching this.
                this.UpdateValidAOICacheWarning();
            }
        }

        public bool IsSupportPreserveEditorTrackingInfo
        {
            get
            {
                // Needs a feature service, a by-value scene or a by-value vector tile layer, and
                // either a non-portal destination or a portal newer than 7.1; because the test is
                // strictly greater, 7.1 itself fails.
                return (this.FeatureService || this.SceneService && !this.SceneServiceByRef || this.VectorTileService && !this.VectorTileServiceByRef) && (!this.DockPaneVM.IsPortal || this.DockPaneVM.PortalVersion > new Version("7.1"));
            }
        }

        public bool PreserveEditorTrackingInfo
        {
            get
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest != null)
                {
                    // Kept in the staging settings as text; a missing manifest or property reads
                    // as false.
                    object property = currentManifest.GetProperty("preserveEditUsersAndTimestamps", ePropertySet.ePropertySetStagingSettings, string.Empty);
                    if (property != null)
                        return property.ToString().ToLower() == "true";
                }
                return false;
            }
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest == null)
                    return;
                // Stored as the lower-case text "true" or "false", which the getter compares after
                // lower-casing.
                currentManifest.SetProperty("preserveEditUsersAndTimestamps", ePropertySet.ePropertySetStagingSettings, value ? "true" : "false");
                this.NotifyPropertyChanged<bool>((System.Linq.Expressions.Expression<Func<bool>>)(() => this.PreserveEditorTrackingInfo));
            }
        }

        public string EstimateQuality
        {
            get => this._estimateQuality;
            set => this.SetProperty<string>(ref this._estimateQuality, value, (System.Linq.Expressions.Expression<Func<string>>)(() => this.EstimateQuality));
        }

        public Visibility ValidAOICacheWarning
        {
            get => this._validAOICacheWarning;
            set => this.SetProperty<Visibility>(ref this._validAOICacheWarning, value, (System.Linq.Expressions.Expression<Func<Visibility>>)(() => this.ValidAOICacheWarning));
        }

        public bool SupportAreaOfInterest
        {
            get
            {
                // && binds tighter than ||, so the area of interest is offered for map image or
                // image services whose cache is not built manually, and always when overwriting a
                // cached map image service.
                return this.DynamicMapService && this.CacheOption != CacheOption.ManualBuildCache || this.IsOverwriteCachedMapImageService || this.ImageService && this.CacheOption != CacheOption.ManualBuildCache;
            }
        }

        public bool TableOnly => this._tableOnly;

        public bool ShowSyncOptions
        {
            get
            {
                // Sync options need all of: not a scene or scene service, registered data
                // (AvoidCopyingData), either a map image layer with EnableByRefFeature or a
                // by-reference vector tile layer, a portal at version 8.2 or later, and the sync
                // capability.
                if (this.IsScene || this.SceneService || !this.AvoidCopyingData || (!this.DynamicMapService || !this.EnableByRefFeature) && !this.VectorTileServiceByRef || !this.DockPaneVM.IsPortal || this.DockPaneVM.PortalVersion < new Version("8.2") || !this.FSSyncCapability)
                    return false;
                return true;
            }
        }

        public SyncVersionCreationRule VersioningSyncOption
        {
            get
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest == null)
                    return SyncVersionCreationRule.versionPerDownloadedMap;
                // Read from the feature server extension's settings; a missing manifest, missing
                // value or text that does not parse (the parse ignores case) falls back to
                // versionPerDownloadedMap.
                object property = currentManifest.GetProperty("syncVersionCreationRule", ePropertySet.ePropertySetProps, FeatureServerExtension);
                SyncVersionCreationRule result;
                return property != null && Enum.TryParse<SyncVersionCreationRule>(property.ToString(), true, out result) ? result : SyncVersionCreationRule.versionPerDownloadedMap;
            }
            set
            {
                FacadeManifest currentManifest = this.GetCurrentManifest();
                if (currentManifest == null)
                    return;
                // The same rule is written to both the regular and branch version creation
                // settings so they cannot differ, and no change notification is raised.
                currentManifest.SetProperty("syncVersionCreationRule", ePropertySet.ePropertySetProps, value.ToString(), FeatureServerExtension);
                currentManifest.SetProperty("syncBranchVersionCreationRule", ePropertySet.ePropertySetProps, value.ToString(), FeatureServerExtension);
            }
        }

        public SharingLayerTypeOption SelectedLayerType
        {
            get => this._selectedLayerType;
            set
            {
                // Reselecting the current option returns at once, so the flag resets below and the
                // modified state are not triggered.
                if (value == this._selectedLayerType)
                    return;
                // The new value is stored before the switch because the switch reads
                // _selectedLayerType.
                this.SetProperty<SharingLayerTypeOption>(ref this._selectedLayerType, value, (System.Linq.Expressions.Expression<Func<SharingLayerTypeOption>>)(() => this.SelectedLayerType));
                // Every service flag is cleared first so exactly one type is set after the switch;
                // most are cleared through fields, so no per-flag notifications come from these
                // lines.
                this._hostedTileService = false;
                this._featureService = false;
                this._dynamicMapService = false;
                this._vectorTileService = false;
                this._sceneService = false;
                this._imageService = false;
                this._elevationService = false;
                this._sdsFeatureService = false;
                this.Tiles3DService = false;
                this._showProperties = false;
                // Each option also sets the copy mode: ByRef options and the SDS and 3D tiles
                // options set _avoidCopyingData, while ByValue and hosted options clear it; an
                // unlisted value leaves every flag cleared and the copy mode as it was.
                switch (this._selectedLayerType)
                {
                    // By-reference scenes are forced to cache on the server rather than the
                    // client.
                    case SharingLayerTypeOption.SharingLayerType_Scene_ByRef:
                        this._avoidCopyingData = true;
                        this._sceneService = true;
                        this.SceneCacheOnServer = true;
                        this.SceneCacheOnClient = false;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Scene_ByValue:
                        this._avoidCopyingData = false;
                        this._sceneService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_MapImage_ByRef:
                        this._avoidCopyingData = true;
                        this._dynamicMapService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_MapImage_ByValue:
                        this._avoidCopyingData = false;
                        this._dynamicMapService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_VectorTile_ByRef:
                        this._avoidCopyingData = true;
                        this._vectorTileService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_VectorTile_ByValue:
                        this._avoidCopyingData = false;
                        this._vectorTileService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Imagery_ByRef:
                        this._avoidCopyingData = true;
                        // Image, elevation, SDS and 3D tiles flags are set through their
                        // properties rather than their fields, so any logic in those setters runs
                        // as well.
                        this.ImageService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Imagery_ByValue:
                        this._avoidCopyingData = false;
                        this.ImageService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Elevation_ByRef:
                        this._avoidCopyingData = true;
                        this.ElevationService = true;
                        // By-reference elevation layers also switch the cache option to building
                        // the cache automatically.
                        this.CacheOption = CacheOption.AutoBuildCache;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Elevation_ByValue:
                        this._avoidCopyingData = false;
                        this.ElevationService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Host_Feature:
                        this._avoidCopyingData = false;
                        this._featureService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_Host_Tile:
                        this._avoidCopyingData = false;
                        this._hostedTileService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_SDS_Feature:
                        this._avoidCopyingData = true;
                        this.SDSFeatureService = true;
                        break;
                    case SharingLayerTypeOption.SharingLayerType_3DTiles:
                        this._avoidCopyingData = true;
                        this.Tiles3DService = true;
                        break;
                }
                // After the switch the view model is marked modified and the sharing type and
                // share status are recomputed, so those calls see the new flags.
                this.NotifyPropertyChanged<bool>((System.Linq.Expressions.Expression<Func<bool>>)(() => this.EnableByRefFSCheckBox));
                this.SetModified(true);
                this.UpdateSharingType();
                this.UpdateShareStatus();
            }
        }

        public bool CheckSceneBuddyFeature
        {
            get
            {
                // With no feature manifest, a scene reports whatever EnableSceneCacheOnServer
                // says; otherwise it reports whether the scene caches on the server, and non-scene
                // layers report false.
                if (this.SceneService && this._featureManifest == null)
                    return this.EnableSceneCacheOnServer;
                return this.SceneService && this.SceneCacheOnServer;
            }
            set
            {
                // Only by-value scenes with cache-on-server enabled react; true selects the server
                // cache, while false selects the client cache and returns to the first
                // configuration tab.
                if (this.SceneService && !this.SceneServiceByRef && this.EnableSceneCacheOnServer)
                {
                    if (value)
                    {
                        this.SceneCacheOnServer = true;
                    }
                    else
                    {
                        this.SceneCacheOnClient = true;
                        this.SceneConfigTabIndex = 0;
                    }
                }
                // SceneCacheOnServer is notified even when the guard skipped the change.
                this.NotifyPropertyChanged<bool>((System.Linq.Expressions.Expression<Func<bool>>)(() => this.SceneCacheOnServer));
            }
        }

        public bool CheckVectorTileBuddyFeature
        {
            get
            {
                // Without a by-value vector tile manifest, this reports whether caching on the
                // server is enabled instead of whether it is selected.
                return this._vectorTileByValueManifest == null ? this.EnableVectorTileCacheOnServer : this.VectorTileCacheOnServer;
            }
            set
            {
                // Ignored unless this is a by-value vector tile layer with cache-on-server
                // enabled; false switches to the client cache and the first configuration tab.
                if (!this.VectorTileService || this.AvoidCopyingData || !this.EnableVectorTileCacheOnServer)
                    return;
                if (value)
                {
                    this.VectorTileCacheOnServer = true;
                }
                else
                {
                    this.VectorTileCacheOnClient = true;
                    this.VectorTileConfigTabIndex = 0;
                }
            }
        }

        /// <summary>
        /// A vector tile layer counts as by reference when it avoids copying data, and
        /// CanUpdateFSOperations and ShowSyncOptions depend on this.
        /// </summary>
        public bool VectorTileServiceByRef => this.VectorTileService && this.AvoidCopyingData;

        public bool VectorTileContainsFGDB
        {
            get => this._vectorTileContainsFGDB;
            set => this.SetProperty<bool>(ref this._vectorTileContainsFGDB, value, (System.Linq.Expressions.Expression<Func<bool>>)(() => this.VectorTileContainsFGDB));
        }
    }
}
