/*
 * Holds small shared declarations for raster item inspection pages: a delegate that receives a
 * page index and an item id, enums for query status and area-of-interest filtering, and string and
 * page-size constants.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.RasterEditing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

using OMI = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    public delegate void InspectItemsHandler(
        int pageIndex, int itemId);

    internal enum StatusType
    {
        Querying, SelectionChanged, QueryResults, Canceled
    }

    internal enum AOIFilterType
    {
        Visible, MapView, All, Selected
    }

    internal static class Consts
    {
        public const string AcquisitionDate = "AcquisitionDate";
        public const string OBJECTID = "OBJECTID";
        public const string CloudCover = "CloudCover";
        public const string SensorName = "SensorName";

        /// <summary>
        /// PageSizeThumbnailMD is 10 and PageSizeDefault is 40, so 120 items take 12 pages at the
        /// first size and 3 pages at the second.
        /// </summary>
        public const int PageSizeThumbnailMD = 10;
        public const int PageSizeDefault = 40;
    }
}
