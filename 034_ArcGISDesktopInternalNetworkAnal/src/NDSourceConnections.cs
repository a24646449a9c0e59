using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    /// <summary>
    /// This class represents a current list of network source connections.
    /// </summary>
    internal sealed class NDSourceConnections : PropertyChangedBase, IDisposable
    {
        #region Singleton
        private static NDSourceConnections _this;
        internal static NDSourceConnections Current
        {
            // Created lazily on first access with no locking, so the first call to Current is
            // expected from a single thread.
            get { return _this ?? (_this = new NDSourceConnections()); }
        }
        #endregion
        #region Constructor
        private NDSourceConnections()
        {
            // Guards against a second instance being built, even though the constructor is
            // private.
            if (_this != null)
                throw new InvalidOperationException(String.Format(Properties.Resources.Singleton_DuplicateInstanceError_Format_ClassNameArg, GetType().Name));
            _lockNDSourceConnectionsData = new object();
        }
        #endregion

        public void Dispose()
        { }

        #region Fields
        private readonly object _lockNDSourceConnectionsData;
        private List<NDSourceConnectionData> _defaultForEachMap;
        #endregion

        #region Properties
        private List<NDSourceConnectionData> DefaultForEachMap
        { get { return _defaultForEachMap ?? (_defaultForEachMap = new List<NDSourceConnectionData>()); } }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the default network source connection for the specified map.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="map">The map.</param>
        /// <returns></returns>
        internal NDSourceConnectionData GetDefault(Project project, Map map)
        {
            // A null project or map maps to -1, and the caller then gets the invalid default from
            // the factory rather than a lookup.
            var projectID = project?.GetID() ?? -1;
            var mapID = ((IInternalMap)map)?.ID ?? -1;
            //  Create an invalid one by default
            var retVal = NAStructFactory.NDSourceConnectionDataFactory(projectID, mapID);
            // The lookup and every change to the list share one lock, because callers may come
            // from several threads.
            lock (_lockNDSourceConnectionsData)
                if (projectID >= 0 && mapID >= 0)
                {
                    // The cast to a nullable type lets FirstOrDefault return null on no match,
                    // instead of a zeroed struct that would look like a real entry.
                    var result = DefaultForEachMap.Where(x => x.ProjectID == projectID && x.MapID == mapID).Cast<NDSourceConnectionData?>().FirstOrDefault();
                    if (result != null)
                        retVal = result.Value;
                }
            return retVal;
        }

        /// <summary>
        /// Sets the default network source connection for the specified map.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="map">The map.</param>
        /// <param name="value">The value to set as the default network source connection.</param>
        internal void SetDefault(Project project, Map map, NDSourceConnectionData value)
        {
            var projectID = project?.GetID() ?? -1;
            var mapID = ((IInternalMap)map)?.ID ?? -1;
            // Invalid IDs are silently ignored; nothing is stored and the native service is not
            // told.
            if (projectID < 0 || mapID < 0)
                return;
            lock (_lockNDSourceConnectionsData)
            {
                int i = DefaultForEachMap.FindIndex(ns => ns.ProjectID == projectID && ns.MapID == mapID);
                // A None value deletes this map's entry, so the list only holds maps that have a
                // real source.
                if (value.SourceType == (int)NDSourceType.None)
                {   //  Remove the default if None is passed in.
                    if (i < 0)
                        return;
                    DefaultForEachMap.RemoveAt(i);
                }
                else
                {//  Add/Replace otherwise
                    if (i < 0)
                        DefaultForEachMap.Add(value);
                    else
                        DefaultForEachMap[i] = value;
                }
                // The native service is told inside the lock, so its state is pushed in the same
                // order as the list changes. It is told even when None removes an entry; it is not
                // told when None is set with no entry present, because of the early return.
                NetworkAnalysisTransportationModule.Singleton.NativeService.SetCurrentDefaultNetworkDataSource(projectID, mapID, value.DataConnectionXML);
            }
        }

        /// <summary>
        /// Gets a string describing the transportation source connection.
        /// </summary>
        /// <param name="ndscm">The transportation source connection.</param>
        /// <returns>Descriptive string.</returns>
        internal static string Describe(NDSourceConnectionModel ndscm)
        {
            string str = string.Empty;
            // Services are shown by their GPUrl. Local sources are shown by name, with the parent
            // location when there is one. A source with no name is shown as an empty string.
            if (ndscm.UsesService)
                str = ndscm.GPUrl;
            else if (!string.IsNullOrEmpty(ndscm.Data.Name))
                str = string.IsNullOrEmpty(ndscm.Data.ParentLocation) ? ndscm.Data.Name : string.Format(Properties.Resources.NetworkCatalogPath_Description_Format_NameAndWorkspaceArgs, ndscm.Data.Name, ndscm.Data.ParentLocation);
            return str;
        }

        /// <summary>
        /// Gets the network source connection datas.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="map">The map.</param>
        /// <param name="searchLayers">if set to <c>true</c> [search layers].</param>
        /// <param name="searchServices">if set to <c>true</c> [search services].</param>
        /// <param name="searchProjectIndex">if set to <c>true</c> [search project index].</param>
        /// <returns>NDSourceConnectionDatas.</returns>
        internal static async Task<NDSourceConnectionDatasQueryResult> GetNDSourceConnectionDatasAsync(Project project, Map map, bool searchLayers = true, bool searchServices = true, bool searchProjectIndex = false)
        {
            //  Existing data
            var default_ndscd = NetworkAnalysisTransportationModule.NDSourceConnections.GetDefault(project, map);
            //  Transportation layers  (only if desired)
            IEnumerable<Layer> layers = searchLayers ? NetworkAnalysisTransportationModule.FindTransportationNetworkLayers(map) : new Layer[] { };
            var layerIDs = layers.Select(lyr => ((IInternalMapMember)lyr).ID).ToArray();
            //  Project Index
            var projectID = project?.GetID() ?? -1;
            var mapID = ((IInternalMap)map)?.ID ?? -1;
            var list_networkdataset_xmlConnections = new List<string>();
            var list_networkdataset_projectUrls = new List<string>();
            if (searchProjectIndex)
            {
                //  Notes: Since FGDB and Shapefiles can be added and removed without informing the NativeService,
                //  we must search the Project Index and its native catalog paths.
                var items = (await SearchIndexAsync(new string[] { "fgdb_network", "shapefile_network" })).Take(10).ToArray();
                //  For each, grab its DataConnectionXML
                foreach (var iiv in items)
                {
                    // Each lookup is awaited in turn. An item whose connection cannot be resolved
                    // is skipped, so the two lists stay the same length and paired by index.
                    var dataConnection = await GetDataConnectionFromItemInfoValueAsync(iiv);
                    if (!string.IsNullOrEmpty(dataConnection))
                    {
                        list_networkdataset_xmlConnections.Add(dataConnection);
                        list_networkdataset_projectUrls.Add(iiv.catalogPath);
                    }
                }
            }
            var zipped_networkdataset_xmlConnections = list_networkdataset_xmlConnections.ToArray();
            var zipped_networkdataset_projectUrls = list_networkdataset_projectUrls.ToArray();
            //  Search for all known network datasets and communicate with each one
            return await NetworkAnalysisTransportationModule.GetNDSourceConnectionDatasAsync(projectID, mapID, layerIDs, searchServices, default_ndscd, zipped_networkdataset_xmlConnections, zipped_networkdataset_projectUrls, Progressor.None);
        }

        /// <summary>
        /// Refreshes the default network source connection for the specified map.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="map">The map.</param>
        /// <returns>The new default network source connection.</returns>
        internal async Task<NDSourceConnectionData> RefreshDefaultAsync(Project project, Map map)
        {
            //  Searching for all project datasets and communicate with each one.
            var result = await GetNDSourceConnectionDatasAsync(project, map, searchProjectIndex: false);
            var np_ndscds = result.NDSCDs;
            var defaultIndex = result.DefaultIndex;

            var projectID = project?.GetID() ?? -1;
            var mapID = ((IInternalMap)map)?.ID ?? -1;
            //  Default to the first existing, with failsafe
            var retVal = NAStructFactory.NDSourceConnectionDataFactory(projectID, mapID);
            if (np_ndscds != null && np_ndscds.Any())
                retVal = defaultIndex >= 0 ? np_ndscds[defaultIndex] : np_ndscds.First();

            SetDefault(project, map, retVal);
            return retVal;
        }
        #endregion
        #region Search Utilities
        private static IArcGISSearch _arcgisSearch;
        private static IArcGISSearch ArcGISSearch
        { get { return _arcgisSearch ?? (_arcgisSearch = FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch); } }

        private static async System.Threading.Tasks.Task<IEnumerable<ItemInfoValue>> SearchIndexAsync(string[] searchNetworkTypeIDs)
        {
            var resultItems = new List<ItemInfoValue>();
            // With no open project there is nothing to search, so an empty list is returned.
            if (Project.Current == null)
                return resultItems;
            //  Search only the current project
            var searchOptions = ArcGISSearch.CreateSearchOptions();
            searchOptions.SearchTargetType = SearchTargetType.Catalog;
            searchOptions.SearchContainer = SearchContainer.CurrentProject;
            // Results arrive through the callback and are gathered into resultItems, which is
            // complete only after SearchAsync has been awaited.
            searchOptions.Callback = new SearchResultCallback((items) => {
                resultItems.AddRange(items);
            });
            int countNetworkTypes = searchNetworkTypeIDs.Length;
            if (countNetworkTypes <= 0)
                return resultItems;
            //  NOTE: The type: filter is a search expression, the same as typing type: in the search box.  The
            //  search expression is used to filter the search and get only the networks types we want--networks,
            //  features, or network datasets for example.
            var typeidFilter = string.Join(" OR ", searchNetworkTypeIDs);
            // With several type IDs, the OR list is put in parentheses so it acts as one term,
            // e.g. typeid: (fgdb_network OR shapefile_network).
            if (countNetworkTypes > 1)
                typeidFilter = $"({typeidFilter})";
            var searchString = !string.IsNullOrEmpty(typeidFilter) ? $"typeid: {typeidFilter}" : string.Empty;
            //  Perform Search
            if (ArcGISSearch == null)
                return resultItems;
            await ArcGISSearch.SearchAsync(searchString, searchOptions);
            return resultItems;
        }
        #endregion
        #region ItemInfoService Utilities
        private static IItemInfoService _itemInfoService;
        private static IItemInfoService ItemInfoService
        { get { return _itemInfoService ?? (_itemInfoService = ServiceManager.Find<IItemInfoService>()); } }

        public static Task<string> GetDataConnectionFromItemInfoValueAsync(ItemInfoValue iiv)
        {
            // The item info lookup runs on the queued task thread. Any exception becomes an empty
            // string, which callers treat as not found.
            return QueuedTask.Run(() =>
            {
                try
                {
                    var result = string.Empty;
                    var item = iiv;
                    // The item is copied into a local first, because the call takes it by ref and
                    // may change it.
                    ItemInfoService.GetDataConnectionFromItemInfo(ref item, ref result);
                    return result;
                }
                catch
                {
                    return string.Empty;
                }
            });
        }
        #endregion
    }
}
