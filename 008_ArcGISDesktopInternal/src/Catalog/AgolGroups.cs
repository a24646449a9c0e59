/*
 * Loads one page of portal groups into this container, either replacing or extending its children.
 * The query covers public groups, plus groups the signed-on user owns, optionally narrowed by the
 * browse filter's type clause from OnlineTypes. The JSON reply supplies Total and NextStart for
 * paging, and each result becomes a Group item through CreateModel. Work runs only while IsStale
 * is set, and a cancel on the current CancelableProgressor stops it before any children are added.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using Newtonsoft.Json;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
    /// <summary>
    /// Represents 'My Groups' section
    /// </summary>
    internal class AgolGroups : OnlineBaseModel
    {
        public AgolGroups(ItemInfoValue iiv) : base(iiv) { }

        public override void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
        {
            FetchOnlineGroups(concerns, isAppend, containerId);
        }

        /// <summary>
        /// Searches for groups
        /// </summary>
        private void FetchOnlineGroups(BrowseConcerns concerns, bool isAppend, string containerId)
        {
            if (!IsStale)
                return;

            try
            {
                IsLoading = true;
                OnlineHelper.GetUserOrgIDSync();
                string querystring = "";

                // Both signed-on branches build the same clause, so having an org does not change
                // the query; with UserName u1 the text becomes (access:public OR owner:u1).
                if (OnlineHelper.IsSignedOn && OnlineHelper.HasOrg)
                    querystring += $"(access:public OR owner:{OnlineHelper.UserName})";
                else if (OnlineHelper.IsSignedOn && !OnlineHelper.HasOrg)
                    querystring += $"(access:public OR owner:{OnlineHelper.UserName})";
                else
                    querystring += "access:public";

                var filter = concerns.BrowseFilter as BrowseProjectFilter;

                // GetFilterQueryString returns text that starts with "AND (", so the added space
                // gives "(access:public OR owner:u1) AND ( ( ... ) )".
                if (filter != null && ((IInternalBrowseFilter)filter).AllowSet.Count > 0)
                    querystring += " " + OnlineTypes.GetFilterQueryString(filter);

                OnlineResponse response = JsonConvert.DeserializeObject<OnlineResponse>(
					GeoDatabaseModule.AGOBrowseService.GetCommunityGroups(querystring, PagingStart, PagingCount));

                // Children are cleared before the null check, so a non-append fetch with a null
                // response leaves the container empty.
                if (!isAppend)
                    base.ClearChildren();

                if (response == null)
                    return;

                response.Validate();
                TotalCount = response.Total;
                NextStart = response.NextStart;

                var uri = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();

                // IsStale is cleared before items are built, so a pass cancelled or failing after
                // this point still makes the next call return at the top.
                IsStale = false;
                var containerItems = new List<Item>();

                var cancelableProgressor = Progressor.Current as CancelableProgressor;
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
                        item = res.CreateModel(OnlineItemType.Group, uri, "", "");
                    }
                    catch (Exception)
                    {
                        continue; // skip items that failed to create
                    }
                    containerItems.Add(item);
                }

                if (cancelableProgressor != null)
                {
                    if (cancelableProgressor.CancellationToken.IsCancellationRequested)
                        return;
                }
                base.AddRangeToChildren(containerItems, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
