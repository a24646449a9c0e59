/*
 * Loads the signed-on user's 'My Content' section: the root folders first on a fresh fetch with
 * folders enabled, then one page of owned items. The item query starts with owner and, when
 * folders are used, ownerfolder:root, then adds terms from the online search helper and is limited
 * to whitelisted types by OnlineTypes. The helper's category chooses a category search; without
 * one, FetchTags decides whether tag aggregations are requested. Search runs keyword searches
 * through a cached OnlineSearch, so an append call continues the last search instead of starting a
 * new one.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
    /// <summary>
    /// Represents 'My Content' section
    /// </summary>
    public class OnlineUserContent : OnlineBaseModel, IOnlineItem2
    {
        private OnlineSearch _onlineSearch;

        public OnlineUserContent() : base(ProvideItemInfo())
        {
            CanBrowseMore = true;
            GroupSortOrder = 3000;
        }

        public OnlineUserContent(ItemInfoValue iiv) : base(iiv)
        {
            CanBrowseMore = true;
            GroupSortOrder = 3000;
        }

        protected internal override bool BlockFromCache => true; // this should not get cached
        private static ItemInfoValue ProvideItemInfo()
        {
            // isContainer is stored as a string, so the value here is the text of bool true rather
            // than a Boolean.
            ItemInfoValue result = new ItemInfoValue
            {
                title = Properties.Resources.ProjectOnlineUserContentTooltip,
                name = Properties.Resources.ProjectOnlineUserContentTooltip,
                isContainer = true.ToString(),
                typeID = "esri_browsePlaces_Online_UserContent"
            };

            return result;
        }

        public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
        {
            // An append call loads the next page even when the section is not stale, while a plain
            // fetch runs only when IsStale is set.
            if (!IsStale && !isAppend)
                return;

            OnlineHelper.Initialize();
            try
            {
                IsLoading = true;
                if (!isAppend)
                    ClearChildren();
                string containerId1 = string.Empty;
                containerId1 = "myContent";
                var source = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();

                string uri = string.Empty;
                OnlineResponse response = null;

                string queryString = string.Empty;
                queryString += $"owner:{OnlineHelper.UserName}";
                var onlineHelper = GetSearchHelper(concerns, isAppend);

                SortFieldOptions sortField = Desktop.Internal.DesktopService.SortFieldOptions.relevance;

                string extraQueryStr = string.Empty;
                bool sortAlphabetical = false;

                bool fetchTags = false;
                bool useFolders = true;
                string category = string.Empty;
                string bBox = string.Empty;

                // Without a helper the defaults apply: folders on, relevance sort, no tags, no
                // category, no bounding box and no extra query.
                if (onlineHelper != null)
                {
                    fetchTags = onlineHelper.FetchTags;
                    useFolders = onlineHelper.UseFolders;
                    if (useFolders)
                        queryString += " ownerfolder:root";

                    extraQueryStr = onlineHelper.GetExtraQuery();
                    bBox = onlineHelper.GetBBox();
                    queryString += extraQueryStr;
                    sortField = onlineHelper.SortBy;
                    sortAlphabetical = onlineHelper.SortAlphabetically;
                    category = onlineHelper.CurrentCategory;
                }

                // For example, owner:u1 ownerfolder:root becomes owner:u1 ownerfolder:root AND
                // type:(...), and any non-whitelisted type clause added by the helper becomes
                // type:UnsupportedType.
                queryString = OnlineTypes.EnsureWhitelistTypesOnly(queryString);

                // InternalFetchFolders clears IsStale in its finally block, so the flag is set
                // again here. The section then stays stale until the items below are added.
                if (!isAppend && useFolders)
                {
                    InternalFetchFolders(concerns);
                    IsStale = true;
                }

                // A category uses the category search, and tag aggregation is requested only when
                // there is no category and the helper asked for tags.
                if (string.IsNullOrEmpty(category) && fetchTags)
                    uri = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(queryString, sortField, bBox, sortAlphabetical, true, PagingStart, PagingCount);
                else if (string.IsNullOrEmpty(category))
                    uri = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(queryString, sortField, bBox, sortAlphabetical, false, PagingStart, PagingCount);
                else
                    uri = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsersByCategory(queryString, category, sortField, bBox, sortAlphabetical, PagingStart, PagingCount);

                if (uri != null)
                    response = JsonConvert.DeserializeObject<OnlineResponse>(uri);

                if (response != null)
                {
                    response.Validate();
                    TotalCount = response.Total;
                    NextStart = response.NextStart;

                    // Tags are rebuilt only for uncategorized searches, so a category search
                    // leaves the existing tags in place.
                    if (string.IsNullOrEmpty(category) && response.Aggregations != null)
                    {
                        ProcessTags(response.Aggregations);
                        onlineHelper?.UpdateTags(this);
                    }
                    List<Item> list = new List<Item>();

                    var cancelableProgressor = Progressor.Current as CancelableProgressor;
                    if (response.Results != null)
                    {
                        foreach (OnlineItemDeserializeObject res in response.Results)
                        {
                            if (cancelableProgressor != null)
                            {
                                if (cancelableProgressor.CancellationToken.IsCancellationRequested)
                                    return;
                            }
                            Item item = null;
                            try
                            {
                                // Items are created with the container ID "myContent", the same ID
                                // the folders use.
                                item = res.CreateModel(OnlineItemType.Item, source, string.Empty, containerId1);
                            }
                            catch (Exception)
                            {
                                continue; // skip items that failed to create
                            }
                            if (item != null)
                            {
                                list.Add(item);
                            }
                        }
                    }
                    if (cancelableProgressor != null)
                    {
                        if (cancelableProgressor.CancellationToken.IsCancellationRequested)
                            return;
                    }
                    base.AddRangeToChildren(list, false);
                    // IsStale is cleared only after a response was handled, so a null reply keeps
                    // the section stale.
                    IsStale = false;
                }
            }
            catch (Exception)
            {
                // Unlike InternalFetchFolders, errors here go to the caller, and IsLoading is
                // still reset by the finally block.
                throw;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Explicit interface member that reads and writes the same _tags field that ProcessTags
        /// fills.
        /// </summary>
        IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> IOnlineItem2.OnlineTags
        {
            get => _tags;
            set => _tags = value;
        }

        protected void InternalFetchFolders(BrowseConcerns concerns)
        {
            // A refresh forces the folder list to reload even when the section is not stale.
            if (concerns.IsRefresh)
                IsStale = true;

            if (!IsStale)
                return;

            try
            {
                IsLoading = true;
                string uri = "";
                var source = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();

                // The returned value is the JSON text of the user's content listing, and only its
                // Folders array is used here.
                uri = GeoDatabaseModule.AGOBrowseService.GetContentUsers();

                if (string.IsNullOrEmpty(uri))
                    return;

                OnlineResponse response = JsonConvert.DeserializeObject<OnlineResponse>(uri);
                if (response == null)
                    return;

                response.Validate();
                List<Item> list = new List<Item>();

                var cancelableProgressor = Progressor.Current as CancelableProgressor;
                if (response.Folders != null)
                {
                    foreach (OnlineItemDeserializeObject res in response.Folders)
                    {
                        if (cancelableProgressor != null)
                        {
                            if (cancelableProgressor.CancellationToken.IsCancellationRequested)
                                return;
                        }
                        Item item = null;
                        try
                        {
                            item = res.CreateModel(OnlineItemType.Folder, source, null, "myContent");
                        }
                        catch (Exception)
                        {
                            continue; // skip items that failed to create
                        }
                        if (item != null)
                        {
                            list.Add(item);
                        }
                    }
                }
                if (cancelableProgressor != null)
                {
                    if (cancelableProgressor.CancellationToken.IsCancellationRequested)
                        return;
                }
                base.AddRangeToChildren(list, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsLoading = false;
                // Cleared in finally, so IsStale ends false even after an error, an early return
                // or a cancel.
                IsStale = false;
            }
        }

        protected internal override SearchResults Search(string keyword, int nextStart, bool isAppend = false, bool inOrganization = false,
                                                         BrowseProjectFilter filter = null)
        {
            OnlineSearch searchItem = null;
			// Reusing the cached search keeps its loaded children and moves its start to
			// nextStart, so the results grow page by page.
			if (isAppend && _onlineSearch != null)
            {
                searchItem = _onlineSearch;
                searchItem.NextStart = nextStart;
                searchItem.SearchText = keyword;
            }
            else
            {
                searchItem = searchItem = new OnlineSearch(OnlineSearchContext.UserContent, keyword);
                // Each new search replaces the cached one, so a later append continues only the
                // most recent search.
                _onlineSearch = searchItem; // cache OnlineSearch item each time we create a new one (a new online search)
            }
            searchItem.IsOrgOnlySearch = inOrganization;
            searchItem.IsAppend = isAppend;
            // The search gets its own concerns with default view values and the caller's filter,
            // and it shares the helper in _onlineHelper.
            var concerns = BrowseConcerns.Create(default(BrowseViewName), default(BrowseViewDetail), filter);
            concerns.OnlineSearchHelper = _onlineHelper;
            // Fetch errors are swallowed, so a failed search is reported like an empty one.
            try
            {
                ((IItemInternal)searchItem).Fetch(concerns);
            }
            catch
            {
            }
            SearchResults searchResults = new SearchResults();
            // With no children the result has NextStart -1, TotalCount 0 and an empty array, so
            // callers never receive null Results.
            if (searchItem.HasChildren)
            {
                searchResults.NextStart = searchItem.NextStart;
                searchResults.TotalCount = searchItem.TotalCount;
                searchResults.Results = searchItem.GetChildren();
            }
            else
            {
                searchResults.NextStart = -1;
                searchResults.TotalCount = 0;
                searchResults.Results = new Item[0];
            }

            return searchResults;
        }
    }
}
