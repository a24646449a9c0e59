/*
 * Presents a read-only list that fetches its items page by page from an IItemManager, so a bound
 * view sees the full count while only some pages are held in memory. The total count is fetched
 * asynchronously. Setting it rebuilds the page table as empty slots, which GetPage fills on demand
 * with placeholder items from NewItem; later loads copy real data into those same placeholder
 * objects. Item access through the indexer or GetItem triggers page loads, neighbour preloading
 * and eviction of timed-out pages. Selection and expansion are kept as sorted ID lists plus
 * select-all and expand-all flags, so the state survives eviction and is reapplied whenever a page
 * loads. Change, selection and error events are raised on the supplied dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows.Input;
using System.Diagnostics;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
  /// <summary>
  /// T must be an IListItem so the list can read each item's Index and ID and copy loaded data into
  /// its placeholders.
  /// </summary>
  internal class PagedList<T> : IList<T>, ISelectionManager, IItemDetailsManager, IList, INotifyCollectionChanged, INotifyPropertyChanged, ITypedList, IDisposable where T : IListItem
  {
    /// <summary>
    /// Source of the count, item data, placeholder items, item IDs and property metadata; every
    /// load goes through it.
    /// </summary>
    private IItemManager _itemManager;
    /// <summary>
    /// _lastItem and _ilastIndex form a one-item cache: a repeat request for the same index returns
    /// _lastItem without touching the pages, as long as it is not null.
    /// </summary>
    private T _lastItem;
    /// <summary>
    /// Anchor of a range selection; a Shift-click selects from here to the clicked item.
    /// </summary>
    private IListItem _firstSelectedItem;
    /// <summary>
    /// Previous range end or Ctrl-click; on the next Shift-click it becomes the new anchor.
    /// </summary>
    private IListItem _lastSelectedItem;
    /// <summary>
    /// When true every item counts as selected, whatever _listSelection holds.
    /// </summary>
    private bool _blnselectAll;
    /// <summary>
    /// Set around the internal ClearSelection calls in Select, so that they neither reset the
    /// anchors nor raise SelectionChanged.
    /// </summary>
    private bool _blnsuppressSelectionChanged;
    private bool _blnloadingPages;
    private SelectedItems<IListItem> _selectedItems;
    private bool _blnexpandAll;
    private Dispatcher _dispatcher;
    private bool _blnDisposed;
    #region Public Properties
    /// <summary>
    /// Uses a page size of 100, which also gives a preload boundary of 50.
    /// </summary>
    public PagedList(IItemManager itemManager, Dispatcher dispatcher) : 
      this(itemManager, dispatcher, 100)
    {
    }

    /// <summary>
    /// One entry per page number, from 0 to the page count minus 1. A null value means the page has
    /// not been created yet or was evicted by CleanUpPages.
    /// </summary>
    private IDictionary<int, Page<T>> _pages = new Dictionary<int, Page<T>>();
    /// <summary>
    /// Index being requested right now; compared with _ilastIndex to find the direction of travel
    /// and whether the preload boundary was crossed.
    /// </summary>
    private int _icurrentIndex = -1;
    private int _ilastIndex = -1;
    private int _ipageSize = 100;
    /// <summary>
    /// Position inside a page that, when crossed, preloads the neighbouring page; kept at half the
    /// page size.
    /// </summary>
    private int _ipreloadBoundary = 50;
    /// <summary>
    /// -1 means the count is unknown, and the next read of Count starts fetching it.
    /// </summary>
    private int _itotalCount = -1;
    /// <summary>
    /// Given to every page GetPage creates and pushed to existing pages by the PageTimeout setter;
    /// eviction checks each page's TimedOut flag.
    /// </summary>
    private long _lpageTimeout = 10000;
    /// <summary>
    /// Selected item IDs, kept sorted ascending so BinarySearch works; only AddToSelection,
    /// RemoveFromSelection and ClearSelection change it.
    /// </summary>
    private List<int> _listSelection = new List<int>();
    /// <summary>
    /// Expanded item IDs, kept sorted the same way by AddExpandedItem and RemoveExpandedItem and
    /// emptied by ExpandAll and CollapseAll.
    /// </summary>
    private List<int> _listExpansion = new List<int>();

    public PagedList(IItemManager itemManager, Dispatcher dispatcher, int pagesize)
    {
      if (null == itemManager)
        throw new ArgumentNullException(String.Format("IItemManager cannot be null."));

      if (null == dispatcher)
        throw new ArgumentNullException(String.Format("Dispatcher cannot be null."));

      // A page size of 0 or less is rejected because the size is used as a divisor throughout.
      if (1 > pagesize)
        throw new ArgumentException(String.Format("pagesize must be greater than 0."));

      _itemManager = itemManager;
      _dispatcher = dispatcher;
      _ipageSize = pagesize;
      //Set preload boundary to 50% of the page size.
      _ipreloadBoundary = _ipageSize / 2;

      _selectedItems = new SelectedItems<IListItem>((object)this as PagedList<IListItem>, _itemManager, _dispatcher);
    }

    public int PageSize
    {
      get
      {
        return _ipageSize;
      }

      set
      {
        _ipageSize = value;
        //Set preload boundary ot 50% of the page size.
        _ipreloadBoundary = _ipageSize / 2;
        // InitializePaging discards every page because page numbers and index ranges derive from
        // the size: index 120 is on page 1 with size 100 but on page 2 with size 50.
        InitializePaging();
        OnPropertyChanged(() => PageSize);
      }
    }

    readonly object _pagesLock = new object();

    public long PageTimeout
    {
      get
      {
        return _lpageTimeout;
      }

      set
      {
        _lpageTimeout = value;
        //Update all the loaded pages
        foreach (KeyValuePair<int, Page<T>> val in _pages)
        {
          // Empty slots are null and skipped; GetPage gives pages created later the current
          // timeout.
          if (null != val.Value)
            val.Value.Timeout = _lpageTimeout;
        }
        OnPropertyChanged(() => PageTimeout);
      }
    }

    public bool Loading
    {
      get
      {
        return _blnloadingPages;
      }

      private set
      {
        _blnloadingPages = value;
        OnPropertyChanged(() => Loading);
      }
    }

    internal int PagesLoaded
    {
      get
      {
        // Null slots and created but unloaded pages are both left out of the count.
        int ipageCount = 0;

        foreach (KeyValuePair<int, Page<T>> val in _pages)
        {
          if (null != val.Value && val.Value.Loaded)
            ipageCount++;
        }

        return ipageCount;
      }
    }

    /// <summary>
    /// Refetches the count; the Count setter then rebuilds all pages and raises a Reset, so every
    /// item is fetched again on its next access.
    /// </summary>
    public async Task Reload()
    {
      Count = await GetItemCount();
    }

    /// <summary>
    /// Evicts loaded pages whose timeout has passed and that hold no item in use; page 0 is never
    /// evicted. GetItem runs this after every access.
    /// </summary>
    internal void CleanUpPages()
    {
      List<int> pagesPagedOut = new List<int>();
      foreach (KeyValuePair<int, Page<T>> val in _pages)
      {
        var page = val.Value;
        if (null != page && page.Number != 0 && page.Loaded && page.TimedOut && !page.InUse)
        {
          //Keep track of the pages that are being removed
          //so that we don't try to remove them multiple times
          pagesPagedOut.Add(page.Number);
          page.Clear();
          Trace.WriteLine($"Page {page.Number} removed from memory.");
        }
        else if (Debugger.IsAttached && null != page && page.Number != 0 && page.Loaded && page.TimedOut && page.InUse)
        {
          // Only under a debugger, logs which items keep an expired page alive.
          Trace.WriteLine($"Page {page.Number} has expired but is still in use. Items in use:");
          for (int i = 0; i < page.ItemCount; i++)
          {
            if (page[i].InUse)
              Trace.WriteLine($"\tItem at index {page[i].Index} with ID {page[i].ID}");
          }
        }
      }

      // Slots are set to null after the loop so the dictionary is not modified while it is being
      // enumerated; the next GetPage recreates them as unloaded placeholders.
      foreach (int pageNumber in pagesPagedOut)
        _pages[pageNumber] = null;
    }

    /// <summary>
    /// Loading stays true while the fetch runs. Count is reassigned only when the number differs,
    /// which avoids rebuilding the pages and raising a Reset for an unchanged count.
    /// </summary>
    internal async Task<int> GetCount()
    {
      this.Loading = true;
      int itemCount = await GetItemCount();
      this.Loading = false;
      if (itemCount != _itotalCount)
        Count = itemCount;

      return Count;
    }

    /// <summary>
    /// Sends changed items to the item manager. If that fails, the pages holding those items are
    /// reloaded from the source so the list shows the stored values again, and then the original
    /// exception is rethrown.
    /// </summary>
    internal async Task UpdateItems(IEnumerable<T> items)
    {
      Exception itemManagerEx = null;
      //Esnure that try/catch isn't in an awaited method
      try
      {
        await _itemManager.UpdateItemsAsync<T>(items);
      }
      catch (Exception exc)
      {
        itemManagerEx = exc;
      }
      if (null != itemManagerEx)
      {
        //Putting this in its own try/catch so that if the item manager throws an exception
        //it is not swallowed here. The exception from RefreshPages is ignored.
        try
        {
          // The page number is the index divided by the page size, so items at 250 and 260 with
          // size 100 both map to page 2, and Distinct reloads that page once.
          var pageList = items.Select(item => item.Index / _ipageSize).Distinct();
          await RefreshPages(pageList.ToArray());
        }
        catch (Exception) { }
        throw itemManagerEx;
      }
    }

    /// <summary>
    /// Forces the listed pages to reload one after another, waiting for each. A number outside the
    /// slot range throws, which leaves pages earlier in the array already refreshed.
    /// </summary>
    internal async Task RefreshPages(int[] pageList)
    {
      if (null == pageList || 0 == pageList.Length)
        return;

      foreach (int pageNumber in pageList)
      {
        if (0 > pageNumber || pageNumber >= _pages.Keys.Count())
          throw new ArgumentException(String.Format("Unable to refresh page {0}. Invalid page number.", pageNumber));

        Page<T> page = GetPage(pageNumber);
        if (null != page)
        {
          // Clearing both flags makes LoadPage fetch again instead of returning early or waiting
          // for a load already in flight.
          page.Loaded = false;
          page.Loading = false;
          await LoadPage(pageNumber, true);
        }
      }
    }

    #endregion

    #region IList

    /// <summary>
    /// Always -1; the list does not search for items.
    /// </summary>
    public int IndexOf(T item)
    {
      return -1;
    }

    public void Insert(int index, T item)
    {
      throw new NotImplementedException();
    }

    public void RemoveAt(int index)
    {
      throw new NotImplementedException();
    }

    public T this[int index]
    {
      get
      {
        // Result does not wait for a page load: with wait false GetItem reaches no await, so its
        // task is already complete and hands back the page's placeholder, which is filled in place
        // once the page arrives.
        return GetItem(index, false).Result;
      }

      set
      {
        throw new NotImplementedException();
      }
    }

    #endregion

    #region ICollection

    public void Add(T item)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Sets the count to 0 rather than -1, so no count fetch follows, and InitializePaging then
    /// leaves a single empty page slot.
    /// </summary>
    public void Clear()
    {
      _lastItem = default(T);
      _ilastIndex = -1;
      _itotalCount = 0;
      InitializePaging();
      FireCollectionChanged();
    }

    public bool Contains(T item)
    {
      EqualityComparer<T> compCompare = EqualityComparer<T>.Default;
      // Compares against whatever currently sits at the item's own Index, using T's default
      // equality.
      return compCompare.Equals(this[item.Index], item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      if (null == array)
        throw new ArgumentNullException("array is null");

      // If the count is still unknown, this read starts the fetch and returns 0, so nothing is
      // copied.
      int itotalRecords = Count;

      if (0 > arrayIndex)
        throw new ArgumentOutOfRangeException("arrayIndex is less than 0");

      if (array.Length - arrayIndex < itotalRecords)
        throw new ArgumentException("Number of elements in source collection is greater than the available space.");

      for (int i = 0; i < itotalRecords; i++)
      {
        // Uses the synchronous GetItem, which loads missing pages in batches before returning, so
        // copied items carry data rather than blank placeholders when the loads succeed.
        array[arrayIndex] = GetItem(i);
        arrayIndex++;
      }
    }

    public int Count
    {
      get
      {
        //_itotalCount is set to -1 whenver the list needs to refresh its count.
        if (-1 == _itotalCount)
        {
          // Set to 0 before the fetch so that reads during it, including the one inside
          // InitializePaging, return 0 instead of starting a second request.
          _itotalCount = 0;
          Loading = true;
          // The continuation runs on the UI scheduler, so the Count setter and its Reset event run
          // on that thread.
          GetItemCount().ContinueWith(task =>
          {
            this.Loading = false;
            if (TaskStatus.Faulted == task.Status)
            {
              // A failed fetch leaves an empty list and reports the error through
              // PagedListException.
              Count = 0;
              FirePagedListException(task.Exception);
            }
            else
            {
              Count = task.Result;
            }
          }, QueuedTask.UIScheduler);
        }

        return _itotalCount;
      }

      private set
      {
        // Setting the count rebuilds the page table for the new total, drops every loaded page and
        // tells bound views to reset.
        _itotalCount = value;
        InitializePaging();
        FireCollectionChanged();
        OnPropertyChanged(() => Count);
      }

    }

    public bool IsReadOnly { get { return true; } }

    public bool Remove(T item)
    {
      throw new NotImplementedException();
    }

    #endregion

    #region IEnumerable

    public IEnumerator<T> GetEnumerator()
    {
      // Count is read once; each item comes through the non-waiting indexer, so items on unloaded
      // pages are yielded as placeholders.
      int iCount = Count;
      for (int i = 0; i < iCount; i++)
      {
        yield return this[i];
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion IEnumerable

    #region IList

    public int Add(object value)
    {
      throw new NotImplementedException();
    }

    public bool Contains(object value)
    {
      return Contains((T)value);
    }

    public int IndexOf(object value)
    {
      return IndexOf((T)value);
    }

    public void Insert(int index, object value)
    {
      throw new NotImplementedException();
    }

    public bool IsFixedSize { get { return false; } }

    public void Remove(object value)
    {
      throw new NotImplementedException();
    }

    object System.Collections.IList.this[int index]
    {
      get
      {
        return this[index];
      }

      set
      {
        throw new NotImplementedException();
      }
    }

    #endregion IList

    #region ICollection

    public void CopyTo(Array array, int index)
    {
      if (null == array)
        throw new ArgumentNullException("array is null");

      int itotalRecords = Count;

      if (0 > index)
        throw new ArgumentOutOfRangeException("index is less than 0");

      if (array.Length - index < itotalRecords)
        throw new ArgumentException("Number of elements in source collection is greater than the available space.");

      for (int i = 0; i < itotalRecords; i++)
      {
        array.SetValue(GetItem(i), index);
        index++;
      }
    }

    public bool IsSynchronized
    {
      get { return false; }
    }

    public object SyncRoot
    {
      get { return this; }
    }

    #endregion


    #region INotifyCollectionChanged

    /// <summary>
    /// Raises a Reset directly when called on the dispatcher thread and otherwise marshals it
    /// synchronously with Invoke; in test mode an off-thread call raises nothing.
    /// </summary>
    private void FireCollectionChanged()
    {
      if (null != CollectionChanged)
      {
        if (_dispatcher.CheckAccess())
          CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        else if (!FrameworkApplication.TestMode)
          _dispatcher.Invoke(new Action(() => CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))));
      }
    }

    #endregion INotifyCollectionChanged

    #region INotifyCollectionChanged

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #endregion INotifyCollectionChanged

    #region Private Methods

    /// <summary>
    /// Returns the item at index, loading its page if needed. With wait true the page load is
    /// awaited; with wait false the load is started and the placeholder returned at once. Errors
    /// are reported through PagedListException, and the method then returns _lastItem instead of
    /// throwing.
    /// </summary>
    internal async Task<T> GetItem(int index, bool wait)
    {
      if (_ilastIndex == index && null != _lastItem)
        return _lastItem;

      // Must be set before HasCrossedBoundary runs, because that check compares it with the
      // previous index still held in _ilastIndex.
      _icurrentIndex = index;
      try
      {
        if (IsItemPagedOut(index))
        {
          if (wait)
            await LoadPage(index / _ipageSize, wait);
          else
            LoadPage(index / _ipageSize, wait);
        }
        else if (HasCrossedBoundary())
        {
          // Preloading happens only when the requested page is already loaded and the move within
          // it crossed the boundary; PreLoadPages is not awaited.
          PreLoadPages(wait);
        }

        // With 250 items and size 100 the last page holds 50 items, so index 260 gives position
        // 60, which fails the check below and yields default.
        Page<T> page = GetPage(index / _ipageSize);
        //Return null if the page isn't loaded or if we're requesting an item that is out of
        //range for the page. Basically anything unexpected should return null
        //and not throw an exception
        if (null == page || _icurrentIndex % _ipageSize >= page.ItemCount)
          _lastItem = default(T);
        else
          _lastItem = page[index];

        // Updated only on success; the next call's direction and boundary checks compare against
        // this value.
        _ilastIndex = _icurrentIndex;
      }
      catch (Exception ex)
      {
        FirePagedListException(ex);
      }
      finally
      {
        // Eviction runs after every access, whether or not the access succeeded.
        CleanUpPages();
      }

      return _lastItem;
    }

    /// <summary>
    /// Synchronous counterpart used by CopyTo: instead of one page plus preloading, it loads a
    /// batch of unloaded pages in one go before reading the item.
    /// </summary>
    internal T GetItem(int index)
    {
      if (_ilastIndex == index && null != _lastItem)
        return _lastItem;

      _icurrentIndex = index;
      try
      {
        if (IsItemPagedOut(index))
        {
          int pagesLoaded = PagesLoaded;
          int iNumberOfPages;
          // Loads every unloaded page when fewer than 10 remain, otherwise a quarter rounded up:
          // with 40 slots and 2 loaded, 38 remain and ceil(9.5) gives 10 pages. Null slots count
          // as unloaded.
          if (_pages.Count - pagesLoaded < 10)
            iNumberOfPages = _pages.Count - pagesLoaded;
          else
            iNumberOfPages = (int)Math.Ceiling((_pages.Count - pagesLoaded) * .25);

          // GetPagesToLoad puts the page holding the current index first.
          LoadPages(GetPagesToLoad(iNumberOfPages));
        }

        Page<T> page = GetPage(index / _ipageSize);
        //Return null if the page isn't loaded or if we're requesting an item that is out of
        //range for the page. Basically anything unexpected should return null
        //and not throw an exception
        if (null == page || _icurrentIndex % _ipageSize >= page.ItemCount)
          _lastItem = default(T);
        else
          _lastItem = page[index];

        _ilastIndex = _icurrentIndex;
      }
      catch (Exception ex)
      {
        FirePagedListException(ex);
      }
      finally
      {
        CleanUpPages();
      }

      return _lastItem;
    }

    /// <summary>
    /// Rebuilds the page table for the current count with every slot empty and drops the one-item
    /// cache. _pagesLock is taken only here.
    /// </summary>
    private void InitializePaging()
    {
      lock (_pagesLock)
      {
        // If the count is still unknown, this read starts its fetch and sees 0.
        int iTotalRecords = Count;
        int iPageCount;
        int iPageEndIndex = iTotalRecords % _ipageSize;
        // Rounds up and keeps at least one page: 250 items with size 100 give 3 pages, 200 give 2
        // and 0 give 1.
        iPageCount = (0 != iPageEndIndex || 0 == iTotalRecords) ? (iTotalRecords / _ipageSize) + 1 : (iTotalRecords / _ipageSize);

        foreach (KeyValuePair<int, Page<T>> val in _pages)
        {
          if (null != val.Value)
            val.Value.Clear();
        }
        _pages.Clear();
        for (int i = 0; i < iPageCount; i++)
          _pages.Add(i, null);
        _lastItem = default(T);
        _ilastIndex = -1;
      }
    }

    /// <summary>
    /// Returns the page for a number, creating it on first use with its index range and one
    /// placeholder item per expected row; returns null for numbers that have no slot.
    /// </summary>
    private Page<T> GetPage(int PageNumber)
    {
      if (_pages.ContainsKey(PageNumber))
      {
        if (null == _pages[PageNumber])
        {
          // Page 2 with size 100 covers indexes 200 to 299.
          Page<T> page = new Page<T>(PageNumber * _ipageSize,
                                    (PageNumber * _ipageSize + (_ipageSize - 1)),
                                    PageNumber, _lpageTimeout);
          //By default assume that the page won't contain a full _ipageSize
          int iPageSize = _ipageSize;
          //If is the last page, set the number of items to the difference.
          if ((PageNumber == _pages.Count - 1) && (0 != Count % _ipageSize))
            iPageSize = Count % _ipageSize;

          // With 250 items the last page gets 250 % 100 = 50 placeholders, and every other page
          // gets 100.
          while (page.ItemCount < iPageSize)
            page.AddItem((T)_itemManager.NewItem());

          _pages[PageNumber] = page;
        }
        return _pages[PageNumber];
      }
      return null;
    }

    /// <summary>
    /// Loads one page from the item manager unless it is already loaded. A non-waiting call for a
    /// page that is already loading returns at once; a waiting call polls that load instead of
    /// starting another.
    /// </summary>
    private async Task LoadPage(int PageNumber, bool wait)
    {
      Page<T> pageToLoad = GetPage(PageNumber);
      // An invalid page number throws; GetItem reports it through PagedListException.
      if (null == pageToLoad)
        throw new ArgumentException(String.Format("Unable to load page {0}. Invalid page number.", PageNumber));

      //If async request for this page is already loading, return
      //If wait request for this page is already loading, wait until it's done
      if (null != pageToLoad)
      {
        if (pageToLoad.Loaded || (!wait && pageToLoad.Loading))
          return;

        // Polling runs on a QueuedTask thread so the caller is not blocked, and after 5 seconds it
        // returns whether or not the page has finished.
        if (pageToLoad.Loading && wait)
        {
          //W/ async stuff gotta be creative. Wait for the page to be loaded before exiting the function.
          await QueuedTask.Run(() =>
          {
            int timeout = 5000;//Don't wait more than 5 seconds
            int waitIterval = 300;//Check to see if the page is loaded every 300 milliseconds
            int waitedSoFar = 0;//Keep track of the amount of time waited
            while (pageToLoad.Loading && waitedSoFar < timeout)
            {
              Thread.Sleep(waitIterval);
              waitedSoFar += waitIterval;
            }
          });
          return;
        }
        else
        {
          // Flags are set before the request so that later calls see the page as in flight.
          pageToLoad.Loading = true;
          this.Loading = true;
        }
      }

      Trace.WriteLine(String.Format("Loading page {0}", PageNumber));
      if (wait)
      {
        //Get the data from the item manager - wait
        try
        {

          IList<T> items = await _itemManager.LoadItemsAsync<T>(pageToLoad.StartIndex, pageToLoad.EndIndex);
          Trace.WriteLine(String.Format("Finished loading page {0}", PageNumber));
          // The page is looked up again after the await because InitializePaging or CleanUpPages
          // may have replaced or emptied the slot meanwhile; GetPage recreates an emptied slot,
          // and null means the number no longer exists.
          pageToLoad = GetPage(PageNumber);
          if (null != pageToLoad)
            LoadItems(pageToLoad, items);
          else
            Trace.WriteLine(String.Format("Unable to load page {0}", PageNumber));
        }
        catch (Exception ex)
        {
          FirePagedListException(ex);
        }
        finally
        {
          // Flags are cleared whether or not the load succeeded, so a failed page can be requested
          // again.
          if (null != pageToLoad)
            pageToLoad.Loading = false;
          Loading = false;
        }
      }
      else
      {
        //Get the data from the item manager - don't wait
        _itemManager.LoadItemsAsync<T>(pageToLoad.StartIndex, pageToLoad.EndIndex).ContinueWith(task =>
        {
          // This continuation runs on the UI scheduler, so LoadItems fills the placeholders on
          // that thread.
          if (task.IsFaulted)
          {
            FirePagedListException(task.Exception);
            if (null != pageToLoad)
              pageToLoad.Loading = false;
            this.Loading = false;
          }
          else
          {
            // Looked up again for the same reason as in the waiting path.
            pageToLoad = GetPage(PageNumber);
            Trace.WriteLine(String.Format("Finished loading page {0}", PageNumber));
            IList<T> items = task.Result;
            try
            {
              if (null != pageToLoad)
                LoadItems(pageToLoad, items);
              else
                Trace.WriteLine(String.Format("Unable to load page {0}", PageNumber));
            }
            catch (Exception ex)
            {
              FirePagedListException(ex);
            }
            finally
            {
              if (null != pageToLoad)
                pageToLoad.Loading = false;
              this.Loading = false;
            }
          }

        }, QueuedTask.UIScheduler);
      }
    }

    /// <summary>
    /// Loads a set of pages synchronously. A single page is fetched on its own; several pages are
    /// sorted and split into runs of adjacent index ranges, each run is fetched with one LoadItems
    /// call, and its items are handed out to their pages.
    /// </summary>
    private void LoadPages(IList<Page<T>> pages)
    {
      if (null == pages || 1 > pages.Count)
        return;

      try
      {
        Loading = true;
        if (1 == pages.Count)
        {
          if (null == pages[0])
            return;

          Page<T> page = pages[0];
          page.Loading = true;
          Trace.WriteLine(String.Format("Loading page {0}", page.Number));
          IList<T> items = _itemManager.LoadItems<T>(page.StartIndex, page.EndIndex);
          LoadItems(page, items);
          page.Loading = false;
          Trace.WriteLine(String.Format("Finished loading page {0}", pages[0].Number));
        }
        else
        {
          Trace.WriteLine(String.Format("Loading pages {0}",
                                        string.Join(",", pages.Select(p => p.Number).ToArray())));

          // All requested pages are marked in flight up front, so LoadPage does not start
          // competing loads for them.
          foreach (Page<T> page in pages)
            page.Loading = true;

          // We want to minimize the number of requests to the item manager so we group contiguous pages into a single request.
          int iLastEndIndex = -1;
          string strGroupName = "group";
          int iGroupCount = 0;
          // The key selector carries state across calls: it runs once per page, in sorted order,
          // when pageGroups is enumerated, and starts a new group whenever a page does not begin
          // right after the previous one ends. Pages 2, 3, 4, 7 and 8 with size 100 give the
          // groups {2, 3, 4} and {7, 8}.
          var pageGroups = pages.OrderBy(p => p.Number).GroupBy(p =>
          {
            bool blnContiguous = (-1 == iLastEndIndex) || (iLastEndIndex == p.StartIndex - 1);
            iLastEndIndex = p.EndIndex;
            if (blnContiguous)
              return strGroupName + iGroupCount.ToString();

            iGroupCount++;
            return strGroupName + iGroupCount.ToString();
          });

          foreach (var pageGroup in pageGroups)
          {
            var orderedPageGroup = pageGroup.OrderBy(p => p.Number).ToList();
            var pageListCount = orderedPageGroup.Count;
            if (null != orderedPageGroup && 1 <= pageListCount)
            {
              //Verify that all of the paged in the group are actually contiguous
              int startIndex = orderedPageGroup[0].StartIndex;
              // The run starts at its first page's StartIndex, and endIndex grows to the EndIndex
              // of the last adjacent page.
              int endIndex = orderedPageGroup[0].EndIndex;
              for (int i = 1; i < pageListCount; i++)
              {
                if (null != orderedPageGroup[i])
                {
                  //If the page start index doesn't match up, reload all the previous pages individually.
                  if (orderedPageGroup[i].StartIndex != (endIndex + 1))
                  {
                    // At the first gap, the remaining pages of the group are loaded one by one
                    // through recursive calls, and the bulk request below covers only the adjacent
                    // pages before the gap.
                    for (int k = i; k < pageListCount; k++)
                    {
                      List<Page<T>> aPage = new List<Page<T>>();
                      aPage.Add(orderedPageGroup[k]);
                      LoadPages(aPage);
                    }
                    break;
                  }
                  //If the page being processed has a higher end index than the group's, use it as the end index
                  if (orderedPageGroup[i].EndIndex > endIndex)
                    endIndex = orderedPageGroup[i].EndIndex;
                }
              }

              // iterator is the page the current chunk belongs to; it is set from the first item
              // and moves on whenever an item's Index falls on another page.
              Page<T> iterator = null;
              //These items will be bulkloaded from the data source and will span multiple pages.
              IList<T> bulkItems = _itemManager.LoadItems<T>(startIndex, endIndex);
              //Since the list is sorted, its possible to substantially decrease the number
              //of iterations needed to check what page the item is for.

              //This represents a chunk of the items corresponding to a single page.
              //When the outer loop creates a new page the data will be loaded.
              IList<T> items = new List<T>(_ipageSize);
              // For items 200 to 499 with size 100, the chunk is flushed to page 2 when item 300
              // arrives, to page 3 at item 400, and to page 4 after item 499 as the last item.
              int count = bulkItems.Count;
              for (int i = 0; i < count; i++)
              {
                T item = bulkItems[i];
                if (null == iterator)
                  iterator = GetPage(item.Index / _ipageSize);

                // check if the item belongs to the next page
                if (iterator.Number != item.Index / _ipageSize)
                {
                  // if so, fill what we have and go to the next page
                  LoadItems(iterator, items);
                  iterator.Loading = false;
                  // LoadItems copies values into the page's own items, so the chunk list can be
                  // cleared and reused.
                  items.Clear();
                  // add the current item in the next chunk
                  items.Add(item);
                  iterator = GetPage(item.Index / _ipageSize);
                  // If the item that opened a new page is also the last one, its one-item chunk is
                  // flushed right away.
                  if (i == count - 1)
                  {
                    LoadItems(iterator, items);
                    iterator.Loading = false;
                    items.Clear();
                  }
                }
                // handle last item in the list
                else if (i == count - 1)
                {
                  // add the last item
                  items.Add(item);
                  LoadItems(iterator, items);
                  iterator.Loading = false;
                  items.Clear();
                }
                // just add the item to the current chunk
                else
                {
                  items.Add(item);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        FirePagedListException(ex);
      }
      finally
      {
        // Every page's in-flight flag is cleared whatever happened, including pages that failed to
        // load.
        foreach (Page<T> page in pages)
          page.Loading = false;
        Loading = false;
        Trace.WriteLine(String.Format("Finsihed loading pages {0}", string.Join(",", pages.Select(p => p.Number).ToArray())));
      }
    }

    /// <summary>
    /// Copies loaded data into the page's placeholder items, found by each item's Index, and
    /// reapplies selection and expansion from the ID lists and flags, so that state survives
    /// eviction and reload. Loaded becomes true only if the number of items copied matches the
    /// page's expected size.
    /// </summary>
    private void LoadItems(Page<T> page, IList<T> items)
    {
      if (null == page || null == items)
        return;

      int itemCount = 0;
      try
      {
        foreach (T item in items)
        {
          IListItem pagedItem = item as IListItem;
          T PagedListItem = page[pagedItem.Index];
          PagedListItem.Copy(pagedItem);
          PagedListItem = page[pagedItem.Index];
          PagedListItem.Selected = IsSelected(pagedItem);
          PagedListItem = page[pagedItem.Index];
          PagedListItem.Expanded = IsExpanded(pagedItem);
          itemCount++;
        }
      }
      catch
      {
        // On a failed copy the flag is cleared and the error passed on; the finally block still
        // sets Loaded from the items copied so far, so a partly filled page stays unloaded.
        page.Loading = false;
        throw;
      }
      finally
      {
        // The expected size is the page size except on a short last page: with 250 items the last
        // page counts as loaded only after exactly 50 copies. A shortfall leaves the page
        // unloaded, so the next access fetches it again.
        if (!IsLastPage(page))
          page.Loaded = (itemCount == _ipageSize);
        else
        {
          if (0 != Count % _ipageSize)
            page.Loaded = (itemCount == Count % _ipageSize);
          else
            page.Loaded = (itemCount == _ipageSize);
        }
      }
    }

    /// <summary>
    /// Loads the neighbouring page in the direction of travel: the previous page when the index
    /// moved down, the next page otherwise, with nothing before the first page or after the last.
    /// It is async void, so GetItem does not wait for it.
    /// </summary>
    private async void PreLoadPages(bool wait)
    {
      Page<T> page = GetPage(_icurrentIndex / _ipageSize);


      if (_icurrentIndex < _ilastIndex)
      {
        if (!IsFirstPage(page))
          await LoadPage(page.Number - 1, wait);
      }
      else
      {
        if (!IsLastPage(page))
          await LoadPage(page.Number + 1, wait);
      }
    }

    /// <summary>
    /// Reports whether the move from _ilastIndex to _icurrentIndex crossed the preload boundary
    /// within one page. With size 100 and boundary 50, moving from 140 to 155 crosses forward and
    /// moving from 160 to 150 crosses backward; a move that starts exactly at position 50 never
    /// counts.
    /// </summary>
    private bool HasCrossedBoundary()
    {
      int iCurrPageItemNo = _icurrentIndex % _ipageSize; //Current item index within the current page.
      int iCurrPageNo = _icurrentIndex / _ipageSize; //Current page
      int iLastPageItemNo = _ilastIndex % _ipageSize; //The last item's index within the last page.
      // While _ilastIndex is still -1, C# integer division gives page 0 and position -1, so a
      // first access on page 0 at position 50 or more counts as a crossing.
      int iLastPageNo = _ilastIndex / _ipageSize; //The last item's page.

      //Only need to check if we've crossed the boundary if we've switched
      //pages since the last call.
      if (iCurrPageNo == iLastPageNo)
      {
        //If we've crossed the preload boundary going backwards or forwards return true
        if (((iLastPageItemNo < _ipreloadBoundary) && (iCurrPageItemNo >= _ipreloadBoundary))
          || ((iLastPageItemNo > _ipreloadBoundary) && (iCurrPageItemNo <= _ipreloadBoundary)))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Creates the page placeholder through GetPage as a side effect. An index past the last slot
    /// throws, while a negative index above minus the page size maps to page 0 because integer
    /// division truncates toward zero.
    /// </summary>
    private bool IsItemPagedOut(int index)
    {
      Page<T> page = GetPage(index / _ipageSize);

      if (null != page)
        return (!page.Loaded);

      //Exception implies that GetCount is greater than what the paged list thinks.
      throw new ArgumentException(string.Format("Unable to get page {0} for index {1}. Total pages {2}.", index / _ipageSize, index, _pages.Count));
    }

    /// <summary>
    /// Compares with the page in slot 0, creating that page if the slot is empty; IsLastPage does
    /// the same with the last slot.
    /// </summary>
    private bool IsFirstPage(Page<T> page)
    {
      if (null == page)
        return false;

      if (1 > _pages.Count)
        return false;

      Page<T> firstPage = GetPage(0);
      return firstPage.Equals(page);
    }

    private bool IsLastPage(Page<T> page)
    {
      if (null == page)
        return false;

      if (1 > _pages.Count)
        return false;

      Page<T> lastPage = GetPage(_pages.Count - 1);
      return lastPage.Equals(page);
    }

    /// <summary>
    /// Picks up to NumberOfPages unloaded pages: the current index's page first if it is unloaded,
    /// then the lowest-numbered unloaded pages. With 3 wanted, current page 5 unloaded, page 0
    /// loaded and pages 1 and 2 unloaded, the result is 5, 1, 2. Every slot examined gets a page
    /// created through GetPage.
    /// </summary>
    private IList<Page<T>> GetPagesToLoad(int NumberOfPages)
    {
      IList<Page<T>> pages = new List<Page<T>>();


      if (1 > NumberOfPages)
        return pages;

      int iPagesRetrieved = 0;
      int iCurrPageNo = _icurrentIndex / _ipageSize; //Current page

      Page<T> currpage = GetPage(iCurrPageNo);
      if (!currpage.Loaded)
      {
        pages.Add(currpage);
        iPagesRetrieved += 1;
      }
      for (int i = 0; i < _pages.Count; i++)
      {
        if (iPagesRetrieved >= NumberOfPages)
          break;

        currpage = GetPage(i);
        if (false == currpage.Loaded && currpage.Number != iCurrPageNo)
        {
          pages.Add(currpage);
          iPagesRetrieved++;
        }
      }

      return pages;
    }

    private async Task<int> GetItemCount()
    {
      int iTotalRecords = await this._itemManager.GetCountAsync();
      return iTotalRecords;
    }

    /// <summary>
    /// Returns the member name from a lambda such as () =&gt; Count, or an empty string when the
    /// expression is null or is not a member access.
    /// </summary>
    private string GetPropertyName<T>(Expression<Func<T>> property)
    {
      if (null == property)
        return "";

      MemberExpression body = property.Body as MemberExpression;
      if (null == body)
        return "";

      return body.Member.Name;
    }

    /// <summary>
    /// Yields items only from loaded pages, so bulk selection and expansion changes reach only
    /// these; items on other pages take their state from the ID lists and flags when LoadItems
    /// runs.
    /// </summary>
    private IEnumerable<T> GetItemsInMemory()
    {
      //Enumerate on the items in memory only
      foreach (KeyValuePair<int, Page<T>> page in _pages)
      {
        Page<T> pageVal = page.Value;
        if (null != pageVal && pageVal.Loaded)
        {
          for (int i = 0; i < pageVal.ItemCount; i++)
          {
            yield return pageVal[i];
          }
        }
      }
    }

    /// <summary>
    /// Same dispatch rule as FireCollectionChanged: direct on the dispatcher thread, synchronous
    /// Invoke from elsewhere, and nothing off-thread in test mode.
    /// </summary>
    private void FirePagedListException(Exception ex)
    {
      if (null != PagedListException)
      {
        if (_dispatcher.CheckAccess())
          PagedListException(this, new PagedListExceptionArgs(ex));
        else if (!FrameworkApplication.TestMode)
          _dispatcher.Invoke(new Action(() => PagedListException(this, new PagedListExceptionArgs(ex))));
      }
    }

    #endregion Private Methods
    #region ISelectionManager

    /// <summary>
    /// Read-only wrapper over the live sorted ID list, so it reflects later changes; under
    /// select-all it does not list every ID.
    /// </summary>
    public IReadOnlyCollection<int> SelectedIDs
    {
      get
      {
        return _listSelection.AsReadOnly();
      }
    }

    public SelectedItems<IListItem> SelectedItems
    {
      get
      {
        return _selectedItems;
      }
    }

    /// <summary>
    /// Clears the in-memory flags and the ID list. While Select has _blnsuppressSelectionChanged
    /// set, the anchors are kept and neither UpdateSelection nor the event runs, because Select
    /// reports the final change once.
    /// </summary>
    public void ClearSelection()
    {
      //Enumerate only on the items we know about
      foreach (T item in GetItemsInMemory())
        item.Selected = false;

      // Whether anything changed is judged only by whether any IDs were stored.
      bool blnSelectionChanged = (_listSelection.Count > 0);
      _listSelection.Clear();
      if (!_blnsuppressSelectionChanged)
      {
        _firstSelectedItem = null;
        _lastSelectedItem = null;
      }
      _blnselectAll = false;

      if (blnSelectionChanged)
      {
        if (!_blnsuppressSelectionChanged)
          _selectedItems.UpdateSelection();

        //Raise the SelectionChanged event
        FireSelectionChanged();
      }
    }

    /// <summary>
    /// _listSelection is left as it is; IsSelected and SelectionCount check the select-all flag
    /// first, so the stored IDs do not matter while the flag is set.
    /// </summary>
    public void SelectAll()
    {
      bool blnSelectionChanged = !_blnselectAll;
      _blnselectAll = true;
      //DO NOT Clear the selection list since we don't know if selectionchanged is being raised
      if (blnSelectionChanged)
      {
        //Enumerate only on the items we know about
        foreach (T item in GetItemsInMemory())
          item.Selected = true;

        //Raise the SelectionChanged event
        FireSelectionChanged();
      }
    }

    /// <summary>
    /// BinarySearch relies on _listSelection being sorted.
    /// </summary>
    public bool IsSelected(IListItem selectedItem)
    {
      if (_blnselectAll)
        return true;

      if (null == _listSelection || 0 == _listSelection.Count)
        return false;

      return (_listSelection.BinarySearch(selectedItem.ID) >= 0);
    }

    /// <summary>
    /// Applies a click with its modifier keys. Control is tested before Shift, so Ctrl+Shift
    /// behaves as a Ctrl toggle, and a modifier set with neither Control nor Shift changes nothing
    /// except leaving select-all. UpdateSelection and SelectionChanged run once at the end if
    /// anything changed.
    /// </summary>
    public async Task Select(IListItem selectedItem, ModifierKeys keys)
    {
      _blnselectAll = false;
      bool blnSelectionChanged = false;
      //No modifier selected
      if (keys == ModifierKeys.None)
      {
        // A plain click counts as a change unless this item was already the only one selected.
        blnSelectionChanged = ((_listSelection.Count != 1) || !IsSelected(selectedItem));
        _blnsuppressSelectionChanged = true;
        ClearSelection();
        _blnsuppressSelectionChanged = false;
        _firstSelectedItem = selectedItem;
        _lastSelectedItem = null;

        AddToSelection(selectedItem.ID);
        selectedItem.Selected = true;
      }
      //CTRL selected
      else if ((keys & ModifierKeys.Control) == ModifierKeys.Control)
      {
        // The first Ctrl-click with no anchor becomes the anchor; later Ctrl-clicks become the
        // range end used by the next Shift-click.
        if (null == _firstSelectedItem)
          _firstSelectedItem = selectedItem;
        else
          _lastSelectedItem = selectedItem;

        //Use IsSelected to take select all in to account
        if (IsSelected(selectedItem))
        {
          blnSelectionChanged = RemoveFromSelection(selectedItem.ID);
          selectedItem.Selected = false;
        }
        else
        {
          blnSelectionChanged = AddToSelection(selectedItem.ID);
          selectedItem.Selected = true;
        }
      }
      //Shift Selected
      else if ((keys & ModifierKeys.Shift) == ModifierKeys.Shift)
      {
        if (null == _firstSelectedItem)
        {
          blnSelectionChanged = AddToSelection(selectedItem.ID);
          selectedItem.Selected = true;
          _firstSelectedItem = selectedItem;
        }
        else if (null != _firstSelectedItem)
        {
          _blnsuppressSelectionChanged = true;
          ClearSelection();
          _blnsuppressSelectionChanged = false;
          blnSelectionChanged = true;
          // A previous range end or Ctrl-click becomes the new anchor, so after clicking 10,
          // Ctrl-clicking 20 and Shift-clicking 30, the selected range is 20 to 30.
          if (null != _lastSelectedItem)
            _firstSelectedItem = _lastSelectedItem;
          _lastSelectedItem = selectedItem;
          await SetSelectedItems();
        }
      }

      if (blnSelectionChanged)
      {
        if (!_blnsuppressSelectionChanged)
          await _selectedItems.UpdateSelection();

        //Notify our host that the selection has changed
        FireSelectionChanged();
      }
    }

    /// <summary>
    /// Under select-all this is the full Count, even though _listSelection may hold fewer IDs.
    /// </summary>
    public int SelectionCount
    {
      get
      {
        if (_blnselectAll)
          return Count;

        return _listSelection.Count;
      }
    }

    public event EventHandler SelectionChanged;

    /// <summary>
    /// Adds every item from the anchor to the range end, in either direction, to the selection.
    /// Loaded items are added and flagged directly; IDs for paged-out indexes are fetched from the
    /// item manager in one call, and their flags are set when their pages load. If either bound
    /// lies outside 0 to Count minus 1, nothing is selected.
    /// </summary>
    private async Task SetSelectedItems()
    {
      if (null == _firstSelectedItem || null == _lastSelectedItem)
        return;

      //Select from lowest index to highest index
      int iStart;
      int iEnd;
      IList<int> itemsToLoad = new List<int>();

      if (_firstSelectedItem.Index > _lastSelectedItem.Index)
      {
        iStart = _lastSelectedItem.Index;
        iEnd = _firstSelectedItem.Index;
      }
      else
      {
        iStart = _firstSelectedItem.Index;
        iEnd = _lastSelectedItem.Index;
      }

      if (0 > iStart || iStart >= Count)
        return;

      if (0 > iEnd || iEnd >= Count)
        return;

      for (int i = iStart; i <= iEnd; i++)
      {
        // IsItemPagedOut creates placeholder pages for the whole range as a side effect.
        if (IsItemPagedOut(i))
        {
          itemsToLoad.Add(i);
        }
        else
        {
          Page<T> page = null;
          page = GetPage(i / _ipageSize);
          if (null != page)
          {
            if (!IsSelected(page[i]))
            {
              AddToSelection(page[i].ID);
            }
            page[i].Selected = true;
          }
        }
      }

      if (0 < itemsToLoad.Count)
      {
        try
        {
          int[] retIDs = await _itemManager.GetItemIdsAsync(itemsToLoad);
          foreach (int id in retIDs)
            AddToSelection(id);
        }
        catch (Exception ex)
        {
          FirePagedListException(ex);
        }
      }
    }

    /// <summary>
    /// Inserts id at its sorted position and returns false for an ID already present. For [3, 8],
    /// adding 5 makes BinarySearch return ~1, so idx becomes 1 and the list becomes [3, 5, 8];
    /// adding 9 gives idx 2, equal to Count, so 9 is appended.
    /// </summary>
    private bool AddToSelection(int id)
    {
      int idx = _listSelection.BinarySearch(id);
      if (-1 < idx)
        return false;

      // take the bitwise complement to get the next larger element
      idx = ~idx;
      if (idx == _listSelection.Count)
        _listSelection.Add(id);
      else
        _listSelection.Insert(idx, id);

      return true;
    }

    /// <summary>
    /// Returns false when the ID is not present.
    /// </summary>
    private bool RemoveFromSelection(int id)
    {
      int idx = _listSelection.BinarySearch(id);
      if (idx < 0 || idx > _listSelection.Count - 1)
        return false;

      _listSelection.RemoveAt(idx);
      return true;
    }

    private void FireSelectionChanged()
    {
      //Notify our host that the selection has changed
      if (null != SelectionChanged && !_blnsuppressSelectionChanged)
      {
        // Nothing is raised while suppression is on; dispatch follows the same rule as
        // FireCollectionChanged.
        if (_dispatcher.CheckAccess())
          SelectionChanged(this, new EventArgs());
        else if (!FrameworkApplication.TestMode)
          _dispatcher.Invoke(new Action(() => SelectionChanged(this, new EventArgs())));
      }
    }
    #endregion ISelectionManager

    #region ItemDetailsManager
    /// <summary>
    /// Builds descriptors from the item manager's property collection, blocking on its async call
    /// with Result, and wraps each entry's Value in a ListItemPropertyDescriptor.
    /// </summary>
    public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      if (null != _itemManager)
      {
        List<PropertyDescriptor> propList = new List<PropertyDescriptor>();
        IReadOnlyListItemPropertyCollection properties = _itemManager.GetItemPropertiesAsync().Result;
        foreach (var prop in properties)
        {
          propList.Add(new ListItemPropertyDescriptor(prop.Value));
        }

        return new PropertyDescriptorCollection(propList.ToArray());
      }

      return null;
    }

    /// <summary>
    /// Uses the simple name of the item type.
    /// </summary>
    public string GetListName(PropertyDescriptor[] listAccessors)
    {
      Type itemtype = typeof(T);
      return itemtype.Name;
    }
    #endregion ItemDetailsManager
    #region IDisposable

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposing clears the selection and all paging state, and Clear also raises a Reset to bound
    /// views.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (_blnDisposed)
        return;

      if (disposing)
      {
        ClearSelection();
        Clear();
      }
    }
    #endregion IDisposable

    internal event PagedListExceptionHandler PagedListException;

    #region INotifyPropertyChanged
    /// <summary>
    /// Raises PropertyChanged with the member name from a lambda such as () =&gt; Count; unlike
    /// GetPropertyName, it throws for a null or non-member expression.
    /// </summary>
    private void OnPropertyChanged<T>(Expression<Func<T>> property)
    {
      if (null == property)
        throw new ArgumentException("PropertyExpression must not be null.");

      MemberExpression body = property.Body as MemberExpression;
      if (null == body)
        throw new InvalidOperationException("PropertyExpression.Body must be a MemberExpression");


      if (null != PropertyChanged)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(body.Member.Name));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    #endregion INotifyPropertyChanged

    #region Expand and Collapse Methods
    /// <summary>
    /// Sets the flag and records the ID, so the item is expanded again when its page is evicted and
    /// reloaded.
    /// </summary>
    public void ExpandItem(IListItem item)
    {
      if (null == item)
        return;
      item.Expanded = true;
      AddExpandedItem(item.ID);
    }

    public void CollapseItem(IListItem item)
    {
      if (null == item)
        return;
      item.Expanded = false;
      RemoveExpandedItem(item.ID);
    }

    /// <summary>
    /// Under select-all every item is expanded. Otherwise each selected ID that is newly recorded
    /// is looked up among loaded items and the first match is flagged; items on unloaded pages get
    /// the state when their page loads.
    /// </summary>
    public void ExpandSelectedItems()
    {
      if (_blnselectAll)
      {
        ExpandAll();
        return;
      }

      foreach (int selectedID in _listSelection)
      {
        if (AddExpandedItem(selectedID))
        {
          foreach (T item in GetItemsInMemory())
          {
            if (item.ID == selectedID)
            {
              item.Expanded = true;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Mirror of ExpandSelectedItems: only IDs actually removed from the expansion list are looked
    /// up.
    /// </summary>
    public void CollapseSelectedItems()
    {
      if (_blnselectAll)
      {
        CollapseAll();
        return;
      }

      foreach (int selectedID in _listSelection)
      {
        if (RemoveExpandedItem(selectedID))
        {
          foreach (T item in GetItemsInMemory())
          {
            if (item.ID == selectedID)
            {
              item.Expanded = false;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// The list is cleared because the flag alone makes IsExpanded true for every item.
    /// </summary>
    public void ExpandAll()
    {
      _blnexpandAll = true;
      _listExpansion.Clear();
      foreach (T item in GetItemsInMemory())
        item.Expanded = true;
    }
    public void CollapseAll()
    {
      // Loaded items are touched only when something could be expanded.
      if (_blnexpandAll || _listExpansion.Count > 0)
      {
        foreach (T item in GetItemsInMemory())
          item.Expanded = false;
      }
      _blnexpandAll = false;
      _listExpansion.Clear();
    }

    private bool IsExpanded(IListItem item)
    {
      if (_blnexpandAll)
        return true;

      if (null == _listExpansion || 0 == _listExpansion.Count)
        return false;

      return (_listExpansion.BinarySearch(item.ID) >= 0);
    }

    /// <summary>
    /// Same sorted insert as AddToSelection; returns false for an ID already present.
    /// </summary>
    private bool AddExpandedItem(int id)
    {
      int idx = _listExpansion.BinarySearch(id);
      if (-1 < idx)
        return false;

      // take the bitwise complement to get the next larger element
      idx = ~idx;
      if (idx == _listExpansion.Count)
        _listExpansion.Add(id);
      else
        _listExpansion.Insert(idx, id);

      return true;
    }

    private bool RemoveExpandedItem(int id)
    {
      int idx = _listExpansion.BinarySearch(id);
      if (idx < 0 || idx > _listExpansion.Count - 1)
        return false;

      _listExpansion.RemoveAt(idx);

      return true;
    }
    #endregion Expand and Collapse Methods
  }
}
