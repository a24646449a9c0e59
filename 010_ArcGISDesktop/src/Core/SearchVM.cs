/*
 * Runs catalog searches for a browsing view and fills a SearchResultItemVM node with child view
 * models. SearchAsync resolves the real root behind any result nodes. It queries the item graph
 * directly for online, portal and style roots. For non-online roots it also starts a paged index
 * search through CoreModule.SearchModule, whose results come back through a callback. Callbacks
 * are matched to their search through the static _searchResults map, keyed by caller ID. Each
 * entry holds the root, the result node and a set of added item keys. SearchMoreAsync and
 * FetchAllAsync continue from the node's NextStart. AddItem applies the key check, the blacklist
 * and the browse filters before adding a child.
 */
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Core
{
	internal class SearchVM
	{
		// The key is the caller ID. The value is the root, the result node and the current results hash.
		private static Dictionary<string, (ContentRootVM contentRootVM, ItemBaseVM searchRootVM, HashSet<string>)> _searchResults
			= new Dictionary<string, (ContentRootVM, ItemBaseVM, HashSet<string>)>();
		/// <summary>
		/// Returns null when there is no root, the text is blank and no local filters are set, no
		/// real root is found, or there is no search module; otherwise returns the new result node.
		/// </summary>
		internal async Task<ItemBaseVM?> SearchAsync(ContentRootVM? contentRootVM, string searchString, string callerID, bool hasLocalFilters = false)
		{
			searchString = searchString?.Trim();
			if (contentRootVM is null || (string.IsNullOrEmpty(searchString) && !hasLocalFilters))
				return null;

			// Blank text is allowed only with local filters and becomes a wildcard: "  " with
			// hasLocalFilters true searches for "*".
			searchString = string.IsNullOrEmpty(searchString) ? "*" : searchString.Trim();

			ItemBaseVM? contentRootVMLocal = contentRootVM.MainVM.CurrentRoot;
			//Resolve search result placeholder to actual root
			while (contentRootVMLocal is SearchResultItemVM rootVM)
				contentRootVMLocal = rootVM.Parent as ItemBaseVM;
			if (contentRootVMLocal is null)
				return null;

			if (CoreModule.SearchModule is null)
				return null;

			// Reset at the end of the method, after the graph search and the index search have
			// both been awaited.
			contentRootVMLocal.IsLoading = true;

			var resultItemVM = new SearchResultItemVM
			{
				//Unselectable Item
				Parent = contentRootVMLocal,
				_initialized = true,
				DisplayName = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SearchFor, searchString),
				SearchText = searchString,
				RootVM = contentRootVM,
				GraphItem = contentRootVMLocal.GraphItem
			};

			bool bSearchGraph = false;
			// The assignment keeps the outcome for the indexing-label check below, which adds the
			// label only when the graph was not searched.
			if (bSearchGraph = CanSearchGraph(contentRootVMLocal))
			{
				IEnumerable<Item>? items = null;
				if (contentRootVMLocal is ProjectVM)
					items = await (contentRootVMLocal as ProjectVM).SearchAsync(searchString);
				else
				{
					var searchResults = await contentRootVMLocal.GraphItem.SearchAsync(searchString);
					if (searchResults != null)
					{
						items = searchResults.Results;
						// Paging state from the graph search is kept on the node, so
						// SearchMoreAsync can continue from NextStart.
						resultItemVM.NextStart = searchResults.NextStart;
						resultItemVM.TotalCount = searchResults.TotalCount;
					}
				}
				AddItems(items, contentRootVM, resultItemVM);
			}

			// Online and portal roots are searched only through the graph; every other root also
			// goes through the local index.
			if (!(contentRootVMLocal is OnlineItemVM || contentRootVMLocal is OnlineVM || contentRootVMLocal.ItemTypeID.StartsWith("portal")))
			{
				if (!bSearchGraph && CoreModule.SearchModule.IsIndexing(true))
					resultItemVM.DisplayName += " (" + ArcGIS.Desktop.Internal.Core.Properties.Resources.IndexingInProgress + ")";
				await SearchIndex(searchString, contentRootVM, resultItemVM, callerID);
			}

			contentRootVMLocal.IsLoading = false;

			return resultItemVM;
		}

		internal async Task SearchMoreAsync(ContentRootVM? contentRootVM, string searchString, SearchResultItemVM? searchResultItemVM, string callerID)
		{
			// An empty search string stops the call only for online roots; index continuation does
			// not use the text at all.
			if (contentRootVM is null || (string.IsNullOrEmpty(searchString) && Util.IsOnlineItem(contentRootVM)) || searchResultItemVM is null)
				return;
			// Unlike SearchAsync, this uses CurrentRoot as is, without walking up past
			// SearchResultItemVM parents.
			ItemBaseVM contentRootVMLocal = contentRootVM.MainVM.CurrentRoot;
			contentRootVMLocal.IsLoading = true;
			if (Util.IsOnlineItem(contentRootVMLocal))
			{
				var searchResults = await contentRootVMLocal.GraphItem.SearchAsync(searchString, searchResultItemVM.NextStart, true);
				if (searchResults != null)
				{
					var items = searchResults.Results;
					searchResultItemVM.NextStart = searchResults.NextStart;
					searchResultItemVM.TotalCount = searchResults.TotalCount;
					AddItems(items, contentRootVM, searchResultItemVM);
				}
			}
			else
			{
				await SearchMoreOnIndex(contentRootVM, searchResultItemVM, callerID);
			}
			contentRootVMLocal.IsLoading = false;
		}

		internal async Task FetchAllAsync(ContentRootVM? contentRootVM, SearchResultItemVM? searchResultItemVM, string callerID)
		{
			if (contentRootVM is null || searchResultItemVM is null)
				return;
			ItemBaseVM contentRootVMLocal = contentRootVM.MainVM.CurrentRoot;
			contentRootVMLocal.IsLoading = true;
			// Passing true turns paging off, so the index returns the remaining results instead of
			// one more page.
			await SearchMoreOnIndex(contentRootVM, searchResultItemVM, callerID, true);
			contentRootVMLocal.IsLoading = false;
		}

		/// <summary>
		/// After unwrapping one level of result node: true for online, portal-prefixed and the four
		/// style item types; false for projects and everything else.
		/// </summary>
		private static bool CanSearchGraph(ItemBaseVM contentRootVM)
		{
			if (contentRootVM == null || CoreModule.SearchModule is null || string.IsNullOrWhiteSpace(contentRootVM.ItemTypeID))
				return false;
			//In case RootVM is passed in.
			if (contentRootVM is SearchResultItemVM)
				contentRootVM = contentRootVM.Parent as ItemBaseVM;
			if (contentRootVM is OnlineItemVM || contentRootVM is OnlineVM || contentRootVM.ItemTypeID.StartsWith("portal"))
				return true;
			if (contentRootVM is ProjectVM || string.IsNullOrWhiteSpace(contentRootVM.ItemTypeID))
				return false;
			if (contentRootVM.ItemTypeID == "core_style" || contentRootVM.ItemTypeID == "personal_style" || contentRootVM.ItemTypeID == "web_style" || contentRootVM.ItemTypeID == "file_stylx")
				return true;
			return false;
		}

		private void AddItems(IEnumerable<Item>? items, ContentRootVM rootVM, ItemBaseVM resultItemVM)
		{
			if (items is null || rootVM is null || resultItemVM is null)
				return;

			// A fresh set per call removes duplicates within one graph batch but not across
			// batches; index results instead use the set stored in _searchResults.
			var resultsHash = new HashSet<string>();
			foreach (var projectItem in items)
			{
				AddItem(projectItem, ref rootVM, ref resultItemVM, ref resultsHash);
			}
		}

		private void AddItem(Item projectItem, ref ContentRootVM rootVM, ref ItemBaseVM resultItemVM, ref HashSet<string> resultsHash, bool fromIndex = false)
		{
			if (projectItem == null || rootVM is null || resultItemVM is null)
				return;

			// The cache key is the identity used for duplicate detection; an item whose key is
			// already in the set is skipped.
			var key = ArcGIS.Desktop.Internal.Core.ItemCacheFactory.Current.ComputeKey(projectItem.ItemInfoValue);
			if (resultsHash.Contains(key))
				return;
			// A context menu is assigned from the type ID before the graph item is created from
			// this item.
			if (projectItem.ContextMenuID == null)
				ItemCacheFactory.Current.SetContextMenu(projectItem, projectItem.ItemInfoValue.typeID);
			var newGraphItem = ArcGIS.Desktop.Internal.Core.ItemCacheFactory.Current.CreateGraphItem(projectItem);
			if (rootVM.MainVM.IsBlacklisted(newGraphItem))
				return;
			bool passedFilters = true;
			//Can't really implement local filters when searching via API atm. We'll post filter instead
			if (fromIndex == false && rootVM.IsFiltering)
			{
				// The deny set is checked first. The allow set applies only to non-containers and
				// only when it is non-empty. With allow {a}, a non-container of type b is
				// rejected, while a container of type b passes.
				passedFilters = !((IInternalBrowseFilter)rootVM.ActiveFilter).DenySet.Contains(projectItem.TypeID);
				if (passedFilters && !projectItem.IsContainer)
					if (((IInternalBrowseFilter)rootVM.ActiveFilter).AllowSet.Count > 0 && !((IInternalBrowseFilter)rootVM.ActiveFilter).AllowSet.Contains(projectItem.TypeID))
						passedFilters = false;
			}
			if (passedFilters)
			{
				// The key is recorded only for items that pass, so a filtered-out item is checked
				// again if it shows up later.
				resultsHash.Add(key);
				var newRawItem = ProjectContainerVMHelper.CreateViewModel2(newGraphItem, resultItemVM);
				if (newRawItem is not null)
					resultItemVM.Children.Add(newRawItem);
			}
		}

		/// <summary>
		/// Registers the caller's entry before starting the search, so that the callback in
		/// ProcessSearchResults can find the root, the node and the key set.
		/// </summary>
		private Task SearchIndex(string searchString, ContentRootVM? rootVM, ItemBaseVM? resultItemVM, string callerID)
		{
			var searchOptions = CoreModule.SearchModule.CreateSearchOptions();
			searchOptions.IsPaging = true;
			//A unique request identifier, used when a callback is invoked. This enables us to match up new results given a callback
			searchOptions.Token = callerID;

			//Delete previous associated records, seen when we use F5 while browse is open.
			if (_searchResults.TryGetValue(callerID, out var lookup))
			{
				lookup.Item3.Clear();
				// Keeps the same HashSet instance, now cleared, while pointing the entry at the
				// new root and result node.
				_searchResults[callerID] = (rootVM, resultItemVM, lookup.Item3);
			}
			else
				_searchResults[callerID] = (rootVM, resultItemVM, new HashSet<string>());

			// Only a SearchResultItemVM supplies a start position, and only then is the configured
			// page size applied.
			if (resultItemVM is SearchResultItemVM resultRootVM)
			{
				searchOptions.NextStart = resultRootVM.NextStart;
				searchOptions.PageSize = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SearchResultsPageSize;
			}
			var contentRootVMLocal = rootVM.MainVM.CurrentRoot;
			if (contentRootVMLocal is SearchResultItemVM)
				contentRootVMLocal = contentRootVMLocal.Parent as ItemBaseVM;
			// Picks the search scope. A project searches the whole project. A container item
			// searches within its own path. Anything else searches an absolute path, falling back
			// to the catalog path when Path is empty or not rooted.
			if (contentRootVMLocal is ProjectVM)
				searchOptions.SearchContainer = ArcGIS.Desktop.Internal.Core.SearchContainer.CurrentProject; //Search entire database
			else if (contentRootVMLocal.GraphItem.CacheItem is IProjectItemContainer)
			{
				searchOptions.SearchContainer = ArcGIS.Desktop.Internal.Core.SearchContainer.CurrentContainer;
				//Find favorites folder example: Local Databases < Favorites < Current Folder. We need to inject the favorites folder path when encountering the DB, as Local Databases is a virtual folder.
				searchOptions.TargetURI = contentRootVMLocal.Path;
			}
			else
			{
				searchOptions.SearchContainer = Internal.Core.SearchContainer.AbsolutePath;
				if (System.String.IsNullOrEmpty(contentRootVMLocal.Path) == false && Path.IsPathRooted(contentRootVMLocal.Path) == true)
				{
					searchOptions.TargetURI = contentRootVMLocal.Path;
				}
				else
				{
					// virtual folder special case
					searchOptions.TargetURI = contentRootVMLocal.ProjectItem?.ItemInfoValue.catalogPath;
				}
			}

			searchOptions.Callback = (searchResults) => {
				ProcessSearchResults(searchResults);
			};

			// Date, type and allow/deny filters are added to the options before the search starts.
			AddFilterInfo(rootVM, ref searchOptions);
			return CoreModule.SearchModule.SearchAsync(searchString, searchOptions);
		}

		/// <summary>
		/// Registers nothing, so results are delivered only if an earlier SearchIndex call created
		/// the entry for this callerID; ProcessSearchResults drops results with any other token.
		/// </summary>
		private Task SearchMoreOnIndex(ContentRootVM rootVM, ItemBaseVM resultItemVM, string callerID, bool isFetchingAll = false)
		{
			var searchOptions = CoreModule.SearchModule.CreateSearchOptions();
			searchOptions.IsFetchingMore = true;
			searchOptions.IsFetchingAll = isFetchingAll;
			searchOptions.IsPaging = !isFetchingAll;
			// resultItemVM must be a SearchResultItemVM, since its NextStart sets where the index
			// resumes.
			searchOptions.NextStart = (resultItemVM as SearchResultItemVM).NextStart;
			searchOptions.PageSize = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SearchResultsPageSize;
			//A unique request identifier, used when a callback is invoked. This enables us to match up new results given a callback
			searchOptions.Token = callerID;
			searchOptions.Callback = (searchResults) =>
			{
				ProcessSearchResults(searchResults);
			};
			return CoreModule.SearchModule.SearchMoreAsync(searchOptions);
		}

		/// <summary>
		/// Each item is turned into a cached project item and passed to AddItem with fromIndex true
		/// and the stored key set, so an item repeated across pages of one search is added once.
		/// The node's NextStart and TotalCount are then updated from the latest batch.
		/// </summary>
		private void ProcessSearchResults(ESRI.ArcGIS.ItemIndex.SearchResult searchResults)
		{
			if (searchResults is null)
				return;
			//A little hack since we get recreated each time, statics retain state
			if (_searchResults.TryGetValue(searchResults.Token, out var lookup) == false)
				return;

			var rootVM = lookup.Item1;
			var resultRootVM = lookup.Item2;
			var resultsHash = lookup.Item3;

			foreach (var itemInfoValue in searchResults.Items)
			{
				//Must cache item inside the callback delegated instance. Each callback invocation could be a different thread.
				var newProjectItem = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue, true);

				if (newProjectItem != null)
					AddItem(newProjectItem, ref rootVM, ref resultRootVM, ref resultsHash, true);
			}

			if (resultRootVM is SearchResultItemVM resultVM)
			{
				resultVM.NextStart = searchResults.NextStart;
				resultVM.TotalCount = searchResults.TotalCount;
			}
		}

		/// <summary>
		/// What is sent depends on the MainVM type. A project pane uses its catalog's compatibility
		/// flags. A dock pane always allows type filters. A browse dialog never sends type filters
		/// and uses the dialog's own active filter. For any other type both flags stay false.
		/// </summary>
		private void AddFilterInfo(ContentRootVM rootVM, ref ArcGIS.Desktop.Internal.Core.ISearchOptions searchOptions)
		{
			SearchHelperLocal? searchHelperLocal = null;
			var validDateFilters = false;
			var validTypeFilters = false;
			var browseProjectFilter = rootVM.ActiveFilter;

			if (rootVM?.MainVM is ProjectPaneVM paneVM)
			{
				searchHelperLocal = paneVM.SearchHelperLocal;
				validDateFilters = paneVM.CatalogVM.IsDateFilterCompatible;
				validTypeFilters = paneVM.CatalogVM.IsTypeFilterCompatible;
			}
			else if (rootVM?.MainVM is ProjectDockPaneVM dockPaneVM)
			{
				searchHelperLocal = dockPaneVM.SearchHelperLocal;
				validDateFilters = dockPaneVM.IsDateFilterCompatible;
				validTypeFilters = true;
			}
			else if (rootVM?.MainVM is BrowseDialogVM dialogVM)
			{
				searchHelperLocal = dialogVM.SearchHelperLocal;
				validDateFilters = dialogVM.CatalogVM.IsDateFilterCompatible;
				validTypeFilters = false;
				browseProjectFilter = dialogVM.ActiveFilter;
			}

			if (validDateFilters && !string.IsNullOrEmpty(searchHelperLocal.DateModifiedQuery))
			{
				// Date filtering is sent as a "datalastmodifiedtime" parameter only when the view
				// supports it and a query is set.
				var tuple = new KeyValuePair<string, string>("datalastmodifiedtime", searchHelperLocal.DateModifiedQuery);
				searchOptions.QueryParameters.Add(tuple);
			}

			var currentType = searchHelperLocal.GetCurrentType();

			if (validTypeFilters && !string.IsNullOrEmpty(currentType))
			{
				var tuple = new KeyValuePair<string, string>("typefilters", currentType);
				searchOptions.QueryParameters.Add(tuple);
			}

			if (rootVM.IsFiltering)
			{
				var allowString = new StringBuilder();
				var denyString = new StringBuilder();
				// Each set is joined with commas, so allow {a, b} becomes "a,b"; an empty set adds
				// no parameter.
				foreach (var transform in ((IInternalBrowseFilter)browseProjectFilter).AllowSet)
				{
					if (allowString.Length > 0) allowString.Append(",");
					allowString.Append(transform);
				}
				foreach (var transform in ((IInternalBrowseFilter)browseProjectFilter).DenySet)
				{
					if (denyString.Length > 0) denyString.Append(",");
					denyString.Append(transform);
				}
				if (allowString.Length > 0)
				{
					var tuple = new KeyValuePair<string, string>("allowedTypes", allowString.ToString());
					searchOptions.QueryParameters.Add(tuple);
				}
				if (denyString.Length > 0)
				{
					var tuple = new KeyValuePair<string, string>("deniedTypes", denyString.ToString());
					searchOptions.QueryParameters.Add(tuple);
				}
			}
		}
	}
}
