/*
 * Lists five groups of default mosaic properties: image, catalog, time, download and vertical
 * dimension, numbered 0 to 4 in that order.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;

using OMI = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages.Utils
{
    internal enum eMosaicDefaultPropertyGroup
    {
        eMosaicImage, eMosaicCatalog, eMosaicTime, eMosaicDownload, eMosaicVerticalDimension
    }
}
