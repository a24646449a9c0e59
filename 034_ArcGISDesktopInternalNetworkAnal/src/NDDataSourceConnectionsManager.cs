/*
 * Keeps, per project-and-map pair, a cached array of network data source connection records and an
 * optional map-level default, plus one system default loaded from the backstage default path. The
 * singleton from Current subscribes to backstage option changes and reloads the system default
 * when the default-path flag is set. Setting that default pushes its connection XML to the native
 * service, and map overrides are reported to native the same way. Query methods combine the map
 * override, the system default and valid network layers, ask the module for candidate records and
 * pick an active one. Static helpers compare records, match search items by connection XML, and
 * add, merge or remove associated layer IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.Data;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    /// <summary>
    /// Manages NAServer network data sources state within each active project.
    /// </summary>
    internal sealed class NDDataSourceConnectionsManager : PropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call, so the event unsubscription runs once even if both
        /// Dispose and the finalizer run.
        /// </summary>
        private bool _disposed = false;

        #region Constructor and Singleton

        // single instance of this class
        private static NDDataSourceConnectionsManager _this = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        private NDDataSourceConnectionsManager()
        {
            // Only one instance may exist: constructing again after Current has stored the first
            // instance throws, naming the class. Current assigns _this only after this constructor
            // returns.
            if (_this != null)
                throw new InvalidOperationException(String.Format(LocalResources.CommandsRes.Singleton_DuplicateInstanceErrorFormat1ArgClassName, GetType().Name));

            // Each dictionary has its own lock object, so work on the cached arrays and on the map
            // defaults doesn't block each other.
            _dscdArrayLock = new object();
            _dscdArrayByProjectIDandMapIDPairs = new Dictionary<(int projectID, int mapID), NDDataSourceConnectionData[]>();

            _dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairsLock = new object();
            _dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairs = new Dictionary<(int projectID, int mapID), NDDataSourceConnectionData>();

            // Goes through the property setter; with null the native service is not called.
            SystemDefaultNDVD = null;

            // The subscription lasts until Dispose; the handler reloads the system default when
            // the backstage default path changes.
            BackStageOptionsEvent.Subscribe(OnBackStageOptionsEventHandler, false);
        }

        /// <summary>
        /// Finalizer. This is a failsafe in case the client does not call Dispose() directly or indirectly (e.g. via using{}).
        /// </summary>
        ~NDDataSourceConnectionsManager()
        {
            // Do not re-create Dispose clean-up code here. 
            Dispose(disposing: false);

            // Calling Dispose(disposing: false) is optimal in terms of
            // maintainability and readability. See Dispose(bool disposing)
            // for optional behavior in this case.
        }

        /// <summary>
        /// Runs the shared clean-up, then stops the finalizer from repeating it.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }

        private void Dispose(bool disposing)
        {
            // The flag turns a repeat call, from user code or the finalizer, into a no-op.
            if (!_disposed)
            {
                _disposed = true;

                // dispose of any managed objects
                BackStageOptionsEvent.Unsubscribe(OnBackStageOptionsEventHandler);

                // Only the explicit Dispose path suppresses finalization; when called from the
                // finalizer there is nothing left to suppress.
                if (disposing)
                    GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Creates the single instance lazily on first access and returns that same instance
        /// afterwards.
        /// </summary>
        internal static NDDataSourceConnectionsManager Current
        {
            get
            {
                // We set this pointer to the one single instance of this class, or the first instance which was created.
                return _this ?? (_this = new NDDataSourceConnectionsManager());
            }
        }

        #endregion Constructor and Singleton

        #region Data

        /// <summary>
        /// Guards _dscdArrayByProjectIDandMapIDPairs; every read and write of that dictionary takes
        /// this lock.
        /// </summary>
        private readonly object _dscdArrayLock;
        /// <summary>
        /// Cached record arrays keyed by (project ID, map ID); arrays are copied on the way in by
        /// SetNetworkConnectionDataArray and on the way out by FindDSCDs.
        /// </summary>
        private readonly Dictionary<(int projectID, int mapID), NDDataSourceConnectionData[]> _dscdArrayByProjectIDandMapIDPairs;

        /// <summary>
        /// Guards the map-default dictionary below.
        /// </summary>
        private readonly object _dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairsLock;
        /// <summary>
        /// Per-map default record set by UpdateOverrideDefaultNetworkDataSourceData;
        /// QueryCachedDefaultNewAnalysisNetworkDataSourceData checks it before the system default.
        /// </summary>
        private Dictionary<(int projectID, int mapID), NDDataSourceConnectionData> _dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairs;

        /// <summary>
        /// System-wide fallback validated from the backstage default path; null until loaded, or
        /// when loading returns null.
        /// </summary>
        private NDDatasetValidationData? _systemDefaultNDVD;

        /// <summary>
        /// Setting a non-null value also sends its connection XML to the native service as the
        /// fallback default, keeping the native side in step with this cached value.
        /// </summary>
        internal NDDatasetValidationData? SystemDefaultNDVD
        {
            get => _systemDefaultNDVD;
            private set
            {
                _systemDefaultNDVD = value;
                // A null assignment clears the managed value but leaves the native fallback as it
                // was.
                if (value is not null)
                {
                    string xml = value.Value.NetworkConnectionData.DataConnectionXml;
                    // Push this down to native
                    NetworkAnalysisTransportationModule.Singleton.NativeService
                        .UpdateNativeFallbackNewAnalysisNetworkDataSourceConnectionXml(xml);
                }
            }
        }

        #region Utility Data

        /// <summary>
        /// Filled on the first successful lookup by the ArcGISSearch property.
        /// </summary>
        private static IArcGISSearch _interfaceArcGISSearch;
        /// <summary>
        /// Filled on first use by the ItemInfoService property.
        /// </summary>
        private static IItemInfoService _itemInfoService;

        #endregion Utility Data

        #endregion Data


        #region System NAServer Default new analysis network data source management

        /// <summary>
        /// Flags is a bit mask; only the default network data source path bit triggers a reload.
        /// The validation data for the expanded path then replaces SystemDefaultNDVD, which also
        /// pushes it to native.
        /// </summary>
        private async void OnBackStageOptionsEventHandler(BackStageOptionsEventArgs eargs)
        {
            if ((eargs.Flags & (int)BackStageEventArgFlags.DefaultNetworkDataSourcePathChanged)
                == (int)BackStageEventArgFlags.DefaultNetworkDataSourcePathChanged)
            {
                var ndvd = await NetworkAnalysisTransportationModule.GetNetworkDatasetValidationDataFromNetworkDataSourcePathAsync(
                    BackStageOptionsArchiveManager.ExpandedDefaultNewAnalysisNetworkDataSourcePath,
                    ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);

                SystemDefaultNDVD = ndvd;
            }
        }

        #endregion System NAServer Default new analysis network data source management

        /// <summary>
        /// Searches the list of given NDSCDs and returns the first one that matches <paramref name="nullable_iiv"/>.
        /// </summary>
        internal async Task<NDDataSourceConnectionData> FindMatchingDSCD(
            ArcGIS.Desktop.Core.Project project,
            Map map,
            ESRI.ArcGIS.ItemIndex.ItemInfoValue? nullable_iiv)
        {
            // Returned whenever no match can be made: no item, an unsupported type ID, no cached
            // records, no equivalent XML, or an exception.
            var defaultResult = NAStructFactory.NDDataSourceConnectionDataFactory();
            if (!nullable_iiv.HasValue)
                return defaultResult;
            var iiv = nullable_iiv.Value;

            // Get the type of data source from the search item info value. This defines
            // the kind of NDSCD that we're looking for.
            string typeID = iiv.typeID;
            NDDataSourceType dataSourceTypeEnumValue = NDDataSourceType.Undefined;
            // Only these three item type IDs are handled: the first two map to Geodatabase, the
            // third to Enterprise. Any other type ID returns the default at once.
            if (typeID == "fgdb_network" ||
                typeID == "network_general")
                dataSourceTypeEnumValue = NDDataSourceType.Geodatabase;
            else if (typeID == "egdb_network")
                dataSourceTypeEnumValue = NDDataSourceType.Enterprise;
            else
                return defaultResult;

            // Query for the list of network data source connection data in use by the given project and map.
            NDDataSourceConnectionData[] searchNDSCDs = nullable_iiv.HasValue ? FindDSCDs(project, map) : Array.Empty<NDDataSourceConnectionData>();
            // FindDSCDs returns null when an ID is invalid or nothing is cached, so null and empty
            // both mean there is nothing to search.
            if ((searchNDSCDs?.Length ?? 0) == 0)
                return defaultResult;

            // Find the NDSCD having the same type that matches the search item info value.
            return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                // The item's connection XML is read on the queued thread and compared with each
                // cached record using the type chosen above. Local comparisons therefore ignore
                // differing encrypted passwords, and the first equivalent record wins.
                try
                {
                    string iiv_xml = String.Empty;
                    ItemInfoService.GetDataConnectionFromItemInfo(ref iiv, ref iiv_xml);
                    foreach (var dscd in searchNDSCDs)
                        if (AreEquivalentDataConnectionXmls(dataSourceTypeEnumValue, iiv_xml, dscd.DataConnectionXml))
                            return dscd;
                    return defaultResult;
                }
                catch
                {
                    // Any failure from the item info service or the comparison yields the default
                    // record instead of an exception.
                    return defaultResult;
                }
            });
        }

        /// <summary>
        /// Looks up the cached array for the pair. A missing project or map gives ID -1 and so
        /// null, as does an absent entry. A stored array comes back as a new array, so callers
        /// changing it don't alter the cache.
        /// </summary>
        internal NDDataSourceConnectionData[] FindDSCDs(ArcGIS.Desktop.Core.Project project, Map map)
        {
            int projectID = project?.GetID() ?? -1;
            int mapID = (map as IInternalMap)?.ID ?? -1;
            NDDataSourceConnectionData[] dscds = null;
            if (projectID >= 0 && mapID >= 0)
            {
                lock (_dscdArrayLock)
                {
                    if (_dscdArrayByProjectIDandMapIDPairs.TryGetValue((projectID, mapID), out var value))
                        dscds = value?.ToArray();
                }
            }
            return dscds;
        }

        /// <summary>
        /// Replaces the cached array for the pair with a copy of dscds, or removes the entry when
        /// dscds is null. A missing project or map (ID -1) is ignored.
        /// </summary>
        internal void SetNetworkConnectionDataArray(ArcGIS.Desktop.Core.Project project, Map map, NDDataSourceConnectionData[] dscds)
        {
            int projectID = project?.GetID() ?? -1;
            int mapID = (map as IInternalMap)?.ID ?? -1;
            if (projectID < 0 || mapID < 0)
                return;

            lock (_dscdArrayLock)
            {
                var key = (projectID, mapID);
                if (dscds == null)
                {
                    // Specifying null here clears any matching item from the dictionary
                    _dscdArrayByProjectIDandMapIDPairs.Remove(key);
                }
                else
                {
                    _dscdArrayByProjectIDandMapIDPairs[key] = dscds.ToArray();
                }
            }
        }

        /// <summary>
        /// Resolves the default record in a fixed priority. A defined per-map override gives
        /// MapDefaultLocation; otherwise a defined system default gives SystemDefaultLocation;
        /// otherwise a factory-default record is returned with None. For example, with no map entry
        /// and a loaded Geodatabase system default, the result is that record with
        /// SystemDefaultLocation.
        /// </summary>
        internal (NDDataSourceConnectionData, NDDataSourceMatchType) QueryCachedDefaultNewAnalysisNetworkDataSourceData(
            ArcGIS.Desktop.Core.Project project,
            Map map)
        {
            var matchType = NDDataSourceMatchType.None;

            int projectID = project?.GetID() ?? -1;
            int mapID = (map as IInternalMap)?.ID ?? -1;

            var dscd = NAStructFactory.NDDataSourceConnectionDataFactory();

            if (projectID >= 0 && mapID >= 0)
            {
                lock (_dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairsLock)
                {
                    var mapKey = (projectID, mapID);
                    if (_dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairs.TryGetValue(mapKey, out var mapValue) &&
                        IsDefined(mapValue))
                    {
                        dscd = mapValue;
                        matchType = NDDataSourceMatchType.MapDefaultLocation;
                    }
                }
            }

            // Also reached when an ID is -1, so the system default still applies without a valid
            // project or map.
            if (matchType == NDDataSourceMatchType.None)
            {
                var systemDefaultDSCD = SystemDefaultNDVD.HasValue
                    ? SystemDefaultNDVD.Value.NetworkConnectionData
                    : NAStructFactory.NDDataSourceConnectionDataFactory();
                if (IsDefined((NDDataSourceType)systemDefaultDSCD.DataSourceType))
                {
                    dscd = systemDefaultDSCD;
                    matchType = NDDataSourceMatchType.SystemDefaultLocation;
                }
            }

            return (dscd, matchType);
        }

        /// <summary>
        /// Stores or clears the per-map override and then reports the result to the native cache
        /// for the same pair, including when the entry was removed.
        /// </summary>
        internal void UpdateOverrideDefaultNetworkDataSourceData(ArcGIS.Desktop.Core.Project project, Map map, NDDataSourceConnectionData dscd)
        {
            try
            {
                int projectID = project?.GetID() ?? -1;
                int mapID = (map as IInternalMap)?.ID ?? -1;
                if (projectID < 0 || mapID < 0)
                    return;

                lock (_dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairsLock)
                {
                    var key = (projectID, mapID);
                    // A DataSourceType of 0 means clear; any other value is stored as given.
                    if (dscd.DataSourceType == 0)
                    {
                        // Specifying an unset data source type here clears any matching item from the dictionary
                        _dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairs.Remove(key);
                    }
                    else
                    {
                        _dscdDefaultNewAnalysisNetworkDataSourceByProjectIDandMapIDPairs[key] = dscd;
                    }

                    // Native receives a service's PortalUrl, a defined local source's connection
                    // XML, or an empty string for anything else.
                    var isService = IsService(dscd);
                    var dscd_path = isService ? dscd.PortalUrl : IsDefined(dscd) ? dscd.DataConnectionXml : string.Empty;
                    NetworkAnalysisTransportationModule.Singleton.NativeService
                        .UpdateNativeCachedDefaultNewAnalysisNetworkDataSourceData(projectID, mapID, isService, dscd_path);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so callers get no sign that the update
                // failed.
                NAStringExtensions.SafeLogError(nameof(UpdateOverrideDefaultNetworkDataSourceData), e);
            }
        }


        /// <summary>
        /// Takes the map from the first network layer in layers and keeps only network layers of
        /// that same map. It then queries the module with no context layer (-1) and without
        /// searching services, returning only the record array of the result.
        /// </summary>
        internal static async Task<NDDataSourceConnectionData[]> GetDSCDsAsync(ArcGIS.Desktop.Core.Project project, ArcGIS.Desktop.Mapping.Layer[] layers)
        {
            var projectID = project?.GetID() ?? -1;
            var map = layers?.FirstOrDefault(lyr => lyr.IsNetworkLayer())?.Map;
            var mapID = (map as Map as IInternalMap)?.ID ?? -1;

            layers = layers?.Where(lyr => ((MapMember)lyr)?.Map == map && lyr.IsNetworkLayer())?.ToArray();
            // A null input stays null through the filter, so it becomes empty and the query runs
            // with no layer IDs.
            if (layers == null)
                layers = Array.Empty<ArcGIS.Desktop.Mapping.Layer>();
            int[] layerIDs = layers.Select(lyr => (lyr as IInternalMapMember).ID).ToArray();

            var defaultMatchType = NDDataSourceMatchType.None;
            var defaultNDSCD = NAStructFactory.NDDataSourceConnectionDataFactory();

            return (await NetworkAnalysisTransportationModule.GetNDDataSourceConnectionDatasAsync(
                projectID, mapID, -1, layerIDs, searchServices: false,
                defaultMatchType, defaultNDSCD, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None)).NDSCDs;
        }


        /// <summary>
        /// Same module query as GetDSCDsAsync but driven by a map. The system default is loaded
        /// first if absent, and the cached default and its match type are passed along. The caller
        /// chooses the context layer, whether valid network layers are included and whether
        /// services are searched; the full query result is returned.
        /// </summary>
        internal static async Task<Utility.NDDataSourceConnectionDatasQueryResult> GetDSCDsExAsync(ArcGIS.Desktop.Core.Project project, Map map, int contextLayerID = -1, bool searchLayers = true, bool searchServices = true)
        {
            // Since the network locator panel is not always seeded with the current state of the task as its parameter values update,
            //  we can't rely on the query parameters passed to this handler. We need to manually query the current state of the
            //  task's parameters here to get up to date values.
            // Determine the data source to pass before submitting the suggest call on the UI thread and which context layers to consider.
            if (!NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.SystemDefaultNDVD.HasValue)
            {
                // Only calls made while no system default exists pay for validating the backstage
                // path.
                var np = BackStageOptionsArchiveManager.ExpandedDefaultNewAnalysisNetworkDataSourcePath;
                NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.SystemDefaultNDVD =
                    await NetworkAnalysisTransportationModule.GetNetworkDatasetValidationDataFromNetworkDataSourcePathAsync(
                        np, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
            }
            var (defaultNDSCD, defaultMatchType) =
                NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.QueryCachedDefaultNewAnalysisNetworkDataSourceData(project, map);
            // With searchLayers false no layer IDs are sent.
            var GPToolContextLayers = searchLayers ? map.GetNetworkLayers(onlyValidNetworkLayers: true) : Array.Empty<ArcGIS.Desktop.Mapping.Layer>();
            int[] layerIDs = GPToolContextLayers.Select(lyr => (lyr as IInternalMapMember).ID).ToArray();
            int projectID = project?.GetID() ?? -1;
            int mapID = (map as IInternalMap)?.ID ?? -1;
            return await NetworkAnalysisTransportationModule.GetNDDataSourceConnectionDatasAsync(
                projectID, mapID, contextLayerID, layerIDs, searchServices,
                defaultMatchType, defaultNDSCD, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
        }

        /// <summary>
        /// Query the active NDSCD.
        /// </summary>
        internal static async Task<(NDDataSourceConnectionData, NDDataSourceMatchType)>
            QueryActiveNetworkDataSourceAsync(ArcGIS.Desktop.Core.Project project, Map map, bool resetOverride = false,
                int contextLayerID = -1)
        {
            // Reset the state if requested.
            if (resetOverride)
            {
                // The fresh record is handed to UpdateOverrideDefaultNetworkDataSourceData, which
                // stores it or removes the map entry depending on its DataSourceType, and informs
                // native either way.
                var dscdNone = NAStructFactory.NDDataSourceConnectionDataFactory();
                NetworkAnalysisTransportationModule.NetworkConnectionDataContainer
                    .UpdateOverrideDefaultNetworkDataSourceData(project, map, dscdNone);
            }

            // Since the network locator panel is not always seeded with the current state of the task as its parameter values update,
            //  we can't rely on the query parameters passed to this handler. We need to manually query the current state of the
            //  task's parameters here to get up to date values.
            // Determine the data source to pass before submitting the suggest call on the UI thread and which context layers to consider.
            if (!NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.SystemDefaultNDVD.HasValue)
            {
                // Same lazy load of the system default as in GetDSCDsExAsync.
                var np = BackStageOptionsArchiveManager.ExpandedDefaultNewAnalysisNetworkDataSourcePath;
                var ndvd = await NetworkAnalysisTransportationModule.GetNetworkDatasetValidationDataFromNetworkDataSourcePathAsync(
                    np, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
                NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.SystemDefaultNDVD = ndvd;
            }

            int projectID = project?.GetID() ?? -1;
            int mapID = (map as IInternalMap)?.ID ?? -1;
            var (defaultNDSCD, defaultMatchType) =
                NetworkAnalysisTransportationModule.NetworkConnectionDataContainer
                    .QueryCachedDefaultNewAnalysisNetworkDataSourceData(project, map);
            var GPToolContextLayers = map.GetNetworkLayers(onlyValidNetworkLayers: true);
            int[] layerIDs = GPToolContextLayers.Select(lyr => (lyr as IInternalMapMember).ID).ToArray();
            var queryResult = await NetworkAnalysisTransportationModule.GetNDDataSourceConnectionDatasAsync(
                projectID, mapID, contextLayerID, layerIDs, searchServices: true,
                defaultMatchType, defaultNDSCD, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
            // DefaultIndex marks which returned record the module chose as default. It is used
            // only when the index is 0 or more, the match type is not None, and the record passes
            // SupportsGPNDSourceParameterUsage; otherwise a factory-default record with None is
            // returned.
            var i = queryResult.DefaultIndex;
            if ((i >= 0) && queryResult.MatchType != NDDataSourceMatchType.None)
            {
                var ndscd = queryResult.NDSCDs[i];
                if (SupportsGPNDSourceParameterUsage(ndscd))
                    return (ndscd, queryResult.MatchType);
            }

            return (NAStructFactory.NDDataSourceConnectionDataFactory(), NDDataSourceMatchType.None);
        }


        #region Item Info Service for using the AGS deprecated search APIs

        /// <summary>
        /// Finds the search module by its ID and caches it; while the lookup yields null it is
        /// retried on every access.
        /// </summary>
        private static IArcGISSearch ArcGISSearch => _interfaceArcGISSearch ??
            (_interfaceArcGISSearch = FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch);

        /// <summary>
        /// Runs one search for items of a given type ID; for example "fgdb_network" builds the
        /// query "typeid: fgdb_network". Result batches delivered to the callback are appended to
        /// the list, which is returned once the search completes. A blank type ID or a missing
        /// search module gives an empty list.
        /// </summary>
        internal static async Task<IEnumerable<ItemInfoValue>> SearchIndexAsync(string searchTypeID)
        {
            var resultItems = new List<ItemInfoValue>();
            if (String.IsNullOrWhiteSpace(searchTypeID))
                return resultItems;

            if (ArcGISSearch is null)
                return resultItems;

            ISearchOptions options = ArcGISSearch.CreateSearchOptions();
            options.SearchTargetType = SearchTargetType.Ready;
            options.SearchContainer = SearchContainer.All;
            options.Callback = results => resultItems.AddRange(results.Items);
            string searchString = "typeid: " + searchTypeID;
            await ArcGISSearch.SearchAsync(searchString, options);
            return resultItems;
        }


        /// <summary>
        /// Splits source into consecutive new arrays of size items, with the remainder in the last
        /// one. For example, 5 items with size 2 give ceil(5/2) = 3 chunks: items [0,1], [2,3] and
        /// [4].
        /// </summary>
        public static IEnumerable<T[]> Partition<T>(T[] source, int size)
        {
            for (int i = 0; i < Math.Ceiling(source.Length / (double)size); i++)
                yield return source.Skip(size * i).Take(size).ToArray();
        }

        /// <summary>
        /// Resolved from the service manager on first use and cached.
        /// </summary>
        private static IItemInfoService ItemInfoService => _itemInfoService ??
            (_itemInfoService = ServiceManager.Find<IItemInfoService>());

        /// <summary>
        /// On the queued thread, converts each item to its connection XML and pairs it with the
        /// item's catalog path, skipping items whose XML comes back blank. Any exception discards
        /// the pairs collected so far and returns an empty array.
        /// </summary>
        public static Task<Tuple<string, string>[]>
            GetDataConnectionAndCatalogPathPairsFromItemInfoValuesAsync(ItemInfoValue[] iivs)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                try
                {
                    var strPairs = new List<Tuple<string, string>>();
                    foreach (var iiv in iivs)
                    {
                        string dataConnectionXml = string.Empty;
                        // A foreach variable can't be passed by ref, so a local copy is passed.
                        var v = iiv;
                        ItemInfoService.GetDataConnectionFromItemInfo(ref v, ref dataConnectionXml);
                        if (!String.IsNullOrWhiteSpace(dataConnectionXml))
                            strPairs.Add(Tuple.Create(dataConnectionXml, iiv.catalogPath));
                    }
                    return strPairs.ToArray();
                }
                catch
                {
                    return Array.Empty<Tuple<string, string>>();
                }
            });
        }

        /// <summary>
        /// Returns the item's connection XML from the item info service, read on the queued thread,
        /// or an empty string if the call throws.
        /// </summary>
        public static Task<string> GetDataConnectionFromItemInfoValueAsync(ItemInfoValue iiv)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                try
                {
                    string dataConnectionXml = string.Empty;
                    ItemInfoService.GetDataConnectionFromItemInfo(ref iiv, ref dataConnectionXml);
                    return dataConnectionXml;
                }
                catch
                {
                    return string.Empty;
                }
            });
        }
        #endregion Item Info Service for using the AGS deprecated search APIs


        /// <summary>
        /// Returns the first record, in array order, whose associated layer IDs overlap the network
        /// layers tied to the map selection, but only if that record covers every one of those
        /// layers. For example, with selected layers {1,2}, a record with {1,2,3} is returned. If
        /// the first overlapping record has only {1}, the search stops and the factory default
        /// comes back; no overlap at all also gives the default.
        /// </summary>
        internal static NDDataSourceConnectionData QueryNetworkConnectionDataAssociatedWithSelectedLayers(
            ArcGIS.Desktop.Core.Project project,
            Map map,
            NDDataSourceConnectionData[] dscds)
        {
            var ndscd = NAStructFactory.NDDataSourceConnectionDataFactory();

            var targetNetworkLayers = map.GetNetworkLayersAssociatedWithSelection(true);
            var targetLayerIDs = new HashSet<int>(targetNetworkLayers.Select(lyr => (lyr as IInternalMapMember).ID));

            foreach (var dscd in dscds)
            {
                var associatedLayerIDs = new HashSet<int>(dscd.AssociatedLayerIDs ?? Array.Empty<int>());
                var intersection = targetLayerIDs.Intersect(associatedLayerIDs);
                if (intersection.Any())
                {
                    if (!targetLayerIDs.SetEquals(intersection))
                        break;
                    ndscd = dscd;
                    break;
                }
            }
            return ndscd;
        }

        /// <summary>
        /// Adds layerID to the record's associated layer IDs and returns true, or returns false if
        /// it is already there. The array is rebuilt from a set, so duplicates in the old array
        /// collapse and their order need not be kept.
        /// </summary>
        internal static bool AddAssociatedLayerID(int layerID, ref NDDataSourceConnectionData dscd)
        {
            var associatedLayerIDs = new HashSet<int>(dscd.AssociatedLayerIDs ?? Array.Empty<int>());

            if (associatedLayerIDs.Contains(layerID))
                return false;

            if (!associatedLayerIDs.Add(layerID))
                return false;

            dscd.AssociatedLayerIDs = associatedLayerIDs.ToArray();
            return true;
        }

        /// <summary>
        /// Merges new records into existing ones. A new record equivalent to an existing one yields
        /// that existing record with the union of both ID sets; new records without a match are
        /// kept as given, and existing records never matched are kept too. Output order is
        /// unmatched new, then merged, then untouched existing. For example, new [A{1}, C{5}] and
        /// existing [A'{2}, B{3}], with A equivalent to A', give [C{5}, A'{2,1}, B{3}].
        /// </summary>
        internal static NDDataSourceConnectionData[] MergeAssociatedLayerIDs(
            NDDataSourceConnectionData[] dscdsNew,
            NDDataSourceConnectionData[] dscdsExisting)
        {
            var updatedDscds = new List<NDDataSourceConnectionData>();
            var dscdsExistingMatched = new HashSet<int>();
            var newUnmatchedDscds = new List<NDDataSourceConnectionData>();

            foreach (var dscd in dscdsNew)
            {
                var matchingDSCD = NAStructFactory.NDDataSourceConnectionDataFactory();
                // Only the first equivalent existing record is used; its index is recorded so the
                // final loop doesn't append it a second time.
                int i = FindMatchingDataSource(dscd, dscdsExisting);
                if (i >= 0)
                {
                    dscdsExistingMatched.Add(i);

                    var idsNew = new HashSet<int>(dscd.AssociatedLayerIDs ?? Array.Empty<int>());
                    matchingDSCD = dscdsExisting[i];
                    var idsExisting = new HashSet<int>(matchingDSCD.AssociatedLayerIDs ?? Array.Empty<int>());

                    if (idsNew.SetEquals(idsExisting))
                    {
                        updatedDscds.Add(matchingDSCD);
                    }
                    else
                    {
                        var ids = idsExisting.Union(idsNew).ToArray();
                        matchingDSCD.AssociatedLayerIDs = ids;
                        updatedDscds.Add(matchingDSCD);
                    }
                }
                else
                {
                    newUnmatchedDscds.Add(dscd);
                }
            }

            var updatedAndNewDscds = new List<NDDataSourceConnectionData>(newUnmatchedDscds);
            updatedAndNewDscds.AddRange(updatedDscds); // order doesn't matter since GP priorities are pre-assigned for the data sources.

            // When dscdsExisting is null, comparing i with a null length is false, so the loop is
            // skipped.
            for (int i = 0; i < dscdsExisting?.Length; i++)
            {
                // Add back any data sources that still exist that were unmatched.
                if (dscdsExistingMatched.Contains(i))
                    continue;
                updatedAndNewDscds.Add(dscdsExisting[i]);
            }
            return updatedAndNewDscds.ToArray();
        }

        /// <summary>
        /// Removes the given layer IDs from every record. A record left with no IDs goes to
        /// dscdsRemoved, one that keeps some goes to the updated list with the rest, and one
        /// holding none of them passes through. For example, removing {3} from [A{3}, B{3,4}, C{5}]
        /// gives updated [B{4}, C{5}], removed [A], and returns true.
        /// </summary>
        internal static bool RemoveAssociatedLayerIDs(
            int[] removedLayerIDs,
            NDDataSourceConnectionData[] dscdsOld,
            out NDDataSourceConnectionData[] dscdsUpdatedOrPreserved,
            out NDDataSourceConnectionData[] dscdsRemoved)
        {
            // If there are no layer IDs to remove, then there is nothing to do.
            dscdsUpdatedOrPreserved = dscdsOld;
            dscdsRemoved = Array.Empty<NDDataSourceConnectionData>();
            // With no IDs to remove, the outputs stay dscdsOld and an empty array, and false is
            // returned.
            if (removedLayerIDs == null || removedLayerIDs.Length == 0)
                return false;

            var updatedDscds = new List<NDDataSourceConnectionData>();
            var removedDscds = new List<NDDataSourceConnectionData>();
            var foundAnyMatches = false;
            var removedLayerIDsSet = new HashSet<int>(removedLayerIDs);

            foreach (var dscd in dscdsOld)
            {
                var idsOld = new HashSet<int>(dscd.AssociatedLayerIDs ?? Array.Empty<int>());
                var commonLayerIDs = new HashSet<int>(removedLayerIDsSet.Intersect(idsOld));

                if (commonLayerIDs.Count != 0)
                {
                    foundAnyMatches = true;
                    var dscdNew = dscd;
                    if (commonLayerIDs.SetEquals(idsOld))
                    {
                        removedDscds.Add(dscdNew);
                    }
                    else
                    {
                        dscdNew.AssociatedLayerIDs = idsOld.Except(removedLayerIDsSet).ToArray();
                        updatedDscds.Add(dscdNew);
                    }
                }
                else
                {
                    updatedDscds.Add(dscd);
                }
            }

            // Outputs are replaced only when some record lost a layer ID; otherwise
            // dscdsUpdatedOrPreserved still refers to dscdsOld.
            if (foundAnyMatches)
            {
                dscdsUpdatedOrPreserved = updatedDscds.ToArray();
                dscdsRemoved = removedDscds.ToArray();
            }

            return foundAnyMatches;
        }

        /// <summary>
        /// Removes layerID from the record's associated IDs and returns true, or returns false if
        /// it is absent; as in AddAssociatedLayerID, the array is rebuilt from a set.
        /// </summary>
        internal static bool RemoveAssociatedLayerID(int layerID, ref NDDataSourceConnectionData dscd)
        {
            var associatedLayerIDs = new HashSet<int>(dscd.AssociatedLayerIDs ?? Array.Empty<int>());

            if (!associatedLayerIDs.Contains(layerID))
                return false;

            if (!associatedLayerIDs.Remove(layerID))
                return false;

            dscd.AssociatedLayerIDs = associatedLayerIDs.ToArray();
            return true;
        }


        /// <summary>
        /// A record is usable as a GP network source parameter only if its type is defined and it
        /// has either the location field for its kind or a source layer ID of 0 or more. The
        /// location field is LocationPath for non-services and PortalUrl for services. For example,
        /// a Portal record with an empty PortalUrl but SourceLayerID 2 passes, while a Geodatabase
        /// record with a blank LocationPath and SourceLayerID -1 fails.
        /// </summary>
        internal static bool SupportsGPNDSourceParameterUsage(NDDataSourceConnectionData dscd)
        {
            // Verify the NDSCD is of valid type.
            if (!IsDefined(dscd))
                return false;

            var isService = IsService(dscd);

            bool hasCorrectLocationPathForDatasourceType = ((!isService && !string.IsNullOrWhiteSpace(dscd.LocationPath)) ||
                (isService && !string.IsNullOrWhiteSpace(dscd.PortalUrl)));

            // When sourceLayerID is -1, then it is not specified in the NDSCD.
            var HasSourceLayerIDSpecified = dscd.SourceLayerID >= 0;

            // Verify the NDSCD has either a portal url or path matching its type, or a specified source layer.
            return (hasCorrectLocationPathForDatasourceType || HasSourceLayerIDSpecified);
        }

        /// <summary>
        /// Returns the index of the first record equivalent to dscdSearch, or -1 for a null array
        /// or when none matches.
        /// </summary>
        internal static int FindMatchingDataSource(NDDataSourceConnectionData dscdSearch, NDDataSourceConnectionData[] dscdsCompare)
        {
            if (dscdsCompare == null)
                return -1;
            for (int i = 0; i < dscdsCompare.Length; i++)
                if (AreEquivalent(dscdSearch, dscdsCompare[i]))
                    return i;
            return -1;
        }

        /// <summary>
        /// Returns the index of the first record listing associatedLayerID among its associated
        /// layer IDs, or -1.
        /// </summary>
        internal static int FindDataSourceHavingAssociatedLayerID(int associatedLayerID, NDDataSourceConnectionData[] dscds)
        {
            if (dscds == null)
                return -1;
            for (int i = 0; i < dscds.Length; i++)
            {
                var associatedLayerIDs = new HashSet<int>(dscds[i].AssociatedLayerIDs ?? Array.Empty<int>());
                if (associatedLayerIDs.Contains(associatedLayerID))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Only None and Undefined count as undefined; every other type value is defined.
        /// </summary>
        internal static bool IsDefined(NDDataSourceType dataSourceType)
        {
            if (dataSourceType == NDDataSourceType.None ||
                dataSourceType == NDDataSourceType.Undefined)
                return false;
            return true;
        }

        internal static bool IsDefined(NDDataSourceConnectionData dscd) => IsDefined((NDDataSourceType)dscd.DataSourceType);

        /// <summary>
        /// AGOL and Portal are the service types; AreEquivalent compares these by PortalUrl.
        /// </summary>
        internal static bool IsService(NDDataSourceType dataSourceType)
        {
            if (dataSourceType == NDDataSourceType.AGOL ||
                dataSourceType == NDDataSourceType.Portal)
                return true;
            return false;
        }

        internal static bool IsService(NDDataSourceConnectionData dscd) => IsService((NDDataSourceType)dscd.DataSourceType);

        /// <summary>
        /// Geodatabase and Enterprise are the local types.
        /// </summary>
        internal static bool IsLocal(NDDataSourceType dataSourceType)
        {
            if (dataSourceType == NDDataSourceType.Geodatabase ||
                dataSourceType == NDDataSourceType.Enterprise)
                return true;
            return false;
        }

        internal static bool IsLocal(NDDataSourceConnectionData dscd) => IsLocal((NDDataSourceType)dscd.DataSourceType);


        /// <summary>
        /// Records are equivalent when their types match and then, for services, their PortalUrls
        /// are equal (case-sensitive); two undefined records of the same type always match. For
        /// other defined types, a differing partial path rules out a match, and otherwise the
        /// connection XMLs decide.
        /// </summary>
        internal static bool AreEquivalent(NDDataSourceConnectionData dscda, NDDataSourceConnectionData dscdb)
        {
            // Return false on a data source type mismatch.
            if (dscda.DataSourceType != dscdb.DataSourceType)
                return false;

            var dataSourceType = (NDDataSourceType)dscda.DataSourceType;
            if (!IsDefined(dataSourceType))
                return true; // Types are equal because they're both None or Undefined.
            if (IsService(dataSourceType))
            {
                // type is AGOL or Portal, so PortalUrl is what differentiates, not specific local paths.
                return dscda.PortalUrl == dscdb.PortalUrl;
            }
            bool dscda_isValid = !string.IsNullOrWhiteSpace(dscda.LocationPath);
            bool dscdb_isValid = !string.IsNullOrWhiteSpace(dscdb.LocationPath);
            if (dscda_isValid && dscdb_isValid)
            {
                // Compared only when both LocationPaths and both partial paths are non-blank,
                // ignoring case. If either side is blank, the path decides nothing and only the
                // XML check below applies.
                var pathComponentA = Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.QueryPartialPathFromStart(dscda.LocationPath, 2); // start counting from the 2nd component
                var pathComponentB = Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.QueryPartialPathFromStart(dscdb.LocationPath, 2);
                bool paths_validA = !string.IsNullOrWhiteSpace(pathComponentA);
                bool paths_validB = !string.IsNullOrWhiteSpace(pathComponentB);
                if (paths_validA && paths_validB && !string.Equals(pathComponentA, pathComponentB, StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            return AreEquivalentDataConnectionXmls(dataSourceType, dscda.DataConnectionXml, dscdb.DataConnectionXml);
        }

        /// <summary>
        /// Compares connection XMLs for one type. Undefined types always match; one blank and one
        /// non-blank never match; two blanks match; services need identical strings. Other XMLs
        /// match if identical, or if they differ only by encrypted password entries.
        /// </summary>
        internal static bool AreEquivalentDataConnectionXmls(NDDataSourceType dataSourceType, string xmla, string xmlb)
        {
            var isDefined = IsDefined(dataSourceType);
            var isService = IsService(dataSourceType);
            if (!isDefined)
                return true; // xmla and xmlb are both invalid/None
            bool xmla_isValid = !string.IsNullOrWhiteSpace(xmla);
            bool xmlb_isValid = !string.IsNullOrWhiteSpace(xmlb);
            if (xmla_isValid != xmlb_isValid)
                return false;
            if (!xmla_isValid)
                return true; // xmla and xmlb are both invalid/None/empty strings

            if (isService)
                return xmla == xmlb;
            if (xmla == xmlb)
                return true;

            // Local connections that differ only by their encrypted passwords are considered equivalent.
            string[] passwordKeys = { "ENCRYPTED_PASSWORD_UTF8=", "ENCRYPTED_PASSWORD=" };
            string[] strippedXmls = { xmla, xmlb };
            bool[] hadPasswords = { false, false };
            // For each key, the first occurrence is cut out together with its value up to and
            // including the next semicolon. For example, "A;ENCRYPTED_PASSWORD=x;B" and
            // "A;ENCRYPTED_PASSWORD=y;B" both become "A;B". The plain key can't match inside the
            // UTF8 key, because the character after PASSWORD differs.
            for (int n = 0; n < strippedXmls.Length; n++)
            {
                foreach (var key in passwordKeys)
                {
                    int start = strippedXmls[n].IndexOf(key);
                    int end = start >= 0 ? strippedXmls[n].IndexOf(';', start + key.Length) : -1;
                    if (start >= 0 && end > start)
                    {
                        hadPasswords[n] = true;
                        strippedXmls[n] = strippedXmls[n].Remove(start, end - start + 1);
                    }
                }
            }

            // The stripped forms count only when both XMLs had a password entry. If neither had
            // one, the strings were already found to differ above. If only one had one, they
            // differ in more than a password.
            if (hadPasswords[0] != hadPasswords[1] || !hadPasswords[0])
                return false;
            return strippedXmls[0] == strippedXmls[1];
        }
    }
}
