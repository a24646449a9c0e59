/*
 * Builds the project root of the browse tree and runs searches inside the project. ProjectVM loads
 * its containers synchronously on the first InitializeAsync from the project graph item, skips any
 * already known to the content root, and rebuilds its children in container sort order. Search
 * creates a separate ProjectVM as the result node. It fills that node through the current root's
 * custom search or through the search module, whose callback clears and refills it each time it
 * runs. SearchResultItemVM is a result node that can sort its children by display name or restore
 * their first-seen order, and can hide children a browse filter rejects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Events;
using ArcGIS.Core.Hosting;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using System.ComponentModel;
using System.Collections;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Properties;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading;
using SearchResult = ESRI.ArcGIS.ItemIndex.SearchResult;

namespace ArcGIS.Desktop.Core
{
  internal class ProjectVM : SearchableItemVM
  {
    public ProjectVM(ContentRootVM parent)
      : base(parent, false)
    {
      ItemTypeID = "project_browse_place_project";
      Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();

      var binding = new CollectionBindingHelper();
      binding.EnableCollectionSynchronization(_children, _vmLock);

      // RootVM is the content root passed in; CreateChildrenVM and Search cast it back to
      // ContentRootVM.
      RootVM = parent;
      SelectionMode = System.Windows.Controls.SelectionMode.Multiple;

      this.InitializeNavigation();
    }

    internal override Task InitializeAsync()
    {
      // Containers are created synchronously and a completed task is returned; setting
      // _initialized afterward makes later calls do nothing.
      if (!_initialized)
      {
        CreateProjectContainerVMs();
        _initialized = true;
      }

      return Task.FromResult(0);
    }

    private void CreateProjectContainerVMs()
    {
      GraphItem projectGraphItem = ItemCacheFactory.Current.ProjectGraphItem;
      if (projectGraphItem != null)
      {
        IEnumerable<GraphItem> childrenGraph = projectGraphItem.GetChildren(null, false);

        ContentRootVM crootVM = RootVM as ContentRootVM;
        // Filtering applies only when children exist; a null child list leaves the node as it is.
        if (crootVM.IsFiltering && childrenGraph != null)
        {
          childrenGraph = ProjectContainerVMHelper.ProcessIncludesExcludes(childrenGraph, crootVM.BrowseFilter, true, false);
        }

        if (childrenGraph != null)
          CreateChildrenVM(childrenGraph, -1);
      }
    }

    protected internal override void CreateChildrenVM(IEnumerable<GraphItem> childrenGraph, int insertIndex = -1)
    {
      if (HasDummyChild)
      {
        var lck = _vmLock;
        bool lockTaken = false;
        try
        {
          System.Threading.Monitor.Enter(lck, ref lockTaken);
          _children.Remove(DummyChild);
        }
        finally
        {
          if (lockTaken)
            System.Threading.Monitor.Exit(lck);
        }
      }

      // Starts from the current children, so a repeated call merges new containers with those
      // already present before sorting.
      List<TreeViewItemViewModel> newChildren = new List<TreeViewItemViewModel>(Children);
      foreach (var childGraph in childrenGraph)
      {
        // Containers already registered with the content root are skipped, so repeated calls add
        // no duplicates.
        if ((RootVM as ContentRootVM).Exists(childGraph) == false)
        {
          var childVM = ProjectContainerVMHelper.CreateContainerViewModel(childGraph, this);
          if (childVM != null)
          {
            // SortOrder takes the container's ContainerSortOrder, which is the key for the OrderBy
            // below.
            childVM.SortOrder = (childGraph.CacheItem as IProjectItemContainer).ContainerSortOrder;
            (RootVM as ContentRootVM).AddToList(childGraph, childVM);
            childVM.Path = childGraph.CacheItem.Path;
            newChildren.Add(childVM);
          }
        }
      }

      // With no old or new children, the collection is left untouched.
      if (newChildren.Count <= 0)
        return;

      // OrderBy is stable, so containers with equal SortOrder keep their merged order. Example:
      // existing A(2) plus new B(1) and C(2) gives B, A, C.
      var orderedList = newChildren.OrderBy(key => (key as ItemBaseVM).SortOrder);

      var childrenLock = _vmLock;
      bool childrenLockTaken = false;
      try
      {
        System.Threading.Monitor.Enter(childrenLock, ref childrenLockTaken);
        // Clearing and refilling within one lock hold means no other lock holder sees a half-built
        // list.
        _children.Clear();

        foreach (var newChild in orderedList)
          _children.Add(newChild);
      }
      finally
      {
        if (childrenLockTaken)
          System.Threading.Monitor.Exit(childrenLock);
      }

      var crootVM = RootVM as ContentRootVM;
      if (crootVM != null)
      {
        if ((crootVM.MainVM is ProjectPaneVM) || (crootVM.MainVM is BrowseDialogVM))
        {
          UpdateTOCChildren();
        }
      }
    }
    /// <summary>
    /// Returns null for an empty search string or when no search module exists; otherwise it
    /// returns the new result node, which also becomes SearchResults.
    /// </summary>
    internal async override Task<ItemBaseVM> Search(string searchString, int nextStart, bool isAppend = false, bool inOrganization = false)
    {
      if (String.IsNullOrEmpty(searchString))
        return null;

      if (CoreModule.SearchModule == null)
        return null;

      var crootVM = RootVM as ContentRootVM;

      var subProjectVM = new ProjectVM(crootVM);
      subProjectVM._initialized = true;
      // Parent is set to the project root for now and assigned again below, depending on which
      // search path runs.
      subProjectVM.Parent = crootVM.RootProjectVM;
      subProjectVM.DisplayName = String.Format(Resources.SearchFor, searchString);
      subProjectVM.SearchText = searchString;
      subProjectVM.IsSearchResult = true;
      SearchResults = subProjectVM;
      IsSearching = true;

      IProjectItemCustomSearch pics = null;
      if (crootVM.MainVM != null && crootVM.MainVM.CurrentRoot != null && crootVM.MainVM.CurrentRoot.GraphItem != null)
      {
        subProjectVM.GraphItem = crootVM.MainVM.CurrentRoot.GraphItem;
        pics = crootVM.MainVM.CurrentRoot.GraphItem.CacheItem as IProjectItemCustomSearch;
      }

      IsLoading = true;

      // A current root whose cached item supports custom search is searched synchronously on the
      // calling thread; otherwise the search module's project search is awaited.
      if (pics != null)
      {
        CustomSearch(searchString, pics, subProjectVM);

        subProjectVM.Parent = crootVM.MainVM.CurrentRoot;
        IsLoading = false;
      }
      else
      {
        subProjectVM.Parent = crootVM.RootProjectVM;
        await SearchInProject(searchString, crootVM, subProjectVM);
      }
      IsLoading = false;
      return subProjectVM;

    }

    
    private void CustomSearch(string searchString, IProjectItemCustomSearch pics, ProjectVM subProjectVM)
    {
      // Each result item is wrapped as a graph item and then a view model; items with no view
      // model are skipped, and the rest are added under the result node's lock.
      Item[] results = pics.Search(searchString);
     
      foreach (Item ii in results)
      {
        var graphItem = ItemCacheFactory.Current.CreateGraphItem(ii, null);
        var childVM = ProjectContainerVMHelper.CreateViewModel2(graphItem, this);
        if (childVM == null)
          continue;

        var lck = subProjectVM._vmLock;
        bool lockTaken = false;
        try
        {
          System.Threading.Monitor.Enter(lck, ref lockTaken);
          subProjectVM._children.Add(childVM);
        }
        finally
        {
          if (lockTaken)
            System.Threading.Monitor.Exit(lck);
        }
      }
    }


    private Task SearchInProject(string searchString, ContentRootVM rootVM, ProjectVM subProjectVM)
    {
      // The search is scoped to the local current project.
      ISearchOptions ss = CoreModule.SearchModule.CreateSearchOptions();
      ss.SearchTargetType = SearchTargetType.Local;
      ss.SearchContainer = SearchContainer.CurrentProject;

      // get the active filter.  If the BDial is showing, grab active filter from that.
      BrowseProjectFilter browseFilter = rootVM.ActiveFilter;
      var bdialVM = rootVM.MainVM as BrowseDialogVM;
      if (bdialVM != null)
        browseFilter = bdialVM.ActiveFilter;

      // Each call of the callback clears the result node first, so the node holds only the items
      // from that call's results.
      ss.Callback = delegate (SearchResult searchResults)
      {
        if (subProjectVM?._children != null)
        {
          lock (subProjectVM._vmLock)
            subProjectVM._children.Clear();
        }

        bool addedSomething = false;
        foreach (ItemInfoValue itemInfo in searchResults.Items)
        {
          Item item = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfo, false);
          var graphItem = ItemCacheFactory.Current.CreateGraphItem(item, null);

          // filter
          bool addit = true;
          if (rootVM.IsFiltering)
          {
            // Same rule as the online search: denied types are dropped, and a non-container must
            // be in the allow set whenever that set is non-empty.
            addit = !((IInternalBrowseFilter)browseFilter).DenySet.Contains(item.TypeID);
            if (addit && !item.IsContainer && ((IInternalBrowseFilter)browseFilter).AllowSet.Count > 0 && !((IInternalBrowseFilter)browseFilter).AllowSet.Contains(item.TypeID))
              addit = false;
          }

          if (addit)
          {
            var childVM = ProjectContainerVMHelper.CreateViewModel2(graphItem, this);

            if (childVM != null)
            {
              var lck = subProjectVM._vmLock;
              bool lockTaken = false;
              try
              {
                System.Threading.Monitor.Enter(lck, ref lockTaken);
                subProjectVM._children.Add(childVM);
              }
              finally
              {
                if (lockTaken)
                  System.Threading.Monitor.Exit(lck);
              }
              addedSomething = true;
            }
          }
        }

        // Sorts only when something was added, so an empty batch is not re-sorted. SortChildren
        // takes this node's lock, so the result node's own lock is held around it.
        if (addedSomething)
        {
          lock (subProjectVM._vmLock)
            this.SortChildren(subProjectVM._children);
        }
      };

      // The module's task is returned, so the await in Search completes when the module's search
      // does.
      return CoreModule.SearchModule.SearchAsync(searchString, ss);
    }

    /// <summary>
    /// Searches each container child in turn from start 0 and collects every match. Containers
    /// whose search gives no result list add nothing, and an empty search string returns an empty
    /// list.
    /// </summary>
    internal async Task<IEnumerable<Item>> SearchAsync(string searchString)
    {
      List<Item> newItems = new List<Item>();
      if (String.IsNullOrEmpty(searchString))
        return newItems;

      foreach (ItemBaseVM projectContainer in Children)
      {
        if (projectContainer?.GraphItem.CacheItem is IProjectItemContainer)
        {
          var container = projectContainer.GraphItem.CacheItem as IProjectItemContainer;

          SearchResults results = await projectContainer.GraphItem.SearchAsync(searchString, 0, false);
          if (results.Results != null)
          {
            foreach (var res in results.Results)
              newItems.Add(res);
          }
        }
      }

      return newItems;
    }
  }

  internal class SearchResultItemVM : ItemBaseVM
  {
    public SearchResultItemVM()
      : base(false)
    {
    }

    internal int NextStart { get; set; }
    internal int TotalCount { get; set; }

    /// <summary>
    /// Records the last order applied by SortChildrenSpecial.
    /// </summary>
    internal ProjectItemSortOrder CurrentSortOrder { get; set; }

    /// <summary>
    /// A snapshot taken on the first call keeps the order the children had then. None restores that
    /// snapshot, while the name orders rebuild the list from the current children. Empty
    /// collections, and collections whose first element is not an ItemBaseVM, are left unchanged.
    /// </summary>
    protected internal void SortChildrenSpecial(System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> originalCollection, ProjectItemSortOrder order)
    {
      if ((originalCollection == null) || (originalCollection.Count < 1))
        return;

      if ((originalCollection.FirstOrDefault() as ItemBaseVM) == null)
        return;

      if (_origCollection == null)
      {
        _origCollection = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>(originalCollection);
      }

      // The copy matters because sortItems is evaluated lazily while originalCollection is being
      // cleared and refilled; it reads from this separate list.
      List<ItemBaseVM> items = new List<ItemBaseVM>(originalCollection.Cast<ItemBaseVM>());
      IOrderedEnumerable<ItemBaseVM> sortItems = null;
      switch (order)
      {
        case ProjectItemSortOrder.None:
          CurrentSortOrder = ProjectItemSortOrder.None;
          var lck = _vmLock;
          bool lockTaken = false;
          try
          {
            System.Threading.Monitor.Enter(lck, ref lockTaken);
            originalCollection.Clear();
            foreach (ItemBaseVM vm in _origCollection)
              originalCollection.Add(vm);
          }
          finally
          {
            if (lockTaken)
              System.Threading.Monitor.Exit(lck);
          }
          break;

        case ProjectItemSortOrder.DisplayNameAscending:
          CurrentSortOrder = ProjectItemSortOrder.DisplayNameAscending;
          // Names are compared with the default string comparer; DisplayNameDescending below uses
          // the same comparer reversed.
          sortItems = items.OrderBy((x) => x.DisplayName);
          break;

        case ProjectItemSortOrder.DisplayNameDescending:
          CurrentSortOrder = ProjectItemSortOrder.DisplayNameDescending;
          sortItems = items.OrderByDescending((x) => x.DisplayName);
          break;
      }

      if (sortItems != null)
      {
        var lck = _vmLock;
        bool lockTaken = false;
        try
        {
          System.Threading.Monitor.Enter(lck, ref lockTaken);
          originalCollection.Clear();
          foreach (ItemBaseVM vm in sortItems)
            originalCollection.Add(vm);
        }
        finally
        {
          if (lockTaken)
            System.Threading.Monitor.Exit(lck);
        }
      }
    }


    /// <summary>
    /// Children hidden by the last filter call. They are put back before the next filter runs, so
    /// each filter starts from the full set.
    /// </summary>
    private List<ItemBaseVM> _itemsFilteredOut = new List<ItemBaseVM>();
    private System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> _origCollection;
    internal void ApplyBrowseProjectFilter(BrowseProjectFilter browseProjectFilter)
    {
      var lck = _vmLock;
      bool lockTaken = false;
      try
      {
        System.Threading.Monitor.Enter(lck, ref lockTaken);
        if (_itemsFilteredOut.Count > 0)
        {
          _children.AddRange(_itemsFilteredOut);
          _itemsFilteredOut.Clear();
        }

        // The allow/deny pass returns the graph items to keep; any child whose graph item is
        // missing from that list is recorded as filtered out.
        List<GraphItem> graphItems = (ProjectContainerVMHelper.ProcessAllowsDenies(
          _children.Cast<ItemBaseVM>().Select(vm => vm.GraphItem).ToList(), browseProjectFilter, browseProjectFilter) as List<GraphItem>);
        foreach (ItemBaseVM vm in _children)
        {
          if (!graphItems.Contains(vm.GraphItem))
            _itemsFilteredOut.Add(vm);
        }
      }
      finally
      {
        if (lockTaken)
          System.Threading.Monitor.Exit(lck);
      }

      // Removal loops over the recorded list rather than _children, so _children is not changed
      // while it is being enumerated, and it runs after the lock is released.
      foreach(ItemBaseVM vm in _itemsFilteredOut)
      {
        base.RemoveChild(vm);
      }
    }
  }
}
