/*
 * Decides which server object extensions a web layer may offer, computes and formats tile cache
 * estimates, keeps WFS namespace and prefix values in step with the service name, and maintains
 * the tiling scheme, index polygon and dependent layer lists for the sharing pane. Most checks
 * read staging properties from a service manifest (DynamicManifest, FeatureManifest,
 * VectorTileManifest or GetCurrentManifest()), so they return false or do nothing until that
 * manifest exists. Cache estimates come from one of three sources: the estimate-size view model,
 * the manifest's rough tile estimate, or a sum over the build-tiles list when overwriting a cached
 * map or image service. UpdateStaticEstimates refreshes the manifest asynchronously and then calls
 * NotifyCachingEstimates. Work on the map, the project and the sharing service runs inside
 * QueuedTask.Run.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
    {
        #region private internal methods

        /// <summary>
        /// Returns true only for a dynamic map service whose manifest already reports an entry for
        /// LRServerExtension. A missing manifest counts as unsupported.
        /// </summary>
        private bool SupportLRSOE()
        {
            if (!DynamicMapService || DynamicManifest == null)
                return false;

            if (DynamicManifest.GetExtension(LRServerExtension) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Same test as SupportLRSOE, applied to VersionManagementServerExtension.
        /// </summary>
        private bool SupportVersionManagerSOE()
        {
            if (!DynamicMapService || DynamicManifest == null)
                return false;

            if (DynamicManifest.GetExtension(VersionManagementServerExtension) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Same test as SupportLRSOE, applied to ValidationServerExtension.
        /// </summary>
        private bool SupportValidationSOE()
        {
            if (!DynamicMapService || DynamicManifest == null)
                return false;

            if (DynamicManifest.GetExtension(ValidationServerExtension) != null)
                return true;

            return false;
        }

        /// <summary>
        /// General form of the three checks above. It returns true when the dynamic map manifest
        /// reports an extension entry for soeName. ShowSOEOptions uses it as its final condition.
        /// </summary>
        private bool SupportSOE(string soeName)
        {
            if (!DynamicMapService || DynamicManifest == null)
                return false;

            if (DynamicManifest.GetExtension(soeName) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Writes scene staging settings into the current manifest. It does nothing for services
        /// that are not scene services, or when no manifest exists. GetCurrentManifest() is called
        /// again for each write, so each write goes to whichever manifest it returns at that
        /// moment.
        /// </summary>
        private void SetSceneServiceProperties()
        {
            if (!SceneService)
                return;

            if (GetCurrentManifest() != null) 
            {
                // The multipatch flag is written only when data is copied. When AvoidCopyingData
                // is set, the property keeps its previous value.
                if (!AvoidCopyingData)
                {
                    GetCurrentManifest().SetProperty("HasOnlyMultipatchGeometries", ePropertySet.ePropertySetStagingSettings, Is3DMultiPatch ? "true" : "false");
                }

                // Compressed textures are switched off explicitly only when they are not
                // supported. Otherwise the manifest keeps its existing value.
                if (!SupportCompressTexture)
                {
                    GetCurrentManifest().SetProperty("createCompressedTexture", ePropertySet.ePropertySetStagingSettings, "false");
                }
            }
        }

        /// <summary>
        /// Decides whether the options for one extension are shown. It requires a dynamic map
        /// service on a portal at version 5.3 or later, plus a manifest. It then maps soeName to
        /// one or two staging properties that say whether the map has matching layers or tables.
        /// The options show when an overwritten service already had the extension enabled, or when
        /// a matching property is "true" and the manifest lists the extension. Unknown names return
        /// false.
        /// </summary>
        private bool ShowSOEOptions(string soeName)
        {
            if (!DynamicMapService || !DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("5.3"))
                return false;

            if (DynamicManifest == null)
                return false;

            // The tables property stays empty for every extension except NAServerExtension, so the
            // second lookup below is skipped for the others.
            string hasSOELayersProperty = string.Empty, hasSOETablesProperty = string.Empty;
            if (soeName == NAServerExtension)
            {
                hasSOELayersProperty = HasNetworkAnalysisLayers;
                hasSOETablesProperty = string.Empty;
                // The network dataset property is consulted only for portals at 10.3 or later. On
                // a 10.2 portal, only HasNetworkAnalysisLayers decides.
                if (DockPaneVM.PortalVersion >= new Version("10.3"))
                {
                    hasSOETablesProperty = HasNetworkDatasetLayers;
                }
            }
            else if (soeName == LRServerExtension)
            {
                hasSOELayersProperty = HasLinearReferencingCapableLayers;
                hasSOETablesProperty = string.Empty;
            }
            else if (soeName == VersionManagementServerExtension)
            {
                hasSOELayersProperty = HasBranchVersionedRegisteredTable;
                hasSOETablesProperty = string.Empty;
            }
            else if (soeName == DRServerExtension)
            {
                hasSOELayersProperty = HasReviewerValidationLayers;
                hasSOETablesProperty = string.Empty;
            }
            else if (soeName == ValidationServerExtension)
            {
                hasSOELayersProperty = HasAttributeValidationLayers;
                hasSOETablesProperty = string.Empty;
            }
            else
                return false;

            var soeOption = false;
            // GetProperty may return null or any object. Only a string form equal to "true",
            // ignoring case, turns the option on, so "True" counts and "1" does not.
            var containsSOE = DynamicManifest.GetProperty(hasSOELayersProperty, ePropertySet.ePropertySetStagingSettings, "");
            if (containsSOE != null && containsSOE.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
                soeOption = true;

            // The tables property is read only when the layers property did not already enable the
            // option.
            if (!soeOption && (!String.IsNullOrEmpty(hasSOETablesProperty)))
            {
                containsSOE = DynamicManifest.GetProperty(hasSOETablesProperty, ePropertySet.ePropertySetStagingSettings, "");
                if (containsSOE != null && containsSOE.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
                    soeOption = true;
            }

            // When overwriting, an extension that the existing service had enabled is shown
            // whatever the layer properties or the manifest's extension list say. A name absent
            // from _existingSOEs counts as not enabled.
            if (Overwrite && _overwriteItem._existingSOEs.ContainsKey(soeName) && _overwriteItem._existingSOEs[soeName])
                return true;

            if (soeOption && SupportSOE(soeName))
                return true;

            return false;
        }

        /// <summary>
        /// Reports whether the target server can host the named extension by reading a
        /// ServerSupports staging property from the dynamic map manifest. The portal and manifest
        /// preconditions match ShowSOEOptions, but this mapping also accepts
        /// TopoMappingServerExtension.
        /// </summary>
        private bool IsServerSupportSOE(string soeName)
        {
            if (!DynamicMapService || !DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("5.3"))
                return false;

            if (DynamicManifest == null)
                return false;

            // For an offline service definition the method returns true before soeName is
            // examined, so even an unrecognised name passes here.
            if (OfflineServiceDefinition)
                return true;

            string serverSupportSOEProperty = string.Empty;
            if (soeName == NAServerExtension)
            {
                serverSupportSOEProperty = ServerSupportsNetworkAnalystSOE;
            }
            else if (soeName == LRServerExtension)
            {
                serverSupportSOEProperty = ServerSupportsLinearReferencingSOE;
            }
            else if (soeName == VersionManagementServerExtension)
            {
                serverSupportSOEProperty = ServerSupportsVersionManagementSOE;
            }
            else if (soeName == DRServerExtension)
            {
                serverSupportSOEProperty = ServerSupportsDataReviewerSOE;
            }
            else if (soeName == ValidationServerExtension)
            {
                serverSupportSOEProperty = ServerSupportsValidationSOE;
            }
            else if (soeName == TopoMappingServerExtension)
            {
                serverSupportSOEProperty = ServerSupportsTopoMappingSOE;
            }
            else 
                return false;

            bool serverSupportsSOE = false;
            object serverRet = DynamicManifest.GetProperty(serverSupportSOEProperty, ePropertySet.ePropertySetStagingSettings, "");
            // Uses the same case-insensitive "true" comparison as ShowSOEOptions. A null or
            // differently worded value means unsupported.
            if (serverRet != null && serverRet.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
                serverSupportsSOE = true;

            return serverSupportsSOE;
        }

        /// <summary>
        /// Turns off the by-reference feature flag and the LR, version management, validation and
        /// DR options together. The last four go through their properties, while
        /// _enableByRefFeature is set directly on the field.
        /// </summary>
        private void UncheckFeature()
        {
            this._enableByRefFeature = false;
            this.LREnabled = false;
            this.VersionManagementEnabled = false;
            this.ValidationEnabled = false;
            this.DREnabled = false;
        }

        /// <summary>
        /// Breaks into the debugger only when one is attached. Otherwise the event passes through
        /// unchanged.
        /// </summary>
        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
        }

        /// <summary>
        /// Sums EstimatedStorageMB over selected tile rows whose LODLevel lies in the inclusive
        /// range minScale to maxScale. For example, selected rows at levels 3, 4 and 5 with 10, 20
        /// and 40 MB give 20 for the range 4 to 4 and 60 for 4 to 5. Without a build-tiles view
        /// model the result is 0, and a range whose minScale is above maxScale matches nothing.
        /// </summary>
        private double CalculateEstimatedStorage(int minScale, int maxScale)
        {
            if (_buildTilesViewModel == null)
                return 0;

            double estimatedSize = 0.0;
            foreach (var item in _buildTilesViewModel.TilesList)
            {
                if (item.LODLevel >= minScale && item.LODLevel <= maxScale && item.IsSelected)
                {
                    estimatedSize += item.EstimatedStorageMB;
                }
            }

            return estimatedSize;
        }

        /// <summary>
        /// Counterpart of CalculateEstimatedStorage that adds TotalTiles instead of megabytes,
        /// using the same level and selection filter, accumulated in a long.
        /// </summary>
        private long CalculateTilesToCreate(int minScale, int maxScale)
        {
            if (_buildTilesViewModel == null)
                return 0;

            long estimatedTiles = 0;
            foreach (var item in _buildTilesViewModel.TilesList)
            {
                if (item.LODLevel >= minScale && item.LODLevel <= maxScale && item.IsSelected)
                {
                    estimatedTiles += item.TotalTiles;
                }
            }

            return estimatedTiles;
        }

        /// <summary>
        /// Computes both totals in one pass with the same inclusive filter, returning tiles as
        /// Item1 and megabytes as Item2. NotifyCachingEstimates relies on this form.
        /// </summary>
        private Tuple<long, double> CalculateEstimates(int minScale, int maxScale)
        {
            if (_buildTilesViewModel == null)
                return new Tuple<long, double>(0, 0.0);

            long totalTilesToCreate = 0;
            double totalSize = 0.0;
            foreach (var item in _buildTilesViewModel.TilesList)
            {
                if (item.LODLevel >= minScale && item.LODLevel <= maxScale && item.IsSelected)
                {
                    totalTilesToCreate += item.TotalTiles;
                    totalSize += item.EstimatedStorageMB;
                }
            }

            return new Tuple<long, double>(totalTilesToCreate, totalSize);
        }

        /// <summary>
        /// Publishes TilesToCreate, EstimatedStorageText and EstimateQuality for the pane. A value
        /// of -1 for either bound means MinScaleLevel or MaxScaleLevel is used instead.
        /// EstimateQuality starts as the static quality and is replaced only when a view model with
        /// a successful calculation supplies its own.
        /// </summary>
        internal void NotifyCachingEstimates(int minScale = -1, int maxScale = -1)
        {
            EstimateQuality = Resources.EstimateQualityStatic;

            // Always use tile estimate when overwriting a cached map or image service
            if (!IsOverwriteCachedMapImageService)
            {
                // web tool
                if ((_estimateCacheSizeViewModel != null) && (_estimateCacheSizeViewModel.CalculationSuccess))
                {
                    // A successful calculation from the estimate-size view model takes priority
                    // over the manifest's rough estimate.
                    TilesToCreate = _estimateCacheSizeViewModel.GetTilesToCreate();
                    EstimatedStorageText = _estimateCacheSizeViewModel.TotalEstimateSizeText;
                    EstimateQuality = _estimateCacheSizeViewModel.SelectedQuality;
                }
                else
                {
                    //rough estimate - back up. should not come here
                    var manifest = GetCurrentManifest();
                    // With no manifest the method returns after EstimateQuality was reset, leaving
                    // the tile count and storage text as they were.
                    if (manifest == null)
                        return;
                    long tingTiles = 0;
                    long tingSizeMB = 0;

                    // When GetEstimatedTileInfo returns false, neither TilesToCreate nor
                    // EstimatedStorageText is updated.
                    if (manifest.GetEstimatedTileInfo(ref tingTiles, ref tingSizeMB))
                    {
                        // The manifest size is divided by _roughEstimateRatio and cast to long, so
                        // any fractional megabytes are dropped before formatting.
                        tingSizeMB = (long)(tingSizeMB / _roughEstimateRatio);
                        TilesToCreate = tingTiles;

                        // Sizes are in megabytes: 1048576 MB and up show in terabytes and 1024 MB
                        // and up show in gigabytes, both with two decimals. The terabyte test must
                        // come first, because any terabyte value also passes the gigabyte test.
                        // For example, 2048 shows as "2.00" with the gigabyte unit, 500 as "500"
                        // with the megabyte unit, and 0 as "<1" megabyte.
                        if (tingSizeMB < 1)
                            EstimatedStorageText = "<1 " + Resources.SizeMByte;
                        else if (tingSizeMB >= 1048576)
                            EstimatedStorageText = String.Format("{0:0.00} {1}", tingSizeMB / 1048576.0, Resources.SizeTByte);
                        else if (tingSizeMB >= 1024)
                            EstimatedStorageText = String.Format("{0:0.00} {1}", tingSizeMB / 1024.0, Resources.SizeGByte);
                        else
                            EstimatedStorageText = tingSizeMB + " " + Resources.SizeMByte;
                    }
                }
            }
            else
            {
                // A build-tiles view model is created on first use. The branches below either
                // rebuild its list, reuse its own finished result and return, or fall through to
                // sum the list.
                if (_buildTilesViewModel == null)
                {
                    _buildTilesViewModel = new BuildTilesViewModel(this);
                }
                else if ((_buildTilesViewModel.TilesListMinScale != (minScale == -1 ? MinScaleLevel : minScale)) ||
                    (_buildTilesViewModel.TilesListMaxScale != (maxScale == -1 ? MaxScaleLevel : maxScale)))
                {
                    _buildTilesViewModel.InitializeTileList(KeepExistingMapCache);
                }
                else if (_buildTilesViewModel.CalculationSuccess)
                {
                    TilesToCreate = _buildTilesViewModel.GetTilesToCreate();
                    EstimatedStorageText = _buildTilesViewModel.TotalEstimateSizeText;
                    EstimateQuality = _buildTilesViewModel.SelectedQuality;
                    return;
                }

                // This point is reached for a new model, a rebuilt list or an unsuccessful
                // calculation. The sum uses the same -1 defaults as the range check above.
                var totalEstimates = CalculateEstimates(minScale == -1 ? MinScaleLevel : minScale, maxScale == -1 ? MaxScaleLevel : maxScale);
                TilesToCreate = totalEstimates.Item1;
                string estimatedStorageText = string.Empty;
                // Zero tiles shows as a plain "0" with no unit. Otherwise the megabyte value is
                // shown unrounded: 12.5 shows as "12.5" with the megabyte unit, and values under 1
                // show as "<1". Unlike the rough path, there is no gigabyte or terabyte scaling.
                if (TilesToCreate == 0)
                    estimatedStorageText = "0";
                else
                {
                    double estimatedSizeMb = totalEstimates.Item2;
                    if (estimatedSizeMb < 1)
                        estimatedStorageText = "<1 " + Resources.SizeMByte;
                    else
                        estimatedStorageText = estimatedSizeMb + " " + Resources.SizeMByte;
                }
                EstimatedStorageText = estimatedStorageText;
            }
        }

        //check cache option when publish imageserver, not plublish feature server
        private void UpdateBuildCacheOption()
        {
            // Only elevation services that are not config-only are affected. When local caching is
            // disabled, a selected LocalBuildCache falls back to AutoBuildCache. The three
            // notifications are raised whether or not anything changed, so bindings for the option
            // and both local cache flags refresh.
            if (ElevationService && !ConfigOnly)
            {
                if (DisableLocalCache)
                {
                    if (CacheOption == CacheOption.LocalBuildCache)
                        CacheOption = CacheOption.AutoBuildCache;
                }

                NotifyPropertyChanged(() => CacheOption);
                NotifyPropertyChanged(() => DisableLocalCache);
                NotifyPropertyChanged(() => HasLocalCacheCapability);
            }
        }

        /// <summary>
        /// Finds the name of the ground elevation surface layer whose data source matches
        /// rasterData, ignoring letter case. The first match wins. It returns an empty string when
        /// there is no active map, no ground surface or no matching layer.
        /// </summary>
        private async Task<string> GetElevationLayerName(string rasterData)
        {
            string sLayerName = string.Empty;
            var map = SharingModule.MappingInternal.ActiveMapView?.Map;
            if (map == null)
                return string.Empty;

            // The map definition and the layer data connections are read on the queued task
            // thread, as the ArcGIS Pro map API requires.
            sLayerName = await QueuedTask.Run(() =>
            {
                ArcGIS.Core.CIM.CIMMap mapDef = map.GetDefinition();
                ElevationSurfaceLayer ground = map.FindElevationSurfaceLayer(mapDef.GroundElevationSurfaceLayer);
                if (ground == null)
                    return string.Empty;
                foreach (Layer layer in ground.Layers)
                {
                    // Layers whose connection is not a CIMStandardDataConnection are skipped.
                    var dataConnection = layer.GetDataConnection() as ArcGIS.Core.CIM.CIMStandardDataConnection;
                    if (dataConnection != null)
                    {
                        string stringLayerRaster = string.Empty;
                        // Raster sources are written as Dataset, then '|', then the workspace
                        // connection string. Other sources are written as a path: the connection
                        // string with "DATABASE=" removed, a backslash, then Dataset. For example,
                        // "DATABASE=X.gdb" with dataset "dem" becomes "X.gdb\dem", so rasterData
                        // must use the same layout to match.
                        if (dataConnection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.Raster)
                        {
                            stringLayerRaster = dataConnection.Dataset;
                            stringLayerRaster += "|";
                            stringLayerRaster += dataConnection.WorkspaceConnectionString;
                        }
                        else
                        {
                            stringLayerRaster = dataConnection.WorkspaceConnectionString.Replace("DATABASE=", "");
                            stringLayerRaster += "\\";
                            stringLayerRaster += dataConnection.Dataset;
                        }

                        if (stringLayerRaster.ToLower() == rasterData.ToLower())
                        {
                            return layer.Name;
                        }
                    }
                }
                return string.Empty;
            });

            return sLayerName;
        }

        //when overwrite service, return unsupported SOE list
        protected string GetUnsupportExtensions()
        {
            // Returns the InvalidSOEsInOverWrittenService staging value as text when overwriting a
            // dynamic map service. In every other case, including a null property, it returns an
            // empty string.
            if (!Overwrite || !DynamicMapService || DynamicManifest == null)
                return "";

                object value = DynamicManifest.GetProperty("InvalidSOEsInOverWrittenService", ePropertySet.ePropertySetStagingSettings, "");
            if (value != null)
                return value.ToString();

            return "";
        }

        protected bool IsOverwriteInstanceTypeChanged()
        {
            // True only when overwriting a dynamic map service whose
            // InstanceTypeChangeInOverWrittenService property reads "true" in any letter case.
            if (!Overwrite || !DynamicMapService || DynamicManifest == null)
                return false;

            object value = DynamicManifest.GetProperty("InstanceTypeChangeInOverWrittenService", ePropertySet.ePropertySetStagingSettings, "");
            if (value != null && value.ToString().ToLower() == "true")
                return true;

            return false;
        }

        /// <summary>
        /// Keeps the WFS namespace URI and prefix in step with the current Name and ServerFolder
        /// unless they were customised. For a feature service the values live in HostWFSProps and
        /// are updated only when the key already exists. For a dynamic map service they are written
        /// as WFSServerExtension properties in the manifest. Each update raises the matching
        /// property change.
        /// </summary>
        private void SyncWFSProperties()
        {
            if (FeatureService && FeatureManifest != null)
            {
                if (HostWFSProps.ContainsKey("appSchemaURI") && CustomizedHostWFSNamespace == false)
                { 
                    // The feature server onlineResource gets its service name segment replaced and
                    // is then pointed at the WFSServer endpoint. For example,
                    // ".../services/Old/FeatureServer/FeatureServer" with folder "F" and name
                    // "Roads" becomes ".../services/F_Roads/FeatureServer/WFSServer". If
                    // onlineResource is missing, appSchemaURI is set to null.
                    var endPointUrl = FeatureManifest.GetProperty("onlineResource", ePropertySet.ePropertySetProps, FeatureServerExtension)?.ToString();
                    endPointUrl = UpdateOGCNamespaceServiceName(endPointUrl);
                    var appSchemaUrl = endPointUrl?.Replace("FeatureServer/FeatureServer", "FeatureServer/WFSServer");
                    HostWFSProps["appSchemaURI"] = appSchemaUrl;
                    NotifyPropertyChanged(() => WFSNamespace);
                }

                //update title when first publish or if not customized change
                if (HostWFSProps.ContainsKey("appSchemaPrefix"))
                {
                    if (CustomizedHostWFSPrefix == false)
                    {
                        HostWFSProps["appSchemaPrefix"] = CreateValidPrefix(this.Name, this.ServerFolder);
                        NotifyPropertyChanged(() => WFSPrefix);
                    }
                }
            }
            else if (DynamicMapService && DynamicManifest != null)
            {
                string endPointUrl = null;
                var needUpdateURI = SharingUtilities.GetPropertyValue(DynamicManifest, WFSServerExtension, "customizedSchemaURI");
                // The customised flags are compared with the exact string "true", so any other
                // value lets the URI and prefix be regenerated.
                if (needUpdateURI != "true")
                {
                    // Unlike the feature service branch, the map service URI gets no WFSServer
                    // endpoint substitution; only its service name segment is replaced.
                    endPointUrl = SharingUtilities.GetPropertyValue(DynamicManifest, WFSServerExtension, "onlineResource");
                    endPointUrl = UpdateOGCNamespaceServiceName(endPointUrl);
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "appSchemaURI", endPointUrl);
                    NotifyPropertyChanged(() => WFSNamespace);
                }

                var needUpdateTitle = SharingUtilities.GetPropertyValue(DynamicManifest, WFSServerExtension, "customizedSchemaPrefix");
                if (needUpdateTitle != "true")
                {
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "appSchemaPrefix", CreateValidPrefix(this.Name, this.ServerFolder));
                    NotifyPropertyChanged(() => WFSPrefix);
                }
            }
        }

        /// <summary>
        /// Rejects a WFS prefix that equals a reserved namespace prefix, ignoring case, or that
        /// contains a space, ampersand, angle bracket, quote, apostrophe or colon. prefix must be
        /// non-null, because ToLower is called on it. On failure, errorMsg is set from a resource
        /// format and false is returned; on success, errorMsg is left untouched.
        /// </summary>
        private bool IsValidPrefixName(string prefix, ref string errorMsg)
        {
            var reservedWords = new List<string>() { "wfs", "ogc", "fes", "gml", "ows", "xs", "xsi", "gml32", "xlink", "xsi", "schemaLocation" };
            foreach (var r in reservedWords)
            {
                if (prefix.ToLower() == r.ToLower())
                {
                    errorMsg = string.Format(Resources.InvalidPrefixReservedName, prefix);
                    return false;
                }
            }

            // Every offending character is reported together, in the order of this array. For
            // example, "a b:c" lists " , :" (space, then colon).
            var reservedChar = new Char[] { ' ', '&', '<', '>', '"', '\'', ':' };
            string invalidList = string.Empty;
            foreach (var c in reservedChar)
            {
                if (prefix.Contains(c))
                {
                    if (invalidList.Length > 0)
                    {
                        invalidList += ", ";
                    }

                    invalidList += c;
                }
            }

            if (invalidList.Length > 0)
            {
                errorMsg = string.Format(Resources.InValidPrefixName, invalidList);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Joins folder and name with an underscore when a folder is given, trims the ends, then
        /// turns every remaining space into an underscore. For example, folder "My Folder" and name
        /// " Road Map " give "My_Folder__Road_Map". Other characters are kept as they are.
        /// </summary>
        private string CreateValidPrefix(string name, string folder = "")
        {
            var prefix = (string.IsNullOrEmpty(folder) ? name : $"{folder}_{name}").Trim().Replace(" ", "_");
            return prefix;
        }

        /// <summary>
        /// Sets the WFS prefix to name exactly as given, without CreateValidPrefix. Feature
        /// services store it in HostWFSProps, adding the key if it is absent. Dynamic map services
        /// write it to the manifest, and other service types are left alone.
        /// </summary>
        private void InitialPrefix(string name)
        {
            if (FeatureService)
            {
                if (HostWFSProps.ContainsKey("appSchemaPrefix"))
                {
                    HostWFSProps["appSchemaPrefix"] = name;
                }
                else
                {
                    HostWFSProps.Add("appSchemaPrefix", name);
                }
            }
            else
            {
                if (DynamicMapService && DynamicManifest != null)
                {
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "appSchemaPrefix", name);
                }
            }
        }

        /// <summary>
        /// Replaces the path segment just before the first "/FeatureServer/" (or, failing that,
        /// "/MapServer/") with the prefix from CreateValidPrefix. Null or empty URLs, and URLs
        /// without either marker, are returned unchanged.
        /// </summary>
        private string UpdateOGCNamespaceServiceName(string url)
        {
            string serviceName = string.Empty;
            if (string.IsNullOrEmpty(url))
                return url;
            if (url.Contains("/FeatureServer/"))
            {
                serviceName = url.Remove(url.IndexOf("/FeatureServer/"));
            }
            else if (url.Contains("/MapServer/"))
            {
                serviceName = url.Remove(url.IndexOf("/MapServer/"));
            }

            if (!string.IsNullOrEmpty(serviceName))
            {
                // Keeps only the last segment with its leading slash, so ".../services/Old"
                // becomes "/Old". The replace then swaps every "/Old/" in the URL for "/F_Roads/".
                serviceName = serviceName.Remove(0, serviceName.LastIndexOf("/"));
                var validPrefix = CreateValidPrefix(this.Name, this.ServerFolder);

                url = url.Replace(serviceName + "/", "/" + validPrefix + "/");
            }
            return url;
        }
        #endregion

        #region Tiling Scheme
        /// <summary>
        /// Removes the TilingSchemeCGCS2000 entry from the map, elevation, vector tile and web
        /// scene tiling scheme lists, skipping any list that is null. In the map list, the
        /// auto-suggest entry is also removed and appended again, so it ends up last. Its tooltip
        /// is chosen by the active map: the data tooltip when there is no map, the scene tooltip
        /// for a scene, and the map tooltip otherwise.
        /// </summary>
        private void ResetTilingSchemeList()
        {
            // remove CGCS2000 option
            if (_tilingSchemaList != null)
            {
                var first = _tilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000);
                if (first != null)
                    _tilingSchemaList.Remove(first);

                var second = _tilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest);
                if (second != null)
                { 
                    _tilingSchemaList.Remove(second);
                    
                    string autoToolTip = Resources.AutoSuggestTilingSchemeForMapTooltip;
                    if (_activeMap == null)
                        autoToolTip = Resources.AutoSuggestTilingSchemeForDataTooltip;
                    else if (_activeMap.IsScene)
                        autoToolTip = Resources.AutoSuggestTilingSchemeForSceneTooltip;
                    _tilingSchemaList.Add(new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeAutoSuggest,
                                                           Resources.AutoSuggestTilingScheme,
                                                           "",
                                                           autoToolTip,
                                                           TilingSchemaViewModel.TilingSchemeAutoSuggestAutoID));
                }
            }

            // The elevation, vector tile and web scene lists only lose their CGCS2000 entry;
            // auto-suggest is re-added only in the map list.
            if (_tilingSchemaListElevation != null)
            {
                var first = _tilingSchemaListElevation.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000);
                if (first != null)
                    _tilingSchemaListElevation.Remove(first);
            }

            if (_tilingSchemaListVectorTile != null)
            {
                var first = _tilingSchemaListVectorTile.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000);
                if (first != null)
                    _tilingSchemaListVectorTile.Remove(first);
            }

            if (_tilingSchemaListWebScene != null)
            {
                var first = (_tilingSchemaListWebScene.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000));
                if (first != null)
                    _tilingSchemaListWebScene.Remove(first);
            }
        }

        // support web scene tiling scheme
        // if the global scene default is CGCS2000, need spatial reference to be CGCS2000(wkid=4490)
        // if web map has a basemap, need the spatial reference matching the default tiling scheme
        // else accept WGS84(wkid=4326) or Web Mercator
        private bool IsGlobalSceneSupportedTilingSchemeSpatialReference(int wkid)
        {
            // With a CGCS2000 default, only wkid 4490 passes, whatever the basemap. With a
            // basemap, a WGS84 default needs 4326 and any other default needs 102100 or 3857;
            // without a basemap, all three pass. For example, 3857 fails when the default is WGS84
            // and a basemap is present, but passes when there is no basemap.
            if (IsGlobalSceneDefaultCGCS2000)
                return (wkid == 4490);

            if (DockPaneVM.CurrentMapHasBasemap)
                return (IsGlobalSceneDefaultWGS84 && wkid == 4326) || (!IsGlobalSceneDefaultWGS84 && ((wkid == 102100) || (wkid == 3857)));
            else
                return (wkid == 4326 || wkid == 102100 || wkid == 3857);
        }

        #endregion

        #region IndexPolygonLayerList
        /// <summary>
        /// For vector tile services, saves the active session to the draft at _manifestPath and
        /// then asks the sharing service, given the same path, for candidate index polygon layers.
        /// Each entry is expected as two ';'-separated parts passed to SelectionItemViewMode, and
        /// entries with any other count are skipped. The list is replaced with an empty one before
        /// parsing; if saving or the call throws first, the previous list remains. Any exception
        /// ends the work quietly, and the finally block always raises IndexPolygonLayerList
        /// changed.
        /// </summary>
        private async Task PopulateIndexPolygonLayerList()
        {
            if (!VectorTileService)
                return;

            await QueuedTask.Run(() =>
            {
                    try
                    {
                        SharingModule.GetActiveSharingSession().SaveAsSDDraft(_manifestPath);

                        var l = SharingModule.SharingService.GetIndexPolygonLayerList(ArcGIS.Desktop.Core.Project.Current.GetID(), _activeMap?.URI, _manifestPath);
                        _indexPolygonLayerList = new List<SelectionItemViewMode>();
                    if (l == null || l.Length < 1)
                        return;

                        foreach (var layer in l)
                        {
                            var items = layer.Split(';');
                            if (items.Length == 2) 
                            { 
                                _indexPolygonLayerList.Add(new SelectionItemViewMode(items[0], items[1]));
                            }
                        }
                    }
                    catch
                    {
                        return;
                    }
                    finally
                    {
                        NotifyPropertyChanged(() => IndexPolygonLayerList);
                    }
              }
            );
        }

        /// <summary>
        /// Checks IndexPolygonLocation through the sharing service and records the result in the
        /// vector tile manifest. Success hides the message and stores the full path. An invalid
        /// path or a failed validation shows the invalid-path message and, for vector tile
        /// services, clears the IndexPolygon staging property.
        /// </summary>
        private async Task ValidateIndexPolygonLocation()
        {
            if (IndexPolygonLocation == null)
                return;

            string fullPath = "";
            try
            {
                // ReferenceEquals compares object identity, so only the exact
                // _indexPolygonBrowseLocation instance is treated as a typed file path and
                // expanded with Path.GetFullPath.
                if (ReferenceEquals(IndexPolygonLocation, _indexPolygonBrowseLocation))
                {
                    //need to get full path if user types in a path to data
                    //full path needed by validation code, but avoid doing this to a url which seems to work as is.
                    fullPath = System.IO.Path.GetFullPath(IndexPolygonLocation.KeyValue);
                }
                else //it is a service url
                {
                    fullPath = IndexPolygonLocation.KeyValue;
                }
            }
            catch
            {
                // Path.GetFullPath throws for malformed paths. In that case the message is shown
                // and the manifest is left unchanged.
                ValidIndexPolygon = Visibility.Visible;
                InvalidIndexPolygonPathMessage = Resources.InvalidIndexPolygonPath;
                return;
            }
            
            bool isValid = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    SharingModule.GetActiveSharingSession().SaveAsSDDraft(_manifestPath);
                    isValid = SharingModule.SharingService.ValidateIndexPolygon(ArcGIS.Desktop.Core.Project.Current.GetID(), fullPath, _manifestPath);
                }
                catch
                {
                    // An exception while saving or validating leaves isValid false, so the invalid
                    // branch below also runs and clears the property.
                    ValidIndexPolygon = Visibility.Visible;
                    InvalidIndexPolygonPathMessage = Resources.InvalidIndexPolygonPath;

                } 
            });
            if (!isValid)
            {
                ValidIndexPolygon = Visibility.Visible;
                InvalidIndexPolygonPathMessage = Resources.InvalidIndexPolygonPath;
                //clean index polygon
                if (VectorTileService)
                {
                    VectorTileManifest.SetProperty("IndexPolygon", ePropertySet.ePropertySetStagingSettings, "");
                }
            }
            else
            {
                ValidIndexPolygon = Visibility.Collapsed;
                if (VectorTileService)
                {
                    VectorTileManifest.SetProperty("IndexPolygon", ePropertySet.ePropertySetStagingSettings, fullPath);
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds _validLayerList under _locks in the order of ActiveMap's flattened layer list.
        /// Layers that were already valid are kept, and layers whose URI appears in the
        /// '|'-separated DependantLayerList staging property are added. Previously valid layers no
        /// longer in the map are dropped. Scene services and a missing map, manifest or property
        /// leave the list untouched.
        /// </summary>
        private void InsertDependentLayersToList()
        {
            if (ActiveMap == null || SceneService)
                return;

            FacadeManifest manifest = GetCurrentManifest();
            if (manifest == null)
                return;

            var dependentLayers = manifest.GetProperty("DependantLayerList", ePropertySet.ePropertySetStagingSettings, "");
            if (dependentLayers == null)
                return;

            // An empty property splits into one empty entry, which matches no layer URI, so only
            // the already valid layers are kept.
            var list = dependentLayers.ToString().Split('|').ToList();
            if (list == null || list.Count == 0)
                return;

            lock (_locks)
            {
                //When generating overwrite manifest, GenerateManifest remove all the dependent items
                List<Layer> originalLayerList = _validLayerList.ToList();
                _validLayerList.Clear();

                foreach (var layer in ActiveMap.GetLayersAsFlattenedList())
                {
                    //insert the original valid items back
                    if (originalLayerList.Find(x => x.URI == layer.URI) != null)
                    {
                        _validLayerList.Add(layer);
                    }
                    else if (list.Find(x => x == layer.URI) != null)
                        _validLayerList.Add(layer);
                }
            }
        }

        /// <summary>
        /// Performs the same rebuild for _validTableList, using DependantTableList and
        /// ActiveMap.StandaloneTables. It is also skipped for hosted tile and vector tile services.
        /// </summary>
        private void InsertDependentTablesToList()
        {
            if (ActiveMap == null || SceneService || HostedTileService || VectorTileService)
                return;

            FacadeManifest manifest = GetCurrentManifest();
            if (manifest == null)
                return;

            var dependentTables = manifest.GetProperty("DependantTableList", ePropertySet.ePropertySetStagingSettings, "");
            if (dependentTables == null)
                return;

            var list = dependentTables.ToString().Split('|').ToList();
            if (list == null || list.Count == 0)
                return;

            lock (_locks)
            {
                //When generating overwrite manifest, GenerateManifest remove all the dependent items
                List<StandaloneTable> originalTableList = _validTableList.ToList();
                _validTableList.Clear();

                foreach (var table in ActiveMap.StandaloneTables)
                {
                    //insert the original valid items back
                    if (originalTableList.Find(x => x.URI == table.URI) != null)
                    {
                        _validTableList.Add(table);
                    }
                    else if (list.Find(x => x == table.URI) != null)
                    {
                        // Tables added only because they are dependent are also appended to
                        // _additionalFSItemList; nothing is removed from that list here.
                        _validTableList.Add(table);
                        _additionalFSItemList.Add(table);
                    }
                }
            }
        }

        private void UpdateCacheExtent()
        {
            // For dynamic map and image services, sets the initial cache levels' extent source to
            // the selected area-of-interest KeyValue when ExtentOption is AreaOfInterest, and to
            // an empty string otherwise. With no selection the value is null.
            if (!DynamicMapService && !ImageService)
                return;

            FacadeManifest manifest = GetCurrentManifest();
            if (manifest == null)
                return;

            GISClient.SVCManifest svcManifest = manifest.GetSVCManifest();
            if ((svcManifest == null) || svcManifest.InitCacheLevels == null)
                return;

            svcManifest.InitCacheLevels.ExtentsSourceFeatureClass = ExtentOption == ArcGIS.Desktop.Sharing.ExtentOption.AreaOfInterest ? AreaofInterestSelectedItem?.KeyValue : string.Empty;
        }

        /// <summary>
        /// Requests fresh static estimates for the draft at _manifestPath from the active sharing
        /// session. The service type is VectorTileServer for vector tiles, ImageServer for
        /// elevation or image services, and MapServer otherwise; isMapService is true for dynamic
        /// map and image services. A returned manifest replaces the current one and
        /// NotifyCachingEstimates then runs with default bounds, while a null result changes
        /// nothing. Being async void, it cannot be awaited, so callers return before the update
        /// lands.
        /// </summary>
        private async void UpdateStaticEstimates()
        {
            var session = SharingModule.GetActiveSharingSession();
            if (session == null)
                return;

            if (GetCurrentManifest() == null)
                return;

            var serviceType = ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.MapServer;
            if (VectorTileService)
                serviceType = ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.VectorTileServer;
            else if (ElevationService || ImageService)
                serviceType = ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.ImageServer;

            bool isMapService = false;
            if (DynamicMapService || ImageService)
                isMapService = true;

            var manifest = await session.UpdateStaticEstimates(_manifestPath,
                                _activeMap != null ? _activeMap.URI : string.Empty,
                                isMapService,
                                serviceType);

            if (manifest == null)
                return;

            UpdateCurrentManifest(manifest);
            NotifyCachingEstimates();

        }

        internal async Task InitConfigOnly()
        {
            // The steps run in order, each awaited before the next: global web scene default,
            // config-only layer items from _configServiceItemVM, federated server selection, then
            // the service configuration. Only a dynamic map service drawing with a new cache also
            // checks the server cache directory, loads the area-of-interest list and sets its
            // visibility. UpdateCDWLayerInfo runs last.
            await CheckTheGlobalWebSceneDefault(true);
            SetConfigOnlyLayerItems(_configServiceItemVM);
            await SetSelectedFederatedServer(true, false);
            await SetConfigService();

            if (DynamicMapService && (DrawServiceOption == DrawingOption.UseNewCache))
            {
                await CheckServerCacheDirectory();
                await GetAreaOfInterestList();
                InitConfigOnlyAOIVisibility();
            }

            UpdateCDWLayerInfo();
        }
    }
}
