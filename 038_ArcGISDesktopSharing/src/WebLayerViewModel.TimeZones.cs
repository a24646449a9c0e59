/*
 * Holds the configuration-tab state of the web layer sharing view model. This covers which layer
 * types and options are offered, the tooltips that explain why an option is off, and service
 * settings kept in the current manifest. Most flags are worked out on each read from the
 * service-type flags, DockPaneVM's portal flag and version, and whether data is copied or
 * referenced, so they keep no state of their own. Manifest-backed properties get the manifest
 * through GetCurrentManifest or DynamicManifest, store values as lowercase strings and call
 * SetModified after writing. Several getters write a default back when a key is missing, so
 * reading them changes the manifest, and the time zone properties feed each other.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        #region Public variables
        /// <summary>
        /// Only a local scene gets the "same as layer" tooltip; every other viewing mode gets the
        /// disabled variant.
        /// </summary>
        public string UseLayerSRTooltip
        {
            get
            {
                if (IsLocalScene)
                    return Properties.Resources.SRSameAsLayerTooltip;

                return Properties.Resources.SRSameAsLayerDisableTooltip;
            }
        }

        public Visibility ShowWebTileLayerMismatchSpatialRef
        {
            get 
            { 
                return _showWebTileLayerMismatchSpatialRef;  
            } 
            set
            {
                SetProperty(ref _showWebTileLayerMismatchSpatialRef, value, () => ShowWebTileLayerMismatchSpatialRef);
            } 
        }
        public Visibility ShowWebTileLayerNoBasemap
        {
            get
            {
                return _showWebTileLayerNoBasemap;
            }
            set
            {
                SetProperty(ref _showWebTileLayerNoBasemap, value, () => ShowWebTileLayerNoBasemap);
            }
        }

        /// <summary>
        /// Picks the mismatch text by testing in order. Image services get an empty string, and a
        /// 2D map with a basemap gets the map or link chart message. A local scene with a basemap
        /// gets the unsupported tiling scheme message, and anything else, such as no basemap or a
        /// global scene, falls through to the scene or link chart message.
        /// </summary>
        public string WebTileLayerSRMismatchMessage
        {
            get
            {
                if (ImageService)
                    return "";

                if (DockPaneVM.CurrentMapHasBasemap && DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.Map)
                {
                    if (!IsLinkChart)
                        return Properties.Resources.WebTileLayerSRMismatchMapMessage;
                    else
                        return Properties.Resources.WebTileLayerSRMismatchLinkChartMessage;
                }

                if (DockPaneVM.CurrentMapHasBasemap && DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneLocal)
                {
                   return Properties.Resources.BasemapTilingSchemeNoSupported;
                }

                if (!IsLinkChart)
                    return Properties.Resources.WebTileLayerSRMismatchSceneMessage;
                else
                    return Properties.Resources.WebTileLayerSRMismatchLinkChartMessage;
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification, unlike the SetProperty-backed
        /// properties around them.
        /// </summary>
        public bool IsTilingSchemeSameAsService { get; set; } = false;

        /// <summary>
        /// Read by TilingSchemeSameAsServiceMsg: the exact value "Basemap" selects the basemap
        /// text, and a name containing "Suggested" yields no message.
        /// </summary>
        public string TilingSchemeSourceName { get; set; }

        public bool ShowTilingSchemeSameAsService { get; set; }

        /// <summary>
        /// Order matters: image services return empty, and vector tile services always get the
        /// online tiling scheme text before any basemap test. Any 2D map view reports the basemap
        /// scheme whatever the source name. Example: in a scene with TilingSchemeSourceName
        /// "World", the service format string is filled with "World"; a null name or one containing
        /// "Suggested" gives "".
        /// </summary>
        public string TilingSchemeSameAsServiceMsg
        {
            get
            {
                if (ImageService)
                    return "";
                if (VectorTileService)
                    return Properties.Resources.ArcGISOnlineTilingScheme;
         
                if (TilingSchemeSourceName == "Basemap" || DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.Map)
                    return Properties.Resources.SameAsBasemapTilingScheme;
                else if (TilingSchemeSourceName != null && !TilingSchemeSourceName.Contains("Suggested"))
                {
                    string message = Properties.Resources.SameAsServiceTilingSchemeFormat;

                    return string.Format(CultureInfo.InvariantCulture, message, TilingSchemeSourceName);
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// The instant type change notice is collapsed on every assignment, even one that sets the
        /// same index, because it runs after SetProperty unconditionally.
        /// </summary>
        public int WebLayerConfigTabIndex
        {
            get { return _webLayerConfigTabIndex; }
            set
            {
                SetProperty(ref _webLayerConfigTabIndex, value, () => WebLayerConfigTabIndex);
                ShowInstantTypeChangeInfo = Visibility.Collapsed;
            }
        }

        //indicate the tab type of the current config
        public WebLayerItemType CurrentConfigType
        {
            get { return _currentConfigType; }
            set { SetProperty(ref _currentConfigType, value, () => CurrentConfigType); }
        }

        public string ConfigPropertyTitle { get; set; }

        /// <summary>
        /// Map image layers are offered only for sharing that is not scene-only, elevation, image
        /// or table-only, and that goes to a portal or is a hosted map image layer, at portal
        /// version 3.10 or later. Version compares components as integers, so 3.9 is below 3.10.
        /// </summary>
        public virtual bool SupportDynamicMapServer
        {
            get
            {
                return !SceneOnly && !ElevationService && !ImageService && !_tableOnly &&
                    (DockPaneVM.IsPortal || _hostedMapImageLayer) &&
                    DockPaneVM.PortalVersion >= new Version("3.10");
            }
        }

        public bool SupportTableOnlyMapServer
        {
            get
            {
                // Depends only on the portal flag and version, not on the layer type being shared.
                return DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10");
            }
        }

        public bool SupportHostWFS
        {
            // Requires a feature service that is not table-only, config-only or an overwrite; for
            // a non-portal target the version test is skipped entirely.
            get
            {
                //Hosting server supports the capability if the publishing server is Portal 6.4 or later version. 
                return FeatureService && !_tableOnly && !ConfigOnly && !Overwrite &&
                    (!DockPaneVM.IsPortal || (DockPaneVM.PortalVersion >= new Version("6.4")));
            }

        }

        public bool SupportVectorTiles
        {
            get
            {
                // Vector tiles are offered wherever map image layers are, and on any non-portal
                // target whatever the layer type.
                return SupportDynamicMapServer || !DockPaneVM.IsPortal;
            }
        }

        /// <summary>
        /// Turning by-reference sharing on forces CopyingData off first, writing the field directly
        /// rather than through its setter. Turning it off leaves CopyingData as it was. Every
        /// assignment then marks the model modified and recomputes the sharing type and share
        /// status, in that order.
        /// </summary>
        public virtual bool AvoidCopyingData
        {
            get
            {
                return _avoidCopyingData;

            }
            set
            {
                if (value)
                    _copyingData = false;

                SetProperty(ref _avoidCopyingData, value, () => AvoidCopyingData);

                SetModified(true);

                UpdateSharingType();

                UpdateShareStatus();
            }
        }
        public bool CopyingData
        {
            get
            {
                return _copyingData;
            }
            set
            {
                SetProperty(ref _copyingData, value, () => CopyingData);
            }
        }

        public bool EnableByRefFeature
        {
            get
            {
                return _enableByRefFeature;

            }
            set
            {
                // Only in by-reference mode does this toggle cascade. Turning it off clears
                // LREnabled, validation and DREnabled. Turning it on keeps their current values,
                // since each is recomputed as value && current. Version management is touched only
                // when turning on while it is off, and is enabled only if
                // SupportVersionManagerCapabilities holds, which in turn forces a dedicated
                // instance. Turning off leaves version management unchanged.
                if (AvoidCopyingData)
                {
                    LREnabled = value && LREnabled;

                    if (value && !_versionManagementEnabled)
                    {
                        _versionManagementEnabled = value && SupportVersionManagerCapabilities;
                        if (_versionManagementEnabled && !DedicatedInstance)
                            DedicatedInstance = true;
                    }

                    // Writes the backing field directly, so any logic in the ValidationEnabled
                    // setter is not run.
                    _validationEnabled = value && ValidationEnabled;
                    DREnabled = value && DREnabled;
                }

                SetProperty(ref _enableByRefFeature, value, () => EnableByRefFeature);

                // Notified by name so bindings reread ShowAvoidWriteCIMSymbols after this flag
                // changes.
                NotifyPropertyChanged("ShowAvoidWriteCIMSymbols");

                SetModified(true);

                UpdateSharingType();
            }
        }

        public bool FeaturesEnabled
        {
            get
            {
                // Effectively: not config-only, and either a publish-supported portal or
                // by-reference sharing on any other target.
                return !ConfigOnly && (DockPaneVM.IsPublishSupportedPortal || (!DockPaneVM.IsPublishSupportedPortal && AvoidCopyingData));
            }
        }

        public bool TilesEnabled
        {
            get
            {
                // Tile layers need copied data, so by-reference sharing, config-only sharing or a
                // portal without publishing support turns them off.
                return !AvoidCopyingData && !ConfigOnly && DockPaneVM.IsPublishSupportedPortal;
            }
        }

        public bool MapImageEnabled
        {
            get
            {
                // Overwriting a by-value map image layer locks this choice off; that case is
                // tested before the copying and config-only flags.
                if (IsOverwriteMapImageByValue)
                    return false;

                return (!AvoidCopyingData && !ConfigOnly);
            }
        }

        public bool IsOverwriteMapImageByValue
        {
            get
            {
                return DynamicMapService && Overwrite && !AvoidCopyingData;
            }
        }

        public string FeaturesTooltip
        {
            get
            {
                // Checked in priority order: config-only (map or scene text chosen by
                // _parent.IsScene), then a missing hosting server while copying data, then
                // by-value, then by-reference. Example: a portal without publishing support but
                // sharing by reference skips the second branch and gets the by-reference tooltip.
                if (ConfigOnly)
                {
                    if (!_parent.IsScene)
                        return Properties.Resources.ConfigOnlyWebMapDisableTooltip;
                    else
                        return Properties.Resources.ConfigOnlyWebSceneDisableTooltip;
                }
                else if (!DockPaneVM.IsPublishSupportedPortal && !AvoidCopyingData)
                    return Properties.Resources.NoHostingServerWFLTooltip;
                else if (!AvoidCopyingData)
                    return Properties.Resources.FeaturesByValueTooltip;
                else
                    return Properties.Resources.FeaturesByRefTooltip;
            }
        }

        public string TilesTooltip
        {
            get
            {
                // Same order as FeaturesTooltip, with an image-service branch before the by-value
                // test; the last branch covers by-reference sharing, where tiles are off.
                if (ConfigOnly)
                {
                    if (!_parent.IsScene)
                        return Properties.Resources.ConfigOnlyWebMapDisableTooltip;
                    else
                        return Properties.Resources.ConfigOnlyWebSceneDisableTooltip;

                }
                else if (!DockPaneVM.IsPublishSupportedPortal && !AvoidCopyingData)
                    return Properties.Resources.NoHostingServerWTLTooltip;
                else if (ImageService)
                    return Properties.Resources.ImageServiceTilesTooltip;
                else if (!AvoidCopyingData)
                    return Properties.Resources.TilesByValueTooltip;
                else
                    return Properties.Resources.TilesDisableTooltip;
            }
        }

        public string MapImageTooltip
        {
            get
            {
                // Map image has no hosting-server branch, so only config-only and by-reference
                // sharing produce disabled text.
                if (ConfigOnly)
                {
                    if (!_parent.IsScene)
                        return Properties.Resources.ConfigOnlyWebMapDisableTooltip;
                    else
                        return Properties.Resources.ConfigOnlyWebSceneDisableTooltip;
                }
                else if (!AvoidCopyingData)
                    return Properties.Resources.MapImageByValTooltip;
                else
                    return Properties.Resources.MapImageDisableTooltip;
            }
        }

        public string VectorTilesTooltip
        {
            get
            {
                // Mirrors FeaturesTooltip with the vector tile resources; by-reference sharing
                // falls to the disabled text.
                if (ConfigOnly)
                {
                    if (!_parent.IsScene)
                        return Properties.Resources.ConfigOnlyWebMapDisableTooltip;
                    else
                        return Properties.Resources.ConfigOnlyWebSceneDisableTooltip;
                }
                else if (!DockPaneVM.IsPublishSupportedPortal && !AvoidCopyingData)
                    return Properties.Resources.NoHostingServerVTLTooltip;
                else if (!AvoidCopyingData)
                    return Properties.Resources.VectorTilesByValueTooltip;
                else
                    return Properties.Resources.VectorTilesDisableTooltip;
            }
        }
        public override bool ShowFederatedServersList
        {
            get
            {
                // The server picker appears for non-hosted map image, image, elevation on a
                // portal, by-reference scene or vector tile layers, and extracted caches. It also
                // appears for SDS feature services once the portal version reaches 2025.1.
                return ((DynamicMapService && !_hostedMapImageLayer) ||
                         ImageService ||
                        (ElevationService && DockPaneVM.IsPortal) ||
                         SceneServiceByRef ||
                         VectorTileServiceByRef ||
                         ExtractedCacheService ||
                        (SDSFeatureService && DockPaneVM.PortalVersion >= new Version("2025.1")));
            }
        }

        public override bool ShowFederatedServerFolder
        {
            get
            {
                // SDS feature services get the server list but no folder choice.
                return ShowFederatedServersList && !SDSFeatureService;
            }
        }

        public bool EnableFederatedServersList
        {
            get
            {
                // Overwrites and by-reference scene or vector tile layers leave the list disabled,
                // keeping the current server.
                return (!Overwrite && !SceneServiceByRef && !VectorTileServiceByRef);
            }
        }

        public override ServerInfo SelectedFederatedServer
        {
            get
            {
                return _selectedFederatedServer;
            }
            set
            {
                // Null is ignored, so clearing the selection keeps the previous server.
                // SetSelectedFederatedServer is started without being awaited: the field changes
                // at once, while checks, server switching and folder loading finish later.
                if (value != null)
                    SetSelectedFederatedServer(value);
            }
        }

        /// <summary>
        /// Stores the server and its Index as _serverConnectionID (-1 for null). With IsBusy set,
        /// it awaits the server info check, the federated server change and the folder load one
        /// after another. A non-hosted server turns off a snapshot that was on and shows a warning.
        /// The finally block refreshes the cache option and pane message, clears IsBusy and marks
        /// the model modified even if a step throws.
        /// </summary>
        public async Task SetSelectedFederatedServer(ServerInfo value)
        {
            SetProperty(ref _selectedFederatedServer, value, () => SelectedFederatedServer);

            _serverConnectionID = _selectedFederatedServer != null ? _selectedFederatedServer.Index : -1;

            IsBusy = true;

            try
            {
                if (_selectedFederatedServer != null)
                {
                    await SharingUtilities.CheckFedratedServerInfo(_selectedFederatedServer, "");

                    await ChangeFederatedServerAsync();

                    await GetServerFolders(_selectedFederatedServer);

                    // The warning is reset on every server change so it stays visible only while
                    // the last chosen server is non-hosted.
                    ShowNonHostingSnapshotWarning = Visibility.Collapsed;

                    if (!_selectedFederatedServer.IsHosted && CreateASnapshotForBDAW)
                    {
                        //Turn off the snapshot if the user selects a non-hosted enterprise service
                        CreateASnapshotForBDAW = false;
                        // UsesMVOrBaseTable is switched on together with clearing the snapshot
                        // option.
                        UsesMVOrBaseTable = true;
                        ShowNonHostingSnapshotWarning = Visibility.Visible;
                    }
                }
            }
            finally
            {
                UpdateBuildCacheOption();
                UpdateSharingPaneMessage();

                IsBusy = false;
                IsModified = true;
            }
        }

        public override string FederatedServerTooltip
        {
            get
            {
                // Priority: by-reference scene, then by-reference vector tiles, then overwrite;
                // otherwise the base class text.
                if (SceneServiceByRef)
                    return Properties.Resources.WSLFederatedServerTooltip;
                if (VectorTileServiceByRef)
                    return Properties.Resources.VTLFederatedServerTooltip;
                if (Overwrite)
                    return Properties.Resources.OverwriteMILFederatedServerToolTip;

                return base.FederatedServerTooltip;    
            }
        }

        /// <summary>
        /// Without a manifest the getter reports 2000 and the setter does nothing. A stored value
        /// that converts to 0, including a missing key since Convert.ToInt32 turns null into 0,
        /// also reads as 2000, so zero cannot be kept. The setter writes the same string to
        /// configuration properties and staging settings, and on a portal also to the feature
        /// server extension's props.
        /// </summary>
        public int MaxRecordCount
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest == null)
                    return 2000;

                int retValue = 1;
                retValue = Convert.ToInt32(manifest.GetProperty("maxRecordCount", ePropertySet.ePropertySetConfigurationProperties, ""));
                if (retValue == 0)
                    retValue = 2000;

                return retValue;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest == null)
                    return;

                manifest.SetProperty("maxRecordCount", ePropertySet.ePropertySetConfigurationProperties, value.ToString(), "");
                manifest.SetProperty("maxRecordCount", ePropertySet.ePropertySetStagingSettings, value.ToString(), "");
                if (DockPaneVM.IsPortal)
                    manifest.SetProperty("maxRecordCount", ePropertySet.ePropertySetProps, value.ToString(), FeatureServerExtension);

                SetModified(true);
            }
        }
        /// <summary>
        /// Reading has a side effect. On a portal map image service any value other than "false"
        /// (any case), including a missing one, reads as true and is written back as "true", making
        /// the default explicit in DynamicManifest. Elsewhere the getter returns false and the
        /// setter ignores writes.
        /// </summary>
        public bool DisableIdentifyRelates
        {
            get
            {
                bool retValue = false;
                if (IsMapImageOnPortal)
                {
                    var value = DynamicManifest.GetProperty("disableIdentifyRelates", ePropertySet.ePropertySetConfigurationProperties, "");
                    if (value == null || !value.ToString().ToLower().Equals("false"))
                    {
                        retValue = true;
                        DynamicManifest.SetProperty("disableIdentifyRelates", ePropertySet.ePropertySetConfigurationProperties, "true", "");
                    }
                }

                return retValue;
            }
            set
            {
                if (IsMapImageOnPortal)
                {
                    DynamicManifest.SetProperty("disableIdentifyRelates", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower(), "");
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// Reads 0 outside a portal map image service. Otherwise a missing or zero value falls back
        /// to 25000, and unlike DisableIdentifyRelates the default is not written back.
        /// </summary>
        public int MaxDomainCodeCount
        {
            get
            {
                int retValue = 0;
                if (IsMapImageOnPortal)
                {
                    retValue = Convert.ToInt32(DynamicManifest.GetProperty("maxDomainCodeCount", ePropertySet.ePropertySetConfigurationProperties, ""));
                    if (retValue == 0)
                        retValue = 25000;
                }
                return retValue;
            }
            set
            {
                if (IsMapImageOnPortal)
                {
                    DynamicManifest.SetProperty("maxDomainCodeCount", ePropertySet.ePropertySetConfigurationProperties, value.ToString(), "");
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxDomainCodeCount, with a fallback of 100000 for a missing or zero
        /// value.
        /// </summary>
        public int MaxSampleSize
        {
            get
            {
                int retValue = 0;
                if (IsMapImageOnPortal)
                {
                    retValue = Convert.ToInt32(DynamicManifest.GetProperty("maxSampleSize", ePropertySet.ePropertySetConfigurationProperties, ""));
                    if (retValue == 0)
                        retValue = 100000;
                }
                return retValue;
            }
            set
            {
                if (IsMapImageOnPortal)
                {
                    DynamicManifest.SetProperty("maxSampleSize", ePropertySet.ePropertySetConfigurationProperties, value.ToString(), "");
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// Falls back to 2048 when absent or zero; MaxImageWidth below follows the same rule with
        /// its own key.
        /// </summary>
        public int MaxImageHeight
        {
            get
            {
                int retValue = 0;
                if (IsMapImageOnPortal)
                {
                    retValue = Convert.ToInt32(DynamicManifest.GetProperty("maxImageHeight", ePropertySet.ePropertySetConfigurationProperties, ""));
                    if (retValue == 0)
                        retValue = 2048;
                }
                return retValue;
            }
            set
            {
                if (IsMapImageOnPortal)
                {
                    DynamicManifest.SetProperty("maxImageHeight", ePropertySet.ePropertySetConfigurationProperties, value.ToString(), "");
                    SetModified(true);
                }
            }
        }

        public int MaxImageWidth
        {
            get
            {
                int retValue = 0;
                if (IsMapImageOnPortal)
                {
                    retValue = Convert.ToInt32(DynamicManifest.GetProperty("maxImageWidth", ePropertySet.ePropertySetConfigurationProperties, ""));
                    if (retValue == 0)
                        retValue = 2048;
                }
                return retValue;
            }
            set
            {
                if (IsMapImageOnPortal)
                {
                    DynamicManifest.SetProperty("maxImageWidth", ePropertySet.ePropertySetConfigurationProperties, value.ToString(), "");
                    SetModified(true);
                }
            }
        }
        /// <summary>
        /// Only a stored "true" (any case) reads as true. A missing value reads false and nothing
        /// is written back, the opposite default to DisableIdentifyRelates.
        /// </summary>
        public bool SchemaLockingEnabled
        {
            get
            {
                bool retValue = false;
                if (IsMapImageOnPortal)
                {
                    var value = DynamicManifest.GetProperty("schemaLockingEnabled", ePropertySet.ePropertySetConfigurationProperties, "");
                    if (value != null && value.ToString().ToLower().Equals("true"))
                    {
                        retValue = true;
                    }
                }

                return retValue;
            }
            set
            {
                if (IsMapImageOnPortal)
                {
                    DynamicManifest.SetProperty("schemaLockingEnabled", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower(), "");
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// These display flags have no manifest backing and raise no change notification.
        /// </summary>
        public bool DisplayIanaShort { get; set; }

        public bool DisplayIanaLong { get; set; }

        public bool DisplayWindows { get; set; }

        public string TimeZoneId
        {
            get
            {
                // For hosted map image layers and SDS feature services, UTC is written into the
                // manifest on every read when one exists, and "UTC" is returned even without a
                // manifest. Otherwise datesInUnknownTimeZone equal to exactly "true" overrides the
                // stored ID and returns _unknownZoneId. Failing that, the stored
                // dateFieldsTimezoneID is returned, with null becoming "".
                var manifest = GetCurrentManifest();

                if (_hostedMapImageLayer ||
                    SDSFeatureService)
                {
                    //Default timezone for map image layer is UTC, set the time zone to UTC.
                    if (manifest != null)
                        manifest.SetProperty("dateFieldsTimezoneID", ePropertySet.ePropertySetConfigurationProperties, "UTC", "");
                    return "UTC";
                }

                if (manifest == null)
                    return "";

                string retValue = "";
                object tz = null;
                tz = manifest.GetProperty("dateFieldsTimezoneID", ePropertySet.ePropertySetConfigurationProperties, "");
                if ((Convert.ToString(manifest.GetProperty("datesInUnknownTimeZone", ePropertySet.ePropertySetConfigurationProperties, "")) == "true"))
                {
                    retValue = _unknownZoneId;
                }
                else
                {
                    retValue = Convert.ToString(tz);
                }
                return retValue;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest == null)
                    return;

                // There are three cases. A blank value, or the unknown marker when
                // SupportUnknownTimeZone is false, clears both keys. The unknown marker when
                // supported sets the flag and clears the ID. Any other value stores the ID and
                // clears the flag. This keeps at most one of the two keys meaningful, which the
                // getter relies on by testing the flag first.
                if (string.IsNullOrEmpty(value) || (!SupportUnknownTimeZone && (value == _unknownZoneId)))  // set to blank
                {
                    manifest.SetProperty("datesInUnknownTimeZone", ePropertySet.ePropertySetConfigurationProperties, "false", "");
                    manifest.SetProperty("dateFieldsTimezoneID", ePropertySet.ePropertySetConfigurationProperties, "", "");
                }
                else if (value == _unknownZoneId)
                {
                    manifest.SetProperty("datesInUnknownTimeZone", ePropertySet.ePropertySetConfigurationProperties, "true", "");
                    manifest.SetProperty("dateFieldsTimezoneID", ePropertySet.ePropertySetConfigurationProperties, "", "");
                }
                else
                {
                    manifest.SetProperty("datesInUnknownTimeZone", ePropertySet.ePropertySetConfigurationProperties, "false", "");
                    manifest.SetProperty("dateFieldsTimezoneID", ePropertySet.ePropertySetConfigurationProperties, value, "");
                }

                // These two depend on TimeZoneId and have no setters of their own, so they are
                // notified here.
                NotifyPropertyChanged("EnablePreferredTimeZone");
                NotifyPropertyChanged("PreferredTimeZoneTooltip");
                // Once no concrete zone is set, the preferred zone is cleared, except when
                // overwriting a feature service. Example: Overwrite true with FeatureService true
                // skips the reset; Overwrite false always resets.
                if (string.IsNullOrEmpty(value) || (value == _unknownZoneId))
                {
                    if (!Overwrite || !FeatureService)
                        PreferredTimeZoneId = null;
                }

                SetModified(true);
            }
        }

        public bool TimeZoneHonorsDaylightSavings
        {
            // A missing key is written back as "false" on read; only "true" in any case returns
            // true. With no manifest the getter returns false and the setter does nothing.
            get
            {
                bool retValue = false;
                object retObject = null;
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    retObject = manifest.GetProperty("dateFieldsRespectsDayLightSavingTime", ePropertySet.ePropertySetConfigurationProperties, "");

                    if (retObject == null)
                        manifest.SetProperty("dateFieldsRespectsDayLightSavingTime", ePropertySet.ePropertySetConfigurationProperties, "false", "");
                    else if (retObject.ToString().ToLower().Equals("true"))
                    {
                        retValue = true;
                    }
                }

                return retValue;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    manifest.SetProperty("dateFieldsRespectsDayLightSavingTime", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower(), "");
                    SetModified(true);
                }
            }
        }
        public bool EnableTimeZone
        {
            get
            {
                // Hosted map image layers and SDS feature services are pinned to UTC by
                // TimeZoneId, so the time zone choice is disabled for them.
                return !_hostedMapImageLayer && !SDSFeatureService;
            }
        } 
        public bool SupportUnknownTimeZone
        {
            get
            {
                // When this is false, the TimeZoneId setter stores the unknown marker as a blank
                // zone.
                return (DynamicMapService || VectorTileServiceByRef || SceneServiceByRef) && DockPaneVM.PortalVersion >= new Version("8.3");
            }
        }

        public bool SupportDaylightSavings
        {
            get
            {
                // Daylight saving is offered unless the scene cache is on the client.
                return !SceneCacheOnClient;
            }
        }
        public bool SupportPreferredTimeZone
        {
            get
            {
                // Needs EnableTimeZone plus one of three conditions: the type and version rule of
                // SupportUnknownTimeZone, any portal at 10.3 or later, or a non-portal target. A
                // scene service whose cache is on the client is still excluded. Example: a feature
                // service on a 9.0 portal meets none of the three and gets false.
                if (EnableTimeZone && ((((DynamicMapService || VectorTileServiceByRef || SceneServiceByRef) && DockPaneVM.PortalVersion >= new Version("8.3")) ||
                    (DockPaneVM.PortalVersion >= new Version("10.3")) || !DockPaneVM.IsPortal)))
                {
                    return !SceneService || !SceneCacheOnClient;
                }

                return false;
            }
        }
        public bool DisplayPreferredIanaShort { get; set; }

        public bool DisplayPreferredIanaLong { get; set; }

        public bool DisplayPreferredWindows { get; set; }

        public string PreferredTimeZoneId
        {
            get
            {
                var manifest = GetCurrentManifest();

                // Hosted map image layers and SDS feature services clear the stored preferred zone
                // on each read and return "". Otherwise the stored ID is returned, with null as
                // "".
                if (_hostedMapImageLayer ||
                    SDSFeatureService)
                {
                    //Default timezone for map image layer is UTC.
                    if (manifest != null)
                        manifest.SetProperty("preferredTimeZoneID", ePropertySet.ePropertySetConfigurationProperties, "", "");

                    return "";
                }

                if (manifest == null)
                    return "";

                return Convert.ToString(manifest.GetProperty("preferredTimeZoneID", ePropertySet.ePropertySetConfigurationProperties, ""));
            }

            set
            {
                var manifest = GetCurrentManifest();
                if (manifest == null)
                    return;

                // Blank and the unknown marker are both stored as "", so the marker never reaches
                // preferredTimeZoneID. Notification is raised here by hand because the value lives
                // in the manifest rather than in a backing field.
                if (string.IsNullOrEmpty(value)  || (value == _unknownZoneId))
                {
                    manifest.SetProperty("preferredTimeZoneID", ePropertySet.ePropertySetConfigurationProperties, "", "");
                }
                else
                {
                    manifest.SetProperty("preferredTimeZoneID", ePropertySet.ePropertySetConfigurationProperties, value, "");
                }

                NotifyPropertyChanged(() => PreferredTimeZoneId);

                SetModified(true);
            }
        }

        public bool PreferredTimeZoneHonorsDaylightSavings
        {
            // Same read-with-default pattern as TimeZoneHonorsDaylightSavings, under the preferred
            // key.
            get
            {
                bool retValue = false;
                object retObject = null;
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    retObject = manifest.GetProperty("preferredTimeZoneRespectsDayLightSavingTime", ePropertySet.ePropertySetConfigurationProperties, "");

                    if (retObject == null)
                        manifest.SetProperty("preferredTimeZoneRespectsDayLightSavingTime", ePropertySet.ePropertySetConfigurationProperties, "false", "");
                    else if (retObject.ToString().ToLower().Equals("true"))
                    {
                        retValue = true;
                    }
                }

                return retValue;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    manifest.SetProperty("preferredTimeZoneRespectsDayLightSavingTime", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower(), "");
                    SetModified(true);
                }
            }
        }
        public bool EnablePreferredTimeZone
        {
            get
            {
                // Enabled only over a concrete data zone: false when time zones are disabled,
                // TimeZoneId is empty, or it is the unknown marker. For hosted and SDS types
                // EnableTimeZone short-circuits first, so TimeZoneId's UTC write is not triggered
                // from here.
                return EnableTimeZone && !string.IsNullOrEmpty(TimeZoneId) && (TimeZoneId != _unknownZoneId);
            }
        }
        public bool ShowTimeZoneDisableTooltip
        {
            get
            {
                // SDS feature services suppress the disabled-time-zone tooltip.
                return !SDSFeatureService;
            }
        }
        public string TimeZoneTooltip
        {
            get 
            {
                // Since SDS feature services are excluded, the disabled text is used only for
                // hosted map image layers.
                if (!EnableTimeZone && !SDSFeatureService)
                    return SharingPaneViewRes.DisabledTimezoneInfo;

                return SharingPaneViewRes.TimeZoneTooltip; 
            }
        }

        public string PreferredTimeZoneTooltip
        {
            get
            {
                if (!EnablePreferredTimeZone)
                    return SharingPaneViewRes.PreferredTimeZoneDisableTooltip; 

                return SharingPaneViewRes.PreferredTimeZoneTooltip; 
            }
        }

        public string TimeZoneInfo
        {
            get
            {
                // supportIanaUpdate decides between two info texts. An offline definition
                // qualifies unless it targets OfflineSDVersionEnterprise10x. By-reference or map
                // image sharing qualifies when the selected server's version is at least 11.99, so
                // that branch requires a selected federated server. Other cases qualify on a
                // non-portal target or a portal at 2025.2 or later.
                bool supportIanaUpdate = false;

                if (OfflineServiceDefinition)
                {
                    supportIanaUpdate = _offlineSDVersionType != OfflineSDVersionTypeOption.OfflineSDVersionEnterprise10x;
                }
                else
                {
                    if (AvoidCopyingData || DynamicMapService)
                    {
                        supportIanaUpdate = SelectedFederatedServer.ServerVersion >= 11.99;
                    }
                    else
                    {
                        if (!DockPaneVM.IsPortal || (DockPaneVM.PortalVersion != null && DockPaneVM.PortalVersion >= new Version("2025.2")))
                            supportIanaUpdate = true;
                    }
                }

                if (!supportIanaUpdate)
                    return SharingPaneViewRes.TimeZoneInfo;
                else
                    return SharingPaneViewRes.TimeZoneInfoNewVersion;
            }
        }

        public bool IsFeatureOrMap
        {
            get
            {
                // True on a portal for feature, map image, SDS feature and vector tile services,
                // and for scene services unless their cache is on the client. Hosted map image
                // layers qualify on any target.
                if ((DockPaneVM.IsPortal &&
                    (FeatureService ||
                        DynamicMapService ||
                        (SceneService && !SceneCacheOnClient) ||
                        SDSFeatureService ||
                        VectorTileService))
                    || _hostedMapImageLayer)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsMapImageOnPortal
        {
            get
            {
                return DynamicMapService && DockPaneVM.IsPortal;
            }
        }

        public bool IsTimeZoneVisible
        {
            get
            {
                // Visible for portal map image and by-reference layers at any version, and for
                // hosted map image layers and SDS services always. Feature, scene and vector tile
                // services qualify on a non-portal target, or on a portal only at 5.1 or later.
                if ((DockPaneVM.IsPortal &&
                        (DynamicMapService ||
                        VectorTileServiceByRef ||
                        SceneServiceByRef))||
                    _hostedMapImageLayer ||
                    SDSFeatureService ||
                    (!DockPaneVM.IsPortal && (FeatureService || SceneService || VectorTileService)) ||
                    (DockPaneVM.IsPortal &&
                        (FeatureService || SceneService || VectorTileService) &&
                        DockPaneVM.PortalVersion != null &&
                        DockPaneVM.PortalVersion >= new Version("5.1")))
                {
                    return true;
                }

                return false;
            }
        }
        public bool ShowConfigParameters
        {
            // The configuration section shows when any of its parts has something to show.
            get { return IsFeatureOrMap || IsTimeZoneVisible || ShowServiceLayerTableID || ShowCreateSnapshot; }
        }

        public bool ShowConfigPooling
        {
            get
            {
                // This getter also corrects state on every read. A shared instance becomes
                // dedicated when the instance type choice is hidden, and the pooling tab (index 2)
                // is swapped for tab 1 when pooling is not shown. It then notifies all the
                // instance properties so the view rereads them.
                bool isShowConfigPooling = !_hostedMapImageLayer && (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef || ImageService);
                if (SharedInstance && !ShowInstancesType)
                    DedicatedInstance = true;

                if (!isShowConfigPooling && WebLayerConfigTabIndex == 2)
                    WebLayerConfigTabIndex = 1;

                NotifyPropertyChanged(() => ShowInstancesType);
                NotifyPropertyChanged(() => DedicatedInstance);
                NotifyPropertyChanged(() => SharedInstance);
                NotifyPropertyChanged(() => MinInstances);
                NotifyPropertyChanged(() => MaxInstances);

                return isShowConfigPooling;
            }
        }

        public bool ShowInstancesType
        {
            get
            {
                // Applies to the pooling layer types at portal 6.4 or later. Offline definitions
                // then always qualify; otherwise the selected server must exist and report a
                // version above 10.7.
                if ((DynamicMapService || SceneServiceByRef || VectorTileServiceByRef || ImageService) && (DockPaneVM.PortalVersion >= new Version("6.4")))
                {
                    return (OfflineServiceDefinition || SelectedFederatedServer.ServerVersion > 10.7);
                }

                return false; 
            }
        }

        public Visibility IsAdvancedConfigParametersVisible
        {
            get
            {
                // The DynamicMapService test repeats part of IsMapImageOnPortal, so this is
                // visible exactly for portal map image services.
                if (IsMapImageOnPortal && DynamicMapService)    //Map service on Portal only
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        public bool IsAdvancedConfigParametersExpanded { get; set; }

        public bool IsHostedFeatureServiceOnline
        {
            get
            {
                // True only for a feature service shared to a non-portal target whose version is
                // known and below 4.3.
                return !DockPaneVM.IsPortal && FeatureService && (DockPaneVM.PortalVersion != null && (DockPaneVM.PortalVersion < new Version("4.3")));
            }
        }
        public bool AllowGeometryUpdates
        {
            get
            {
                // The key's location depends on type. Map image and by-reference scene or vector
                // tile layers keep it in the feature server extension's props, while feature,
                // scene, vector tile and SDS feature services keep it in configuration properties.
                // A missing key reads as true and is written back as "true". Types in neither
                // group read false.
                var manifest = GetCurrentManifest();
                if (manifest == null)
                    return false;

                bool retValue = false;
                object retObject = null;
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                {
                    //propsExtension properties
                    retObject = manifest.GetProperty("allowGeometryUpdates", ePropertySet.ePropertySetProps, FeatureServerExtension);

                    if (retObject == null)
                    {
                        retValue = true;
                        manifest.SetProperty("allowGeometryUpdates", ePropertySet.ePropertySetProps, "true", FeatureServerExtension);
                    }
                    else
                    {
                        retValue = retObject.ToString().ToLower().Equals("true");
                    }
                }
                else if (FeatureService || SceneService || VectorTileService || SDSFeatureService)
                {
                    //ConfigurationProperties properties
                    retObject = manifest.GetProperty("allowGeometryUpdates", ePropertySet.ePropertySetConfigurationProperties, "");

                    if (retObject == null)
                    {
                        retValue = true;
                        manifest.SetProperty("allowGeometryUpdates", ePropertySet.ePropertySetConfigurationProperties, "true", "");
                    }
                    else
                    {
                        retValue = retObject.ToString().ToLower().Equals("true");
                    }
                }

                return retValue;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest == null)
                    return;

                // The location test matches the getter's, so a value set here is read back from
                // the same property set.
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                {
                    //propsExtension properties
                    manifest.SetProperty("allowGeometryUpdates", ePropertySet.ePropertySetProps, value == true ? "true" : "false", FeatureServerExtension);
                }
                else if (FeatureService || SceneService || VectorTileService || SDSFeatureService)
                {
                    manifest.SetProperty("allowGeometryUpdates", ePropertySet.ePropertySetConfigurationProperties, value == true ? "true" : "false", "");
                }

                // For types in neither group nothing is written, yet the model is still marked
                // modified and both properties are notified.
                SetModified(true);

                NotifyPropertyChanged(() => AllowGeometryUpdates);
                // Notified with AllowGeometryUpdates so that any binding combining the two flags
                // rereads them.
                NotifyPropertyChanged(() => IsAGUCheckedAndAUTCChecked);
            }
        }
        #endregion
    }
}
