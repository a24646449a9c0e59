/*
 * Fetcher contract matching IRestApiFetch without Authenticated: a settable loading flag, the
 * fetch call and a read-only Fetcher item.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.Online.Utilities
{
    internal interface IOnlineFetch
    {
        bool IsLoading
        {
            get;
            set;
        }

        // implementation of actually fetching data from the endpoint
        void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId);

        Item Fetcher
        {
            get;
        }
    }
}
