/*
 * Shared types for the STAC search UI. They cover asset roles and item kinds, delegates for
 * catalog link clicks and page switches, and a page lifecycle contract. String constants give
 * display labels, metadata keys, icon names and pane IDs.
 */
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    internal enum AssetRole
    {
        Thumbnail,
        Data,
        Metadata,
        Overview,
        Tiles,
        Unknown,
    }

    internal delegate void CatalogLinkClickedEventHandler(STACCatalogInfo catalogInfo);

    internal static class Consts
    {
        /// <summary>
        /// These display labels contain spaces, while the matching RasterMetadataConstants keys
        /// have none ("Acquisition Date" against "AcquisitionDate"), so the two sets are not
        /// interchangeable.
        /// </summary>
        public const string AcquisitionDate = "Acquisition Date";
        public const string ID = "ID";
        public const string CloudCover = "Cloud Cover";
        public const string SensorName = "Sensor Name";
        public const string DisplayThumbnails = "Display Thumbnails";
        /// <summary>
        /// Results per page: at 40, zero-based result index 95 falls on zero-based page 2 (95 / 40
        /// = 2), which spans indices 80 to 119.
        /// </summary>
        public const int PageSizeDefault = 40;
        /// <summary>
        /// The prefix is 13 characters long, including the trailing slash.
        /// </summary>
        public const string STACItemUrlPrefix = "StacItemHref/";
    }

    internal delegate string GetMetadataFile(string platform, Dictionary<string, STACItemAsset> assets, List<object> links);

    internal interface ISearchCollectionPage
    {
        Task InitializeAsync();
        Task UninitializeAsync();
        Task ActivateAsync();
        Task DeactivateAsync();
        bool IsLoading { get; }
        NotificationInfo NotificationInfo { get; }
        void OnShow(bool isVisible);
        void OnHidden();
    }

    internal static class Icons
    {
        public const string FolderIcon = "STACFolder16";
        public const string BackIcon = "back_btn14";
    }

    internal static class PaneID
    {
        /// <summary>
        /// These are strings of the kind SwitchToPageEventHandler takes as its paneID.
        /// </summary>
        public const string CatalogPaneID = "CatalogPane";
        public const string FilterPaneID = "FilterPane";
        public const string ResultsPaneID = "ResultsPane";
    }

    internal static class RasterMetadataConstants
    {
        public const string c_SensorName = "SensorName";
        public const string c_ProductName = "ProductName";
        public const string c_AcquisitionDate = "AcquisitionDate";
        public const string c_CloudCover = "CloudCover";
        public const string c_SunAzimuth = "SunAzimuth";
        public const string c_SunElevation = "SunElevation";
        public const string c_SensorAzimuth = "SensorAzimuth";
        public const string c_SensorElevation = "SensorElevation";
        public const string c_OffNadir = "OffNadir";
        public const string c_Unit = "Unit";
        public const string c_IPFVersion = "IPFVersion";
        public const string c_Pass = "Pass";
        public const string c_ProductID = "ProductID";
    }

    internal delegate void SwitchToPageEventHandler(string paneID);

    internal enum enumSTACItemType
    {
        RasterDataset,
        Product,
        StacItem,
    }
}
