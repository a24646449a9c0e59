/*
 * Declares the contract for fetching browse content from a REST API, plus three small result and
 * kind enums. Nothing here runs, so all behavior lives in the implementers.
 */
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Core;
using Microsoft.Win32;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Windows;
using ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums;
using System.Runtime.CompilerServices;
using System.Linq;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework;


namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    #region Supporting classes
    /// <summary>
    /// Has the same fetch and loading members as IOnlineFetch, plus Authenticated for token
    /// renewal.
    /// </summary>
    public interface IRestApiFetch
    {
        // this need to be called each time the user gets a new token
        void Authenticated();

        bool IsLoading
        {
            get;
            set;
        }
        
        // implementation of actually fetching data from REST API
        void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId);

        ArcGIS.Desktop.Core.Item Fetcher
        {
            get;
        }
    }

    /// <summary>
    /// The four outcomes take default ordinals, so SourceDeleted is the zero value that an
    /// unassigned field holds.
    /// </summary>
    internal enum GetStatusResult
    {
        SourceDeleted,
        DifferentVersion,
        SameVersion,
        Failed
    }

    public enum SourceType
    {
        Folder,
        Item
    }

    internal enum UploadSupportFilesResult
    {
        SourceDeleted,
        Failed,
        Succeeded
    }
    #endregion

}
