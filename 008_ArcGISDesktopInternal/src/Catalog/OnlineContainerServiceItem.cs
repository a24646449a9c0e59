/*
 * Lets a portal item browse the children of a container or image service, keeping paging state in
 * an OnlineFetchHelper. The constructor sets NextStart to 0 for image-service types and to -1 for
 * all others, and initial fetches go straight to the helper. For image services,
 * InternalFetchImageService loads the object ID list once per non-append fetch, then requests a
 * manifest for each slice of IDs and adds one child per returned feature. Deletion needs a
 * "myContent" domain and the browse service's consent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Framework;

using ESRI.ArcGIS.ItemIndex;

using Microsoft.Win32;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal partial class OnlineContainerServiceItem : PortalItem, IItemManagement, IOnlineFetch
	{
		protected override bool IsSearchable
		{
			get { return false; }
		}

        /// <summary>
        /// Whether manifest requests append a token; each non-append image-service fetch replaces
        /// it with the result of GetOIDs.
        /// </summary>
        bool _bUseToken = true;

        public OnlineContainerServiceItem(ItemInfoValue iiv)
            : base(iiv)
        {
            _fetchHelper = new OnlineFetchHelper(this);

            // The case-insensitive TypeID prefix marks an image service; -1 is the same value
            // InternalFetchImageService sets once the last page has been read.
            if (!String.IsNullOrEmpty(this.TypeID) && this.TypeID.StartsWith("portal_url_imageservice", StringComparison.CurrentCultureIgnoreCase))
            {
                _fetchHelper.NextStart = 0;
            }
            else
            {
                _fetchHelper.NextStart = -1;
            }

            InitDisplayType();
        }

        OnlineFetchHelper _fetchHelper;

        public ArcGIS.Desktop.Core.Item Fetcher
        {
            get { return this; }
        }

        bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty<bool>(ref _isLoading, value, () => this.IsLoading);
            }
        }

        protected internal override void Fetch(BrowseConcerns concerns)
        {
            // handle initial get differently for online
            _fetchHelper.Fetch(concerns);
        }

        /// <summary>
        /// Each call advances PagingStart by 99 and then appends rather than clears, so two calls
        /// leave it 198 past where it started.
        /// </summary>
        protected internal override void FetchMore()
        {
            // go to next start
            //
            _fetchHelper.PagingStart += 99;
            InternalFetch(BrowseConcerns.Default, true, null);
        }

        bool IItemManagement.CanDelete()
        {
            ItemInfoValue iiv = this.ItemInfoValue;

            // The domain must equal "myContent" exactly, since the comparison is case-sensitive;
            // the browse service then makes the final decision.
            string sDomain = ItemInfoHelper.GetPropertyValue(ref iiv, "domain");
            if (sDomain != "myContent")
                return false;

            ESRI.ArcGIS.ItemIndex.ItemInfoValue iiValue = iiv;
            return GeoDatabaseModule.AGOBrowseService.CanDeletePortalService(ref iiValue);
        }

        void IItemManagement.Delete()
        {
            // Re-checking here keeps a direct Delete call from removing an item that CanDelete
            // rejects.
            if (((IItemManagement)this).CanDelete() == false)
                return;

            try
            {
                // The cache is told only after the service delete returns; if it throws, the cache
                // is left alone and the message is shown to the user.
                GeoDatabaseModule.AGOBrowseService.DeleteItem(FolderID, Guid);
                ItemCacheFactory.Current.ItemDeleted(this);
            }
            catch (Exception ex)
            {
                DialogManager.ShowMessageBox(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Image services get a manifest for the given comma-separated object IDs, while containers
        /// ignore oids; either JSON text is deserialized into OnlineResponse.
        /// </summary>
        static OnlineResponse GetJSONResponse(string url, string oids, bool bImageService, bool bAppendToken)
        {
            string manifest = string.Empty;
            if (!bImageService)
                manifest = GeoDatabaseModule.AGOBrowseService.GetContainerServiceManifest(url, bAppendToken);
            else
                manifest = GeoDatabaseModule.AGOBrowseService.GetImageServiceManifest(url, oids, bAppendToken);

            return JsonConvert.DeserializeObject<OnlineResponse>(manifest);
        }

        // http://[server]/arcgis/rest/services/[folder]/ImageServer/query? 
        //
        public void InternalFetchImageService(BrowseConcerns concerns, bool isAppend, string containerId)
        {
            // A fresh fetch clears children, the ID list and paging, then reloads the IDs so
            // TotalCount matches their count.
            if (isAppend == false)
            {
                ClearChildren();
                _oids = null;
                _fetchHelper.TotalCount = 0;
                _fetchHelper.NextStart = 0;

                _bUseToken = this.GetOIDs();

                // fetch OBJECTID's for features
                //
                if (_oids != null)
                    _fetchHelper.TotalCount = _oids.Count;
            }

            try
            {
                if (_oids != null && _fetchHelper.TotalCount > 0)
                {
                    // Only fetch _pagingCount items at a time
                    //
                    bool bIsLastPage = _fetchHelper.TotalCount - _fetchHelper.NextStart <= _fetchHelper.PagingCount;
                    int limitCount = bIsLastPage ? _fetchHelper.TotalCount - _fetchHelper.NextStart : _fetchHelper.PagingCount;
                    string oids = string.Empty;
                    int itemCount = 0;
                    // The slice is joined without a leading comma, for example "5,6,7".
                    foreach (int oid in _oids.GetRange(_fetchHelper.NextStart, limitCount))
                    {
                        if (itemCount++ == 0)
                            oids += oid;
                        else
                            oids += "," + oid;
                    }

                    _fetchHelper.NextStart += limitCount;
                    // After the last page NextStart becomes -1 instead of TotalCount, marking that
                    // no further page exists.
                    if (bIsLastPage == true)
                    {
                        _fetchHelper.NextStart = -1;
                    }

                    dynamic jsonResponse = GetJSONResponse(Url, oids, true, _bUseToken);

                    if (jsonResponse != null && jsonResponse.Features != null)
                    {
                        // Each feature's Attributes builds one child model from this item's URL,
                        // type, ID and property lists.
                        foreach (dynamic serverLayer in jsonResponse.Features)
                        {
                            ((IItemInternal)this).AddChild(
                                        serverLayer.Attributes.CreateModel(
                                            this.Url,
                                            this.TypeID,
                                            this.ID,
                                            this.ItemInfoValue.propertyNames,
                                            this.ItemInfoValue.propertyValues,
                                            false,
                                            false,
                                            string.Empty)
                                        );
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Object IDs of the image service, null until GetOIDs fills them; NextStart indexes into
        /// this list.
        /// </summary>
        List<int> _oids;
    }   // class OnlineContainerServiceItem
}
