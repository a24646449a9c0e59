/*
 * Gives paged, lazily opened access to a datasource manager, turning the two-dimensional arrays it
 * returns into list items of type T. The first call to most async members runs Initialize, which
 * opens the datasource on the queued task thread and builds a property collection from the
 * required properties. Later requests send that property list as a comma-separated string.
 * GetPagedItems treats row 0 of each returned array as column names, matches those names to
 * properties once per property set, and creates one item per later row through NewItem. One lock
 * covers both rebuilding the properties and mapping the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    /// <summary>
    /// T is created through Activator.CreateInstance(Type), so it needs a public parameterless
    /// constructor or NewItem throws MissingMethodException.
    /// </summary>
    internal class ResultsItemManager<T> : IItemManager, IDisposable where T : IListItem
    {
        /// <summary>
        /// Set only when Initialize finishes opening the datasource and building properties.
        /// Cleared again in Dispose before the datasource is closed.
        /// </summary>
        private bool _blnInitialized = false;
        /// <summary>
        /// True while an open is in progress, so a concurrent Initialize polls instead of opening a
        /// second time.
        /// </summary>
        private bool _blnInitializing = false;

        /// <summary>
        /// Column positions of the item ID and item index in returned arrays. They stay -1 until
        /// GetPagedItems finds the matching header names.
        /// </summary>
        private int _iIDPropertyIndex = -1;
        private int _iIndexPropertyIndex = -1;

        /// <summary>
        /// Keyed case-insensitively by upper-cased property name. CreateItemProperties replaces it
        /// as a whole, and Dispose clears it.
        /// </summary>
        private ListItemPropertyCollection _itemProperties;
        /// <summary>
        /// False after every property rebuild, which makes the next GetPagedItems map header
        /// columns to properties again.
        /// </summary>
        private bool _blnPropertiesInitialized = false;
        /// <summary>
        /// The property names joined with commas, sent to every GetItems call so that returned
        /// columns match the property set.
        /// </summary>
        private string _strDelimitedProperties;
        /// <summary>
        /// Always placed first in every property list and kept even when the caller asks for a
        /// different set.
        /// </summary>
        private readonly string[] _requiredProperties;
        /// <summary>
        /// Guards the replacement of _itemProperties in CreateItemProperties against column mapping
        /// and item creation in GetPagedItems.
        /// </summary>
        private readonly object _lockItemProperties;

        private bool _disposed;

        protected IDatasourceManager _datasourceManager;
        protected DatasourceInfo _datasourceInfo;

        /// <summary>
        /// Only stores its arguments. Nothing is opened until an Initialize-calling member runs. A
        /// null requiredProperties is allowed and means no properties are forced.
        /// </summary>
        public ResultsItemManager(IDatasourceManager datasource, string[] requiredProperties)
        {
            if (datasource == null)
            {
                throw new ArgumentNullException("datasource");
            }
            _datasourceManager = datasource;
            _requiredProperties = requiredProperties;

            _lockItemProperties = new object();
        }

        #region IItemManager Members

        /// <summary>
        /// Needs prior initialization because the new item is bound to the current property
        /// collection. Unlike the async loaders, it throws rather than initializing itself.
        /// </summary>
        public virtual IListItem NewItem()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            if (!_blnInitialized)
            {
                throw new Exception(string.Format("{0} is not initialized.", GetType().FullName));
            }

            var ret = Activator.CreateInstance(typeof(T)) as IListItem;
            ret.Initialize(_itemProperties);

            return ret;
        }

        /// <summary>
        /// Builds an item from a single data row whose values are in column order. GetPagedItems
        /// uses it for every row it converts.
        /// </summary>
        public virtual IListItem NewItem(int itemId, int itemIndex, object[] itemData, IReadOnlyListItemPropertyCollection itemProperties)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            if (!_blnInitialized)
            {
                throw new Exception(string.Format("{0} is not initialized.", GetType().FullName));
            }
            var ret = Activator.CreateInstance(typeof (T)) as IListItem;
            ret.Initialize(itemId, itemIndex, itemData, _itemProperties);

            return ret;
        }

        /// <summary>
        /// Fetches the rows in the StartIndex to EndIndex range. What the bounds mean is left to
        /// the datasource manager.
        /// </summary>
        public async Task<IList<TExpected>> LoadItemsAsync<TExpected>(int StartIndex, int EndIndex) where TExpected : IListItem
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }

            object[,] items = await _datasourceManager.GetItemsAsync(StartIndex, EndIndex, _strDelimitedProperties);
            return GetPagedItems<TExpected>(items);
        }

        /// <summary>
        /// The synchronous variant cannot await Initialize, so it throws unless an async member has
        /// already initialized the manager.
        /// </summary>
        public  IList<TExpected> LoadItems<TExpected>(int StartIndex, int EndIndex) where TExpected : IListItem
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                throw new Exception(string.Format("{0} is not initialized.", GetType().FullName));
            }

            object[,] items =  _datasourceManager.GetItems(StartIndex, EndIndex, _strDelimitedProperties);
            return GetPagedItems<TExpected>(items);
        }

        public async Task<IList<TExpected>> LoadItemsAsync<TExpected>(IList<int> listIndices) where TExpected : IListItem
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }
           
            // Rows are requested by list position, so the results depend on the datasource's
            // current sort and filter.
            object[,] items = await _datasourceManager.GetItemsByIndexAsync(listIndices.ToArray(), _strDelimitedProperties);
            return GetPagedItems<TExpected>(items);
        }

        public async Task<IList<TExpected>> LoadItemsAsync<TExpected>(int[] itemIDs) where TExpected : IListItem
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }

            // Rows are requested by item ID rather than by position.
            object[,] items = await _datasourceManager.GetItemsByIdAsync(itemIDs, _strDelimitedProperties);
            return GetPagedItems<TExpected>(items);
        }

        public async Task<int> GetCountAsync()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }
            
            int icount = await _datasourceManager.GetCountAsync();
            
            return icount;
        }

        public async Task SortAsync(object[,] sortItems)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            // A null sort specification is ignored without opening the datasource.
            if (sortItems == null)
            {
                return;
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }
           
            await _datasourceManager.SortAsync(sortItems);
        }

        public async Task<int[]> GetItemIdsAsync(IList<int> listIndices)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }

            int[] itemids = await _datasourceManager.GetItemIdsAsync(listIndices.ToArray());
            return itemids;
        }

        public async Task<int[]> GetIndicesAsync(IList<int> uniqueIDs)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }

            int[] indices = await _datasourceManager.GetItemIndicesAsync(uniqueIDs.ToArray());
            return indices;
        }

        public async Task<IReadOnlyListItemPropertyCollection> GetItemPropertiesAsync()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }
            
            return _itemProperties;
        }

        public async Task SetItemPropertiesAsync(IList<string> propertyNames)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            // A null or empty list returns early and keeps the current property set. It does not
            // reset to the required properties only.
            if (propertyNames == null || 1 > propertyNames.Count)
            {
                return;
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }
            
            // Initialize must run first because CreateItemProperties validates names against the
            // datasource info returned by OpenAsync.
            CreateItemProperties(propertyNames);
        }

        /// <summary>
        /// Set an SQL Filter for the dataset/result set in memory
        /// </summary>
        public async Task SetFilterAsync(string filter)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }

            await _datasourceManager.SetFilterAsync(filter);
        }

        public async Task RefreshAsync()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (!_blnInitialized)
            {
                await this.Initialize();
            }

            await _datasourceManager.RefreshAsync();
        }

        public bool Initialized
        {
            get
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return _blnInitialized;
            }
        }

        public async Task UpdateItemsAsync<TList>(IEnumerable<TList> items) where TList : IListItem
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            // An empty or null sequence is a no-op and does not trigger initialization.
            if (items == null || 0 == items.Count())
            {
                return;
            }
            if (!_blnInitialized)
            {
                await this.Initialize();
            }
            
            int icount = items.Count();
            // Every item ID is updated, but the property names and values come only from the first
            // item.
            IEnumerable<int> itemIDs = items.Select(item => item.ID);
            IListItem modifiedItem = items.First();
            if (modifiedItem == null)
            {
                return;
            }
            int iModifedItemsCount = modifiedItem.ModifiedProperties.Length;
            var propertyNames = new List<string>();
            var updateProperties = new List<object>();
            // Example: three items whose first item has Status modified to "Fixed". All three IDs
            // receive Status = "Fixed", whatever the other items hold.
            foreach (int iPIndex in modifiedItem.ModifiedProperties)
            {
                // Looks up each modified property by its index in the current collection, so the
                // indices must match the collection the items were created with.
                propertyNames.Add(_itemProperties.PropertyOfIndex(iPIndex).Name);
                updateProperties.Add(modifiedItem[iPIndex]);
            }
            await _datasourceManager.UpdateItemsAsync(itemIDs.ToArray(), propertyNames.ToArray(), updateProperties.ToArray());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Standard dispose pattern. The managed property collection is released only when called
        /// from Dispose(true).
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Set first so that repeated calls, and calls made after a failed close, return at
            // once.
            _disposed = true;
            if (disposing)
            {
                if (_itemProperties != null)
                {
                    _itemProperties.Clear();
                    _itemProperties = null;
                }
            }
            if (_blnInitialized)
            {
                try
                {
                    // Cleared before closing, so Initialized reports false even if the close fails
                    // or times out.
                    _blnInitialized = false;
                    // Blocks for at most 5000 ms. Dispose then goes on to dispose the manager even
                    // if the close has not completed, and the empty catch drops any exceptions
                    // from this cleanup.
                    _datasourceManager?.CloseAsync()?.Wait(5000);
                    if (_datasourceManager is IDisposable)
                    {
                        (_datasourceManager as IDisposable)?.Dispose();
                    }
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Does nothing once initialized. While another call is opening, this call waits through
        /// the polling branch instead of opening again.
        /// </summary>
        protected async Task Initialize()
        {
            if (!_blnInitialized && !_blnInitializing)
            {
                _blnInitializing = true;
                await QueuedTask.Run(async () =>
                {
                    try
                    {
                        _datasourceInfo = await this._datasourceManager.OpenAsync();
                        // Create all properties
                        CreateItemProperties(null);
                        _blnInitialized = true;
                    }
                    catch (Exception)
                    {
                        // Rethrown so the awaiting caller sees the open failure, and the finally
                        // block clears the in-progress flag so a later call can retry.
                        throw;
                    }
                    finally
                    {
                        _blnInitializing = false;
                    }
                });
                
            }
            else if (_blnInitializing == true)
            {
                // A second caller waits on the queued task thread for the first open to finish. It
                // checks every 300 ms for up to 30 s, i.e. at most 100 checks, and stops early if
                // the open ends. It throws if initialisation did not complete.
                await QueuedTask.Run(() =>
                {
                    int iCountdown = 30000; // 30 Seconds
                    int iPollingIntervals = 300; // 300ms 
                    int iWaitedTime = 0;
                    while (_blnInitialized == false && _blnInitializing && iWaitedTime < iCountdown)
                    {
                        Thread.Sleep(iPollingIntervals);
                        iWaitedTime += iPollingIntervals;
                    }
                });
                // A timeout or a failed first open both end here with an exception for the waiting
                // caller.
                if (!_blnInitialized)
                {
                    throw new Exception(string.Format("{0} is not initialized.", GetType().FullName));
                }
            }
        }

        /// <summary>
        /// Row 0 of the array holds column names and rows 1 and up hold values. An array with three
        /// rows therefore gives two items.
        /// </summary>
        private IList<TExpected> GetPagedItems<TExpected>(object[,] items)
        {
            var rItems = new List<TExpected>();
            // Null, or an array with no rows, gives an empty list.
            if (items == null || 0 > items.GetUpperBound(0))
            {
                return rItems;
            }

            int iPropertiesCount = items.GetUpperBound(1) + 1;
            int iCount = items.GetUpperBound(0) + 1;
            lock (_lockItemProperties)
            {
                // Column mapping is skipped while the property set is unchanged, so every later
                // page must use the same column order as the first.
                if (!_blnPropertiesInitialized)
                {
                    for (int j = 0; j < iPropertiesCount; j++)
                    {
                        string strProperty = (string)items[0, j];

                        // A qualified name such as "Table.Field" is cut after its last dot to
                        // "Field". A name that ends in its only dot, such as "Field.", is left
                        // unchanged.
                        int iSeperator = strProperty.IndexOf(".");
                        if (-1 < iSeperator && iSeperator < strProperty.Count() - 1)
                        {
                            strProperty = strProperty.Substring(strProperty.LastIndexOf(".") + 1);
                        }

                        // ID and index columns are matched case-insensitively. If a name occurs
                        // twice, the later column wins.
                        if (String.Equals(strProperty, _datasourceManager.ItemIDProperty.Name,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            _iIDPropertyIndex = j;
                        }

                        if (String.Equals(strProperty, _datasourceManager.ItemIndexProperty.Name,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            _iIndexPropertyIndex = j;
                        }

                        ListItemProperty itemProperty = null;

                        // Columns that have no matching property are still copied into each row
                        // but get no property Index.
                        if (_itemProperties.ContainsKey(strProperty))
                        {
                            { itemProperty = _itemProperties[strProperty]; }
                        }

                        if (itemProperty != null)
                        {
                            itemProperty.Index = j;
                        }
                    }
                    // Validate ItemID and ItemIndex are available as we need those to create items
                    if (_iIDPropertyIndex < 0)
                    {
                        throw new Exception(string.Format("Property {0} is required but was not found.", _datasourceManager.ItemIDProperty.Name));
                    }
                    if (_iIndexPropertyIndex < 0)
                    {
                        throw new Exception(string.Format("Property {0} is required but was not found.", _datasourceManager.ItemIndexProperty.Name));
                    }
                    // Update Index of Properties
                    _itemProperties.RefreshPropertyIndices();
                    _blnPropertiesInitialized = true;
                }
                for (int i = 1; i < iCount; i++)
                {
                    var rItem = new object[iPropertiesCount];
                    for (int j = 0; j < iPropertiesCount; j++)
                    {
                        rItem[j] = items[i, j];
                    }
                    // A value that is not a boxed int, such as null or a long, becomes -1.
                    int itemId = (rItem[_iIDPropertyIndex] is int) ? (int)rItem[_iIDPropertyIndex] : -1;
                    int itemIndex = (rItem[_iIndexPropertyIndex] is int) ? (int)rItem[_iIndexPropertyIndex] : -1;


                    // The cast throws InvalidCastException if TExpected cannot hold a T.
                    rItems.Add((TExpected)NewItem(itemId, itemIndex, rItem, _itemProperties));
                }
            }
            return rItems;
        }

        /// <summary>
        /// Builds a new property collection from the required names followed by the requested ones.
        /// The whole call throws before replacing anything if a name is unknown.
        /// </summary>
        private void CreateItemProperties(IList<string> listProperties)
        {
            // Can only run after OpenAsync has produced datasource info, which is why the public
            // setter initializes first.
            if (_datasourceInfo == null)
            {
                throw new NullReferenceException("DatasourceInfo is null");
            }

            lock (_lockItemProperties)
            {
                var listNewProperties = new List<string>();
                // Required names are not checked for duplicates among themselves.
                if (_requiredProperties != null && 0 < _requiredProperties.Length)
                {
                    listNewProperties.InsertRange(0, _requiredProperties.AsEnumerable<string>());
                }
                
                if (listProperties != null)
                {
                    foreach (string strPropertyName in listProperties)
                    {
                        // This duplicate check is case-sensitive, while validation and collection
                        // keys ignore case.
                        if (!listNewProperties.Contains(strPropertyName))
                        {
                            listNewProperties.Add(strPropertyName);
                        }
                    }
                }

                // Built separately and assigned only at the end, so a validation failure leaves
                // the previous collection and column mapping in use.
                var itemProperties = new ListItemPropertyCollection(StringComparer.OrdinalIgnoreCase);

                foreach (string strPropertyName in listNewProperties)
                {
                    // Valid Property
                    if (!IsValidProperty(strPropertyName))
                    {
                        throw new Exception(string.Format("Property {0} is not valid.", strPropertyName));
                    }
                    DatasourceProperty? dWType = GetDatasourceProperty(strPropertyName);
                    if (dWType != null)
                    {
                        DatasourceProperty itemInfo = dWType.Value;
                        // Keys are upper-cased and each property starts with Index -1 until
                        // GetPagedItems assigns a column.
                        itemProperties.Add(itemInfo.Name.ToUpper(), new ListItemProperty(itemInfo,-1));
                    }
                }
                // With no names at all, the previous delimited string is kept.
                if (0 < listNewProperties.Count)
                {
                    _strDelimitedProperties = string.Join(",", listNewProperties);
                }
                // Forces the next GetPagedItems to map columns against the new collection.
                _blnPropertiesInitialized = false;
                _itemProperties = itemProperties;
            }
        }

        /// <summary>
        /// Returns false before the datasource is opened. Otherwise it makes a case-insensitive
        /// linear search of the datasource's properties.
        /// </summary>
        private bool IsValidProperty(string strPropetyName)
        {
            if (_datasourceInfo == null)
            {
                return false;
            }

            foreach (DatasourceProperty pType in _datasourceInfo.Properties)
            {
                if (pType.Name.Equals(strPropetyName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as IsValidProperty, but it returns the matching property or null, and it
        /// assumes the datasource info is already set.
        /// </summary>
        private DatasourceProperty? GetDatasourceProperty(string strPropetyName)
        {
            foreach (DatasourceProperty pType in _datasourceInfo.Properties)
            {
                if (pType.Name.Equals(strPropetyName, StringComparison.OrdinalIgnoreCase))
                {
                    return pType;
                }
            }
            return null;
        }
    }
}
