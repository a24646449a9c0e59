/*
 * Loads product definitions from a geodatabase's ProductDefinitions table and keeps two bindable
 * lists, products and series, in step with it. GetProductsFromDB runs on the queued task thread.
 * It opens the table on first use, records connection strings and the Nautical dataset's spatial
 * reference, and returns a map from each product's global ID to its object ID, DSNM and series.
 * Callers pass that map to PopulateSeriesCollection and PopulateProductCollection, which compare
 * it with the current lists; the second also fetches coverage polygons for new products through a
 * relationship class. All list changes happen under one lock that is also registered for
 * cross-thread binding, and FilterAndSortProducts narrows the product view by map extent and
 * series.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using SortDescription = System.ComponentModel.SortDescription;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// One product row: GUID and name are fixed at construction, while series and coverage can be
  /// updated during a refresh.
  /// </summary>
  internal class ProductVM: PropertyChangedBase
  {
	  /// <summary>
	  /// Of the properties here, only ValidationMode raises change notification.
	  /// </summary>
	  private ValidationModeEnum _validationMode = ValidationModeEnum.FullProductExtent;

    public ProductVM(Guid guid, string name, string series, ProductsSourceVM parent)
    {
      ProductGUID = guid;
      ProductName = name;
      SeriesName = series;
      Parent = parent;
    }

    public Guid ProductGUID { get; }
    public string SeriesName { get; set; }
    public string ProductName { get; }
    public ProductsSourceVM Parent { get; }
    public Polygon Coverage { get; set; }

	  public ValidationModeEnum ValidationMode
	  {
		  get { return _validationMode; }
		  set { SetProperty(ref _validationMode, value, () => ValidationMode); }
	  }

		public Envelope ValidationExtent { get; set; }

    /// <summary>
    /// The copy shares the Coverage, ValidationExtent and Parent references with the original;
    /// reassigning a property on the copy leaves the original unchanged.
    /// </summary>
    public ProductVM ShallowCopy()
    {
      return (ProductVM)this.MemberwiseClone();
    }
  }

  /// <summary>
  /// Series entry whose Name is compared with ProductVM.SeriesName by the series filter.
  /// </summary>
  internal class SeriesVM
  {
    public SeriesVM(string name, ProductsSourceVM parent)
    {
      Name = name;
      Parent = parent;
    }
    public string Name { get; }
    public ProductsSourceVM Parent { get; }
  }

  internal class ProductsSourceVM: PropertyChangedBase, IDisposable
  {
    private ObservableCollection<ProductVM> _productCollection;
    private ReadOnlyObservableCollection<ProductVM> _productCollectionRO;
    private ObservableCollection<SeriesVM> _seriesCollection;
    private ReadOnlyObservableCollection<SeriesVM> _seriesCollectionRO;
    /// <summary>
    /// One lock guards both lists and their views; it is also handed to
    /// EnableCollectionSynchronization, so binding reads take the same lock.
    /// </summary>
    private readonly object _collectionLock = new object();
    private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

	private string _dbName;
	private string _owner;
    /// <summary>
    /// The geodatabase and the datasets opened from it are owned here and released in Dispose.
    /// </summary>
    private Geodatabase _gdb;
    /// <summary>
    /// Opened lazily by GetProductsFromDB and cached; when it is non-null, first-time setup is
    /// skipped.
    /// </summary>
    private Table _prodDefnTable;
    /// <summary>
    /// Opened lazily by GetProductCoverages and cached after it is found.
    /// </summary>
    private RelationshipClass _prodDefnProdCovrRelnClass;
    private string _connectionString = "";
    private string _shortFormattedConnectionString = "";
    private string _longFormattedConnectionString = "";
    private string _workspaceLocalPath;
    private ICollectionView _productsCollectionView;
    private ICollectionView _seriesCollectionView;

    /// <summary>
    /// No database work happens here; the read-only wrappers view the same underlying lists, so
    /// bindings see every later change.
    /// </summary>
    public ProductsSourceVM(Geodatabase gdb, string dbname, string owner)
    {
      _productCollection = new ObservableCollection<ProductVM>();
      _productCollectionRO = new ReadOnlyObservableCollection<ProductVM>(_productCollection);
      _seriesCollection = new ObservableCollection<SeriesVM>();
      _seriesCollectionRO = new ReadOnlyObservableCollection<SeriesVM>(_seriesCollection);
      _gdb = gdb;
		_dbName= dbname;
		_owner= owner;
    }

		public nint Handle { get => _gdb.Handle; }

		/// <summary>
		/// Returns (long, short) display strings. For a database connection, each part is added
		/// only when it is non-empty: user "u", instance "h", project instance "p", database "d"
		/// and version "v" give "u@h$p:d(v)", with "h" as the short form. File and mobile
		/// geodatabases give the full local path and the file name. Any other connector gives two
		/// empty strings.
		/// </summary>
		public static Tuple<string, string> GetFormattedConnectionStrings(Connector connector)
    {
      if (connector is DatabaseConnectionProperties)
      {
        DatabaseConnectionProperties props = connector as DatabaseConnectionProperties;
        string databaseHost = props.Instance;

        //Formatted Connection String
        string user = "";
        string instance = "";
        string database = "";
        string version = "";
        if (props.User != "")
        {
          user = props.User + "@";
        }
        if (props.ProjectInstance != "")
        {
          instance = "$" + props.ProjectInstance;
        }
        if (props.Version != "")
        {
          version = "(" + props.Version + ")";
        }
        if (props.Database != "")
        {
          database = ":" + props.Database;
        }
        string formattedConnectionString = $"{user}{databaseHost}{instance}{database}{version}";
        string shortFormattedConnectionString = databaseHost;
        return new Tuple<string, string>(formattedConnectionString, shortFormattedConnectionString);
      }
      if (connector is FileGeodatabaseConnectionPath)
      {
        string connectionString = (connector as FileGeodatabaseConnectionPath).Path.LocalPath;
        string fileName = System.IO.Path.GetFileName(connectionString);
        return new Tuple<string, string>(connectionString, fileName);
      }
      if (connector is MobileGeodatabaseConnectionPath)
      {
        string connectionString = (connector as MobileGeodatabaseConnectionPath).Path.LocalPath;
        string fileName = System.IO.Path.GetFileName(connectionString);
        return new Tuple<string, string>(connectionString, fileName);
      }
      return new Tuple<string, string>("", "");
    }

    /// <summary>
    /// Returns an empty map if the table cannot be opened or if any step of first-time setup
    /// throws. In that case the cached table is cleared, so the next call retries the whole setup.
    /// </summary>
    public async Task<Dictionary<Guid, Tuple<long, string, string>>> GetProductsFromDB()
    {
      Dictionary<Guid, Tuple<long, string, string>> allProductsGuidToOidDSNMSeries =
                          new Dictionary<Guid, Tuple<long, string, string>>();
      await QueuedTask.Run(() =>
      {
        try
        {
          if (_prodDefnTable == null)
          {
            var sqlSyntax = _gdb.GetSQLSyntax();
            var quotedProductsName = sqlSyntax.QualifyTableName(_dbName, _owner, "ProductDefinitions");
            _prodDefnTable = _gdb.OpenDataset<Table>(quotedProductsName);
            if (_prodDefnTable == null)
            {
              return;
            }

            // These property setters run on the queued task thread and raise change notification
            // from there.
            WorkspaceLocalPath = _gdb.GetPath().LocalPath;

            ConnectionString = MaritimeUtilities.TrimConnectionString(_gdb.GetConnectionString());
            Tuple<string, string> FormattedConnectionStrings = GetFormattedConnectionStrings(_gdb.GetConnector());
            LongFormattedConnectionString = FormattedConnectionStrings.Item1;
            ShortFormattedConnectionString = FormattedConnectionStrings.Item2;

            var quotedNauticalName = sqlSyntax.QualifyTableName(_dbName, _owner, "Nautical");
            using (var nauticalFD = _gdb.GetDefinition<FeatureDatasetDefinition>(quotedNauticalName))
            {
              SpatialReference = nauticalFD.GetSpatialReference();
            }
          }
        }
        catch
        {
          // Leaving a half-initialized table cached would skip setup on later calls, so it is
          // released and cleared.
          _prodDefnTable?.Dispose();
          _prodDefnTable = null;
          return;
        }

        if (_prodDefnTable == null)
        {
          return;
        }

        // IsIENCWorkspace comes from the PRSP field's default value; if the field is absent, the
        // property keeps its previous value.
        Field field = _prodDefnTable.GetDefinition().GetFields().Where(field => field.Name == "PRSP").FirstOrDefault();
        if (field != null)
        {
          using (field.GetDomain(null) as CodedValueDomain)
          {
            // This cast is outside the try block, so a default value that is not a PRSP surfaces
            // as an exception from the awaited task.
            PRSP productSpecification = (PRSP)field.GetDefaultValue(null);
            IsIENCWorkspace = (productSpecification == PRSP.IENC || productSpecification == PRSP.BIENC);
          }
        }

        QueryFilter productFilter = new QueryFilter();
        productFilter.SubFields = $"GlobalID, OBJECTID, DSNM, Series";
        // With a recycling cursor, each Row is valid only until the next MoveNext, so values are
        // copied out inside the using block.
        using (RowCursor proRowCursor = _prodDefnTable.Search(productFilter, true))
        {
          while(proRowCursor.MoveNext())
          {
            using (Row row = proRowCursor.Current)
            {
              string dsnm = Convert.ToString(row["DSNM"]);
              string series = Convert.ToString(row["Series"]).Trim();
              // Blank or whitespace-only series (a DBNull converts to "") are grouped under
              // "<NULL>" so they still appear as a series.
              if (series == "")
              {
                series = "<NULL>";
              }
              long oid = row.GetObjectID();
              Guid guid = (row.GetGlobalID());
              // If global IDs repeat, the last row read wins.
              allProductsGuidToOidDSNMSeries[guid] = new Tuple<long, string, string>(oid, dsnm, series);
            }
          }
        }
      }
      );
      return allProductsGuidToOidDSNMSeries;
    }

    /// <summary>
    /// Builds the set of distinct series plus the AllSeries entry, then removes stale entries and
    /// adds missing ones without clearing, so existing SeriesVM objects survive. Example: if every
    /// product is in series "A", the set is {"A", AllSeries}, the count is 2 and AllSeries is
    /// removed. With no products, only AllSeries remains.
    /// </summary>
    public void PopulateSeriesCollection(Dictionary<Guid, Tuple<long, string, string>> allProductsGuidToOidDSNMSeries)
    {
      //Populate the main series box
      HashSet<string> seriesNames = new HashSet<string>();
      foreach (KeyValuePair<Guid, Tuple<long, string, string>> kvp in allProductsGuidToOidDSNMSeries)
      {
        seriesNames.Add(kvp.Value.Item3);
      }
      seriesNames.Add(ArcGIS.Desktop.Internal.Maritime.Resources.S58ErrorManagerRes.AllSeries);

      // Iterating backwards keeps RemoveAt from shifting entries that have not yet been checked.
      for (int i = (_seriesCollection.Count - 1); i >= 0; i--)
      {
        if (!seriesNames.Contains(_seriesCollection[i].Name))
        {
          //It does not exist - remove.
          lock (_collectionLock)
          {
            _seriesCollection.RemoveAt(i);
          }
        }
      }

      foreach (string series in seriesNames)
      {
        if (_seriesCollection.FirstOrDefault(x => (x.Name == series)) == null)
        {
          //It does not exist - add.
          lock (_collectionLock)
          {
            _seriesCollection.Add(new SeriesVM(series, this));
          }
        }
      }

      if (_seriesCollection.Count() == 2)
      {
        //Remove the AllSeries Entry is it's the only other series.
        SeriesVM allSeries = _seriesCollection.FirstOrDefault(x => (x.Name == ArcGIS.Desktop.Internal.Maritime.Resources.S58ErrorManagerRes.AllSeries));
        if (allSeries != null)
        {
          lock (_collectionLock)
            _seriesCollection.Remove(allSeries);
        }
      }
    }

    /// <summary>
    /// Removes products whose GUID has disappeared or whose DSNM changed. It then adds entries for
    /// missing products, with coverage, and finally updates series names in place. Because
    /// ProductName is read-only, a renamed product is replaced by a new ProductVM rather than
    /// edited.
    /// </summary>
    public async Task PopulateProductCollection(Dictionary<Guid, Tuple<long, string, string>> allProductsGuidToOidDSNMSeries)
    {
      //Remove those products that should no longer be there.
      for (int i = (_productCollection.Count - 1); i >= 0; i--)
      {
        if (!allProductsGuidToOidDSNMSeries.ContainsKey(_productCollection[i].ProductGUID))
        {
          //It does not exist - remove.
          lock (_collectionLock)
          {
            _productCollection.RemoveAt(i);
          }
        }
        else
        {
          if (allProductsGuidToOidDSNMSeries[_productCollection[i].ProductGUID].Item2 != _productCollection[i].ProductName)
          {
            //It exists, but the name is different - remove.
            lock (_collectionLock)
            {
              _productCollection.RemoveAt(i);
            }
          }
        }
      }

      //Gather the new products that should now be there.
      Dictionary<Guid, Tuple<long, string, string>> newProductsGuidToOidDSNM = new Dictionary<Guid, Tuple<long, string, string>>();
      foreach (KeyValuePair<Guid, Tuple<long, string, string>> itr in allProductsGuidToOidDSNMSeries)
      {
        // A product counts as new if its GUID or its name is missing from the list. A product
        // renamed above was removed, so its GUID is missing and it is added again with the new
        // name.
        if ((_productCollection.FirstOrDefault(p => p.ProductGUID == itr.Key) == null) || (_productCollection.FirstOrDefault(p => p.ProductName == itr.Value.Item2) == null))
        {
          newProductsGuidToOidDSNM[itr.Key] = itr.Value;
        }
      }

      //Add Product coverages & series
      Dictionary<Guid, List<Polygon>> productCoverages = await QueuedTask.Run(() =>
      {
        return GetProductCoverages(newProductsGuidToOidDSNM);
      }
      );

      //Add the new ones to the collection
      foreach (KeyValuePair<Guid, Tuple<long, string, string>> kvp in newProductsGuidToOidDSNM)
      {
        ProductVM vm = new ProductVM(kvp.Key, kvp.Value.Item2, kvp.Value.Item3, this);
        if (productCoverages.ContainsKey(kvp.Key))
        {
          // A product's coverage polygons are combined into a single Coverage. Products with no
          // qualifying coverage rows keep Coverage null, which the extent filter rejects.
          vm.Coverage = PolygonBuilder.CreatePolygon(productCoverages[kvp.Key]);
        }
        lock (_collectionLock)
        {
          _productCollection.Add(vm);
        }
      }

      // Every remaining product has a key in the map, because stale ones were removed and new ones
      // came from it, so this lookup cannot miss.
      foreach (ProductVM vm in _productCollection)
      {
        Guid currGuid = vm.ProductGUID;
        Tuple<long, string, string> itr = allProductsGuidToOidDSNMSeries[currGuid];
        if (vm.SeriesName != itr.Item3)
        {
          //Works if series is updated since it's a ProducVM object.
          lock (_collectionLock)
          {
            vm.SeriesName = itr.Item3;
          }
        }
      }
    }

    /// <summary>
    /// Called on the queued task thread. If the relationship class is absent, returns an empty map
    /// and tries again on the next call. Otherwise it keeps related rows with CATCOV "1" and a
    /// non-empty PRODUCT_GUID, and groups their shapes by that GUID rather than by origin object
    /// ID.
    /// </summary>
    public Dictionary<Guid, List<Polygon>> GetProductCoverages(Dictionary<Guid, Tuple<long, string, string>> productsGuidToOidDSNM)
    {
      Dictionary<Guid, List<Polygon>> productCoverages = new Dictionary<Guid, List<Polygon>>();
      Dictionary<Guid, long> productsGuidToOid;
      IReadOnlyList<Row> productCoverageRows;
      if (_prodDefnProdCovrRelnClass == null)
      {
        var sqlSyntax = _gdb.GetSQLSyntax();
        var catcovNameQFN = sqlSyntax.QualifyTableName(_dbName, _owner, "ProductDefinitions_ProductCoverage");
        try
        {
          _prodDefnProdCovrRelnClass = _gdb.OpenDataset<RelationshipClass>(catcovNameQFN);
        }
        catch (Exception) { /*None Found. Not a Standard Dataset.*/ }
        if (_prodDefnProdCovrRelnClass == null)
        {
          return productCoverages;
        }
      }
      // Only the object IDs are used for the related-row query.
      productsGuidToOid = productsGuidToOidDSNM.ToDictionary(d => d.Key, d => d.Value.Item1);
      productCoverageRows = _prodDefnProdCovrRelnClass.GetRowsRelatedToOriginRows(productsGuidToOid.Values.ToList());
      foreach (Row row in productCoverageRows)
      {
        string catcov = Convert.ToString(row["CATCOV"]);
        if (catcov == "1")
        {
          string productGuidString = Convert.ToString(row["PRODUCT_GUID"]);
          if (productGuidString.Length > 0)
          {
            // A malformed PRODUCT_GUID makes Guid.Parse throw out of this method.
            Guid guid = Guid.Parse(productGuidString);
            // A row that is not a Feature, or a shape that is not a Polygon, adds a null entry to
            // the list.
            Polygon coverage = (row as Feature)?.GetShape() as Polygon;

            if (!productCoverages.ContainsKey(guid))
            {
              productCoverages[guid] = new List<Polygon>();
            }
            productCoverages[guid].Add(coverage);
          }
        }
      }
      // The related rows are disposed only after every shape has been read.
      foreach (Row row in productCoverageRows)
      {
        row.Dispose();
      }
      return productCoverages;
    }

    /// <summary>
    /// Each read registers the read-only wrapper with the shared lock for synchronized binding
    /// before returning it.
    /// </summary>
    public ReadOnlyObservableCollection<ProductVM> ProductCollection
    {
      get
      {
        _collectionBindingHelper.EnableCollectionSynchronization(_productCollectionRO, _collectionLock);
        return _productCollectionRO;
      }
    }

    public ReadOnlyObservableCollection<SeriesVM> SeriesCollection
    {
      get
      {
        _collectionBindingHelper.EnableCollectionSynchronization(_seriesCollectionRO, _collectionLock);
        return _seriesCollectionRO;
      }
    }

    public string WorkspaceLocalPath
    {
      get { return _workspaceLocalPath; }
      set { SetProperty(ref _workspaceLocalPath, value, () => WorkspaceLocalPath); }
    }

    public string ConnectionString
    {
      get { return _connectionString; }
      set { SetProperty(ref _connectionString, value, () => ConnectionString); }
    }

    public string ShortFormattedConnectionString
    {
      get { return _shortFormattedConnectionString; }
      set { SetProperty(ref _shortFormattedConnectionString, value, () => ShortFormattedConnectionString); }
    }

    public string LongFormattedConnectionString
    {
      get { return _longFormattedConnectionString; }
      set { SetProperty(ref _longFormattedConnectionString, value, () => LongFormattedConnectionString); }
    }

    /// <summary>
    /// Plain auto-properties: set by GetProductsFromDB, with no change notification.
    /// </summary>
    public bool IsIENCWorkspace { get; set; }

    public SpatialReference SpatialReference { get; set; }

    /// <summary>
    /// Returns without touching the view when there is no active map view. Filter choice:
    /// CurrentExtent with a specific series uses both filters; CurrentExtent with AllSeries or null
    /// uses extent only; another mode with a specific series uses series only; another mode with
    /// all series clears the filter.
    /// </summary>
    public void FilterAndSortProducts(ValidationModeEnum validationMode, SeriesVM selectedSeries)
    {
      if (MapView.Active == null)
        return;

      if (ProductsCollectionView == null)
        return;

      // Evaluated on Refresh against the active map extent at that moment. The coverage extent is
      // projected into the map's spatial reference when they differ, and products without coverage
      // are excluded.
      Predicate<Object> extentFilter = obj => {
        ProductVM prVm = (ProductVM)obj;
        if (prVm.Coverage == null)
          return false;
        Envelope pr = prVm.Coverage.Extent;
        if (!MapView.Active.Extent.SpatialReference.IsEqual(pr.SpatialReference))
        {
          pr = (Envelope)GeometryEngine.Instance.Project(pr, MapView.Active.Extent.SpatialReference);
        }
        return GeometryEngine.Instance.Intersects(MapView.Active.Extent, pr);
      };

      Predicate<Object> seriesFilter = obj => {
        ProductVM prVm = (ProductVM)obj;
        // Used only when notAllSeries is true, so selectedSeries is never null here.
        return (prVm.SeriesName == selectedSeries.Name);
      };

      bool notAllSeries = selectedSeries != null && selectedSeries.Name != ArcGIS.Desktop.Internal.Maritime.Resources.S58ErrorManagerRes.AllSeries;
      lock (_collectionLock)
      {
        Predicate<Object> filter = null;
        if ((validationMode == ValidationModeEnum.CurrentExtent) && notAllSeries)
        {
          filter = obj => { return extentFilter(obj) && seriesFilter(obj); };
        }
        else if ((validationMode == ValidationModeEnum.CurrentExtent) && !notAllSeries)
        {
          filter = extentFilter;
        }
        else if ((validationMode != ValidationModeEnum.CurrentExtent) && notAllSeries)
        {
          filter = seriesFilter;
        }
        ProductsCollectionView.Filter = filter;
        SortDescription sd = new SortDescription("ProductName", ListSortDirection.Ascending);
        ProductsCollectionView.SortDescriptions.Add(sd);
        ProductsCollectionView.Refresh();
      }
    }

    /// <summary>
    /// Clears only the filter; sort descriptions already added remain in place.
    /// </summary>
    public void ResetProductsFilter()
    {
      lock (_collectionLock)
      {
        if (ProductsCollectionView != null)
        {
          ProductsCollectionView.Filter = null;
          ProductsCollectionView.Refresh();
        }
      }
    }

    /// <summary>
    /// The default view of the read-only list is cached on first access; reading ProductCollection
    /// here also registers synchronization.
    /// </summary>
    public ICollectionView ProductsCollectionView
    {
      get
      {
        if (_productsCollectionView == null)
        {
          var collectionView = CollectionViewSource.GetDefaultView(ProductCollection);
          _productsCollectionView = collectionView;
        }
        return _productsCollectionView;
      }
    }

    public ICollectionView SeriesCollectionView
    {
      get
      {
        if (_seriesCollectionView == null)
        {
          var collectionView = CollectionViewSource.GetDefaultView(SeriesCollection);
          _seriesCollectionView = collectionView;
        }
        return _seriesCollectionView;
      }
    }

    /// <summary>
    /// Does nothing without an active map view; otherwise it sorts the series view by name in
    /// ascending order.
    /// </summary>
    public void SortSeries()
    {
      if (MapView.Active == null)
        return;
      lock (_collectionLock)
      {
        SortDescription sd = new SortDescription("Name", ListSortDirection.Ascending);
        SeriesCollectionView.SortDescriptions.Add(sd);
        SeriesCollectionView.Refresh();
      }
    }

    public void ResetSeriesFilter()
    {
      lock (_collectionLock)
      {
        if (SeriesCollectionView != null)
        {
          SeriesCollectionView.Filter = null;
          SeriesCollectionView.Refresh();
        }
      }
    }

    #region IDisposable Support

    /// <summary>
    /// Fields are not cleared afterwards, so later calls would work with disposed objects.
    /// </summary>
    public void Dispose()
    {
      _prodDefnTable?.Dispose();
      _prodDefnProdCovrRelnClass?.Dispose();
      _gdb?.Dispose();
    }

    #endregion
  }
}
