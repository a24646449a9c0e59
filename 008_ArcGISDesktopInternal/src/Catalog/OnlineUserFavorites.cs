using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Search;
using Newtonsoft.Json;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Model for the user's favorites
	/// </summary>
	class OnlineUserFavorites : OnlineBaseModel, IOnlineItem2
	{
		#region Private Members
		/// <summary>
		/// Set on each fetch; Search copies it into a new search, so a search before any fetch
		/// carries no group id.
		/// </summary>
		private string _favoriteGroupdID;
		private OnlineSearch _onlineSearch = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor used by internal logic
		/// </summary>
		public OnlineUserFavorites()
			: base(ProvideItemInfo())
		{
			// Force fetch more button
			CanBrowseMore = true;
			this.GroupSortOrder = 3000;
		}

		/// <summary>
		/// This constructor used if loaded from cache
		/// </summary>
		/// <param name="iiv"></param>
		public OnlineUserFavorites(ItemInfoValue iiv)
			: base(iiv)
		{
			// Force fetch more button
			CanBrowseMore = true;
			this.GroupSortOrder = 3000;
		}

		protected internal override bool BlockFromCache
		{
			// Always true, so favorites are rebuilt from the portal and never restored from the
			// cache.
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

		#region Build My Content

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
				typeID = "esri_browsePlaces_Online_UserContent"
			};

			// The ItemInfoValue is used when the item cannot be found in the index (ie. no IDs, etc.)

			return iiv;
		}

		/// <summary>
		/// Override internal fetch
		/// </summary>
		/// <param name="concerns"></param>
		/// <param name="containerId"></param>
		public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
		{
			// Skips a fresh non-append fetch; appends always continue paging.
			if (!IsStale && !isAppend)
				return;

			OnlineHelper.Initialize();

			try
			{
				IsLoading = true;

				// Only a full reload clears children; appends add to what is loaded.
				if (!isAppend)
					ClearChildren();

				string type = "myContent";

				// Get details
				string source = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();

				string json = string.Empty;
				OnlineResponse response = null;

				// Get Favorite Group query
				// Cannot have empty query string so use 'org' id.  
				_favoriteGroupdID = OnlineHelper.GetUserFavoritesGroupIDSync();
				// The group filter keeps the query non-empty and limits results to the favorites
				// group.
				string queryExtra = string.Format("group:{0}", _favoriteGroupdID);

				// Get the search options and add extra appropriately
				var onlineHelper = GetSearchHelper(concerns, isAppend);
				SortFieldOptions sortBy = SortFieldOptions.title;
				bool fetchTags = false;
				string extra = string.Empty;
				bool sortAlpha = false;
				string bbox = string.Empty;

				if (onlineHelper != null)
				{
					fetchTags = onlineHelper.FetchTags;
					extra = onlineHelper.GetExtraQuery();
                    bbox = onlineHelper.GetBBox();

					// Extra query text from the helper is appended after the group filter, and the
					// whitelist below covers both.
					queryExtra += extra;

					sortBy = onlineHelper.SortBy;
					sortAlpha = onlineHelper.SortAlphabetically;
				}

                queryExtra = OnlineTypes.EnsureWhitelistTypesOnly(queryExtra);

				// Asks for tag aggregations only while no tags are held yet; once loaded they are
				// not requested again.
				if (_tags == null)
				{
					json = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(queryExtra, sortBy, bbox, sortAlpha, true, PagingStart, PagingCount);
				}
				else
				{
					json = GeoDatabaseModule.AGOBrowseService.GetSearchContentUsers(queryExtra, sortBy, bbox, sortAlpha, false, PagingStart, PagingCount);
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
					if (response.Aggregations != null)
					{
						this.ProcessTags(response.Aggregations);
						if (onlineHelper != null)
							onlineHelper.UpdateTags(this);
					}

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
								// Cancel returns before AddRangeToChildren, so no partial page is
								// shown.
								if (cp.CancellationToken.IsCancellationRequested)
									return;
							}
						
							ArcGIS.Desktop.Core.Item model = null;
							try
							{
								model = oido.CreateModel(OnlineItemType.Item, source, string.Empty, type);
							}
							catch (Exception)
							{
								// A result that fails model creation is skipped rather than
								// failing the page.
								continue;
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
					// container stale.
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
			if (isAppend && _onlineSearch != null)
			{
				os = _onlineSearch;
				os.NextStart = nextStart;
				os.SearchText = keyword;
			}
			else
			{
				// Otherwise just the org
				os = os = new OnlineSearch(OnlineSearchContext.OrganizationOnlyItems, keyword);
				// The favorites group id and flag go only onto a new search; an appended search
				// keeps the values it was created with.
				os.FavoriteGroupID = _favoriteGroupdID;
				os.IsFavoritesSearch = true;
				_onlineSearch = os;
			}

			// We need to set if only org or not
			os.IsOrgOnlySearch = inOrganization;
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
			if (os.HasChildren == true)
			{
				sr.NextStart = os.NextStart;
				sr.TotalCount = os.TotalCount;
				sr.Results = os.GetChildren();
			}
			else
			{
				// An empty result reports NextStart -1 and an empty array so the caller stops
				// paging.
				sr.NextStart = -1;
				sr.TotalCount = 0;
				sr.Results = new Item[0];
			}
			return sr;
		}
		#endregion
	}
}
