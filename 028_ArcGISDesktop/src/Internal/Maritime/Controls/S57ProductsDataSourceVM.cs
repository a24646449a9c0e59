/*
 * Maintains a tree of series and product nodes for one S-57 or dual-fuel geodatabase and exposes
 * it to a multi-select tree view. InitializeProductsAndSeries runs on the QueuedTask thread. It
 * opens the product definition, export and coverage datasets, reads every definition row, and
 * places each product node under the series built from the row's slash-separated Series path. One
 * lock guards the root collection and is also registered for WPF collection synchronization, so
 * background loads and UI binding share it. Edit methods refresh the version, reopen the tables,
 * write rows inside ApplyEdits and then move nodes to match; search, selection and cut/paste state
 * are bound properties on the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class S57ProductsDataSourceVM : PropertyChangedBase, IDisposable, ITreeViewMultipleRootNode, ITreeViewRootNode, IMultiSelectTreeViewModel
    {

        #region Fields

        /// <summary>
        /// Single lock shared by every change to the root node collection. It is also handed to the
        /// binding helper so WPF reads that collection and the selected-names collection under the
        /// same lock while QueuedTask code changes them.
        /// </summary>
        private object _collectionLock = new object();
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        /// <summary>
        /// Root level of the tree. Only FindOrCreateSeries adds to it, so it holds series nodes;
        /// products hang below their series.
        /// </summary>
        private ObservableCollection<IPMTreeNode> _pmTreeNodes { get; set; } = new ObservableCollection<IPMTreeNode>();

        /// <summary>
        /// Read-only wrapper over _pmTreeNodes, created in the constructor. It reflects every later
        /// add or clear without exposing mutation.
        /// </summary>
        private PMTreeNodeRO _pmTreeNodesRO;
        public PMTreeNodeRO PMTreeNodes
        {
            // Registers the wrapper for cross-thread synchronization on every read before
            // returning it, so any binding that reaches the collection through this getter is
            // covered.
            get
            {
                _collectionBindingHelper.EnableCollectionSynchronization(_pmTreeNodesRO, _collectionLock);
                return _pmTreeNodesRO;
            }
        }

        public SortedList<object, string> CVDomainPRSP { get; set; } = new SortedList<object, string>();
        public SortedList<object, string> CVDomainINTU { get; set; } = new SortedList<object, string>();
        public SortedList<object, string> CVDomainAGEN { get; set; } = new SortedList<object, string>();
        public List<int> ListCSCLs { get; set; } = new List<int>();
        private string _conectionString = "";
        private string _trimmedConnectionString = "";
        private string _shortFormattedConnectionString = "";
        private string _longFormattedConnectionString = "";

        private string _qualifiedProdDefnTableName;
        private string _qualifiedProdExportsTableName;
        private string _qualifiedProdDefnProdCovName;
        private string _qualifiedProdDefnProdExpName;
        private string _qualifiedProdCovFeatClassName;
        private S57ProductManagerVM _productManager;
        /// <summary>
        /// Set once the initial load finishes. InitializeProductsAndSeries returns at once while it
        /// is true, and Clear resets it to force a full reload.
        /// </summary>
        private bool _productsListInitialized;

        private string _dbName;
        private string _owner;
        private bool _isDualFuel;

        /// <summary>
        /// Geodatabase supplied by the caller. Dispose releases it, so this object owns it after
        /// construction.
        /// </summary>
        private Geodatabase _gdb;
        private Table _prodDefnTable;
        private Table _prodExportsTable;
        /// <summary>
        /// The two relationship classes are opened lazily the first time related coverages or
        /// exports are requested, and they are kept until Dispose.
        /// </summary>
        private RelationshipClass _prodDefnProdCovrRelnClass;
        private RelationshipClass _prodDefnProdExportRelnClass;

        private string _workspaceLocalPath;
        private bool _isOwnerConnection;

        private bool _hasCutProduct;
        private bool _productsPasted;
        private List<S57ProductNodeVM> _cutProducts;
        private string _cutProductMessage = "";
        private string _pastedProductMessage = "";
        private bool _productModifiedExternally;
        private string _productModifiedExternallyMessage = "";

        private string _searchText = "";
        private ListCollectionView _pmTreeNodesView;
        private bool _mulipleProductsSelected;
        private bool _singleProductSelected;
        private int _numberOfProductsSelected;
        private IPMTreeNode _selectedPMTreeNode;
        private ObservableCollection<string> _selectedProductNames = new ObservableCollection<string>();
        private ReadOnlyObservableCollection<string> _selectedProductNamesRO;
        /// <summary>
        /// UpdateSelection reads the selected items from here, and RejectExport and Clear reset it.
        /// </summary>
        public TreeViewSelection ItemSelection { get; set; } = new TreeViewSelection();

        #endregion

        #region Properties

        /// <summary>
        /// Set during InitializeProductsAndSeries from the Nautical feature dataset, or the
        /// ElectronicNavigationalChart one for dual-fuel workspaces.
        /// </summary>
        public SpatialReference SpatialReference
        {
            get;
            set;
        }

        /// <summary>
        /// Only raises a change notification; filtering takes effect through SetSearchFilter and
        /// ResetSearchFilter.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set { this.SetProperty(ref _searchText, value, () => SearchText); }
        }

        public void ResetSearchFilter()
        {
            // Runs under the collection lock so removing the filter and resetting each series
            // cannot interleave with a load that adds series.
            lock (_collectionLock)
            {
                // clear all the highlights and filters
                if (PMTreeNodesView != null)
                {
                    PMTreeNodesView.Filter = null;
                    PMTreeNodesView.Refresh();
                }
                // Clearing the root filter alone would leave child views filtered and names
                // highlighted, so every series is reset too.
                foreach (var pmTreeNode in PMTreeNodes)
                {
                    if (pmTreeNode is S57SeriesVM)
                    {
                        var seriesNode = pmTreeNode as S57SeriesVM;
                        // clear the filter & highlight on the series
                        seriesNode.ResetSearchFilter();
                        seriesNode.HighlightedName.Reset();
                    }
                }
            }
        }

        public void SetSearchFilter(string searchText)
        {
            // Keeps a root node only when it is a series whose own name contains the text,
            // ignoring case, or whose filtered child view still has items. Example: searching
            // "harb" keeps a series "Harbours" and highlights its name. It also keeps and expands
            // a series "Coastal" when one of its products or sub-series matches.
            Predicate<object> contains = delegate (object obj)
            {
                // is this object a series?
                var seriesNode = obj as S57SeriesVM;
                if (seriesNode == null)
                    return false;

                // to function properly, all series nodes must be kept expanded. if one opts to not expand a series node then one cannot expand it
                // in order to clear a search. logic where by the tree view item expanded property is bound on and set to false only after search text
                // has been cleared does not fix function properly.

                bool shouldKeepNodeInTreeView = false;
                // if the series name matches search then we should highlight the search string on the series name
                if (S57ProductManagerUtils.ContainsIgnoreCase(seriesNode.Name, searchText))
                {
                    seriesNode.HighlightedName.Highlight(searchText);
                    shouldKeepNodeInTreeView = true;
                }

                // if there are products then no need to highlight the series name
                if (seriesNode.HasProducts || seriesNode.HasSeries)
                {
                    // Applies the same search down the subtree first, so the emptiness test below
                    // reflects the filtered children.
                    seriesNode.SetSearchFilter(searchText);

                    if (!seriesNode.PMTreeNodesView.IsEmpty)
                    {
                        // was there a match?
                        seriesNode.IsExpanded = true;
                        shouldKeepNodeInTreeView = true;
                    }
                }
                return shouldKeepNodeInTreeView;
            };

            lock (_collectionLock)
            {
                PMTreeNodesView.Filter = contains;
                PMTreeNodesView.Refresh();
            }
        }

        public System.ComponentModel.ICollectionView PMTreeNodesView
        {
            get
            {
                // Created lazily from the default view of PMTreeNodes, so it is obtained through
                // the synchronized getter; the custom comparer fixes the display order of root
                // nodes.
                if (_pmTreeNodesView == null)
                {
                    _pmTreeNodesView = (ListCollectionView)CollectionViewSource.GetDefaultView(PMTreeNodes);
                    _pmTreeNodesView.CustomSort = new PMTreeNodesComparer();
                }
                return _pmTreeNodesView;
            }
        }
        #endregion
        /// <summary>
        /// Derives the workspace path and the raw, trimmed, long and short connection strings once
        /// from the geodatabase. Tables are not opened until InitializeProductsAndSeries runs.
        /// </summary>
        public S57ProductsDataSourceVM(Geodatabase gdb, string dbname, string owner, bool isDualFuel, S57ProductManagerVM productManager)
            : base()
        {
            _pmTreeNodesRO = new PMTreeNodeRO(_pmTreeNodes);
            _gdb = gdb;
            _dbName = dbname;
            _owner = owner;
            _isDualFuel = isDualFuel;
            _productManager = productManager;

            this.WorkspaceLocalPath = _gdb.GetPath().LocalPath;
            this.ConnectionString = _gdb.GetConnectionString();
            this.TrimmedConnectionString = MaritimeUtilities.TrimConnectionString(this.ConnectionString);
            (string longFormattedConnectionString, string shortFormattedConnectionString) = S57ProductManagerUtils.GetFormattedConnectionStrings(_gdb.GetConnector());
            this.LongFormattedConnectionString = longFormattedConnectionString;
            this.ShortFormattedConnectionString = shortFormattedConnectionString;
            // Read-only wrapper over the names of selected products, filled by UpdateSelection.
            _selectedProductNamesRO = new ReadOnlyObservableCollection<string>(_selectedProductNames);
        }

        public S57ProductManagerVM ProductManager
        {
            get
            {
                return _productManager;
            }
        }

        /// <summary>
        /// Called first in every load and edit below, before any table is opened or searched.
        /// </summary>
        public void RefreshVersion()
        {
            S57ProductManagerVM.RefreshGDBVersion(_gdb);
        }

        /// <summary>
        /// Closes and reopens the definition table, the export table and the coverage feature class
        /// by the qualified names computed in InitializeProductsAndSeries, so that method must have
        /// run first. The edit methods call this right after RefreshVersion.
        /// </summary>
        public void ReloadProductTables()
        {
            _prodDefnTable.Dispose();
            _prodDefnTable = _gdb.OpenDataset<Table>(_qualifiedProdDefnTableName);
            _prodExportsTable.Dispose();
            _prodExportsTable = _gdb.OpenDataset<Table>(_qualifiedProdExportsTableName);
            ProductCoverageFeatureClass.Dispose();
            ProductCoverageFeatureClass = _gdb.OpenDataset<FeatureClass>(_qualifiedProdCovFeatClassName);
        }

        public Task InitializeProductsAndSeries()
        {
            // A repeated call after a successful load does nothing. If the load threw, the flag
            // stays false and the next call tries again.
            if (_productsListInitialized)
                return Task.CompletedTask;

            return QueuedTask.Run(() =>
            {
                RefreshVersion();

                SQLSyntax sqlSyntax = _gdb.GetSQLSyntax();

                string prodDefnTableName = "ProductDefinitions";
                string prodExportsTableName = "ProductExports";
                string prodCoverageTableName = "ProductCoverage";
                string prodDefnProdCovrTableName = "ProductDefinitions_ProductCoverage";
                string prodDefnProdExpTableName = "ProductDefinitions_ProductExports";
                string nauticalName = "Nautical";
                // Dual-fuel workspaces use S57-prefixed table and relationship names and a
                // different feature dataset for the spatial reference. All names are then
                // qualified with the database and owner given to the constructor.
                if (_isDualFuel)
                {
                    prodDefnTableName = "S57ProductDefinitions";
                    prodCoverageTableName = "S57ProductCoverage";
                    prodExportsTableName = "S57ProductExports";
                    prodDefnProdCovrTableName = "S57ProductDefn_S57ProductCov";
                    prodDefnProdExpTableName = "S57ProductDefn_S57ProductExports";
                    nauticalName = "ElectronicNavigationalChart";
                }

                // populate
                _qualifiedProdDefnTableName = sqlSyntax.QualifyTableName(_dbName, _owner, prodDefnTableName);
                _qualifiedProdExportsTableName = sqlSyntax.QualifyTableName(_dbName, _owner, prodExportsTableName);
                _qualifiedProdDefnProdCovName = sqlSyntax.QualifyTableName(_dbName, _owner, prodDefnProdCovrTableName);
                _qualifiedProdDefnProdExpName = sqlSyntax.QualifyTableName(_dbName, _owner, prodDefnProdExpTableName);
                _qualifiedProdCovFeatClassName = sqlSyntax.QualifyTableName(_dbName, _owner, prodCoverageTableName);

                // Any dataset left from an earlier load is disposed before reopening. A null
                // result from OpenDataset becomes an exception that names the dataset.
                _prodDefnTable?.Dispose();
                _prodDefnTable = _gdb.OpenDataset<Table>(_qualifiedProdDefnTableName);
                if (_prodDefnTable == null)
                    throw new Exception("Unable to open " + _qualifiedProdDefnTableName + " table! Invalid S-57 or dual-fuel workspace.");

                // HasPublishedField must be set here, before GetProductDefinitionQueryFilter and
                // CreateProductNode run, because both use it to decide whether to touch the
                // Published column.
                if (_prodDefnTable.GetDefinition().FindField("Published") >= 0)
                    this.HasPublishedField = true;

                _prodExportsTable?.Dispose();
                _prodExportsTable = _gdb.OpenDataset<Table>(_qualifiedProdExportsTableName);
                if (_prodExportsTable == null)
                    throw new Exception("Unable to open " + _qualifiedProdExportsTableName + " table! Invalid S-57 or dual-fuel workspace.");

                ProductCoverageFeatureClass?.Dispose();
                ProductCoverageFeatureClass = _gdb.OpenDataset<FeatureClass>(_qualifiedProdCovFeatClassName);
                if (ProductCoverageFeatureClass == null)
                    throw new Exception("Unable to open " + _qualifiedProdCovFeatClassName + " feature class! Invalid S-57 or dual-fuel workspace.");

                QueryFilter prodDefFilter;
                string qualifiedNauticalName = sqlSyntax.QualifyTableName(_dbName, _owner, nauticalName);
                using (FeatureDatasetDefinition fdd = _gdb.GetDefinition<FeatureDatasetDefinition>(qualifiedNauticalName))
                {
                    this.SpatialReference = fdd.GetSpatialReference();
                }

                // only for a remote database does the connecting user decide whether this is the owner connection
                IsOwnerConnection = true;
                // Other geodatabase types keep the default of true. For a remote database the flag
                // is true only when the connecting user matches the owner, compared without regard
                // to case; it is false when the connector is not a DatabaseConnectionProperties.
                if (_gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase)
                {
                    DatabaseConnectionProperties dbConnProps = _gdb.GetConnector() as DatabaseConnectionProperties;
                    IsOwnerConnection = dbConnProps != null && dbConnProps.User.Equals(_owner, StringComparison.OrdinalIgnoreCase);
                }

                // Every definition row becomes a product node, and AddOrReplaceProductNode creates
                // any missing series along that row's path.
                prodDefFilter = GetProductDefinitionQueryFilter();
                using (var cursor = _prodDefnTable.Search(prodDefFilter, false))
                {
                    while (cursor.MoveNext())
                    {
                        using (var row = cursor.Current)
                        {
                            AddOrReplaceProductNode(row);
                        }
                    }
                }

                lock (_collectionLock)
                {
                    _productsListInitialized = true;
                }
            });
        }

        /// <summary>
        /// Clears the selection, empties the root collection under the lock and resets the load
        /// flag, so the next InitializeProductsAndSeries reads everything again.
        /// </summary>
        public void Clear()
        {
            ItemSelection.ClearSelection();
            lock (_collectionLock)
            {
                _pmTreeNodes.Clear();
            }
            _productsListInitialized = false;
        }

        /// <summary>
        /// Walks a slash-separated path one segment per recursion. At each level it reuses a series
        /// with exactly that name (case-sensitive) or creates one. Example: " Coastal/ Harbours
        /// /Approach" gives "Coastal" at the root, "Harbours" inside it and "Approach" inside that,
        /// and returns "Approach". A null, empty or whitespace path maps to the root series
        /// "DEFAULT"; "Coastal/" stops at "Coastal".
        /// </summary>
        public S57SeriesVM FindOrCreateSeries(S57SeriesVM parent, string seriesPath)
        {
            if (string.IsNullOrWhiteSpace(seriesPath))
                seriesPath = "DEFAULT";
            seriesPath = seriesPath.Trim();

            string seriesName = seriesPath;
            string childPath = "";
            int idx = seriesPath.IndexOf('/');
            if (idx > -1)
            {
                seriesName = seriesPath.Substring(0, idx).Trim();
                childPath = seriesPath.Substring(idx + 1).Trim();
            }

            // Lookups scan a copied list of the parent's children, or of the root when parent is
            // null.
            var collection = parent?.PMTreeNodes.ToList() ?? _pmTreeNodes.ToList();
            var series = collection.OfType<S57SeriesVM>().FirstOrDefault(x => x.Name == seriesName);
            if (series == null)
            {
                series = new S57SeriesVM(seriesName, parent, this);

                // Root series are added under the collection lock; nested ones go through the
                // parent's AddSeries.
                if (parent == null)
                {
                    lock (_collectionLock)
                    {
                        _pmTreeNodes.Add(series);
                    }
                }
                else
                {
                    parent.AddSeries(series);
                }
            }

            if (childPath.Length == 0)
                return series;

            return FindOrCreateSeries(series, childPath);
        }

        /// <summary>
        /// Same walk as FindOrCreateSeries but creates nothing. It
        /// returns null as soon as a segment is missing.
        /// </summary>
        public S57SeriesVM FindSeries(S57SeriesVM parent, string seriesPath)
        {
            if (seriesPath == null || seriesPath.Trim().Length == 0)
                seriesPath = "DEFAULT";
            seriesPath = seriesPath.Trim();

            string seriesName = seriesPath;
            string childPath = "";
            int idx = seriesPath.IndexOf('/');
            if (idx > -1)
            {
                seriesName = seriesPath.Substring(0, idx).Trim();
                childPath = seriesPath.Substring(idx + 1).Trim();
            }

            var collection = parent?.PMTreeNodes.ToList() ?? _pmTreeNodes.ToList();
            var series = collection.OfType<S57SeriesVM>().FirstOrDefault(x => x.Name == seriesName);
            if (series == null || childPath.Length == 0)
            {
                return series;
            }

            return FindSeries(series, childPath);
        }

        /// <summary>
        /// Removes only an empty series, one with no sub-series and no products. A root series is
        /// removed directly; otherwise each root series's RemoveSeries is asked in turn until one
        /// reports success.
        /// </summary>
        public void DeleteSeries(S57SeriesVM series)
        {
            if (series.HasSeries || series.HasProducts)
                return;

            bool removed = false;
            lock (_collectionLock)
            {
                removed = _pmTreeNodes.Remove(series);
            }

            if (removed)
                return;

            foreach (S57SeriesVM con in _pmTreeNodes.OfType<S57SeriesVM>())
            {
                if (con.RemoveSeries(series))
                    break;
            }
        }

        /// <summary>
        /// Builds the column list used by every product read. The object ID field name comes from
        /// the table definition, and Published is included only when that column exists.
        /// </summary>
        private QueryFilter GetProductDefinitionQueryFilter()
        {
            string subfields = $"GlobalID, {_prodDefnTable.GetDefinition().GetObjectIDField()}, DSNM, EDTN, UPDN, CSCL, Series";
            if (HasPublishedField)
                subfields = $"GlobalID, {_prodDefnTable.GetDefinition().GetObjectIDField()}, DSNM, EDTN, UPDN, CSCL, Series, Published";

            return new QueryFilter() { SubFields = subfields };
        }

        /// <summary>
        /// Reads the Series column of one definition row; a missing row and an empty value both
        /// yield "DEFAULT". Needs the definition table opened by InitializeProductsAndSeries.
        /// </summary>
        public string QuerySeriesForProduct(long productOid)
        {
            string seriesPath = null;
            var prodDefFilter = GetProductDefinitionQueryFilter();
            // Restricts the search to the single object ID.
            prodDefFilter.ObjectIDs = productOid.Yield().ToList();
            using (var cursor = _prodDefnTable.Search(prodDefFilter, false))
            {
                if (cursor.MoveNext())
                {
                    using (var row = cursor.Current)
                    {
                        seriesPath = Convert.ToString(row["Series"]);
                    }
                }
            }

            if (string.IsNullOrEmpty(seriesPath))
                seriesPath = "DEFAULT";

            return seriesPath;
        }

        /// <summary>
        /// Rereads one product on the QueuedTask thread and compares it with the node on screen. It
        /// returns null after showing a message and running the manager's tree refresh when the row
        /// is gone or its series path changed. It returns null quietly when nothing differs;
        /// otherwise it swaps the new node into the tree and returns it.
        /// </summary>
        public async Task<S57ProductNodeVM> ReloadProductIfChanged(S57ProductNodeVM oldProductNode)
        {
            S57ProductNodeVM newProductNode = await QueuedTask.Run(() =>
            {
                RefreshVersion();

                var prodDefFilter = GetProductDefinitionQueryFilter();
                prodDefFilter.ObjectIDs = oldProductNode.ObjectID.Yield().ToList();
                using (var cursor = _prodDefnTable.Search(prodDefFilter, false))
                {
                    if (cursor.MoveNext())
                    {
                        using (var row = cursor.Current)
                        {
                            return CreateProductNode(row);
                        }
                    }
                }

                return null;
            });

            if (newProductNode == null)
            {
                // Setting the message to empty also sets ProductModifiedExternally to false
                // through that property's setter.
                this.ProductModifiedExternallyMessage = "";
                // The product was deleted externally
                string messageCaption = string.Format(S57ProductManagerRes.ProductTreeWillRefresh);
                string messageBoxCaption = string.Format(S57ProductManagerRes.ProductTreeModified);
                MessageBox.Show(messageCaption, messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Information);

                ProductManager.RefreshTreeCmd.Execute(null);

                return null;
            }

            if (!newProductNode.IsDifferent(oldProductNode))
            {
                this.ProductModifiedExternallyMessage = "";

                return null; // no change
            }

            if (!newProductNode.HasSameSeriesPath(oldProductNode))
            {
                this.ProductModifiedExternallyMessage = "";

                string messageCaption1 = string.Format(S57ProductManagerRes.SeriesModifiedExternally, newProductNode.SeriesPath);
                string messageCaption2 = string.Format(S57ProductManagerRes.ProductTreeWillRefresh);
                string messageBoxCaption = string.Format(S57ProductManagerRes.ProductTreeModified);
                MessageBox.Show(messageCaption1 + " " + messageCaption2, messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Information);

                ProductManager.RefreshTreeCmd.Execute(null);

                return null;
            }

            // The old node is removed, by object ID, from the series found for the old node's
            // path. The new node is added to the series that CreateProductNode attached it to.
            S57SeriesVM oldSeriesVM = (S57SeriesVM)newProductNode.Parent;
            S57SeriesVM newSeriesVM = FindSeries(null, oldProductNode.SeriesPath);

            // A non-empty message also sets ProductModifiedExternally to true.
            this.ProductModifiedExternallyMessage = string.Format(S57ProductManagerRes.ProductModifiedExternally, newProductNode.Name);

            newSeriesVM.RemoveProduct(oldProductNode.ObjectID);
            oldSeriesVM.AddProduct(newProductNode);

            return newProductNode;
        }

        /// <summary>
        /// Rereads one definition row by object ID and swaps its node into the tree. Returns null
        /// when no row has that ID.
        /// </summary>
        public S57ProductNodeVM AddOrReplaceProductNode(long objectid)
        {
            var prodDefFilter = GetProductDefinitionQueryFilter();
            prodDefFilter.ObjectIDs = objectid.Yield().ToList();
            using (var cursor = _prodDefnTable.Search(prodDefFilter, false))
            {
                if (cursor.MoveNext())
                {
                    using (var row = cursor.Current)
                    {
                        return AddOrReplaceProductNode(row);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Loads every definition row with the given DSNM and replaces each node. Single quotes are
        /// doubled for the SQL literal, so AB'C becomes 'AB''C'; a null DSNM gives DSNM = ''.
        /// </summary>
        public List<S57ProductNodeVM> AddOrReplaceProductNodes(string dsnm)
        {
            List<S57ProductNodeVM> productList = new List<S57ProductNodeVM>();
            QueryFilter qf = GetProductDefinitionQueryFilter();
            qf.WhereClause = "DSNM = '" + dsnm?.Replace("'", "''") + "'";
            using (var cursor = _prodDefnTable.Search(qf, false))
            {
                while (cursor.MoveNext())
                {
                    using (var row = cursor.Current)
                    {
                        var prodDefn = AddOrReplaceProductNode(row);
                        if (prodDefn != null)
                            productList.Add(prodDefn);
                    }
                }
            }

            return productList;
        }

        /// <summary>
        /// Removing by object ID before adding keeps a reloaded product from appearing twice in its
        /// series.
        /// </summary>
        private S57ProductNodeVM AddOrReplaceProductNode(Row row)
        {
            S57ProductNodeVM newProdNode = CreateProductNode(row);
            S57SeriesVM parentNode = (S57SeriesVM)newProdNode.Parent;
            parentNode.RemoveProduct(newProdNode.ObjectID);
            parentNode.AddProduct(newProdNode);
            return newProdNode;
        }

        /// <summary>
        /// Rejects a path that is empty after trimming, that has a segment
        /// MaritimeUtilities.IsEmpty reports as empty, or that has a segment equal to DEFAULT in
        /// any letter case. Example: "Coastal/Harbours" passes, and "Coastal/default" fails.
        /// </summary>
        private bool IsValidPath(string path)
        {
            path = path.Trim();
            if (string.IsNullOrEmpty(path))
                return false;

            var names = path.Split('/');
            foreach (var name in names)
            {
                var nm = name.Trim();
                if (MaritimeUtilities.IsEmpty(nm))
                    return false;
                if (nm.ToUpper() == ("DEFAULT").ToUpper())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Maps one definition row to a product node, creating its series on the way. EDTN and UPDN
        /// fall back to 0 when the field value is null, and Published counts as true only for the
        /// value 1.
        /// </summary>
        private S57ProductNodeVM CreateProductNode(Row row)
        {
            string dsnm = (string)Convert.ToString(row["DSNM"]);
            short edtn = (short)(row["EDTN"] ?? (short)0);
            short updn = (short)(row["UPDN"] ?? (short)0);
            string cscl = (string)Convert.ToString(row["CSCL"]);
            string seriesPath = Convert.ToString(row["Series"]);
            if (seriesPath == null || seriesPath.Length == 0)
                seriesPath = "DEFAULT";

            bool isPublished = false;
            if (HasPublishedField)
                isPublished = ((short?)row["Published"] ?? 0) == 1;

            // An invalid path becomes null, including the literal DEFAULT set two steps above, and
            // FindOrCreateSeries maps null to the root DEFAULT series. Products in DEFAULT
            // therefore carry a null SeriesPath.
            if (!IsValidPath(seriesPath))
                seriesPath = null;

            S57SeriesVM seriesVM = FindOrCreateSeries(null, seriesPath);
            Guid glodalId = row.GetGlobalID();
            S57ProductNodeVM productVM = new S57ProductNodeVM((long)row.GetObjectID(), glodalId, dsnm, seriesVM)
            {
                EDTN = edtn,
                UPDN = updn,
                CSCL = cscl,
                SeriesPath = seriesPath,
                Published = isPublished
            };
            return productVM;
        }

        /// <summary>
        /// Opened by InitializeProductsAndSeries and reopened by ReloadProductTables.
        /// </summary>
        public FeatureClass ProductCoverageFeatureClass
        {
            get;
            private set;
        }

        #region ITreeViewRootNode Members

        /// <summary>
        /// Exposes the geodatabase handle as the tree root's handle.
        /// </summary>
        public IntPtr Handle
        {
            get { return _gdb.Handle; }
        }

        public KeyValuePair<object, string> DefaultPRSP { get; set; }
        public KeyValuePair<object, string> DefaultINTU { get; set; }
        public KeyValuePair<object, string> DefaultAGEN { get; set; }
        public int DefaultCSCL
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true during initialization only when the definition table has a Published field;
        /// nothing shown sets it back to false.
        /// </summary>
        public bool HasPublishedField
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Returns two lists of coverage object IDs related to the given products: first those
        /// whose CATCOV reads "1", then all others. If the relationship class cannot be opened, the
        /// exception is swallowed and both lists come back empty, and a later call tries to open it
        /// again.
        /// </summary>
        public Task<Tuple<List<long>, List<long>>> GetRelatedProductCoveragesAsync(List<long> productOids)
        {
            return QueuedTask.Run(() =>
            {
                var publishedOids = new List<long>();
                var unpublishedOids = new List<long>();

                if (_prodDefnProdCovrRelnClass == null)
                {
                    try
                    {
                        _prodDefnProdCovrRelnClass = _gdb.OpenDataset<RelationshipClass>(_qualifiedProdDefnProdCovName);
                    }
                    catch
                    {
                    }
                }

                if (_prodDefnProdCovrRelnClass != null)
                {
                    var rows = _prodDefnProdCovrRelnClass.GetRowsRelatedToOriginRows(productOids);
                    foreach (var cvrRow in rows)
                    {
                        var oid = cvrRow.GetObjectID();
                        if (Convert.ToString(cvrRow["CATCOV"]) == "1")
                            publishedOids.Add(oid);
                        else
                            unpublishedOids.Add(oid);

                        // Each related row is disposed as soon as its ID and CATCOV value are
                        // read.
                        cvrRow.Dispose();
                    }
                }

                return new Tuple<List<long>, List<long>>(publishedOids, unpublishedOids);
            });
        }

        /// <summary>
        /// Reads the export rows related to the given products into S57ProductExport objects on the
        /// QueuedTask thread, passing the progressor to it. Returns an empty list when the
        /// relationship class cannot be opened.
        /// </summary>
        public Task<List<S57ProductExport>> GetRelatedProductExportsAsync(List<long> productOids, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                var prodExports = new List<S57ProductExport>();

                if (_prodDefnProdExportRelnClass == null)
                {
                    try
                    {
                        _prodDefnProdExportRelnClass = _gdb.OpenDataset<RelationshipClass>(_qualifiedProdDefnProdExpName);
                    }
                    catch
                    {
                    }

                    if (_prodDefnProdExportRelnClass == null)
                        return prodExports;
                }

                var rowCol = _prodDefnProdExportRelnClass.GetRowsRelatedToOriginRows(productOids);
                try
                {

                foreach (var row in rowCol)
                {
                    var oid = row.GetObjectID();
                    var prodExportGUID = row.GetGlobalID();
                    string prodExportType = Convert.ToString(row["EXPORTTYPE"]);
                    string dsnm = Convert.ToString(row["DSNM"]);
                    // EDTN, UPDN, PROF and NIS_LAST_MOD are cast directly, so a row with another
                    // value type in those fields throws. ISDT and UADT become eight-digit
                    // year-month-day strings, or stay null when the value is not a DateTime.
                    short edtn = (short)row["EDTN"];
                    short updn = (short)row["UPDN"];
                    short prof = (short)row["PROF"];
                    string isdt = null;
                    if (row["ISDT"] is DateTime)
                    {
                        var dt = (DateTime)row["ISDT"];
                        isdt = dt.ToString("yyyyMMdd");
                    }
                    string uadt = null;
                    if (row["UADT"] is DateTime)
                    {
                        var dt = (DateTime)row["UADT"];
                        uadt = dt.ToString("yyyyMMdd");
                    }

                    string exportedby = Convert.ToString(row["NIS_EDITOR"]);
                    DateTime exporteddate = (DateTime)row["NIS_LAST_MOD"];
                    // The blob is the MemoryStream returned by the row indexer, stored on the
                    // export as is.
                    var blob = (MemoryStream)row["EXPORTDATA"];
                    var prodExport = new S57ProductExport(oid)
                    {
                        DSNM = dsnm,
                        EDTN = edtn,
                        UPDN = updn,
                        PROF = prof,
                        ISDT = isdt,
                        UADT = uadt,
                        ExportType = prodExportType,
                        ExportedBy = exportedby,
                        ExportedDate = exporteddate,
                        Blob = blob,
                        ExportGUID = prodExportGUID
                    };
                    prodExports.Add(prodExport);
                }
                }
                finally
                {

                // dispose
                foreach (var row in rowCol)
                {
                    // The finally block disposes every related row, even when building an export
                    // throws partway through.
                    row.Dispose();
                }
                }

                return prodExports;
            }, progressor);
        }

        #region Bound Properties

        public string WorkspaceLocalPath
        {
            get { return _workspaceLocalPath; }
            set
            {
                SetProperty(ref _workspaceLocalPath, value, () => WorkspaceLocalPath);
            }
        }

        public string ConnectionString
        {
            get { return _conectionString; }
            set
            {
                SetProperty(ref _conectionString, value, () => ConnectionString);
            }
        }

        public string TrimmedConnectionString
        {
            get { return _trimmedConnectionString; }
            set
            {
                SetProperty(ref _trimmedConnectionString, value, () => TrimmedConnectionString);
            }
        }

        public string ShortFormattedConnectionString
        {
            get { return _shortFormattedConnectionString; }
            set
            {
                SetProperty(ref _shortFormattedConnectionString, value, () => ShortFormattedConnectionString);
            }
        }

        public string LongFormattedConnectionString
        {
            get { return _longFormattedConnectionString; }
            set
            {
                SetProperty(ref _longFormattedConnectionString, value, () => LongFormattedConnectionString);
            }
        }

        public bool IsOwnerConnection
        {
            get { return _isOwnerConnection; }
            set
            {
                SetProperty(ref _isOwnerConnection, value, () => IsOwnerConnection);
            }
        }

        public bool HasCutProduct
        {
            get { return _hasCutProduct; }
            set
            {
                SetProperty(ref _hasCutProduct, value, () => HasCutProduct);
            }
        }

        public bool ProductsPasted
        {
            get { return _productsPasted; }
            set
            {
                SetProperty(ref _productsPasted, value, () => ProductsPasted);
            }
        }

        public List<S57ProductNodeVM> CutProducts
        {
            get { return _cutProducts; }
            set
            {
                // The old list has IsCut cleared and is then emptied in place, so passing the list
                // already held leaves it empty. The new list's items are marked cut, and
                // HasCutProduct follows whether the list has any items.
                if (_cutProducts != null)
                {
                    _cutProducts.ForEach((prod) => prod.IsCut = false);
                    _cutProducts.Clear();
                }
                SetProperty(ref _cutProducts, value, () => CutProducts);
                if (_cutProducts != null)
                {
                    _cutProducts.ForEach((prod) => prod.IsCut = true);
                }
                HasCutProduct = (_cutProducts != null && _cutProducts.Count > 0);
            }
        }

        public string CutProductMessage
        {
            get { return _cutProductMessage; }
            set
            {
                SetProperty(ref _cutProductMessage, value, () => CutProductMessage);
            }
        }

        public string PastedProductMessage
        {
            get { return _pastedProductMessage; }
            set
            {
                SetProperty(ref _pastedProductMessage, value, () => PastedProductMessage);
            }
        }

        public bool ProductModifiedExternally
        {
            get { return _productModifiedExternally; }
            set
            {
                SetProperty(ref _productModifiedExternally, value, () => ProductModifiedExternally);
            }
        }

        public string ProductModifiedExternallyMessage
        {
            get { return _productModifiedExternallyMessage; }
            set
            {
                // Only the exact empty string clears ProductModifiedExternally; null or any text
                // sets it. The flag changes before the message is stored.
                if (value == "")
                {
                    ProductModifiedExternally = false;
                }
                else
                {
                    ProductModifiedExternally = true;
                }

                SetProperty(ref _productModifiedExternallyMessage, value, () => ProductModifiedExternallyMessage);
            }
        }

        #endregion
        #region IDisposable Members

        /// <summary>
        /// Empties the tree, then disposes every opened dataset and the relationship classes, and
        /// finally the geodatabase taken in the constructor.
        /// </summary>
        public void Dispose()
        {
            Clear();
            _prodDefnTable?.Dispose();
            _prodExportsTable?.Dispose();
            ProductCoverageFeatureClass?.Dispose();
            _prodDefnProdCovrRelnClass?.Dispose();
            _prodDefnProdExportRelnClass?.Dispose();
            _gdb?.Dispose();
        }

        /// <summary>
        /// Marks a product's definition row as published and mirrors that on the node. Does nothing
        /// when the Published column is absent, the product is already published, or the product
        /// has no exports; the export rows are not changed.
        /// </summary>
        internal async Task PublishExport(S57ProductNodeVM productNode)
        {
            if (!HasPublishedField)
                return;
            // Only applies to S-57 Data
            if (HasPublishedField && productNode.Published == true)
                return;

            S57ProductExport s57ProductExport = productNode.Exports.FirstOrDefault();
            if (s57ProductExport == null)
                return;

            await QueuedTask.Run(() =>
            {
                RefreshVersion();
                ReloadProductTables();

                // Only the object ID and Published columns are fetched, and the store runs inside
                // ApplyEdits.
                QueryFilter qf = new QueryFilter();
                qf.ObjectIDs = productNode.ObjectID.Yield().ToList();
                string oidField = _prodDefnTable.GetDefinition().GetObjectIDField();
                qf.SubFields = oidField + ", Published";
                _gdb.ApplyEdits(() =>
                {
                    using (var cursor = _prodDefnTable.Search(qf, false))
                    {
                        if (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                row["Published"] = 1;
                                row.Store();
                            }
                        }
                    }
                }, true);
                // The node changes only after ApplyEdits returns, so an edit that throws leaves it
                // unpublished.
                productNode.Published = true;
            });
        }

        /// <summary>
        /// Writes a new Series value to the definition rows of the given products, then moves their
        /// nodes from the first product's series to the destination. Example: moving to "DEFAULT"
        /// stores null in Series, and FindOrCreateSeries(null, null) then returns the root DEFAULT
        /// series. That series's Path becomes each product's SeriesPath.
        /// </summary>
        internal async Task MoveToSeries(List<S57ProductNodeVM> products, string dstSeriePath)
        {
            await QueuedTask.Run(() =>
            {
                RefreshVersion();
                ReloadProductTables();

                // if no products given
                if (products.Count == 0)
                    return;

                QueryFilter qf = new QueryFilter();
                string oidField = _prodDefnTable.GetDefinition().GetObjectIDField();
                qf.ObjectIDs = products.Select((p) => p.ObjectID).ToList();
                qf.SubFields = oidField + ", Series";

                // assuming all to be in a series, take this from the item associated with the first row
                S57SeriesVM srcSerieVM = FindOrCreateSeries(null, products[0].SeriesPath);

                _gdb.ApplyEdits(() =>
                {
                    using (var cursor = _prodDefnTable.Search(qf, false))
                    {
                        while (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                // The first row turns "DEFAULT" into null; later rows and the node
                                // loop below then see null.
                                if (dstSeriePath == "DEFAULT")
                                    dstSeriePath = null;
                                row["Series"] = dstSeriePath;
                                row.Store();
                            }
                        }
                    }
                }, true);

                foreach (var product in products)
                {
                    S57SeriesVM dstSerieVM = FindOrCreateSeries(null, dstSeriePath);
                    product.SeriesPath = dstSerieVM.Path;
                    product.Parent = dstSerieVM;
                    dstSerieVM.AddProduct(product);
                    // Each product is added to the destination before it is removed by object ID
                    // from the source series.
                    srcSerieVM.RemoveProduct(product.ObjectID);
                }
            });
        }

        /// <summary>
        /// Writes each product's new Series text straight from the map, keyed by object ID; the
        /// tree nodes are not moved here. An empty map returns before any database work.
        /// </summary>
        internal async Task ModifySeriesPathForProducts(Dictionary<long, string> productIdToSeriesPath)
        {
            if (productIdToSeriesPath.IsEmpty())
                return;

            await QueuedTask.Run(() =>
            {
                RefreshVersion();
                ReloadProductTables();

                QueryFilter qf = new QueryFilter();
                qf.ObjectIDs = productIdToSeriesPath.Keys.ToList();
                string oidField = _prodDefnTable.GetDefinition().GetObjectIDField();
                qf.SubFields = oidField + ", Series";

                _gdb.ApplyEdits(() =>
                {
                    using (var cursor = _prodDefnTable.Search(qf, false))
                    {
                        while (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                // The object ID read back from each row is the key into the map;
                                // only the map's keys are queried, so each lookup finds its entry.
                                var oid = Convert.ToInt64(row[oidField]);
                                row["Series"] = productIdToSeriesPath[oid];
                                row.Store();
                            }
                        }
                    }
                }, true);
            });
        }

        /// <summary>
        /// Deletes the first export listed in the product's ExportsView, under the same Published
        /// guards as PublishExport, then rereads the product and selects the new node. Returns
        /// without change when the view has no first item.
        /// </summary>
        internal async Task RejectExport(S57ProductNodeVM productNode)
        {
            if (!HasPublishedField)
                return;
            // Only applies to S-57 Data
            if (HasPublishedField && productNode.Published == true)
                return;

            await QueuedTask.Run(() =>
            {
                RefreshVersion();
                ReloadProductTables();

                if (!productNode.ExportsView.MoveCurrentToFirst())
                    return;

                S57ProductExport s57ProductExport = productNode.ExportsView.CurrentItem as S57ProductExport;
                if (s57ProductExport == null)
                    return;

                QueryFilter qf = new QueryFilter();
                string oidField = _prodExportsTable.GetDefinition().GetObjectIDField();
                qf.ObjectIDs = s57ProductExport.ObjectID.Yield().ToList();

                _gdb.ApplyEdits(() =>
                {
                    using (var cursor = _prodExportsTable.Search(qf, false))
                    {
                        if (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                row.Delete();
                            }
                        }
                    }
                }, true);
            });
            // The reload is queued from the UI dispatcher onto the QueuedTask thread and not
            // awaited, so this method can return before the product node is replaced and
            // reselected.
            Application.Current.Dispatcher.Invoke(() =>
            {
                QueuedTask.Run(() =>
                {
                    var newProdNode = AddOrReplaceProductNode(productNode.ObjectID);
                    if (newProdNode != null)
                    {
                        this.ItemSelection.ClearSelection();
                        this.ItemSelection.SelectItem(newProdNode, true);
                    }
                });
            });

        }

        #endregion

        #region Selection Properties
        /// <summary>
        /// Recomputes the selection-derived properties from ItemSelection. The first selected item
        /// becomes both the selected node and the anchor, and the counts include only product
        /// nodes. Example: two products and one series give 2, with MultipleProductsSelected true
        /// and SingleProductSelected false; a series alone gives 0 with both false.
        /// </summary>
        public void UpdateSelection()
        {
            SelectedPMTreeNode = ItemSelection.SelectedItems.FirstOrDefault() as IPMTreeNode;
            ItemSelection.AnchorItem = ItemSelection.SelectedItems.FirstOrDefault();
            List<S57ProductNodeVM> selectedItems = ItemSelection.SelectedItems.OfType<S57ProductNodeVM>().ToList();
            _selectedProductNames.Clear();
            foreach (S57ProductNodeVM product in selectedItems)
            {
                _selectedProductNames.Add(product.Name);
            }
            NumberOfProductsSelected = selectedItems.Count;
            MultipleProductsSelected = NumberOfProductsSelected > 1;
            SingleProductSelected = NumberOfProductsSelected == 1;
        }

        public bool MultipleProductsSelected
        {
            get { return _mulipleProductsSelected; }
            set
            {
                SetProperty(ref _mulipleProductsSelected, value, () => MultipleProductsSelected);
            }
        }

        public bool SingleProductSelected
        {
            get { return _singleProductSelected; }
            set
            {
                SetProperty(ref _singleProductSelected, value, () => SingleProductSelected);
            }
        }

        public int NumberOfProductsSelected
        {
            get { return _numberOfProductsSelected; }
            set
            {
                SetProperty(ref _numberOfProductsSelected, value, () => NumberOfProductsSelected);
            }
        }

        public IPMTreeNode SelectedPMTreeNode
        {
            get { return _selectedPMTreeNode; }
            set
            {
                SetProperty(ref _selectedPMTreeNode, value, () => SelectedPMTreeNode);
            }
        }
        /// <summary>
        /// Like PMTreeNodes, this registers the names collection with the shared lock on every
        /// read.
        /// </summary>
        public ReadOnlyObservableCollection<string> SelectedProductNames
        {
            get
            {
                _collectionBindingHelper.EnableCollectionSynchronization(_selectedProductNamesRO, _collectionLock);
                return _selectedProductNamesRO;
            }
        }

        #endregion

        #region ITreeViewMultipleRootNode Members
        /// <summary>
        /// Builds a new snapshot on each read by casting every root node to TreeViewItemViewModel.
        /// Later changes to the root do not appear in a collection already returned.
        /// </summary>
        public ReadOnlyObservableCollection<TreeViewItemViewModel> Children
        {
            get
            {
                ObservableCollection<TreeViewItemViewModel> toReturn = new ObservableCollection<TreeViewItemViewModel>();
                foreach (var item in _pmTreeNodes)
                {
                    toReturn.Add((TreeViewItemViewModel)item);
                }
                return new ReadOnlyObservableCollection<TreeViewItemViewModel>(toReturn);
            }
        }

        #endregion

        #region ITreeViewRootNode Members

        /// <summary>
        /// Fixed answers for the tree root: no separate focus, and ancestors are expanded.
        /// </summary>
        public bool HasSeperateFocus
        {
            get { return false; }
        }

        public bool ExpandAncestors
        {
            get { return true; }
        }

        #endregion

        #region IExpandState Members

        /// <summary>
        /// State changes are accepted and ignored.
        /// </summary>
        public void ActivateState(string state)
        {
        }

        public void DeactivateState(string state)
        {
        }
        #endregion
    }
}
