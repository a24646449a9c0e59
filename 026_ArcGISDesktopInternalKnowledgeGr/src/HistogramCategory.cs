/*
 * Keeps the counts for one category of knowledge graph histogram items. It exposes a sorted,
 * filtered and paged subset of them to a WPF view, along with a total row. Incoming items are
 * matched by name through a dictionary that mirrors the main collection. Each new or changed value
 * triggers a recompute of the total row's sums, the per-mode maximum items and the paged display
 * list. Batch updates can nest: they suspend collection notifications and collect the names of
 * changed properties, so the recompute runs once when the outermost batch ends. Query results and
 * status arrive through callbacks from a QueryHelper; subclasses turn rows into items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows;
using System.Windows.Input;
using System.Collections;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// generic class for handling one category of knowledge graph histogram data.
    ///
    /// </summary>
    public abstract class HistogramCategory : PropertyChangedBase, IHistogramCategory, IKnowledgeGraphQueryCallback
    {
        /// <summary>
        /// Created in the constructor and re-pointed whenever DataConnection changes; every cancel
        /// path goes through it, so members null-check it.
        /// </summary>
        internal QueryHelper _queryHelper;
        private CIMKnowledgeGraphDataConnection _dataConnection;
        private HistogramCategorySort _sort;
        private bool _hasError;
        private bool _queryCanceled;
        private bool _cancelingQuery;
        private string _name;
        private bool _showTotal;
        private TableViewMode _viewMode;
        private ListCollectionView _histoItemsView;
        private HistogramItem _maxValueItem;
        private HistogramItem _maxSelectedValueItem;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value, () => IsExpanded);
        }

        /// <summary>
        /// Field initializers have already created the total item and the collections, so the
        /// assignments below can touch them.
        /// </summary>
        public HistogramCategory(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams)
        {
            DataConnection = dataConnection;
            // DataConnection is set before _queryHelper exists, so its setter's null check skips
            // the helper; the helper is then built here from the same connection.
            if (dataConnection != null)
                _queryHelper = new QueryHelper(this, DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection));
            else
                _queryHelper = new QueryHelper(this, null);

            // Switching ShowTotal from false to true adds the total item to the collection; Clear
            // at the end resets the collection and adds it back once.
            ShowTotal = true;
            Sort = HistogramCategorySort.CountDesc;
            FilterParams = filterParams;
            // The total row gets its own copy of the filter parameters, marked IsTotal, so
            // changing it leaves the category's FilterParams untouched.
            if (_totalItem != null)
            {
                _totalItem.FilterParams = FilterParams.Clone();
                _totalItem.FilterParams.IsTotal = true;
            }
            Clear();
        }

        ~HistogramCategory()
        {
            // The finalizer cancels any queries still running, unless construction failed before
            // the helper was assigned.
            if (_queryHelper is null) return;
            _queryHelper.CancelAllQueries();
        }

        /// <summary>
        /// False when there is no helper; otherwise reflects whether the helper still has queries
        /// pending.
        /// </summary>
        public bool QueryRunning => _queryHelper?.IsBusy() ?? false;

        public CIMKnowledgeGraphDataConnection DataConnection
        {
            get => _dataConnection;
            set
            {
                // Only a real change resets the category; assigning the same connection keeps
                // existing items and queries.
                if (SetProperty(ref _dataConnection, value, () => DataConnection))
                {
                    Clear();
                    if (_queryHelper != null)
                    {
                        // The helper takes a workspace connection derived from the knowledge graph
                        // connection, not the CIM object itself.
                        if (value is null)
                            _queryHelper.DataConnection = null;
                        else
                            _queryHelper.DataConnection = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(value);
                    }
                }
            }
        }

        public HistogramCategorySort Sort
        {
            get => _sort;
            set { if (SetProperty(ref _sort, value, () => Sort)) UpdateSort(); }
        }

        private void UpdateSort()
        {
            // CustomSort is set on a view owned by the UI thread, so calls from other threads are
            // re-queued on the dispatcher and return at once.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                var _ = Application.Current.Dispatcher.InvokeAsync(() => { UpdateSort(); });
                return;
            }

            if (HistoItemsView != null)
            {
                // Inside DeferRefresh the view re-sorts only once, when the using block is
                // disposed, rather than at each assignment.
                using (HistoItemsView.DeferRefresh())
                {
                    switch (Sort)
                    {
                        case HistogramCategorySort.CountAsc:
                            HistoItemsView.CustomSort = Comparer<HistogramItem>.Create(AscendingValueSort);
                            break;
                        case HistogramCategorySort.CountDesc:
                            HistoItemsView.CustomSort = Comparer<HistogramItem>.Create(DescendingValueSort);
                            break;
                        case HistogramCategorySort.AlphaAsc:
                            HistoItemsView.CustomSort = Comparer<HistogramItem>.Create(AscendingNameSort);
                            break;
                        case HistogramCategorySort.AlphaDesc:
                            HistoItemsView.CustomSort = Comparer<HistogramItem>.Create(DescendingNameSort);
                            break;
                        default:
                            HistoItemsView.CustomSort = Comparer<HistogramItem>.Create(DescendingValueSort);
                            break;
                    }
                }

                // The deferral's disposal has already refreshed the view, so the display list is
                // rebuilt without a second Refresh.
                UpdateHistoItemsColl_Display(skipRefresh: true);
            }
        }

        private bool ViewFilter(object p)
        {
            // In selected-records mode only items with a positive SelectedValue pass, e.g. an item
            // with SelectedValue 0 is hidden; otherwise every item passes.
            if (TableViewMode.eSelectedRecords == ViewMode)
                return 0L < ((p as HistogramItem)?.SelectedValue ?? 0L);
            return true;
        }

        /// <summary>
        /// Used for the count-descending sort: it pins the total item to the top and then orders by
        /// the value the current view mode shows.
        /// </summary>
        private int DescendingValueSort(HistogramItem x, HistogramItem y)
        {
            if (x == y) return 0;
            // Returning -1 when x is the total, and 1 when y is, puts the total before every other
            // item.
            if (x == _totalItem) return -1;
            if (y == _totalItem) return 1;
            if (TableViewMode.eSelectedRecords == ViewMode)
                return y.SelectedValue.CompareTo(x.SelectedValue);
            return y.Value.CompareTo(x.Value);
        }
        /// <summary>
        /// Reverse of DescendingValueSort, except the total is pinned to the bottom and smaller
        /// counts come first.
        /// </summary>
        private int AscendingValueSort(HistogramItem x, HistogramItem y)
        {
            if (x == y) return 0;
            if (x == _totalItem) return 1;
            if (y == _totalItem) return -1;
            if (TableViewMode.eSelectedRecords == ViewMode)
                return x.SelectedValue.CompareTo(y.SelectedValue);
            return x.Value.CompareTo(y.Value);
        }
        /// <summary>
        /// Name sorts compare DisplayName only, so the total item is ordered like any other row.
        /// </summary>
        private int DescendingNameSort(HistogramItem x, HistogramItem y)
        {
            return string.Compare(y.DisplayName, x.DisplayName);
        }
        private int AscendingNameSort(HistogramItem x, HistogramItem y)
        {
            return string.Compare(x.DisplayName, y.DisplayName);
        }

        /// <summary>
        /// DisplayName shows the error text instead of a count, so it is re-raised when this flag
        /// changes.
        /// </summary>
        public bool HasError
        {
            get => _hasError;
            set { if (SetProperty(ref _hasError, value, () => HasError)) NotifyPropertyChanged(() => DisplayName); }
        }

        public bool QueryCanceled
        {
            get => _queryCanceled;
            set { if (SetProperty(ref _queryCanceled, value, () => QueryCanceled)) NotifyPropertyChanged(() => DisplayName); }
        }

        public bool CancelingQuery
        {
            get => _cancelingQuery;
            set => SetProperty(ref _cancelingQuery, value, () => CancelingQuery);
        }


        /// <summary>
        /// Renaming keeps the category's filter parameters and the total row's copy in step with
        /// the new name.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value, () => Name))
                {
                    NotifyPropertyChanged(() => DisplayName);
                    if (FilterParams != null)
                        FilterParams.Name = _name;
                    if (_totalItem?.FilterParams != null)
                        _totalItem.FilterParams.Name = _name;
                }
            }
        }

        // number of histogram items minus the per category 'total' item (if its enabled)
        public int GetItemCount()
        {
            int cnt = 0;
            lock (_histoItemsColl_LOCK)
            {
                cnt = HistoItemsColl?.Count ?? 0;
            }

            int iTot = 0;
            // When the total row is shown it is in the collection, so it is taken off the count;
            // e.g. 4 entries with ShowTotal gives 3.
            if (ShowTotal && 0 < cnt) iTot = 1;

            return cnt - iTot;
        }

        public string DisplayName
        {
            get
            {
                // Builds "Name  (count)", or "Name  (error text)" on error; a canceled query puts
                // the canceled text before the count.
                string sError = string.Empty;
                if (HasError)
                {
                    sError = Resources.Error;
                }
                else
                {
                    // Counts the filtered view, not the raw collection, so in selected-records
                    // mode only items with a selection are counted.
                    int cnt = HistoItemsView?.Count ?? 0;

                    int iTot = 0;
                    if (ShowTotal && 0 < cnt) iTot = 1;

                    if (QueryCanceled)
                    {
                        sError = sError + Resources.Canceled + " - ";
                    }

                    sError += (cnt - iTot).ToString();
                }
                return Name + "  (" + sError + ")";
            }
        }

        public long DisplayMaxValue
        {
            get
            {
                // Gives the bar scale. Without a total row it is the largest single item for the
                // current mode; with one, the total's sum is used, e.g. items 3 and 5 give 5
                // without the total and 8 with it.
                if (!ShowTotal)
                {
                    if (TableViewMode.eSelectedRecords != ViewMode)
                        return _maxValueItem?.Value ?? 0;
                    return _maxSelectedValueItem?.SelectedValue ?? 0;
                }
                if (TableViewMode.eSelectedRecords != ViewMode)
                    return _totalItem.Value;
                return _totalItem.SelectedValue;
            }
        }

        private bool _isExpanded = true;

        /// <summary>
        /// whether to display the {category} total item
        /// </summary>
        public bool ShowTotal
        {
            get => _showTotal;
            set
            {
                if (SetProperty(ref _showTotal, value, () => ShowTotal))
                {
                    // The total item joins or leaves the same collection that the view and the
                    // count read, so the display is rebuilt after the change.
                    lock (_histoItemsColl_LOCK)
                        if (value)
                            HistoItemsColl.Add(_totalItem);
                        else
                            HistoItemsColl.Remove(_totalItem);
                    UpdateHistoItemsColl_Display();
                }
            }
        }

        public TableViewMode ViewMode
        {
            get => _viewMode;
            // Inside one batch, the new mode is pushed to the total and to every item, and paging
            // is reset to five rows; the display is rebuilt once, when the batch finishes.
            set { if (SetProperty(ref _viewMode, value, () => ViewMode)) { StartBatchUpdate(); _totalItem.ViewMode = value; VisitAllHistogramItems((hi) => { hi.ViewMode = value; }); DisplayCount = 5;  FinishBatchUpdate(); } }
        }

        /// <summary>
        /// Recomputes both maximum items from scratch, skipping the total row, so its sum never
        /// becomes the maximum; then rebuilds the display.
        /// </summary>
        protected void UpdateMaxItem_HistoItemsColl_Display()
        {
            _maxValueItem = null;
            _maxSelectedValueItem = null;

            lock (_histoItemsColl_LOCK)
            {
                foreach (var item in HistoItemsColl)
                {
                    if (item != _totalItem)
                        CompareAndSetMaxItem(item);
                }
            }
            UpdateHistoItemsColl_Display();
        }

        /// <summary>
        /// The first item visited seeds both maxima; later items replace them only when strictly
        /// larger, so on a tie the earlier item stays.
        /// </summary>
        private void CompareAndSetMaxItem(HistogramItem hi)
        {
            if (_maxValueItem == null)
                _maxValueItem = hi;
            if (_maxSelectedValueItem == null)
                _maxSelectedValueItem = hi;

            if (hi.SelectedValue > _maxSelectedValueItem.SelectedValue)
                _maxSelectedValueItem = hi;

            if (hi.Value > _maxValueItem.Value)
                _maxValueItem = hi;
        }

        /// <summary>
        /// The display list is a separate, paged copy of the first DisplayCount rows of the sorted,
        /// filtered view, guarded by its own lock.
        /// </summary>
        private object _histoItemsColl_Display_LOCK = new object();
        private CollectionBindingHelper _histoItemsColl_Display_collectionBindingHelper = new CollectionBindingHelper();
        private BulkObservableCollection<HistogramItem> _histoItemsColl_Display = new BulkObservableCollection<HistogramItem>();
        public BulkObservableCollection<HistogramItem> HistoItemsColl_Display
        {
            get
            {
                // Each read of the property registers the collection and its lock with the binding
                // helper before returning it.
                _histoItemsColl_Display_collectionBindingHelper.EnableCollectionSynchronization(_histoItemsColl_Display, _histoItemsColl_Display_LOCK);
                return _histoItemsColl_Display;
            }
        }

        private ListCollectionView HistoItemsView
        {
            get
            {
                if (_histoItemsView is null)
                {
                    // The default view is created only on the dispatcher thread; from any other
                    // thread this returns null until the UI thread has built it, and callers skip
                    // view work.
                    if (Application.Current?.Dispatcher?.Thread == System.Threading.Thread.CurrentThread)
                    {
                        _histoItemsView = CollectionViewSource.GetDefaultView(HistoItemsColl) as ListCollectionView;
                        _histoItemsView.Filter = ViewFilter;
                    }
                }
                return _histoItemsView;
            }
        }

        private object _histoItemsColl_LOCK = new object();
        /// <summary>
        /// Maps item Name to item for lookups. The total item is never added here, so looking up
        /// its name finds nothing.
        /// </summary>
        private Dictionary<string, HistogramItem> _histoItemsColl_Dict = new Dictionary<string, HistogramItem>();
        private CollectionBindingHelper _histoItemsColl_collectionBindingHelper = new CollectionBindingHelper();
        private BulkObservableCollection<HistogramItem> _histoItemsColl = new BulkObservableCollection<HistogramItem>();
        internal BulkObservableCollection<HistogramItem> HistoItemsColl
        {
            get
            {
                // As with the display list, the collection is registered with its lock on each
                // read.
                _histoItemsColl_collectionBindingHelper.EnableCollectionSynchronization(_histoItemsColl, _histoItemsColl_LOCK);
                return _histoItemsColl;
            }
        }

        /// <summary>
        /// The total row's values are sums recomputed from the other items; it is not subscribed to
        /// Item_PropertyChanged, so setting its values starts no recompute.
        /// </summary>
        private HistogramItem _totalItem = new HistogramItem(Resources.Total, TableViewMode.eAllRecords, null);
        /// <summary>
        /// Used only as a nesting depth counter; each StartBatchUpdate pushes and each
        /// FinishBatchUpdate pops.
        /// </summary>
        private Stack<bool> _batchUpdating = new Stack<bool>();
        private object _batchUpdating_LOCK = new object();
        /// <summary>
        /// Names of item properties changed during a batch, collected so that the recompute runs
        /// once, when the batch ends.
        /// </summary>
        private HashSet<string> _updatedPropertiesDuringBatch = new HashSet<string>();
        private object _updatedPropertiesDuringBatch_LOCK = new object();
        private int _displayCount = MIN_DISPLAY_COUNT;

        private bool IsBatchUpdating()
        {
            return 0 < _batchUpdating.Count;
        }

        /// <summary>
        /// Every level suspends collection notifications, but only the outermost level (depth 1)
        /// clears the pending property names.
        /// </summary>
        protected void StartBatchUpdate()
        {
            lock (_batchUpdating_LOCK)
            {
                _batchUpdating.Push(true);
                lock (_histoItemsColl_LOCK)
                    HistoItemsColl.IsNotificationSuspended = true;
                if (1 == _batchUpdating.Count)
                    lock (_updatedPropertiesDuringBatch_LOCK)
                        _updatedPropertiesDuringBatch.Clear();
            }
        }

        protected void FinishBatchUpdate()
        {
            lock (_batchUpdating_LOCK)
            {
                // Only the outermost finish resumes notifications and flushes; inner finishes just
                // pop, so nested StartBatchUpdate/FinishBatchUpdate calls must be paired.
                if (1 == _batchUpdating.Count)
                {
                    lock (_histoItemsColl_LOCK)
                    {
                        HistoItemsColl.IsNotificationSuspended = false;
                        _batchUpdating.Pop();
                        bool didUpdate = false;
                        // If pending names exist, the recompute also rebuilds the display;
                        // otherwise, or if no name was a value property, the display is rebuilt
                        // directly.
                        if (0 < _updatedPropertiesDuringBatch.Count)
                            lock (_updatedPropertiesDuringBatch_LOCK)
                            {
                                didUpdate = UpdateTotalItemFromPropertyChanged_MaxItem_HistoItemsColl_Display(_updatedPropertiesDuringBatch);
                                _updatedPropertiesDuringBatch.Clear();
                            }

                        if (!didUpdate)
                            UpdateHistoItemsColl_Display();
                    }
                    return;
                }

                _batchUpdating.Pop();
            }
        }

        /// <summary>
        /// Returns null when no item has that name; the lock is re-entrant, so callers already
        /// holding it can use this.
        /// </summary>
        public HistogramItem GetHistogramItemByName(string name)
        {
            HistogramItem item = null;
            lock (_histoItemsColl_LOCK)
            {
                _histoItemsColl_Dict.TryGetValue(name, out item);
            }
            return item;
        }

        /// <summary>
        /// A null item is ignored. An item with a known name updates the existing one, by a full
        /// merge or by copying one value type; an unknown name is added and subscribed.
        /// </summary>
        public void MergeAllOrSetValueOrAddItem(HistogramItem item, MergeOrSet mergeOrSet, HistogramValueTypes valueType)
        {
            if (item == null) return;
            HistogramItem existfound = null;
            StartBatchUpdate();
            lock (_histoItemsColl_LOCK)
            {
                existfound = GetHistogramItemByName(item.Name);
                if (existfound != null)
                {
                    // Detaching while values are copied keeps the existing item's own change
                    // events out of the batch; the three names are added explicitly below instead.
                    existfound.PropertyChanged -= Item_PropertyChanged;
                    if (MergeOrSet.Merge == mergeOrSet)
                        existfound.Merge(item);
                    else
                        switch (valueType)
                        {
                            case HistogramValueTypes.Value: existfound.Value = item.Value; break;
                            case HistogramValueTypes.SelectedValue: existfound.SelectedValue = item.SelectedValue; break;
                            case HistogramValueTypes.HighlightedValue: existfound.HighlightedValue = item.HighlightedValue; break;
                        }
                    existfound.PropertyChanged += Item_PropertyChanged;
                }
                else
                {
                    item.PropertyChanged += Item_PropertyChanged;
                    HistoItemsColl.Add(item);
                    _histoItemsColl_Dict[item.Name] = item;
                }
            }
            // All three value names are queued regardless of which changed, so FinishBatchUpdate
            // recomputes every total and the maxima once.
            lock (_updatedPropertiesDuringBatch_LOCK)
            {
                _updatedPropertiesDuringBatch.Add(nameof(item.Value));
                _updatedPropertiesDuringBatch.Add(nameof(item.SelectedValue));
                _updatedPropertiesDuringBatch.Add(nameof(item.HighlightedValue));
            }

            FinishBatchUpdate();
        }

        /// <summary>
        /// Runs outside a batch, so each item whose value changes raises its event and recomputes
        /// the totals through Item_PropertyChanged.
        /// </summary>
        public virtual void ClearAllValues(HistogramValueTypes valueType)
        {
            switch (valueType)
            {
                case HistogramValueTypes.Value:
                    VisitAllHistogramItems((hi) => hi.Value = 0);
                    break;
                case HistogramValueTypes.SelectedValue:
                    VisitAllHistogramItems((hi) => hi.SelectedValue = 0);
                    break;
                case HistogramValueTypes.HighlightedValue:
                    VisitAllHistogramItems((hi) => hi.HighlightedValue = 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Visits every item in the collection plus the total item, even when the total is hidden;
        /// callers that sum values must skip the total themselves.
        /// </summary>
        private void VisitAllHistogramItems(Action<HistogramItem> action)
        {
            if (action is null) return;
            lock(_histoItemsColl_LOCK)
            {
                foreach(var hi in HistoItemsColl)
                {
                    action(hi);
                }

                if (!HistoItemsColl.Contains(_totalItem))
                {
                    action(_totalItem);
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Outside a batch, one changed property recomputes its total and the display at once.
            if (IsBatchUpdating()) // when doing a batch update, we want only a single event at the end hence we cache/condense all property changes
            {
                lock (_updatedPropertiesDuringBatch_LOCK)
                    _updatedPropertiesDuringBatch.Add(e.PropertyName);
                return;
            }

            UpdateTotalItemFromPropertyChanged_MaxItem_HistoItemsColl_Display(new HashSet<string>() { e.PropertyName });
        }

        // returns true if any action was required (ie new/updated totals) so that the 'propNames' contained valid values.
        private bool UpdateTotalItemFromPropertyChanged_MaxItem_HistoItemsColl_Display(HashSet<string> propNames)
        {
            // Starts with every name counted and drops the ones that are not value properties;
            // e.g. {Value, IsSelected} leaves 1, so the maxima and display are refreshed.
            int cntFinish = propNames.Count;
            foreach (var propName in propNames)
            {
                switch (propName)
                {
                    case nameof(HistogramItem.Value):
                        long val = 0;
                        VisitAllHistogramItems((hi) => { if (hi != _totalItem) val += hi.Value; });
                        _totalItem.Value = val;
                        break;
                    case nameof(HistogramItem.SelectedValue):
                        val = 0;
                        VisitAllHistogramItems((hi) => { if (hi != _totalItem) val += hi.SelectedValue; });
                        _totalItem.SelectedValue = val;
                        break;
                    case nameof(HistogramItem.HighlightedValue):
                        val = 0;
                        VisitAllHistogramItems((hi) => { if (hi != _totalItem) val += hi.HighlightedValue; });
                        _totalItem.HighlightedValue = val;
                        break;
                    default:
                        // Names other than the three value properties change no total and do not
                        // force the refresh below.
                        cntFinish--;
                        break;
                }
            }
            if (0 < cntFinish)
            {
                UpdateMaxItem_HistoItemsColl_Display();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Number of view rows copied into the display list; starts at five and moves in steps of
        /// five.
        /// </summary>
        public int DisplayCount
        {
            get => _displayCount;
            set => SetProperty(ref _displayCount, value, () => DisplayCount);
        }

        private const int MIN_DISPLAY_COUNT = 5;

        private RelayCommand _displayMoreCmd;
        public ICommand DisplayMoreCmd
        {
            get
            {
                if (_displayMoreCmd == null) 
                    _displayMoreCmd = new RelayCommand(() => { 
                        // Adds the next five rows to the display without clearing it, e.g. 5
                        // becomes 10 and rows 6 to 10 are appended.
                        DisplayCount+= MIN_DISPLAY_COUNT; 
                        UpdateHistoItemsColl_Display_MoreLessOnly(); 
                    }, () => true);
                return _displayMoreCmd;
            }
        }

        private RelayCommand _displayLessCmd;
        public ICommand DisplayLessCmd
        {
            get
            {
                if (_displayLessCmd == null) 
                    _displayLessCmd = new RelayCommand(() => { 
                        // Can go lower than five, since the command's can-execute always returns
                        // true; the CanShowDisplayLess flag is what gates it in the view.
                        DisplayCount-=MIN_DISPLAY_COUNT; 
                        UpdateHistoItemsColl_Display_MoreLessOnly(); 
                    }, () => true);
                return _displayLessCmd;
            }
        }

        /// <summary>
        /// Changes the display list only by appending or trimming at the end, keeping the rows
        /// already shown, so sorting and filtering are assumed unchanged.
        /// </summary>
        private void UpdateHistoItemsColl_Display_MoreLessOnly()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                var _ = Application.Current.Dispatcher.InvokeAsync(() => { UpdateHistoItemsColl_Display_MoreLessOnly(); });
                return;
            }

            lock (_histoItemsColl_Display_LOCK)
            {
                // Walks the view in order and appends only the rows past those already displayed,
                // stopping once DisplayCount rows are reached.
                if (DisplayCount > HistoItemsColl_Display.Count)
                {
                    int cntDisp = 0;
                    if (HistoItemsView != null)
                        foreach (var itemView in HistoItemsView)
                        {
                            if (++cntDisp > DisplayCount) break;
                            if (cntDisp > HistoItemsColl_Display.Count)
                                HistoItemsColl_Display.Add(itemView as HistogramItem);
                        }
                }
                else if (DisplayCount < HistoItemsColl_Display.Count)
                    for (int i = HistoItemsColl_Display.Count - 1; (DisplayCount <= i) && (0 <= i); i--)
                        HistoItemsColl_Display.RemoveAt(i);
            }

            NotifyPropertyChanged(() => CanShowDisplayMore);
            NotifyPropertyChanged(() => CanShowDisplayLess);
        }

        /// <summary>
        /// Public entry point that rebuilds the display list from the current view.
        /// </summary>
        public void RefreshDisplay()
        {
            UpdateHistoItemsColl_Display();
        }

        private void UpdateHistoItemsColl_Display(bool skipRefresh = false)
        {
            // Does nothing during a batch; FinishBatchUpdate calls it once when the outermost
            // batch ends.
            if (IsBatchUpdating()) return;
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                var _ = Application.Current.Dispatcher.InvokeAsync(() => { UpdateHistoItemsColl_Display(skipRefresh); });
                return;
            }
            lock (_histoItemsColl_Display_LOCK)
            {
                // Notifications are suspended while the list is cleared and refilled, so bound
                // controls see one update rather than one per row.
                HistoItemsColl_Display.IsNotificationSuspended = true;
                HistoItemsColl_Display.Clear();

                if (HistoItemsView != null)
                {
                    // Refresh re-applies the filter and sort to the view before rows are taken
                    // from it.
                    if (!skipRefresh)
                        HistoItemsView.Refresh();
                    int cnt = 0;
                    foreach (var itemView in HistoItemsView)
                    {
                        // Keeps the first DisplayCount rows in view order, e.g. with 12 filtered
                        // rows and a count of 5 the top five are copied.
                        if (cnt++ < DisplayCount)
                            HistoItemsColl_Display.Add(itemView as HistogramItem);
                    }
                }
                HistoItemsColl_Display.IsNotificationSuspended = false;
            }

            NotifyPropertyChanged(() => CanShowDisplayMore);
            NotifyPropertyChanged(() => CanShowDisplayLess);
            NotifyPropertyChanged(() => DisplayMaxValue);
            NotifyPropertyChanged(() => DisplayName);
        }

        /// <summary>
        /// True while the filtered view holds more rows than are displayed; false when no view
        /// exists yet.
        /// </summary>
        public bool CanShowDisplayMore
        {
            get
            {
                int count = HistoItemsView?.Count ?? 0;
                return DisplayCount < count;
            }
        }

        /// <summary>
        /// Less can be shown only above the minimum of five rows.
        /// </summary>
        public bool CanShowDisplayLess
        {
            get
            {
                return DisplayCount > MIN_DISPLAY_COUNT;
            }
        }

        public void Clear(bool preserveDisplayedItemsCount = false)
        {
            // Cancels running queries first, so results for the old state are not merged into the
            // emptied collection.
            _queryHelper?.CancelAllQueries();
            _maxValueItem = null;
            _maxSelectedValueItem = null;
            _totalItem.Clear();
            // Callers re-running a query can keep the user's expanded paging by passing true.
            if (!preserveDisplayedItemsCount) DisplayCount = MIN_DISPLAY_COUNT;
            HasError = false;
            QueryCanceled = false;
            CancelingQuery = false;
            lock (_histoItemsColl_LOCK)
            {
                HistoItemsColl.Clear();
                _histoItemsColl_Dict.Clear();
                // The total row is re-added after the clear when shown, so GetItemCount's
                // subtraction of one still holds.
                if (ShowTotal)
                {
                    HistoItemsColl.Add(_totalItem);
                }
            }
            UpdateHistoItemsColl_Display();
        }

        public virtual void OnQueryDone(int queryID, bool wasCancelled)
        {
            // The query is removed from the helper before QueryRunning is raised, so listeners
            // read the updated busy state.
            _queryHelper.PopQuery(queryID);
            QueryCanceled = wasCancelled;
            NotifyPropertyChanged(() => QueryRunning);
        }

        /// <summary>
        /// Column names are ignored by default; subclasses may override.
        /// </summary>
        public virtual void OnQueryResultsColumns(int queryID, string[] colNames)
        {

        }

        /// <summary>
        /// Any query error marks the category, replacing the count in DisplayName with the error
        /// text.
        /// </summary>
        public virtual void OnQueryError(int queryID, long errorCode, string errorMessage)
        {
            HasError = true;
        }

        /// <summary>
        /// Subclasses turn each returned graph row into histogram items, usually through
        /// MergeAllOrSetValueOrAddItem.
        /// </summary>
        public abstract void OnQueryCallback(int queryID, esriDataSourcesGDB.IGraphRow graphRow);

        private RelayCommand _cancelQueryCmd;
        public ICommand CancelQueryCmd
        {
            get
            {
                if (_cancelQueryCmd == null) _cancelQueryCmd = new RelayCommand(() => { CancelQuery(); }, () => true);
                return _cancelQueryCmd;
            }
        }

        public void CancelQuery()
        {
            // Within this class, CancelingQuery is reset only by Clear.
            CancelingQuery = true; 
            _queryHelper?.CancelAllQueries(); 
        }

        public List<FilterParams> GetAllSelectedFilterParams()
        {
            List<FilterParams> filterParams = new List<FilterParams>();
            // Collects the filter parameters of every selected item, including the total row,
            // which VisitAllHistogramItems visits even when it is hidden.
            VisitAllHistogramItems(hi =>
            {
                if (hi.IsSelected)
                    filterParams.Add(hi.FilterParams);
            });
            return filterParams;
        }

        /// <summary>
        /// Assigned only in the constructor; Name keeps its Name in step.
        /// </summary>
        public FilterParams FilterParams { get; private set; }
    }
}
