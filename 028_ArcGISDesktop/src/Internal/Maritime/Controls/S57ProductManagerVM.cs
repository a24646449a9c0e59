/*
 * Keeps a list of product data sources, one for each distinct geodatabase connection behind the
 * S-57 or dual-fuel layers and tables of the active map, and exposes tree commands that act on the
 * selected source. Map events (active view changed, layers or tables added or removed) all lead to
 * LoadProductsDataSourceFromCurrentMapAsync. That method adds a source for each new connection and
 * drops sources that no longer have a layer; a default selection is then applied. When the S-57
 * export geoprocessing tool completes, OnGPToolExecuted finds the matching source, rebuilds that
 * product's nodes and restores the selected product. It also stores the tool's parameter values in
 * a static holder that Export reads to prefill the next tool dialog. The collection is changed on
 * the QueuedTask thread under _collectionLock, and the read-only view registers that same lock for
 * binding synchronization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;

using ArcGIS.Desktop.Internal.Maritime.Resources;


using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.IO;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using System.ComponentModel;
using System.Windows.Threading;
using maritime = ArcGIS.Desktop.Internal.Maritime.Resources;
using System.Collections;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core;
using Microsoft.Win32;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Events;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Dock pane view model that creates and owns its product data source view models; a source
    /// that leaves the map is disposed here before it is removed from the collection.
    /// </summary>
    internal class S57ProductManagerVM : DockPane
    {
        private RelayCommand _refreshTreeCmd;
        private bool _hasNISSelection;


        /// <summary>
        /// Writable backing list, changed only inside lock(_collectionLock); bindings see it only
        /// through the read-only wrapper.
        /// </summary>
        private ObservableCollection<S57ProductsDataSourceVM> _productsDataSourceCollection;
        /// <summary>
        /// Wraps the list above rather than copying it, so every add or remove shows through
        /// immediately.
        /// </summary>
        private ReadOnlyObservableCollection<S57ProductsDataSourceVM> _productsDataSourceCollectionRO;
        /// <summary>
        /// Backing field for the selected source; it is written only from inside the QueuedTask
        /// that the property setter schedules.
        /// </summary>
        private S57ProductsDataSourceVM _selectedProductsSource = null;
        private string _selectedNIS = "";
        private bool _showProgressBar = false;
        /// <summary>
        /// Each command field stays null until its property is first read, then the same
        /// RelayCommand is returned on every later read.
        /// </summary>
        private RelayCommand _newSeriesCmd;
        private RelayCommand _showProductFootprintCmd;
        private RelayCommand _exportCmd;
        private RelayCommand _publishCmd;
        private RelayCommand _cutProductsCmd;
        private RelayCommand _pasteProductCmd;
        private RelayCommand _renameSeriesCmd;
        private RelayCommand _deleteSeriesCmd;
        private RelayCommand _rejectExportCmd;
        /// <summary>
        /// Static holder for the export tool's parameter values, so the values last used by a
        /// completed non-sample export survive for the life of the process and are shared by every
        /// instance of this view model.
        /// </summary>
        private static class ExporterGPParameters
        {
            /// <summary>
            /// Property names match the tool's parameter names, in the order OnGPToolExecuted
            /// checks; Export takes the workspace path and product name from the node, not from
            /// in_source_gdb and product.
            /// </summary>
            public static string in_source_gdb { get; set; }
            public static string product { get; set; }
            public static string export_type { get; set; }
            /// <summary>
            /// Evaluated once, when the static class is first used, so the default is the home
            /// folder of the project open at that moment, or null if no project is open.
            /// </summary>
            public static string out_location { get; set; } = Project.Current?.HomeFolderPath;
            public static string in_product_config { get; set; }
            public static string clip_data_option { get; set; }
            public static string sample_export { get; set; }
            public static string out_file { get; set; }
            public static string in_scamin_file { get; set; }
            public static string in_feature_catalogue { get; set; }
        }
        /// <summary>
        /// Lock shared by the code that adds and removes sources and by WPF collection
        /// synchronization, so bindings can enumerate the collection while QueuedTask threads
        /// change it.
        /// </summary>
        private object _collectionLock = new object();
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        /// <summary>
        /// The collection must exist before the first refresh, because the load adds sources to it.
        /// </summary>
        internal S57ProductManagerVM()
        {
            _productsDataSourceCollection = new ObservableCollection<S57ProductsDataSourceVM>();
            _productsDataSourceCollectionRO = new ReadOnlyObservableCollection<S57ProductsDataSourceVM>(_productsDataSourceCollection);

            // Not awaited, so the constructor returns while the first map scan is still running on
            // the QueuedTask thread.
            RefreshProductsSourceSelection();
            ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
            ArcGIS.Desktop.Mapping.Events.LayersAddedEvent.Subscribe(OnLayersAdded, false);
            ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
            ArcGIS.Desktop.Mapping.Events.StandaloneTablesAddedEvent.Subscribe(OnTablesAdded, false);
            ArcGIS.Desktop.Mapping.Events.StandaloneTablesRemovedEvent.Subscribe(OnTablesRemoved, false);
            ArcGIS.Desktop.Framework.Events.ApplicationClosingEvent.Subscribe(OnApplicationClosing, false);
            ArcGIS.Desktop.Core.Events.GPExecuteToolEvent.Subscribe(OnGPToolExecuted, false);

        }

        /// <summary>
        /// Runs for every geoprocessing tool, not only the exporter. It returns at tool start and
        /// on failure or cancel, so only finished, successful runs go further.
        /// </summary>
        private async void OnGPToolExecuted(ArcGIS.Desktop.Core.Events.GPExecuteToolEventArgs arg)
        {
            if(arg.IsStarting)
            {
                return;
            }
            if(arg.GPResult.IsFailed || arg.GPResult.IsCanceled)
            {   
                return;
            }
            
            // The tool path is read from the project's geoprocessing history entry whose ID
            // matches this event's ID.
            var destGPItemContainer = Project.Current.GetProjectItemContainer("GPHistory");
            // If the container is not a history enumerable or no entry matches, GPToolPath is null
            // and only the parameter-name check below can accept the tool.
            string GPToolPath = (destGPItemContainer as IEnumerable<ArcGIS.Desktop.Core.Geoprocessing.IGPHistoryItem>)?.FirstOrDefault(x => ((ArcGIS.Desktop.Core.Item)x).ID == arg.ID)?.ToolPath;
            bool isSupportedTool = false;
            if (GPToolPath == "maritime.ExportGeodatabaseToS57")
            {
                isSupportedTool = true;
            }
            // Each parameter tuple is used as Item1 = parameter name and Item3 = value text.
            var parameters = arg.GPResult.Parameters.ToList();

            // Fallback recognition: at least ten parameters whose first ten names appear in
            // exactly this order, which is the same order Export builds its value list in.
            if (!isSupportedTool && parameters.Count >= 10 && 
                parameters[0].Item1 == "in_source_gdb" &&
                parameters[1].Item1 == "product" && 
                parameters[2].Item1 == "export_type" &&
                parameters[3].Item1 == "out_location" && 
                parameters[4].Item1 == "in_product_config" && 
                parameters[5].Item1 == "clip_data_option" &&
                parameters[6].Item1 == "sample_export" && 
                parameters[7].Item1 == "out_file" && 
                parameters[8].Item1 == "in_scamin_file" && 
                parameters[9].Item1 == "in_feature_catalogue")
            {
                isSupportedTool = true;
            }

            if (!isSupportedTool)
            {
                return;
            }

            // A sample export returns before both the tree refresh and the saving of defaults, so
            // the next export dialog keeps the values from the last non-sample run.
            if (parameters[6].Item3 == "SAMPLE_EXPORT")
            {
                return;
            }

            // The first parameter value is the source workspace path, compared as an exact string
            // against each source's WorkspaceLocalPath.
            var targetWkspPath = parameters[0].Item3;
            var modifiedDataSource = ProductsDataSourceCollection
                .Where(x => x.WorkspaceLocalPath == targetWkspPath)
                .FirstOrDefault();

            // If no path matches, the workspace is opened from the path and its handle compared
            // instead; for an extension other than the three below, handle stays 0 and the lookup
            // compares against 0.
            if (modifiedDataSource == null)
            {
                // The datasource may not be associated to any layer, so look at all products datasources
                nint handle = 0;
                await QueuedTask.Run(() =>
                {
                    // Path.GetExtension keeps the leading dot, and ToLower lets ".GDB" match
                    // ".gdb".
                    var ext1 = Path.GetExtension(targetWkspPath).ToLower();
                    if (ext1 == ".gdb")
                    {
                        // A .gdb path is a file geodatabase folder, .sde a connection file, and
                        // .geodatabase a mobile geodatabase; each needs its own connection type.
                        var cp = new FileGeodatabaseConnectionPath(new Uri(targetWkspPath));
                        // Only the numeric handle leaves the block; the workspace object is
                        // disposed as soon as it has been read.
                        using (var workspace = new ArcGIS.Core.Data.Geodatabase(cp))
                        {
                            handle = workspace.Handle;
                        }
                    }
                    else if (ext1 == ".sde")
                    {
                        var cp = new DatabaseConnectionFile(new Uri(targetWkspPath));
                        using (var workspace = new ArcGIS.Core.Data.Geodatabase(cp))
                        {
                            handle = workspace.Handle;
                        }
                    }
                    else if (ext1 == ".geodatabase")
                    {
                        var cp = new MobileGeodatabaseConnectionPath(new Uri(targetWkspPath));
                        using (var workspace = new ArcGIS.Core.Data.Geodatabase(cp))
                        {
                            handle = workspace.Handle;
                        }
                    }
                });
                // This comparison runs after the await, back on the handler's calling context,
                // reading the read-only view.
                modifiedDataSource = ProductsDataSourceCollection
                    .Where(x => x.Handle == handle)
                    .FirstOrDefault();
            }

            if (modifiedDataSource != null)
            {
                // Dispatcher.Invoke returns once the inner QueuedTask has been started, which is
                // not awaited, so the defaults below are saved before the tree refresh finishes.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    QueuedTask.Run(() =>
                    {
                        // -1 means nothing to restore; only a product that was selected in the
                        // displayed source is restored afterwards.
                        long selectedOID = -1;

                        // Reference comparison: the selection is restored only when the refreshed
                        // source is the one the pane is showing.
                        if (modifiedDataSource == SelectedProductsDataSource)
                        {
                            // If the datasource is being displayed then save off any currently
                            // selected export item OID
                            var firstItem = SelectedProductsDataSource.ItemSelection.SelectedItems.FirstOrDefault() as S57ProductNodeVM;
                            if (firstItem != null)
                            {
                                selectedOID = firstItem.ObjectID;
                            }
                        }
                        // The version is refreshed before the product nodes are rebuilt from it.
                        modifiedDataSource.RefreshVersion();
                        // parameters[1] holds the exported product's value, so only that product's
                        // nodes are added or replaced, and the returned nodes are searched for the
                        // previous selection.
                        var products = modifiedDataSource.AddOrReplaceProductNodes(parameters[1].Item3);

                        if (selectedOID >= 0)
                        {
                            // Example: a product with ObjectID 42 was selected; after the rebuild
                            // the node with ObjectID 42 is selected again. If none has that ID,
                            // the selection is left untouched.
                            var selectedItemAfterRefresh = products.Where(x => x.ObjectID == selectedOID).FirstOrDefault();
                            if (selectedItemAfterRefresh != null)
                            {
                                SelectedProductsDataSource.ItemSelection.ClearSelection();
                                SelectedProductsDataSource.ItemSelection.SelectItem(selectedItemAfterRefresh, true);
                            }
                        }
                    });
                });
            }

            // Store the parameters values that may change during this product export so that
            // the next manual export can default to the same values.  The other parameters
            // do not change so never need to save them off.
            ExporterGPParameters.export_type    = parameters[2].Item3;
            // Indices follow the parameter order checked above: 2 export type, 3 output location,
            // 4 product config, 5 clip option, 6 sample flag, 8 SCAMIN file, 9 feature catalogue.
            ExporterGPParameters.out_location   = parameters[3].Item3;
            ExporterGPParameters.in_product_config      = parameters[4].Item3;
            ExporterGPParameters.clip_data_option       = parameters[5].Item3;
            ExporterGPParameters.sample_export          = parameters[6].Item3;
            ExporterGPParameters.in_scamin_file         = parameters[8].Item3;
            ExporterGPParameters.in_feature_catalogue   = parameters[9].Item3;
        }


        /// <summary>
        /// Returns a completed task without setting args.Cancel, so the application always
        /// continues closing.
        /// </summary>
        Task OnApplicationClosing(CancelEventArgs args)
        {
            

            return Task.CompletedTask;
        }


        /// <summary>
        /// Only picks the first source when nothing is selected, so an existing selection survives
        /// a rescan. If the load removed the selected source, it set the selection to null, and the
        /// first remaining source is chosen here.
        /// </summary>
        private async Task RefreshProductsSourceSelection()
        {
            await LoadProductsDataSourceFromCurrentMapAsync();
            
            // new datasources added so let's set the selection
            // Defaults to the first datasource if there is one
            if (_productsDataSourceCollection.Count > 0 && SelectedProductsDataSource == null)
                SelectedProductsDataSource = _productsDataSourceCollection[0];
        }

        /// <summary>
        /// Expects a selected source; the tree is cleared first so nodes are rebuilt from scratch
        /// rather than merged with the old ones.
        /// </summary>
        private async Task RefreshProductsTree()
        {
            SelectedProductsDataSource.Clear();
            await SelectedProductsDataSource.InitializeProductsAndSeries();
        }

        public ICommand RefreshTreeCmd
        {
            get
            {
                if (_refreshTreeCmd == null)
                {
                    _refreshTreeCmd = new RelayCommand(() => RefreshProductsTree(), true);
                }
                return _refreshTreeCmd;
            }

        }


        /// <summary>
        /// Public entry point that runs the same rescan and default selection as the map events.
        /// </summary>
        public async Task RefreshProductSelection(bool forceResetSeries = false)
        {
            await RefreshProductsSourceSelection();
        }

        #region Event callbacks
        /// <summary>
        /// Each of these four handlers reruns the whole map scan without awaiting it; the load
        /// catches its own exceptions and reports them in a message box.
        /// </summary>
        private void OnLayersAdded(ArcGIS.Desktop.Mapping.Events.LayerEventsArgs args)
        {
            RefreshProductsSourceSelection();
        }

        internal void OnLayersRemoved(ArcGIS.Desktop.Mapping.Events.LayerEventsArgs args)
        {
            RefreshProductsSourceSelection();
        }

        internal void OnTablesAdded(ArcGIS.Desktop.Mapping.Events.StandaloneTableEventArgs args)
        {
            RefreshProductsSourceSelection();
        }

        internal void OnTablesRemoved(ArcGIS.Desktop.Mapping.Events.StandaloneTableEventArgs args)
        {
            RefreshProductsSourceSelection();
        }

        /// <summary>
        /// Rescans only when a view becomes active; when the incoming view is null, the current
        /// sources and selection are kept.
        /// </summary>
        private async void OnActiveMapViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs args)
        {
            if (args.IncomingView != null)
            {
                await RefreshProductsSourceSelection();
            }
        }
        #endregion


        public bool HasNISSelection
        {
            get => _hasNISSelection;
            private set => SetProperty(ref _hasNISSelection, value, () => HasNISSelection);
        }

        public string SelectedNIS
        {
            get { return _selectedNIS; }
            private set
            {
                SetProperty(ref _selectedNIS, value, () => SelectedNIS);
            }
        }

        #region Split Out S57ProductsDataSource Related Functions
        /// <summary>
        /// Does nothing while the geodatabase has unsaved edits. Only enterprise (RemoteDatabase)
        /// geodatabases get their current version refreshed; file and mobile ones are left as they
        /// are.
        /// </summary>
        public static void RefreshGDBVersion(ArcGIS.Core.Data.Geodatabase gdb)
        {
            if (gdb.HasEdits())
            {
                return;
            }
            try
            {
                if (gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase)
                {
                    using (var versionManager = gdb.GetVersionManager())
                    {
                        versionManager.GetCurrentVersion()?.Refresh();
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The whole scan runs inside one QueuedTask because it reads map members and datastores.
        /// Without an active map, or with no layers, it returns early and leaves the collection as
        /// it was.
        /// </summary>
        public async Task LoadProductsDataSourceFromCurrentMapAsync()
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    var mv = MapView.Active;
                    var selectedMap = mv?.Map;
                    if (selectedMap == null)
                        return;

                    var layers = selectedMap?.GetLayersAsFlattenedList();
                    if (layers == null)
                        return;

                    // Keep track of the connection strings of the datasources so
                    // that any that don't have layers can be removed at the end.
                    List<string> dataSourceConStrings = new List<string>();

                    foreach (MapMember layer in layers)
                    {
                        bool isDualFuel = false;
                        // The S-57 check is tried first; dual fuel is checked only for non-S-57
                        // members, and that flag is passed to each new source.
                        bool isS57 = MaritimeModule.CurrentModule.IsMaritimeS57MapMember(layer);
                        if (!isS57)
                        {
                            isDualFuel = MaritimeModule.CurrentModule.IsMaritimeDualFuelMapMember(layer);
                            if (!isDualFuel)
                                continue;
                        }

                        // Only standalone tables and feature layers yield a table; other members,
                        // such as group layers in the flattened list, are skipped.
                        var table = (layer as StandaloneTable)?.GetTable();
                        table = table ?? (layer as FeatureLayer)?.GetTable();
                        if (table != null)
                        {
                            var ds = table.GetDatastore();//get datastore from table
                            var gdb = ds as ArcGIS.Core.Data.Geodatabase;//cast to,this will alos work for cocnnection files/other forms that can be cast to geodatabase
                            RefreshGDBVersion(gdb);

                            // Don't make use of the ConnectionString property because
                            // for filegdbs, the Workspace factory type is not included 
                            string conStrVal = MaritimeUtilities.TrimConnectionString(ds.GetConnectionString());

                            dataSourceConStrings.Add(conStrVal);
                            // Only create a datasource for connections that don't already have one created
                            var productsDataSource = _productsDataSourceCollectionRO
                                .FirstOrDefault(p => p.TrimmedConnectionString == conStrVal);

                            if (productsDataSource == null)
                            {
                                // The progress bar is shown only when a new source has to be
                                // built, and it stays on until the end of the scan.
                                ShowProgressBar = true;
                                var strs = S57ProductManagerUtils.GetFormattedConnectionStrings(ds.GetConnector());
                                ProgressTextHeader = strs.Item2;
                                ProgressText = maritime.S58ErrorManagerRes.PopulatingProductsList;

                                // This call gets the FULLY Qualified Product Name from the DB connection ie SQL SYNTAX layer name
                                // ie db.dbo.prod
                                var dsname = ds.GetSQLSyntax().ParseTableName(table.GetName());

                                // Parse returns a Tuple in the order Database ~ the layername in file gdb is empty "" , Schema ie owner.
                                // We want to split it accordingly while maintaining the order.

                                string pDatabase, pSchema, pName;
                                // Only the name and schema parts are kept; the database part is
                                // discarded.
                                dsname.Deconstruct(out pDatabase, out pSchema, out pName);

                                var name1 = pName;
                                var name2 = pSchema;

                                // Passing this gives the new source a reference back to the pane
                                // that owns it.
                                var prodSrc = new S57ProductsDataSourceVM(gdb, name1, name2, isDualFuel, this);
                                lock (_collectionLock)
                                {
                                    _productsDataSourceCollection.Add(prodSrc);
                                }
                            }
                        }
                    }

                    // Remove any datasources that no longer have a layer
                    for (int i = _productsDataSourceCollection.Count - 1; i >= 0; --i)
                    {
                        // Walks backwards so RemoveAt never shifts an index that has not been
                        // visited yet. Example: with three sources, removing index 2 and then
                        // index 1 leaves index 0 untouched.
                        if (!dataSourceConStrings.Contains(_productsDataSourceCollection[i].TrimmedConnectionString))
                        {
                            // The selection is cleared before the source is disposed, so the pane
                            // is not left showing a disposed source.
                            if (SelectedProductsDataSource == _productsDataSourceCollection[i])
                                SelectedProductsDataSource = null;
                            // This removal takes the collection lock, like the add above.
                            _productsDataSourceCollection[i].Dispose();
                            lock (_collectionLock)
                            {
                                _productsDataSourceCollection.RemoveAt(i);
                            }
                        }
                    }
                    // Reached only when the scan succeeds; the catch below resets the same three
                    // values on failure.
                    ShowProgressBar = false;
                    ProgressText = "";
                    ProgressTextHeader = "";
                });
            }
            catch (Exception ex)
            {
                // Sources added before the failure stay in the collection; the progress display is
                // reset and the message is shown to the user.
                ProgressText = "";
                ProgressTextHeader = "";
                ShowProgressBar = false;
                MessageBox.Show(ex.Message, "Error loading data source", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Synchronization is re-registered with the same lock each time the collection is read, so
        /// any binding that reads it gets locked access.
        /// </summary>
        public ReadOnlyObservableCollection<S57ProductsDataSourceVM> ProductsDataSourceCollection
        {
            get
            {
                _collectionBindingHelper.EnableCollectionSynchronization(_productsDataSourceCollectionRO, _collectionLock);
                return _productsDataSourceCollectionRO;
            }
        }


        /// <summary>
        /// The assignment is deferred onto a QueuedTask and the task discarded, so the getter
        /// returns the previous source until that work runs. InitializeProductsAndSeries is started
        /// on the new value just before it is stored; a null value skips it.
        /// </summary>
        public S57ProductsDataSourceVM SelectedProductsDataSource
        {
            get { return _selectedProductsSource; }
            set
            {
                _ = QueuedTask.Run(() =>
                {
                    value?.InitializeProductsAndSeries();
                    SetProperty(ref _selectedProductsSource, value, () => SelectedProductsDataSource);
                });
            }
        }

        /// <summary>
        /// Returns the same geometry instance when the spatial references are already equal;
        /// otherwise it returns a new projected geometry.
        /// </summary>
        public Geometry ProjectGeometry(Geometry geom, SpatialReference spref)
        {
            //project the given geometry to given spatial reference
            //if it's not already 
            if (!spref.IsEqual(geom.SpatialReference))
                geom = GeometryEngine.Instance.Project(geom, spref);
            return geom;
        }

        string _progressText = "";
        public string ProgressTextHeader
        {
            get => _progressTextHeader;
            private set => SetProperty(ref _progressTextHeader, value, () => ProgressTextHeader);
        }
        string _progressTextHeader = "";
        public string ProgressText
        {
            get => _progressText;
            private set => SetProperty(ref _progressText, value, () => ProgressText);
        }

        public bool ShowProgressBar
        {
            get => _showProgressBar;
            private set => SetProperty(ref _showProgressBar, value, () => ShowProgressBar);
        }

        /// <summary>
        /// Returns the last path segment of the layer's internal full name, or an empty string when
        /// the name is null. Path.GetFileName splits on both slash kinds, so "a/b/c" gives "c".
        /// </summary>
        private string GetInternalLayerName(Layer layer)
        {
            string layerName = "";
            var fullName = ((Internal.Mapping.IInternalLayer)layer)?.GetFullName();
            if (fullName != null)
            {
                layerName = Path.GetFileName(fullName);
            }

            return layerName;
        }


        /// <summary>
        /// Returns the first formatted connection string for a layer or table backed by a
        /// geodatabase, and an empty string for any other member or when reading the datastore
        /// throws.
        /// </summary>
        private string GetWorkspaceConnectionString(Layer layer)
        {
            string conn = "";

            MapMember mm = layer as MapMember;
            if (mm != null)
            {
                var table = (mm as StandaloneTable)?.GetTable();
                table = table ?? (mm as BasicFeatureLayer)?.GetTable();
                if (table != null)
                {
                    try
                    {
                        var ds = table.GetDatastore();
                        var ws = ds as ArcGIS.Core.Data.Geodatabase;
                        if (ws != null)
                        {
                            return S57ProductManagerUtils.GetFormattedConnectionStrings(ds.GetConnector()).Item1;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return conn;
        }
        /// <summary>
        /// Ties this pane's undo and redo to the active map; it is null when no map view is active.
        /// </summary>
        public override OperationManager OperationManager => MapView.Active?.Map.OperationManager;

        /// <summary>
        /// Picks the lowest free number among sibling names. "New Series" counts as 1. Example:
        /// "New Series", "New Series 2" and "New Series 4" use {1, 2, 4}, so the result is "New
        /// Series 3". Names such as "New Series x" do not parse and are ignored.
        /// </summary>
        private string GetNextSeriesName(List<IPMTreeNode> treeNodes)
        {
            // Step 1: Filter nodes that start with the prefix
            var seriesWithNamePrefix = treeNodes
                .OfType<S57SeriesVM>()
                .Where(x => x.Name.StartsWith("New Series"));

            // Step 2: Build a set of used numbers (including 1 as the base)
            var usedNumbers = new HashSet<int>();

            foreach (var node in seriesWithNamePrefix)
            {
                // Trim lets "New Series   5" count as 5.
                var suffix = node.Name.Substring("New Series".Length).Trim();

                if (suffix.Length == 0)
                {
                    usedNumbers.Add(1);
                }
                else if (int.TryParse(suffix, out int num))
                {
                    usedNumbers.Add(num);
                }
            }
            // With no matching names the loop below would also give 1, so this is only a shortcut
            // to the same result.
            if (usedNumbers.Count == 0)
                return "New Series";
            // Step 3: Find lowest unused number including 1
            int nextNumber = 1;
            while (usedNumbers.Contains(nextNumber))
                nextNumber++;

            // Step 4: Return next valid name
            return nextNumber == 1 ? "New Series" : $"New Series {nextNumber}";
        }

        /// <summary>
        /// With a series as the parameter, the new series is created under that series. With a null
        /// parameter, it is created at the top level of the selected source. It is enabled for null
        /// or a non-default series and disabled for product nodes and the default series.
        /// </summary>
        public ICommand NewSeriesCmd
        {
            get
            {
                if (_newSeriesCmd == null)
                {
                    _newSeriesCmd = new RelayCommand(param =>
                    {
                        var item = param as S57SeriesVM;

                        if (item != null)
                        {
                            // Only direct children are checked, so names are unique among siblings
                            // and can repeat in other branches.
                            var treeNodes = item.PMTreeNodes.ToList();
                            var name = GetNextSeriesName(treeNodes);
                            // Series paths use "/" as the separator, so the child's path is the
                            // parent path plus the new name.
                            var fullPath = item.Path + "/" + name;
                            var newSeries = item.ProductsDataSource.FindOrCreateSeries(null, fullPath);
                            // The parent is expanded so the new node is visible before it enters
                            // rename mode.
                            if (newSeries.Parent != null)
                                newSeries.Parent.IsExpanded = true;
                            item.ProductsDataSource.ItemSelection.ClearSelection();
                            item.ProductsDataSource.ItemSelection.SelectItem(newSeries, true);
                            newSeries.IsRenaming = true;
                        }
                        else
                        {
                            // The top-level case reads the selected source's root nodes and
                            // expects a source to be selected.
                            var newSeriesName = GetNextSeriesName(SelectedProductsDataSource.PMTreeNodes.ToList()) ?? "";
                            var newSeries = SelectedProductsDataSource.FindOrCreateSeries(null, newSeriesName);
                            SelectedProductsDataSource.ItemSelection.ClearSelection();
                            SelectedProductsDataSource.ItemSelection.SelectItem(newSeries, true);
                            newSeries.IsRenaming = true;
                        }
                    },
                    param =>
                    {
                        if (param is null)
                            return true;
                        var series = param as S57SeriesVM;
                        if (series != null && !series.IsDefaultSeries)
                        {
                            return true;
                        }
                        return false;
                    }, true, true);
                }
                return _newSeriesCmd;
            }
        }

        /// <summary>
        /// Builds or reuses a "Product Footprints" group at the top of the map, with a subgroup per
        /// product name. Inside it are a "Cov" layer and, when needed, a "NoCov" layer, each
        /// filtered by object IDs. Existing layers are reused without restyling; only new ones get
        /// queries, labels and renderers. The view then zooms to the coverage layer.
        /// </summary>
        public async Task ShowProductFootprintAsync(S57ProductNodeVM productNode)
        {
            await QueuedTask.Run(async () =>
            {
                if (MapView.Active == null || MapView.Active.Map == null)
                {
                    return;
                }

                string gdbLayerName = "Product Footprints";
                var gdbLayer = MapView.Active.Map.GetLayersAsFlattenedList()
                         .OfType<GroupLayer>()
                         .FirstOrDefault(x => x.Name == gdbLayerName);

                if (gdbLayer == null)
                {
                    // Index 0 puts the group at the top of the map's table of contents.
                    gdbLayer = LayerFactory.Instance.CreateGroupLayer(MapView.Active.Map, 0, gdbLayerName);
                }
                gdbLayer.SetVisibility(true);

                string productName = productNode.Name;
                var productLayer = gdbLayer.Layers
                               .OfType<GroupLayer>()
                               .FirstOrDefault(x => x.Name == productName);

                if (productLayer == null)
                {
                    productLayer = LayerFactory.Instance.CreateGroupLayer(gdbLayer, 0, productName);
                }
                productLayer.SetVisibility(true);

                // The coverage and no-coverage OID lists are loaded before they are read below.
                await productNode.InitializeCoverageOids();

                var productCoverageFci = productNode.ProductsDataSource.ProductCoverageFeatureClass;
                var oidFieldName = productCoverageFci.GetDefinition().GetObjectIDField();

                var cov_LayerName = "Cov";
                var coverageFilterName = productName + "_Coverage_Filter";
                var covLayer = productLayer.Layers
                    .OfType<FeatureLayer>()
                    .FirstOrDefault(x => x.Name == cov_LayerName);

                // A new coverage layer is copied, when possible, from any layer in the footprint
                // group that uses the same feature class, such as another product's Cov layer. Its
                // definition queries are removed so only this product's filter applies; otherwise
                // a fresh layer is created.
                if (covLayer == null)
                {
                    covLayer = gdbLayer
                        .GetLayersAsFlattenedList()
                        .OfType<FeatureLayer>()
                        .FirstOrDefault(x => (x.GetFeatureClass()).GetName() == productCoverageFci.GetName());

                    if (covLayer != null && LayerFactory.Instance.CanCopyLayer(covLayer))
                    {
                        covLayer = (FeatureLayer)LayerFactory.Instance.CopyLayer(covLayer, productLayer, 0);
                        covLayer.RemoveAllDefinitionQueries();
                    }
                    else
                    {
                        var flp = new FeatureLayerCreationParams(productCoverageFci)
                        {
                            Name = cov_LayerName
                        };
                        covLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(flp, productLayer);
                    }

                    covLayer.SetName(cov_LayerName);

                    // Builds an IN list from the coverage OIDs. Example: OIDs 3, 7 and 12 give
                    // "<oid field> in (3,7,12)".
                    var strOids = string.Join(",", productNode.CoverageOids.Select(x => x.ToString()).ToArray());
                    covLayer.InsertDefinitionQuery(new DefinitionQuery(coverageFilterName, oidFieldName + " in (" + strOids + ")"), true);
                    var defn = covLayer.GetDefinition() as CIMFeatureLayer;
                    // The first label class labels each feature with its DSNM value followed by "
                    // Coverage".
                    var labelCovClass = defn.LabelClasses.ToList().FirstOrDefault();
                    labelCovClass.Expression = "return $feature.DSNM + ' Coverage';";
                    covLayer.SetDefinition(defn);

                    // Opaque blue outline; the fill uses alpha 35 of 255, about 14 percent
                    // opacity, so the chart shows through.
                    var covOutlineColor = ColorFactory.Instance.CreateColor(System.Drawing.Color.FromArgb(255, 0, 0, 250));
                    var covFillColor = ColorFactory.Instance.CreateColor(System.Drawing.Color.FromArgb(35, 0, 0, 250));

                    var covFill = SymbolFactory.Instance.ConstructWaterFill(covFillColor, WaterbodySize.Large, WaveStrength.Rippled);
                    var covOutline = SymbolFactory.Instance.ConstructStroke(covOutlineColor, 0.5, SimpleLineStyle.Dash);
                    var covPs = SymbolFactory.Instance.ConstructPolygonSymbol(covFill, covOutline);

                    var covrender = new CIMSimpleRenderer
                    {
                        Symbol = covPs.MakeSymbolReference()
                    };
                    covLayer.SetRenderer(covrender);
                }
                // Labels and visibility are set on every call, so a layer the user hid is shown
                // again.
                covLayer.SetLabelVisibility(true);
                covLayer.SetVisibility(true);

                var noCov_LayerName = "NoCov";
                var noCoverageFilterName = productName + "_NoCoverage_Filter";
                var noCovLayer = productLayer.Layers
                    .OfType<FeatureLayer>()
                    .FirstOrDefault(x => x.Name == noCov_LayerName);

                if (noCovLayer == null)
                {
                    // A NoCov layer is created only when the product has no-coverage OIDs.
                    if (productNode.NoCoverageOids.Count > 0)
                    {
                        // When copying here, the source is the Cov layer just set up for this
                        // product, so removing its definition queries drops the coverage filter
                        // before the no-coverage filter is added.
                        if (covLayer != null && LayerFactory.Instance.CanCopyLayer(covLayer))
                        {
                            noCovLayer = (FeatureLayer)LayerFactory.Instance.CopyLayer(covLayer, productLayer, 0);
                            noCovLayer.RemoveAllDefinitionQueries();
                        }
                        else
                        {
                            var flp = new FeatureLayerCreationParams(productCoverageFci)
                            {
                            };
                            noCovLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(flp, productLayer);
                        }
                        noCovLayer.SetName(noCov_LayerName);

                        var strOids = string.Join(",", productNode.NoCoverageOids.Select(x => x.ToString()).ToArray());
                        noCovLayer.InsertDefinitionQuery(new DefinitionQuery(noCoverageFilterName, oidFieldName + " in (" + strOids + ")"), true);
                        var defn = noCovLayer.GetDefinition() as CIMFeatureLayer;
                        var labelNoCoverageClass = defn.LabelClasses.ToList().FirstOrDefault();
                        labelNoCoverageClass.Expression = "return $feature.DSNM + ' No Coverage';";
                        noCovLayer.SetDefinition(defn);

                        // One red at alpha 50 is used for both the vertical hatch and the dotted
                        // outline.
                        var noCovLineColor = ColorFactory.Instance.CreateColor(System.Drawing.Color.FromArgb(50, 255, 0, 0));
                        var noCovOutline = SymbolFactory.Instance.ConstructStroke(noCovLineColor, 0.5, SimpleLineStyle.Dot);
                        var noCovPs = SymbolFactory.Instance.ConstructPolygonSymbol(noCovLineColor, SimpleFillStyle.Vertical, noCovOutline);

                        var noCovrender = new CIMSimpleRenderer
                        {
                            Symbol = noCovPs.MakeSymbolReference()
                        };
                        noCovLayer.SetRenderer(noCovrender);
                    }
                }
                // Visibility is set only when a NoCov layer exists, either reused or just created.
                if (noCovLayer != null)
                {
                    noCovLayer.SetLabelVisibility(true);
                    noCovLayer.SetVisibility(true);
                }
                // Zooms to the coverage layer, whose definition query limits it to this product's
                // coverage features.
                await MapView.Active.ZoomToAsync(covLayer);
            });
        }
        /// <summary>
        /// Always enabled; a parameter that is not a product node does nothing.
        /// </summary>
        public ICommand ShowProductFootprintCmd
        {
            get
            {
                if (_showProductFootprintCmd == null)
                    _showProductFootprintCmd = new RelayCommand(async (param) =>
                {
                    var productNode = param as S57ProductNodeVM;
                    if (productNode != null)
                    {
                        await ShowProductFootprintAsync(productNode);
                    }
                },
                   (param) =>
                   {
                       return true;
                   },
                   true, true);
                return _showProductFootprintCmd;
            }
        }
        /// <summary>
        /// Opens the tool dialog prefilled rather than running the tool. The workspace and product
        /// come from the node; the other values are those saved after the last completed non-sample
        /// export, and before any export only out_location has a default.
        /// </summary>
        public void Export(S57ProductNodeVM productNode)
        {
            // The order must match the exporter's parameter order.
            List<string> parameterValuesList = new()
            {
                productNode.ProductsDataSource.WorkspaceLocalPath,
                productNode.Name,
                ExporterGPParameters.export_type,
                ExporterGPParameters.out_location,
                ExporterGPParameters.in_product_config,
                ExporterGPParameters.clip_data_option,
                ExporterGPParameters.sample_export,
                ExporterGPParameters.out_file,
                ExporterGPParameters.in_scamin_file,
                ExporterGPParameters.in_feature_catalogue
            };

            // The tool parameters that default to the last used value are brought back in the properties if they are saved here.
            ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialog("maritime.ExportGeodatabaseToS57", parameterValuesList);
        }
        public ICommand ExportCmd
        {
            get
            {
                if (_exportCmd == null)
                    _exportCmd = new RelayCommand((param) =>
                    {
                        var productNode = param as S57ProductNodeVM;
                        if (productNode != null)
                        {
                            Export(productNode);
                        }
                    },
                       (param) =>
                       {
                           return true;
                       },
                       true, true);
                return _exportCmd;
            }
        }
        /// <summary>
        /// Expects non-null text; empty text clears the filter, and it does nothing when no source
        /// or tree view exists.
        /// </summary>
        internal void SearchProducts(string searchText)
        {
            if (SelectedProductsDataSource == null || SelectedProductsDataSource.PMTreeNodesView == null)
            {
                return;
            }
            if (searchText.Length == 0)
            {
                SelectedProductsDataSource.ResetSearchFilter();
            }
            else
            {
                SelectedProductsDataSource.SetSearchFilter(searchText);
            }
        }

        /// <summary>
        /// Asks for confirmation before publishing. An InvalidOperationException is reported as the
        /// edit-session message, and any other exception shows its own message.
        /// </summary>
        public ICommand PublishCmd
        {
            get
            {
                if (_publishCmd == null)
                    _publishCmd = new RelayCommand(async (param) =>
                    {
                        var productNode = param as S57ProductNodeVM;
                        if (productNode != null)
                        {
                            var result = MessageBox.Show(maritime.S57ProductManagerRes.PublishLastExportConfirmation,
                                maritime.S57ProductManagerRes.PublishExport,
                                System.Windows.MessageBoxButton.YesNo,
                                MessageBoxImage.Question);
                            if (!result.Equals(MessageBoxResult.Yes))
                            {
                                return;
                            }

                            try
                            {
                                await productNode.ProductsDataSource.PublishExport(productNode);
                            }
                            catch (InvalidOperationException)
                            {
                                MessageBox.Show(maritime.S57ProductManagerRes.CannotCompleteWhenEditing, "Error publishing a product", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "Error publishing a product", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    },
                       (param) =>
                       {
                           // Enabled only when the source has a published field and the product is
                           // unpublished but has at least one export.
                           var productNode = param as S57ProductNodeVM;
                           if (productNode != null)
                           {
                               if (!productNode.ProductsDataSource.HasPublishedField)
                                   return false;
                               if (productNode.Published)
                                   return false;
                               // Check if exported by checking if the export count
                               // property has a value
                               if (!productNode.HasExports)
                                   return false;

                               return true;
                           }
                           return false;
                       },
                       true, true);
                return _publishCmd;
            }
        }

        /// <summary>
        /// The clicked node only decides which source holds the cut list; the list itself is every
        /// product selected in the selected source. For several products, the message names the
        /// first product's series. Example: three selected products give a count of 3.
        /// </summary>
        public ICommand CutProductsCmd
        {
            get
            {
                if (_cutProductsCmd == null)
                    _cutProductsCmd = new RelayCommand((param) =>
                    {
                        var editing = Project.Current.IsEditingEnabled;
                        var cutItem = param as S57ProductNodeVM;
                        if (cutItem != null)
                        {
                            var dataSource = cutItem.ProductsDataSource;
                            // The list is set to null before the new list is assigned, and
                            // ProductsPasted is reset so an earlier paste message no longer
                            // applies.
                            dataSource.CutProducts = null;
                            dataSource.CutProducts = SelectedProductsDataSource.ItemSelection.SelectedItems.OfType<S57ProductNodeVM>().ToList();
                            dataSource.ProductsPasted = false;

                            if (dataSource.CutProducts.Count == 1)
                            {
                                dataSource.CutProductMessage = string.Format(S57ProductManagerRes.ProductCutFromSeries, dataSource.CutProducts[0].Name, dataSource.CutProducts[0].SeriesPath);
                            }
                            else if (dataSource.CutProducts.Count > 1)
                            {
                                dataSource.CutProductMessage = string.Format(S57ProductManagerRes.MultipleProductsCutFromSeries, dataSource.CutProducts.Count, dataSource.CutProducts[0].SeriesPath);
                            }
                        }
                    },
                    (param) =>
                    {
                        if (param is S57ProductNodeVM)
                        {
                            return true;
                        }
                        return false;
                    },
                    true, true);
                return _cutProductsCmd;
            }
        }

        /// <summary>
        /// Moves the cut products into the clicked series. It is enabled only when a cut list
        /// exists and the first cut product's series differs from the target.
        /// </summary>
        public ICommand PasteProductCmd
        {
            get
            {
                if (_pasteProductCmd == null)
                    _pasteProductCmd = new RelayCommand(async (param) =>
                    {
                        var seriesVM = param as S57SeriesVM;
                        if (seriesVM != null)
                        {
                            var pds = seriesVM.ProductsDataSource;
                            // Captured before the move so the message can name the series the
                            // products came from.
                            var srcSeries = pds.CutProducts[0].SeriesPath;
                            // Call Product copy/Move back end code
                            try
                            {

                                // The selection is cleared first so that, after the move, only the
                                // moved products are selected.
                                SelectedProductsDataSource.ItemSelection.ClearSelection();

                                await pds.MoveToSeries(pds.CutProducts, seriesVM.Path);
                                foreach (var prod in pds.CutProducts)
                                {
                                    SelectedProductsDataSource.ItemSelection.SelectItem(prod, true);
                                }
                                seriesVM.IsExpanded = true;
                                pds.ProductsPasted = true;
                                if (pds.CutProducts.Count == 1)
                                {
                                    pds.PastedProductMessage = string.Format(S57ProductManagerRes.ProductMovedFromSeries, pds.CutProducts[0].Name, srcSeries, seriesVM.Path);
                                }
                                else if (pds.CutProducts.Count > 1)
                                {
                                    pds.PastedProductMessage = string.Format(S57ProductManagerRes.MultipleProductsMovedFromSeries, pds.CutProducts.Count, srcSeries, seriesVM.Path);
                                }
                                // Clearing the list disables paste until the next cut.
                                pds.CutProducts = null;

                            }
                            catch (Exception ex)
                            {
                                // On any failure, the cut list and its message are cleared, so the
                                // user has to cut again.
                                seriesVM.ProductsDataSource.CutProducts = null;
                                seriesVM.ProductsDataSource.CutProductMessage = "";
                                if (ex is InvalidOperationException)
                                {
                                    MessageBox.Show(S57ProductManagerRes.CannotCompleteWhenEditing, "Error Moving products", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    MessageBox.Show(ex.Message, "Error Moving products", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                    },
                    (param) =>
                    {
                        var seriesVM = param as S57SeriesVM;
                        if (seriesVM != null && seriesVM.ProductsDataSource.CutProducts != null)
                        {
                            if (seriesVM.ProductsDataSource.CutProducts[0].SeriesPath != seriesVM.Path)
                                return true;
                        }
                        return false;
                    },
                    true, true);
                return _pasteProductCmd;
            }
        }

        /// <summary>
        /// Only non-default series can be renamed; the command just puts the series into rename
        /// mode.
        /// </summary>
        public ICommand RenameSeriesCmd
        {
            get
            {
                if (_renameSeriesCmd == null)
                    _renameSeriesCmd = new RelayCommand((param) =>
                    {
                        var series = param as S57SeriesVM;
                        if (series != null)
                        {
                            series.IsRenaming = true;
                        }
                    },
                    (param) =>
                    {
                        var series = param as S57SeriesVM;
                        if (series != null && !series.IsDefaultSeries)
                        {
                            return true;
                        }
                        return false;
                    },
                    true, true);
                return _renameSeriesCmd;
            }
        }

        /// <summary>
        /// Enabled only for a non-default series with no products and no child series, so a delete
        /// never removes content.
        /// </summary>
        public ICommand DeleteSeriesCmd
        {
            get
            {
                if (_deleteSeriesCmd == null)
                    _deleteSeriesCmd = new RelayCommand((param) =>
                    {
                        var series = param as S57SeriesVM;
                        if (series != null)
                        {
                            series.ProductsDataSource.DeleteSeries(series);
                        }
                    },
                    (param) =>
                    {
                        var series = param as S57SeriesVM;
                        // Check that the series doesn't have any products an then remove it
                        if (series != null && !series.IsDefaultSeries && !series.HasProducts && !series.HasSeries)
                        {
                            return true;
                        }
                        return false;
                    },
                    true, true);
                return _deleteSeriesCmd;
            }
        }

        /// <summary>
        /// Same confirmation and error handling as publish, and the same enable rules. The reject
        /// is sent to the selected source rather than to the node's own source.
        /// </summary>
        public ICommand RejectExportCmd
        {
            get
            {
                if (_rejectExportCmd == null)
                    _rejectExportCmd = new RelayCommand(async (param) =>
                    {
                        var productNode = param as S57ProductNodeVM;
                        if (productNode != null)
                        {
                            var result = MessageBox.Show(maritime.S57ProductManagerRes.RejectLastExportConfirmation,
                                maritime.S57ProductManagerRes.RejectExport,
                                System.Windows.MessageBoxButton.YesNo,
                                MessageBoxImage.Question);
                            if (!result.Equals(MessageBoxResult.Yes))
                            {
                                return;
                            }

                            try
                            {
                                await SelectedProductsDataSource.RejectExport(productNode);
                            }
                            catch(InvalidOperationException)
                            {
                                MessageBox.Show(maritime.S57ProductManagerRes.CannotCompleteWhenEditing, "Error rejecting an exported product", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "Error rejecting an exported product", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    },
                    (param) =>
                    {
                        var productNode = param as S57ProductNodeVM;
                        if (productNode != null)
                        {
                            if (!productNode.ProductsDataSource.HasPublishedField)
                                return false;
                            if (productNode.Published)
                                return false;
                            if (!productNode.HasExports)
                                return false;
                            
                            return true;
                        }
                        return false;
                    },
                    true, true);
                return _rejectExportCmd;
            }
        }
        #endregion
    }
}
