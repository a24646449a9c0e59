/*
 * Builds the online root of the browse tree and its child nodes. OnlineVM first asks, on a
 * background task, whether the active portal is signed on, and only then loads its children.
 * CreateChildrenVM wraps each child graph item in an OnlineItemVM, registers it with the content
 * root, and sets its enabled state by type ID from the sign-on result, the portal and the
 * organization. OnlineItemVM nodes are searchable: Search runs the portal search off the UI
 * thread, creates or reuses a result node held in SearchResults, and adds filtered result view
 * models under the shared lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core.Portal;
using System.Windows.Controls;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using CoreResources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Core
{
  internal class OnlineVM : ItemBaseVM, IRootVM
  {
    /// <summary>
    /// Read by CreateChildrenVM, so it has to be set before children are built.
    /// </summary>
    private bool _isSignedOn = false;

    public OnlineVM(ContentRootVM parent)
      : base(parent, null, false, true)
    {
      this.ItemTypeID = "elravo_place_online";

      Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();

      var binding = new CollectionBindingHelper();
      binding.EnableCollectionSynchronization(_children, _vmLock);
    }

    /// <summary>
    /// Kept so the continuation that runs after background initialization can update these two
    /// nodes' enabled state.
    /// </summary>
    internal OnlineItemVM LivingAtlasVM { get; set; }
    internal OnlineItemVM MyOrganizationVM { get; set; }

    internal override async Task InitializeAsync()
    {
      if (!_initialized)
      {
        // Awaited before GetChildrenAsync because the sign-on result decides which children are
        // enabled.
        _isSignedOn = await GetIsSignedOnAsync();

        await GetChildrenAsync();
      }
    }
    
    protected internal override void CreateChildrenVM(IEnumerable<GraphItem> childrenGraph, int insertIndex = -1)
    {
      // The lock is held for the whole pass, so additions and enabled-state changes form one step
      // for other lock holders.
      lock (_vmLock)
      {
        var crootVM = RootVM as ContentRootVM;

        // apply any include/excludes to the top level Online items
        if (crootVM.IsFiltering)
          childrenGraph = ProjectContainerVMHelper.ProcessIncludesExcludes(childrenGraph, crootVM.BrowseFilter, false, true);

        foreach (var childGraph in childrenGraph)
        {
          var cachedItem = childGraph.CacheItem;
          var onlineItemTypeID = cachedItem.TypeID;
          var childVM = new OnlineItemVM(this, onlineItemTypeID, childGraph);
          childVM.SelectionMode = SelectionMode.Multiple;
          ((RootVM as ContentRootVM)).AddToList(childGraph, childVM);
          _children.Add(childVM);

          // enable/disable all the known roots
          if (onlineItemTypeID == "esri_browsePlaces_Online_UserContent" ||
              onlineItemTypeID == "esri_browsePlaces_Online_UserGroups" ||
              onlineItemTypeID == "esri_browsePlaces_Online_MyFavorites")
          {
            // User content, groups and favorites simply mirror the sign-on flag.
            childVM.IsEnabled = _isSignedOn;
          }
          else if (onlineItemTypeID == "esri_browsePlaces_OnlineLivingAtlasPlace")
          {
            LivingAtlasVM = childVM;

            // if LA is not up, initialize it now and set if we have LA when done
            var labox = CoreModule.InternalCoreModule.GetLivingAtlasManager();
            // When the manager is not initialized yet, its initialization is started without being
            // awaited. The continuation then sets both nodes' enabled state again once it ends.
            // MyOrganizationVM can still be null if its child comes later in the sequence, which
            // is why the continuation checks it.
            if (!labox.IsInitialized)
            {
              CoreModule.InitLivingAtlasLightAsync().ContinueWith(r =>
              {
                LivingAtlasVM.IsEnabled = CoreModule.PortalHasLivingAtlas();
                if (MyOrganizationVM != null)
                  MyOrganizationVM.IsEnabled = CoreModule.OnlineUserHasOrganization();
              });
            }
            // Set at once from the current state; if the continuation above was started, it
            // overwrites this value later.
            childVM.IsEnabled = CoreModule.PortalHasLivingAtlas();
          }
          else if (onlineItemTypeID == "esri_browsePlaces_Online_MyOrganization")
          {
            MyOrganizationVM = childVM;
            // When signed out, My Organization is always disabled; when signed in, it is enabled
            // only if the user has an organization.
            if (_isSignedOn)
            {
              childVM.IsEnabled = CoreModule.OnlineUserHasOrganization();
            }
            else
            {
              childVM.IsEnabled = false;
            }
          }
          else if (onlineItemTypeID == "esri_browsePlaces_Online_FeaturedItems")
          {
            // Featured items are disabled only when no portal is active; otherwise their enabled
            // state stays as created.
            if (ArcGISPortalManager.Current.GetActivePortal() == null)
              childVM.IsEnabled = false;
          }
        }

        var crootVM2 = RootVM as ContentRootVM;
        if (crootVM2 != null)
        {
          // The table-of-contents children are refreshed only when the content root is hosted by
          // the project pane or the browse dialog view model.
          if (crootVM2.MainVM is ProjectPaneVM || crootVM2.MainVM is BrowseDialogVM)
          {
            UpdateTOCChildren();
          }
        }

      }
    }

    private Task<bool> GetIsSignedOnAsync()
    {
      // The portal query runs on a background task with no progressor and yields false when no
      // portal is active.
      return BackgroundTask.Run(() =>
        {
          ArcGISPortal portal = ArcGISPortalManager.Current.GetActivePortal();
          return portal != null && portal.IsSignedOn();
        },
         BackgroundProgressor.None);
    }
  }

  // item in the "Online Roots" view area
  internal class OnlineItemVM : SearchableItemVM
  {
    /// <summary>
    /// The display name comes from the cached item's title, and Path takes its type ID. The back
    /// stack is created here, so every online root node can navigate.
    /// </summary>
    public OnlineItemVM(ItemBaseVM parent, string typeID, GraphItem model)
      : base(parent, true)
    {
      this.ItemTypeID = typeID;
      this.GraphItem = model;
      this.DisplayName = (model.CacheItem as Item).ItemInfoValue.title;
      this.SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
      this.Path = model.CacheItem.TypeID; 
      InitializeNavigation();
    }

    protected override Task LoadChildrenAsync()
    {
      // Lazy loading goes through InitializeAsync, which loads children only the first time.
      return InitializeAsync();
    }

    internal override Task InitializeAsync()
    {
      if (!_initialized)
        return GetChildrenAsync();

      return Task.FromResult(0);
    }

    /// <summary>
    /// With isAppend false, a new result node is created and made SearchResults; with isAppend
    /// true, the existing SearchResults node is reused so further results are added to it. Null is
    /// returned for an empty search string, a missing result node, or a search that gives no result
    /// list.
    /// </summary>
    internal override async Task<ItemBaseVM> Search(string searchString, int nextStart, bool isAppend = false, bool inOrganization = false)
    {
      if (String.IsNullOrEmpty(searchString))
        return null;

      OnlineItemVM newVM;
      if (!isAppend)
      {
        newVM = new OnlineItemVM(this, ItemTypeID, this.GraphItem);
        newVM.DisplayName = String.Format(CoreResources.SearchFor, searchString);
        newVM.SearchText = searchString;

        // Initialized to true as we don't want GetMoreChildrenAsync called
        newVM._initialized = true;
      }
      else
      {
        // If SearchResults is null or is not an OnlineItemVM, the cast yields null and Search
        // returns null.
        newVM = SearchResults as OnlineItemVM;
      }

      if (newVM == null)
        return null;

      newVM.IsLoading = true;

      if (!String.IsNullOrEmpty(searchString))
      {
        newVM.IsSearchResult = true;

        this.SearchResults = newVM;

        this.IsSearching = true;
      }

      Item item = this.GraphItem.CacheItem;
      if (item != null)
      {
        this.IsLoading = true;

        var crootVM = RootVM as ContentRootVM;

        SearchResults results = null;
        // To ensure that the correct view will be incremented
        // If we have results beyond the first page, 
        //  they will have already been added by this point.
        // So, we need to offset our incrementer from this point

        // remove dummy node, this would be a hidden node so doesn't count
        if (newVM.HasDummyChild)
        {
          var lck = _vmLock;
          bool lockTaken = false;
          try
          {
            System.Threading.Monitor.Enter(lck, ref lockTaken);
            newVM._children.Remove(DummyChild);
          }
          finally
          {
            if (lockTaken)
              System.Threading.Monitor.Exit(lck);
          }
        }

        // The loop below starts at this count. Example: a result node with 25 children and 50
        // returned results gets only results 25 to 49 added. If no more results come back than it
        // already has, nothing is added.
        int numKids = newVM.Children.Count();
        // Base the search on the parent Portal
        await BackgroundTask.Run(TaskPriority.normal, () =>
        {
          // Runs on a background task at normal priority and passes the content root's active
          // filter when there is a content root.
          results = item.Search(searchString, this.NextStart, isAppend, inOrganization: inOrganization, activeFilter: crootVM?.ActiveFilter);
        }, BackgroundProgressor.None);

        // A failed search returns null, and the loading flags are cleared.
        if (results?.Results == null)
        {
          this.IsLoading = false;
          newVM.IsLoading = false;
          return null;
        }

        newVM.NextStart = results.NextStart;
        newVM.TotalCount = results.TotalCount;
        // update the more and the result count
        newVM.UpdateCanFindMore();

        // start at where parent left off in case the parent has already incremented
        for (int i = numKids; i < results.Results.Count(); i++)
        {
          Item childItem = results.Results[i];

          bool add = true;
          // With filtering on, a denied type is dropped, and a non-container is kept only if the
          // allow set is empty or contains its type. Example: an allow set of {A} keeps a
          // non-container of type A and drops one of type B, but keeps a container of type B
          // unless B is denied.
          if ((crootVM != null) && crootVM.IsFiltering)
          {
            if (((IInternalBrowseFilter)crootVM.ActiveFilter).DenySet.Contains(childItem.TypeID))
              add = false;

            if (add)
            {
              if (childItem.IsContainer)
              {
                // containers and non-containers are treated differently
                if (((IInternalBrowseFilter)crootVM.ActiveFilter).DenySet.Contains(childItem.TypeID))
                  add = false;
              }
              else
              {
                // for non containers, we want to filter based on type id.
                if ((((IInternalBrowseFilter)crootVM.ActiveFilter).AllowSet.Count == 0) || ((IInternalBrowseFilter)crootVM.ActiveFilter).AllowSet.Contains(childItem.TypeID))
                  add = true;
                else
                  add = false;
              }
            }
          }
          else
          {
            // Without filtering, items whose browseDialogOnly value is the string "true" are
            // skipped.
            if (childItem.ItemInfoValue.browseDialogOnly == "true")
            {
              add = false;
            }
          }
          if (add)
          {
            var graphItem = ItemCacheFactory.Current.CreateGraphItem(childItem, null);

            var childVM = ProjectContainerVMHelper.CreateViewModel2(graphItem, this);

            // Items for which no view model can be made are skipped silently.
            if (childVM != null)
            {
              Item citem = graphItem.CacheItem;
              if (citem != null)
                childVM.ItemTypeID = citem.ItemInfoValue.typeID;

              var lck = this._vmLock;
              bool lockTaken = false;
              try
              {
                System.Threading.Monitor.Enter(lck, ref lockTaken);
                newVM._children.Add(childVM);
              }
              finally
              {
                if (lockTaken)
                  System.Threading.Monitor.Exit(lck);
              }
            }
          }
        }
        // This node's loading flag is cleared here only when it has a cached item; the result
        // node's flag is cleared on every path that reaches the end.
        this.IsLoading = false;
      }
      newVM.IsLoading = false;
      return newVM;
    }

    public override string ToString()
    {
      return DisplayName;
    }
  }
}
