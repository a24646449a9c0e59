/*
 * Backs a dockable pane that lists the maritime S-57 workspaces found in the active map, lets the
 * user pick a product, sends it to the maritime service for S-58 validation, and drives the error
 * tree built from the results. Map, layer and table events call RefreshProductsSource, which
 * rebuilds the products-source list on the worker thread and picks a default source.
 * RefreshProductSelection then picks a series and a product inside that source. ValidateCmd asks
 * the service for a snapshot of the selected product; the service then calls back
 * OnS57ProductSnapshotCreated, which starts file validation, and then OnS57FileValidated, which
 * parses the log into S58ValidationResultsVM. The progress, status and result flags are shared by
 * all these steps, and the later commands act on error-tree nodes to select, zoom, pan or flash
 * the matching map content.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Registers itself with the maritime service through Advise on the first validation, so the
    /// service reports progress and results through the On... callback methods of this class.
    /// Dispose reverses that registration and disposes every products source.
    /// </summary>
    internal class S58ErrorManagerVM : DockPane, IMaritimeSync, IDisposable
    {
        #region Constructor

        internal S58ErrorManagerVM()
        {
            // Both fields wrap the same list: bindings see every add and remove made through
            // _productsSourceCollection, but they cannot change the list through the read-only
            // wrapper.
            _productsSourceCollection = new ObservableCollection<ProductsSourceVM>();
            _productsSourceCollectionRO = new ReadOnlyObservableCollection<ProductsSourceVM>(_productsSourceCollection);

            // The service writes the product snapshot and the .S58 log into WorkingDir, so the
            // folder must exist before any validation starts. CreateDirectory runs only when the
            // folder is absent.
            if (!Directory.Exists(WorkingDir))
            {
                Directory.CreateDirectory(WorkingDir);
            }

            // Started without awaiting because a constructor cannot await.
            // LoadProductsFromCurrentMapAsync catches its own exceptions, so the discarded task
            // does not carry a load failure.
            _ = RefreshProductsSource();

            // Every extent change refilters the products, which matters most in current-extent
            // mode.
            ViewerExtentChanged.Subscribe(OnExtentChanged, false);

            //register for events
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
            // Adding or removing any layer or standalone table triggers a full rescan, so
            // workspaces appear in the list or leave it together with their map members.
            LayersAddedEvent.Subscribe(OnLayersAdded, false);
            LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
            StandaloneTablesAddedEvent.Subscribe(OnTablesAdded, false);
            StandaloneTablesRemovedEvent.Subscribe(OnTablesRemoved, false);

            // Sets HasInvalidConfig and its tooltip from the options model's current settings
            // before the user opens the options dialog.
            RefreshInvalidConfigStatus();
        }

        /// <summary>
        /// Rescans the map, then selects the first source only when nothing is selected, so an
        /// existing choice survives a refresh. If the scan cleared the selection because its
        /// workspace left the map, the first remaining source takes its place.
        /// </summary>
        private async Task RefreshProductsSource()
        {
            await LoadProductsFromCurrentMapAsync();

            if (_productsSourceCollection.Count > 0 && SelectedProductsSource == null)
            {
                SelectedProductsSource = _productsSourceCollection[0];
            }

            RefreshInvalidConfigStatus();
        }


        /// <summary>
        /// Sorts the series, keeps SelectedSeries only if the series view still contains it
        /// (otherwise takes the first series), refilters the products by validation mode and
        /// series, and then keeps or replaces SelectedProduct in the same way. When
        /// forceResetSeries is true and the filter leaves no products, the series named AllSeries
        /// is chosen and the filter is applied again. For example, switching to current extent
        /// while a series has no products in view falls back to the all-series entry.
        /// </summary>
        public void RefreshProductSelection(bool forceResetSeries = false)
        {
            if (SelectedProductsSource == null)
            {
                return;
            }

            SelectedProductsSource.SortSeries();

            // The Cast result is a lazy sequence over the view, so each later Contains or
            // FirstOrDefault enumerates the view as it is at that moment.
            var seriesCollection = SelectedProductsSource.SeriesCollectionView?.Cast<SeriesVM>();

            if (seriesCollection != null)
            {
                if ((SelectedSeries != null) && !seriesCollection.Contains(SelectedSeries))
                {
                    SelectedSeries = null;
                }

                if (SelectedSeries == null)
                {
                    SelectedSeries = seriesCollection.FirstOrDefault();
                }
            }

            // The filter is reset and then reapplied each time, so the visible products reflect
            // the current mode and series rather than only the previous filter.
            SelectedProductsSource.ResetProductsFilter();
            SelectedProductsSource.FilterAndSortProducts(CurrentValidationMode, SelectedSeries);

            var productsCollection = SelectedProductsSource.ProductsCollectionView?.Cast<ProductVM>();

            if (productsCollection != null)
            {
                // Because productsCollection enumerates the view again on every call, Count here
                // sees the result of the filter just applied. If no series has the AllSeries name,
                // FirstOrDefault returns null and the products are filtered with a null series.
                if (productsCollection.Count() == 0 && seriesCollection != null && forceResetSeries)
                {
                    SelectedSeries = seriesCollection.FirstOrDefault(x => x.Name == Resources.S58ErrorManagerRes.AllSeries);
                    SelectedProductsSource.ResetProductsFilter();
                    SelectedProductsSource.FilterAndSortProducts(CurrentValidationMode, SelectedSeries);
                }
                // Runs after any series fallback, so the product is checked against the final
                // filtered view. A product filtered out is replaced by the first visible one, or
                // by null when the view is empty.
                if (!productsCollection.Contains(SelectedProduct))
                {
                    SelectedProduct = null;
                }
                if (SelectedProduct == null)
                {
                    SelectedProduct = productsCollection.FirstOrDefault(); 
                }
            }

            // Each reselection also refreshes the configuration warning flag.
            RefreshInvalidConfigStatus();                
        }

        /// <summary>
        /// The layer and table event handlers below ignore their arguments and always rescan the
        /// whole map.
        /// </summary>
        private void OnLayersAdded(LayerEventsArgs args)
        {
            _ = RefreshProductsSource();
        }

        internal void OnLayersRemoved(LayerEventsArgs args)
        {
            _ = RefreshProductsSource();
        }

        internal void OnTablesAdded(StandaloneTableEventArgs args)
        {
            _ = RefreshProductsSource();
        }

        internal void OnTablesRemoved(StandaloneTableEventArgs args)
        {
            _ = RefreshProductsSource();
        }

        /// <summary>
        /// Rescans only when a view becomes active. When the active view goes away, the current
        /// list is left as it is.
        /// </summary>
        private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
        {
            if (args.IncomingView != null)
            {
                await RefreshProductsSource();
            }
        }

        /// <summary>
        /// forceResetSeries stays false here, so an extent that leaves the chosen series empty
        /// keeps that series instead of switching to all series.
        /// </summary>
        internal void OnExtentChanged(ViewEventArgs args)
        {
            RefreshProductSelection();
        }
        #endregion



        #region Public Props
        /// <summary>
        /// Computed on every read under the user's roaming application-data folder. Snapshots are
        /// written here, and OnS57FileValidated reads ProductName + ".S58" from this folder.
        /// </summary>
        public static string WorkingDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"ESRI\ElraVo\Maritime");
        #endregion

        bool _hasNISSelection = false;
        public bool HasNISSelection
        {
            get => _hasNISSelection;
            private set => SetProperty(ref _hasNISSelection, value);
        }

        string _selectedNIS = "";
        public string SelectedNIS
        {
            get => _selectedNIS;
            private set => SetProperty(ref _selectedNIS, value);
        }

        /// <summary>
        /// Holds the results of the current run. ValidateCurrentExtent and
        /// ValidateFullProductExtent replace it at the start of each run, and ClearValidationCmd
        /// sets it to null. The service callbacks write into the backing field directly.
        /// </summary>
        private S58ValidationResultsVM _validationResultsVM;
        public S58ValidationResultsVM S58ValidationResultsVM
        {
            get => _validationResultsVM;
            set => SetProperty(ref _validationResultsVM, value);
        }

        #region Level1 Combobox Services
        /// <summary>
        /// On the worker thread, walks the flattened layer list of the active map. For each
        /// maritime member it records the trimmed connection string and builds one ProductsSourceVM
        /// per distinct string, loading its series and products. It then removes the sources whose
        /// string no longer appears. Any exception resets the progress fields and is shown in a
        /// message box.
        /// </summary>
        public async Task LoadProductsFromCurrentMapAsync()
        {
            try
            {
                await QueuedTask.Run(async () =>
                {
                    var loadedConnectionStrings = new List<string>();
                    var layersList = MapView.Active?.Map?.GetLayersAsFlattenedList();
                    if (layersList == null)
                    {
                        // With no active map there is nothing to compare against, so the method
                        // returns before the removal pass and the existing sources are kept.
                        return;
                    }
                    foreach (MapMember layer in layersList)
                    {
                        if (!MaritimeModule.CurrentModule!.IsMaritimeS57MapMember(layer))
                        {
                            continue;
                        }
                        var table = (layer as StandaloneTable)?.GetTable() ?? (layer as FeatureLayer)?.GetTable();
                        if (table == null)
                        {
                            continue;
                        }
                        var datastore = table.GetDatastore();
                        // The trimmed connection string is the identity key for both the duplicate
                        // check and the removal pass, so layers from the same workspace share one
                        // source.
                        var connectionString = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());
                        // The string is recorded before the duplicate check so that a source that
                        // is already loaded still counts as present and survives the removal pass.
                        loadedConnectionStrings.Add(connectionString);
                        if (_productsSourceCollectionRO.FirstOrDefault(p => p.ConnectionString == connectionString) != null)
                        {
                            // The existing source already owns its own geodatabase, so this
                            // duplicate's datastore and table are released at once. On the
                            // new-source path the datastore is handed to ProductsSourceVM instead
                            // and is not disposed here.
                            datastore.Dispose();
                            table.Dispose();
                            continue;
                        }
                        // The cast throws for a datastore that is not a Geodatabase; the catch
                        // below reports that exception and ends the scan.
                        var gdb = (Geodatabase)datastore;
                        // Only remote databases turn on the progress bar. The header shows the
                        // second of the formatted connection strings for the workspace.
                        if (gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase)
                        {
                            ShowProgressBar = true;
                            var strs = ProductsSourceVM.GetFormattedConnectionStrings(datastore.GetConnector());
                            ProgressTextHeader = strs.Item2;
                            ProgressText = Resources.S58ErrorManagerRes.PopulatingProductsList;
                        }
                        // Splits the qualified table name and keeps the database and owner parts
                        // for the new source; the table-name part is discarded.
                        var (database, nis, _) = datastore.GetSQLSyntax().ParseTableName(table.GetName());
                        table.Dispose();
                        var productsSourceVM = new ProductsSourceVM(gdb, database, nis);
                        // The same name and object-ID list feeds first the series and then the
                        // products, so both are built from one database read.
                        var allFeatureClassesNamesAndOids = await productsSourceVM.GetProductsFromDB();
                        productsSourceVM.PopulateSeriesCollection(allFeatureClassesNamesAndOids);
                        await productsSourceVM.PopulateProductCollection(allFeatureClassesNamesAndOids);
                        // Uses the same lock that is registered for the read-only collection, so
                        // the UI can read the collection while the worker thread changes it.
                        lock (_collectionLock)
                        {
                            _productsSourceCollection.Add(productsSourceVM);
                        }
                    }
                    // remove products no longer in map
                    for (int i = _productsSourceCollection.Count - 1; i >= 0; --i)
                    {
                        // The loop runs backwards so that RemoveAt does not shift the indexes
                        // still to be visited. A removed source that was selected is deselected
                        // first, so RefreshProductsSource can then pick another one.
                        if (!loadedConnectionStrings.Contains(_productsSourceCollection[i].ConnectionString))
                        {
                            if (SelectedProductsSource == _productsSourceCollection[i])
                            {
                                SelectedProductsSource = null;
                            }
                            lock (_collectionLock)
                            {
                                _productsSourceCollection[i].Dispose();
                                _productsSourceCollection.RemoveAt(i);
                            }
                        }
                    }

                    // Clears the progress display that the remote-database branch may have turned
                    // on.
                    ShowProgressBar = false;
                    ProgressText = "";
                    ProgressTextHeader = "";                     
                });

            }
            catch (Exception e)
            {
                // An exception abandons the rest of the scan: sources added before the failure
                // stay in the list, and the removal pass does not run.
                ProgressText = "";
                ProgressTextHeader = "";
                ShowProgressBar = false;
                MessageBox.Show(e.Message);
            }

        }

        /// <summary>
        /// Guards every add and remove on _productsSourceCollection and is the lock registered for
        /// cross-thread collection access.
        /// </summary>
        private object _collectionLock = new object();
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
        private ObservableCollection<ProductsSourceVM> _productsSourceCollection;
        private ReadOnlyObservableCollection<ProductsSourceVM> _productsSourceCollectionRO;
        public ReadOnlyObservableCollection<ProductsSourceVM> ProductsSourceCollection
        {
            get
            {
                // Registers the read-only collection with _collectionLock on every read of this
                // property before the collection is returned to the binding.
                _collectionBindingHelper.EnableCollectionSynchronization(_productsSourceCollectionRO, _collectionLock);
                return _productsSourceCollectionRO;
            }
        }

        private ProductsSourceVM _selectedProductsSource;
        public ProductsSourceVM SelectedProductsSource
        {
            get => _selectedProductsSource;
            // Set by the user, by RefreshProductsSource, and cleared by the scan when its
            // workspace leaves the map.
            set => SetProperty(ref _selectedProductsSource, value);
        }

        private SeriesVM _selectedSeries;
        public SeriesVM SelectedSeries
        {
            get => _selectedSeries;
            set => SetProperty(ref _selectedSeries, value);
        }

        private ProductVM _selectedProduct;
        public ProductVM SelectedProduct
        {
            get => _selectedProduct;
            set => SetProperty(ref _selectedProduct, value);
        }

        /// <summary>
        /// A shallow copy of SelectedProduct taken at the start of each run. It carries the run's
        /// mode and extent, and its ProductName names the .S58 file to parse.
        /// </summary>
        private ProductVM _validatedProduct;
        public ProductVM ValidatedProduct
        {
            get => _validatedProduct;
            set => SetProperty(ref _validatedProduct, value);
        }

        /// <summary>
        /// Starts in full-extent mode; SwitchCurrentValidationModeCmd is the only place in this
        /// class that changes it.
        /// </summary>
        private ValidationModeEnum _currentValidationMode = ValidationModeEnum.FullProductExtent;
        public ValidationModeEnum CurrentValidationMode
        {
            get => _currentValidationMode;
            set => SetProperty(ref _currentValidationMode, value);
        }
        #endregion
        #region Zoom To Current Extent

        private RelayCommand _zoomToExtentofValidation;
        /// <summary>
        /// Projects the last run's validation extent into the map's spatial reference and starts
        /// the zoom without awaiting it. It reads ValidatedProduct, which only ValidateCmd sets.
        /// </summary>
        public ICommand ZoomtoExtentOfValidation =>
            _zoomToExtentofValidation ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (MapView.Active == null)
                        {
                            return;
                        }
                        var extent = ProjectGeometry(ValidatedProduct.ValidationExtent, MapView.Active.Extent.SpatialReference);
                        _ = MapView.Active.ZoomToAsync(extent);
                    });
                },
                () =>
                {
                    return true;
                });

        /// <summary>
        /// Returns the input unchanged when both spatial references are equal; otherwise it returns
        /// a projected copy. For example, a coverage stored in geographic coordinates is projected
        /// before zooming a map shown in a projected system.
        /// </summary>
        public Geometry ProjectGeometry(Geometry geom, SpatialReference spref)
        {
            if (!spref.IsEqual(geom.SpatialReference))
            {
                geom = GeometryEngine.Instance.Project(geom, spref);
            }
            return geom;
        }

        #endregion

        #region Validate Buttons

        /// <summary>
        /// Looked up and advised once, on the first validation, and reused for later runs and for
        /// the callbacks.
        /// </summary>
        private IMaritimeService _maritimeService;

        private string _validateBtnTooltip = Resources.S58ErrorManagerRes.ValidateFullProductExtent;
        public string ValidateBtnTooltip
        {
            get => _validateBtnTooltip;
            set => SetProperty(ref _validateBtnTooltip, value);
        }

        private RelayCommand _switchCurrentValidationModeCmd;
        /// <summary>
        /// The parameter is the toggle's checked state: true selects current extent, while false or
        /// null selects full product extent. The tooltip follows the mode, and products are
        /// reselected with a forced series reset, so an empty filter falls back to all series.
        /// </summary>
        public ICommand SwitchCurrentValidationModeCmd =>
            _switchCurrentValidationModeCmd ??= new RelayCommand(
                async (mode) =>
                {
                    if (!((bool?)mode ?? false))
                    {
                        CurrentValidationMode = ValidationModeEnum.FullProductExtent;
                        ValidateBtnTooltip = Resources.S58ErrorManagerRes.ValidateFullProductExtent;
                    }
                    else
                    {
                        CurrentValidationMode = ValidationModeEnum.CurrentExtent;
                        ValidateBtnTooltip = Resources.S58ErrorManagerRes.ValidateCurrentExtent;
                    }
                    RefreshProductSelection(true);
                },
                () =>
                {
                    return true;
                });

        private RelayCommand _clearValidationCmd;
        /// <summary>
        /// Drops the results and clears the completed flag. It is only enabled after a run has
        /// finished, whether it failed or succeeded.
        /// </summary>
        public ICommand ClearValidationCmd =>
            _clearValidationCmd ??= new RelayCommand(
                () =>
                {
                    S58ValidationResultsVM = null;
                    ValidationProcessCompleted = false;
                },
                () =>
                {
                    return ValidationProcessCompleted;
                }
                );

        private RelayCommand _markAsCompletedCmd;
        /// <summary>
        /// Keeps the completed check boxes of a check node and its error nodes in step. A check
        /// node pushes its state to every child. An error node sets its parent to true when all
        /// siblings are true, to false when all are false, and to null otherwise. For example,
        /// children {true, null} make the first test false (null counts as false) and the second
        /// test false (true is not false), so the parent becomes null.
        /// </summary>
        public ICommand MarkAsCompletedCmd =>
            _markAsCompletedCmd ??= new RelayCommand(
                async (param) =>
                {
                    if (param is S58CheckNode s58node)
                    {
                        foreach (var node in s58node.ErrorNodes)
                        {
                            node.IsMarkedAsCompleted = s58node.IsMarkedAsCompleted;
                        }
                    }
                    else if (param is ErrorNode errNode)
                    {
                        if (errNode.ParentCheckNode.ErrorNodes.All(node => node.IsMarkedAsCompleted.GetValueOrDefault()))
                        {
                            errNode.ParentCheckNode.IsMarkedAsCompleted = true;
                        }
                        else if (errNode.ParentCheckNode.ErrorNodes.All(node => node.IsMarkedAsCompleted == false))
                        {
                            errNode.ParentCheckNode.IsMarkedAsCompleted = false;
                        }
                        else
                        {
                            errNode.ParentCheckNode.IsMarkedAsCompleted = null;
                        }
                    }
                },
                () =>
                {
                    return true;
                }
                );

        /*** -- Validate & validate cancel tokenizer -- ***/
        private CancelableProgressorSource _progressorSource = null;
        private RelayCommand _cancelValidationCmd;
        public ICommand CancelValidationCmd =>
            _cancelValidationCmd ??= new RelayCommand(
                async () =>
                {
                    // Signals the token of the progressor passed to the running QueuedTask. The
                    // command disables itself once cancellation is requested and is enabled again
                    // when no progressor exists, because null != true.
                    _progressorSource?.CancellationTokenSource.Cancel();
                },
                () =>
                {
                    return _progressorSource?.CancellationTokenSource?.IsCancellationRequested != true;
                }
                );

        ////// Validate command
        private RelayCommand _validateCmd;
        /// <summary>
        /// Resets the search text, log, error overlays, toggle buttons and result flags, snapshots
        /// the selected product with the current mode, and sets the progress header. A product
        /// without coverage fails at once. Otherwise, validation starts on the worker thread with a
        /// cancelable progressor. The run continues in the service callbacks after this command
        /// returns, and the progressor is disposed and cleared when the queued work finishes.
        /// </summary>
        public ICommand ValidateCmd =>
            _validateCmd ??= new RelayCommand(
                async () =>
                {
                    RefreshInvalidConfigStatus();
                    SearchText = "";
                    LastLogMessage = "";
                    ShowProgressBar = true;
                    RemoveAllErrorOverlays();
                    CheckToggleButtons(false);
                    ValidationFailed = false;
                    ValidationSucceeded = false;
                    ValidationProcessCompleted = false;
                    NoErrorFound = false;
                    // The copy receives ValidationMode and ValidationExtent, so the product object
                    // in the list is not changed by the run.
                    ValidatedProduct = SelectedProduct.ShallowCopy();
                    ValidatedProduct.ValidationMode = CurrentValidationMode;
                    var uiModeName = CurrentValidationMode == ValidationModeEnum.CurrentExtent ? Resources.S58ErrorManagerRes.CurrentExtent : Resources.S58ErrorManagerRes.FullProductExtent;
                    ProgressTextHeader = ValidatedProduct.ProductName + " " + $"({uiModeName})";
                    ProgressText = Resources.S58ErrorManagerRes.ExportingSampleProduct;
                    // A product with no coverage has no extent to validate, so the run ends as
                    // failed with a message and the service is never called.
                    if (SelectedProduct.Coverage == null)
                    {
                        ValidationFailed = true;
                        ValidationProcessCompleted = true;
                        ProgressText = "";
                        ShowProgressBar = false;
                        LastLogMessage = Resources.S58ErrorManagerRes.ProductDoesNotHaveCoverage;
                        return;
                    }                   
                    _progressorSource = new CancelableProgressorSource();
                    {
                        try
                        {                            
                            await QueuedTask.Run(() =>
                            {
                                // Current extent records the view extent and clips the product to
                                // it. Full extent records the coverage envelope and sends no
                                // clipping polygon.
                                if (CurrentValidationMode == ValidationModeEnum.CurrentExtent)
                                {
                                    ValidatedProduct.ValidationExtent = MapView.Active.Extent;
                                }
                                else
                                {
                                    ValidatedProduct.ValidationExtent = SelectedProduct.Coverage.Extent;
                                    ValidateFullProductExtent();
                                    return;
                                }
                                ValidateCurrentExtent();

                            }, _progressorSource.Progressor);
                        }
                        catch (Exception e)
                        {
                            // Exceptions thrown inside the queued work reach this point; the run
                            // is marked failed and completed, and the exception message becomes
                            // the log line.
                            ValidationFailed = true;
                            ValidationProcessCompleted = true;
                            ProgressText = "";
                            ShowProgressBar = false;
                            LastLogMessage = e.Message;
                            return;
                        }
                        finally
                        {
                            _progressorSource.Dispose();
                            _progressorSource = null;
                        }

                    }
                },
                () =>
                {
                    return SelectedProduct != null;
                }
                );

        /*** -- validate helper -- ***/
        private void ValidateCurrentExtent()
        {
            // Intersects the view extent with the product coverage in the coverage's spatial
            // reference, turns the result into a clip string and asks the service for a clipped
            // snapshot. It must run on the worker thread because it reads the map view and
            // projects geometry.
            SearchText = "";

            var currentMapViewExtent = PolygonBuilder.CreatePolygon(MapView.Active.Extent);
            var productCoverage = SelectedProduct.Coverage;
            currentMapViewExtent = (Polygon)ProjectGeometry(currentMapViewExtent, productCoverage.SpatialReference);
            var intersection = GeometryEngine.Instance.Intersection(currentMapViewExtent, productCoverage, GeometryDimensionType.MitaDor2Dimension);
            // A view that does not overlap the coverage produces an empty intersection, so the
            // user is told and the run ends as failed without calling the service.
            if (intersection.IsEmpty)
            {
                MessageBox.Show(Resources.S58ErrorManagerRes.ProductDoesNotOverlapWithExtent, Resources.VerifiedRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                ValidationFailed = true;
                ValidationProcessCompleted = true;
                ProgressText = "";
                ShowProgressBar = false;
                return;
            }
            var polygon = (Polygon)intersection;
            var clippingPartsStr = new List<string>();
            // Each part becomes a flat list "x1,y1,x2,y2,..." and parts are joined by ';'. For
            // example, two parts give "0,0,1,0,1,1,0,0;5,5,6,5,6,6,5,5". Invariant culture keeps
            // '.' as the decimal point, so decimals never collide with the ',' separator in
            // locales that write decimals with commas.
            for (int i = 0; i < polygon.PartCount; i++)
            {
                var polyPart = PolygonBuilder.CreatePolygon(polygon.Parts[i]);
                var pts = new List<string>();
                foreach (var mapPoint in polyPart.Points)
                {
                    pts.Add(string.Join(",", new string[] { mapPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture), mapPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) }));
                }
                clippingPartsStr.Add(string.Join(",", pts));
            }
            var clippingStr = string.Join(";", clippingPartsStr);
            // The results object is created before the service call because the callbacks write
            // linked names and geometry into it.
            S58ValidationResultsVM = new S58ValidationResultsVM(SelectedProductsSource.LongFormattedConnectionString, SelectedProductsSource.SpatialReference);
            // Advise(this) makes this instance the target of the service callbacks. It is done
            // once, when the service is first found.
            if (_maritimeService == null)
            {
                _maritimeService = ServiceManager.Find<IMaritimeService>();
                (_maritimeService as IDesktopServiceRegisterSync)?.Advise(this);
            }
                       
            var productCfg = _s58ErrMgrOptionsModel.ProductConfigFile;
            var featureCfg = _s58ErrMgrOptionsModel.ScaminConfigFile;
            // When the options model's indexer returns a non-empty string for a setting, that
            // configuration file is sent to the service as an empty path.
            if (_s58ErrMgrOptionsModel["ProductConfigFile"] != String.Empty) productCfg = string.Empty;
            if (_s58ErrMgrOptionsModel["ScaminConfigFile"] != String.Empty) featureCfg = string.Empty;
            // The snapshot goes to WorkingDir under the product's name, and the outcome arrives
            // through OnS57ProductSnapshotCreated.
            _maritimeService.GetS57ProductSnapshot(SelectedProduct.Parent.WorkspaceLocalPath, WorkingDir, SelectedProduct.ProductName, clippingStr, productCfg, featureCfg, _s58ErrMgrOptionsModel.ClipAtM_CSCL);
        }
        private void ValidateFullProductExtent()
        {
            // Same steps as the current-extent path, but an empty clip string is sent, so the
            // whole product is exported.
            S58ValidationResultsVM = new S58ValidationResultsVM(SelectedProductsSource.LongFormattedConnectionString, SelectedProductsSource.SpatialReference);

            if (_maritimeService == null)
            {
                _maritimeService = ServiceManager.Find<IMaritimeService>();
                (_maritimeService as IDesktopServiceRegisterSync)?.Advise(this);
            }
            
            var productCfg = _s58ErrMgrOptionsModel.ProductConfigFile;
            var featureCfg = _s58ErrMgrOptionsModel.ScaminConfigFile;
            if (_s58ErrMgrOptionsModel["ProductConfigFile"] != String.Empty) productCfg = string.Empty;
            if (_s58ErrMgrOptionsModel["ScaminConfigFile"] != String.Empty) featureCfg = string.Empty;
            
                        
            _maritimeService.GetS57ProductSnapshot(SelectedProduct.Parent.WorkspaceLocalPath, WorkingDir, SelectedProduct.ProductName, "", productCfg, featureCfg, _s58ErrMgrOptionsModel.ClipAtM_CSCL);
        }
        #endregion
        #region MaritimeService callbacks

        private string _progressTextHeader = "";
        /// <summary>
        /// The progress header, text and bar flag have private setters; only this class's
        /// validation steps and callbacks change them.
        /// </summary>
        public string ProgressTextHeader
        {
            get => _progressTextHeader;
            private set => SetProperty(ref _progressTextHeader, value);
        }
        private string _progressText = "";
        public string ProgressText
        {
            get => _progressText;
            private set => SetProperty(ref _progressText, value);
        }

        private bool _showProgressBar;
        public bool ShowProgressBar
        {
            get => _showProgressBar;
            private set => SetProperty(ref _showProgressBar, value);
        }

        /// <summary>
        /// Shows the latest status line: an error, a cancellation, a parse failure or the no-error
        /// message.
        /// </summary>
        private string _lastLogMessage = "";
        public string LastLogMessage
        {
            get => _lastLogMessage;
            set => SetProperty(ref _lastLogMessage, value);
        }

        private bool _validationFailed = false;
        public bool ValidationFailed
        {
            get => _validationFailed;
            set => SetProperty(ref _validationFailed, value);
        }

        private bool _validatioSucceeded = false;
        public bool ValidationSucceeded
        {
            get => _validatioSucceeded;
            set => SetProperty(ref _validatioSucceeded, value);
        }

        private bool _validationProcessCompleted = false;
        /// <summary>
        /// Set true when any run ends, whether it failed or succeeded. It enables
        /// ClearValidationCmd.
        /// </summary>
        public bool ValidationProcessCompleted
        {
            get => _validationProcessCompleted;
            set => SetProperty(ref _validationProcessCompleted, value);
        }

        /// <summary>
        /// True only after a successful parse with zero critical, error and warning counts. It
        /// keeps the category toggles unchecked.
        /// </summary>
        private bool _noErrorFound = false;
        public bool NoErrorFound
        {
            get => _noErrorFound;
            set => SetProperty(ref _noErrorFound, value);
        }

        /// <summary>
        /// Called by the service for each export step; appends the step message to the exporting
        /// label.
        /// </summary>
        public void OnS57ExporterNewStepStarted(string message)
        {
            ProgressText = $"{Resources.S58ErrorManagerRes.ExportingSampleProduct} {message}";
        }
        /// <summary>
        /// Service log messages are always shown with the validation-failed prefix.
        /// </summary>
        public void OnS57ExporterMessageLogged(string message)
        {
            LastLogMessage = $"{Resources.S58ErrorManagerRes.ValidationFailed}: {message}";
        }

        /// <summary>
        /// Continues the run on the worker thread without awaiting it. A failed export ends the run
        /// as failed, and the cancellation message is shown only if the user requested
        /// cancellation. A successful export links the snapshot's names, object IDs and sounding
        /// positions into the results, then asks the service to validate the snapshot in its own
        /// folder. A false return ends the run; true waits for OnS57FileValidated.
        /// </summary>
        public void OnS57ProductSnapshotCreated(string snapshotPath, string[] nameToFeatureClassOid, string[] soundingPointsToFeatureMap, bool exported)
        {
            QueuedTask.Run(async () =>
            {
                if (!exported)
                {
                    ValidationFailed = true;
                    ValidationProcessCompleted = true;
                    ProgressText = "";
                    ShowProgressBar = false;
                    if (_progressorSource?.CancellationTokenSource?.IsCancellationRequested == true)
                    {
                        LastLogMessage = Resources.S58ErrorManagerRes.OperationCanceledByUser;
                    }
                    return;
                }
                ProgressText = $"{Resources.S58ErrorManagerRes.Validating}";

                _validationResultsVM.LinkNameToGdbFeature(nameToFeatureClassOid);
                await _validationResultsVM.LinkSoundingPositionsToGdbFeatures(soundingPointsToFeatureMap);

                // No extra validation options are added, so an empty array is passed.
                var validationOptions = new List<string>();
                var snapshotDir = Path.GetDirectoryName(snapshotPath);

                var isValidated = _maritimeService.ValidateS57File(snapshotPath, snapshotDir, validationOptions.ToArray(),
                    (int)_s58ErrMgrOptionsModel.IENCRegionRule, _s58ErrMgrOptionsModel.IgnoreListFile);
                if (!isValidated)
                {
                    ValidationFailed = true;
                    ValidationSucceeded = false;
                    ValidationProcessCompleted = true;
                    ProgressText = "";
                    ProgressTextHeader = "";
                    ShowProgressBar = false;
                }
            });

        }
        /// <summary>
        /// Links the vector primitive geometries using comf, then the feature, primitive, LNAM and
        /// sounding name maps, and then parses ProductName + ".S58" from WorkingDir. A parse fault
        /// ends the run with a message. Otherwise the run is marked succeeded, and the category
        /// toggles are turned on only when errors were found.
        /// </summary>
        public void OnS57FileValidated(string s58LogFilePath, int comf, string[] viNameToGeometry, string[] vcNameToGeometry, string[] veNameToGeometry, string[] featNameToFeatAcro, string[] primitiveNameToReferringNames, string[] featNameToFeatLnam, string[] soundingFENameToVIName)
        {
            QueuedTask.Run(async () =>
            {
                ProgressText = $"{Resources.S58ErrorManagerRes.ParsingValidationResult}";

                var linkViGeomTask = _validationResultsVM.LinkVINameToGeometry(viNameToGeometry, comf);
                var linkVcGeomTask = _validationResultsVM.LinkVCNameToGeometry(vcNameToGeometry, comf);
                var linkVeGeomTask = _validationResultsVM.LinkVENameToGeometry(veNameToGeometry, comf);
                // The three geometry links run concurrently, and all three finish before the name
                // maps that follow are linked.
                await Task.WhenAll([linkViGeomTask, linkVcGeomTask, linkVeGeomTask]);

                _validationResultsVM.LinkNameToS57Feature(featNameToFeatAcro);
                _validationResultsVM.LinkPrimitiveNameToReferringName(primitiveNameToReferringNames);
                _validationResultsVM.LinkFeatureNameToLnam(featNameToFeatLnam);
                _validationResultsVM.LinkSoundingFENameToVIName(soundingFENameToVIName);

                var parseTask = _validationResultsVM.ParseS58FileAsync(Path.Combine(WorkingDir, ValidatedProduct.ProductName + ".S58"));

                // The empty catch keeps a parse exception from escaping; the fault is read from
                // parseTask instead. Its Exception is an AggregateException, so the shown message
                // is that wrapper's message.
                try
                {
                    await parseTask;
                }
                catch
                {
                }
                if (parseTask.IsFaulted)
                {
                    LastLogMessage = Resources.S58ErrorManagerRes.ParseFailed + $": {parseTask.Exception.Message}";
                    ValidationSucceeded = false;
                    ValidationProcessCompleted = true;
                    ProgressText = "";
                    ProgressTextHeader = "";                    
                    ShowProgressBar = false;
                }
                else
                {
                    // Zero counts in all three categories mean a clean product. CheckToggleButtons
                    // is then skipped, so the toggles stay unchecked from the start of the run.
                    if (S58ValidationResultsVM.CriticalCount == 0 && S58ValidationResultsVM.ErrorCount == 0 && S58ValidationResultsVM.WarningCount == 0)
                    {
                        LastLogMessage = Resources.S58ErrorManagerRes.NoErrorFound;
                        NoErrorFound = true;
                    }
                    ValidationSucceeded = true;
                    ValidationProcessCompleted = true;
                    ProgressText = "";
                    ProgressTextHeader = "";
                    ShowProgressBar = false;
                    if(!NoErrorFound)
                    {
                        CheckToggleButtons();
                    }
                }
            });
        }

        public void OnAttributesTreeCreated(string[] codes, string[] values, int[] parents)
        {
        }

        #endregion


        #region Attributes Pane    


        /// <summary>
        /// Returns the last path segment of the layer's internal full name, or an empty string when
        /// there is none. For example, a full name ending in "\Fc" gives "Fc".
        /// </summary>
        string GetInternalLayerName(Layer layer)
        {
            var ret = "";
            var fullName = ((IInternalLayer)layer)?.GetFullName();
            if (fullName != null)
            {
                ret = Path.GetFileName(fullName);
            }
            return ret;
        }

        /// <summary>
        /// Returns the first formatted connection string of the layer's workspace. Layers without a
        /// table, and any failure while reading the datastore, give an empty string. The datastore
        /// is released after each call.
        /// </summary>
        string GetWorkspaceConnectionString(Layer layer)
        {
            if (layer is MapMember mapMember)
            {
                var table = (mapMember as StandaloneTable)?.GetTable() ?? (mapMember as BasicFeatureLayer)?.GetTable();
                if (table != null)
                {
                    try
                    {
                        using var datastore = table.GetDatastore();
                        return ProductsSourceVM.GetFormattedConnectionStrings(datastore.GetConnector()).Item1;
                    }
                    catch { }
                }
            }
            return "";
        }

        /// <summary>
        /// Picks the first map layer whose workspace matches the results' workspace and whose
        /// internal name equals the node's geodatabase feature class. A layer under a subtype group
        /// layer also matches when its name starts with the node's S-57 object. Returns null when
        /// nothing matches. Each call opens a datastore per layer, so it runs on the worker thread.
        /// </summary>
        Layer GetMatchingLayer(FENode feNode)
        {
            var connMatchingLayers = MapView.Active.Map.GetLayersAsFlattenedList().
                Where(layer => GetWorkspaceConnectionString(layer) == _validationResultsVM.WorkspaceConnectionString &&
                (GetInternalLayerName(layer) == feNode.GdbFeatureClass || (layer.Parent is SubtypeGroupLayer && GetInternalLayerName(layer).StartsWith(feNode.S57Object)
                )));
            var matchingLayer = connMatchingLayers.FirstOrDefault();
            return matchingLayer;
        }

        /// <summary>
        /// Same matching as for feature nodes, but children of subtype group layers match on the
        /// "SOUNDG_" prefix.
        /// </summary>
        Layer GetMatchingLayer(SoundingNode node)
        {
            var connMatchingLayers = MapView.Active.Map.GetLayersAsFlattenedList().
                Where(layer => GetWorkspaceConnectionString(layer) == _validationResultsVM.WorkspaceConnectionString &&
                (GetInternalLayerName(layer) == node.GdbFeatureClass || (layer.Parent is SubtypeGroupLayer && GetInternalLayerName(layer).StartsWith("SOUNDG_")
                )));
            var matchingLayer = connMatchingLayers.FirstOrDefault();
            return matchingLayer;
        }


        private RelayCommand _openAttributesPaneCmd;
        /// <summary>
        /// Replaces the map selection with the node's feature, or with all object IDs of a sounding
        /// node, and then activates the attributes pane. The pane is activated even when no layer
        /// matched.
        /// </summary>
        public ICommand OpenAttributesPaneCmd =>
            _openAttributesPaneCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {

                        if (param is FENode feNode)
                        {
                            var matchingLayer = GetMatchingLayer(feNode);
                            if (matchingLayer != null)
                            {
                                var selSetBuilder = new SelectionSetBuilder();
                                selSetBuilder.Add(matchingLayer, feNode.GdbOid);
                                MapView.Active.Map.SetSelection(selSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.New);
                            }
                        }
                        else if (param is SoundingNode soundingNode)
                        {
                            var matchingLayer = GetMatchingLayer(soundingNode);
                            if (matchingLayer != null)
                            {
                                var selSetBuilder = new SelectionSetBuilder();
                                foreach (var gdbOid in soundingNode.GdbOids)
                                {
                                    selSetBuilder.Add(matchingLayer, gdbOid);
                                }
                                MapView.Active.Map.SetSelection(selSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.New);
                            }
                        }
                    });

                    var attributesDockPane = FrameworkApplication.DockPaneManager.Find("esri_editing_AttributesDockPane");
                    attributesDockPane?.Activate();
                },
                () =>
                {
                    return true;
                }
                );

        private RelayCommand _selectCmd;
        /// <summary>
        /// Replaces the selection with the single feature of a feature node; only feature nodes
        /// enable it.
        /// </summary>
        public ICommand SelectCmd =>
            _selectCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is FENode feNode)
                        {
                            var matchingLayer = GetMatchingLayer(feNode);
                            if (matchingLayer != null)
                            {
                                var selSetBuilder = new SelectionSetBuilder();
                                selSetBuilder.Add(matchingLayer, feNode.GdbOid);
                                MapView.Active.Map.SetSelection(selSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.New);
                            }
                        }
                    });

                },
                (param) =>
                {
                    if (param is FENode)
                    {
                        return true;
                    }
                    return false;
                });

        private RelayCommand _addToSelectionCmd;
        /// <summary>
        /// Adds the node's feature to the existing selection instead of replacing it.
        /// </summary>
        public ICommand AddToSelectionCmd =>
            _addToSelectionCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is FENode feNode)
                        {
                            var matchingLayer = GetMatchingLayer(feNode);
                            if (matchingLayer != null)
                            {
                                var selSetBuilder = new SelectionSetBuilder();
                                selSetBuilder.Add(matchingLayer, feNode.GdbOid);
                                MapView.Active.Map.SetSelection(selSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                            }
                        }
                    });
                },
                (param) =>
                {
                    if (param is FENode)
                    {
                        return true;
                    }
                    return false;
                });

        /// <summary>
        /// Walks the node and all its descendants depth-first, adding feature and sounding object
        /// IDs to the selection. Other node kinds add nothing themselves, but their children are
        /// still visited.
        /// </summary>
        private void SelectAllRecursive(ErrorNode errNode)
        {
            if (errNode is FENode feNode)
            {
                var matchingLayer = GetMatchingLayer(feNode);
                if (matchingLayer != null)
                {
                    var selSetBuilder = new SelectionSetBuilder();
                    selSetBuilder.Add(matchingLayer, feNode.GdbOid);
                    MapView.Active.Map.SetSelection(selSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                }
            }
            else if (errNode is SoundingNode soundingNode)
            {
                var matchingLayer = GetMatchingLayer(soundingNode);
                if (matchingLayer != null)
                {
                    var selSetBuilder = new SelectionSetBuilder();
                    foreach (var gdbOid in soundingNode.GdbOids)
                    {
                        selSetBuilder.Add(matchingLayer, gdbOid);
                        MapView.Active.Map.SetSelection(selSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);

                    }
                }
            }
            foreach (var child in errNode.ChildrenNodes)
            {
                SelectAllRecursive(child);
            }

        }
        private RelayCommand _selectAllCmd;
        /// <summary>
        /// Clears the selection, then adds everything under one error node or under every error
        /// node of a check node. Disabled for error nodes whose NAME starts with "DS"; enabled for
        /// a null NAME and for any other parameter.
        /// </summary>
        public ICommand SelectAllCmd =>
            _selectAllCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is ErrorNode errNode)
                        {
                            MapView.Active.Map.ClearSelection();
                            SelectAllRecursive(errNode);
                        }
                        else if (param is S58CheckNode checkNode)
                        {
                            MapView.Active.Map.ClearSelection();
                            foreach (var errorNode in checkNode.ErrorNodes)
                            {
                                SelectAllRecursive(errorNode);
                            }
                        }
                    });
                },
                (param) =>
                {
                    if (param is ErrorNode errNode)
                    {
                        if (errNode.NAME?.StartsWith("DS") == true)
                        {
                            return false;
                        }
                    }
                    return true;
                });

        private RelayCommand _zoomToCmd;
        /// <summary>
        /// Feature nodes zoom through their matched layer and object ID; edge, connected-node,
        /// isolated-node and sounding nodes zoom to their own geometry after projecting it to the
        /// map's spatial reference. Enabled only for error nodes with a non-null NAME that does not
        /// start with "DS", because null?.StartsWith gives null, which is not false.
        /// </summary>
        public ICommand ZoomToCmd =>
            _zoomToCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is FENode feNode)
                        {
                            var matchingLayer = GetMatchingLayer(feNode);
                            if (matchingLayer != null)
                            {
                                _ = MapView.Active.ZoomToAsync((BasicFeatureLayer)matchingLayer, feNode.GdbOid);
                            }
                        }
                        else if (param is VENode veNode)
                        {
                            if (veNode.Polyline != null)
                            {
                                var polyline = ProjectGeometry(veNode.Polyline, MapView.Active.Extent.SpatialReference);
                                _ = MapView.Active.ZoomToAsync(polyline);
                            }
                        }
                        else if (param is VCNode vcNode)
                        {
                            if (vcNode.MapPoint != null)
                            {
                                var point = ProjectGeometry(vcNode.MapPoint, MapView.Active.Extent.SpatialReference);
                                _ = MapView.Active.ZoomToAsync(point);
                            }
                        }
                        else if (param is VINode viNode)
                        {
                            if (viNode.MapPoint != null)
                            {
                                var point = ProjectGeometry(viNode.MapPoint, MapView.Active.Extent.SpatialReference);
                                _ = MapView.Active.ZoomToAsync(point);
                            }
                        }
                        else if (param is SoundingNode soundingNode)
                        {
                            if (soundingNode.MapPoint != null)
                            {
                                var point = ProjectGeometry(soundingNode.MapPoint, MapView.Active.Extent.SpatialReference);
                                _ = MapView.Active.ZoomToAsync(point);
                            }
                        }

                    });

                },
                (param) =>
                {
                    if (param is ErrorNode errNode)
                    {
                        if (errNode.NAME?.StartsWith("DS") == false)
                        {
                            return true;
                        }
                    }
                    return false;
                });

        private RelayCommand _panToCmd;
        /// <summary>
        /// Handles the same node kinds as ZoomToCmd with the same enable rule, but passes the
        /// stored geometry to PanToAsync as it is.
        /// </summary>
        public ICommand PanToCmd =>
            _panToCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is FENode feNode)
                        {
                            var matchingLayer = GetMatchingLayer(feNode);
                            if (matchingLayer != null)
                            {
                                MapView.Active.PanToAsync((BasicFeatureLayer)matchingLayer, feNode.GdbOid);
                            }
                        }
                        else if (param is VENode veNode)
                        {
                            if (veNode.Polyline != null)
                            {
                                MapView.Active.PanToAsync(veNode.Polyline);
                            }
                        }
                        else if (param is VCNode vcNode)
                        {
                            if (vcNode.MapPoint != null)
                            {
                                MapView.Active.PanToAsync(vcNode.MapPoint);
                            }
                        }
                        else if (param is VINode viNode)
                        {
                            if (viNode.MapPoint != null)
                            {
                                MapView.Active.PanToAsync(viNode.MapPoint);
                            }
                        }
                        else if (param is SoundingNode soundingNode)
                        {
                            if (soundingNode.MapPoint != null)
                            {
                                MapView.Active.PanToAsync(soundingNode.MapPoint);
                            }
                        }

                    });

                },
                (param) =>
                {
                    if (param is ErrorNode errNode)
                    {
                        if (errNode.NAME?.StartsWith("DS") == false)
                        {
                            return true;
                        }
                    }
                    return false;
                });

        private RelayCommand _zoomToErrorGeometryCmd;
        /// <summary>
        /// Prefers the error geometry over the primitive geometry, turns that overlay on, and zooms
        /// to it in the map's spatial reference. Enabled when either geometry exists.
        /// </summary>
        public ICommand ZoomToErrorGeometryCmd =>
            _zoomToErrorGeometryCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is ErrorNode errNode)
                        {
                            if (errNode.ErrorGeometry != null)
                            {
                                errNode.ErrorGeometryToggledOn = true;
                                var geom = ProjectGeometry(errNode.ErrorGeometry, MapView.Active.Extent.SpatialReference);
                                _ = MapView.Active.ZoomToAsync(geom);
                            }
                            else if (errNode.PrimitiveGeometry != null)
                            {
                                errNode.PrimitiveGeometryToggledOn = true;
                                var geom = ProjectGeometry(errNode.PrimitiveGeometry, MapView.Active.Extent.SpatialReference);
                                _ = MapView.Active.ZoomToAsync(geom);
                            }
                        }
                    });
                },
                (param) =>
                {
                    if (param is ErrorNode errNode)
                    {
                        if (errNode.ErrorGeometry != null || errNode.PrimitiveGeometry != null)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                );

        private RelayCommand _panToErrorGeometryCmd;
        /// <summary>
        /// Same choice of geometry and overlay as the zoom variant, then pans to that geometry.
        /// </summary>
        public ICommand PanToErrorGeometryCmd =>
            _panToErrorGeometryCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is ErrorNode errNode)
                        {
                            if (errNode.ErrorGeometry != null)
                            {
                                errNode.ErrorGeometryToggledOn = true;
                                MapView.Active.PanToAsync(errNode.ErrorGeometry);
                            }
                            else if (errNode.PrimitiveGeometry != null)
                            {
                                errNode.PrimitiveGeometryToggledOn = true;
                                MapView.Active.PanToAsync(errNode.PrimitiveGeometry);
                            }
                        }
                    });
                },
                (param) =>
                {
                    if (param is ErrorNode errNode)
                    {
                        if (errNode.ErrorGeometry != null || errNode.PrimitiveGeometry != null)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                );

        private RelayCommand _flashCmd;
        /// <summary>
        /// Flashes the matched feature of a feature node; no other node kind enables it.
        /// </summary>
        public ICommand FlashCmd =>
            _flashCmd ??= new RelayCommand(
                async (param) =>
                {
                    await QueuedTask.Run(() =>
                    {
                        if (param is FENode feNode)
                        {
                            var matchingLayer = GetMatchingLayer(feNode);
                            if (matchingLayer != null)
                            {
                                MapView.Active.FlashFeature((BasicFeatureLayer)matchingLayer, feNode.GdbOid);
                            }
                        }
                    });
                },
                (param) =>
                {
                    if (param is FENode)
                    {
                        return true;
                    }
                    return false;
                });

        private RelayCommand _removeAllErrorOverlays;
        public ICommand RemoveAllErrorOverlaysCmd =>
        _removeAllErrorOverlays ??= new RelayCommand(
            RemoveAllErrorOverlays,
            () =>
            {
                return true;
            }
            );

        /// <summary>
        /// Does nothing before the first run or after the results are cleared.
        /// </summary>
        private void RemoveAllErrorOverlays()
        {
            _validationResultsVM?.RemoveAllErrorOverlays();
        }


        /// <summary>
        /// Cleared at the start of each run and in ValidateCurrentExtent.
        /// </summary>
        string _searchText = "";
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        bool _isCriticalBtnChecked;
        public bool IsCriticalBtnChecked
        {
            get => _isCriticalBtnChecked;
            set => SetProperty(ref _isCriticalBtnChecked, value);
        }

        bool _isErrorBtnChecked;
        public bool IsErrorBtnChecked
        {
            get => _isErrorBtnChecked;
            set => SetProperty(ref _isErrorBtnChecked, value);
        }

        bool _isWarningBtnChecked;
        public bool IsWarningBtnChecked
        {
            get => _isWarningBtnChecked;
            set => SetProperty(ref _isWarningBtnChecked, value);
        }

        /// <summary>
        /// Sets all three category toggles together: on after a run that found errors, off when a
        /// run starts.
        /// </summary>
        public void CheckToggleButtons (bool check = true)
        {
            IsCriticalBtnChecked = check;
            IsErrorBtnChecked = check;
            IsWarningBtnChecked = check;
        }
        // Button Command to Toggle buttons listeners
        private RelayCommand _toggleErrorTreeCmd;
        public ICommand ToggleErrorTreeCmd =>
        _toggleErrorTreeCmd ??= new RelayCommand(
            ToggleNodesVisibility,
            () =>
            {
                return true;
            }
            );

        /// <summary>
        /// A check node is visible only when the toggle for its category is checked; a category
        /// other than the three is always hidden. For example, with only Critical checked, error
        /// and warning check nodes are hidden.
        /// </summary>
        private void ToggleNodesVisibility()
        {
            if (S58ValidationResultsVM == null)
            {
                return;
            }
            foreach (var node in S58ValidationResultsVM.S58CheckNodeCollectionRO)
            {
                node.IsVisible = (IsCriticalBtnChecked && node.S58Check.Category == S58Category.Critical ||
                                       IsErrorBtnChecked && node.S58Check.Category == S58Category.Error ||
                                       IsWarningBtnChecked && node.S58Check.Category == S58Category.Warning);
            }
        }

        /// <summary>
        /// Applies the text as the tree filter and recounts the visible nodes. It does nothing when
        /// there are no results or no tree view.
        /// </summary>
        internal void SearchErrorTree(object searchText)
        {
            if (S58ValidationResultsVM == null || S58ValidationResultsVM.S58CheckNodeCollectionView == null)
            {
                return;
            }
            S58ValidationResultsVM.SetSearchFilter(searchText.ToString());
            S58ValidationResultsVM.UpdateViewCount(searchText.ToString());
        }
        #endregion

        /// <summary>
        /// Ends the callback registration, then disposes each products source still in the list.
        /// </summary>
        public void Dispose()
        {
            (_maritimeService as IDesktopServiceRegisterSync)?.Unadvise();
            foreach (var products in _productsSourceCollection)
            {
                products.Dispose();
            }
        }

        bool _hasInvalidConfig;
        /// <summary>
        /// The setter updates the options tooltip before storing the value, so the tooltip always
        /// matches the latest assignment.
        /// </summary>
        public bool HasInvalidConfig
        {
            get => _hasInvalidConfig;
            set
            {
                if (value)
                {
                    OpenOptionsDialogTooltip = Resources.S58ErrorManagerRes.InvalidConfigMessage;
                }
                else
                {
                    OpenOptionsDialogTooltip = Resources.S58ErrorManagerRes.OpenOptionsDialogTooltip;
                }
                SetProperty(ref _hasInvalidConfig, value);
            }
        }

        string _openOptionsDialogTooltip = Resources.S58ErrorManagerRes.OpenOptionsDialogTooltip;
        public string OpenOptionsDialogTooltip
        {
            get => _openOptionsDialogTooltip;
            set => SetProperty(ref _openOptionsDialogTooltip, value);
        }


        /// <summary>
        /// Holds the validation settings read by the validate helpers and the snapshot callback.
        /// OpenConfigDialog reads them again after the dialog closes.
        /// </summary>
        private S58ErrorManagerOptionsModel _s58ErrMgrOptionsModel = new S58ErrorManagerOptionsModel();

        #region OpenConfigDialogCmd

        // Open Config Dialog Command
        private RelayCommand _openConfigDialogCmd;
        public ICommand OpenConfigDialogCmd =>
        _openConfigDialogCmd ??= new RelayCommand(
            OpenConfigDialog,
            () =>
            {
                return true;
            }
            );

        /// <summary>
        /// Shows the options dialog modally, passing whether the selected workspace is IENC.
        /// Settings are read again whatever the dialog result, and the invalid-configuration flag
        /// is refreshed.
        /// </summary>
        private void OpenConfigDialog()
        {
            RefreshInvalidConfigStatus();
            var dialogVM = new S58ErrorManagerOptionsViewModel();
            if (SelectedProductsSource != null)
            {
                dialogVM.IsIENCWorkspace = SelectedProductsSource.IsIENCWorkspace;
            }
            DialogManager.ShowDialog(dialogVM);
            var result = dialogVM.DialogResult;
            _s58ErrMgrOptionsModel.ReadSettings();
            RefreshInvalidConfigStatus();
        }

        public void RefreshInvalidConfigStatus()
        {
            // Sets HasInvalidConfig to the inverse of the options model's validity check.
            HasInvalidConfig = !_s58ErrMgrOptionsModel.IsValid();
        }
        #endregion
    }
}
