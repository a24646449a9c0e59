/*
 * Models the online all-groups container of a catalog browse tree. InternalFetch fills its
 * children from the JSON that the browse service's GetCommunityUsers returns, and Search runs
 * group searches through an OnlineSearch model. A fetch reloads only when the container is stale
 * or a refresh is requested. It turns each group into an item and replaces the children unless the
 * fetch is cancelled. Search keeps its last model so that appended pages continue from it.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal class OnlineGroups : OnlineBaseModel
	{
		public OnlineGroups()
			: base(ProvideItemInfo())
		{
			GroupSortOrder = 2000;
		}

		public OnlineGroups(ItemInfoValue iiv)
			: base(iiv) { GroupSortOrder = 2000; }

		static ItemInfoValue ProvideItemInfo()
		{
			return new ItemInfoValue
			{
				title = Resources.ProjectOnlineAllGroups,
				name = Resources.ProjectOnlineAllGroups,
				isContainer = true.ToString(),
				typeID = "esri_browsePlaces_Online_UserGroups"
			};
		}

		#region OnlineBaseModel
		public bool CanSearch { get { return true; } }

		public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
		{
			// Because isAppend is forced to false, every load clears and rebuilds the children,
			// and the early return depends only on IsStale.
			isAppend = false; //no next start
			if (concerns.IsRefresh)
				IsStale = true;

			if (!IsStale && !isAppend)
				return;

			IsLoading = true;
			try
			{
				string itemSource = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();
				string result = GeoDatabaseModule.AGOBrowseService.GetCommunityUsers();
				OnlineResponse response = null;
				if (result != null)
				{
					var js = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
					response = js.Deserialize<OnlineResponse>(result);
				}

				// Children are cleared before the null check, so a null result empties the
				// container and leaves IsStale true.
				if (!isAppend)
					ClearChildren();
				if (response == null)
					return;

				response.Validate();

				var items = new List<Item>();

				var cp = Progressor.Current as CancelableProgressor;
                foreach (OnlineItemDeserializeObject item in response.Groups)
				{
					if (cp != null)
						if (cp.CancellationToken.IsCancellationRequested)
							return;

					Item model = null;

					try
					{
                        model = item.CreateModel(OnlineItemType.Group, itemSource, string.Empty,"groups");
					}
					catch (Exception)
					{
						// A group that fails to convert is skipped rather than aborting the whole
						// list.
						continue;
					}

					items.Add(model);
				}

				// A cancel after conversion adds nothing and leaves IsStale true, so the next
				// fetch reloads.
				if (cp != null)
					if (cp.CancellationToken.IsCancellationRequested)
						return;

				IsStale = false;
				// -1 means there are no further pages to fetch.
				NextStart = -1;

				AddRangeToChildren(items, false);
			}
			catch (Exception ex)
			{
				// Exceptions are only traced; one raised before IsStale is cleared leaves it true,
				// so the next fetch retries.
				System.Diagnostics.Trace.TraceError(ex.ToString());
			}
			finally
			{
				IsLoading = false;
			}
		}

		private OnlineSearch _onlineSearch;

		protected internal override SearchResults Search(string keyword, int nextStart, bool isAppend = false, bool inOrganization = false, BrowseProjectFilter filter = null)
		{
			OnlineSearch model = null;

			// The previous model is reused only when appending, with its paging start and keyword
			// overwritten; any other call starts a new search.
			if (isAppend && _onlineSearch != null)
			{
				model = _onlineSearch;
				model.NextStart = nextStart;
				model.SearchText = keyword;
			}
			else
			{
				model = new OnlineSearch(OnlineSearchContext.GROUPS, keyword, this);
				_onlineSearch = model;
			}

			model.IsOrgOnlySearch = inOrganization;
			model.IsAppend = isAppend;

			((IItemInternal)model).Fetch(BrowseConcerns.Create(BrowseViewName.FileSystem, BrowseViewDetail.Tiles, filter));

			var results = new SearchResults();
			if (model.HasChildren)
			{
				results.NextStart = model.NextStart;
				results.TotalCount = model.TotalCount;
				results.Results = model.GetChildren();
			}
			else
			{
				// An empty search reports no next page and a count of zero.
				results.NextStart = -1;
				results.TotalCount = 0;
				results.Results = new Item[]{};
			}

			return results;
		}
		#endregion
	}
}
