/*
 * Download states, from not started through waiting and progressing to faulted or successful.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters
{
    internal enum esriDownloadStatus
    {
        esriDownloadNotStarted,
        esriDownloadWaiting,
        esriDownloadProgressing,
        esriDownloadFaulted,
        esriDownloadSuccessful,
    }
}
