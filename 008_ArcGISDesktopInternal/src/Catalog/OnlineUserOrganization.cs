using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Online model for "MyOrganizations"
	/// </summary>
	class OnlineUserOrganization : OnlineBaseModel, IOnlineItem2
	{
		#region Fields
		/// <summary>
		/// Kept so a later paged request (isAppend) reuses the same search object and continues
		/// from its NextStart instead of restarting.
		/// </summary>
		private OnlineSearch _onlineSearch = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor used by internal logic
		/// </summary>
		public OnlineUserOrganization()
			: base(ProvideItemInfo())
		{
			// Force fetch more button
			CanBrowseMore = true;
			// Both constructors set the same sort order, so the container sorts the same whether
			// built fresh or loaded from cache.
			this.GroupSortOrder = 3000;
		}

		/// <summary>
		/// This constructor used if loaded from cache
		/// </summary>
		/// <param name="iiv"></param>
		public OnlineUserOrganization(ItemInfoValue iiv)
			: base(iiv)
		{
			// Force fetch more button
			CanBrowseMore = true;
			this.GroupSortOrder = 3000;
		}

		/// <summary>
		/// Provide the container ItemInfoValue logic
		/// </summary>
		/// <returns></returns>
		private static ItemInfoValue ProvideItemInfo()
		{
			ItemInfoValue iiv = new ItemInfoValue()
			{
                title = Properties.Resources.ProjectOnlineUserContentTooltip,
                name = Properties.Resources.ProjectOnlineUserContentTooltip,
				isContainer = true.ToString(),
				typeID = "esri_browsePlaces_Online_MyOrganization"
			};

			// The ItemInfoValue is used when the item cannot be found in the index (ie. no IDs, etc.)

			return iiv;
		}

		/// <summary>
		/// Always true, so this container is rebuilt from the portal rather than restored from the
		/// cache.
		/// </summary>
		protected internal override bool BlockFromCache
		{
			get { return true; }
		}
		#endregion


		#region IOnlineItem2 Members

		IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> IOnlineItem2.OnlineTags
		{
			get
			{
				return _tags;
			}
			set
			{
				_tags = value;
			}
		}
		#endregion

		#region IItemInternal

		public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
		{
			// A fresh non-append fetch is skipped; appends always go through so paging still works
			// after the first load.
			if (!IsStale && !isAppend)
				return;

			OnlineHelper.Initialize();

			try
			{
				IsLoading = true;

				// Only a full reload clears children; an append keeps the pages already loaded and
				// adds to them.
				if (!isAppend)
					ClearChildren();

				string source = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();
				string json = string.Empty;
				OnlineResponse response = null;
				string queryExtra = string.Empty;
				// Cannot have empty query string so use 'org' id.
				string orgID = OnlineHelper.GetUserOrgIDSync();
				// The query always starts with the org id so it is never empty; other filters are
				// appended to it.
				queryExtra += string.Format("orgid:{0}", orgID);

				var onlineHelper = GetSearchHelper(concerns, isAppend);
				SortFieldOptions sortBy = SortFieldOptions.title;
				bool fetchTags = false;
				bool useGroups = false;
				string queryRegion = "";
				bool sortAlpha = false;
				string category = string.Empty;
				string bbox = string.Empty;
				if (onlineHelper != null)
				{
					fetchTags = onlineHelper.FetchTags;
					useGroups = onlineHelper.UseGroups;
					sortBy = onlineHelper.SortBy;
					sortAlpha = onlineHelper.SortAlphabetically;

                    bbox = onlineHelper.GetBBox();
					// Region and category filters apply only to item searches; group searches
					// ignore them.
					if (!useGroups)
					{
						queryRegion = onlineHelper.GetExtraQuery();
						category = onlineHelper.CurrentCategory;
					}
				}

				queryExtra += queryRegion;
				if (useGroups)
				{
					var signOn = GeoDatabaseModule.InternalCoreModule.GetSignOn();
					var activePortalUrl = SignOn.GetActivePortal();
					var isPortal = signOn.IsPortal(activePortalUrl);

					// For Portal, filter out content owned by the system accounts
					if (isPortal)
					{
						// These owner exclusions are added only when the active portal is a
						// Portal, not ArcGIS Online.
						queryExtra += " -owner:esri_livingatlas -owner:esri_boundaries -owner:esri_demographics";

					}
					json = GeoDatabaseModule.AGOBrowseService.GetUserAccess(queryExtra, sortBy, sortAlpha, false, PagingStart, PagingCount);
				}
				else
				{
					// The type whitelist is applied to item searches only, after the region text
					// is appended, so the whitelist sees the full query.
					queryExtra = OnlineTypes.EnsureWhitelistTypesOnly(queryExtra);
					// With no category and no tags yet, the boolean passed is true, so the request
					// can return tag aggregations to build _tags; once tags exist it passes false.
					if (string.IsNullOrEmpty(category) && _tags == null)
					{
						json = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(queryExtra, sortBy, bbox, sortAlpha, true, PagingStart, PagingCount);
					}
					else if (string.IsNullOrEmpty(category))
					{
						json = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(queryExtra, sortBy, bbox, sortAlpha, false, PagingStart, PagingCount);
					}
					else
					{
						json = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsersByCategory(queryExtra, category, sortBy, bbox, sortAlpha, PagingStart, PagingCount);
					}
					
				}

				// Deserialize the json
				if (json != null)
					response = JsonConvert.DeserializeObject<OnlineResponse>(json);
				// Hack to remove items with types that are not pertinent to ArcGIS Pro
				if (response != null)
				{
					response.Validate();
					TotalCount = response.Total;
					NextStart = response.NextStart;

					// Handle tags
					if (string.IsNullOrEmpty(category) && response.Aggregations != null)
					{
						this.ProcessTags(response.Aggregations);
						if (onlineHelper != null)
							onlineHelper.UpdateTags(this);
					}

					// An empty org id gives "myContent", otherwise "groups"; this value goes into
					// every created model.
					string onlineQueryType2 = string.IsNullOrEmpty(orgID) ? "myContent" : "groups";

					//Solid Items with type in typeKeywords
					List<ArcGIS.Desktop.Core.Item> solidItems = new List<ArcGIS.Desktop.Core.Item>();

					CancelableProgressor cp = Progressor.Current as CancelableProgressor;
					// Results
					if (response.Results != null)
					{
						foreach (OnlineItemDeserializeObject oido in response.Results)
						{
							if (cp != null)
							{
								// Cancellation is checked per result and returns without adding
								// anything, so a cancelled page leaves no partial list.
								if (cp.CancellationToken.IsCancellationRequested)
									return;
							}

							Item model = null;
							try
							{
								// Uses the groups flag read above, which is false when there is
								// no search helper.
								if (useGroups)
									model = oido.CreateModel(OnlineItemType.Group, source, string.Empty, onlineQueryType2);
								else
								{
									// Items without a type are dropped before a model is made.
									if (string.IsNullOrEmpty(oido.Type))
										continue;
									model = oido.CreateModel(OnlineItemType.Item, source, string.Empty, onlineQueryType2);
								}
							}
							catch (Exception)
							{
								// A result that fails to build a model is skipped so one bad item
								// doesn't lose the page.
								continue; // skips anything not added to indexes
							}

							if (model != null)
								solidItems.Add(model);
						}
					}

					if (cp != null)
					{
						if (cp.CancellationToken.IsCancellationRequested)
							return;
					}

					// Now we have all the results... al at once so it will paint.
					AddRangeToChildren(solidItems, false);

					// Marked fresh only after the items are added, so a cancel above leaves the
					// container stale and it reloads on the next fetch.
					IsStale = false;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				IsLoading = false;
			}

		}

		#endregion

		#region Searching
		/// <summary>
		/// Perform Search for model only
		/// </summary>
		/// <param name="isAppend"></param>
		/// <param name="inOrganization"></param>
		protected internal override SearchResults Search(
			string keyword,
			int nextStart,
			bool isAppend = false,
			bool inOrganization = false,
            BrowseProjectFilter filter = null)
		{
			OnlineSearch os = null;
			// Append reuses the stored search with the new start and keyword; any other call
			// builds a new one.
			if (isAppend && _onlineSearch != null)
			{
				os = _onlineSearch;
				os.NextStart = nextStart;
				os.SearchText = keyword;
			}
			else
			{
				// Otherwise just the org
				OnlineSearchHelper osh = _onlineHelper;

				// Falls back to the module's current search helper when this model has none.
				if (_onlineHelper == null)
					osh = GeoDatabaseModule.Current.CurrentOnlineSearchHelper as OnlineSearchHelper;

				// If groups are on, search groups
				bool useGroups = false;
				if (osh != null)
					useGroups = osh.UseGroups;
				if (useGroups)
					os = new OnlineSearch(OnlineSearchContext.OrganizationOnlyGroups, keyword);
				else
					os = new OnlineSearch(OnlineSearchContext.OrganizationOnlyItems, keyword);

				_onlineSearch = os;
			}

			// Set it to only organization
			os.IsOrgOnlySearch = true;
			os.IsAppend = isAppend;

			BrowseConcerns brc = BrowseConcerns.Create(BrowseViewName.DefaultView, BrowseViewDetail.Results, filter);
			brc.OnlineSearchHelper = _onlineHelper;

			// Now perform the search 
			try
			{
				((IItemInternal)os).Fetch(brc);
			}
			catch
			{

			}

			SearchResults sr = new SearchResults();
			// With no children the result reports NextStart -1 and an empty array, which the
			// caller reads as no more pages.
			if (os.HasChildren == true)
			{
				sr.NextStart = os.NextStart;
				sr.TotalCount = os.TotalCount;
				sr.Results = os.GetChildren();
			}
			else
			{
				sr.NextStart = -1;
				sr.TotalCount = 0;
				sr.Results = new Item[0];
			}
			return sr;
		}
		#endregion
	}
}
