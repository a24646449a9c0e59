/*
 * Supplies the local-search side of a search helper. It chooses which item-type filter list to
 * offer and turns the chosen type into a quoted query fragment, and both choices are keyed on the
 * type ID of the catalog view's current root. The constructor subscribes to the catalog view
 * model's navigation-completed event, and each navigation reloads TypesFilterItems through
 * LoadTypes, so the offered list follows the place being browsed. GetCurrentType reads
 * CurrentTypeFilter against the same context, and uses the parent's type ID while a search result
 * is the current root. Modified dates become Unix seconds and are written as a zero-padded range.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core.Search
{
    internal class SearchHelperLocal : SearchHelperBase
    {
        /// <summary>
        /// Type filter list currently offered; LoadTypes replaces it as a whole rather than editing
        /// it in place.
        /// </summary>
        private ObservableCollection<FilterItem> _typesFilterItems;
        /// <summary>
        /// May be null; a null view model makes LoadTypes and GetCurrentType use the top-level
        /// rules.
        /// </summary>
        private CatalogViewModel _catalogViewModel;

        public SearchHelperLocal(ArcGIS.Desktop.Internal.Core.IProjectWindowInternal window, CatalogViewModel catalogViewModel) : base(window)
        {
            _catalogViewModel = catalogViewModel;
            // Without a view model there is no navigation to follow, so only LoadFilters sets the
            // type list.
            if (_catalogViewModel != null)
            {
                _catalogViewModel.NavigateCompletedEvent += _catalogViewModel_NavigateCompletedEvent;
            }
        }

        /// <summary>
        /// Runs after each navigation so the type choices match the new current root; for example,
        /// moving into a geodatabase swaps in the database list.
        /// </summary>
        private void _catalogViewModel_NavigateCompletedEvent(object sender, EventArgs e)
        {
            TypesFilterItems = LoadTypes();
        }

        /// <summary>
        /// The setter goes through SetProperty with the property name, so views bound to the list
        /// are told when a navigation replaces it.
        /// </summary>
        public ObservableCollection<FilterItem> TypesFilterItems
        {
            get
            {
                return _typesFilterItems;
            }
            set
            {
                SetProperty(ref _typesFilterItems, value, nameof(TypesFilterItems));
            }
        }

        /// <summary>
        /// Base filters load first, then the context-dependent type list. The location filter is
        /// shown only if a network connection is reported available at the moment this runs;
        /// nothing here checks again later.
        /// </summary>
        protected override void LoadFilters()
        {
            base.LoadFilters();
            TypesFilterItems = LoadTypes();
            IsLocationFilterVisible = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Picks the XML filter resource for the current root's type ID. Project places and a
        /// missing view model share the general list, and folder connections and general folders
        /// share the folder list. A null view model makes the type ID null, so none of the string
        /// comparisons match and the null check is reached. Any other root, such as the raster
        /// functions place, gets an empty collection, which offers no type choices.
        /// </summary>
        protected override ObservableCollection<FilterItem> LoadTypes()
        {
            // Null-conditional access gives null when either the view model or its current root is
            // missing.
            string currentContextTypeId = _catalogViewModel?.CurrentRoot?.ItemTypeID;

            if (currentContextTypeId == "project_browse_place_project")
                return LoadXML(@"localTypesFilter");
            else if (currentContextTypeId == "FolderConnection" || currentContextTypeId == "folder_general")
                return LoadXML(@"localTypesFilterForFolders");
            else if (currentContextTypeId == "GDB")
                return LoadXML(@"localTypesFilterForDatabases");
            else if (currentContextTypeId == "Map")
                return LoadXML(@"localTypesFilterForMaps");
            else if (_catalogViewModel == null)
                return LoadXML(@"localTypesFilter");
            else
                return new ObservableCollection<FilterItem>();
        }

        /// <summary>
        /// Subtracts midnight at the start of 1970 and truncates to whole seconds; a time one day
        /// and 30 seconds after that gives 86400 + 30 = 86430.
        /// </summary>
        protected override long UnixTime(DateTime time)
        {
            return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        /// <summary>
        /// Writes both bounds zero-padded to ten digits, so 86430 and 172800 become [0000086430 TO
        /// 0000172800], and bounds below ten billion keep the same width.
        /// </summary>
        protected override string GetFormattedModifiedDateString(long time1Unix, long time2Unix)
        {
            return string.Format("[{0:D10} TO {1:D10}]", time1Unix, time2Unix);
        }

        /// <summary>
        /// Internal shortcut to the base overload that always passes false.
        /// </summary>
        internal string GetBBox()
        {
            return GetBBox(false);
        }

        /// <summary>
        /// Returns a query fragment for the selected type. It returns an empty string when nothing
        /// is selected, when the type key isn't a string or isn't listed for the context, or when
        /// the context matches none of the four groups. Phrases are double-quoted, and NOT removes
        /// a narrower type from a broader phrase; for example, allData yields "Data" NOT "Data
        /// Reviewer".
        /// </summary>
        public override string GetCurrentType()
        {
            var filter = string.Empty;

            if (CurrentTypeFilter == null)
            {
                return filter;
            }

            string currentContextTypeId;
            bool currentCapabilityRule;
            // When a search result is the current root, its parent's type ID is used, so results
            // found under a project keep the project's type filters.
            if(_catalogViewModel?.CurrentRoot is SearchResultItemVM)
            {
                currentContextTypeId = (_catalogViewModel?.CurrentRoot?.Parent as ItemBaseVM)?.ItemTypeID;
                // The top-level rules apply to a project place, or when there is no view model at
                // all.
                currentCapabilityRule = currentContextTypeId == "project_browse_place_project" || _catalogViewModel == null;
            }
            else
            {
                currentContextTypeId = _catalogViewModel?.CurrentRoot?.ItemTypeID;
                currentCapabilityRule = currentContextTypeId == "project_browse_place_project" || _catalogViewModel == null;
            }

            // Top Level
            if (currentCapabilityRule)
            {
                // The top-level list has the widest set of keys. Its NOT clauses drop Layer items
                // from map results, Tool items from toolbox results and Standalone Table items
                // from table results.
                switch (CurrentTypeFilter.Type as string)
                {
                    case "allmaps":
                        filter = @"""Map"" NOT ""Layer""";
                        break;
                    case "maps":
                        filter = @"""Pro Map"" NOT ""Layer""";
                        break;
                    case "scenes":
                        filter = @"""Pro Scene""";
                        break;
                    case "stereoMaps":
                        filter = @"""Stereo Map""";
                        break;
                    case "linkCharts":
                        filter = @"""Link Chart""";
                        break;
                    case "basemaps":
                        filter = @"""Basemap""";
                        break;
                    case "mapFiles":
                        filter = @"""Map File""";
                        break;
                    case "allLayers":
                        filter = @"""Layer""";
                        break;
                    case "mapAndSceneLayers":
                        filter = @"""Pro Map Layer""";
                        break;
                    case "standaloneTables":
                        filter = @"""Standalone Table""";
                        break;
                    case "layerFiles":
                        filter = @"""Layer File""";
                        break;
                    case "allData":
                        filter = @"""Data"" NOT ""Data Reviewer""";
                        break;
                    case "featureData":
                        filter = @"""Vector Data""";
                        break;
                    case "tables":
                        filter = @"""Table"" NOT ""Standalone Table""";
                        break;
                    case "rasterData":
                        filter = @"""Raster Data""";
                        break;
                    case "datasets":
                        filter = @"""Dataset"" NOT ""MosaicDatasetItem""";
                        break;
                    case "connectionsAndDatabases":
                        filter = @"""Connection""";
                        break;
                    case "folders":
                        filter = @"""Folder""";
                        break;
                    case "styles":
                        filter = @"""Style""";
                        break;
                    case "layouts":
                        filter = @"""Layout""";
                        break;
                    case "reports":
                        filter = @"""Report""";
                        break;
                    case "investigations":
                        filter = @"""Investigation""";
                        break;
                    case "analysis":
                        filter = @"""Analysis""";
                        break;
                    case "tools":
                        filter = @"""Tool""";
                        break;
                    case "toolBoxes":
                        filter = @"""Toolbox"" NOT ""Tool""";
                        break;
                    case "tasks":
                        filter = @"""Task Item""";
                        break;
                    case "locators":
                        filter = @"""Geocoding""";
                        break;
                    case "notebooks":
                        filter = @"""Notebook""";
                        break;
                    case "spatialAnalystModels":
                        filter = @"""Spatial Analyst Model""";
                        break;
                    case "deepLearning":
                        filter = @"""Deep Learning""";
                        break;
                    case "otherFiles":
                        filter = @"""Other Pro File""";
                        break;
                    default:
                        break;
                }
            }

            // Folder
            else if (currentContextTypeId == "FolderConnection" || currentContextTypeId == "folder_general")
            {
                // The folder list uses a subset of the top-level keys. Here allmaps has no Layer
                // exclusion and datasets has no MosaicDatasetItem exclusion, unlike the top-level
                // branch.
                switch (CurrentTypeFilter.Type as string)
                {
                    case "allmaps":
                        filter = @"""Map""";
                        break;
                    case "allLayers":
                        filter = @"""Layer""";
                        break;
                    case "allData":
                        filter = @"""Data"" NOT ""Data Reviewer""";
                        break;
                    case "featureData":
                        filter = @"""Vector Data""";
                        break;
                    case "tables":
                        filter = @"""Table"" NOT ""Standalone Table""";
                        break;
                    case "rasterData":
                        filter = @"""Raster Data""";
                        break;
                    case "datasets":
                        filter = @"""Dataset""";
                        break;
                    case "connectionsAndDatabases":
                        filter = @"""Connection""";
                        break;
                    case "folders":
                        filter = @"""Folder""";
                        break;
                    case "styles":
                        filter = @"""Style""";
                        break;
                    case "layouts":
                        filter = @"""Layout""";
                        break;
                    case "reports":
                        filter = @"""Report""";
                        break;
                    case "analysis":
                        filter = @"""Analysis""";
                        break;
                    case "tools":
                        filter = @"""Tool""";
                        break;
                    case "toolBoxes":
                        filter = @"""Toolbox"" NOT ""Tool""";
                        break;
                    case "tasks":
                        filter = @"""Task Item""";
                        break;
                    case "locators":
                        filter = @"""Geocoding""";
                        break;
                    case "notebooks":
                        filter = @"""Notebook""";
                        break;
                    case "spatialAnalystModels":
                        filter = @"""Spatial Analyst Model""";
                        break;
                    case "deepLearning":
                        filter = @"""Deep Learning""";
                        break;
                    case "otherFiles":
                        filter = @"""Other Pro File""";
                        break;
                    default:
                        break;
                }
            }

            // GDB
            else if (currentContextTypeId == "GDB")
            {
                // The geodatabase list has its own keys. Most entries join the Geodatabase and
                // Database forms of a type with OR inside parentheses so they act as one term, and
                // the connection entries join a database kind with Connection by AND. A key that
                // appears only in the other lists yields an empty string here.
                switch (CurrentTypeFilter.Type as string)
                {
                    case "featureClasses":
                        filter = @"(""Geodatabase Feature Class"" OR ""Database Feature Class"")";
                        break;
                    case "tables":
                        filter = @"(""Geodatabase Table"" OR ""Database Table"")";
                        break;
                    case "vectorDatasets":
                        filter = @"(""Vector"" AND ""Dataset"" AND (""Geodatabase"" OR ""Database""))";
                        break;
                    case "featureDatasets":
                        filter = @"""Geodatabase Feature Dataset""";
                        break;
                    case "catalogDatasets":
                        filter = @"""Geodatabase Catalog Dataset""";
                        break;
                    case "networkDatasets":
                        filter = @"""Geodatabase Network Dataset""";
                        break;
                    case "parcelDatasets":
                        // Leaves out the CybeRix parcel fabric, which has its own key,
                        // parcelFabricsForCybeRix.
                        filter = @"""Geodatabase Parcel Fabric"" NOT ""CybeRix""";
                        break;
                    case "utilityNetworks":
                        filter = @"""Geodatabase Utility Network""";
                        break;
                    case "trajectoryDatasets":
                        filter = @"""Geodatabase Trajectory Dataset""";
                        break;
                    case "traceNetworks":
                        filter = @"""Geodatabase Trace Network""";
                        break;
                    case "terrains":
                        filter = @"""Geodatabase Terrain""";
                        break;
                    case "geometricNetworks":
                        filter = @"""Geodatabase Geometric Network""";
                        break;
                    case "topologies":
                        filter = @"""Geodatabase Topology""";
                        break;
                    case "parcelFabricsForCybeRix":
                        filter = @"""Geodatabase Parcel Fabric CybeRix""";
                        break;
                    case "allRasterDatasets":
                        filter = @"((""Raster"" OR ""Oriented Imagery Dataset"") AND (""Geodatabase"" OR ""Database""))";
                        break;
                    case "rasterDatasets":
                        filter = @"(""Geodatabase Raster Dataset"" OR ""Database Raster Dataset"")";
                        break;
                    case "mosaicDatasets":
                        filter = @"""Geodatabase Mosaic Dataset""";
                        break;
                    case "orientedImageryDatasets":
                        filter = @"""Geodatabase Oriented Imagery Dataset""";
                        break;
                    case "databases":
                        // Covers local database connections; Enterprise and OLE connections are
                        // excluded here and fall under allDatabaseConnections instead.
                        filter = @"((""Geodatabase"" OR ""Database"") AND ""Connection"" NOT ""Enterprise"" NOT ""OLE"")";
                        break;
                    case "fileGeodatabases":
                        filter = @"(""File Geodatabase"" AND ""Connection"")";
                        break;
                    case "mobileGeodatabases":
                        filter = @"(""Mobile Geodatabase"" AND ""Connection"")";
                        break;
                    case "sqliteDatabasesAndGeoPackages":
                        filter = @"(""SQLite Database"" AND ""Connection"")";
                        break;
                    case "allDatabaseConnections":
                        filter = @"((""Enterprise"" OR ""OLE"" OR ""NoSQL"") AND ""Connection"")";
                        break;
                    case "enterpriseConnections":
                        filter = @"""Enterprise Database Connection""";
                        break;
                    case "databaseConnections":
                        filter = @"(""NoSQL Database"" AND ""Connection"")";
                        break;
                    case "oleDbConnections":
                        filter = @"(""OLE Database"" AND ""Connection"")";
                        break;
                    default:
                        break;
                }
            }

            // Map
            else if (currentContextTypeId == "Map")
            {
                // The map list covers maps and the layers and tables they hold. Keys are matched
                // exactly, case included, so this branch answers allMaps and layers, while the
                // top-level branch uses allmaps and allLayers.
                switch (CurrentTypeFilter.Type as string)
                {
                    case "allMaps":
                        filter = @"""Map"" NOT ""Layer""";
                        break;
                    case "maps":
                        filter = @"""Pro Map"" NOT ""Layer""";
                        break;
                    case "scenes":
                        filter = @"""Pro Scene""";
                        break;
                    case "stereoMaps":
                        filter = @"""Stereo Map""";
                        break;
                    case "basemaps":
                        filter = @"""Basemap""";
                        break;
                    case "linkCharts":
                        filter = @"""Link Chart""";
                        break;
                    case "layers":
                        filter = @"""Layer""";
                        break;
                    case "mapAndSceneLayers":
                        filter = @"""Pro Map Layer""";
                        break;
                    case "standaloneTables":
                        filter = @"""Standalone Table""";
                        break;
                    default:
                        break;
                }
            }

            // Still empty when no case matched or no context group applied.
            return filter;
        }

    }
}
